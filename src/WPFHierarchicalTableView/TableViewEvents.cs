/*
 * Each grid event is forwarded by reading a function pointer from the notification bridge's slot
 * table and calling it as Cdecl with the bridge as the first argument. Slot reads that table
 * through the bridge's word 0, and Wrapper maps a managed TableNode back to its native wrapper.
 * The Notify helpers serve handlers that share an argument shape, so those handlers only name a
 * slot number. Events that expect an answer pass a zeroed result wrapper on the stack and copy its
 * first byte into Handled, ToolTipUpdated or IsEditable.
 */
using System;
using DG_EmbeddedWPFControls.HierarchicalTableView;

namespace WPFHierarchicalTableView
{
    /// <summary>
    /// The grid's events, each passed to the notification bridge's slot of the same name (the
    /// ITableViewNotificationBridge summary gives the order) with the event's native node. The
    /// host's answer comes back through a result wrapper that it sets with SetClickEventHandled,
    /// SetContextMenuHandled or SetToolTipUpdated. Nothing is passed once the bridge is null.
    /// </summary>
    unsafe partial class TableViewEventHandler
    {
        /// <summary>
        /// Word 0 of the bridge points at an array of function pointers, and the index picks one
        /// without any check. Every slot number used below must therefore match the order in the
        /// ITableViewNotificationBridge summary, or another slot is called with the wrong
        /// arguments.
        /// </summary>
        private IntPtr Slot(int index)
        {
            return (*(IntPtr**)notificationBridge)[index];
        }

        /// <summary>
        /// The node's Extension must be a DGNodeExtension. Any other type throws
        /// InvalidCastException, and a null Extension throws NullReferenceException.
        /// </summary>
        private static TableNodeWrapper* Wrapper(TableNode node)
        {
            return ((DGNodeExtension)node.Extension).GetWrapper();
        }

        private void NotifyNode(int slot, NodeEventArgs e)
        {
            // The null check comes before Slot, which would otherwise dereference the bridge.
            if (notificationBridge == null) return;
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, TableNodeWrapper*, void>)Slot(slot))(notificationBridge, Wrapper(e.Node));
        }

        private void NotifyCell(int slot, CellEventArgs e)
        {
            if (notificationBridge == null) return;
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, TableNodeWrapper*, int, void>)Slot(slot))(notificationBridge, Wrapper(e.Node), e.Column);
        }

        private void NotifyClick(int slot, CellClickedEventArgs e)
        {
            if (notificationBridge == null) return;
            // Zeroing the result means Handled ends up false whenever the host does not call
            // SetClickEventHandled.
            ClickEventResultWrapper result = default;
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, TableNodeWrapper*, int, ClickEventResultWrapper*, void>)Slot(slot))(notificationBridge, Wrapper(e.Node), e.Column, &result);
            // Only byte 0 of the result wrapper is read.
            e.Handled = *(bool*)&result;
        }

        private void NotifyIconClick(int slot, IconClickedEventArgs e)
        {
            if (notificationBridge == null) return;
            // The icon index goes between the column and the result pointer, matching slots 3 and
            // 4.
            ClickEventResultWrapper result = default;
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, TableNodeWrapper*, int, int, ClickEventResultWrapper*, void>)Slot(slot))(notificationBridge, Wrapper(e.Node), e.Column, e.IconIndex, &result);
            e.Handled = *(bool*)&result;
        }

        private void NotifyTextEditing(int slot, TextEditingEventArgs e)
        {
            if (notificationBridge == null) return;
            // The converted text is valid only while the slot call runs. Cancelled is sent as byte
            // 1 or 0.
            using (msclr.interop.marshal_context context = new msclr.interop.marshal_context())
            {
                ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, TableNodeWrapper*, int, ushort*, byte, void>)Slot(slot))(notificationBridge, Wrapper(e.Node), e.Column, context.marshal_as(e.Text), (byte)(e.Cancelled ? 1 : 0));
            }
        }

        private void OnSelectionChanged(object sender, NodeSelectionChangedEventArgs e)
        {
            if (notificationBridge == null) return;
            // Max keeps at least one element, so an empty selection still passes a valid pointer
            // with count 0. With three nodes selected, three wrapper pointers are written and 3 is
            // passed.
            TableNodeWrapper** nodes = stackalloc TableNodeWrapper*[Math.Max(e.SelectedNodes.Count, 1)];
            for (int i = 0; i < e.SelectedNodes.Count; i++)
            {
                nodes[i] = Wrapper(e.SelectedNodes[i]);
            }
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, TableNodeWrapper**, int, void>)Slot(0))(notificationBridge, nodes, e.SelectedNodes.Count);
        }

        /// <summary>
        /// Slots 1, 2, 5 and 6 share the click shape of node, column and result, so these handlers
        /// differ only in their slot number.
        /// </summary>
        private void OnClicked(object sender, CellClickedEventArgs e) { NotifyClick(1, e); }

        private void OnDoubleClicked(object sender, CellClickedEventArgs e) { NotifyClick(2, e); }

        private void OnIconClicked(object sender, IconClickedEventArgs e) { NotifyIconClick(3, e); }

        private void OnIconDoubleClicked(object sender, IconClickedEventArgs e) { NotifyIconClick(4, e); }

        private void OnTextClicked(object sender, CellClickedEventArgs e) { NotifyClick(5, e); }

        private void OnTextDoubleClicked(object sender, CellClickedEventArgs e) { NotifyClick(6, e); }

        private void OnHeaderClicked(object sender, HeaderClickedEventArgs e)
        {
            if (notificationBridge == null) return;
            // A header click has no node, so only the column and the result go to slot 7.
            ClickEventResultWrapper result = default;
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, int, ClickEventResultWrapper*, void>)Slot(7))(notificationBridge, e.Column, &result);
            e.Handled = *(bool*)&result;
        }

        private void OnContextMenuRequested(object sender, ContextMenuRequestedEventArgs e)
        {
            if (notificationBridge == null) return;
            // The point's X and Y are passed unchanged as doubles, before the result pointer.
            ContextMenuRequestedEventResultWrapper result = default;
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, TableNodeWrapper*, int, double, double, ContextMenuRequestedEventResultWrapper*, void>)Slot(8))(notificationBridge, Wrapper(e.Node), e.Column, e.X, e.Y, &result);
            e.Handled = *(bool*)&result;
        }

        private void OnToolTipRequested(object sender, ToolTipRequestedEventArgs e)
        {
            if (notificationBridge == null) return;
            // The host's answer goes to ToolTipUpdated rather than Handled.
            ToolTipRequestedEventResultWrapper result = default;
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, TableNodeWrapper*, int, ToolTipRequestedEventResultWrapper*, void>)Slot(9))(notificationBridge, Wrapper(e.Node), e.Column, &result);
            e.ToolTipUpdated = *(bool*)&result;
        }

        private void IsTextEditable(object sender, IsTextEditableEventArgs e)
        {
            if (notificationBridge == null) return;
            // Any nonzero byte counts as editable, so 1 and 2 both give true.
            e.IsEditable = ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, TableNodeWrapper*, int, byte>)Slot(10))(notificationBridge, Wrapper(e.Node), e.Column) != 0;
        }

        /// <summary>
        /// Start and finish carry node and column only. Change and end also send the text and the
        /// cancelled byte through NotifyTextEditing.
        /// </summary>
        private void OnTextEditingStartRequested(object sender, CellEventArgs e) { NotifyCell(11, e); }

        private void OnTextEditingChangeRequested(object sender, TextEditingEventArgs e) { NotifyTextEditing(12, e); }

        private void OnTextEditingEndRequested(object sender, TextEditingEventArgs e) { NotifyTextEditing(13, e); }

        private void OnTextEditingFinished(object sender, CellEventArgs e) { NotifyCell(14, e); }

        /// <summary>
        /// All drag notifications send only the node, through slots 15 to 19.
        /// </summary>
        private void OnDragStarting(object sender, NodeEventArgs e) { NotifyNode(15, e); }

        private void OnDragStarted(object sender, NodeEventArgs e) { NotifyNode(16, e); }

        private void OnDragEnd(object sender, NodeEventArgs e) { NotifyNode(17, e); }

        private void OnDragTargetMoveOn(object sender, NodeEventArgs e) { NotifyNode(18, e); }

        private void OnDragTargetDropOn(object sender, NodeEventArgs e) { NotifyNode(19, e); }

        private void FocusNextDialogItem(object sender, FocusNextItemEventArgs e)
        {
            // Direction is sent as byte 1 for forward and 0 for backward.
            if (notificationBridge == null) return;
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, byte, void>)Slot(20))(notificationBridge, (byte)(e.Forward ? 1 : 0));
        }

        private void OnScrollChanged(object sender, DataGridScrollChangedEventArgs e)
        {
            // Both scroll offsets are passed unchanged, horizontal first.
            if (notificationBridge == null) return;
            ((delegate* unmanaged[Cdecl]<ITableViewNotificationBridge*, double, double, void>)Slot(21))(notificationBridge, e.HorizontalOffset, e.VerticalOffset);
        }

        /// <summary>
        /// Expand and collapse, before and after, use slots 22 to 25 with the node only.
        /// </summary>
        private void OnNodeExpandStarting(object sender, NodeEventArgs e) { NotifyNode(22, e); }

        private void OnNodeExpandFinished(object sender, NodeEventArgs e) { NotifyNode(23, e); }

        private void OnNodeCollapseStarting(object sender, NodeEventArgs e) { NotifyNode(24, e); }

        private void OnNodeCollapseFinished(object sender, NodeEventArgs e) { NotifyNode(25, e); }
    }
}
