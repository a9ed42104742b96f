using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;

namespace Sage.PL.FK.Api.ViewLayer.Helpers
{
    public static class TreeListViewHelper
    {
        /// <summary>
        /// The rows of the nodes that are of the given type, in the nodes' order.
        /// </summary>
        public static IEnumerable<T> GetNodesContentOfType<T>(this IEnumerable<TreeListNode> nodes)
        {
            return nodes.Select(n => n.Content).OfType<T>();
        }

        /// <summary>
        /// A node for each row, under the node of the nearest account above the row's account:
        /// the account cut at its last "-" (e.g. "201-1-2" under "201-1", else under "201"). Returns
        /// the nodes with no such account, in the order of their accounts.
        /// </summary>
        public static List<TreeListNode> CreateAccountNodes<T>(IEnumerable<T> rows, Func<T, string> account)
        {
            var nodes = rows.ToDictionary(account, r => new TreeListNode(r));
            var roots = new List<TreeListNode>();
            foreach (var pair in nodes.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                TreeListNode parent = null;
                for (var upper = pair.Key; parent == null && upper.Contains('-');)
                {
                    upper = upper.Substring(0, upper.LastIndexOf('-'));
                    nodes.TryGetValue(upper, out parent);
                }

                if (parent == null)
                {
                    roots.Add(pair.Value);
                }
                else
                {
                    parent.Nodes.Add(pair.Value);
                }
            }

            return roots;
        }

        /// <summary>
        /// The nodes to expand to open the given nodes downwards: each node with children, going
        /// down from the given nodes, but not into or at a node where the expansion stops; parents
        /// before their children.
        /// </summary>
        public static List<TreeListNode> GetNodesToExpand(IEnumerable<TreeListNode> nodes, Func<TreeListNode, bool> stopAt)
        {
            var result = new List<TreeListNode>();
            var seen = new HashSet<TreeListNode>();
            var pending = new Stack<TreeListNode>(nodes.Reverse());
            while (pending.Count > 0)
            {
                var node = pending.Pop();
                if (node.HasChildren && !stopAt(node) && seen.Add(node))
                {
                    result.Add(node);
                    foreach (var child in node.Nodes.Reverse())
                    {
                        pending.Push(child);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Shows the rows in the tree as a tree of accounts (see <see cref="CreateAccountNodes"/>).
        /// </summary>
        public static void ShowAccountNodes<T>(TreeListControl tree, IEnumerable<T> rows, Func<T, string> account)
        {
            tree.BeginDataUpdate();
            tree.View.Nodes.Clear();
            foreach (var node in CreateAccountNodes(rows, account))
            {
                tree.View.Nodes.Add(node);
            }

            tree.EndDataUpdate();
        }

        /// <summary>
        /// Expands the tree's selected nodes downwards (see <see cref="GetNodesToExpand"/>) a batch
        /// at a time in the background of the tree's dispatcher, so the window keeps answering; the
        /// batches not yet expanded are kept in pending.
        /// </summary>
        public static void ExpandSelectedNodes(TreeListControl tree, Func<TreeListNode, bool> stopAt, List<DispatcherOperation> pending)
        {
            foreach (var batch in GetNodesToExpand(tree.View.GetSelectedNodes(), stopAt).Chunk(100))
            {
                pending.Add(tree.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    tree.BeginDataUpdate();
                    foreach (var node in batch)
                    {
                        node.IsExpanded = true;
                    }

                    tree.EndDataUpdate();
                })));
            }
        }

        /// <summary>
        /// True while some of the batches still wait to be expanded.
        /// </summary>
        public static bool IsAnyPending(List<DispatcherOperation> pending)
        {
            pending.RemoveAll(o => o.Status == DispatcherOperationStatus.Completed || o.Status == DispatcherOperationStatus.Aborted);
            return pending.Count > 0;
        }

        public static void CancelPending(List<DispatcherOperation> pending)
        {
            foreach (var operation in pending)
            {
                operation.Abort();
            }

            pending.Clear();
        }
    }
}
