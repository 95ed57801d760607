/*
 * Opaque sixteen-byte native type, sized by its attribute and marked as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=0x10)]
[NativeCppClass]
[UnsafeValueType]
internal struct _GUID
{
    private int storage;
}
