// Stand-in for the maker's DG_EmbeddedWPFControls.HierarchicalTableView cell types (TableCell and
// IconSource), which can't be had: they hold what the grid shows in a cell.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DG_EmbeddedWPFControls.HierarchicalTableView
{
    public class IconSource
    {
        public IconSource(BitmapSource bitmap, int width, int height)
        {
            Bitmap = bitmap;
            Width = width;
            Height = height;
        }

        public BitmapSource Bitmap { get; }

        public int Width { get; }

        public int Height { get; }
    }

    public class TableCell
    {
        public string Text { get; set; }

        public List<IconSource> Icons { get; } = new List<IconSource>();

        public Brush CustomBackgroundColor { get; set; }

        public Brush CustomForegroundColor { get; set; }

        public FontFamily FontFamily { get; set; }

        public double FontSize { get; set; }

        public FontStyle FontStyle { get; set; }

        public TextDecorationCollection TextDecorations { get; set; }

        public FontWeight FontWeight { get; set; }

        public string ToolTipText { get; set; }
    }
}
