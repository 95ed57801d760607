using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    /// <summary>
    /// Native JS value; word 0 holds its handle (written by WrapperModule.InitializeJsValue).
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct JSValueWrapper
    {
        private long storage;
    }
}
