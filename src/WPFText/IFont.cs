using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFText
{
    /// <summary>
    /// Host object: slots 0 ushort* GetFaceName(), 1 double GetSize(), 2 IFontStyles* GetStyle().
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct IFont
    {
        private long storage;
    }
}
