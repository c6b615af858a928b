using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// A node of a check-box tree: checking it checks its whole branch, and checking a child checks
    /// the nodes above it (TabPageEmpowerBase wires this).
    /// </summary>
    public class TriStateTreeNode : TreeNode
    {
        public TriStateTreeNode(string text) : base(text)
        {
        }
    }
}
