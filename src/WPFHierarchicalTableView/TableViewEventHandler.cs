/*
 * Connects a hierarchical data grid to a native notification bridge. The constructor keeps a raw
 * pointer to the bridge and a reference to the grid, then subscribes this object's handlers to
 * twenty-six grid events. SetDestroyedStatus later drops both references without detaching those
 * events, so the grid can still call into this object afterward. From then on,
 * GetNotificationBridge returns null.
 */
using System.Windows.Controls;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Interop;
using Microsoft.Win32;

namespace WPFHierarchicalTableView
{
    partial class TableViewEventHandler
    {
        /// <summary>
        /// Raw native pointer that the garbage collector does not track; the members here store,
        /// clear and return it but never free it.
        /// </summary>
        private unsafe ITableViewNotificationBridge* notificationBridge;
        /// <summary>
        /// Grid whose events drive this object; null after SetDestroyedStatus.
        /// </summary>
        private DG_EmbeddedWPFControls.HierarchicalDataGrid dataGrid;

        /// <summary>
        /// Both arguments are stored as given; a null grid makes the first subscription throw
        /// NullReferenceException before any handler is attached.
        /// </summary>
        public unsafe TableViewEventHandler(ITableViewNotificationBridge* notificationBridge_, DG_EmbeddedWPFControls.HierarchicalDataGrid dataGrid_)
        {
            notificationBridge = notificationBridge_;
            dataGrid = dataGrid_;

            // Each subscription stores a delegate to this object inside the grid, so the grid
            // keeps this object reachable for as long as the grid itself is.
            dataGrid.SelectionChanged += new DG_EmbeddedWPFControls.HierarchicalTableView.SelectionChangedEventHandler(OnSelectionChanged);
            dataGrid.Clicked += new DG_EmbeddedWPFControls.HierarchicalTableView.ClickedEventHandler(OnClicked);
            dataGrid.DoubleClicked += new DG_EmbeddedWPFControls.HierarchicalTableView.ClickedEventHandler(OnDoubleClicked);
            dataGrid.IconClicked += new DG_EmbeddedWPFControls.HierarchicalTableView.IconClickedEventHandler(OnIconClicked);
            dataGrid.IconDoubleClicked += new DG_EmbeddedWPFControls.HierarchicalTableView.IconClickedEventHandler(OnIconDoubleClicked);
            dataGrid.TextClicked += new DG_EmbeddedWPFControls.HierarchicalTableView.TextClickedEventHandler(OnTextClicked);
            dataGrid.TextDoubleClicked += new DG_EmbeddedWPFControls.HierarchicalTableView.TextClickedEventHandler(OnTextDoubleClicked);
            dataGrid.HeaderClicked += new DG_EmbeddedWPFControls.HierarchicalTableView.HeaderClickedEventHandler(OnHeaderClicked);
            dataGrid.ContextMenuRequested += new DG_EmbeddedWPFControls.HierarchicalTableView.ContextMenuRequestedEventHandler(OnContextMenuRequested);
            dataGrid.ToolTipRequested += new DG_EmbeddedWPFControls.HierarchicalTableView.ToolTipRequestedEventHandler(OnToolTipRequested);
            dataGrid.IsTextEditable += new DG_EmbeddedWPFControls.HierarchicalTableView.IsTextEditableEventHandler(IsTextEditable);
            dataGrid.TextEditingStartRequested += new DG_EmbeddedWPFControls.HierarchicalTableView.TextEditingStartRequestedEventHandler(OnTextEditingStartRequested);
            dataGrid.TextEditingChangeRequested += new DG_EmbeddedWPFControls.HierarchicalTableView.TextEditingChangeRequestedEventHandler(OnTextEditingChangeRequested);
            dataGrid.TextEditingEndRequested += new DG_EmbeddedWPFControls.HierarchicalTableView.TextEditingEndRequestedEventHandler(OnTextEditingEndRequested);
            dataGrid.TextEditingFinished += new DG_EmbeddedWPFControls.HierarchicalTableView.TextEditingFinishedEventHandler(OnTextEditingFinished);
            dataGrid.DragStarting += new DG_EmbeddedWPFControls.HierarchicalTableView.DragStartingEventHandler(OnDragStarting);
            dataGrid.DragStarted += new DG_EmbeddedWPFControls.HierarchicalTableView.DragStartedEventHandler(OnDragStarted);
            dataGrid.DragEnd += new DG_EmbeddedWPFControls.HierarchicalTableView.DragEndEventHandler(OnDragEnd);
            dataGrid.DragTargetMoveOn += new DG_EmbeddedWPFControls.HierarchicalTableView.DragTargetMoveOnEventHandler(OnDragTargetMoveOn);
            dataGrid.DragTargetDropOn += new DG_EmbeddedWPFControls.HierarchicalTableView.DragTargetDropOnEventHandler(OnDragTargetDropOn);
            dataGrid.FocusNextDialogItem += new DG_EmbeddedWPFControls.HierarchicalTableView.FocusNextItemEventHandler(FocusNextDialogItem);
            dataGrid.ScrollChanged += new DG_EmbeddedWPFControls.HierarchicalTableView.DataGridScrollChangedEventHandler(OnScrollChanged);
            dataGrid.NodeExpandStarting += new DG_EmbeddedWPFControls.HierarchicalTableView.DataGridNodeExpandStartingEventHandler(OnNodeExpandStarting);
            dataGrid.NodeExpandFinished += new DG_EmbeddedWPFControls.HierarchicalTableView.DataGridNodeExpandFinishedEventHandler(OnNodeExpandFinished);
            dataGrid.NodeCollapseStarting += new DG_EmbeddedWPFControls.HierarchicalTableView.DataGridNodeCollapseStartingEventHandler(OnNodeCollapseStarting);
            dataGrid.NodeCollapseFinished += new DG_EmbeddedWPFControls.HierarchicalTableView.DataGridNodeCollapseFinishedEventHandler(OnNodeCollapseFinished);
        }

        /// <summary>
        /// Only the fields are cleared; every grid event stays subscribed, so later grid events
        /// still reach this object with null fields.
        /// </summary>
        public unsafe void SetDestroyedStatus()
        {
            // After this, GetNotificationBridge returns null instead of the stale address.
            notificationBridge = null;
            dataGrid = null;
        }

        /// <summary>
        /// Callers can test the result for null to learn whether SetDestroyedStatus has run; before
        /// that, it returns the constructor's pointer unchanged.
        /// </summary>
        public unsafe ITableViewNotificationBridge* GetNotificationBridge()
        {
            return notificationBridge;
        }
    }
}
