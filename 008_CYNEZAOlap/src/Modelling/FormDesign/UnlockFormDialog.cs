/*
 * Shows a modal password prompt for a form's FormAttributes. OK passes the typed text to Unprotect
 * and closes with DialogResult.OK only when that call returns true; otherwise it shows an error
 * and stays open. Cancel closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.Modelling.FormDesign
{
	internal class UnlockFormDialog : System.Windows.Forms.Form
	{
        #region Fields
        /// <summary>
        /// This object holds the form attributes.
        /// </summary>
        private FormAttributes m_attributes;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private DevComponents.DotNetBar.ButtonX m_btnCancel;
		private DevComponents.DotNetBar.ButtonX m_btnOK;
		private DevComponents.DotNetBar.Controls.TextBoxX m_tbPassword;
        #endregion

        #region Constructor
        internal UnlockFormDialog(FormAttributes attributes)
        {
            InitializeComponent();
            SetUICulture();
            // Kept for the OK handler, which calls Unprotect on it with the typed password.
            m_attributes = attributes;
        }
        #endregion

        #region Methods
        private void SetUICulture()
        {
            // display
            this.m_btnCancel.Text = NLS.GetString(116);
            this.m_btnOK.Text = NLS.GetString(120);
            this.label1.Text = NLS.GetString(170) + ":";//Password

            // form
            this.Text = NLS.GetString(447);            
        }

        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            // The Unprotect result alone decides whether the dialog closes as OK.
            bool bRes = m_attributes.Unprotect(this.m_tbPassword.Text);
            if (false == bRes)
            {
                MessageBox.Show("Invalid password!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here leaves the dialog open, so the user can edit the password and
                // press OK again.
                return;

            }

            // Setting DialogResult before Close makes the caller's ShowDialog return OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();        
        }

        private void m_tbPassword_TextChanged(object sender, System.EventArgs e)
        {
            // This runs only when the text changes, so OK starts enabled while the box is still
            // empty. It is disabled only after the box is cleared.
            if (m_tbPassword.Text.Length <  1)
            {
                m_btnOK.Enabled = false;
            }
            else
            {
                m_btnOK.Enabled = true;
 
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.m_btnOK = new DevComponents.DotNetBar.ButtonX();
            this.m_tbPassword = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(198, 50);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 16;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnOK.Location = new System.Drawing.Point(117, 50);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 15;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_tbPassword
            // 
            this.m_tbPassword.Border.Class = "TextBoxBorder";
            this.m_tbPassword.Location = new System.Drawing.Point(83, 12);
            this.m_tbPassword.Name = "m_tbPassword";
            this.m_tbPassword.PasswordChar = '*';
            this.m_tbPassword.Size = new System.Drawing.Size(190, 20);
            this.m_tbPassword.TabIndex = 17;
            this.m_tbPassword.TextChanged += new System.EventHandler(this.m_tbPassword_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Password:";
            // 
            // UnlockFormDialog
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(283, 82);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_tbPassword);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "UnlockFormDialog";
            this.ShowInTaskbar = false;
            this.Text = "Unlock Form";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
