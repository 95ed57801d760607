/*
 * Opaque sixteen-byte native type, sized by its attribute and marked as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 0x10)]
[UnsafeValueType]
internal struct tagRECT
{
    private int storage;
}
