// Stand-in for the maker's DG_EmbeddedWPFControls tree of table nodes (TableNode, its extension,
// and the providers the grid asks for children and cells), which can't be had. Free of WPF so
// that it loads under Mono: a node's cell list is made only when first asked.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DG_EmbeddedWPFControls.HierarchicalTableView;

namespace DG_EmbeddedWPFControls.HierarchicalTableView
{
    /// <summary>
    /// What the owner of a node attaches to it to find its own object again.
    /// </summary>
    public interface ITableNodeExtension
    {
    }

    public class TableNode
    {
        private bool isExpanded;
        private List<TableCell> cells;

        public TableNode Parent { get; set; }

        public ObservableCollection<TableNode> Children { get; set; } = new ObservableCollection<TableNode>();

        public ITableNodeExtension Extension { get; set; }

        public bool HasChild { get; set; }

        public bool IsEnabled { get; set; } = true;

        public bool IsLoaded { get; set; }

        /// <summary>
        /// The grid's root is the node that has no parent.
        /// </summary>
        public bool IsRoot
        {
            get { return Parent == null; }
        }

        /// <summary>
        /// True when this node and every ancestor are expanded.
        /// </summary>
        public bool IsExpandedAndVisible
        {
            get { return isExpanded && (Parent == null || Parent.IsExpandedAndVisible); }
        }

        public List<TableCell> Cells
        {
            get { return cells ?? (cells = new List<TableCell>()); }
        }

        /// <summary>
        /// Expands without raising the grid's expand events.
        /// </summary>
        public void SilentExpand()
        {
            isExpanded = true;
        }

        /// <summary>
        /// Collapses without raising the grid's collapse events.
        /// </summary>
        public void SilentCollapse()
        {
            isExpanded = false;
        }
    }
}

namespace DG_EmbeddedWPFControls
{
    /// <summary>
    /// What the grid asks for a node's children.
    /// </summary>
    public interface INodeProvider
    {
        void GetChildrenForNode(TableNode parent);

        void GetDescendatsForNode(TableNode parent);

        void Reset();

        void ResetNode(TableNode node);
    }

    /// <summary>
    /// What the grid asks for a node's cells.
    /// </summary>
    public interface ICellProvider
    {
        void GetCellForNode(TableNode node);

        void Reset();

        void RemoveNode(TableNode node);
    }
}
