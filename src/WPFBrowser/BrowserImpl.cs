/*
 * Opaque eight-byte native type whose size comes from its layout attribute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct BrowserImpl
    {
        private long storage;
    }
}
