using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    /// <summary>
    /// Opaque 40-byte native argument block passed to native code by pointer: word 0 ushort* url,
    /// word 1 ushort* suggestedFileName, word 2 long totalBytes, int id at 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct BeforeDownloadArg
    {
        private long storage;
    }
}
