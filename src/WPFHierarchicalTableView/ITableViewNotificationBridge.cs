using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// Host object: word 0 points at its slot table, one slot per TableViewEventHandler handler in
    /// the order the constructor subscribes them; each slot takes the bridge first, then:
    /// 0 OnSelectionChanged(TableNodeWrapper** nodes, int count);
    /// 1 OnClicked, 2 OnDoubleClicked(TableNodeWrapper* node, int column, ClickEventResultWrapper*);
    /// 3 OnIconClicked, 4 OnIconDoubleClicked(node, column, int iconIndex, ClickEventResultWrapper*);
    /// 5 OnTextClicked, 6 OnTextDoubleClicked(node, column, ClickEventResultWrapper*);
    /// 7 OnHeaderClicked(int column, ClickEventResultWrapper*);
    /// 8 OnContextMenuRequested(node, column, double x, double y, ContextMenuRequestedEventResultWrapper*);
    /// 9 OnToolTipRequested(node, column, ToolTipRequestedEventResultWrapper*);
    /// 10 IsTextEditable(node, column) -> byte;
    /// 11 OnTextEditingStartRequested(node, column);
    /// 12 OnTextEditingChangeRequested(node, column, ushort* text);
    /// 13 OnTextEditingEndRequested(node, column, ushort* text, byte cancelled);
    /// 14 OnTextEditingFinished(node, column);
    /// 15 OnDragStarting, 16 OnDragStarted, 17 OnDragEnd, 18 OnDragTargetMoveOn, 19 OnDragTargetDropOn(node);
    /// 20 FocusNextDialogItem(byte forward);
    /// 21 OnScrollChanged(double horizontalOffset, double verticalOffset);
    /// 22 OnNodeExpandStarting, 23 OnNodeExpandFinished, 24 OnNodeCollapseStarting, 25 OnNodeCollapseFinished(node).
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ITableViewNotificationBridge
    {
        private long storage;
    }
}
