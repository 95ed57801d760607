using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// Answer of a click slot: byte 0 is the bool that SetClickEventHandled writes.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ClickEventResultWrapper
    {
        private long storage;
    }
}
