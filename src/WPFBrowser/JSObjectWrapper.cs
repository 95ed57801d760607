using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    /// <summary>
    /// Native JS object; word 0 holds its handle, which ConvertObjectValue hands to a value.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct JSObjectWrapper
    {
        private long storage;
    }
}
