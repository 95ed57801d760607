using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// Host object: slots 0 LoadChildren(TableNodeWrapper* node), 1 LoadCells(TableNodeWrapper*
    /// node). The host answers the first with InsertTableNode and InsertChildNode, the second with
    /// SetCellParentNode and the SetCell functions.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ITableViewDataBridge
    {
        private long storage;
    }
}
