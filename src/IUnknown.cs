/*
 * Opaque eight-byte native type; only the layout attribute defines its size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct IUnknown
{
    private long storage;
}
