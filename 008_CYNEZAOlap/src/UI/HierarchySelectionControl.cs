/*
 * Shows a measure-group filter combo above a checkbox tree of hierarchies, both bound to one
 * Investigator. Setting the Investigator hooks its CubeChanged event and fills the combo. The
 * first combo entry means no filter, and any later entry repopulates the tree for that measure
 * group and stores its caption on Investigator.MeasureGroup. Measure groups are listed only for an
 * AdomdInvestigator whose source is Microsoft Analysis Services.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CYNEZA.Olap.Tools;
using NLS = CYNEZA.Olap.Tools.NLS;
using System.Collections;
using CYNEZA.DocModel;

namespace CYNEZA.Olap.UI
{
	public class HierarchySelectionControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private global::CYNEZA.Olap.UI.HierarchyTreeControl m_hierarchyTreeControl;
		private Panel m_topPanel;
		/// <summary>
		/// Needed for the designer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HierarchySelectionControl));
			this.m_hierarchyTreeControl = new global::CYNEZA.Olap.UI.HierarchyTreeControl();
			this.m_topPanel = new System.Windows.Forms.Panel();
			this.m_btnExpandAll = new DevComponents.DotNetBar.ButtonX();
			this.m_measureGroupCombo = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_bottomPanel = new System.Windows.Forms.Panel();
			this.m_topPanel.SuspendLayout();
			this.m_bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_hierarchyTreeControl
			// 
			this.m_hierarchyTreeControl.AllowDrop = true;
			this.m_hierarchyTreeControl.CheckBoxes = true;
			this.m_hierarchyTreeControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_hierarchyTreeControl.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
			this.m_hierarchyTreeControl.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_hierarchyTreeControl.ItemHeight = 18;
			this.m_hierarchyTreeControl.Location = new System.Drawing.Point(6, 4);
			this.m_hierarchyTreeControl.Name = "m_hierarchyTreeControl";
			this.m_hierarchyTreeControl.ShowNodeToolTips = true;
			this.m_hierarchyTreeControl.Size = new System.Drawing.Size(237, 215);
			this.m_hierarchyTreeControl.TabIndex = 0;
			// 
			// m_topPanel
			// 
			this.m_topPanel.BackColor = System.Drawing.Color.Transparent;
			this.m_topPanel.Controls.Add(this.m_btnExpandAll);
			this.m_topPanel.Controls.Add(this.m_measureGroupCombo);
			this.m_topPanel.Controls.Add(this.label1);
			this.m_topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_topPanel.Location = new System.Drawing.Point(0, 0);
			this.m_topPanel.Name = "m_topPanel";
			this.m_topPanel.Size = new System.Drawing.Size(249, 52);
			this.m_topPanel.TabIndex = 1;
			// 
			// m_btnExpandAll
			// 
			this.m_btnExpandAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnExpandAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("m_btnExpandAll.Image")));
			this.m_btnExpandAll.Location = new System.Drawing.Point(222, 2);
			this.m_btnExpandAll.Margin = new System.Windows.Forms.Padding(0);
			this.m_btnExpandAll.Name = "m_btnExpandAll";
			this.m_btnExpandAll.Size = new System.Drawing.Size(20, 19);
			this.m_btnExpandAll.TabIndex = 2;
			this.m_btnExpandAll.Tooltip = "Expand all items in the tree";
			this.m_btnExpandAll.Click += new System.EventHandler(this.m_btnExpandAll_Click);
			// 
			// m_measureGroupCombo
			// 
			this.m_measureGroupCombo.FormattingEnabled = true;
			this.m_measureGroupCombo.Location = new System.Drawing.Point(6, 23);
			this.m_measureGroupCombo.Name = "m_measureGroupCombo";
			this.m_measureGroupCombo.Size = new System.Drawing.Size(237, 21);
			this.m_measureGroupCombo.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(111, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Show fields related to:";
			// 
			// m_bottomPanel
			// 
			this.m_bottomPanel.Controls.Add(this.m_hierarchyTreeControl);
			this.m_bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_bottomPanel.Location = new System.Drawing.Point(0, 52);
			this.m_bottomPanel.Name = "m_bottomPanel";
			this.m_bottomPanel.Padding = new System.Windows.Forms.Padding(6, 4, 6, 4);
			this.m_bottomPanel.Size = new System.Drawing.Size(249, 223);
			this.m_bottomPanel.TabIndex = 2;
			// 
			// HierarchySelectionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_bottomPanel);
			this.Controls.Add(this.m_topPanel);
			this.Name = "HierarchySelectionControl";
			this.Size = new System.Drawing.Size(249, 275);
			this.m_topPanel.ResumeLayout(false);
			this.m_topPanel.PerformLayout();
			this.m_bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        private ComboBox m_measureGroupCombo;
        private Label label1;
        private Panel m_bottomPanel;
        private DevComponents.DotNetBar.ButtonX m_btnExpandAll;

		public HierarchySelectionControl()
		{
			InitializeComponent();

			BackColor = Office2007Global.TaskPanelBackgroundColor;
			label1.ForeColor = Office2007Global.TextColor1;
			//
			// Attach event handlers
			//
			m_measureGroupCombo.SelectedIndexChanged += new EventHandler(m_measureGroupCombo_SelectedIndexChanged);
			// DropDownList blocks typed text, so SelectedItem is always a listed entry.
			m_measureGroupCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			SetUICulture();
			// Stays disabled until a non-null Investigator is assigned.
			m_btnExpandAll.Enabled = false;
		}

		private void SetUICulture()
		{
			label1.Text = NLS.GetString(46);
			m_btnExpandAll.Tooltip = NLS.GetString(549);
		}

		void m_measureGroupCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// While PopulateCombo has added only the leading entry, Count is 1, so its
			// SelectedIndex = 0 call returns here without repopulating the tree.
			if (m_measureGroupCombo.Items.Count < 2) return;

			if (m_measureGroupCombo.SelectedIndex == 0)
			{
				m_hierarchyTreeControl.Populate();
				m_hierarchyTreeControl.Investigator.MeasureGroup = null;
				return;
			}

			// Passes the selected caption as a filter to the tree before recording the same
			// caption on the Investigator.
			m_hierarchyTreeControl.Populate(m_measureGroupCombo.SelectedItem.ToString());
			m_hierarchyTreeControl.Investigator.MeasureGroup = m_measureGroupCombo.SelectedItem.ToString();
		}

		public Investigator Investigator
		{
			get
			{
				return m_hierarchyTreeControl.Investigator;
			}

			set
			{
				// Detaches from the old investigator before the swap, so its cube changes no
				// longer refill this combo.
				if (m_hierarchyTreeControl.Investigator != null)
					m_hierarchyTreeControl.Investigator.CubeChanged -= new EventHandler(value_CubeChanged);
				m_hierarchyTreeControl.Investigator = value;
				if (value != null)
				{
					if (m_hierarchyTreeControl.Investigator != null)
					{
						// Removing before adding keeps a single subscription when the same
						// investigator is assigned again.
						value.CubeChanged -= new EventHandler(value_CubeChanged);
					}
                    
					value.CubeChanged += new EventHandler(value_CubeChanged);
					if (value.Cube != null)
					{
						PopulateCombo();
					}
					if (m_measureGroupCombo.Items.Count > 0)
						m_measureGroupCombo.SelectedIndex = 0;

					m_btnExpandAll.Enabled = true;
				}
				else
				{
					// A null investigator only empties the combo, and the tree keeps its nodes.
					m_measureGroupCombo.Items.Clear();
				}
			}
		}

		void value_CubeChanged(object sender, EventArgs e)
		{
			if (m_hierarchyTreeControl.Investigator.Cube != null)
				PopulateCombo();
		}


		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Leaves 6 pixels on each side, matching the combo's x of 6.
			m_measureGroupCombo.Width = Width - 12;
		}

		public void Clear()
		{
			m_measureGroupCombo.Items.Clear();
			m_measureGroupCombo.Text = "";
			m_hierarchyTreeControl.Nodes.Clear();
		}


		private void PopulateCombo()
		{
			// With no dimensions, the previous combo entries are left untouched.
			if (m_hierarchyTreeControl.Investigator.DimensionCount == 0)
			{
				return;
			}

			m_measureGroupCombo.Items.Clear();
			m_measureGroupCombo.Items.Add("(" + NLS.GetString(47) + ")");
			m_measureGroupCombo.SelectedIndex = 0;

			// Compares the exact type, so subclasses of AdomdInvestigator get only the leading
			// entry.
			if (m_hierarchyTreeControl.Investigator.GetType() == typeof(AdomdInvestigator)
				&& ((AdomdDataSource)m_hierarchyTreeControl.Investigator.DataSource).SourceType == DataSourceType.MicrosoftAnalysisServices)
			{
				SortedList measureGroupCaptions = ((AdomdDataSource)m_hierarchyTreeControl.Investigator.DataSource)
					.GetMeasureGroupCaptions((AdomdInvestigator)m_hierarchyTreeControl.Investigator);

				for (int i = 0; i < measureGroupCaptions.Count; i++)
				{
					// Adds the values of the SortedList in its key order, after the leading entry.
					m_measureGroupCombo.Items.Add(measureGroupCaptions.GetByIndex(i));
				}
			}
		}

        private void m_btnExpandAll_Click(object sender, EventArgs e)
        {
            m_hierarchyTreeControl.ExpandAll();
        }
    }
}
