/*
 * Builds a modal list of cubes for the user to pick from, filled differently depending on the
 * exact investigator type. For an ADOMD investigator, the constructor turns each non-archived cube
 * into a six-field row kept in m_cubes. m_comboCatalog_SelectedIndexChanged then copies the rows
 * whose sixth field matches the chosen catalog into the list view. For an ODBO investigator, cube
 * names go straight into a one-column list. Selecting a row enables OK, and OK or a double-click
 * closes with DialogResult.OK, after which the caller reads SelectedCube and SelectedCaption.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid.Style;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar;
using CYNEZA.Common.Utils;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Dialog for selecting a cube of the data source.
	/// </summary>
	internal class SelectCubeDialog : Form
	{
		/// <summary>
		/// Kept so the catalog filter can check the source type after construction.
		/// </summary>
		private Investigator	m_investigator;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel m_topPanel;
		private DevComponents.DotNetBar.Controls.ListViewEx m_listView;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.ImageList m_imageList;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboCatalog;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel m_catalogPanel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Every ADOMD cube row built by the constructor; the list view shows only the subset the
		/// catalog filter copies in, and ODBO rows are never stored here.
		/// </summary>
		private ArrayList		m_cubes = new ArrayList();

		internal SelectCubeDialog(Investigator investigator)
		{
			m_investigator	= investigator;
			Cursor.Current = Cursors.WaitCursor;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SetUICulture();
			// OK starts disabled and m_listView_SelectedIndexChanged enables it only while a row
			// is selected, so the OK path never reaches the properties with an empty selection.
			m_btnOK.Enabled = false;

			// Exact type comparison, so a subclass of either investigator matches neither branch
			// and the list stays empty.
			if(investigator.GetType() == typeof(AdomdInvestigator))
			{
				#region ini columns
				ColumnHeader columnHeader  = new ColumnHeader();
				ColumnHeader columnHeader1 = new ColumnHeader();
				ColumnHeader columnHeader2 = new ColumnHeader();
				ColumnHeader columnHeader3 = new ColumnHeader();
				ColumnHeader columnHeader4 = new ColumnHeader();

				m_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						columnHeader,
																						columnHeader1,
																						columnHeader2,
																						columnHeader3,
																						columnHeader4});
				//
				// columnHeader
				//
				if(investigator.OlapDataSource.SourceType == DocModel.DataSourceType.Microsoft_OLAP_Tabular)
				{
					columnHeader.Text = NLS.GetString(NLSIndex.CaptionKey);
				}
				else
				{
					columnHeader.Text = NLS.GetString(NLSIndex.CubeNameKey);
				}
				columnHeader.Width = 130;
				//
				// columnHeader1
				//
				columnHeader1.Text = NLS.GetString(NLSIndex.TypeKey);
				columnHeader1.Width = 120;
				//
				// columnHeader2
				//
				columnHeader2.Text = NLS.GetString(NLSIndex.DescriptionKey);
				columnHeader2.Width = 100;
				//
				// columnHeader3
				//
				columnHeader3.Text = NLS.GetString(NLSIndex.LastModifiedKey);
				columnHeader3.Width = 100;
				//
				// columnHeader4
				//
				columnHeader4.Text = NLS.GetString(NLSIndex.acFullNameKey);
				// Zero width keeps the fifth header invisible; the cube loop later removes it from
				// the view.
				columnHeader4.Width = 0;
				#endregion

				AdomdDataSource dataSource = (AdomdDataSource)investigator.DataSource;

				// Non-tabular sources get a single " " catalog entry, which equals the catalog key
				// stored in every row, so selecting it shows all cubes.
				if(investigator.OlapDataSource.SourceType != DocModel.DataSourceType.Microsoft_OLAP_Tabular && m_comboCatalog.Items.Count == 0)
				{
					m_comboCatalog.Items.Add(" ");
				}

				foreach(Microsoft.AnalysisServices.AdomdClient.CubeDef cubedef in dataSource.Connection.Cubes)
				{
					// Archived cubes get no row at all.
					if(cubedef.Type != Microsoft.AnalysisServices.AdomdClient.CubeType.Archived)
					{
						string baseName   = null;
						string cubeTypeLocal = "CUBE";

						if(cubedef.Properties != null)
						{
							foreach(Microsoft.AnalysisServices.AdomdClient.Property prop in cubedef.Properties)
							{
								if(prop.Name == "BASE_CUBE_NAME" && prop.Value != null)
								{
									baseName = prop.Value.ToString();
									break;
								}
							}

							// A cube whose BASE_CUBE_NAME differs from its own name is labelled
							// PERSPECTIVE; a missing property or a matching name keeps CUBE.
							if(baseName != null && baseName != cubedef.Name)
							{
								cubeTypeLocal = "PERSPECTIVE";
							}
						}

						// calculate caption
						string cubeCaption = cubedef.Caption;

						// A null or empty caption falls back to the cube name for the first
						// column.
						if(cubeCaption == null || cubeCaption.Length == 0)
						{
							cubeCaption = cubedef.Name;
						}

						// Sub-item order is caption, type, description, last processed, cube name
						// and catalog key. SelectedCube reads index 4 and the catalog filter reads
						// index 5, so keep these positions.
						System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(new string[] {cubeCaption, cubeTypeLocal, cubedef.Description, cubedef.LastProcessed.ToShortDateString() + " " + cubedef.LastProcessed.ToShortTimeString(), cubedef.Name," "});
						item.ImageIndex = 0;
						item.Tag		= cubedef;
						// Rows are only collected here; the filter handler is what adds them to
						// the list view.
						m_cubes.Add(item);
					}

					// These run once per cube, archived ones included, so with no cubes at all the
					// view keeps its designer defaults and the hidden column stays.
					m_listView.FullRowSelect = true;
					m_listView.View = System.Windows.Forms.View.Details;

					m_listView.Columns.Remove(columnHeader4);
				}
				// Setting SelectedIndex to 0 raises SelectedIndexChanged, which fills the list. A
				// Tabular source has an empty combo, so the handler is called directly instead.
				// With no cubes, neither happens and the list stays empty.
				if(m_cubes.Count > 0 && m_comboCatalog.Items.Count > 0)
				{
					m_comboCatalog.SelectedIndex = 0;
				}
				else if(m_cubes.Count > 0)
				{
					m_comboCatalog_SelectedIndexChanged(m_comboCatalog, EventArgs.Empty);
				}

				// A lone catalog entry leaves nothing to choose, so the catalog row is hidden; an
				// empty combo, as with Tabular, leaves it visible.
				if(m_comboCatalog.Items.Count == 1)
				{
					m_catalogPanel.Visible = label1.Visible = m_comboCatalog.Visible = false;
				}
			}
			else if(investigator.GetType() == typeof(OdboInvestigator))
			{
				m_catalogPanel.Visible = label1.Visible = m_comboCatalog.Visible = false;

				label1.Visible		= false;
				m_comboCatalog.Visible = false;
				// A failure while reading ODBO cubes is logged, and the dialog opens with whatever
				// rows were added before it.
				try
				{
					#region ini columns
					ColumnHeader columnHeader  = new ColumnHeader();

					m_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							columnHeader});
					//
					// columnHeader
					//
					columnHeader.Text = NLS.GetString(NLSIndex.CubeNameKey);
					columnHeader.Width = 130;
					#endregion

					OdboDataSource dataSource = (OdboDataSource)investigator.DataSource;

					if(dataSource.SourceType == DocModel.DataSourceType.CYNEZA_MDX)
					{
						for(int i=0;i<dataSource.Cubes.Length;i++)
						{
							// For CYNEZA_MDX sources, names starting with "}" are not listed.
							if(!dataSource.Cubes[i].StartsWith("}"))
							{
								// Single-field rows; SelectedCube relies on this count to return
								// field 0.
								System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(new string[] {dataSource.Cubes[i]});
								item.ImageIndex = 0;

								m_listView.Items.Add(item);
							}
						}
					}
					else
					{
						for(int i=0;i<dataSource.Cubes.Length;i++)
						{
							System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(new string[] {dataSource.Cubes[i]});
							item.ImageIndex = 0;

							m_listView.Items.Add(item);
						}
					}
							
					m_listView.FullRowSelect		= true;
					m_listView.View					= System.Windows.Forms.View.Details;
				}
				catch(Exception ex)
				{
					Logger.LogError(ex, CYNEZALogLevel.Error);
				}
			}
			Cursor.Current = Cursors.Default;
		}
		private void SetUICulture()
		{
			m_btnCancel.Text		= NLS.GetString(NLSIndex.CancelKey);
			m_btnOK.Text			= NLS.GetString(NLSIndex.OKKey);
			label1.Text				= NLS.GetString(NLSIndex.lblCatalogKey);
			this.Text				= NLS.GetString(NLSIndex.DialogCubeSelectionTitleKey);
		}
		#region Properties
		internal string SelectedCube
		{
			get
			{
				// ADOMD rows have six fields, so this returns the cube name at index 4 rather than
				// the caption; ODBO rows have one field, which is the name itself. Indexing
				// SelectedItems throws when nothing is selected, so read this only after OK.
				if(m_listView.SelectedItems[0].SubItems.Count > 1)
				{
					return m_listView.SelectedItems[0].SubItems[4].Text;
				}
				return m_listView.SelectedItems[0].SubItems[0].Text;
			}
		}
		internal string SelectedCaption
		{
			get
			{
				// Index 0 holds the caption, or the name when the caption is empty, for ADOMD
				// rows, and the cube name for ODBO rows.
				return m_listView.SelectedItems[0].SubItems[0].Text;
			}
		}

		#endregion

		#region events
		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			// The designer also gives this button DialogResult.Cancel, so clicking it cancels
			// either way.
			this.DialogResult  = DialogResult.Cancel;

			this.Close();
		}

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult  = DialogResult.OK;

			this.Close();
		}

		private void m_listView_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking empty space in the list does not close the dialog.
			if(m_listView.SelectedItems.Count > 0)
			{
				this.DialogResult  = DialogResult.OK;

				this.Close();
			}
		}

		private void m_listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_listView.SelectedItems.Count > 0)
			{
				m_btnOK.Enabled = true;
			}
			else
			{
				m_btnOK.Enabled = false;
			}
		}
		#endregion

		private void m_comboCatalog_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing first means each catalog change rebuilds the list from m_cubes instead of
			// appending to it.
			m_listView.Items.Clear();

			ListViewItem item;

			string catalog = " ";

			// Tabular sources never read the combo, so the filter compares against the " "
			// catalog key that every row stores.
			if(m_investigator.OlapDataSource.SourceType != DocModel.DataSourceType.Microsoft_OLAP_Tabular)
			{
				catalog = m_comboCatalog.SelectedItem.ToString();
			}

			for(int i=0;i<m_cubes.Count;i++)
			{
				item = (ListViewItem)m_cubes[i];

				// Index 5 is the catalog key; every row is built with " ", so only a " " catalog
				// shows any rows.
				if(item.SubItems[5].Text == catalog)
				{
					m_listView.Items.Add(item);
				}
			}		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns the image list; the controls added to the form are disposed by the
			// base Dispose.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectCubeDialog));
			this.m_topPanel = new System.Windows.Forms.Panel();
			this.m_listView = new DevComponents.DotNetBar.Controls.ListViewEx();
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_comboCatalog = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.label1 = new System.Windows.Forms.Label();
			this.m_catalogPanel = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.m_topPanel.SuspendLayout();
			this.m_catalogPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			//
			// m_topPanel
			//
			this.m_topPanel.Controls.Add(this.m_listView);
			this.m_topPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_topPanel.Location = new System.Drawing.Point(0, 0);
			this.m_topPanel.Name = "m_topPanel";
			this.m_topPanel.Padding = new System.Windows.Forms.Padding(8);
			this.m_topPanel.Size = new System.Drawing.Size(473, 199);
			this.m_topPanel.TabIndex = 1;
			//
			// m_listView
			//
			this.m_listView.Border.Class = "ListViewBorder";
			this.m_listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_listView.Location = new System.Drawing.Point(8, 8);
			this.m_listView.MultiSelect = false;
			this.m_listView.Name = "m_listView";
			this.m_listView.Size = new System.Drawing.Size(457, 183);
			this.m_listView.SmallImageList = this.m_imageList;
			this.m_listView.TabIndex = 0;
			this.m_listView.UseCompatibleStateImageBehavior = false;
			this.m_listView.DoubleClick += new System.EventHandler(this.m_listView_DoubleClick);
			this.m_listView.SelectedIndexChanged += new System.EventHandler(this.m_listView_SelectedIndexChanged);
			//
			// m_imageList
			//
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageList.Images.SetKeyName(0, "CubeSelect.png");
			this.m_imageList.Images.SetKeyName(1, "InfoCubeSelect.png");
			//
			// m_btnCancel
			//
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(387, 6);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			//
			// m_btnOK
			//
			this.m_btnOK.Location = new System.Drawing.Point(306, 6);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 3;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.UseVisualStyleBackColor = true;
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			//
			// m_comboCatalog
			//
			this.m_comboCatalog.DisplayMember = "Text";
			this.m_comboCatalog.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_comboCatalog.FormattingEnabled = true;
			this.m_comboCatalog.Location = new System.Drawing.Point(65, 6);
			this.m_comboCatalog.Name = "m_comboCatalog";
			this.m_comboCatalog.Size = new System.Drawing.Size(396, 21);
			this.m_comboCatalog.TabIndex = 4;
			this.m_comboCatalog.SelectedIndexChanged += new System.EventHandler(this.m_comboCatalog_SelectedIndexChanged);
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(46, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Catalog:";
			//
			// m_catalogPanel
			//
			this.m_catalogPanel.Controls.Add(this.m_comboCatalog);
			this.m_catalogPanel.Controls.Add(this.label1);
			this.m_catalogPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_catalogPanel.Location = new System.Drawing.Point(0, 0);
			this.m_catalogPanel.Name = "m_catalogPanel";
			this.m_catalogPanel.Size = new System.Drawing.Size(473, 32);
			this.m_catalogPanel.TabIndex = 6;
			//
			// panel1
			//
			this.panel1.Controls.Add(this.m_btnOK);
			this.panel1.Controls.Add(this.m_btnCancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 231);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(473, 36);
			this.panel1.TabIndex = 7;
			//
			// panel2
			//
			this.panel2.Controls.Add(this.m_topPanel);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 32);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(473, 199);
			this.panel2.TabIndex = 8;
			//
			// SelectCubeDialog
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(473, 267);
			this.ControlBox = false;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_catalogPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectCubeDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Select Cube";
			this.m_topPanel.ResumeLayout(false);
			this.m_catalogPanel.ResumeLayout(false);
			this.m_catalogPanel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
