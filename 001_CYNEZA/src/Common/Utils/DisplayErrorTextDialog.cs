/*
 * Shows an exception's full text in a read-only, vertically scrolling text box that fills the
 * window, and titles the window with the exception's type name without its namespace.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.Common.Utils
{
	/// <summary>
	/// Displays the known error.
	/// </summary>
	public class DisplayErrorTextDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.Controls.TextBoxX m_message;

		public DisplayErrorTextDialog(Exception exp)
		{
			InitializeComponent();

			// The title keeps only the text after the last dot, so "System.IO.IOException" becomes
			// "IOException". A name without a dot is used whole. The exception must not be null.
			if(exp.GetType().ToString().Contains("."))
			{
				this.Text = exp.GetType().ToString().Substring(exp.GetType().ToString().LastIndexOf(".")+1);
			}
			else
			{
				this.Text = exp.GetType().ToString();
			}

			// Exception.ToString gives the type, the message, any inner exceptions and the stack
			// trace.
			m_message.Text = exp.ToString();
		}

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
            this.m_message = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // m_message
            // 
            this.m_message.Border.Class = "TextBoxBorder";
            this.m_message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_message.Location = new System.Drawing.Point(0, 0);
            this.m_message.Multiline = true;
            this.m_message.Name = "m_message";
            this.m_message.ReadOnly = true;
            this.m_message.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_message.Size = new System.Drawing.Size(456, 324);
            this.m_message.TabIndex = 0;
            // 
            // DisplayErrorTextDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(456, 324);
            this.Controls.Add(this.m_message);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DisplayErrorTextDialog";
            this.Text = "Display Error Text";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
