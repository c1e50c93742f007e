/*
 * Builds its controls in code and copies between its private fields and the controls at two
 * points. OnLoad pushes the stored values into the controls each time the form opens, and OnClosed
 * pulls them back only when DialogResult is OK. The caller sets the public properties and the two
 * Supports flags before showing the form, then reads the properties afterwards. The form never
 * edits the Supports flags; they decide which field names are offered and whether calculated
 * members can be chosen.
 */
namespace CYNEZA.Olap
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// The filter options of the member search window: a member property compared with a value
	/// (the comparisons SelectionList turns into MDX), first or last n members, distinct, and
	/// calculated members. The values live in the dialog between showings; OK takes the edits.
	/// An empty value means no filter (ValueExpression null).
	/// </summary>
	internal class DimensionFastFindFilterOptionsDlg : Form
	{
		/// <summary>
		/// The comparison names offered, in this order; index 0, "EQ", is the fallback when the
		/// stored comparison is not one of them.
		/// </summary>
		private static readonly string[] m_comparisons = new string[] { "EQ", "LT", "LE", "GE", "GT", "BETWEEN", "BEGINSWITH", "ENDSWITH", "CONTAINS" };
		private bool m_addCalculatedMembers;
		private bool m_distinct;
		private string m_field;
		private string m_comparison;
		private string m_valueExpression;
		/// <summary>
		/// Starts at None, so the first showing selects None in the head/tail list.
		/// </summary>
		private SelectionTree.HeadTailEnumeration m_headTail = SelectionTree.HeadTailEnumeration.None;
		private int m_headTailCount;
		/// <summary>
		/// Defaults to true, so calculated members can be chosen unless the caller turns this off.
		/// </summary>
		private bool m_supportsAddCalculatedMembers = true;
		/// <summary>
		/// Defaults to false, so the field list starts empty and a field name must be typed.
		/// </summary>
		private bool m_supportsIntrinsicProperties;
		private ComboBox m_comboField;
		private ComboBox m_comboComparison;
		private TextBox m_tbValue;
		private ComboBox m_comboHeadTail;
		private NumericUpDown m_headTailCountBox;
		private CheckBox m_cbDistinct;
		private CheckBox m_cbAddCalculatedMembers;

		public DimensionFastFindFilterOptionsDlg(AxisOrientation axis, SelectionTree selectionTree)
		{
			// The title is NLS string 21, then " - ", then the hierarchy's caption.
			Text = NLS.GetString(21) + " - " + selectionTree.HierarchyCaption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(330, 220);
			// The field box keeps the default DropDown style, so a name that is not in the list
			// can be typed.
			m_comboField = new ComboBox();
			m_comboField.Location = new Point(12, 12);
			m_comboField.Size = new Size(140, 21);
			m_comboComparison = new ComboBox();
			m_comboComparison.DropDownStyle = ComboBoxStyle.DropDownList;
			m_comboComparison.Items.AddRange(m_comparisons);
			m_comboComparison.Location = new Point(158, 12);
			m_comboComparison.Size = new Size(160, 21);
			m_tbValue = new TextBox();
			m_tbValue.Location = new Point(12, 40);
			m_tbValue.Size = new Size(306, 20);
			m_comboHeadTail = new ComboBox();
			m_comboHeadTail.DropDownStyle = ComboBoxStyle.DropDownList;
			// The items are the enum values themselves, so SelectedItem can be set from a
			// HeadTailEnumeration and cast back to one.
			m_comboHeadTail.Items.AddRange(new object[] { SelectionTree.HeadTailEnumeration.None, SelectionTree.HeadTailEnumeration.Head, SelectionTree.HeadTailEnumeration.Tail });
			m_comboHeadTail.Location = new Point(12, 72);
			m_comboHeadTail.Size = new Size(140, 21);
			m_headTailCountBox = new NumericUpDown();
			// The minimum stays at the default 0, and the maximum of int.MaxValue keeps the cast
			// to int in OnClosed in range.
			m_headTailCountBox.Maximum = int.MaxValue;
			m_headTailCountBox.Location = new Point(158, 72);
			m_headTailCountBox.Size = new Size(80, 20);
			m_cbDistinct = new CheckBox();
			m_cbDistinct.Text = "Distinct";
			m_cbDistinct.Location = new Point(12, 104);
			m_cbDistinct.Size = new Size(300, 22);
			m_cbAddCalculatedMembers = new CheckBox();
			m_cbAddCalculatedMembers.Text = "Add calculated members";
			m_cbAddCalculatedMembers.Location = new Point(12, 130);
			m_cbAddCalculatedMembers.Size = new Size(300, 22);
			Controls.AddRange(new Control[] { m_comboField, m_comboComparison, m_tbValue, m_comboHeadTail, m_headTailCountBox, m_cbDistinct, m_cbAddCalculatedMembers });
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
		}

		protected override void OnLoad(EventArgs e)
		{
			// The intrinsic member properties the filter MDX knows are offered where the source
			// has them; any other property name can be typed.
			m_comboField.Items.Clear();
			if (m_supportsIntrinsicProperties)
				m_comboField.Items.AddRange(new object[] { "MEMBER_CAPTION", "MEMBER_KEY", "MEMBER_VALUE" });
			// Set through Text rather than SelectedItem, so a stored field that is not in the list
			// still shows.
			m_comboField.Text = m_field;
			m_comboComparison.SelectedItem = m_comparison;
			if (m_comboComparison.SelectedIndex < 0)
				m_comboComparison.SelectedIndex = 0;
			m_tbValue.Text = m_valueExpression;
			m_comboHeadTail.SelectedItem = m_headTail;
			// NumericUpDown throws for a value outside 0 to int.MaxValue, so HeadTailCount must
			// not be negative when the form opens.
			m_headTailCountBox.Value = m_headTailCount;
			m_cbDistinct.Checked = m_distinct;
			m_cbAddCalculatedMembers.Checked = m_addCalculatedMembers;
			m_cbAddCalculatedMembers.Enabled = m_supportsAddCalculatedMembers;
			base.OnLoad(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				m_field = m_comboField.Text;
				m_comparison = (string)m_comboComparison.SelectedItem;
				// An empty box is stored as null; for example "" gives null and "100" gives "100".
				m_valueExpression = m_tbValue.Text.Length > 0 ? m_tbValue.Text : null;
				m_headTail = (SelectionTree.HeadTailEnumeration)m_comboHeadTail.SelectedItem;
				m_headTailCount = (int)m_headTailCountBox.Value;
				m_distinct = m_cbDistinct.Checked;
				// Forced to false when calculated members are not supported, even if the box was
				// ticked in an earlier showing.
				m_addCalculatedMembers = m_supportsAddCalculatedMembers && m_cbAddCalculatedMembers.Checked;
			}
			// On Cancel or any other result the fields keep the values they had before the form
			// was shown.
			base.OnClosed(e);
		}

		public bool AddCalculatedMembers
		{
			get { return m_addCalculatedMembers; }
			set { m_addCalculatedMembers = value; }
		}
		public bool Distinct
		{
			get { return m_distinct; }
			set { m_distinct = value; }
		}
		public string Field
		{
			get { return m_field; }
			set { m_field = value; }
		}
		public string Comparison
		{
			get { return m_comparison; }
			set { m_comparison = value; }
		}
		public string ValueExpression
		{
			get { return m_valueExpression; }
			set { m_valueExpression = value; }
		}
		public SelectionTree.HeadTailEnumeration HeadTail
		{
			get { return m_headTail; }
			set { m_headTail = value; }
		}
		public int HeadTailCount
		{
			get { return m_headTailCount; }
			set { m_headTailCount = value; }
		}
		public bool SupportsAddCalculatedMembers
		{
			get { return m_supportsAddCalculatedMembers; }
			set { m_supportsAddCalculatedMembers = value; }
		}
		public bool SupportsIntrinsicProperties
		{
			get { return m_supportsIntrinsicProperties; }
			set { m_supportsIntrinsicProperties = value; }
		}
	}
}
