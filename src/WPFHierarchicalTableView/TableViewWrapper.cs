using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// Native table view wrapper; each word holds a handle that OnTableViewCreated makes: 0 the
    /// HierarchicalDataGrid, 1 the WPFNodeProvider, 2 the WPFCellProvider, 3 the
    /// TableViewEventHandler, 4 the HwndSource, 5 the Win32WindowEventDispatcher.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    internal struct TableViewWrapper
    {
        private long storage;
    }
}
