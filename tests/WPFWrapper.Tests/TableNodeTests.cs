/*
 * Checks the hierarchical table nodes through host wrapper objects. Each node wrapper is
 * registered with one table view by InsertTableNode. Its first word then points to a handle that
 * GetTableNode turns into the managed node. A managed node's extension leads back to the wrapper,
 * which the names map turns into a readable name. The tests cover child ordering, expand and
 * collapse, disabling, and the node and cell providers asking a host data bridge for children and
 * cells. Host.Start runs for each test in the constructor, and Dispose frees every host object
 * made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NativeHost;
using WPFHierarchicalTableView;
using Xunit;

namespace WPFWrapper.Tests
{
    public unsafe class TableNodeTests : IDisposable
    {
        private readonly HostObject tableView = new HostObject(6);
        /// <summary>
        /// Maps each wrapper address to a name so child lists can be compared as text.
        /// </summary>
        private readonly Dictionary<IntPtr, string> names = new Dictionary<IntPtr, string>();
        private readonly List<HostObject> nodes = new List<HostObject>();

        public TableNodeTests()
        {
            Host.Start();
        }

        public void Dispose()
        {
            nodes.ForEach(node => node.Dispose());
            tableView.Dispose();
        }

        /// <summary>
        /// A native node that the host hands to InsertTableNode.
        /// </summary>
        private TableNodeWrapper* Node(string name)
        {
            HostObject node = new HostObject(1);
            nodes.Add(node);
            names[node.Address] = name;
            // Registration is expected to store the node's handle in the wrapper's first word,
            // where Children and the tests read it back.
            WrapperModule.InsertTableNode((TableViewWrapper*)tableView.Address, (TableNodeWrapper*)node.Address);
            return (TableNodeWrapper*)node.Address;
        }

        private string Children(TableNodeWrapper* parent)
        {
            // Resolves the parent's managed node, maps each child's extension wrapper back to its
            // name, and joins the names with spaces.
            return string.Join(" ", WrapperModule.GetTableNode(*(TableNodeHandle**)parent).Children.Select(child => names[(IntPtr)((DGNodeExtension)child.Extension).GetWrapper()]));
        }

        [Fact]
        public void InsertChildNodeAppendsInsertsAndMoves()
        {
            TableNodeWrapper* root = Node("root");
            TableNodeWrapper* a = Node("a");
            TableNodeWrapper* b = Node("b");
            TableNodeWrapper* c = Node("c");
            // -1 appends and 0 inserts at the front, so a, b and then c at 0 give "c a b".
            WrapperModule.InsertChildNode(a, root, -1);
            WrapperModule.InsertChildNode(b, root, -1);
            WrapperModule.InsertChildNode(c, root, 0);
            Assert.Equal("c a b", Children(root));
            // Moving an existing child removes it first and then inserts it. For example, "c a b"
            // without c is "a b", and inserting at 2 gives "a b c". The same rule turns the next
            // two moves into "a b c" and "b c a".
            WrapperModule.InsertChildNode(c, root, 2);
            Assert.Equal("a b c", Children(root));
            WrapperModule.InsertChildNode(b, root, 1);
            Assert.Equal("a b c", Children(root));
            WrapperModule.InsertChildNode(a, root, -1);
            Assert.Equal("b c a", Children(root));
            Assert.True(WrapperModule.IsNodeRoot(root));
            Assert.False(WrapperModule.IsNodeRoot(a));
            // The parent comes first here, unlike InsertChildNode, which takes the child first.
            WrapperModule.RemoveChildNode(root, b);
            Assert.Equal("c a", Children(root));
            Assert.Equal(2, WrapperModule.GetChildCount(root));
            WrapperModule.ResetChildren(root);
            Assert.Equal(0, WrapperModule.GetChildCount(root));
        }

        [Fact]
        public void ExpandCollapseAndDisable()
        {
            TableNodeWrapper* root = Node("root");
            TableNodeWrapper* child = Node("child");
            TableNodeWrapper* grandchild = Node("grandchild");
            WrapperModule.InsertChildNode(child, root, -1);
            WrapperModule.InsertChildNode(grandchild, child, -1);
            // A node counts as expanded and visible only when it and every ancestor are expanded.
            // That is why grandchild stays false until child is expanded.
            WrapperModule.SilentExpandNode(root);
            WrapperModule.SilentExpandNode(grandchild);
            Assert.False(WrapperModule.IsExpandedAndVisible(grandchild));
            WrapperModule.SilentExpandNode(child);
            Assert.True(WrapperModule.IsExpandedAndVisible(grandchild));
            // Collapsing the root hides the grandchild, and the root itself now reads false
            // because it is no longer expanded.
            WrapperModule.SilentCollapseNode(root);
            Assert.False(WrapperModule.IsExpandedAndVisible(grandchild));
            Assert.False(WrapperModule.IsExpandedAndVisible(root));
            Assert.False(WrapperModule.IsNodeDisabled(child));
            WrapperModule.DisableNode(child);
            Assert.True(WrapperModule.IsNodeDisabled(child));
            WrapperModule.EnableNode(child);
            Assert.False(WrapperModule.IsNodeDisabled(child));
        }

        [Fact]
        public void ProvidersAskTheHostsDataBridge()
        {
            // The tree the bridge serves, with leaves given empty child arrays.
            Dictionary<string, string[]> tree = new Dictionary<string, string[]>
            {
                { "root", new[] { "a", "b" } }, { "a", new[] { "a1" } }, { "a1", new string[0] }, { "b", new string[0] },
            };
            List<string> asked = new List<string>();
            // The first slot answers a children request by creating nodes and inserting them under
            // the parent during the callback. The second slot only records cell requests.
            using (HostObject bridge = new HostObject(1,
                new PointerSlot((self, parent) =>
                {
                    asked.Add("children of " + names[parent]);
                    foreach (string name in tree[names[parent]])
                    {
                        WrapperModule.InsertChildNode(Node(name), (TableNodeWrapper*)parent, -1);
                    }
                }),
                new PointerSlot((self, node) => asked.Add("cells of " + names[node]))))
            {
                TableNodeWrapper* root = Node("root");
                WPFNodeProvider nodeProvider = new WPFNodeProvider((ITableViewDataBridge*)bridge.Address);
                nodeProvider.SetVirtualRoot(root);
                // The walk is depth first and asks for the children of every node, leaves
                // included: root, a, a1, then b.
                nodeProvider.GetDescendatsForNode(WrapperModule.GetTableNode(*(TableNodeHandle**)root));
                Assert.Equal(new[] { "children of root", "children of a", "children of a1", "children of b" }, asked);
                Assert.Equal("a b", Children(root));
                // After the walk every registered node, including the leaves, reports as loaded.
                Assert.All(names.Keys, node => Assert.True(WrapperModule.IsNodeLoaded((TableNodeWrapper*)node)));

                asked.Clear();
                WPFCellProvider cellProvider = new WPFCellProvider((ITableViewDataBridge*)bridge.Address);
                var a = WrapperModule.GetTableNode(*(TableNodeHandle**)root).Children[0];
                var b = WrapperModule.GetTableNode(*(TableNodeHandle**)root).Children[1];
                // Each GetCellForNode call asks the bridge once for that node's cells.
                cellProvider.GetCellForNode(a);
                cellProvider.GetCellForNode(b);
                Assert.Equal(new[] { "cells of a", "cells of b" }, asked);
                asked.Clear();
                // Reset asks again for each node it holds cells for. The order is not fixed, so
                // the log is sorted before comparing.
                cellProvider.Reset();
                Assert.Equal(new[] { "cells of a", "cells of b" }, asked.OrderBy(s => s));
                asked.Clear();
                // After a is removed, Reset asks only for b.
                cellProvider.RemoveNode(a);
                cellProvider.Reset();
                Assert.Equal(new[] { "cells of b" }, asked);
            }
        }
    }
}
