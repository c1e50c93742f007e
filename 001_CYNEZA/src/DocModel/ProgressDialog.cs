using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Modal progress box shown by ProgressManager while a long task runs on another thread:
	/// a message line and a Cancel button. Message and Close may be called from the worker
	/// thread; they are passed to the dialog's own thread once its window exists.
	/// </summary>
	public class ProgressDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblMessage;
		private System.Windows.Forms.Button m_btnCancel;

		public ProgressDialog()
		{
			InitializeComponent();
		}

		public string Message
		{
			set
			{
				if(IsHandleCreated && InvokeRequired)
				{
					BeginInvoke(new MethodInvoker(delegate { m_lblMessage.Text = value; }));
				}
				else
				{
					m_lblMessage.Text = value;
				}
			}
		}

		public new void Close()
		{
			if(IsHandleCreated && InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(base.Close));
			}
			else
			{
				base.Close();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lblMessage
			// 
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(296, 40);
			this.m_lblMessage.TabIndex = 0;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(233, 60);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 1;
			this.m_btnCancel.Text = "Cancel";
			// 
			// ProgressDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 92);
			this.ControlBox = false;
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ProgressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Progress";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
