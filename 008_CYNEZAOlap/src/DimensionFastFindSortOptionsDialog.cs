/*
 * Lays out its six controls in code, one row each, copies the stored values into them in OnLoad,
 * and copies them back into its fields in OnClosed when the result is OK. The caller sets the
 * properties, including SupportsPostHierarchize, before showing the form and reads them
 * afterwards. The sort direction is kept as two booleans but shown as three radio buttons.
 */
namespace CYNEZA.Olap
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// The sort options of the member search window: sort order, hierarchize before and after the
	/// sort, and whether the sort breaks the hierarchy. The values live in the dialog between
	/// showings; OK takes the edits, Cancel leaves the values as they were.
	/// </summary>
	internal class DimensionFastFindSortOptionsDialog : Form
	{
		/// <summary>
		/// Together with m_sortDescending this holds one three-way choice; both false means no
		/// sort.
		/// </summary>
		private bool m_sortAscending;
		private bool m_sortDescending;
		private bool m_hierarchize;
		private bool m_postHierarchize;
		private bool m_breakHierarchy;
		/// <summary>
		/// Defaults to true; when false the post-hierarchize box is disabled and the value is
		/// cleared on OK.
		/// </summary>
		private bool m_supportsPostHierarchize = true;
		private RadioButton m_rbNone;
		private RadioButton m_rbAscending;
		private RadioButton m_rbDescending;
		private CheckBox m_cbHierarchize;
		private CheckBox m_cbPostHierarchize;
		private CheckBox m_cbBreakHierarchy;

		public DimensionFastFindSortOptionsDialog(AxisOrientation axis)
		{
			Text = NLS.GetString(19);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 220);
			m_rbNone = new RadioButton();
			m_rbNone.Text = "None";
			m_rbAscending = new RadioButton();
			m_rbAscending.Text = NLS.GetString(364);
			m_rbDescending = new RadioButton();
			m_rbDescending.Text = NLS.GetString(365);
			m_cbHierarchize = new CheckBox();
			m_cbHierarchize.Text = "Hierarchize";
			m_cbPostHierarchize = new CheckBox();
			m_cbPostHierarchize.Text = "Hierarchize after sorting";
			m_cbBreakHierarchy = new CheckBox();
			m_cbBreakHierarchy.Text = NLS.GetString(135);
			Control[] controls = new Control[] { m_rbNone, m_rbAscending, m_rbDescending, m_cbHierarchize, m_cbPostHierarchize, m_cbBreakHierarchy };
			for (int i = 0; i < controls.Length; i++)
			{
				// Control i sits at y = 12 + 26 × i; for example the sixth control, i = 5, sits at
				// y = 142.
				controls[i].Location = new Point(12, 12 + i * 26);
				controls[i].Size = new Size(236, 22);
			}
			// The three radio buttons share the form as their container, so they act as one group
			// and checking one unchecks the others.
			Controls.AddRange(controls);
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
		}

		protected override void OnLoad(EventArgs e)
		{
			m_rbAscending.Checked = m_sortAscending;
			// If both flags are set, Ascending wins: true and true show Ascending, and false and
			// false show None.
			m_rbDescending.Checked = m_sortDescending && !m_sortAscending;
			m_rbNone.Checked = !m_sortAscending && !m_sortDescending;
			m_cbHierarchize.Checked = m_hierarchize;
			m_cbPostHierarchize.Checked = m_postHierarchize;
			m_cbPostHierarchize.Enabled = m_supportsPostHierarchize;
			m_cbBreakHierarchy.Checked = m_breakHierarchy;
			base.OnLoad(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				m_sortAscending = m_rbAscending.Checked;
				// Both flags come from the radio group, so after OK at most one of them is true.
				m_sortDescending = m_rbDescending.Checked;
				m_hierarchize = m_cbHierarchize.Checked;
				// Cleared when post-hierarchize is not supported, whatever the disabled box shows.
				m_postHierarchize = m_supportsPostHierarchize && m_cbPostHierarchize.Checked;
				m_breakHierarchy = m_cbBreakHierarchy.Checked;
			}
			base.OnClosed(e);
		}

		public bool SortAscending
		{
			get { return m_sortAscending; }
			set { m_sortAscending = value; }
		}
		public bool SortDescending
		{
			get { return m_sortDescending; }
			set { m_sortDescending = value; }
		}
		public bool Hierarchize
		{
			get { return m_hierarchize; }
			set { m_hierarchize = value; }
		}
		public bool PostHierarchize
		{
			get { return m_postHierarchize; }
			set { m_postHierarchize = value; }
		}
		public bool BreakHierarchy
		{
			get { return m_breakHierarchy; }
			set { m_breakHierarchy = value; }
		}
		public bool SupportsPostHierarchize
		{
			get { return m_supportsPostHierarchize; }
			set { m_supportsPostHierarchize = value; }
		}
	}
}
