/*
 * Opaque 64-byte native record; its layout attribute, not its field, sets the size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=0x40)]
internal struct EHExceptionRecord
{
    private long storage;
}
