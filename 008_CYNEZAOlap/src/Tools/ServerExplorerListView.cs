/*
 * Shows the contents of one virtual folder as a four-column list of subfolders and files, and lets
 * the user create or delete subfolders from a right-click menu. The owning ServerExplorerTreeView
 * does the real work: Refresh reads folder contents from its VFSService, and creating, deleting
 * and double-click navigation are handed to it. Set TreeView before FolderId, because the FolderId
 * setter triggers loading and ignores the value while no tree view is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using CYNEZA.FormControls;
using System.Resources;

namespace CYNEZA.Olap.Tools
{
	public class ServerExplorerListView : CYNEZA.FormControls.ListView
	{
		Guid m_folderId;
		ServerExplorerTreeView m_treeView;
		ContextMenuStrip m_popmenu = new ContextMenuStrip();
		private ImageList m_treeImages;
		private System.ComponentModel.IContainer components;
		private ToolStripMenuItem m_deleteItem;

		public ServerExplorerListView()
		{

			// Must run first: the menu built below takes its folder icon from m_treeImages, which
			// InitializeComponent creates.
			InitializeComponent();

			Columns.Add("Name");
			Columns.Add("Type");
			Columns.Add("Modified");
			Columns.Add("Modified By");

			ToolStripMenuItem itemFolder = new ToolStripMenuItem("New");
			m_popmenu.Items.Add(itemFolder);
			itemFolder.DropDownItems.Add(
				new ToolStripMenuItem("Folder",m_treeImages.Images["Folder"],
				new EventHandler(OnNewFolder)));

			m_deleteItem=new ToolStripMenuItem("Delete",null,
				new EventHandler(OnDeleteSelected)); 
			m_popmenu.Items.Add(m_deleteItem);
			ContextMenuStrip = m_popmenu;
		}
		
		private void OnNewFolder(object sender,EventArgs args)
		{
			// A null result means nothing was created, so the list is left as it is; otherwise the
			// new row is built the same way Refresh builds folder rows.
			VFSFolder folder = m_treeView.CreateFolder(m_folderId);
			if(folder!=null)
			{
				ListViewItem item = new ListViewItem(folder.Name);
				item.SubItems.Add("Folder");
                item.SubItems.Add(folder.Modified.ToShortDateString() + " " + folder.Modified.ToShortTimeString());
				item.SubItems.Add(folder.ModifiedBy);
				item.ImageIndex=0;
				item.Tag=folder;
				Items.Add(item);
			}
		}

		private void OnDeleteSelected(object sender,EventArgs args)
		{
			VFSFolder folder;
			foreach(ListViewItem item in SelectedItems)
			{
				// Only rows whose tag is exactly VFSFolder are deleted, so file rows are skipped;
				// a row is removed only when the tree view reports the delete succeeded.
				if(item.Tag.GetType()==typeof(VFSFolder))
				{
					folder=(VFSFolder)item.Tag;
					if(m_treeView.DeleteFolder(folder.ID))
						item.Remove();
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			ListViewItem item=GetItemAt(e.X,e.Y);
			if(e.Button==MouseButtons.Right)
			{
				if(item==null)
				{
					SelectedItems.Clear();
				}
				else
				{
					// Right-clicking a row that is already selected keeps the whole selection, so
					// Delete applies to all of it; right-clicking any other row replaces the
					// selection with that row alone.
					bool selected=false;
					for(int x=0;x<SelectedItems.Count;x++)
					{
						if(item.Equals(SelectedItems[x]))
						{
							selected=true;
							break;
						}
					}

					if(!selected)
					{
						SelectedItems.Clear();
						item.Selected=true;
					}
				}
				if(SelectedItems.Count==0)
				{
					m_deleteItem.Visible=false;
				}
				else
					m_deleteItem.Visible=true;

			}
			else
			{
				// A click that is not a right-click clears the selection only on empty space;
				// clicks on rows are left to the base class.
				if(item==null)
				{
					SelectedItems.Clear();
				}
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick (e);
			ListViewItem item=GetItemAt(e.X,e.Y);
		}

		internal ServerExplorerTreeView TreeView
		{
			set
			{
				m_treeView=value;
			}
		}
		
		internal Guid FolderId
		{
			set
			{
				if(m_treeView==null)
					return;
				m_folderId=value;
				Refresh();
			}
		}


		/// <summary>
		/// Hides the base Refresh and rebuilds every row from the service instead of just
		/// repainting. Table 0 holds folder rows and table 1 file rows, read by column position, so
		/// the column order must match the constructor arguments; a missing table is skipped.
		/// </summary>
		public new void Refresh()
		{
			Items.Clear();
			DataSet folderItems=m_treeView.VFSService.GetFolderItems(m_folderId);

			VFSFolder folder;
			VFSFile file;
			ListViewItem item;

			#region Load Folders
			if ( folderItems.Tables.Count > 0)
			{
				foreach(DataRow dr in folderItems.Tables[0].Rows)
				{
					folder=new VFSFolder(
						(Guid)dr.ItemArray.GetValue(0),
						(string)dr.ItemArray.GetValue(1),
						(DateTime)dr.ItemArray.GetValue(2),
						(string)dr.ItemArray.GetValue(3),
						(DateTime)dr.ItemArray.GetValue(4),
						(string)dr.ItemArray.GetValue(5),0);
					item=new ListViewItem(folder.Name);
					item.SubItems.Add("Folder");
					item.SubItems.Add(folder.Modified.ToShortDateString() + " " + folder.Modified.ToShortTimeString());
					item.SubItems.Add(folder.ModifiedBy);
					item.ImageIndex=0;
					item.Tag=folder;
					Items.Add(item);
				}
			}
			#endregion

			#region Load Files
			if ( folderItems.Tables.Count > 1)
			{
				foreach(DataRow dr in folderItems.Tables[1].Rows)
				{
					file=new VFSFile(
						(Guid)dr.ItemArray.GetValue(0),
						(string)dr.ItemArray.GetValue(1),
						(string)dr.ItemArray.GetValue(2),
						(DateTime)dr.ItemArray.GetValue(3),
						(string)dr.ItemArray.GetValue(4),
						(DateTime)dr.ItemArray.GetValue(5),
						(string)dr.ItemArray.GetValue(6));
					item=new ListViewItem(file.Name);
					item.SubItems.Add(file.Type);
					item.SubItems.Add(file.Modified.ToShortDateString() + " " + file.Modified.ToShortTimeString());
					item.SubItems.Add(file.ModifiedBy);
					// Image indexes match the keys set in InitializeComponent (0 Folder, 1 .igq, 2
					// .igx); any other file type gets no assigned image.
					switch(file.Type)
					{
						case ".igq":
							item.ImageIndex=1;
							break;
						case ".igx":
							item.ImageIndex=2;
							break;
					}

					item.Tag=file;
					Items.Add(item);
				}
			}
			#endregion

			#region Auto Resize Columns
			// Columns are resized to fit their content only when rows exist, so an empty folder
			// keeps the current widths.
			if(Items.Count>0)
			{
				for(int x=0;x<Columns.Count;x++)
				{
					Columns[x].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				}
			}
			#endregion
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);
			// Double-clicking a folder row asks the tree view to select that child folder; file
			// rows and an empty selection do nothing.
			if(SelectedItems.Count>0 && SelectedItems[0].Tag!=null && SelectedItems[0].Tag.GetType()==typeof(VFSFolder))
			{
				m_treeView.SelectChild(((VFSFolder)SelectedItems[0].Tag).ID);
			}

		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerExplorerListView));
			this.m_treeImages = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout() ;
			// 
			// m_treeImages
			// 
			this.m_treeImages.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_treeImages.ImageStream")) ;
			this.m_treeImages.TransparentColor = System.Drawing.Color.Transparent ;
			this.m_treeImages.Images.SetKeyName(0, "Folder");
			this.m_treeImages.Images.SetKeyName(1, ".igq");
			this.m_treeImages.Images.SetKeyName(2, ".igx");
			// 
			// ServerExplorerListView
			// 
			this.FullRowSelect = true ;
			this.LargeImageList = this.m_treeImages ;
			this.SmallImageList = this.m_treeImages ;
			this.ResumeLayout(false);
		}
	}
}
