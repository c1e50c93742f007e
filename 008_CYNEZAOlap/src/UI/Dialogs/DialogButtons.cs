/*
 * Adds an OK button, plus a Cancel button when a caption is given, each 75×23 and 35 pixels above
 * the client bottom. It makes them the form's accept and cancel buttons. Positions come from
 * ClientSize, so the caller sets the size first.
 */
namespace CYNEZA.Olap
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// The OK/Cancel pair at the bottom right of the plain dialogs.
	/// </summary>
	internal static class DialogButtons
	{
		internal static Button Add(Form form, string ok, string cancel)
		{
			Button btnOK = new Button();
			btnOK.Text = ok;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Size = new Size(75, 23);
			// Example: a 260-wide client puts OK at x 92 and Cancel at x 173, 6 pixels apart and
			// 12 from the right edge.
			btnOK.Location = new Point(form.ClientSize.Width - 168, form.ClientSize.Height - 35);
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			form.Controls.Add(btnOK);
			form.AcceptButton = btnOK;
			if (cancel != null)
			{
				Button btnCancel = new Button();
				btnCancel.Text = cancel;
				btnCancel.DialogResult = DialogResult.Cancel;
				btnCancel.Size = new Size(75, 23);
				btnCancel.Location = new Point(form.ClientSize.Width - 87, form.ClientSize.Height - 35);
				btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				form.Controls.Add(btnCancel);
				form.CancelButton = btnCancel;
			}
			else
				btnOK.Left = form.ClientSize.Width - 87;
			return btnOK;
		}
	}
}
