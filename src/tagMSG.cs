/*
 * Opaque 48-byte native type sized by its layout attribute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 0x30)]
[NativeCppClass]
internal struct tagMSG
{
    private long storage;
}
