using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    /// <summary>
    /// Opaque 40-byte native argument block passed to native code by pointer: word 0 ushort* url,
    /// word 1 ushort* fullPath, word 2 long receivedBytes, word 3 long totalBytes, int id at 32,
    /// int percentComplete at 36.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct DownloadingArg
    {
        private long storage;
    }
}
