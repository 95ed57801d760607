// Stand-in for the maker's DG_EmbeddedWPFControls.HierarchicalDataGrid, a WPF hierarchical table
// view, and its event types; it can't be had, and no rendering is rebuilt here. It holds the
// providers and the root node it is given and the events that the real grid raises, with the
// arguments they carry and the answers they take back.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using DG_EmbeddedWPFControls.HierarchicalTableView;

namespace DG_EmbeddedWPFControls.HierarchicalTableView
{
    public class NodeEventArgs : EventArgs
    {
        public TableNode Node { get; set; }
    }

    public class NodeSelectionChangedEventArgs : EventArgs
    {
        public IList<TableNode> SelectedNodes { get; set; }
    }

    public class CellEventArgs : NodeEventArgs
    {
        public int Column { get; set; }
    }

    public class CellClickedEventArgs : CellEventArgs
    {
        public bool Handled { get; set; }
    }

    public class IconClickedEventArgs : CellClickedEventArgs
    {
        public int IconIndex { get; set; }
    }

    public class HeaderClickedEventArgs : EventArgs
    {
        public int Column { get; set; }

        public bool Handled { get; set; }
    }

    public class ContextMenuRequestedEventArgs : CellClickedEventArgs
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    public class ToolTipRequestedEventArgs : CellEventArgs
    {
        public bool ToolTipUpdated { get; set; }
    }

    public class IsTextEditableEventArgs : CellEventArgs
    {
        public bool IsEditable { get; set; }
    }

    public class TextEditingEventArgs : CellEventArgs
    {
        public string Text { get; set; }

        public bool Cancelled { get; set; }
    }

    public class FocusNextItemEventArgs : EventArgs
    {
        public bool Forward { get; set; }
    }

    public class DataGridScrollChangedEventArgs : EventArgs
    {
        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, NodeSelectionChangedEventArgs e);
    public delegate void ClickedEventHandler(object sender, CellClickedEventArgs e);
    public delegate void IconClickedEventHandler(object sender, IconClickedEventArgs e);
    public delegate void TextClickedEventHandler(object sender, CellClickedEventArgs e);
    public delegate void HeaderClickedEventHandler(object sender, HeaderClickedEventArgs e);
    public delegate void ContextMenuRequestedEventHandler(object sender, ContextMenuRequestedEventArgs e);
    public delegate void ToolTipRequestedEventHandler(object sender, ToolTipRequestedEventArgs e);
    public delegate void IsTextEditableEventHandler(object sender, IsTextEditableEventArgs e);
    public delegate void TextEditingStartRequestedEventHandler(object sender, CellEventArgs e);
    public delegate void TextEditingChangeRequestedEventHandler(object sender, TextEditingEventArgs e);
    public delegate void TextEditingEndRequestedEventHandler(object sender, TextEditingEventArgs e);
    public delegate void TextEditingFinishedEventHandler(object sender, CellEventArgs e);
    public delegate void DragStartingEventHandler(object sender, NodeEventArgs e);
    public delegate void DragStartedEventHandler(object sender, NodeEventArgs e);
    public delegate void DragEndEventHandler(object sender, NodeEventArgs e);
    public delegate void DragTargetMoveOnEventHandler(object sender, NodeEventArgs e);
    public delegate void DragTargetDropOnEventHandler(object sender, NodeEventArgs e);
    public delegate void FocusNextItemEventHandler(object sender, FocusNextItemEventArgs e);
    public delegate void DataGridScrollChangedEventHandler(object sender, DataGridScrollChangedEventArgs e);
    public delegate void DataGridNodeExpandStartingEventHandler(object sender, NodeEventArgs e);
    public delegate void DataGridNodeExpandFinishedEventHandler(object sender, NodeEventArgs e);
    public delegate void DataGridNodeCollapseStartingEventHandler(object sender, NodeEventArgs e);
    public delegate void DataGridNodeCollapseFinishedEventHandler(object sender, NodeEventArgs e);
}

namespace DG_EmbeddedWPFControls
{
    public class HierarchicalDataGrid : Control
    {
        public HierarchicalDataGrid(INodeProvider nodeProvider, ICellProvider cellProvider, TableNode root)
        {
            NodeProvider = nodeProvider;
            CellProvider = cellProvider;
            Root = root;
        }

        public INodeProvider NodeProvider { get; }

        public ICellProvider CellProvider { get; }

        public TableNode Root { get; }

        public event HierarchicalTableView.SelectionChangedEventHandler SelectionChanged;
        public event ClickedEventHandler Clicked;
        public event ClickedEventHandler DoubleClicked;
        public event IconClickedEventHandler IconClicked;
        public event IconClickedEventHandler IconDoubleClicked;
        public event TextClickedEventHandler TextClicked;
        public event TextClickedEventHandler TextDoubleClicked;
        public event HeaderClickedEventHandler HeaderClicked;
        public event ContextMenuRequestedEventHandler ContextMenuRequested;
        public event ToolTipRequestedEventHandler ToolTipRequested;
        public event IsTextEditableEventHandler IsTextEditable;
        public event TextEditingStartRequestedEventHandler TextEditingStartRequested;
        public event TextEditingChangeRequestedEventHandler TextEditingChangeRequested;
        public event TextEditingEndRequestedEventHandler TextEditingEndRequested;
        public event TextEditingFinishedEventHandler TextEditingFinished;
        public event DragStartingEventHandler DragStarting;
        public event DragStartedEventHandler DragStarted;
        public event DragEndEventHandler DragEnd;
        public event DragTargetMoveOnEventHandler DragTargetMoveOn;
        public event DragTargetDropOnEventHandler DragTargetDropOn;
        public event FocusNextItemEventHandler FocusNextDialogItem;
        public event DataGridScrollChangedEventHandler ScrollChanged;
        public event DataGridNodeExpandStartingEventHandler NodeExpandStarting;
        public event DataGridNodeExpandFinishedEventHandler NodeExpandFinished;
        public event DataGridNodeCollapseStartingEventHandler NodeCollapseStarting;
        public event DataGridNodeCollapseFinishedEventHandler NodeCollapseFinished;

        /// <summary>
        /// The real grid rescales its rows and icons to the new DPI here; nothing is drawn in this
        /// stand-in.
        /// </summary>
        public void HandleDPIChange(uint newDpi, uint screenDpi)
        {
        }

        /// <summary>
        /// The real grid scrolls by the Win32 scroll request (SB_LINEUP, SB_PAGEDOWN, ...) here.
        /// </summary>
        public void HandleScrollMessage(uint scrollRequest)
        {
        }

        /// <summary>
        /// Win32 cancel mode: the real grid ends an in-place edit or a drag here.
        /// </summary>
        public void CancelMode(object sender, EventArgs e)
        {
        }
    }
}
