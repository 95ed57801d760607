/*
 * Opaque 28-byte native type sized by its layout attribute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=0x1c)]
internal struct _s__ThrowInfo
{
    private int storage;
}
