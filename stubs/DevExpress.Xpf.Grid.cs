// Stand-in for DevExpress's WPF tree list (DevExpress.Xpf.Grid): a node of the tree, holding its row
// and its parent node.
namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
        public object Content { get; set; }

        public TreeListNode ParentNode { get; set; }

        /// <summary>
        /// Depth of the node in the tree: 0 for a root node.
        /// </summary>
        public int ActualLevel
        {
            get { return ParentNode == null ? 0 : ParentNode.ActualLevel + 1; }
        }
    }

    public class DataControlBase
    {
    }

    public class GridControl
    {
    }

    public class GridFixedNone
    {
    }

    public class TreeListControl
    {
    }
}
