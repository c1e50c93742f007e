/*
 * A Windows Forms tree node that carries a SelectionTreeSet along with its text, so tree handlers
 * can get the set back from a node through Data. Only the constructors set the reference, and it
 * cannot be replaced afterwards.
 */
using System.Windows.Forms;
using CYNEZA.Olap.InvestigatorInternals;

namespace CYNEZA.Olap.UI
{
    internal class OlapTreeSetNode : TreeNode
    {
        private SelectionTreeSet m_data;

        internal OlapTreeSetNode(SelectionTreeSet data)
            : base()
        {
            m_data = data;
            // Constructors without image arguments give the normal and selected images the same
            // fixed index, so the icon does not change when the node is selected.
            ImageIndex = SelectedImageIndex = 28;
        }

        internal OlapTreeSetNode(string text, SelectionTreeSet data)
            : base(text)
        {
            m_data = data;
            ImageIndex = SelectedImageIndex = 28;
        }

        internal OlapTreeSetNode(string text, int imageIndex, int selectedImageIndex, SelectionTreeSet data)
            : base(text, imageIndex, selectedImageIndex)
        {
            m_data = data;
        }

        internal OlapTreeSetNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children, SelectionTreeSet data)
            : base(text, imageIndex, selectedImageIndex, children)
        {
            m_data = data;
        }

        internal OlapTreeSetNode(string text, TreeNode[] children, SelectionTreeSet data)
            : base(text,children)
        {
            m_data = data;
        }

        internal SelectionTreeSet Data
        {
            get
            {
                return m_data;
            }
        }

    }
}
