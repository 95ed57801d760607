/*
 * Wraps native WPFText interfaces (font styles, font, extended font styles, run, tab, paragraph,
 * rich text) in classes that implement the matching DG_EmbeddedWPFControls interfaces, each
 * holding the native pointer. The getters return stored managed wrappers rather than calling into
 * native code, so a run leads to its extended styles, those lead to their font, and the font leads
 * to its basic styles.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr.interop;
using System.Windows.Interop;
using System.Windows;

namespace WPFTextManaged
{
unsafe partial class WPFFontStyles: DG_EmbeddedWPFControls.IFontStyles
{
    private WPFText.IFontStyles* iFontStyle;
    public WPFFontStyles(WPFText.IFontStyles* iFontStyle)
    {
        this.iFontStyle = iFontStyle;
    }
}

unsafe partial class WPFFont: DG_EmbeddedWPFControls.IFont
{
    private WPFText.IFont* iFont;

    private WPFFontStyles wpfFontStyles;

    /// <summary>
    /// Returns the stored wrapper object each time, so repeated calls give the same instance.
    /// </summary>
    public virtual DG_EmbeddedWPFControls.IFontStyles GetStyle()
    {
	    return this.wpfFontStyles;
    }
}

unsafe partial class WPFExtFontStyles: DG_EmbeddedWPFControls.IExtFontStyles
{
    private WPFText.IExtFontStyles* iExtFontStyles;

    private WPFFont wpfFont;

    public virtual DG_EmbeddedWPFControls.IFont GetFont()
    {
	    return this.wpfFont;
    }
}

unsafe partial class WPFRun: DG_EmbeddedWPFControls.IRun
{
    private WPFText.IRun* iRun;

    private WPFExtFontStyles wpfExtFontStyles;

    public virtual DG_EmbeddedWPFControls.IExtFontStyles GetExtStyle()
    {
	    return this.wpfExtFontStyles;
    }
}

unsafe partial class WPFTab: DG_EmbeddedWPFControls.ITab
{
    private WPFText.ITab* iTab;

    /// <summary>
    /// The native pointer is stored as given; no check or copy is made.
    /// </summary>
    public WPFTab(WPFText.ITab* iTab)
    {
        this.iTab = iTab;
    }
}

unsafe partial class WPFParagraph : DG_EmbeddedWPFControls.IParagraph
{
    private WPFText.IParagraph* iParagraph;

    public WPFParagraph(WPFText.IParagraph* iParagraph)
    {
        this.iParagraph = iParagraph;
    }
}

unsafe partial class WPFRichText: DG_EmbeddedWPFControls.IRichText
{
    private WPFText.IRichText* iRichText;

    public WPFRichText(WPFText.IRichText* iRichText)
    {
        this.iRichText = iRichText;
    }
}
}
