/*
 * A modal dialog that asks for an optional password twice and, on OK, passes the first entry to
 * FormAttributes.Protect. The constructor stores the attributes and disables the confirmation box.
 * The two TextChanged handlers then keep that box enabled only while the first box has text, and
 * keep OK enabled only when both boxes match or the first is empty. The OK handler checks the
 * match again before calling Protect, and Cancel closes without touching the attributes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.Modelling.FormDesign
{
	internal class LockFormDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label2;
		private DevComponents.DotNetBar.Controls.TextBoxX m_tbPassword2;
		private System.Windows.Forms.Label label1;
		private DevComponents.DotNetBar.Controls.TextBoxX m_tbPassword1;
		private DevComponents.DotNetBar.ButtonX m_btnOK;
		private DevComponents.DotNetBar.ButtonX m_btnCancel;
		private FormAttributes m_attributes;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.m_tbPassword2 = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.label1 = new System.Windows.Forms.Label();
			this.m_tbPassword1 = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.m_btnOK = new DevComponents.DotNetBar.ButtonX();
			this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// label2
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(99, 13);
			this.label2.TabIndex = 12;
			this.label2.Text = "Re-enter password:";
			// m_tbPassword2
			this.m_tbPassword2.Border.Class = "TextBoxBorder";
			this.m_tbPassword2.Location = new System.Drawing.Point(167, 36);
			this.m_tbPassword2.Name = "m_tbPassword2";
			this.m_tbPassword2.PasswordChar = '*';
			this.m_tbPassword2.Size = new System.Drawing.Size(190, 20);
			this.m_tbPassword2.TabIndex = 11;
			this.m_tbPassword2.TextChanged += new System.EventHandler(this.m_tbPassword2_TextChanged);
			// label1
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(152, 13);
			this.label1.TabIndex = 10;
			this.label1.Text = "Enter new password (optional):";
			// m_tbPassword1
			this.m_tbPassword1.Border.Class = "TextBoxBorder";
			this.m_tbPassword1.Location = new System.Drawing.Point(167, 12);
			this.m_tbPassword1.Name = "m_tbPassword1";
			this.m_tbPassword1.PasswordChar = '*';
			this.m_tbPassword1.Size = new System.Drawing.Size(190, 20);
			this.m_tbPassword1.TabIndex = 9;
			this.m_tbPassword1.TextChanged += new System.EventHandler(this.m_tbPassword1_TextChanged);
			// m_btnOK
			this.m_btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnOK.Location = new System.Drawing.Point(201, 70);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 13;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// m_btnCancel
			this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(282, 70);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 14;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// LockFormDialog
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(365, 105);
			this.ControlBox = false;
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_tbPassword2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_tbPassword1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LockFormDialog";
			this.ShowInTaskbar = false;
			this.Text = "Lock Form";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		internal LockFormDialog( FormAttributes attributes )
		{
			InitializeComponent();
			SetUICulture();

			m_attributes = attributes;

			// The first box is empty at this point, so confirmation stays disabled until
			// m_tbPassword1_TextChanged sees text.
			this.m_tbPassword2.Enabled = false;
		}

		private void SetUICulture()
		{
			this.label2.Text = NLS.GetString( 444 ) + ":";
			this.label1.Text = NLS.GetString( 445 ) + ":";
			this.m_btnOK.Text = NLS.GetString( 120 );
			this.m_btnCancel.Text = NLS.GetString( 116 );
			this.Text = NLS.GetString( 446 );
		}

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			// For example "abc" against "ab" shows the error and leaves the dialog open. An empty
			// first box skips the check, so Protect is called with an empty string whatever the
			// second box holds.
			if ( this.m_tbPassword1.Text.Length > 0 && this.m_tbPassword1.Text != this.m_tbPassword2.Text )
			{
				MessageBox.Show( "The passwords entered do not match", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			m_attributes.Protect( this.m_tbPassword1.Text );
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void m_tbPassword1_TextChanged(object sender, System.EventArgs e)
		{
			if ( this.m_tbPassword1.Text.Length > 0 )
			{
				this.m_tbPassword2.Enabled = true;
				if ( this.m_tbPassword1.Text == this.m_tbPassword2.Text )
					this.m_btnOK.Enabled = true;
				else
					this.m_btnOK.Enabled = false;
			}
			else
			{
				this.m_tbPassword2.Enabled = false;
				// An empty first password counts as valid. OK is enabled even if the now disabled
				// second box still holds old text.
				this.m_btnOK.Enabled = true;
			}
		}

		private void m_tbPassword2_TextChanged(object sender, System.EventArgs e)
		{
			// This runs the same equality test as the first handler, so either box can turn OK on
			// or off.
			if ( this.m_tbPassword1.Text == this.m_tbPassword2.Text )
				this.m_btnOK.Enabled = true;
			else
				this.m_btnOK.Enabled = false;
		}
	}
}
