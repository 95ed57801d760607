using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// Handle word: word 0 holds the handle of the node's TableNode, as GetNodeFromPrivate reads
    /// it.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct TableNodePrivate
    {
        private long storage;
    }
}
