/*
 * Opaque 20-byte native type sized by its layout attribute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=20)]
internal struct _s__RTTIClassHierarchyDescriptor
{
    private int storage;
}
