using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Tree view showing the sections and pages of a Document.
	/// </summary>
	public class DocumentTreeView : System.Windows.Forms.TreeView
	{
		private System.Windows.Forms.ImageList m_docImageList;
		private System.ComponentModel.IContainer components;

		private Document m_document = null;
		private DocumentNode m_docNode = null;

		private System.Windows.Forms.ToolStripMenuItem m_insertSection = null;
		private System.Windows.Forms.ToolStripMenuItem m_deleteSection = null;
		private System.Windows.Forms.ToolStripMenuItem m_moveSectionUp = null;
		private System.Windows.Forms.ToolStripMenuItem m_moveSectionDown = null;

		private MouseEventArgs m_mouseEventArgs;
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DocumentTreeView));
			this.m_docImageList = new System.Windows.Forms.ImageList(this.components);
			// 
			// m_docImageList
			// 
			this.m_docImageList.ImageSize = new System.Drawing.Size(16, 16);

			this.m_docImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_docImageList.ImageStream")));
			this.m_docImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// DocumentTreeView
			// 
			this.AllowDrop = true;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ImageIndex = 0;
			this.ImageList = this.m_docImageList;
			this.LabelEdit = true;
			this.SelectedImageIndex = 0;
		}
		#endregion

		private ContextMenuStrip m_popmenu = new ContextMenuStrip();
		/// <summary>
		/// Constructor for the Document Tree
		/// </summary>
		public DocumentTreeView()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

			m_insertSection =  new ToolStripMenuItem(  "Insert Section", this.m_docImageList.Images[1], new System.EventHandler(OnInsertSection));
			m_deleteSection =  new ToolStripMenuItem(  "Delete Section", null, new System.EventHandler(OnDeleteSection));

			m_moveSectionUp =   new ToolStripMenuItem(  "Move Section Forward", null, new System.EventHandler(OnMoveSectionUp));
			m_moveSectionDown = new ToolStripMenuItem(  "Move Section Back", null, new System.EventHandler(OnMoveSectionDown));
		}

		/// <summary>
		/// Document associated with this Tree View
		/// </summary>
		public Document Document
		{
			get
			{
				return m_document;
			}
			set
			{
					//
					// remove event handler for existing Document
					//
					if ( m_document != null )
					{
						// The handler is removed before the field is replaced so the old document
						// no longer holds this view.
						m_document.Modified -= new System.EventHandler(OnDocumentModified);
					}
					m_document = value;
					//
					// add view as document event listener
					//
					if ( m_document != null )
					{
						m_document.Modified += new System.EventHandler(this.OnDocumentModified);
					}
					Populate();
			}
		}

		/// <summary>
		/// Populate the tree from scratch, tear-off and rebuild all controls
		/// </summary>
		public void Populate()
		{
			// Section nodes are children of the document node, so the Measured handlers attached
			// in Populate are removed from the sections under the previous document node.
			if (m_docNode != null)
			foreach(TreeNode node in m_docNode.Nodes) 
			{
				if ( node.GetType() == typeof (SectionNode))
				{
					SectionNode sectionNode = (SectionNode)node;
					sectionNode.Section.Measured -= new System.EventHandler(this.OnSectionMeasured);
				}
			}
			this.Nodes.Clear();


			if (m_document != null)
			{
				m_docNode = new DocumentNode(m_document.Name, 0, 0, m_document);
				this.Nodes.Add(m_docNode);

				SectionCollection sections = m_document.Sections;

				for (int i=0; i<sections.Count; i++)
				{
					Section section = sections.GetByIndex(i);
					section.Measured += new System.EventHandler(this.OnSectionMeasured);

					SectionNode sectionNode = new SectionNode(section.Name, 1, 1, section);
					m_docNode.Nodes.Add(sectionNode);
					this.AddPages(sectionNode);
				}

				m_docNode.Expand();

			}
		}

		/// <summary>
		/// Add pages to a SectionNode
		/// </summary>
		/// <param name="sectionNode"></param>
		private void AddPages(SectionNode sectionNode)
		{
			sectionNode.Nodes.Clear();

			Section section = sectionNode.Section;

			if ( section.Pages.Count > 0 )
			{
				for (int j=0; j<section.Pages.Count; j++)
				{
					PageInfo page = section.Pages.GetByIndex(j);
					sectionNode.Nodes.Add(new PageNode(page.PageNo.ToString() + ": " + page.Caption, 2, 2, page));
				}
			} else
			{
				// An empty section still gets one child so that it shows an expand button;
				// OnBeforeExpand treats this null-PageInfo node as a placeholder.
				sectionNode.Nodes.Add(new PageNode("Unable to enumerate pages...", 2, 2, null));
			}
		}
		
		#region Document Editing
		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			if ( e.Label == null )
				return;
			if ( e.Node.GetType() == typeof(DocumentNode) )
			{
				DocumentNode docNode = (DocumentNode)e.Node;
				docNode.Document.Name = e.Label;
			} else
			if ( e.Node.GetType() == typeof(SectionNode) )
			{
				SectionNode secNode = (SectionNode)e.Node;
				secNode.Section.Name = e.Label;
				// A renamed section changes text shown in the document, so it is asked to reparse
				// rather than only repaint.
				secNode.Section.Document.RedrawRequired = RedrawRequest.ReparseText;
			}
		}
		
		#endregion
		

		#region popmenu
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// Stores the last press so OnClick can tell a right click, since the click event
			// carries no button. Base is not called, so MouseDown subscribers are not raised.
			m_mouseEventArgs = e;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);

			//remove any context menu that's in use
			this.ContextMenuStrip = null;

			//if an item is selected and it was a right mouse click
			if(this.SelectedNode != null && m_mouseEventArgs.Button == MouseButtons.Right)
			{
				m_popmenu.Items.Clear();
				//if it was a right mouse click on a document node, insert in the popup
				if(this.SelectedNode.GetType() == typeof(DocumentNode))
				{
					m_popmenu.Items.Add(m_insertSection);

					this.ContextMenuStrip = m_popmenu;
				}
				//if it was a right mouse click on a section node, insert in the popup
				if(this.SelectedNode.GetType() == typeof(SectionNode))
				{
					this.m_popmenu.Items.Add(m_deleteSection);
					// The last section may not be deleted; OnDeleteSection checks this again in
					// case the item is reached while enabled.
					if(this.m_document.SectionCount > 1)
						m_deleteSection.Enabled = true;
					else
						m_deleteSection.Enabled = false;

					m_popmenu.Items.Add(new ToolStripSeparator());
					m_popmenu.Items.Add(this.m_moveSectionUp);
					m_popmenu.Items.Add(this.m_moveSectionDown);

					this.ContextMenuStrip = m_popmenu;
				}

			}

		}
		
		private void OnMoveSectionUp(object sender, EventArgs e)
		{
			Section section = ((SectionNode)SelectedNode).Section;
			// MoveSection changes the order in the document, and the whole tree is rebuilt to show
			// it, which drops any expansion state.
			m_document.MoveSection(section, true);
			this.Populate();
		}

		private void OnMoveSectionDown(object sender, EventArgs e)
		{
			Section section = ((SectionNode)SelectedNode).Section;
			m_document.MoveSection(section, false);
			this.Populate();
		}

		/// <summary>
		/// Insert a new Section into the Document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">ignored</param>
		private void OnInsertSection(object sender, EventArgs e)
		{
			Section section = new Section(m_document);
			m_document.AddSection(section);

			// The name uses the count after adding, so with two sections the new one ends in "3".
			// Removing sections can repeat a name.
			section.Name = NLS.GetString(87) + " " + this.m_document.SectionCount.ToString() ;
			section._Initialize();
			// Page nodes are added as in Populate, and OnSectionMeasured is attached to this
			// section.
			section.Measured += new System.EventHandler(this.OnSectionMeasured);
			SectionNode sectionNode = new SectionNode(section.Name, 1, 1, section);
			m_docNode.Nodes.Add(sectionNode);
			this.AddPages(sectionNode);

		}
		
		/// <summary>
		/// Delete an existing section from the Document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">ignored</param>
		private void OnDeleteSection(object sender, EventArgs e)
		{
			if ( m_document.SectionCount == 1 )
			{
				MessageBox.Show("You cannot delete the last section in the document.", 
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if ( SelectedNode.GetType() == typeof(SectionNode) )
			{
				Section section = ((SectionNode)SelectedNode).Section;

				if (MessageBox.Show("Are you sure that you want to delete the section '" + section.Name + "'?", 
										"Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					try
					{
						m_document.DeleteSection(section);
						// The node is removed only after the document accepted the delete, so a
						// failure leaves tree and document matching.
						m_docNode.Nodes.Remove(SelectedNode);
					} catch (Exception ex)
					{
						MessageBox.Show("Unable to delete the section '" + section.Name + "'\nSystem message=" + ex.Message);
						return;
					}
				} //dont delete
			} //if Node is section
		} //OnDeleteSection

		private void OnDocumentModified(object sender, System.EventArgs e)
		{
		}
		#endregion

		private void OnSectionMeasured(object sender, System.EventArgs e)
		{
			Section section = (Section) sender;
		    // Assumes the document node is the only root node; it throws if the tree is empty when
		    // a section raises Measured.
		    foreach(TreeNode node in Nodes[0].Nodes) 
			{
				if ( node.GetType() == typeof (SectionNode))
				{
					SectionNode sectionNode = (SectionNode)node;
					if ( sectionNode.Section.Equals(section) )
					{
						AddPages(sectionNode);
						break;
					}
				}
			}
			this.Refresh();
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			if (e.Node.GetType() == typeof(SectionNode))
			{
				SectionNode sn = (SectionNode)e.Node;
				if ( sn.Section.Pages.Count == 0 )
				{
					m_document.SectionNumber = 1;
					// A section with no page list yet is made current by stepping from the first
					// section, which loops until its Measured handler can fill the pages. If the
					// section is not in the document, this loop never ends.
					while ( !m_document.Section.Equals(sn.Section) )
						m_document.NextSection();
				}
				// AddPages always puts at least one PageNode under a section, so FirstNode is
				// never null here. A null PageInfo marks the "Unable to enumerate pages"
				// placeholder, which is then rebuilt.
				if (((PageNode)e.Node.FirstNode).PageInfo == null )
				{
					this.AddPages(sn);
				}
			}
			base.OnBeforeExpand(e);
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			if (e.Node != null)
			{
				if (e.Node.GetType() == typeof(SectionNode))
				{
					SectionNode sn = (SectionNode)e.Node;
					if ( sn.Section.PageCount > 0 )
					{
						// Selecting a section moves the document to that section's first page; a
						// section with no pages leaves the current page unchanged.
						m_document.PageNo = sn.Section.Pages.GetByIndex(0).PageNo;
					}
				}
				else if (e.Node.GetType() == typeof(PageNode))
				{
					PageNode pn = (PageNode)e.Node;
					if ( pn.PageInfo != null )
					{
						m_document.PageNo = pn.PageInfo.PageNo;
					}
				}
			}
			base.OnBeforeSelect(e);
		}
	}
}
