using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    /// <summary>
    /// Argument block of OnLoadingStateChanged: byte 0 isLoading, byte 1 canGoBack, byte 2
    /// canGoForward.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct LoadingStateChangeArg
    {
        private long storage;
    }
}
