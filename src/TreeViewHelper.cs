/*
 * Selects the next tree node, in depth-first order from the top, whose text contains a search
 * string ignoring case. Both recursive walks share the static counter to number nodes in visit
 * order: the first walk counts up to the current node, the second counts again and accepts only
 * matches with a higher number.
 */
using System.Windows.Forms;

namespace ClrLib
{
    public static class TreeViewHelper
    {
        /// <summary>
        /// Shared by every call and both walks; it is reset at the start of each walk.
        /// </summary>
        public static int m_iNodecounter = 0;

        public static void vSelectNodeWithText(TreeView tvInnhold, TreeNode treeNode, string sSearchText)
        {
            sSearchText = sSearchText.ToLower();
            // A null start node leaves the counter at 0, so the search begins at the first node; a
            // start node not in the tree leaves it at the total count, so nothing is found.
            m_iNodecounter = 0;
            if (treeNode != null)
                TraverseNodesToSetNodeCounter(tvInnhold.Nodes, treeNode);

            int iPrevNodeCounter = m_iNodecounter;
            m_iNodecounter = 0;
            // With nodes A (1), its child (2) and B (3), starting at the child gives 2, so only B
            // can be chosen; a null result clears the selection, and the search does not wrap
            // around.
            tvInnhold.SelectedNode = SelectNodeWithText(tvInnhold.Nodes, sSearchText, iPrevNodeCounter);
        }

        private static TreeNode SelectNodeWithText(TreeNodeCollection nodes, string sSearchText, int iPrevNodeCounter)
        {
            TreeNode foundNode = null;

            foreach (TreeNode aNode in nodes)
            {
                m_iNodecounter++;
                // The strict comparison skips the start node itself.
                if (aNode.Text.ToLower().Contains(sSearchText) && m_iNodecounter > iPrevNodeCounter)
                {
                    return aNode;
                }

                if (aNode.Nodes.Count > 0)
                {
                    foundNode = SelectNodeWithText(aNode.Nodes, sSearchText, iPrevNodeCounter);
                    if (foundNode != null)
                        return foundNode;
                }
            }

            return foundNode;
        }

        /// <summary>
        /// The returned node is used only to stop the walk; the counter is the real result.
        /// </summary>
        private static TreeNode TraverseNodesToSetNodeCounter(TreeNodeCollection nodes, TreeNode nodeToFind)
        {
            TreeNode foundNode = null;

            foreach (TreeNode aNode in nodes)
            {
                m_iNodecounter++;
                if (aNode == nodeToFind)
                {
                    return aNode;
                }

                if (aNode.Nodes.Count > 0)
                {
                    foundNode = TraverseNodesToSetNodeCounter(aNode.Nodes, nodeToFind);
                    if (foundNode != null)
                        return foundNode;
                }
            }

            return foundNode;
        }
    }
}
