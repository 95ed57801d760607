/*
 * Opaque sixteen-byte native type sized by its layout attribute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=0x10)]
[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
    private long storage;
}
