using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// Answer of the tool tip slot: byte 0 is the bool that SetToolTipUpdated writes.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ToolTipRequestedEventResultWrapper
    {
        private long storage;
    }
}
