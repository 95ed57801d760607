using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFText
{
    /// <summary>
    /// Host object: slots 0 byte IsBold(), 1 byte IsItalic().
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct IFontStyles
    {
        private long storage;
    }
}
