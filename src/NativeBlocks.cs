/*
 * Opaque native C++ types whose sizes, from 8 to 76 bytes, are set by their layout attributes.
 * Each private field gives its struct content but does not define the byte count. The blocks of
 * 12, 20 and 28 bytes hold an int, and all the others hold a long. Types of equal size stay
 * distinct, so one cannot be passed where another is expected.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The byte count sits only in the Size argument, so changing a native size means editing that
/// argument; the field can stay as it is.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=32)]
[NativeCppClass]
internal struct NativeBlock32
{
    private long storage;
}

/// <summary>
/// The field's eight bytes do not divide 35, so this size, like 47, 51 and 59, comes from the
/// attribute alone.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=35)]
[NativeCppClass]
internal struct NativeBlock35
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=36)]
[NativeCppClass]
internal struct NativeBlock36
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=44)]
[NativeCppClass]
internal struct NativeBlock44
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=47)]
[NativeCppClass]
internal struct NativeBlock47
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=48)]
[NativeCppClass]
internal struct NativeBlock48
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=51)]
[NativeCppClass]
internal struct NativeBlock51
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=59)]
[NativeCppClass]
internal struct NativeBlock59
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=64)]
[NativeCppClass]
internal struct NativeBlock64
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=68)]
[NativeCppClass]
internal struct NativeBlock68
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=76)]
[NativeCppClass]
internal struct NativeBlock76
{
    private long storage;
}

/// <summary>
/// NativeBlock28A and NativeBlock28B have the same size and field, but code typed against one will
/// not accept the other.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=28)]
[NativeCppClass]
internal struct NativeBlock28A
{
    private int storage;
}

/// <summary>
/// The int-backed blocks of 20, 28 and 12 bytes are declared the same way as the long-backed ones;
/// only the field type differs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=20)]
[NativeCppClass]
internal struct NativeBlock20
{
    private int storage;
}

[StructLayout(LayoutKind.Sequential, Size=28)]
[NativeCppClass]
internal struct NativeBlock28B
{
    private int storage;
}

[StructLayout(LayoutKind.Sequential, Size=12)]
[NativeCppClass]
internal struct NativeBlock12
{
    private int storage;
}

/// <summary>
/// This and the thirteen eight-byte types after it share one layout, and each keeps its own type
/// identity.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8A
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8B
{
    private long storage;
}

/// <summary>
/// Handle word of a table cell: its 8 bytes hold the handle of the cell's TableCell.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct TableCellHandle
{
    private long storage;
}

/// <summary>
/// Handle word of a table node: its 8 bytes hold the handle of the node's TableNode.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct TableNodeHandle
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8E
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8F
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8G
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8H
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8I
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8J
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8K
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8L
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8M
{
    private long storage;
}

[StructLayout(LayoutKind.Sequential, Size=8)]
[NativeCppClass]
internal struct NativeWord8N
{
    private long storage;
}
