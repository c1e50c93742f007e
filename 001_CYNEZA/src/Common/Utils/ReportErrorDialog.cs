/*
 * A Windows Forms prompt: the caller passes the error text, a starting reply address and the
 * current logging choice, shows the form, and reads DialogResult, ReplyEmail and LogOptions once
 * it closes. The error box is read-only, but the address can be edited before sending. Enter
 * presses Send and Escape presses Don't Send, so both keys run the same click handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Common.Utils
{
	/// <summary>
	/// Asks whether an error report goes to support. Shows the error text and a reply address;
	/// Send returns Yes, Don't Send returns No. With "Do not ask again" checked the answer is
	/// kept in LogOptions: SendSilent after Send, None after Don't Send.
	/// </summary>
	public class ReportErrorDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblInfo;
		private System.Windows.Forms.TextBox m_txtError;
		private System.Windows.Forms.Label m_lblEmail;
		private System.Windows.Forms.TextBox m_txtEmail;
		private System.Windows.Forms.CheckBox m_cbDontAsk;
		private System.Windows.Forms.Button m_btnSend;
		private System.Windows.Forms.Button m_btnDontSend;
		private SupportLogging m_logOptions;

		public ReportErrorDialog(string errorText, string user, SupportLogging logOptions)
		{
			InitializeComponent();
			m_txtError.Text = errorText;
			m_txtEmail.Text = user;
			m_logOptions = logOptions;
		}

		public string ReplyEmail
		{
			get { return m_txtEmail.Text; }
		}

		public SupportLogging LogOptions
		{
			get { return m_logOptions; }
		}

		private void m_btnSend_Click(object sender, System.EventArgs e)
		{
			// Unless the box is ticked, LogOptions keeps the value the constructor was given, so
			// the caller can tell a one-off answer from a lasting one.
			if(m_cbDontAsk.Checked) m_logOptions = SupportLogging.SendSilent;
			// DialogResult is set before Close so the caller sees Yes once the form is gone.
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}

		private void m_btnDontSend_Click(object sender, System.EventArgs e)
		{
			// As with Send, an unticked box leaves LogOptions as passed in.
			if(m_cbDontAsk.Checked) m_logOptions = SupportLogging.None;
			this.DialogResult = DialogResult.No;
			this.Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblInfo = new System.Windows.Forms.Label();
			this.m_txtError = new System.Windows.Forms.TextBox();
			this.m_lblEmail = new System.Windows.Forms.Label();
			this.m_txtEmail = new System.Windows.Forms.TextBox();
			this.m_cbDontAsk = new System.Windows.Forms.CheckBox();
			this.m_btnSend = new System.Windows.Forms.Button();
			this.m_btnDontSend = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lblInfo
			// 
			this.m_lblInfo.Location = new System.Drawing.Point(12, 9);
			this.m_lblInfo.Name = "m_lblInfo";
			this.m_lblInfo.Size = new System.Drawing.Size(380, 30);
			this.m_lblInfo.TabIndex = 0;
			this.m_lblInfo.Text = "An error has occurred. Send this error report to support?";
			// 
			// m_txtError
			// 
			this.m_txtError.Location = new System.Drawing.Point(12, 42);
			this.m_txtError.Multiline = true;
			this.m_txtError.Name = "m_txtError";
			this.m_txtError.ReadOnly = true;
			this.m_txtError.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.m_txtError.Size = new System.Drawing.Size(380, 120);
			this.m_txtError.TabIndex = 1;
			// 
			// m_lblEmail
			// 
			this.m_lblEmail.Location = new System.Drawing.Point(12, 172);
			this.m_lblEmail.Name = "m_lblEmail";
			this.m_lblEmail.Size = new System.Drawing.Size(110, 20);
			this.m_lblEmail.TabIndex = 2;
			this.m_lblEmail.Text = "Reply e-mail:";
			// 
			// m_txtEmail
			// 
			this.m_txtEmail.Location = new System.Drawing.Point(128, 169);
			this.m_txtEmail.Name = "m_txtEmail";
			this.m_txtEmail.Size = new System.Drawing.Size(264, 20);
			this.m_txtEmail.TabIndex = 3;
			// 
			// m_cbDontAsk
			// 
			this.m_cbDontAsk.Location = new System.Drawing.Point(12, 198);
			this.m_cbDontAsk.Name = "m_cbDontAsk";
			this.m_cbDontAsk.Size = new System.Drawing.Size(200, 24);
			this.m_cbDontAsk.TabIndex = 4;
			this.m_cbDontAsk.Text = "Do not ask again";
			// 
			// m_btnSend
			// 
			this.m_btnSend.Location = new System.Drawing.Point(236, 230);
			this.m_btnSend.Name = "m_btnSend";
			this.m_btnSend.Size = new System.Drawing.Size(75, 23);
			this.m_btnSend.TabIndex = 5;
			this.m_btnSend.Text = "Send";
			this.m_btnSend.Click += new System.EventHandler(this.m_btnSend_Click);
			// 
			// m_btnDontSend
			// 
			this.m_btnDontSend.Location = new System.Drawing.Point(317, 230);
			this.m_btnDontSend.Name = "m_btnDontSend";
			this.m_btnDontSend.Size = new System.Drawing.Size(75, 23);
			this.m_btnDontSend.TabIndex = 6;
			this.m_btnDontSend.Text = "Don't Send";
			this.m_btnDontSend.Click += new System.EventHandler(this.m_btnDontSend_Click);
			// 
			// ReportErrorDialog
			// 
			this.AcceptButton = this.m_btnSend;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnDontSend;
			this.ClientSize = new System.Drawing.Size(404, 262);
			this.ControlBox = false;
			this.Controls.Add(this.m_btnDontSend);
			this.Controls.Add(this.m_btnSend);
			this.Controls.Add(this.m_cbDontAsk);
			this.Controls.Add(this.m_txtEmail);
			this.Controls.Add(this.m_lblEmail);
			this.Controls.Add(this.m_txtError);
			this.Controls.Add(this.m_lblInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ReportErrorDialog";
			this.Text = "Report Error";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
