using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFText
{
    /// <summary>
    /// Host object: slot 0 IFont* GetFont().
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct IExtFontStyles
    {
        private long storage;
    }
}
