/*
 * Opaque 36-byte native type sized by its layout attribute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=0x24)]
internal struct _s__CatchableType
{
    private int storage;
}
