using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    /// <summary>
    /// Argument block of OnJsBindCallback; no managed code reads or writes it.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct JSBindCallbackArg
    {
        private long storage;
    }
}
