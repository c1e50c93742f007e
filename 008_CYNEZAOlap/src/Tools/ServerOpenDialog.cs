/*
 * A Windows Forms dialog for opening or saving documents in a server-side folder store, browsed
 * through a tree view paired with a list view. The tree is filled on the first activation, while
 * its VFSService is still null, and is then linked to the list view. Setting Mode relabels the
 * action button, and setting Document picks the file extension from the document's root element
 * name. In save mode the action button sends the document's XML to the selected folder under the
 * typed name. In open mode it closes the dialog with OK, and the caller reads FileName.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CYNEZA.Common.Utils;
using System.Web.Services.Protocols;
using DevComponents.DotNetBar;

namespace CYNEZA.Olap.Tools
{
	public class ServerOpenDialog : System.Windows.Forms.Form
	{
		#region Enums

		public enum FileMode
		{
			OpenMode,
			SaveMode
		}

		#endregion

		#region Private Members

		private System.ComponentModel.IContainer components;
		private ServerExplorerTreeView m_treeView;
		private System.Windows.Forms.ImageList m_imageListSmall;
		private System.Windows.Forms.Panel m_topPanel;
		private System.Windows.Forms.Panel m_bottomPanel;
		private System.Windows.Forms.Panel m_middlePanel;
		private System.Windows.Forms.Splitter m_splitter;
		private ServerExplorerListView m_listView;
		/// <summary>
		/// Changed only through Mode, which keeps the action button caption in step with it.
		/// </summary>
		private FileMode m_mode;
		private ButtonX m_btnFileTypes;
		private ButtonX m_btnCancel;
		private ButtonX m_btnAction;
		private ButtonItem m_btnIgq;
		private LabelX m_label1;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_combo;
		private ButtonItem m_btnIgx;
		private ButtonX m_btnViews;
		private ButtonItem m_btnDetails;
		private ButtonX m_btnNewFolder;
		private ButtonX m_btnOrganize;
		private ButtonItem m_btnOrganizeNewFolder;
		private ButtonItem m_btnOrganizeCut;
		private ButtonItem m_btnOrganizeCopy;
		private ButtonItem m_btnOrganizePaste;
		private System.Xml.XmlDocument m_document;
		/// <summary>
		/// Either ".igq" or ".igx", set only by the Document setter; it stays null if Document is
		/// never assigned.
		/// </summary>
		private string m_fileType;

		#endregion

		#region Public Methods

		public ServerOpenDialog()
		{
			InitializeComponent();
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated (e);
			// Filling the tree only while VFSService is null keeps later activations, such as
			// refocusing the dialog, from reloading it.
			if(m_treeView.VFSService == null)
			{
				Cursor.Current = Cursors.WaitCursor;
				m_treeView.Populate();
				m_treeView.ListView = m_listView;
				Cursor.Current = Cursors.Default;
			}
		}

		#endregion

		#region Properties

		public FileMode Mode
		{
			get{return m_mode;}
			set
			{
				m_mode = value;
				Initialize();
			}
		}

		public string FileName
		{
			get{return m_combo.Text;}
			set{m_combo.Text = value;}
		}

		public System.Xml.XmlDocument Document
		{
			get{return m_document;}
			set
			{
				m_document = value;
				if(m_document != null)
				{
					// A document with no root element switches on null and lands in the default
					// case. For example, root "ElraliaQuery" gives ".igx", while an unknown name
					// or a null document gives ".igq".
					switch(m_document.DocumentElement != null ? m_document.DocumentElement.Name : null)
					{
						case "CYNEZA.Olap.QueryDocument":
							m_fileType=".igq";
							break;
						case "CYNEZA.Olap.AdomdInvestigator":
						case "ElraliaQuery":
							m_fileType=".igx";
							break;
						default:
							m_fileType=".igq";
							break;
					}
				}
				else
					m_fileType=".igq";
			}
		}

		#endregion

		#region Utility

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerOpenDialog));
			this.m_imageListSmall = new System.Windows.Forms.ImageList(this.components);
			this.m_topPanel = new System.Windows.Forms.Panel();
			this.m_btnNewFolder = new DevComponents.DotNetBar.ButtonX();
			this.m_btnOrganize = new DevComponents.DotNetBar.ButtonX();
			this.m_btnOrganizeNewFolder = new DevComponents.DotNetBar.ButtonItem();
			this.m_btnOrganizeCut = new DevComponents.DotNetBar.ButtonItem();
			this.m_btnOrganizeCopy = new DevComponents.DotNetBar.ButtonItem();
			this.m_btnOrganizePaste = new DevComponents.DotNetBar.ButtonItem();
			this.m_btnViews = new DevComponents.DotNetBar.ButtonX();
			this.m_btnDetails = new DevComponents.DotNetBar.ButtonItem();
			this.m_bottomPanel = new System.Windows.Forms.Panel();
			this.m_label1 = new DevComponents.DotNetBar.LabelX();
			this.m_combo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.m_btnFileTypes = new DevComponents.DotNetBar.ButtonX();
			this.m_btnIgq = new DevComponents.DotNetBar.ButtonItem();
			this.m_btnIgx = new DevComponents.DotNetBar.ButtonItem();
			this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
			this.m_btnAction = new DevComponents.DotNetBar.ButtonX();
			this.m_middlePanel = new System.Windows.Forms.Panel();
			this.m_listView = new CYNEZA.Olap.Tools.ServerExplorerListView();
			this.m_splitter = new System.Windows.Forms.Splitter();
			this.m_treeView = new CYNEZA.Olap.Tools.ServerExplorerTreeView();
			this.m_topPanel.SuspendLayout();
			this.m_bottomPanel.SuspendLayout();
			this.m_middlePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_imageListSmall
			// 
			this.m_imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListSmall.ImageStream")));
			this.m_imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageListSmall.Images.SetKeyName(0, "VFSFolder.png");
			this.m_imageListSmall.Images.SetKeyName(1, "elralia_ActiveReport.ico");
			this.m_imageListSmall.Images.SetKeyName(2, "elralia_Query.ico");
			// 
			// m_topPanel
			// 
			this.m_topPanel.BackColor = System.Drawing.Color.MediumAquamarine;
			this.m_topPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_topPanel.BackgroundImage")));
			this.m_topPanel.Controls.Add(this.m_btnNewFolder);
			this.m_topPanel.Controls.Add(this.m_btnOrganize);
			this.m_topPanel.Controls.Add(this.m_btnViews);
			this.m_topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_topPanel.Location = new System.Drawing.Point(0, 0);
			this.m_topPanel.Name = "m_topPanel";
			this.m_topPanel.Size = new System.Drawing.Size(642, 32);
			this.m_topPanel.TabIndex = 1;
			// 
			// m_btnNewFolder
			// 
			this.m_btnNewFolder.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnNewFolder.BackColor = System.Drawing.Color.Transparent;
			this.m_btnNewFolder.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.m_btnNewFolder.ForeColor = System.Drawing.Color.White;
			this.m_btnNewFolder.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewFolder.Image")));
			this.m_btnNewFolder.Location = new System.Drawing.Point(181, 3);
			this.m_btnNewFolder.Name = "m_btnNewFolder";
			this.m_btnNewFolder.Size = new System.Drawing.Size(83, 23);
			this.m_btnNewFolder.TabIndex = 2;
			this.m_btnNewFolder.Text = "New Folder";
			this.m_btnNewFolder.MouseLeave += new System.EventHandler(this.OnButtonMouseLeave);
			this.m_btnNewFolder.MouseEnter += new System.EventHandler(this.OnButtonMouseEnter);
			this.m_btnNewFolder.Click += new System.EventHandler(this.m_btnNewFolder_Click);
			// 
			// m_btnOrganize
			// 
			this.m_btnOrganize.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnOrganize.BackColor = System.Drawing.Color.Transparent;
			this.m_btnOrganize.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.m_btnOrganize.ForeColor = System.Drawing.Color.White;
			this.m_btnOrganize.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOrganize.Image")));
			this.m_btnOrganize.Location = new System.Drawing.Point(3, 3);
			this.m_btnOrganize.Name = "m_btnOrganize";
			this.m_btnOrganize.Size = new System.Drawing.Size(83, 23);
			this.m_btnOrganize.SplitButton = true;
			this.m_btnOrganize.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnOrganizeNewFolder,
            this.m_btnOrganizeCut,
            this.m_btnOrganizeCopy,
            this.m_btnOrganizePaste});
			this.m_btnOrganize.TabIndex = 1;
			this.m_btnOrganize.Text = "Organize";
			this.m_btnOrganize.MouseLeave += new System.EventHandler(this.OnButtonMouseLeave);
			this.m_btnOrganize.MouseEnter += new System.EventHandler(this.OnButtonMouseEnter);
			// 
			// m_btnOrganizeNewFolder
			// 
			this.m_btnOrganizeNewFolder.ImagePaddingHorizontal = 8;
			this.m_btnOrganizeNewFolder.Name = "m_btnOrganizeNewFolder";
			this.m_btnOrganizeNewFolder.Text = "New Folder";
			// 
			// m_btnOrganizeCut
			// 
			this.m_btnOrganizeCut.BeginGroup = true;
			this.m_btnOrganizeCut.ImagePaddingHorizontal = 8;
			this.m_btnOrganizeCut.Name = "m_btnOrganizeCut";
			this.m_btnOrganizeCut.Text = "Cut";
			// 
			// m_btnOrganizeCopy
			// 
			this.m_btnOrganizeCopy.ImagePaddingHorizontal = 8;
			this.m_btnOrganizeCopy.Name = "m_btnOrganizeCopy";
			this.m_btnOrganizeCopy.Text = "Copy";
			// 
			// m_btnOrganizePaste
			// 
			this.m_btnOrganizePaste.ImagePaddingHorizontal = 8;
			this.m_btnOrganizePaste.Name = "m_btnOrganizePaste";
			this.m_btnOrganizePaste.Text = "Paste";
			// 
			// m_btnViews
			// 
			this.m_btnViews.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnViews.BackColor = System.Drawing.Color.Transparent;
			this.m_btnViews.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.m_btnViews.ForeColor = System.Drawing.Color.White;
			this.m_btnViews.Image = ((System.Drawing.Image)(resources.GetObject("m_btnViews.Image")));
			this.m_btnViews.Location = new System.Drawing.Point(92, 3);
			this.m_btnViews.Name = "m_btnViews";
			this.m_btnViews.Size = new System.Drawing.Size(83, 23);
			this.m_btnViews.SplitButton = true;
			this.m_btnViews.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnDetails});
			this.m_btnViews.TabIndex = 0;
			this.m_btnViews.Text = "Views";
			this.m_btnViews.MouseLeave += new System.EventHandler(this.OnButtonMouseLeave);
			this.m_btnViews.MouseEnter += new System.EventHandler(this.OnButtonMouseEnter);
			// 
			// m_btnDetails
			// 
			this.m_btnDetails.ImagePaddingHorizontal = 8;
			this.m_btnDetails.Name = "m_btnDetails";
			this.m_btnDetails.Text = "Details";
			// 
			// m_bottomPanel
			// 
			this.m_bottomPanel.BackColor = System.Drawing.SystemColors.Control;
			this.m_bottomPanel.Controls.Add(this.m_label1);
			this.m_bottomPanel.Controls.Add(this.m_combo);
			this.m_bottomPanel.Controls.Add(this.m_btnFileTypes);
			this.m_bottomPanel.Controls.Add(this.m_btnCancel);
			this.m_bottomPanel.Controls.Add(this.m_btnAction);
			this.m_bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_bottomPanel.Location = new System.Drawing.Point(0, 331);
			this.m_bottomPanel.Name = "m_bottomPanel";
			this.m_bottomPanel.Size = new System.Drawing.Size(642, 58);
			this.m_bottomPanel.TabIndex = 2;
			// 
			// m_label1
			// 
			this.m_label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_label1.Location = new System.Drawing.Point(20, 6);
			this.m_label1.Name = "m_label1";
			this.m_label1.Size = new System.Drawing.Size(75, 22);
			this.m_label1.TabIndex = 4;
			this.m_label1.Text = "File Name:";
			// 
			// m_combo
			// 
			this.m_combo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_combo.DisplayMember = "Text";
			this.m_combo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_combo.FormattingEnabled = true;
			this.m_combo.Location = new System.Drawing.Point(101, 7);
			this.m_combo.Name = "m_combo";
			this.m_combo.Size = new System.Drawing.Size(376, 21);
			this.m_combo.TabIndex = 3;
			// 
			// m_btnFileTypes
			// 
			this.m_btnFileTypes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnFileTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnFileTypes.Location = new System.Drawing.Point(483, 6);
			this.m_btnFileTypes.Name = "m_btnFileTypes";
			this.m_btnFileTypes.Size = new System.Drawing.Size(156, 23);
			this.m_btnFileTypes.SplitButton = true;
			this.m_btnFileTypes.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnIgq,
            this.m_btnIgx});
			this.m_btnFileTypes.TabIndex = 2;
			this.m_btnFileTypes.Text = "All Files (*.*)";
			this.m_btnFileTypes.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			// 
			// m_btnIgq
			// 
			this.m_btnIgq.ImagePaddingHorizontal = 8;
			this.m_btnIgq.Name = "m_btnIgq";
			this.m_btnIgq.Text = "Elralia Formatted Query (*.igq)";
			// 
			// m_btnIgx
			// 
			this.m_btnIgx.ImagePaddingHorizontal = 8;
			this.m_btnIgx.Name = "m_btnIgx";
			this.m_btnIgx.Text = "Elralia Query (*.igx)";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.Location = new System.Drawing.Point(564, 32);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 1;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnAction
			// 
			this.m_btnAction.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnAction.Location = new System.Drawing.Point(483, 32);
			this.m_btnAction.Name = "m_btnAction";
			this.m_btnAction.Size = new System.Drawing.Size(75, 23);
			this.m_btnAction.TabIndex = 0;
			this.m_btnAction.Text = "Open";
			this.m_btnAction.Click += new System.EventHandler(this.m_btnAction_Click);
			// 
			// m_middlePanel
			// 
			this.m_middlePanel.Controls.Add(this.m_listView);
			this.m_middlePanel.Controls.Add(this.m_splitter);
			this.m_middlePanel.Controls.Add(this.m_treeView);
			this.m_middlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_middlePanel.Location = new System.Drawing.Point(0, 32);
			this.m_middlePanel.Name = "m_middlePanel";
			this.m_middlePanel.Size = new System.Drawing.Size(642, 299);
			this.m_middlePanel.TabIndex = 3;
			// 
			// m_listView
			// 
			this.m_listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_listView.FullRowSelect = true;
			this.m_listView.Location = new System.Drawing.Point(153, 0);
			this.m_listView.Name = "m_listView";
			this.m_listView.Size = new System.Drawing.Size(489, 299);
			this.m_listView.TabIndex = 2;
			this.m_listView.UseCompatibleStateImageBehavior = false;
			this.m_listView.View = System.Windows.Forms.View.Details;
			// 
			// m_splitter
			// 
			this.m_splitter.Location = new System.Drawing.Point(150, 0);
			this.m_splitter.Name = "m_splitter";
			this.m_splitter.Size = new System.Drawing.Size(3, 299);
			this.m_splitter.TabIndex = 1;
			this.m_splitter.TabStop = false;
			// 
			// m_treeView
			// 
			this.m_treeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_treeView.FullRowSelect = true;
			this.m_treeView.HideSelection = false;
			this.m_treeView.ImageIndex = 0;
			this.m_treeView.LabelEdit = true;
			this.m_treeView.ListView = null;
			this.m_treeView.Location = new System.Drawing.Point(0, 0);
			this.m_treeView.Name = "m_treeView";
			this.m_treeView.SelectedImageIndex = 0;
			this.m_treeView.ShowLines = false;
			this.m_treeView.Size = new System.Drawing.Size(150, 299);
			this.m_treeView.TabIndex = 0;
			// 
			// ServerOpenDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(642, 389);
			this.Controls.Add(this.m_middlePanel);
			this.Controls.Add(this.m_bottomPanel);
			this.Controls.Add(this.m_topPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ServerOpenDialog";
			this.ShowInTaskbar = false;
			this.m_topPanel.ResumeLayout(false);
			this.m_bottomPanel.ResumeLayout(false);
			this.m_middlePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Only the button caption depends on the mode; a value outside the two cases leaves the
		/// text unchanged.
		/// </summary>
		private void Initialize()
		{
			switch(m_mode)
			{
				case FileMode.OpenMode:
					m_btnAction.Text = "Open";
					break;
				case FileMode.SaveMode:
					m_btnAction.Text = "Save";
					break;
			}
		}

		#endregion

		#region Events

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void m_btnAction_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(m_mode==FileMode.SaveMode)
				{
					// Needs Document to be set first, because its OuterXml is read here. Unlike
					// open mode, this branch neither sets DialogResult nor closes the dialog.
					m_treeView.VFSService.SaveFile(m_treeView.SelectedFolderId, m_combo.Text, m_document.OuterXml, m_fileType);
				}
				else
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			catch(SoapException se)
			{
				// Every failure reaches the user as a message box; all but server faults also go
				// to the log. The dialog stays open.
				MessageBox.Show(se.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Logger.LogError(ex, CYNEZALogLevel.Error);
			}
		}

		/// <summary>
		/// Both hover handlers cast sender to ButtonX, so they must only be attached to ButtonX
		/// controls. Text turns black under the pointer and white again on leaving.
		/// </summary>
		private void OnButtonMouseEnter(object sender, System.EventArgs e)
		{
			((ButtonX)sender).ForeColor = Color.Black;
		}

		private void OnButtonMouseLeave(object sender, System.EventArgs e)
		{
			((ButtonX)sender).ForeColor = Color.White;
		}

		private void m_btnNewFolder_Click(object sender, System.EventArgs e)
		{
			// Folder creation is handed to the tree view.
			m_treeView.CreateFolder();
		}

		#endregion
	}
}
