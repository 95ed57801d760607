// Stand-in for the maker's DG_EmbeddedWPFControls text interfaces, through which its text
// controls read the content they lay out; the maker's assembly can't be had. Free of WPF so that
// they load under Mono.
namespace DG_EmbeddedWPFControls
{
    public interface IFontStyles
    {
        bool IsBold();

        bool IsItalic();
    }

    public interface IFont
    {
        string GetFaceName();

        double GetSize();

        IFontStyles GetStyle();
    }

    public interface IExtFontStyles
    {
        IFont GetFont();
    }

    public interface IRun
    {
        string GetText();

        IExtFontStyles GetExtStyle();
    }

    public interface ITab
    {
        /// <summary>
        /// The tab stop, in device-independent pixels from the start of the paragraph.
        /// </summary>
        double GetPosition();
    }

    public interface IParagraph
    {
        int GetRunCount();

        IRun GetRun(int index);

        int GetTabCount();

        ITab GetTab(int index);
    }

    public interface IRichText
    {
        int GetParagraphCount();

        IParagraph GetParagraph(int index);
    }

    public interface ISimpleText
    {
        string GetText();

        IFont GetFont();
    }
}
