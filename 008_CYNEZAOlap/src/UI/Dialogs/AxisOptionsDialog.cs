/*
 * Shows the three flags of one axis as checkboxes, each filled from the axis when the dialog
 * opens, and copies them back to the same axis object only when the dialog closes with OK.
 */
namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// The advanced options of one axis: non empty, cascading non empty and suppressed member
	/// properties. OK writes them back to the axis (NonEmpty and CascadeNonEmpty raise the
	/// investigator's change).
	/// </summary>
	internal class AxisOptionsDialog : Form
	{
		private SelectionAxis m_axis;
		private CheckBox m_cbNonEmpty;
		private CheckBox m_cbCascadeNonEmpty;
		private CheckBox m_cbSuppressProperties;

		public AxisOptionsDialog(SelectionAxis axis)
		{
			m_axis = axis;
			Text = NLS.GetString(466);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(280, 140);
			m_cbNonEmpty = AddCheckBox(NLS.GetString(17), axis.NonEmpty, 0);
			m_cbCascadeNonEmpty = AddCheckBox("Cascade non empty", axis.CascadeNonEmpty, 1);
			m_cbSuppressProperties = AddCheckBox("Suppress member properties", axis.SuppressProperties, 2);
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
		}

		private CheckBox AddCheckBox(string text, bool value, int row)
		{
			CheckBox cb = new CheckBox();
			cb.Text = text;
			cb.Checked = value;
			// Rows are 28 pixels apart and each box is 24 pixels high, so row 2 starts at y = 12 +
			// 56 = 68 and ends at 92, inside the 140-pixel client height above the buttons.
			cb.Location = new Point(12, 12 + row * 28);
			cb.Size = new Size(256, 24);
			Controls.Add(cb);
			return cb;
		}

		protected override void OnClosed(EventArgs e)
		{
			// Any other result, such as Cancel, leaves all three flags on the axis as they were.
			if (DialogResult == DialogResult.OK)
			{
				m_axis.SuppressProperties = m_cbSuppressProperties.Checked;
				m_axis.CascadeNonEmpty = m_cbCascadeNonEmpty.Checked;
				m_axis.NonEmpty = m_cbNonEmpty.Checked;
			}
			base.OnClosed(e);
		}
	}
}
