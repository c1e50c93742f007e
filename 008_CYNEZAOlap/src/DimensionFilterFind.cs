/*
 * Shows a modal dialog that searches the members of one hierarchy of a SelectionTree and lets the
 * user build a member selection to write back to it. A constructor fills the right-hand list from
 * the tree's current selections. Each Search click builds an MDX query whose form depends on the
 * data source type: an ADOMD COM cellset for OdboDataSource, or an AdomdClient command for
 * AdomdDataSource. It runs the query and refills the left-hand results list. The arrow buttons and
 * double-clicks copy result rows into the selected list with SelectionListItem tags, and OK
 * gathers those tags into a SelectionList passed to SetSelections. Both lists share row layouts
 * whose sub-item positions the handlers rely on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using CYNEZA.Common.Utils;
using CYNEZA.Olap;
using CYNEZA.Olap.AdvancedSelection;
using CYNEZA.Olap.Tools;
using NLS = CYNEZA.Olap.Tools.NLS;
using CYNEZA.Olap.UI;
using ADOMD;
using CYNEZA.DocModel;
using Microsoft.AnalysisServices.AdomdClient;

namespace CYNEZA.Olap
{
	/// <summary>
	/// Dialog for searching dimension members and choosing the filter selection.
	/// </summary>
	internal class DimensionFilterFind : System.Windows.Forms.Form
	{
		/// <summary>
		/// Pairs a comparison key with its localized label, and ToString returns the label so the
		/// combo box shows it. BuildSearch chooses by the combo's SelectedIndex, not by Key, so the
		/// order in which InitializeDialog adds these matters.
		/// </summary>
		internal class FilterProperty
		{
			#region member variables
			string m_key;
			string m_value;
			#endregion


			#region Constructor
			internal FilterProperty(string key, string value)
			{
				m_key = key;
				m_value = value;
			}
			#endregion


			#region Properties
			internal string Key
			{
				get { return m_key; }
			}

			internal string Value
			{
				get { return m_value; }
			}
			#endregion

			public override string ToString()
			{
				return m_value;
			}

		}

		#region member variables

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private DevComponents.DotNetBar.ButtonX m_btnSearch;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private DevComponents.DotNetBar.ButtonX m_btnSelectAll;
		private DevComponents.DotNetBar.ButtonX m_btnSelectSelected;
		private DevComponents.DotNetBar.ButtonX m_btnRemoveSelected;
		private DevComponents.DotNetBar.ButtonX m_btnRemoveAll;
		private DevComponents.DotNetBar.ButtonX m_btnClose;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ListView m_lvSearchResults;
		private System.Windows.Forms.ListView m_lvSelectedMembers;
		private System.Windows.Forms.ImageList m_imageList;
		private System.Windows.Forms.ColumnHeader columnHeading1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private DevComponents.DotNetBar.ButtonX m_btnCancel;

		private DevComponents.DotNetBar.Controls.TextBoxX m_tbSelectionText;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeNode m_rootNode;

		/// <summary>
		/// The hierarchy being filtered. Its Investigator supplies the data source and cube, its
		/// HierarchyUniqueName goes into every query, and SetSelections receives the result on OK.
		/// </summary>
		SelectionTree m_dimension;
		/// <summary>
		/// Set only by the three-argument constructor. When non-null, searches are limited to this
		/// node's children, and OK writes the selection even when the list is empty.
		/// </summary>
		CYNEZA.Olap.UI.OlapTreeNode m_treeNode;
		private System.Windows.Forms.CheckBox m_searchKeys;
		private System.Windows.Forms.CheckBox m_searchCaptions;
		private DevComponents.Editors.ComboItem comboItem1;
		private DevComponents.Editors.ComboItem comboItem2;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comparisonCombo;
		/// <summary>
		/// Left and right halves of a "V1:V2" search text, reset on each Search click; both stay
		/// null when the text has no colon. Only the Between comparison and the search error
		/// handler read them.
		/// </summary>
		private string string1;
		private string string2;

		#endregion

		#region Constructors

		/// <summary>
		/// Disposes the designer container, which owns the image list, before the base form
		/// releases its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DimensionFilterFind));
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_btnSearch = new DevComponents.DotNetBar.ButtonX();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.m_btnSelectAll = new DevComponents.DotNetBar.ButtonX();
			this.m_btnSelectSelected = new DevComponents.DotNetBar.ButtonX();
			this.m_btnRemoveSelected = new DevComponents.DotNetBar.ButtonX();
			this.m_btnRemoveAll = new DevComponents.DotNetBar.ButtonX();
			this.m_btnClose = new DevComponents.DotNetBar.ButtonX();
			this.m_lvSearchResults = new System.Windows.Forms.ListView();
			this.columnHeading1 = new System.Windows.Forms.ColumnHeader();
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.m_lvSelectedMembers = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
			this.m_tbSelectionText = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.m_searchKeys = new System.Windows.Forms.CheckBox();
			this.m_searchCaptions = new System.Windows.Forms.CheckBox();
			this.comboItem1 = new DevComponents.Editors.ComboItem();
			this.comboItem2 = new DevComponents.Editors.ComboItem();
			this.m_comparisonCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();

			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 68);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 13);
			this.label1.TabIndex = 11;
			this.label1.Text = "Search for:";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.textBox2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(554, 57);
			this.panel1.TabIndex = 13;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(13, 10);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(40, 40);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// textBox2
			// 
			this.textBox2.BackColor = System.Drawing.Color.White;
			this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox2.Location = new System.Drawing.Point(68, 9);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ReadOnly = true;
			this.textBox2.Size = new System.Drawing.Size(465, 42);
			this.textBox2.TabIndex = 0;
			this.textBox2.TabStop = false;
			this.textBox2.Text = resources.GetString("textBox2.Text");
			// 
			// groupBox1
			// 
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(0, 57);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(554, 2);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			// 
			// m_btnSearch
			// 
			this.m_btnSearch.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnSearch.Location = new System.Drawing.Point(467, 65);
			this.m_btnSearch.Name = "m_btnSearch";
			this.m_btnSearch.Size = new System.Drawing.Size(75, 23);
			this.m_btnSearch.TabIndex = 1;
			this.m_btnSearch.Text = "Search";
			this.m_btnSearch.Click += new System.EventHandler(this.m_btnSearch_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(4, 120);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(77, 13);
			this.label2.TabIndex = 10;
			this.label2.Text = "Search results:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(291, 120);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(98, 13);
			this.label3.TabIndex = 14;
			this.label3.Text = "Selected Members:";
			// 
			// m_btnSelectAll
			// 
			this.m_btnSelectAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSelectAll.Image")));

			this.m_btnSelectAll.Location = new System.Drawing.Point(264, 155);
			this.m_btnSelectAll.Name = "m_btnSelectAll";
			this.m_btnSelectAll.Size = new System.Drawing.Size(26, 24);
			this.m_btnSelectAll.TabIndex = 4;
			this.m_btnSelectAll.Click += new System.EventHandler(this.m_btnSelectAll_Click);
			// 
			// m_btnSelectSelected
			// 
			this.m_btnSelectSelected.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnSelectSelected.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSelectSelected.Image")));
			this.m_btnSelectSelected.Location = new System.Drawing.Point(264, 185);

			this.m_btnSelectSelected.Name = "m_btnSelectSelected";
			this.m_btnSelectSelected.Size = new System.Drawing.Size(26, 24);
			this.m_btnSelectSelected.TabIndex = 5;
			this.m_btnSelectSelected.Click += new System.EventHandler(this.m_btnSelectSelected_Click);
			// 
			// m_btnRemoveSelected
			// 
			this.m_btnRemoveSelected.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnRemoveSelected.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRemoveSelected.Image")));
			this.m_btnRemoveSelected.Location = new System.Drawing.Point(264, 262);

			this.m_btnRemoveSelected.Name = "m_btnRemoveSelected";
			this.m_btnRemoveSelected.Size = new System.Drawing.Size(26, 24);
			this.m_btnRemoveSelected.TabIndex = 6;
			this.m_btnRemoveSelected.Click += new System.EventHandler(this.m_btnRemoveSelected_Click);
			// 
			// m_btnRemoveAll
			// 
			this.m_btnRemoveAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRemoveAll.Image")));
			this.m_btnRemoveAll.Location = new System.Drawing.Point(264, 292);

			this.m_btnRemoveAll.Name = "m_btnRemoveAll";
			this.m_btnRemoveAll.Size = new System.Drawing.Size(26, 24);
			this.m_btnRemoveAll.TabIndex = 7;
			this.m_btnRemoveAll.Click += new System.EventHandler(this.m_btnRemoveAll_Click);
			// 
			// m_btnClose
			// 
			this.m_btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnClose.Location = new System.Drawing.Point(349, 349);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(92, 28);
			this.m_btnClose.TabIndex = 9;
			this.m_btnClose.Text = "OK";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_lvSearchResults
			// 
			this.m_lvSearchResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                 this.columnHeading1});
			this.m_lvSearchResults.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.m_lvSearchResults.LargeImageList = this.m_imageList;
			this.m_lvSearchResults.Location = new System.Drawing.Point(7, 136);
			this.m_lvSearchResults.Name = "m_lvSearchResults";
			this.m_lvSearchResults.Size = new System.Drawing.Size(251, 207);
			this.m_lvSearchResults.SmallImageList = this.m_imageList;
			this.m_lvSearchResults.StateImageList = this.m_imageList;
			this.m_lvSearchResults.TabIndex = 3;
			this.m_lvSearchResults.UseCompatibleStateImageBehavior = false;
			this.m_lvSearchResults.View = System.Windows.Forms.View.Details;
			this.m_lvSearchResults.DoubleClick += new System.EventHandler(this.m_lvSearchResults_DoubleClick);
			// 
			// columnHeading1
			// 
			this.columnHeading1.Text = "Heading";
			this.columnHeading1.Width = 245;
			// 
			// m_imageList
			// 
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageList.Images.SetKeyName(0, "ConeGreyGreyGrey16.png");
			this.m_imageList.Images.SetKeyName(1, "ConeRedGreyGrey16.png");
			// 
			// m_lvSelectedMembers
			// 
			this.m_lvSelectedMembers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                      this.columnHeader1});
			this.m_lvSelectedMembers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.m_lvSelectedMembers.LargeImageList = this.m_imageList;
			this.m_lvSelectedMembers.Location = new System.Drawing.Point(294, 136);
			this.m_lvSelectedMembers.Name = "m_lvSelectedMembers";
			this.m_lvSelectedMembers.Size = new System.Drawing.Size(251, 207);
			this.m_lvSelectedMembers.SmallImageList = this.m_imageList;
			this.m_lvSelectedMembers.StateImageList = this.m_imageList;
			this.m_lvSelectedMembers.TabIndex = 8;
			this.m_lvSelectedMembers.UseCompatibleStateImageBehavior = false;
			this.m_lvSelectedMembers.View = System.Windows.Forms.View.Details;
			this.m_lvSelectedMembers.DoubleClick += new System.EventHandler(this.m_lvSelectedMembers_DoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Heading";
			this.columnHeader1.Width = 245;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(453, 349);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(92, 28);
			this.m_btnCancel.TabIndex = 10;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_tbSelectionText
			// 
			this.m_tbSelectionText.Border.Class = "TextBoxBorder";
			this.m_tbSelectionText.Location = new System.Drawing.Point(198, 66);
			this.m_tbSelectionText.Name = "m_tbSelectionText";
			this.m_tbSelectionText.Size = new System.Drawing.Size(263, 20);
			this.m_tbSelectionText.TabIndex = 0;
			this.m_tbSelectionText.WatermarkText = "enter a search string";
			// 
			// m_searchKeys
			// 
			this.m_searchKeys.AutoSize = true;
			this.m_searchKeys.Location = new System.Drawing.Point(216, 91);
			this.m_searchKeys.Name = "m_searchKeys";
			this.m_searchKeys.Size = new System.Drawing.Size(125, 17);
			this.m_searchKeys.TabIndex = 2;
			this.m_searchKeys.Text = "Search member keys";
			this.m_searchKeys.UseVisualStyleBackColor = true;
			this.m_searchKeys.CheckedChanged += new System.EventHandler(this.m_searchKeys_CheckedChanged);
			// 
			// m_searchCaptions
			// 
			this.m_searchCaptions.AutoSize = true;
			this.m_searchCaptions.Checked = true;
			this.m_searchCaptions.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_searchCaptions.Location = new System.Drawing.Point(8, 91);
			this.m_searchCaptions.Name = "m_searchCaptions";
			this.m_searchCaptions.Size = new System.Drawing.Size(143, 17);
			this.m_searchCaptions.TabIndex = 15;
			this.m_searchCaptions.Text = "Search member captions";
			this.m_searchCaptions.UseVisualStyleBackColor = true;
			this.m_searchCaptions.CheckedChanged += new System.EventHandler(this.m_searchCaptions_CheckedChanged);
			// 
			// comboItem1
			// 
			this.comboItem1.Text = "Begins With";
			// 
			// comboItem2
			// 
			this.comboItem2.Text = "Contains";
			// 
			// m_comparisonCombo
			// 
			this.m_comparisonCombo.DisplayMember = "Text";
			this.m_comparisonCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_comparisonCombo.FormattingEnabled = true;
			this.m_comparisonCombo.Location = new System.Drawing.Point(70, 65);
			this.m_comparisonCombo.Name = "m_comparisonCombo";
			this.m_comparisonCombo.Size = new System.Drawing.Size(121, 21);
			this.m_comparisonCombo.TabIndex = 16;

			//
			// DimensionFilterFind
			//
			this.AcceptButton = this.m_btnClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(554, 385);
			this.ControlBox = false;
			this.Controls.Add(this.m_comparisonCombo);
			this.Controls.Add(this.m_searchCaptions);
			this.Controls.Add(this.m_searchKeys);

			this.Controls.Add(this.m_tbSelectionText);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_lvSelectedMembers);
			this.Controls.Add(this.m_lvSearchResults);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_btnRemoveAll);
			this.Controls.Add(this.m_btnRemoveSelected);
			this.Controls.Add(this.m_btnSelectSelected);
			this.Controls.Add(this.m_btnSelectAll);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_btnSearch);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "DimensionFilterFind";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Filter Selection";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		/// <summary>
		/// Presets the selected list with every current selection of the dimension, including
		/// default ones.
		/// </summary>
		internal DimensionFilterFind(SelectionTree dimension)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SetUICulture();

			//
			// Initialize Form
			//
			m_dimension = dimension;
			InitializeDialog();

			//
			// Preset currently selected members.
			//
				SelectionList selectionList = m_dimension.GetSelections(false);
				// Each preset row uses the same layout that the add handlers build: the text and
				// first sub-item are the caption, the second sub-item is the unique name, and the
				// Tag holds the SelectionListItem that OK hands back.
				for (int index=0; index<selectionList.Count; index++)
				{
					SelectionListItem selection = selectionList.GetByIndex(index);
					ListViewItem item = new ListViewItem(selection.Caption);
					item.SubItems.Add(selection.Caption);
					item.SubItems.Add(selection.UniqueName);
					item.ImageIndex = 1;
					item.Tag = selection;
					m_lvSelectedMembers.Items.Add(item);
				}

			// With single selection each list allows only one highlighted row, which the
			// single-select branches of the add handlers rely on when they read SelectedItems[0].
			if (m_dimension.SingleSelect)
			{
				m_lvSelectedMembers.MultiSelect = false;
				m_lvSearchResults.MultiSelect = false;
			}
		}

		/// <summary>
		/// Same as the one-argument constructor, except that the header text is replaced and
		/// selections marked Default are not preset. The isSearch value itself is not read.
		/// </summary>
		internal DimensionFilterFind(SelectionTree dimension,bool isSearch)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SetUICulture();

			//
			// Initialize Form
			//
			m_dimension = dimension;
			InitializeDialog();

			// Runs after SetUICulture, so this text overwrites the header text it set.
			this.textBox2.Text = NLS.GetString(577);

			//
			// Preset currently selected members.
			//
				SelectionList selectionList = m_dimension.GetSelections(false);
				for (int index = 0; index < selectionList.Count; index++)
				{
					SelectionListItem selection = selectionList.GetByIndex(index);
					if (!selection.Default)
					{
						ListViewItem item = new ListViewItem(selection.Caption);
						item.SubItems.Add(selection.Caption);
						item.SubItems.Add(selection.UniqueName);
						item.ImageIndex = 1;
						item.Tag = selection;
						m_lvSelectedMembers.Items.Add(item);
					}
				}

			if (m_dimension.SingleSelect)
			{
				m_lvSelectedMembers.MultiSelect = false;
				m_lvSearchResults.MultiSelect = false;
			}
		}


		/// <summary>
		/// Opens the dialog for one tree node: searches run against that node's children, and only
		/// selections whose parent is that node are preset.
		/// </summary>
		internal DimensionFilterFind(SelectionTree dimension, OlapTreeNode selectedNode, TreeNode rootNode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SetUICulture();

			//
			// Initialize Form
			//
			m_dimension = dimension;
			InitializeDialog();
			m_treeNode = selectedNode;
			m_rootNode = rootNode;

			//
			// Update dialog title as appropriate
			//
			this.Text =NLS.GetString(197)+" - "+selectedNode.Data.Caption;

			//
			//Preset currently selected members.
			if(m_treeNode.Nodes.Count==0)
			{
				// When the node has no children yet, one placeholder child, labelled with a
				// localized text plus an ellipsis, is added to it.
				FfTreeNode node = new FfTreeNode(NLS.GetString(198) +"...");
				m_treeNode.Nodes.Add(node);
			}

			SelectionList selectionList = dimension.GetSelections(false);
			for (int index=0; index<selectionList.Count; index++)
				{
					SelectionListItem selection = selectionList.GetByIndex(index);

					// Keeps a selection only when its unique name does not contain
					// ".defaultmember" in any letter case and the data source reports the selected
					// node as its parent. This makes one data source call per selection.
					if(selection.UniqueName.ToLower().IndexOf(".defaultmember") < 0 && dimension.Investigator.OlapDataSource.GetParentUniqueName(dimension, selection.UniqueName) == selectedNode.Data.UniqueName)
					{
						ListViewItem item = new ListViewItem(selection.Caption);
						item.SubItems.Add(selection.Caption);
						item.SubItems.Add(selection.UniqueName);
						item.ImageIndex = 1;
						item.Tag = selectionList.GetByIndex(index);
						m_lvSelectedMembers.Items.Add(item);
					}
				}

			if (m_dimension.SingleSelect)
			{
				m_lvSelectedMembers.MultiSelect = false;
				m_lvSearchResults.MultiSelect = false;
			}
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Replaces the designer's English texts with localized strings; every constructor calls it
		/// right after InitializeComponent.
		/// </summary>
		private void SetUICulture()
		{
			this.textBox2.Text=NLS.GetString(196);
			this.m_btnSearch.Text=NLS.GetString(118);// "Search";
			this.label2.Text=NLS.GetString(203)+":";
			this.label3.Text=NLS.GetString(204)+":";
			this.m_btnClose.Text=NLS.GetString(120);//"OK";
			this.m_btnCancel.Text=NLS.GetString(116);//"Cancel";
			this.m_tbSelectionText.WatermarkText=NLS.GetString(205);
			this.Text=NLS.GetString(197);
			this.m_searchCaptions.Text=NLS.GetString(533);
			this.m_searchKeys.Text=NLS.GetString(534);
		}

		/// <summary>
		/// Fills the comparison combo in a fixed order: 0 begins with, 1 ends with, 2 contains, 3
		/// &lt;, 4 &lt;=, 5 =, 6 &gt;=, 7 &gt;, 8 between. BuildSearch and the Between check in the
		/// search handler depend on these indices.
		/// </summary>
		private void InitializeDialog()
		{
			this.m_comparisonCombo.Items.Add(new FilterProperty("BEGINSWITH", NLS.GetString(146)));
			this.m_comparisonCombo.Items.Add(new FilterProperty("ENDSWITH", NLS.GetString(147)));//"Ends With"
			this.m_comparisonCombo.Items.Add(new FilterProperty("CONTAINS", NLS.GetString(148)));//"Contains"
			this.m_comparisonCombo.Items.Add(new FilterProperty("LT", NLS.GetString(149)));//"<"
			this.m_comparisonCombo.Items.Add(new FilterProperty("LE", NLS.GetString(150)));//"<="
			this.m_comparisonCombo.Items.Add(new FilterProperty("EQ", NLS.GetString(151)));//"="
			this.m_comparisonCombo.Items.Add(new FilterProperty("GE", NLS.GetString(152)));//">="
			this.m_comparisonCombo.Items.Add(new FilterProperty("GT", NLS.GetString(153)));//">"
			this.m_comparisonCombo.Items.Add(new FilterProperty("BETWEEN", NLS.GetString(154) + " (V1:V2)"));//"Between"

			// For the local-cube-as-web provider the combo is fixed on index 2 and disabled. That
			// provider's search branch builds its own range query and does not read the combo.
			if(m_dimension.Investigator.DataSource.SourceType == DataSourceType.MSOlapLocalCubeAsWebSBSProvider)
			{
				this.m_comparisonCombo.SelectedIndex=2;
				this.m_comparisonCombo.Enabled=false;
			}
			else
			{
				this.m_comparisonCombo.SelectedIndex = 0;
			}
		}
		#endregion

		#region Event handlers


		/// <summary>
		/// Parses the search text, validates it, builds a provider-specific MDX query and refills
		/// the results list. Each result row holds caption, unique name, caption and level depth,
		/// with the unique name string as its Tag.
		/// </summary>
		private void m_btnSearch_Click(object sender, EventArgs e)
		{
			string1=null;
			string2=null;

			//parse string for v1:v2
			if(this.m_tbSelectionText.Text.Contains(":"))
			{
				// Splits the text at the first colon outside double quotes. Quote characters
				// toggle the quoted state and are not copied, and later unquoted colons are
				// dropped. For example '"a:b":c' gives string1 "a:b" and string2 "c", while ':c'
				// leaves string1 null.
				bool IsQuote =false;
				bool isPastColon=false;

				for(int i=0; i<this.m_tbSelectionText.Text.Length;i++)
				{
					if (this.m_tbSelectionText.Text[i]=='\"')
					{
							IsQuote=!IsQuote;
					} 
					else if(this.m_tbSelectionText.Text[i]==':' && !IsQuote)
					{
						isPastColon=true;
					}
					else if(isPastColon)
					{
						string2 += this.m_tbSelectionText.Text[i];
					} 
					else 
					{
						string1 += this.m_tbSelectionText.Text[i];
					}
				}
				if(this.string1 != null)
				{
					this.string1=this.string1.Replace("\"","");
				}
				if(this.string2 != null)
				{
					this.string2=this.string2.Replace("\"", "");
				}
			}

			// The empty check comes after parsing, so an empty text still resets both halves
			// before the message is shown.
			if(this.m_tbSelectionText.Text == null || this.m_tbSelectionText.Text == "")
			{
				System.Windows.Forms.MessageBox.Show(NLS.GetString(578));
				return;
			}


			// Between (index 8) needs a non-empty right half, so text without an unquoted colon,
			// or text ending in one, stops here with a message.
			if(this.string2 == null || this.string2 == "" )
			{
				if(this.m_comparisonCombo.SelectedIndex==8)
				{
					System.Windows.Forms.MessageBox.Show(NLS.GetString(579));
					return;
				}
			}

			

			// Old results are cleared before the query runs, so a failed or empty search leaves
			// the list empty.
			m_lvSearchResults.Items.Clear();
			if (this.m_tbSelectionText.Text.Length > 0)
			{
				Investigator localInvestigator = m_dimension.Investigator;
				// The type is compared exactly, so a subclass of either data source type matches
				// neither branch and no query runs.
				if(localInvestigator.DataSource.GetType()==typeof(OdboDataSource))
				{
					OdboDataSource odbcDataSource = (OdboDataSource)localInvestigator.DataSource;
					// Double quotes are doubled so that the text stays inside the MDX string
					// literal it is placed in.
					string searchText = this.m_tbSelectionText.Text.Replace("\"", "\"\"");

					string queryMDX;
					// This provider path ignores the comparison combo and the captions box. It
					// always matches names containing the text via Instr, and ORs in a match on
					// the ID property when keys are searched.
					if(this.m_treeNode!=null)
					{
						queryMDX="WITH MEMBER [Measures].[MemberId] AS '" + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Properties(\"ID\")' " +
							"SELECT {[Measures].[MemberId]} ON COLUMNS, Subset(Order(Filter({" + this.m_treeNode.Data.UniqueName + ".Children}, Instr(" + 
							this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name, \"" + searchText + "\") ";
						
						if(m_searchKeys.Checked)
						{
							queryMDX+=" OR Instr(" + 
							this.m_dimension.HierarchyUniqueName + ".CurrentMember.Properties(\"ID\"), \"" + searchText + "\")";
						}

						// Subset(..., 0, 1501) asks for at most 1501 rows, one more than the
						// display limit, so the count check below can tell when more than 1500
						// members matched.
						queryMDX+=")" +
							", " + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name, BASC), 0, 1501) ON ROWS " +
							"FROM [" + localInvestigator.Cube + "]";
					}
					else
					{
						queryMDX="WITH MEMBER [Measures].[MemberId] AS '" + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Properties(\"ID\")' " +
							"SELECT {[Measures].[MemberId]} ON COLUMNS, Subset(Order(Filter({" + this.m_dimension.HierarchyUniqueName + ".AllMembers}, Instr(" + 
							this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name, \"" + searchText + "\") ";

						if(m_searchKeys.Checked)
						{
							queryMDX+=" OR Instr(" + 
							this.m_dimension.HierarchyUniqueName + ".CurrentMember.Properties(\"ID\"), \"" + searchText + "\")";
						}

						queryMDX+=")" +
							", " + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name, BASC), 0, 1501) ON ROWS " +
							"FROM [" + localInvestigator.Cube + "]";
					}

					ADOMD.CellsetClass cellset = new ADOMD.CellsetClass();
					cellset.Open(queryMDX, odbcDataSource.Connection);
					// Axis 1 is the rows axis, and each of its positions holds one member of the
					// hierarchy.
					int rowCount = cellset.Axes[1].Positions.Count;
					if (rowCount == 0)
					{
						System.Windows.Forms.MessageBox.Show(NLS.GetString(199), NLS.GetString(95), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
					}
					else
					{
						// Answering Yes limits the list to the first 1500 rows. Answering No keeps
						// every returned row, which here is at most 1501.
						if (rowCount > 1500)
						{
							if (System.Windows.Forms.MessageBox.Show(NLS.GetString(200), NLS.GetString(54), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
							{
								rowCount = 1500;
							}
						}
						if (rowCount > 0)
						{
							for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
							{
								string caption = cellset.Axes[1].Positions[rowIndex].Members[0].Caption;
								string uniqueName = cellset.Axes[1].Positions[rowIndex].Members[0].UniqueName;
								int levelDepth = cellset.Axes[1].Positions[rowIndex].Members[0].LevelDepth;
								ListViewItem item = new ListViewItem(caption);
								item.SubItems.Add(uniqueName);
								item.SubItems.Add(caption);
								item.SubItems.Add(levelDepth.ToString());
								item.ImageIndex = 0;
								// The Tag is the unique name string; the add handlers build
								// SelectionListItem objects from the sub-items instead.
								item.Tag = uniqueName;
								m_lvSearchResults.Items.Add(item);
							}
						}
					}
					cellset.Close();
				}
				else if(localInvestigator.DataSource.GetType()==typeof(AdomdDataSource))
				{
					//AdomdDataSource
					AdomdDataSource adomdDataSource = (AdomdDataSource)localInvestigator.DataSource;

					string queryMDX;
					if(localInvestigator.DataSource.SourceType==DataSourceType.MSOlapLocalCubeAsWebSBSProvider)
					{
						// A cube name with a slash after its first character is cut to the part
						// before the slash, with a "$" prefix; for example "Sales/Web" becomes
						// "$Sales".
						string cube=localInvestigator.Cube;
						if(localInvestigator.Cube.IndexOf('/') > 0)
						{
							cube = "$" + localInvestigator.Cube.Substring(0, localInvestigator.Cube.IndexOf('/'));
						}

						// Single quotes are doubled for the single-quoted MDX literals. The upper
						// bound appends a run of 'z', so the range from lowerValue to upperValue
						// holds names that start with the text: "ab" matches from 'ab' up to
						// 'abzzz…'.
						string lowerValue=this.m_tbSelectionText.Text.ToLower().Replace("'", "''");
						string upperValue=this.m_tbSelectionText.Text.ToLower().Replace("'", "''") + "zzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzz";

						// The filter accepts a name in either the lower-case range or the same
						// range in upper case. This query has no Subset, so the server returns
						// every match and the 1500 prompt below decides how many are shown.
						if(this.m_treeNode!=null)
						{
							queryMDX="SELECT {} ON COLUMNS, Order(Filter({" + this.m_treeNode.Data.UniqueName + ".Children}, " +
								"((" + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name >= '" + lowerValue + "' AND " + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name <'" + upperValue + "') OR " +
								"(" + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name >= '" + lowerValue.ToUpper() + "' AND " + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name <'" + upperValue.ToUpper() + "'))), " +
								this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name, BASC) " +
								"ON ROWS FROM [" + cube + "]";
						}
						else
						{
							queryMDX="SELECT {} ON COLUMNS, Order(Filter({" + this.m_dimension.HierarchyUniqueName + ".AllMembers}, " +
								"((" + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name >= '" + lowerValue + "' AND " + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name <'" + upperValue + "') OR " +
								"(" + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name >= '" + lowerValue.ToUpper() + "' AND " + this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name <'" + upperValue.ToUpper() + "'))), " +
								this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name, BASC) " +
								"ON ROWS FROM [" + cube + "]";
						}
					}
					else
					{
						// Other ADOMD sources use the comparison combo through BuildSearch: on the
						// name for captions and on Member_Value for keys, joined with OR when both
						// boxes are checked. The CheckedChanged handlers keep at least one box
						// checked.
						if(this.m_treeNode!=null)
						{
							queryMDX="SELECT {} ON COLUMNS, Subset(Order(Filter({" + this.m_treeNode.Data.UniqueName + ".Children}, ";
						}
						else
						{
							queryMDX="SELECT {} ON COLUMNS, Subset(Order(Filter({" + this.m_dimension.HierarchyUniqueName + ".AllMembers}, ";
						}

						if(m_searchCaptions.Checked)
						{
							queryMDX+=BuildSearch(this.string1,this.string2,this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name",false);
						}

						if(m_searchKeys.Checked)
						{
							if(m_searchCaptions.Checked)
							{
								queryMDX+=" OR ";
							}
							queryMDX+=BuildSearch(this.string1,this.string2,this.m_dimension.HierarchyUniqueName + ".CurrentMember.Member_Value",true);
						}


						// Rows are ordered by name when captions are searched, otherwise by
						// Member_Value.
						if(m_searchCaptions.Checked)
						{
							queryMDX+="), " + 
								this.m_dimension.HierarchyUniqueName + ".CurrentMember.Name, BASC), 0, 1501) ON ROWS " +
								"FROM [" + localInvestigator.Cube + "]";
						}
						else
						{
							queryMDX+="), " + 
								this.m_dimension.HierarchyUniqueName + ".CurrentMember.Member_Value, BASC), 0, 1501) ON ROWS " +
								"FROM [" + localInvestigator.Cube + "]";
						}
					}
					AdomdCommand command;
					// The command runs on the data source's connection; any failure while
					// executing or reading the result is handled in the catch below.
					command = new AdomdCommand(queryMDX, adomdDataSource.Connection);

					try
					{
						CellSet cellSet = (CellSet)command.Execute();
						int rowCount = cellSet.Axes[1].Positions.Count;
						if (rowCount == 0)
						{
							System.Windows.Forms.MessageBox.Show(NLS.GetString(199), NLS.GetString(95), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						}
						else
						{
							// Same row-limit prompt as the cellset path; for non-local sources the
							// query's Subset already caps the rows at 1501.
							if (rowCount > 1500)
							{
								if (System.Windows.Forms.MessageBox.Show(NLS.GetString(200), NLS.GetString(54), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
								{
									rowCount = 1500;
								}
							}
							if (rowCount > 0)
							{
								for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
								{
									string caption = cellSet.Axes[1].Positions[rowIndex].Members[0].Caption;
									string uniqueName = cellSet.Axes[1].Positions[rowIndex].Members[0].UniqueName;
									int levelDepth = cellSet.Axes[1].Positions[rowIndex].Members[0].LevelDepth;
									ListViewItem item = new ListViewItem(caption);
									item.SubItems.Add(uniqueName);
									item.SubItems.Add(caption);
									item.SubItems.Add(levelDepth.ToString());
									item.ImageIndex = 0;
									item.Tag = uniqueName;
									m_lvSearchResults.Items.Add(item);
								}
							}
						}
					}
					catch (System.Exception exc)
					{
						// On failure, a message is shown when the left half of a V1:V2 text, or
						// the whole text if there is no left half, parses as a date or a number.
						// For a date, or a number in the left half, the handler returns without
						// logging; every other failure is logged as a warning.
						DateTime dateValue;
						double doubleValue;
						if(this.string1!=null && this.string1.Length>0)
						{
							if(DateTime.TryParse(this.string1,out dateValue))
							{
								System.Windows.Forms.MessageBox.Show(NLS.GetString(580));
								return;
							}

							if(double.TryParse(this.string1, out doubleValue))
							{
								System.Windows.Forms.MessageBox.Show(NLS.GetString(580));
								return;
							}
						}
						else
						{
							if(DateTime.TryParse(this.m_tbSelectionText.Text,out dateValue))
							{
								System.Windows.Forms.MessageBox.Show(NLS.GetString(580));
								return;
							}

							if(double.TryParse(this.m_tbSelectionText.Text, out doubleValue))
							{
								System.Windows.Forms.MessageBox.Show(NLS.GetString(580));
							}

						}

						Logger.LogError(exc, CYNEZALogLevel.Warning);
					}
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(NLS.GetString(201), NLS.GetString(53), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Returns one MDX filter condition on searchIn for the comparison chosen in the combo.
		/// Except for Between, it compares against the whole search text and not the parsed halves;
		/// the string1 and string2 parameters are read only by case 8.
		/// </summary>
		private string BuildSearch(string string1, string string2, string searchIn, bool isValue)
		{
			int queryType = m_comparisonCombo.SelectedIndex;

			switch(queryType)
			{
				// Cases 0 to 2 double the quotes inside the literal. Left and Right cut searchIn
				// to the text's length, so "Nor" gives Left(name, 3) = "Nor".
				case 0: return "Left(" + searchIn + ", " + this.m_tbSelectionText.Text.Length.ToString() + ") = \"" + this.m_tbSelectionText.Text.Replace("\"", "\"\"") + "\" ";
				case 1: return "Right(" + searchIn + ", " + this.m_tbSelectionText.Text.Length.ToString() + ") = \"" + this.m_tbSelectionText.Text.Replace("\"", "\"\"") + "\" ";
				case 2: return "Instr(" + searchIn + ", \"" + this.m_tbSelectionText.Text.Replace("\"", "\"\"") + "\") ";
				case 3: //less than
					DateTime dt;
					double d;
					// For key searches (isValue), a text that parses as a date is compared with
					// CDate, otherwise one that parses as a number is compared with CDbl; date
					// parsing is tried first. In all other cases the prefix of searchIn with the
					// text's length is compared as a string, with quotes removed.
					if(isValue)
					{
						if(DateTime.TryParse(this.m_tbSelectionText.Text,out dt))
						{
							return searchIn + " < CDate(\"" + this.m_tbSelectionText.Text + "\") ";
						}

						if(double.TryParse(this.m_tbSelectionText.Text,out d))
						{
							return searchIn + " < CDbl(\"" + this.m_tbSelectionText.Text + "\") ";
						}
					}
					return "Left(" + searchIn + ", " + this.m_tbSelectionText.Text.Length.ToString() + ") < \"" + this.m_tbSelectionText.Text.Replace("\"","") + "\" ";
				case 4: //less than or equal
					if(isValue)
					{
						if(DateTime.TryParse(this.m_tbSelectionText.Text,out dt))
						{
							return searchIn + " <= CDate(\"" + this.m_tbSelectionText.Text + "\") ";
						}

						if(double.TryParse(this.m_tbSelectionText.Text,out d))
						{
							return searchIn + " <= CDbl(\"" + this.m_tbSelectionText.Text + "\") ";
						}
					}
					return "Left(" + searchIn + ", " + this.m_tbSelectionText.Text.Length.ToString() + ") <= \"" + this.m_tbSelectionText.Text.Replace("\"","") + "\" ";
				case 5: //equal
					if(isValue)
					{
						if(DateTime.TryParse(this.m_tbSelectionText.Text,out dt))
						{
							return searchIn + " = CDate(\"" + this.m_tbSelectionText.Text + "\") ";
						}

						if(double.TryParse(this.m_tbSelectionText.Text,out d))
						{
							return searchIn + " = CDbl(\"" + this.m_tbSelectionText.Text + "\") ";
						}
					}
					// Equality compares the whole value, not a prefix.
					return searchIn + " = \"" + this.m_tbSelectionText.Text.Replace("\"","") + "\" ";
				case 6: //Greater than or equal
					if(isValue)
					{
						if(DateTime.TryParse(this.m_tbSelectionText.Text,out dt))
						{
							return searchIn + " >= CDate(\"" + this.m_tbSelectionText.Text + "\") ";
						}

						if(double.TryParse(this.m_tbSelectionText.Text,out d))
						{
							return searchIn + " >= CDbl(\"" + this.m_tbSelectionText.Text + "\") ";
						}
					}
					return  "Left(" + searchIn + ", " + this.m_tbSelectionText.Text.Length.ToString() + ") >= \"" + this.m_tbSelectionText.Text.Replace("\"","") + "\" ";
				case 7: //Greater than
					if(isValue)
					{
						if(DateTime.TryParse(this.m_tbSelectionText.Text,out dt))
						{
							return searchIn + " > CDate(\"" + this.m_tbSelectionText.Text + "\") ";
						}

						if(double.TryParse(this.m_tbSelectionText.Text,out d))
						{
							return searchIn + " > CDbl(\"" + this.m_tbSelectionText.Text + "\") ";
						}
					}
					return  "Left(" + searchIn + ", " + this.m_tbSelectionText.Text.Length.ToString() + ") > \"" + this.m_tbSelectionText.Text.Replace("\"","") + "\" ";
				case 8: //Between
					if(isValue)
					{
						if(DateTime.TryParse(string1,out dt) && DateTime.TryParse(string2, out dt))
						{
							return searchIn + " >= CDate(\"" + string1 + "\") AND " + searchIn + " <= CDate(\"" + string2 + "\") ";
						}

						if(double.TryParse(string1,out d) && double.TryParse(string2, out d))
						{
							return searchIn + " >= CDbl(\"" + string1 + "\") AND " + searchIn + " <= CDbl(\"" + string2 + "\") ";
						}
					}
					// Text Between accepts a value at or above V1 whose prefix of V2's length is
					// at most V2. For "A:C" this gives name >= "A" AND Left(name, 1) <= "C", so
					// "Cat" is included even though it sorts after "C". A null V1 is treated as
					// empty.
					return  "(" + searchIn + " >= \"" + (string1 ?? "").Replace("\"","") + "\" AND Left(" + searchIn + ", " + string2.Length.ToString() + ") <= \"" + string2.Replace("\"","") + "\")";

			}

			// Reached only for an index outside 0 to 8, such as -1 when nothing is chosen; the
			// condition then matches every member.
			return "1 = 1";
		}

		/// <summary>
		/// In single-select mode, only the highlighted row replaces the selected list, and nothing
		/// happens when no row is highlighted. Otherwise every result row is appended. Rows already
		/// present are not checked, so adding a member twice yields two rows.
		/// </summary>
		private void m_btnSelectAll_Click(object sender, EventArgs e)
		{

			if (m_dimension.SingleSelect)
			{
				if (m_lvSearchResults.SelectedItems.Count == 0)
				{
					return;
				}
				m_lvSelectedMembers.Items.Clear();
				ListViewItem selectedItem = m_lvSearchResults.SelectedItems[0];
				// In the result row, sub-item 1 is the unique name and sub-item 0 the caption. The
				// copy is rearranged into the selected-list layout of caption, caption, unique
				// name.
				SelectionListItem selection = new SelectionListItem(m_dimension.HierarchyUniqueName,selectedItem.SubItems[1].Text,selectedItem.SubItems[0].Text,SelectionState.Selected,null);
				ListViewItem item = new ListViewItem(selectedItem.Text);
				item.SubItems.Add(selectedItem.SubItems[0].Text);
				item.SubItems.Add(selectedItem.SubItems[1].Text);
				item.ImageIndex = 1;
				item.Tag = selection;
				m_lvSelectedMembers.Items.Add(item);
			}
			else
			{
				for (int index = 0; index < m_lvSearchResults.Items.Count; index++)
				{
					ListViewItem selectedItem = m_lvSearchResults.Items[index];
					SelectionListItem selection = new SelectionListItem(m_dimension.HierarchyUniqueName,selectedItem.SubItems[1].Text,selectedItem.SubItems[0].Text,SelectionState.Selected,null);
					ListViewItem item = new ListViewItem(selectedItem.Text);
					item.SubItems.Add(selectedItem.SubItems[0].Text);
					item.SubItems.Add(selectedItem.SubItems[1].Text);
					item.ImageIndex = 1;
					item.Tag = selection;
					m_lvSelectedMembers.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Works like the add-all button, except that in multi-select mode only the highlighted
		/// result rows are appended.
		/// </summary>
		private void m_btnSelectSelected_Click(object sender, EventArgs e)
		{
			if (m_dimension.SingleSelect)
			{
				if (m_lvSearchResults.SelectedItems.Count == 0)
				{
					return;
				}
				m_lvSelectedMembers.Items.Clear();
				ListViewItem selectedItem = m_lvSearchResults.SelectedItems[0];
				SelectionListItem selection = new SelectionListItem(m_dimension.HierarchyUniqueName,selectedItem.SubItems[1].Text,selectedItem.SubItems[0].Text,SelectionState.Selected,null);
				ListViewItem item = new ListViewItem(selectedItem.Text);
				item.SubItems.Add(selectedItem.SubItems[0].Text);
				item.SubItems.Add(selectedItem.SubItems[1].Text);
				item.ImageIndex = 1;
				item.Tag = selection;
				m_lvSelectedMembers.Items.Add(item);
			} 
			else
			{
				for (int index = 0; index < m_lvSearchResults.SelectedItems.Count; index++)
				{
					ListViewItem selectedItem = m_lvSearchResults.SelectedItems[index];
					SelectionListItem selection = new SelectionListItem(m_dimension.HierarchyUniqueName,selectedItem.SubItems[1].Text,selectedItem.SubItems[0].Text,SelectionState.Selected,null);
					ListViewItem item = new ListViewItem(selectedItem.Text);
					item.SubItems.Add(selectedItem.SubItems[0].Text);
					item.SubItems.Add(selectedItem.SubItems[1].Text);
					item.ImageIndex = 1;
					item.Tag = selection;
					m_lvSelectedMembers.Items.Add(item);
				}
			}
		}

		private void m_btnRemoveSelected_Click(object sender, EventArgs e)
		{
			// Always removes index 0, because each removal shrinks SelectedItems and shifts the
			// remaining entries down.
			while (m_lvSelectedMembers.SelectedItems.Count > 0)
			{
				m_lvSelectedMembers.SelectedItems[0].Remove();
			}
		}

		private void m_btnRemoveAll_Click(object sender, EventArgs e)
		{
			m_lvSelectedMembers.Items.Clear();
		}

		/// <summary>
		/// Collects the SelectionListItem tags of the selected list in display order and passes
		/// them to SetSelections.
		/// </summary>
		private void m_btnClose_Click(object sender, EventArgs e)
		{
			if(this.m_treeNode!=null)
			{
				// For a tree node the list is written even when empty, which passes an empty
				// SelectionList.
				SelectionList filterValues = new SelectionList();
				for (int index = 0; index < m_lvSelectedMembers.Items.Count; index++)
				{
					filterValues.Add((SelectionListItem)m_lvSelectedMembers.Items[index].Tag);
				}

				m_dimension.SetSelections(filterValues);
			}
			else
			{
				SelectionList filterValues= new SelectionList();
				for (int index = 0; index < m_lvSelectedMembers.Items.Count; index++)
				{
					// Without a tree node, null tags are skipped, and an empty list leaves the
					// dimension's selections unchanged.
					if(m_lvSelectedMembers.Items[index].Tag!=null)
					{
						filterValues.Add((SelectionListItem)m_lvSelectedMembers.Items[index].Tag);
					}
				}

				if (filterValues.Count > 0)
				{
					m_dimension.SetSelections(filterValues);
				}
			}

			// Setting DialogResult before Close lets a ShowDialog caller see OK.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		/// <summary>
		/// Cancel leaves the dimension unchanged, since only the OK handler calls SetSelections.
		/// </summary>
		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// A double-click adds rows the same way as the add-selected button; in single-select mode
		/// the first highlighted row replaces the selected list.
		/// </summary>
		private void m_lvSearchResults_DoubleClick(object sender, EventArgs e)
		{
			if (m_dimension.SingleSelect)
			{
				m_lvSelectedMembers.Items.Clear();
				ListViewItem selectedItem = m_lvSearchResults.SelectedItems[0];
				SelectionListItem selection = new SelectionListItem(m_dimension.HierarchyUniqueName,selectedItem.SubItems[1].Text,selectedItem.SubItems[0].Text,SelectionState.Selected,null);
				ListViewItem item = new ListViewItem(selectedItem.Text);
				item.SubItems.Add(selectedItem.SubItems[0].Text);
				item.SubItems.Add(selectedItem.SubItems[1].Text);
				item.ImageIndex = 1;
				item.Tag = selection;
				m_lvSelectedMembers.Items.Add(item);
			} else 
			{
				for (int index = 0; index < m_lvSearchResults.SelectedItems.Count; index++)
				{
					ListViewItem selectedItem = m_lvSearchResults.SelectedItems[index];
					SelectionListItem selection = new SelectionListItem(m_dimension.HierarchyUniqueName,selectedItem.SubItems[1].Text,selectedItem.SubItems[0].Text,SelectionState.Selected,null);
					ListViewItem item = new ListViewItem(selectedItem.Text);
					item.SubItems.Add(selectedItem.SubItems[0].Text);
					item.SubItems.Add(selectedItem.SubItems[1].Text);
					item.ImageIndex = 1;
					item.Tag = selection;
					m_lvSelectedMembers.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// A double-click removes every highlighted row, as the remove-selected button does.
		/// </summary>
		private void m_lvSelectedMembers_DoubleClick(object sender, EventArgs e)
		{
			
			while (m_lvSelectedMembers.SelectedItems.Count > 0)
			{
				m_lvSelectedMembers.SelectedItems[0].Remove();
			}
		
		}

		/// <summary>
		/// Unchecking captions while keys is also unchecked checks keys again. The resulting event
		/// in the other handler then finds one box checked and changes nothing, so the two handlers
		/// do not loop.
		/// </summary>
		private void m_searchCaptions_CheckedChanged(object sender, EventArgs e)
		{
			if(!this.m_searchCaptions.Checked && !this.m_searchKeys.Checked)
			{
				//force at least member_value search
				this.m_searchKeys.Checked=true;
			}
		}

		/// <summary>
		/// Mirrors the captions handler, so that at least one of the two boxes stays checked.
		/// </summary>
		private void m_searchKeys_CheckedChanged(object sender, EventArgs e)
		{
			if(!this.m_searchCaptions.Checked && !this.m_searchKeys.Checked)
			{
				//force at least member_caption search
				this.m_searchCaptions.Checked=true;
			}
		}

		#endregion
	}

}
