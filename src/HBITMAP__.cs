/*
 * Opaque four-byte native type; only the layout attribute defines its size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=4)]
[NativeCppClass]
internal struct HBITMAP__
{
    private int storage;
}
