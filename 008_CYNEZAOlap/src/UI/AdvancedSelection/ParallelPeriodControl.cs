using System;
using System.ComponentModel;
using System.Windows.Forms;

using CYNEZA.Olap.AdvancedSelection;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI.AdvancedSelection
{
	/// <summary>
	/// Edits a ParallelPeriod function: the ancestor level the period runs at, the offset, and
	/// whether the source member (and the members between) are included.
	/// </summary>
	public class ParallelPeriodControl : System.Windows.Forms.UserControl
	{
		private SelectionTreeNode m_node;
		private ParallelPeriod m_function;
		/// <summary>
		/// True while the constructor loads the function, so the change handlers do not write the
		/// loaded values back.
		/// </summary>
		private bool m_suppressChange;
		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.LabelX m_lblLevel;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboLevels;
		private DevComponents.DotNetBar.LabelX m_lblOffset;
		private System.Windows.Forms.NumericUpDown m_offset;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_cbIncludeSourceMember;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_cbIncludeSet;

		/// <summary>
		/// Edits write straight to the given ParallelPeriod object, which Set returns.
		/// </summary>
		public ParallelPeriodControl(SelectionTreeNode node, ParallelPeriod function)
		{
			InitializeComponent();
			SetUICulture();

			m_node = node;
			m_function = function;

			m_suppressChange = true;
			// Combo entry i is the level of the ancestor i+1 steps up; the entry whose level is
			// the function's level expression is shown selected.
			SelectionTreeNode n = m_node;
			while (n.Parent != null)
			{
				n = n.Parent;
				int index = m_comboLevels.Items.Add(n.LevelCaption);
				if (n.LevelUniqueName == m_function.LevelExpression)
					m_comboLevels.SelectedIndex = index;
			}
			m_offset.Value = Math.Max(m_offset.Minimum, Math.Min(m_offset.Maximum, m_function.Offset));
			m_cbIncludeSourceMember.Checked = m_function.IncludeSourceMember;
			m_cbIncludeSet.Checked = m_function.IncludeSet;
			// Including the members between is only offered with the source member, as in
			// LagControl.
			m_cbIncludeSet.Enabled = m_function.IncludeSourceMember;
			m_suppressChange = false;
		}

		private void SetUICulture()
		{
			m_lblLevel.Text = NLS.GetString(560);
			m_lblOffset.Text = NLS.GetString(561);
			m_cbIncludeSourceMember.Text = NLS.GetString(562);
			m_cbIncludeSet.Text = NLS.GetString(563);
		}

		public ParallelPeriod Set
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
			this.m_lblLevel = new DevComponents.DotNetBar.LabelX();
			this.m_comboLevels = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.m_lblOffset = new DevComponents.DotNetBar.LabelX();
			this.m_offset = new System.Windows.Forms.NumericUpDown();
			this.m_cbIncludeSourceMember = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_cbIncludeSet = new DevComponents.DotNetBar.Controls.CheckBoxX();
			((System.ComponentModel.ISupportInitialize)(this.m_offset)).BeginInit();
			this.SuspendLayout();
			// 
			// m_lblLevel
			// 
			this.m_lblLevel.Location = new System.Drawing.Point(15, 9);
			this.m_lblLevel.Name = "m_lblLevel";
			this.m_lblLevel.Size = new System.Drawing.Size(44, 18);
			this.m_lblLevel.TabIndex = 0;
			this.m_lblLevel.Text = "Level:";
			// 
			// m_comboLevels
			// 
			this.m_comboLevels.DisplayMember = "Text";
			this.m_comboLevels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_comboLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboLevels.FormattingEnabled = true;
			this.m_comboLevels.Location = new System.Drawing.Point(65, 9);
			this.m_comboLevels.Name = "m_comboLevels";
			this.m_comboLevels.Size = new System.Drawing.Size(145, 21);
			this.m_comboLevels.TabIndex = 1;
			this.m_comboLevels.SelectedIndexChanged += new System.EventHandler(this.m_comboLevels_SelectedIndexChanged);
			// 
			// m_lblOffset
			// 
			this.m_lblOffset.Location = new System.Drawing.Point(15, 38);
			this.m_lblOffset.Name = "m_lblOffset";
			this.m_lblOffset.Size = new System.Drawing.Size(44, 18);
			this.m_lblOffset.TabIndex = 2;
			this.m_lblOffset.Text = "Offset:";
			// 
			// m_offset
			// 
			this.m_offset.Location = new System.Drawing.Point(65, 38);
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
			this.m_offset.TabIndex = 3;
			this.m_offset.ValueChanged += new System.EventHandler(this.m_offset_ValueChanged);
			// 
			// m_cbIncludeSourceMember
			// 
			this.m_cbIncludeSourceMember.Location = new System.Drawing.Point(15, 70);
			this.m_cbIncludeSourceMember.Name = "m_cbIncludeSourceMember";
			this.m_cbIncludeSourceMember.Size = new System.Drawing.Size(180, 23);
			this.m_cbIncludeSourceMember.TabIndex = 4;
			this.m_cbIncludeSourceMember.Text = "Include source member";
			this.m_cbIncludeSourceMember.CheckedChanged += new System.EventHandler(this.m_cbIncludeSourceMember_CheckedChanged);
			// 
			// m_cbIncludeSet
			// 
			this.m_cbIncludeSet.Location = new System.Drawing.Point(30, 98);
			this.m_cbIncludeSet.Name = "m_cbIncludeSet";
			this.m_cbIncludeSet.Size = new System.Drawing.Size(180, 23);
			this.m_cbIncludeSet.TabIndex = 5;
			this.m_cbIncludeSet.Text = "Include members between ";
			this.m_cbIncludeSet.CheckedChanged += new System.EventHandler(this.m_cbIncludeSet_CheckedChanged);
			// 
			// ParallelPeriodControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.m_cbIncludeSet);
			this.Controls.Add(this.m_cbIncludeSourceMember);
			this.Controls.Add(this.m_offset);
			this.Controls.Add(this.m_lblOffset);
			this.Controls.Add(this.m_comboLevels);
			this.Controls.Add(this.m_lblLevel);
			this.Name = "ParallelPeriodControl";
			this.Size = new System.Drawing.Size(228, 145);
			((System.ComponentModel.ISupportInitialize)(this.m_offset)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Stores the chosen ancestor's level: entry i is i+1 steps up from the node.
		/// </summary>
		private void m_comboLevels_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_suppressChange)
				return;
			SelectionTreeNode n = m_node;
			for (int steps = m_comboLevels.SelectedIndex + 1; steps > 0 && n.Parent != null; steps--)
				n = n.Parent;
			m_function.LevelExpression = n.LevelUniqueName;
			m_function.LevelIndex = m_comboLevels.SelectedIndex;
		}

		private void m_offset_ValueChanged(object sender, System.EventArgs e)
		{
			if (!m_suppressChange)
				m_function.Offset = (int)m_offset.Value;
		}

		/// <summary>
		/// Unchecking disables the include-set box but leaves its check and IncludeSet unchanged.
		/// </summary>
		private void m_cbIncludeSourceMember_CheckedChanged(object sender, System.EventArgs e)
		{
			m_cbIncludeSet.Enabled = m_cbIncludeSourceMember.Checked;
			if (!m_suppressChange)
				m_function.IncludeSourceMember = m_cbIncludeSourceMember.Checked;
		}

		private void m_cbIncludeSet_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_suppressChange)
				m_function.IncludeSet = m_cbIncludeSet.Checked;
		}
	}
}
