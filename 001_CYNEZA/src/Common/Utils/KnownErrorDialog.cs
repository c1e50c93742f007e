/*
 * Modal dialog that shows a caller-supplied message for an exception and reports the user's choice
 * through DialogResult: Yes for Report, No for Continue. Show detail opens DisplayErrorTextDialog
 * over it and keeps this dialog open afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.Common.Utils
{
	/// <summary>
	/// Message box for know errors.
	/// </summary>
	public class KnownErrorDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.ButtonX m_btnContinue;
		private DevComponents.DotNetBar.ButtonX m_btnReport;
		private DevComponents.DotNetBar.LabelX m_lbl1;
		private DevComponents.DotNetBar.LabelX m_lbl2;
		private DevComponents.DotNetBar.ButtonX m_btnShow;
		private Exception m_exp;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_btnContinue = new DevComponents.DotNetBar.ButtonX();
			this.m_btnReport = new DevComponents.DotNetBar.ButtonX();
			this.m_lbl1 = new DevComponents.DotNetBar.LabelX();
			this.m_lbl2 = new DevComponents.DotNetBar.LabelX();
			this.m_btnShow = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// 
			// m_btnContinue
			// 
			this.m_btnContinue.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnContinue.Location = new System.Drawing.Point(317, 186);
			this.m_btnContinue.Name = "m_btnContinue";
			this.m_btnContinue.Size = new System.Drawing.Size(75, 23);
			this.m_btnContinue.TabIndex = 0;
			this.m_btnContinue.Text = "Continue";
			this.m_btnContinue.Click += new System.EventHandler(this.m_btnContinue_Click);
			// 
			// m_btnReport
			// 
			this.m_btnReport.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnReport.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnReport.Location = new System.Drawing.Point(236, 186);
			this.m_btnReport.Name = "m_btnReport";
			this.m_btnReport.Size = new System.Drawing.Size(75, 23);
			this.m_btnReport.TabIndex = 1;
			this.m_btnReport.Text = "Report";
			this.m_btnReport.Click += new System.EventHandler(this.m_btnReport_Click);
			// 
			// m_lbl1
			// 
			this.m_lbl1.Location = new System.Drawing.Point(12, 14);
			this.m_lbl1.Name = "m_lbl1";
			this.m_lbl1.Size = new System.Drawing.Size(379, 84);
			this.m_lbl1.TabIndex = 2;
			this.m_lbl1.Text = "Error message\r\n";
			this.m_lbl1.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_lbl1.WordWrap = true;
			// 
			// m_lbl2
			// 
			this.m_lbl2.Location = new System.Drawing.Point(11, 112);
			this.m_lbl2.Name = "m_lbl2";
			this.m_lbl2.Size = new System.Drawing.Size(379, 57);
			this.m_lbl2.TabIndex = 3;
			this.m_lbl2.Text = "You can review the detailed error message by clicking on <b>Show detail</b>. If y" +
				"ou believe that this error is a problem with the application please click <b>Rep" +
				"ort</b>.";
			this.m_lbl2.TextLineAlignment = System.Drawing.StringAlignment.Near;
			// 
			// m_btnShow
			// 
			this.m_btnShow.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnShow.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnShow.Location = new System.Drawing.Point(133, 186);
			this.m_btnShow.Name = "m_btnShow";
			this.m_btnShow.Size = new System.Drawing.Size(101, 23);
			this.m_btnShow.TabIndex = 4;
			this.m_btnShow.Text = "Show detail";
			this.m_btnShow.Click += new System.EventHandler(this.m_btnShow_Click);
			// 
			// KnownErrorDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(404, 218);
			this.ControlBox = false;
			this.Controls.Add(this.m_btnShow);
			this.Controls.Add(this.m_lbl2);
			this.Controls.Add(this.m_lbl1);
			this.Controls.Add(this.m_btnReport);
			this.Controls.Add(this.m_btnContinue);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "KnownErrorDialog";
			this.Text = "Known Error";
			this.ResumeLayout(false);

		}
		#endregion

		public KnownErrorDialog(Exception exp, String message)
		{
			InitializeComponent();			
            // This runs after InitializeComponent, so the localized strings replace the designer's
            // default texts. The message label is set afterwards and is not affected.
            SetUICulture();
			if(exp.GetType().ToString().Contains("."))
			{
				this.Text = exp.GetType().ToString().Substring(exp.GetType().ToString().LastIndexOf(".")+1);
			}
			else
			{
				this.Text = exp.GetType().ToString();
			}

			m_exp = exp;
			m_lbl1.Text = message;
		}

		private void SetUICulture()
		{
			this.m_lbl2.Text = CYNEZA.DocModel.NLS.GetString(117);
			this.m_btnContinue.Text = CYNEZA.DocModel.NLS.GetString(120);
			this.m_btnReport.Text = CYNEZA.DocModel.NLS.GetString(119);
			this.m_btnShow.Text = CYNEZA.DocModel.NLS.GetString(118);
		}

		/// <summary>
		/// Show detail sets Abort, and cancelling the close here keeps the dialog open so the user
		/// can still pick Report or Continue.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if(this.DialogResult == DialogResult.Abort)
			{
				e.Cancel = true;
			}
			base.OnFormClosing (e);
		}

		private void m_btnShow_Click(object sender, System.EventArgs e)
		{
			DisplayErrorTextDialog dlg = new DisplayErrorTextDialog(m_exp);
			dlg.ShowDialog();
			// Abort would otherwise close the modal form. OnFormClosing prevents that.
			this.DialogResult = DialogResult.Abort;
		}

		private void m_btnReport_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}

		private void m_btnContinue_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.No;
			this.Close();
		}
	}
}
