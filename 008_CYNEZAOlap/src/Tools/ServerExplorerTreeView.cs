/*
 * Shows the folders of a remote virtual file system as a lazily loaded tree and keeps a linked
 * list view pointed at the selected folder. Populate must run after construction: it builds the
 * context menu, creates the web service client from the configured server URL, and adds a root
 * node tagged with an empty-Guid folder plus its first level of children. A folder that reports
 * children gets one untagged "*" placeholder child. OnBeforeExpand, CreateFolder and SelectChild
 * treat a lone untagged child as "not loaded yet" and replace it through AddChildren, which
 * queries the service. Selection changes push the folder ID to the list view, and the menu actions
 * rename, delete or create folders through the service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CYNEZA.FormControls;
using CYNEZA.Olap.VFSService;
using CYNEZA.Common.Utils;

namespace CYNEZA.Olap.Tools
{
	public class ServerExplorerTreeView : CYNEZA.FormControls.TreeView
	{
		private ImageList m_imageList;
		private System.ComponentModel.IContainer components;
		private CYNEZA.Olap.VFSService.VFSService m_vfsService;
		private CYNEZA.Olap.Tools.ServerExplorerListView m_listView;

		private ToolStripMenuItem m_renameItem;
		private ToolStripMenuItem m_deleteItem;

		private ContextMenuStrip m_popmenu = new System.Windows.Forms.ContextMenuStrip();
		/// <summary>
		/// Cleared by the first OnBeforeSelect, which cancels that one selection; every later
		/// selection goes through.
		/// </summary>
		private bool m_firstSelect = true;

		public ServerExplorerTreeView()
		{
			InitializeComponent();
		}

		public void Populate()
		{
			ToolStripMenuItem miNew = new System.Windows.Forms.ToolStripMenuItem("New");
			m_popmenu.Items.Add(miNew);

			// Uses the "Folder" image key set up in InitializeComponent.
			miNew.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem("Folder", m_imageList.Images["Folder"], new System.EventHandler(OnNewFolder)));

			m_renameItem = new System.Windows.Forms.ToolStripMenuItem("Rename", null, new System.EventHandler(OnRenameSelected));
			m_popmenu.Items.Add(m_renameItem);

			m_deleteItem = new System.Windows.Forms.ToolStripMenuItem("Delete", null, new System.EventHandler(OnDeleteSelected));
			m_popmenu.Items.Add(m_deleteItem);

			ContextMenuStrip = m_popmenu;

			// Create an instance of the VFSService
			m_vfsService = new CYNEZA.Olap.VFSService.VFSService();
			m_vfsService.Credentials = System.Net.CredentialCache.DefaultCredentials;
			m_vfsService.Url = CYNEZA.Olap.UI.InvestigatorOptions.GetInstance().ElraliaServerUrl + "/VFSService.asmx";

			// Populate the treeview			
			if (m_vfsService.Url != null)
			{
				try	
				{
					// An empty Guid asks the service for the top-level folders.
					DataSet ds = m_vfsService.GetFolderChildren(System.Guid.Empty);
					if (ds.Tables.Count > 0)
					{
						TreeNode nodeVFS = new TreeNode(m_vfsService.Url);
						Nodes.Add(nodeVFS);
						// The root folder has an empty ID, the service URL as its name, and the
						// number of returned rows as its child count.
						nodeVFS.Tag = new VFSFolder(System.Guid.Empty, m_vfsService.Url, DateTime.Now, null, DateTime.Now, null, ds.Tables[0].Rows.Count);
						// Index 3 is the image keyed "VFSDisk" in InitializeComponent.
						nodeVFS.ImageIndex = 3;
						nodeVFS.SelectedImageIndex = 3;

						foreach (DataRow dr in ds.Tables[0].Rows)
						{
							// Row columns are cast by position: Guid, string, DateTime, string,
							// DateTime, string, then int child count. A column of another type
							// throws InvalidCastException, which the catch below logs.
							VFSFolder folder = new VFSFolder((System.Guid)dr.ItemArray.GetValue(0), (string)dr.ItemArray.GetValue(1), (DateTime)dr.ItemArray.GetValue(2), (string)dr.ItemArray.GetValue(3), (DateTime)dr.ItemArray.GetValue(4), (string)dr.ItemArray.GetValue(5), (int)dr.ItemArray.GetValue(6));
							TreeNode node = new TreeNode(folder.Name);
							node.ImageIndex = 0;
							node.Tag = folder;
							nodeVFS.Nodes.Add(node);
							if (folder.ChildCount > 0)
							{
								// Placeholder with a null Tag, so expanding this node loads its
								// real children.
								node.Nodes.Add(new TreeNode("*"));
							}
							nodeVFS.Expand();
						}
					}
				}
				catch (Exception e)
				{
					// Failures are only logged, and any nodes added before the failure stay in the
					// tree.
					Logger.LogError(e, CYNEZALogLevel.Error);
				}
			}
			else
			{
				MessageBox.Show("You have not set a reference to the Elralia Server Url.","Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		internal CYNEZA.Olap.VFSService.VFSService VFSService { get { return m_vfsService; } }

		public ServerExplorerListView ListView
		{
			get { return m_listView; }
			// Links the list view back to this tree, clears the selection and points the list at
			// the top level.
			set 
			{
				m_listView = value;
				if (m_listView != null)
				{
					m_listView.TreeView = this;
					SelectedNode = null;
					m_listView.FolderId = System.Guid.Empty;
				}
			}
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			if (m_firstSelect)
			{
				m_firstSelect = false;
				e.Cancel = true;
			}

			base.OnBeforeSelect(e);
		}

		/// <summary>
		/// With no selection, the folder is created at the top level; a selected node that is not a
		/// folder does nothing.
		/// </summary>
		private void OnNewFolder(object sender, System.EventArgs args)
		{
			if (SelectedNode == null)
			{
				CreateFolder(System.Guid.Empty);
			}
			else if (SelectedNode.Tag.GetType() == typeof(VFSFolder))
			{
				CreateFolder(((VFSFolder)SelectedNode.Tag).ID);
			}
		}

		private void OnRenameSelected(object sender, System.EventArgs args)
		{
			if ((SelectedNode == null) || (SelectedNode.Tag == null))
			{
				return;
			}
			else if (SelectedNode.Tag.GetType() == typeof(VFSFolder))
				SelectedNode.BeginEdit();
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			// A null Label is rejected here. Only spaces are stripped, so "   " becomes "" and the
			// edit is cancelled, while a label made of tabs passes.
			if (e.Label == null || e.Label.Replace(" ", "").Length == 0)
			{
				e.CancelEdit = true;
				base.OnAfterLabelEdit(e);
				return;
			}
			if (SelectedNode.Tag.GetType() == typeof(VFSFolder))
			{
				// If the service refuses, cancelling the edit puts the old label back.
				if (!RenameFolder(((VFSFolder)SelectedNode.Tag).ID,e.Label))
				{
					MessageBox.Show("A problem occured whilst attempting to rename the folder.","Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					e.CancelEdit = true;
				}
			}

			base.OnAfterLabelEdit(e);

		}

		private void OnDeleteSelected(object sender, System.EventArgs args)
		{
			if (SelectedNode.Tag.GetType() == typeof(VFSFolder))
			{
				DeleteFolder(((VFSFolder)SelectedNode.Tag).ID);
			}
		}

		/// <summary>
		/// A right click selects the node under the cursor so the context menu acts on it. Over
		/// empty space it hides Delete, clears the selection and shows the top level in the list
		/// view. A left click on empty space also clears the selection.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			TreeNode node = GetNodeAt(e.X, e.Y);

			if (e.Button == MouseButtons.Right)
			{
				if (node != null)
				{
					m_deleteItem.Visible = true;
					SelectedNode = node;
				}
				else
				{
					m_deleteItem.Visible = false;
					SelectedNode = null;
					if (m_listView != null)
					{
						m_listView.FolderId = System.Guid.Empty;
					}
				}
			}
			else
			{
				if (node == null)
				{
					SelectedNode = null;
					if (m_listView != null)
					{
						m_listView.FolderId = System.Guid.Empty;
					}
				}
			}
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);

			if (SelectedNode == null)
			{
				m_listView.FolderId = System.Guid.Empty;
				return;
			}

			if ((SelectedNode.Tag != null) && (m_listView != null))
			{
				// Every tagged node is treated as a folder here.
				m_listView.FolderId = ((VFSFolder)SelectedNode.Tag).ID;
			}
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerExplorerTreeView));
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// m_imageList
			// 
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageList.Images.SetKeyName(0, "Folder");
			this.m_imageList.Images.SetKeyName(1, ".igq");
			this.m_imageList.Images.SetKeyName(2, ".igx");
			this.m_imageList.Images.SetKeyName(3, "VFSDisk");
			// 
			// ServerExplorerTreeView
			// 
			this.FullRowSelect = true;
			this.HideSelection = false;
			this.ImageIndex = 0;
			this.ImageList = this.m_imageList;
			this.LabelEdit = true;
			this.LineColor = System.Drawing.Color.Black;
			this.SelectedImageIndex = 0;
			this.ShowLines = false;
			this.ResumeLayout(false);

		}

		public bool RenameFolder(System.Guid folderId, string newName)
		{
			return VFSService.RenameFolder(folderId,newName);
		}

		/// <summary>
		/// Checks the selected node first, then only its direct children. The matching node is
		/// removed only when the service reports success. For example, if the ID matches a
		/// grandchild, the method returns false without calling the service.
		/// </summary>
		public bool DeleteFolder(System.Guid folderId)
		{
			if (SelectedNode.Tag.GetType() == typeof(VFSFolder))
			{
				VFSFolder folder = (VFSFolder)SelectedNode.Tag;
				if (folder.ID == folderId)
				{
					if (VFSService.DeleteFolder(folder.ID))
					{
						SelectedNode.Remove();
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			foreach (TreeNode node in SelectedNode.Nodes)
			{
				if (node.Tag.GetType() == typeof(VFSFolder))
				{
					VFSFolder folder = (VFSFolder)node.Tag;
					if (folder.ID == folderId)
					{
						if (VFSService.DeleteFolder(folder.ID))
						{
							node.Remove();
							return true;
						}
						else
						{
							return false;
						}
					}
					
				}
			}
			return false;
		}

		/// <summary>
		/// A tagged node that is not a folder reports its parent's folder ID, which makes that
		/// parent the target.
		/// </summary>
		public System.Guid SelectedFolderId
		{
			get
			{
				if (SelectedNode == null)
				{
					return Guid.Empty;
				}

				if ((SelectedNode.Tag != null) && (SelectedNode.Tag.GetType() == typeof(VFSFolder)))
				{
					return ((VFSFolder)SelectedNode.Tag).ID;
				}
				else if ((SelectedNode.Tag != null) && (SelectedNode.Parent != null))
				{
					return ((VFSFolder)SelectedNode.Parent.Tag).ID;
				}
				else
				{
					return Guid.Empty;
				}
			}
		}

		/// <summary>
		/// Creates a folder under the selected folder, or returns null when no folder is selected.
		/// </summary>
		public VFSFolder CreateFolder()
		{
			if (SelectedNode != null && SelectedNode.Tag.GetType() == typeof(VFSFolder))
				return CreateFolder(((VFSFolder)SelectedNode.Tag).ID);

			return null;
		}

		/// <summary>
		/// parentId must be the selected folder's ID. With nothing selected, the new node is added
		/// at the top level beside the root node.
		/// </summary>
		public VFSFolder CreateFolder(System.Guid parentId)
		{
			if (SelectedNode != null)
			{
				if (SelectedNode.Tag.GetType() != typeof(VFSFolder) || ((VFSFolder)SelectedNode.Tag).ID != parentId)
				{
					MessageBox.Show("Invalid selection!");
					return null;
				}
			}
		
			try
			{
				// Loads any pending children first, so the new node does not join the lone
				// placeholder and stop OnBeforeExpand from loading the others.
				if (SelectedNode != null && SelectedNode.Nodes.Count == 1 && SelectedNode.Nodes[0].Tag == null)
				{
					AddChildren(SelectedNode);
				}
				DataSet ds = VFSService.CreateFolder(parentId);
				if (ds != null)
				{
					// Only the first row of the first table describes the new folder.
					DataRow dr = ds.Tables[0].Rows[0];
					// A new folder has no children, so it gets no placeholder.
					VFSFolder folder = new VFSFolder((System.Guid)dr.ItemArray.GetValue(0), (string)dr.ItemArray.GetValue(1), (DateTime)dr.ItemArray.GetValue(2), (string)dr.ItemArray.GetValue(3), (DateTime)dr.ItemArray.GetValue(4), (string)dr.ItemArray.GetValue(5), 0);
					TreeNode node = new TreeNode(folder.Name);
					node.Tag = folder;
					if (SelectedNode != null)
						SelectedNode.Nodes.Add(node);
					else
						Nodes.Add(node);

					return folder;
				}
				else
				{
					MessageBox.Show("Unable to create a new folder at this time.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
			}
			catch(Exception e)
			{
				Logger.LogError(e, CYNEZALogLevel.Error);
				return null;
			}
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			// A single child with a null Tag is the placeholder, so the real children are loaded
			// in its place before the node opens.
			if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
			{
				AddChildren(e.Node);
			}
			base.OnBeforeExpand(e);
		}

		/// <summary>
		/// Clearing first makes a second call reload the node from the service. A parent with a
		/// null Tag is left with no children.
		/// </summary>
		private void AddChildren(TreeNode parentNode)
		{
			parentNode.Nodes.Clear();

			VFSFolder parentFolder = (VFSFolder)parentNode.Tag;
			if (parentFolder == null)
			{
				return;
			}

			DataSet ds = m_vfsService.GetFolderChildren(parentFolder.ID);
			if (ds.Tables.Count > 0)
			{
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					VFSFolder folder = new VFSFolder((System.Guid)dr.ItemArray.GetValue(0), (string)dr.ItemArray.GetValue(1), (DateTime)dr.ItemArray.GetValue(2), (string)dr.ItemArray.GetValue(3), (DateTime)dr.ItemArray.GetValue(4), (string)dr.ItemArray.GetValue(5), (int)dr.ItemArray.GetValue(6));
					TreeNode node = new TreeNode(folder.Name);
					node.ImageIndex = 0;
					node.Tag = folder;
					parentNode.Nodes.Add(node);
					// As in Populate, a folder with children gets a placeholder so it loads on
					// first expand.
					if (folder.ChildCount > 0)
					{
						node.Nodes.Add(new TreeNode("*"));
					}
				}
			}
		}


		/// <summary>
		/// Loads and expands the selected node, then selects the child whose ID matches. If no
		/// child matches, the selection stays where it was.
		/// </summary>
		public void SelectChild(System.Guid folderId)
		{
			if (SelectedNode.Nodes.Count == 1 && SelectedNode.Nodes[0].Tag == null)
			{
				AddChildren(SelectedNode);
			}
			if (!SelectedNode.IsExpanded)
				SelectedNode.Expand();

			foreach (TreeNode node in SelectedNode.Nodes)
			{
				VFSFolder folder = (VFSFolder)node.Tag;
				if (folder.ID == folderId)
				{
					SelectedNode = node;
				}
			}
		}

		public void RefreshCurrent()
		{
			// A node still holding only the placeholder is skipped, since its children will be
			// loaded when it expands. Any other node is reloaded from the service.
			if (!(SelectedNode.Nodes.Count == 1 && SelectedNode.Nodes[0].Tag == null))
			{
				AddChildren(SelectedNode);
			}
			if (m_listView != null)
			{
				m_listView.Refresh();
			}
		}


	}
}
