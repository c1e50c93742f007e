using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Modal box showing what a long task is doing, with a Cancel button that closes it (the
	/// ProgressManager then reports Cancel).
	/// </summary>
	public class ProgressDialog : Form
	{
		private Label m_lblMessage;
		private Button m_btnCancel;

		public ProgressDialog()
		{
			m_lblMessage = new Label();
			m_btnCancel = new Button();
			SuspendLayout();
			m_lblMessage.Location = new Point(12, 12);
			m_lblMessage.Size = new Size(300, 40);
			m_btnCancel.Location = new Point(237, 60);
			m_btnCancel.Size = new Size(75, 23);
			m_btnCancel.Text = "Cancel";
			m_btnCancel.DialogResult = DialogResult.Cancel;
			ClientSize = new Size(324, 95);
			Controls.Add(m_lblMessage);
			Controls.Add(m_btnCancel);
			CancelButton = m_btnCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			ResumeLayout(false);
		}

		/// <summary>
		/// May be set from the thread doing the work.
		/// </summary>
		public string Message
		{
			set
			{
				if (InvokeRequired)
					BeginInvoke(new MethodInvoker(delegate { m_lblMessage.Text = value; }));
				else
					m_lblMessage.Text = value;
			}
		}
	}
}
