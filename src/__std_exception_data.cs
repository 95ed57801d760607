/*
 * Opaque sixteen-byte native type sized by its layout attribute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=0x10)]
internal struct __std_exception_data
{
    private long storage;
}
