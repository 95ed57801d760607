/*
 * Opaque four-byte native type; only the layout attribute defines its size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=4)]
internal struct HWND__
{
    private int storage;
}
