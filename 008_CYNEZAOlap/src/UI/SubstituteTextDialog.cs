/*
 * Gathers one line of text in a fixed-size modal dialog: the caller sets SubstituteText, shows the
 * form, and reads SubstituteText back after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Edits the text shown in place of a label (Investigator.DoAction Substitute). An empty text
	/// removes the substitution.
	/// </summary>
	public class SubstituteTextDialog : Form
	{
		private TextBox m_tbText;

		public SubstituteTextDialog()
		{
			Text = "Substitute Text";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(300, 80);

			m_tbText = new TextBox();
			m_tbText.SetBounds(10, 10, 280, 20);

			Button ok = new Button();
			ok.Text = "OK";
			// Giving the button a DialogResult makes a click close a modally shown form with that
			// result, so no click handler is needed.
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(134, 45, 75, 25);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(215, 45, 75, 25);

			Controls.AddRange(new Control[] { m_tbText, ok, cancel });
			// Enter presses OK and Escape presses Cancel.
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string SubstituteText
		{
			// A cleared text box returns an empty string here, not null.
			get { return m_tbText.Text; }
			set { m_tbText.Text = value; }
		}
	}
}
