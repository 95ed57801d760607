using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFText
{
    /// <summary>
    /// Host object: slots 0 int GetParagraphCount(), 1 IParagraph* GetParagraph(int index).
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct IRichText
    {
        private long storage;
    }
}
