/*
 * Reads the options object into two check boxes, a format text box and three Font fields. The font
 * buttons replace those fields through a FontDialog. On OK, every value is copied back and Save is
 * called. Fonts live in fields rather than controls, so nothing reaches the options object before
 * OnClosed. Cancelling the whole dialog discards font picks as well.
 */
namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// The user options the main window applies after this dialog: the three grid fonts, the
	/// default number format, auto execute and non empty. OK stores them (InvestigatorOptions.Save).
	/// </summary>
	internal class InvestigatorOptionsDialog : Form
	{
		/// <summary>
		/// The object read in the constructor and written back in OnClosed.
		/// </summary>
		private InvestigatorOptions m_options = InvestigatorOptions.GetInstance();
		private CheckBox m_cbAutoExecute;
		private CheckBox m_cbNonEmpty;
		private TextBox m_tbDefaultFormat;
		private Button m_btnAxisFont;
		private Button m_btnLabelFont;
		private Button m_btnCellFont;
		private Font m_axisLabelFont;
		private Font m_spreadsheetLabelFont;
		private Font m_cellFont;

		public InvestigatorOptionsDialog()
		{
			Text = NLS.GetString(225);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(330, 240);
			// Only the references are copied here. A FontDialog pick replaces a field, not the
			// options value, until OK.
			m_axisLabelFont = m_options.AxisLabelFont;
			m_spreadsheetLabelFont = m_options.SpreadsheetLabelFont;
			m_cellFont = m_options.CellFont;

			m_cbAutoExecute = new CheckBox();
			m_cbAutoExecute.Text = NLS.GetString(5);
			m_cbAutoExecute.Checked = m_options.AutoExecute;
			m_cbAutoExecute.Location = new Point(12, 12);
			m_cbAutoExecute.Size = new Size(300, 24);
			m_cbNonEmpty = new CheckBox();
			m_cbNonEmpty.Text = NLS.GetString(17);
			m_cbNonEmpty.Checked = m_options.NonEmpty;
			m_cbNonEmpty.Location = new Point(12, 40);
			m_cbNonEmpty.Size = new Size(300, 24);
			Label label = new Label();
			label.Text = NLS.GetString(25) + ":";
			label.Location = new Point(12, 74);
			label.Size = new Size(110, 20);
			m_tbDefaultFormat = new TextBox();
			m_tbDefaultFormat.Text = m_options.DefaultFormat;
			m_tbDefaultFormat.Location = new Point(128, 72);
			m_tbDefaultFormat.Size = new Size(190, 20);
			Controls.AddRange(new Control[] { m_cbAutoExecute, m_cbNonEmpty, label, m_tbDefaultFormat });
			m_btnAxisFont = AddFontButton("Axis label font...", 0);
			m_btnLabelFont = AddFontButton("Spreadsheet label font...", 1);
			m_btnCellFont = AddFontButton("Cell font...", 2);
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
		}

		/// <summary>
		/// Rows are 30 pixels apart from y 104: row 0 at 104, row 1 at 134, row 2 at 164, all below
		/// the format box at 72.
		/// </summary>
		private Button AddFontButton(string text, int row)
		{
			Button button = new Button();
			button.Text = text;
			button.Location = new Point(12, 104 + row * 30);
			button.Size = new Size(180, 24);
			button.Click += new EventHandler(FontButton_Click);
			Controls.Add(button);
			return button;
		}

		/// <summary>
		/// One handler serves all three buttons, and sender selects the field. Any sender that is
		/// neither the axis nor the label button falls through to the cell font.
		/// </summary>
		private void FontButton_Click(object sender, EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			dlg.Font = sender == m_btnAxisFont ? m_axisLabelFont : sender == m_btnLabelFont ? m_spreadsheetLabelFont : m_cellFont;
			// Cancelling the font dialog leaves the field as it was.
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return;
			if (sender == m_btnAxisFont)
				m_axisLabelFont = dlg.Font;
			else if (sender == m_btnLabelFont)
				m_spreadsheetLabelFont = dlg.Font;
			else
				m_cellFont = dlg.Font;
		}

		/// <summary>
		/// Only OK writes anything, and Save runs after all six values are set. Cancel or the
		/// title-bar close leaves the options untouched.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				m_options.AutoExecute = m_cbAutoExecute.Checked;
				m_options.NonEmpty = m_cbNonEmpty.Checked;
				m_options.DefaultFormat = m_tbDefaultFormat.Text;
				m_options.AxisLabelFont = m_axisLabelFont;
				m_options.SpreadsheetLabelFont = m_spreadsheetLabelFont;
				m_options.CellFont = m_cellFont;
				m_options.Save();
			}
			base.OnClosed(e);
		}
	}
}
