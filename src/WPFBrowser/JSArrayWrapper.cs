using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    /// <summary>
    /// Native JS array; word 0 holds its handle, which ConvertArrayValue hands to a value.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct JSArrayWrapper
    {
        private long storage;
    }
}
