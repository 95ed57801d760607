using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// Native table node; word 0 points at its TableNodePrivate (written by
    /// WrapperModule.AddTableNode).
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct TableNodeWrapper
    {
        private long storage;
    }
}
