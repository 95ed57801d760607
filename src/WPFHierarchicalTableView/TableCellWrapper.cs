using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// Native table cell; word 0 points at the handle word of its TableCell, as GetTableCell is
    /// called with it.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct TableCellWrapper
    {
        private long storage;
    }
}
