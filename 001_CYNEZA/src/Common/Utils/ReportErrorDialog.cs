using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Common.Utils
{
	/// <summary>
	/// Asks whether an error is to be sent to support, showing the error text; takes a reply
	/// e-mail address and how errors are to be reported from now on.
	/// </summary>
	public class ReportErrorDialog : Form
	{
		private TextBox m_tbError;
		private Label m_lblEmail;
		private TextBox m_tbEmail;
		private ComboBox m_cbLogOptions;
		private Button m_btnSend;
		private Button m_btnDontSend;

		public ReportErrorDialog(string errorText, string user, SupportLogging logOptions)
		{
			m_tbError = new TextBox();
			m_lblEmail = new Label();
			m_tbEmail = new TextBox();
			m_cbLogOptions = new ComboBox();
			m_btnSend = new Button();
			m_btnDontSend = new Button();
			SuspendLayout();

			m_tbError.Multiline = true;
			m_tbError.ReadOnly = true;
			m_tbError.ScrollBars = ScrollBars.Vertical;
			m_tbError.Location = new Point(12, 12);
			m_tbError.Size = new Size(400, 150);
			m_tbError.Text = errorText;
			m_lblEmail.Location = new Point(12, 172);
			m_lblEmail.Size = new Size(100, 20);
			m_lblEmail.Text = "Reply e-mail:";
			m_tbEmail.Location = new Point(112, 170);
			m_tbEmail.Size = new Size(300, 20);
			m_tbEmail.Text = user;
			m_cbLogOptions.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cbLogOptions.Location = new Point(12, 200);
			m_cbLogOptions.Size = new Size(400, 21);
			m_cbLogOptions.Items.AddRange(Enum.GetNames(typeof(SupportLogging)));
			m_cbLogOptions.SelectedIndex = (int)logOptions;
			m_btnSend.Location = new Point(256, 232);
			m_btnSend.Size = new Size(75, 23);
			m_btnSend.Text = "Send";
			m_btnSend.DialogResult = DialogResult.Yes;
			m_btnDontSend.Location = new Point(337, 232);
			m_btnDontSend.Size = new Size(75, 23);
			m_btnDontSend.Text = "Don't Send";
			m_btnDontSend.DialogResult = DialogResult.No;

			ClientSize = new Size(424, 267);
			Controls.AddRange(new Control[] { m_tbError, m_lblEmail, m_tbEmail, m_cbLogOptions, m_btnSend, m_btnDontSend });
			AcceptButton = m_btnSend;
			CancelButton = m_btnDontSend;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Report Error";
			ResumeLayout(false);
		}

		public string ReplyEmail
		{
			get { return m_tbEmail.Text; }
		}

		public SupportLogging LogOptions
		{
			get { return (SupportLogging)m_cbLogOptions.SelectedIndex; }
		}
	}
}
