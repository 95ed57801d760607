/*
 * Opaque 80-byte native record whose size comes from its layout attribute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GS
{
    [StructLayout(LayoutKind.Sequential, Size = 0x50)]
    [NativeCppClass]
    internal struct ErrorLogLine
    {
        private long storage;
    }
}
