/*
 * Tree view node that carries a Document alongside the usual text, images and children, so tree
 * event handlers can read the attached document back through the read-only Document property. Each
 * constructor forwards its display arguments to the matching TreeNode constructor and stores the
 * document.
 */
using System.Windows.Forms;


namespace CYNEZA.DocModel
{
	public class DocumentNode : TreeNode
	{
		private Document m_document = null;

		public DocumentNode(Document data) : base() 
		{
			m_document = data;
		}

		public DocumentNode(string text, Document data) : base(text)
		{
			m_document = data;
		}

		public DocumentNode(string text, int imageIndex, int selectedImageIndex, Document data) : base(text, imageIndex, selectedImageIndex)
		{
			m_document = data;
		}

		public DocumentNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children, Document data) : base(text, imageIndex, selectedImageIndex, children)
		{
			m_document = data;
		}

		public DocumentNode(string text, TreeNode[] children, Document data) : base(text, children)
		{
			m_document = data;
		}

		public Document Document
		{
			get {return m_document;}
		}
	}
}
