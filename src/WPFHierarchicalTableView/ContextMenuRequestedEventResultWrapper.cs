using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// Answer of the context menu slot: byte 0 is the bool that SetContextMenuHandled writes.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ContextMenuRequestedEventResultWrapper
    {
        private long storage;
    }
}
