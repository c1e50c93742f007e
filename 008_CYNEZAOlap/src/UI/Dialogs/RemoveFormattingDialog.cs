/*
 * Shows six check boxes, all checked at first, and exposes each one through a read-only property.
 * The dialog changes no data itself; the caller acts on the properties once the dialog is done.
 */
namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// Asks which hidden columns/rows to show again and which formatting (column, row, member,
	/// cell) to remove from the selected data table (Clear Formatting).
	/// </summary>
	internal class RemoveFormattingDialog : Form
	{
		private CheckBox m_cbUnhideColumns;
		private CheckBox m_cbUnhideRows;
		private CheckBox m_cbColumnFormatting;
		private CheckBox m_cbRowFormatting;
		private CheckBox m_cbMemberFormatting;
		private CheckBox m_cbCellFormatting;

		public RemoveFormattingDialog()
		{
			Text = "Clear Formatting";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 230);
			m_cbUnhideColumns = AddCheckBox("Unhide columns", 0);
			m_cbUnhideRows = AddCheckBox("Unhide rows", 1);
			m_cbColumnFormatting = AddCheckBox("Remove column formatting", 2);
			m_cbRowFormatting = AddCheckBox("Remove row formatting", 3);
			m_cbMemberFormatting = AddCheckBox("Remove member formatting", 4);
			m_cbCellFormatting = AddCheckBox("Remove cell formatting", 5);
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
		}

		/// <summary>
		/// Rows are 28 pixels apart from y 12. Row 5 sits at 152 and ends at 176, clear of the
		/// buttons at 195 in the 230-high client.
		/// </summary>
		private CheckBox AddCheckBox(string text, int row)
		{
			CheckBox cb = new CheckBox();
			cb.Text = text;
			cb.Checked = true;
			cb.Location = new Point(12, 12 + row * 28);
			cb.Size = new Size(236, 24);
			Controls.Add(cb);
			return cb;
		}

		/// <summary>
		/// Each property reads its box live. A read returns the current tick, whatever button
		/// closed the dialog.
		/// </summary>
		public bool UnhideColumns { get { return m_cbUnhideColumns.Checked; } }
		public bool UnhideRows { get { return m_cbUnhideRows.Checked; } }
		public bool RemoveColumnFormatting { get { return m_cbColumnFormatting.Checked; } }
		public bool RemoveRowFormatting { get { return m_cbRowFormatting.Checked; } }
		public bool RemoveMemberFormatting { get { return m_cbMemberFormatting.Checked; } }
		public bool RemoveCellFormatting { get { return m_cbCellFormatting.Checked; } }
	}
}
