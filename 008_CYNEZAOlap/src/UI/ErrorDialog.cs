/*
 * A fixed-size dialog that lists document load problems in a read-only, scrolling text box. Right
 * after the designer setup, its button, heading and title captions are replaced with localized
 * strings, and Message normalizes line breaks as it is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	public class ErrorDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox m_tbMessage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ErrorDialog()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates the controls and sets the English
			// captions that are overwritten here.
			SetUICulture();
		}

		private void SetUICulture()
		{
			// Sets the UI culture from embedded resources
			m_btnOk.Text = CYNEZA.Olap.Tools.NLS.GetString(120); //OK
			label1.Text = CYNEZA.Olap.Tools.NLS.GetString(208); //The following problems occured...
			this.Text = CYNEZA.Olap.Tools.NLS.GetString(209); //Load Messages
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_tbMessage = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			this.m_btnOk.Location = new System.Drawing.Point(432, 256);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(96, 24);
			this.m_btnOk.TabIndex = 0;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_tbMessage
			// 
			this.m_tbMessage.Location = new System.Drawing.Point(8, 48);
			this.m_tbMessage.Multiline = true;
			this.m_tbMessage.Name = "m_tbMessage";
			this.m_tbMessage.ReadOnly = true;
			this.m_tbMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_tbMessage.Size = new System.Drawing.Size(520, 200);
			this.m_tbMessage.TabIndex = 1;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(536, 40);
			this.panel1.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(520, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "The following problems occurred whilst attempting to load the document. The most" +
				" likely cause is a change in the underlying structure of the cube.";
			// 
			// ErrorDialog
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(536, 285);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_tbMessage);
			this.Controls.Add(this.m_btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ErrorDialog";
			this.ShowInTaskbar = false;
			this.Text = "Load Messages";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public string Message
		{
			get
			{
				return m_tbMessage.Text;
			}
			set
			{
				// A multiline TextBox breaks only on "\r\n", so "a\nb" is shown on two lines. An
				// existing "\r\n" becomes "\r\r\n", and a null value throws.
				m_tbMessage.Text = value.Replace("\n", "\r\n");
			}
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// Closes without setting DialogResult; AcceptButton makes Enter trigger this too.
			Close ();
		}
	}
}
