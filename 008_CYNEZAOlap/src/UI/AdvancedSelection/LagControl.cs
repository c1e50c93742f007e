/*
 * Edits a Lag selection function for one node of a selection tree. The constructor loads the
 * function's offset and two include flags into a numeric box and two checkboxes. After that, the
 * change handlers write each edit straight back into that same Lag object, which Set hands out.
 * The include-set checkbox is enabled only while include-source-member is checked.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using CYNEZA.Olap.AdvancedSelection;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI.AdvancedSelection
{
	/// <summary>
	/// Summary description for LagControl.
	/// </summary>
	public class LagControl : System.Windows.Forms.UserControl
	{
		private SelectionTreeNode m_node;
		private Lag m_function;
		private bool m_suppressLevelChange;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.NumericUpDown m_offset;
		private DevComponents.DotNetBar.LabelX labelX1;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_cbIncludeSourceMember;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_cbIncludeSet;

		public LagControl(SelectionTreeNode node, Lag function)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SetUICulture();

			// Save reference to node and function
			m_node = node;
			m_function = function;

			// Set offset
			m_suppressLevelChange = true;
			m_offset.Value = m_function.Offset;
			m_suppressLevelChange = false;
			m_cbIncludeSourceMember.Checked = function.IncludeSourceMember;
			m_cbIncludeSet.Checked = function.IncludeSet;
			// Including the set can be edited only while the source member is included; the
			// source-member handler keeps this link after loading.
			m_cbIncludeSet.Enabled = function.IncludeSourceMember;

		}

		private void SetUICulture()
		{
			labelX1.Text = NLS.GetString(561);
			m_cbIncludeSourceMember.Text = NLS.GetString(562);
			m_cbIncludeSet.Text = NLS.GetString(563);
		}

		/// <summary>
		/// Collects the LevelCaption of each ancestor, nearest first. For a node under P under root
		/// R it returns [P caption, R caption]; a root node gives an empty list.
		/// </summary>
		public ArrayList Levels
		{
			get
			{
				ArrayList levels = new ArrayList();
				SelectionTreeNode current = m_node;
				while (current.Parent != null)
				{
					levels.Add(current.Parent.LevelCaption);
					current = current.Parent;
				}
				return levels;
			}
		}

		public Lag Set
		{
			get{return m_function;}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_offset = new System.Windows.Forms.NumericUpDown();
			this.labelX1 = new DevComponents.DotNetBar.LabelX();
			this.m_cbIncludeSourceMember = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_cbIncludeSet = new DevComponents.DotNetBar.Controls.CheckBoxX();
			((System.ComponentModel.ISupportInitialize)(this.m_offset)).BeginInit();
			this.SuspendLayout();
			// 
			// m_offset
			// 
			this.m_offset.Location = new System.Drawing.Point(65, 12);
			this.m_offset.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this.m_offset.Minimum = new decimal(new int[] {
			1000,
			0,
			0,
			-2147483648});
			this.m_offset.Name = "m_offset";
			this.m_offset.Size = new System.Drawing.Size(145, 20);
			this.m_offset.TabIndex = 4;
			this.m_offset.ValueChanged += new System.EventHandler(this.m_offset_ValueChanged);
			// 
			// labelX1
			// 
			this.labelX1.Location = new System.Drawing.Point(15, 12);
			this.labelX1.Name = "labelX1";
			this.labelX1.Size = new System.Drawing.Size(44, 18);
			this.labelX1.TabIndex = 5;
			this.labelX1.Text = "Offset:";
			// 
			// m_cbIncludeSourceMember
			// 
			this.m_cbIncludeSourceMember.Location = new System.Drawing.Point(15, 48);
			this.m_cbIncludeSourceMember.Name = "m_cbIncludeSourceMember";
			this.m_cbIncludeSourceMember.Size = new System.Drawing.Size(180, 23);
			this.m_cbIncludeSourceMember.TabIndex = 6;
			this.m_cbIncludeSourceMember.Text = "Include source member";
			this.m_cbIncludeSourceMember.CheckedChanged += new System.EventHandler(this.m_cbIncludeSourceMember_CheckedChanged);
			// 
			// m_cbIncludeSet
			// 
			this.m_cbIncludeSet.Location = new System.Drawing.Point(30, 76);
			this.m_cbIncludeSet.Name = "m_cbIncludeSet";
			this.m_cbIncludeSet.Size = new System.Drawing.Size(180, 23);
			this.m_cbIncludeSet.TabIndex = 7;
			this.m_cbIncludeSet.Text = "Include members between ";
			this.m_cbIncludeSet.CheckedChanged += new System.EventHandler(this.m_cbIncludeSet_CheckedChanged);
			// 
			// LagControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.m_cbIncludeSet);
			this.Controls.Add(this.m_cbIncludeSourceMember);
			this.Controls.Add(this.labelX1);
			this.Controls.Add(this.m_offset);
			this.Name = "LagControl";
			this.Size = new System.Drawing.Size(228, 145);
			((System.ComponentModel.ISupportInitialize)(this.m_offset)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void m_offset_ValueChanged(object sender, System.EventArgs e)
		{
			// Skipped while the constructor loads the offset; otherwise the box's decimal value is
			// stored as an int.
			if (!m_suppressLevelChange)
				m_function.Offset = (int)m_offset.Value;
		}

		private void m_cbIncludeSourceMember_CheckedChanged(object sender, System.EventArgs e)
		{
			m_cbIncludeSet.Enabled = m_cbIncludeSourceMember.Checked;
			m_function.IncludeSourceMember = m_cbIncludeSourceMember.Checked;
		}

		private void m_cbIncludeSet_CheckedChanged(object sender, System.EventArgs e)
		{
			m_function.IncludeSet = m_cbIncludeSet.Checked;
		}
	}
}
