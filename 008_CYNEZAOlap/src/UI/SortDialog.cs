/*
 * A modal form for choosing whether and how to sort one axis of an OLAP grid by a tuple on that
 * axis. Each constructor turns every position of the given axis into a TupleEnumeration and loads
 * it into the combo box. It then syncs control enablement and the read-only summary text. Event
 * handlers keep the two direction radio buttons opposite and rebuild the summary after each
 * change. Properties let the choices be preset and read back. Setting Sort or SortBreakHierarchy
 * also updates the controls that depend on them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
	internal class SortDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.CheckBox m_cbBreakHierarchy;
		private System.Windows.Forms.RadioButton m_rbAscending;
		private System.Windows.Forms.RadioButton m_rbDescending;
		private System.Windows.Forms.CheckBox m_cbSort;
		private System.Windows.Forms.GroupBox m_gbSort;
		private System.Windows.Forms.ComboBox m_comboSortMember;
		private System.Windows.Forms.TextBox m_tbCaption;
		private SelectionAxis m_selectionAxis;
		private System.Windows.Forms.CheckBox m_sortEachLevel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Every position's member count is taken from position 0, so all positions must hold the
		/// same number of members. Parentheses wrap the unique names only when there is more than
		/// one member. For example, members [Time].[2004] and [Geo].[US] give the value
		/// "([Time].[2004], [Geo].[US])" and a caption joined the same way with ", ".
		/// </summary>
		internal SortDialog(SelectionAxis selectionAxis, Microsoft.AnalysisServices.AdomdClient.Axis axis)
		{
			InitializeComponent();
			this.SetUICulture();
			m_selectionAxis = selectionAxis;

			// Add members to list
			TupleEnumeration[] en = new TupleEnumeration[axis.Positions.Count];
			for (int i=0;i<axis.Positions.Count;i++)
			{
				string uname = "";
				if(axis.Positions[0].Members.Count > 1)
				{
					uname += "(";
				}

				string caption = "";
				int j;
				for(j=0;j<axis.Positions[0].Members.Count;j++) 
				{
					if(j>0) 
					{
						uname += ", ";
						caption += ", ";
					}
					
					uname += axis.Positions[i].Members[j].UniqueName;
					caption += axis.Positions[i].Members[j].Caption;
				}

				if(axis.Positions[0].Members.Count > 1)
				{
					uname += ")";
				}
						
				// The label index is shifted by the other axis's dimension count. For example,
				// column position 2 with 3 row dimensions passes 5 to OlapGridControl.Label. Axes
				// that are neither Row nor Column keep the plain position index.
				int dim = i;
				if(selectionAxis.Axis == AxisOrientation.Column)
				{
					dim += selectionAxis.Investigator.RowAxis.DimensionCount;
				}
				else if (selectionAxis.Axis == AxisOrientation.Row) 
				{
					dim += selectionAxis.Investigator.ColumnAxis.DimensionCount;
				}
				en[i] = new TupleEnumeration(selectionAxis.Axis, uname, OlapGridControl.Label(selectionAxis.Axis, dim), caption );
				
			}

			// AddRange selects nothing, so SelectedItem stays null until SortMember or
			// SelectedIndex is set. Until then, BuildCaption shows the no-sort text.
			m_comboSortMember.Items.AddRange(en);
			this.SetEnabled();
			this.BuildCaption();
		}

		/// <summary>
		/// Same steps as the other constructor, except the tuple is always parenthesised. A single
		/// member therefore yields "([Time].[2004])" here, and SortMember values must match that
		/// form.
		/// </summary>
		internal SortDialog(SelectionAxis selectionAxis, ADOMD.Axis axis)
		{
			InitializeComponent();
			this.SetUICulture();
			m_selectionAxis = selectionAxis;

			// Add members to list
			TupleEnumeration[] en = new TupleEnumeration[axis.Positions.Count];
			for (int i=0;i<axis.Positions.Count;i++)
			{
				string uname = "(";
				string caption = "";
				int j;
				for(j=0;j<axis.Positions[0].Members.Count;j++) 
				{
					if(j>0) 
					{
						uname += ", ";
						caption += ", ";
					}
					
					uname += axis.Positions[i].Members[j].UniqueName;
					caption += axis.Positions[i].Members[j].Caption;
				}
				uname += ")";
						
				int dim = i;
				if(selectionAxis.Axis == AxisOrientation.Column)
				{
					dim += selectionAxis.Investigator.RowAxis.DimensionCount;
				}
				else if (selectionAxis.Axis == AxisOrientation.Row) 
				{
					dim += selectionAxis.Investigator.ColumnAxis.DimensionCount;
				}
				en[i] = new TupleEnumeration(selectionAxis.Axis, uname, OlapGridControl.Label(selectionAxis.Axis, dim), caption );
				
			}

			m_comboSortMember.Items.AddRange(en);
			this.SetEnabled();
			this.BuildCaption();
		}

		/// <summary>
		/// Replaces the designer's fixed texts with localized strings. It runs right after
		/// InitializeComponent, before any items are added.
		/// </summary>
		private void SetUICulture() 
		{
			m_btnCancel.Text = NLS.GetString(116);
			m_btnClose.Text = NLS.GetString(178);
			m_cbBreakHierarchy.Text = NLS.GetString(135);
			m_cbSort.Text = NLS.GetString(19);
			m_rbAscending.Text = NLS.GetString(364);
			m_rbDescending.Text = NLS.GetString(365);
			m_sortEachLevel.Text = NLS.GetString(523);
			this.Text = NLS.GetString(366);
		}

		/// <summary>
		/// Combo box item for one axis position. Value is the unique-name tuple matched by
		/// SortMember. ToString gives the displayed text "Column &lt;label&gt; (&lt;caption&gt;)",
		/// and any orientation other than Column is shown as "Row".
		/// </summary>
		internal class TupleEnumeration 
		{
			private AxisOrientation m_orientation;
			private string m_value;
			private string m_label;
			private string m_caption;

			internal TupleEnumeration(AxisOrientation orientation,string value,string label, string caption) 
			{
				m_orientation = orientation;
				m_value = value;
				m_label = label;
				m_caption = caption;
			}

			internal string Value 
			{
				get 
				{
					return m_value;
				}
			}
			internal string Label 
			{
				get 
				{
					return m_label;
				}
			}
			internal string Caption 
			{
				get 
				{
					return m_caption;
				}
			}

			public override string ToString()
			{
				if(m_orientation == AxisOrientation.Column)
				{
					return "Column " + m_label + " ("+m_caption+")";
				}
				return "Row " + m_label + " ("+m_caption+")";
			}

		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( this.components != null )
					this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_cbBreakHierarchy = new System.Windows.Forms.CheckBox();
			this.m_rbAscending = new System.Windows.Forms.RadioButton();
			this.m_rbDescending = new System.Windows.Forms.RadioButton();
			this.m_cbSort = new System.Windows.Forms.CheckBox();
			this.m_gbSort = new System.Windows.Forms.GroupBox();
			this.m_comboSortMember = new System.Windows.Forms.ComboBox();
			this.m_tbCaption = new System.Windows.Forms.TextBox();
			this.m_sortEachLevel = new System.Windows.Forms.CheckBox();
			this.m_gbSort.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnClose
			// 
			this.m_btnClose.Location = new System.Drawing.Point(138, 195);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(75, 23);
			this.m_btnClose.TabIndex = 0;
			this.m_btnClose.Text = "Close";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(218, 195);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 1;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_cbBreakHierarchy
			// 
			this.m_cbBreakHierarchy.Location = new System.Drawing.Point(124, 46);
			this.m_cbBreakHierarchy.Name = "m_cbBreakHierarchy";
			this.m_cbBreakHierarchy.Size = new System.Drawing.Size(155, 18);
			this.m_cbBreakHierarchy.TabIndex = 2;
			this.m_cbBreakHierarchy.Text = "Break Hierarchy";
			this.m_cbBreakHierarchy.CheckedChanged += new System.EventHandler(this.m_cbBreakHierarchy_CheckedChanged);
			// 
			// m_rbAscending
			// 
			this.m_rbAscending.Checked = true;
			this.m_rbAscending.Location = new System.Drawing.Point(12, 46);
			this.m_rbAscending.Name = "m_rbAscending";
			this.m_rbAscending.Size = new System.Drawing.Size(104, 18);
			this.m_rbAscending.TabIndex = 3;
			this.m_rbAscending.TabStop = true;
			this.m_rbAscending.Text = "Ascending";
			this.m_rbAscending.CheckedChanged += new System.EventHandler(this.m_rbAscending_CheckedChanged);
			// 
			// m_rbDescending
			// 
			this.m_rbDescending.Location = new System.Drawing.Point(12, 64);
			this.m_rbDescending.Name = "m_rbDescending";
			this.m_rbDescending.Size = new System.Drawing.Size(104, 19);
			this.m_rbDescending.TabIndex = 4;
			this.m_rbDescending.Text = "Descending";
			this.m_rbDescending.CheckedChanged += new System.EventHandler(this.m_rbDescending_CheckedChanged);
			// 
			// m_cbSort
			// 
			this.m_cbSort.Location = new System.Drawing.Point(12, -4);
			this.m_cbSort.Name = "m_cbSort";
			this.m_cbSort.Size = new System.Drawing.Size(52, 24);
			this.m_cbSort.TabIndex = 5;
			this.m_cbSort.Text = "Sort";
			this.m_cbSort.CheckedChanged += new System.EventHandler(this.m_cbSort_CheckedChanged);
			// 
			// m_gbSort
			// 
			this.m_gbSort.Controls.Add(this.m_sortEachLevel);
			this.m_gbSort.Controls.Add(this.m_comboSortMember);
			this.m_gbSort.Controls.Add(this.m_cbBreakHierarchy);
			this.m_gbSort.Controls.Add(this.m_rbAscending);
			this.m_gbSort.Controls.Add(this.m_rbDescending);
			this.m_gbSort.Controls.Add(this.m_cbSort);
			this.m_gbSort.Location = new System.Drawing.Point(8, 8);
			this.m_gbSort.Name = "m_gbSort";
			this.m_gbSort.Size = new System.Drawing.Size(285, 90);
			this.m_gbSort.TabIndex = 7;
			this.m_gbSort.TabStop = false;
			// 
			// m_comboSortMember
			// 
			this.m_comboSortMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboSortMember.Location = new System.Drawing.Point(12, 19);
			this.m_comboSortMember.Name = "m_comboSortMember";
			this.m_comboSortMember.Size = new System.Drawing.Size(267, 21);
			this.m_comboSortMember.TabIndex = 6;
			this.m_comboSortMember.SelectedIndexChanged += new System.EventHandler(this.m_comboSortMember_SelectedIndexChanged);
			// 
			// m_tbCaption
			// 
			this.m_tbCaption.BackColor = System.Drawing.SystemColors.Control;
			this.m_tbCaption.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_tbCaption.Location = new System.Drawing.Point(13, 103);
			this.m_tbCaption.Multiline = true;
			this.m_tbCaption.Name = "m_tbCaption";
			this.m_tbCaption.ReadOnly = true;
			this.m_tbCaption.Size = new System.Drawing.Size(274, 86);
			this.m_tbCaption.TabIndex = 8;
			// 
			// m_sortEachLevel
			// 
			this.m_sortEachLevel.Location = new System.Drawing.Point(124, 66);
			this.m_sortEachLevel.Name = "m_sortEachLevel";
			this.m_sortEachLevel.Size = new System.Drawing.Size(155, 18);
			this.m_sortEachLevel.TabIndex = 7;
			this.m_sortEachLevel.Text = "Sort each hierarchy";
			// 
			// SortDialog
			// 
			this.AcceptButton = this.m_btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(305, 224);
			this.ControlBox = false;
			this.Controls.Add(this.m_tbCaption);
			this.Controls.Add(this.m_gbSort);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SortDialog";
			this.ShowInTaskbar = false;
			this.Text = "Sort Data";
			this.m_gbSort.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The setter calls SetEnabled directly because CheckedChanged, which also calls it, does
		/// not fire when the value is unchanged.
		/// </summary>
		internal bool Sort 
		{
			get 
			{
				return m_cbSort.Checked;
			}
			set 
			{
				m_cbSort.Checked = value;
				this.SetEnabled();
			}
		}

		internal bool SortAscending 
		{
			get 
			{
				return m_rbAscending.Checked;
			}
			set 
			{
				m_rbAscending.Checked = value;
			}
		}

		/// <summary>
		/// Setting this forces SortEachLevel to the opposite value. To give SortEachLevel its own
		/// value, set it after this property.
		/// </summary>
		internal bool SortBreakHierarchy
		{
			get 
			{
				return m_cbBreakHierarchy.Checked;
			}
			set 
			{
				m_cbBreakHierarchy.Checked = value;
				m_sortEachLevel.Checked = !value;
			}
		}

		internal bool SortEachLevel
		{
			get 
			{
				return m_sortEachLevel.Checked;
			}
			set 
			{
				m_sortEachLevel.Checked = value;
			}
		}

		internal string SortMember
		{
			get {
				// With no selection the cast yields null, and reading Value throws
				// NullReferenceException.
				return ((TupleEnumeration)m_comboSortMember.SelectedItem).Value;
			}
			// Searches for the first item whose Value equals the given string exactly. If none
			// matches and nothing was selected before, the first item is chosen. A previous
			// selection stays when nothing matches. On an empty list, setting index 0 throws
			// ArgumentOutOfRangeException.
			set 
			{
				int i;
				for(i=0;i<m_comboSortMember.Items.Count;i++) 
				{
					if(((TupleEnumeration)m_comboSortMember.Items[i]).Value == value) 
					{
						m_comboSortMember.SelectedIndex = i;
						break;
					}
				}
				if(m_comboSortMember.SelectedIndex<0) 
				{
					m_comboSortMember.SelectedIndex = 0;
				}
			}
		}

		internal int SelectedIndex
		{
			get 
			{
				return m_comboSortMember.SelectedIndex;
			}
			set 
			{
				m_comboSortMember.SelectedIndex = value;
			}
		}

		/// <summary>
		/// Every sort option is enabled only while the Sort box is checked.
		/// </summary>
		private void SetEnabled() 
		{
			m_rbAscending.Enabled = m_cbSort.Checked;
			m_rbDescending.Enabled = m_cbSort.Checked;
			m_cbBreakHierarchy.Enabled = m_cbSort.Checked;
			m_comboSortMember.Enabled = m_cbSort.Checked;
			m_sortEachLevel.Enabled = m_cbSort.Checked;
		}

		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			// A DropDownList with no selection has empty Text. Closing is refused while sorting is
			// on and no tuple is chosen.
			if(m_cbSort.Checked && m_comboSortMember.Text == "") 
			{
				MessageBox.Show("You must select a row/column for sorting!","Error",MessageBoxButtons.OK ,MessageBoxIcon.Error);
				return;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void m_rbAscending_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the pair opposite explicitly. The assignment re-enters the other handler at
			// most once, since setting an unchanged Checked value raises no event.
			m_rbDescending.Checked = !m_rbAscending.Checked;
			BuildCaption();
		}

		private void m_rbDescending_CheckedChanged(object sender, System.EventArgs e)
		{
			m_rbAscending.Checked = !m_rbDescending.Checked;
			BuildCaption();
		}

		private void m_cbSort_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SetEnabled();
			this.BuildCaption();
		}

		private void m_comboSortMember_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.BuildCaption();
		}

		private void BuildCaption() 
		{
			// With sorting off, an empty list or no selection, the summary falls back to string
			// 524 and nothing else is appended.
			if(!m_cbSort.Checked || m_comboSortMember.Items.Count == 0 || m_comboSortMember.SelectedItem == null) 
			{
				m_tbCaption.Text = NLS.GetString(524);
				return;
			}
			// Picks one of four strings by direction and axis (525/526 for columns, 527/529 for
			// rows), passing the selected tuple's caption.
			if(m_rbAscending.Checked)
			{
				if(m_selectionAxis.Axis == AxisOrientation.Column) m_tbCaption.Text = NLS.GetString(525, ((TupleEnumeration)m_comboSortMember.SelectedItem).Caption);
				else m_tbCaption.Text = NLS.GetString(527, ((TupleEnumeration)m_comboSortMember.SelectedItem).Caption);
			}
			else 
			{	
				if(m_selectionAxis.Axis == AxisOrientation.Column) m_tbCaption.Text = NLS.GetString(526, ((TupleEnumeration)m_comboSortMember.SelectedItem).Caption);
				else m_tbCaption.Text = NLS.GetString(529, ((TupleEnumeration)m_comboSortMember.SelectedItem).Caption);
			}

			// Always appends the break-hierarchy or keep-hierarchy phrase, each followed by a
			// period.
			if(m_cbBreakHierarchy.Checked) m_tbCaption.Text += ". "+ NLS.GetString(530) +".";
			else m_tbCaption.Text += ". "+ NLS.GetString(531) +".";

			// The each-level phrase is appended straight after the previous period, with no
			// separating space.
			if(m_sortEachLevel.Checked) m_tbCaption.Text += NLS.GetString(532) + ".";
		}

		private void m_cbBreakHierarchy_CheckedChanged(object sender, System.EventArgs e)
		{
            // Breaking the hierarchy disables the sort-each-level box but leaves its checked state
            // unchanged, so SortEachLevel can still read true.
            m_sortEachLevel.Enabled = !m_cbBreakHierarchy.Checked;
			this.BuildCaption();
		}

	}
}
