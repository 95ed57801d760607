using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFText
{
    /// <summary>
    /// Host object: slots 0 ushort* GetText(), 1 IExtFontStyles* GetExtStyle().
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct IRun
    {
        private long storage;
    }
}
