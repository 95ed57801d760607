/*
 * Opaque eight-byte native type; only the layout attribute defines its size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=8)]
internal struct ICLRRuntimeHost
{
    private long storage;
}
