/*
 * Attaches a Section to a Windows Forms tree node. Each constructor passes its text, image indices
 * or child nodes to the matching TreeNode constructor and stores the given Section, which the
 * read-only Section property hands back.
 */
namespace CYNEZA.DocModel
{
    public class SectionNode : System.Windows.Forms.TreeNode
    {
        private Section m_section;

        public SectionNode(Section data)
        {
            m_section = data;
        }

        public SectionNode(string text,Section data) : base(text)
        {
            m_section = data;
        }

        public SectionNode(string text, int imageIndex, int selectedImageIndex,
            Section data) : base(text, imageIndex, selectedImageIndex)
        {
            m_section = data;
        }

        public SectionNode(string text, int imageIndex, int selectedImageIndex,
            System.Windows.Forms.TreeNode[] children, Section data)
            : base(text, imageIndex, selectedImageIndex, children)
        {
            m_section = data;
        }

        public SectionNode(string text, System.Windows.Forms.TreeNode[] children,
            Section data) : base(text, children)
        {
            m_section = data;
        }

        /// <summary>
        /// Set only by the constructors, so a node keeps the same Section for its lifetime.
        /// </summary>
        public Section Section
        {
            get { return m_section; }
        }
    }
}
