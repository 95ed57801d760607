/*
 * Opaque 80-byte native record, sized by its layout attribute rather than its field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GS
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 0x50)]
    internal struct EventLogLine
    {
        private long storage;
    }
}
