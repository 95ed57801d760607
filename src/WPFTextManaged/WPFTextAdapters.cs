/*
 * Adapts the host's native text objects to the DG_EmbeddedWPFControls text interfaces. Each member
 * follows the object's first word to its function table, takes the entry at its slot, and calls it
 * as a Cdecl function with the object as the first argument. Constructors make one call for a
 * child object and keep its wrapper, while the paragraph and rich-text getters build a new wrapper
 * on every call. The native pointers are only stored and are never freed here.
 */
using System;

namespace WPFTextManaged
{
///////////////////////////////////////////////////////////////////////
///
/// The adapters' members, each read through its native object's slot (WPFText summaries give the
/// slot order). Strings come in as NUL-terminated UTF-16.
///

unsafe partial class WPFFontStyles
{
    public virtual bool IsBold()
    {
        // The slot answers a byte, and any nonzero value, 1 or 255 alike, gives true.
        return ((delegate* unmanaged[Cdecl]<WPFText.IFontStyles*, byte>)(*(IntPtr**)iFontStyle)[0])(iFontStyle) != 0;
    }

    public virtual bool IsItalic()
    {
        return ((delegate* unmanaged[Cdecl]<WPFText.IFontStyles*, byte>)(*(IntPtr**)iFontStyle)[1])(iFontStyle) != 0;
    }
}

unsafe partial class WPFFont
{
    public WPFFont(WPFText.IFont* iFont)
    {
        this.iFont = iFont;
        // Slot 2 is called only here, so the styles object the host gives at construction is the
        // one this wrapper keeps.
        wpfFontStyles = new WPFFontStyles(((delegate* unmanaged[Cdecl]<WPFText.IFont*, WPFText.IFontStyles*>)(*(IntPtr**)iFont)[2])(iFont));
    }

    public virtual string GetFaceName()
    {
        // new string(char*) copies UTF-16 units up to the first NUL, so the host buffer has to
        // last only through this call; the units A, r, i, a, l, 0 give "Arial", and a null pointer
        // gives an empty string.
        return new string((char*)((delegate* unmanaged[Cdecl]<WPFText.IFont*, ushort*>)(*(IntPtr**)iFont)[0])(iFont));
    }

    public virtual double GetSize()
    {
        return ((delegate* unmanaged[Cdecl]<WPFText.IFont*, double>)(*(IntPtr**)iFont)[1])(iFont);
    }
}

unsafe partial class WPFExtFontStyles
{
    public WPFExtFontStyles(WPFText.IExtFontStyles* iExtFontStyles)
    {
        this.iExtFontStyles = iExtFontStyles;
        wpfFont = new WPFFont(((delegate* unmanaged[Cdecl]<WPFText.IExtFontStyles*, WPFText.IFont*>)(*(IntPtr**)iExtFontStyles)[0])(iExtFontStyles));
    }
}

unsafe partial class WPFRun
{
    public WPFRun(WPFText.IRun* iRun)
    {
        this.iRun = iRun;
        wpfExtFontStyles = new WPFExtFontStyles(((delegate* unmanaged[Cdecl]<WPFText.IRun*, WPFText.IExtFontStyles*>)(*(IntPtr**)iRun)[1])(iRun));
    }

    public virtual string GetText()
    {
        return new string((char*)((delegate* unmanaged[Cdecl]<WPFText.IRun*, ushort*>)(*(IntPtr**)iRun)[0])(iRun));
    }
}

unsafe partial class WPFTab
{
    public virtual double GetPosition()
    {
        return ((delegate* unmanaged[Cdecl]<WPFText.ITab*, double>)(*(IntPtr**)iTab)[0])(iTab);
    }
}

unsafe partial class WPFParagraph
{
    public virtual int GetRunCount()
    {
        return ((delegate* unmanaged[Cdecl]<WPFText.IParagraph*, int>)(*(IntPtr**)iParagraph)[0])(iParagraph);
    }

    public virtual DG_EmbeddedWPFControls.IRun GetRun(int index)
    {
        // Fetching a run costs four native calls before any text is read: this slot 1, then the
        // run's slot 1, the extended style's slot 0 and the font's slot 2 in the chained
        // constructors. The index goes to the host unchecked.
        return new WPFRun(((delegate* unmanaged[Cdecl]<WPFText.IParagraph*, int, WPFText.IRun*>)(*(IntPtr**)iParagraph)[1])(iParagraph, index));
    }

    public virtual int GetTabCount()
    {
        return ((delegate* unmanaged[Cdecl]<WPFText.IParagraph*, int>)(*(IntPtr**)iParagraph)[2])(iParagraph);
    }

    public virtual DG_EmbeddedWPFControls.ITab GetTab(int index)
    {
        return new WPFTab(((delegate* unmanaged[Cdecl]<WPFText.IParagraph*, int, WPFText.ITab*>)(*(IntPtr**)iParagraph)[3])(iParagraph, index));
    }
}

unsafe partial class WPFRichText
{
    public virtual int GetParagraphCount()
    {
        return ((delegate* unmanaged[Cdecl]<WPFText.IRichText*, int>)(*(IntPtr**)iRichText)[0])(iRichText);
    }

    public virtual DG_EmbeddedWPFControls.IParagraph GetParagraph(int index)
    {
        return new WPFParagraph(((delegate* unmanaged[Cdecl]<WPFText.IRichText*, int, WPFText.IParagraph*>)(*(IntPtr**)iRichText)[1])(iRichText, index));
    }
}

unsafe class WPFSimpleText : DG_EmbeddedWPFControls.ISimpleText
{
    /// <summary>
    /// Raw native pointer, not owned; the native simple text must outlive this wrapper.
    /// </summary>
    private WPFText.ISimpleText* iSimpleText;

    /// <summary>
    /// Built once from slot 1, so every GetFont call returns this same instance.
    /// </summary>
    private WPFFont wpfFont;

    public WPFSimpleText(WPFText.ISimpleText* iSimpleText)
    {
        this.iSimpleText = iSimpleText;
        wpfFont = new WPFFont(((delegate* unmanaged[Cdecl]<WPFText.ISimpleText*, WPFText.IFont*>)(*(IntPtr**)iSimpleText)[1])(iSimpleText));
    }

    public virtual string GetText()
    {
        // Unlike the font, the text is copied fresh from slot 0 on every call.
        return new string((char*)((delegate* unmanaged[Cdecl]<WPFText.ISimpleText*, ushort*>)(*(IntPtr**)iSimpleText)[0])(iSimpleText));
    }

    public virtual DG_EmbeddedWPFControls.IFont GetFont()
    {
        return wpfFont;
    }
}
}
