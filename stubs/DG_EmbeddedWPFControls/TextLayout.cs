// Stand-in for the maker's DG_EmbeddedWPFControls text controls SimpleText and RTextBox, which
// can't be had: they lay their content out with WPF's FormattedText, reading it only through the
// text interfaces, and report the size it takes.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace DG_EmbeddedWPFControls
{
    internal static class TextLayout
    {
        /// <summary>
        /// Formats text in the font, wrapped at maxWidth unless that is double.MaxValue.
        /// </summary>
        public static FormattedText Format(string text, IFont font, double maxWidth)
        {
            IFontStyles style = font.GetStyle();
            Typeface typeface = new Typeface(new FontFamily(font.GetFaceName()), style.IsItalic() ? FontStyles.Italic : FontStyles.Normal,
                style.IsBold() ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal);
            FormattedText formatted = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, font.GetSize(), Brushes.Black, 1.0);
            if (maxWidth < double.MaxValue)
            {
                formatted.MaxTextWidth = Math.Max(maxWidth, 1.0);
            }
            return formatted;
        }
    }

    public class SimpleText
    {
        private readonly ISimpleText content;
        private double width;
        private double height;

        public SimpleText(ISimpleText content)
        {
            this.content = content;
        }

        public void Measure(double availableWidth)
        {
            FormattedText formatted = TextLayout.Format(content.GetText(), content.GetFont(), availableWidth);
            width = formatted.WidthIncludingTrailingWhitespace;
            height = formatted.Height;
        }

        public double GetWidth()
        {
            return width;
        }

        public double GetHeight()
        {
            return height;
        }
    }

    public class RTextBox
    {
        private IRichText content;
        private double width;
        private double height;

        public void SetContent(IRichText content)
        {
            this.content = content;
        }

        /// <summary>
        /// Paragraphs stack downwards. In a paragraph the runs follow each other on one line, a tab
        /// character moves on to the paragraph's next tab stop, and a run wraps at the width left.
        /// </summary>
        public void Measure(double availableWidth)
        {
            width = 0;
            height = 0;
            for (int p = 0; p < content.GetParagraphCount(); p++)
            {
                IParagraph paragraph = content.GetParagraph(p);
                double x = 0;
                double lineHeight = 0;
                for (int r = 0; r < paragraph.GetRunCount(); r++)
                {
                    IRun run = paragraph.GetRun(r);
                    string[] pieces = run.GetText().Split('\t');
                    for (int i = 0; i < pieces.Length; i++)
                    {
                        if (i > 0)
                        {
                            x = NextTabStop(paragraph, x);
                        }
                        FormattedText formatted = TextLayout.Format(pieces[i], run.GetExtStyle().GetFont(),
                            availableWidth < double.MaxValue ? availableWidth - x : double.MaxValue);
                        x += formatted.WidthIncludingTrailingWhitespace;
                        lineHeight = Math.Max(lineHeight, formatted.Height);
                    }
                }
                width = Math.Max(width, x);
                height += lineHeight;
            }
        }

        private static double NextTabStop(IParagraph paragraph, double x)
        {
            for (int t = 0; t < paragraph.GetTabCount(); t++)
            {
                double position = paragraph.GetTab(t).GetPosition();
                if (position > x)
                {
                    return position;
                }
            }
            return x;
        }

        public double GetWidth()
        {
            return width;
        }

        public double GetHeight()
        {
            return height;
        }
    }
}
