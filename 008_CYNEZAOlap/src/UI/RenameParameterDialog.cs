/*
 * Dialog for editing a parameter name without its leading '@', which is shown as a fixed label
 * beside the text box. The constructor strips every leading '@' from the given name and
 * ParameterName adds exactly one back, so "@@x" comes back as "@x". A key filter on the text box
 * limits what can be typed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
    public class RenameParameterDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        public RenameParameterDialog(string parameterName)
            : base()
        {

            InitializeComponent();
            SetUICulture();
            m_tbParameterName.Text = parameterName.TrimStart('@');
        }

        private void SetUICulture()
        {
            m_btnClose.Text = NLS.GetString(178);
            this.Text = NLS.GetString(226);
        }

        private void m_btnClose_Click(object sender, EventArgs e)
        {
            // With the control box hidden, this button is the only close control on the dialog,
            // and as the accept button it also fires on Enter.
            this.Close();
        }


        /// <summary>
        /// Reads the text box each time it is queried, so an empty box yields just "@".
        /// </summary>
        public string ParameterName
        {
            get
            {
                return "@" + m_tbParameterName.Text;
            }
        }

        /// <summary>
        /// Underscore is typed as Shift plus the minus key, so the first branch is what lets it,
        /// and a plain '-', through; any other key passes only if its key code read as a character
        /// is in allowedChars, and for letter keys that code is the uppercase letter.
        /// </summary>
        private void m_tbParameterName_KeyDown(object sender, KeyEventArgs e)
        {
            // Editing and navigation keys, and the minus key, always pass.
            if (e.KeyCode == Keys.ShiftKey ||
                e.KeyCode == Keys.Return ||
                e.KeyCode == Keys.Delete ||
                e.KeyCode == Keys.Back ||
                e.KeyCode == Keys.Right ||
                e.KeyCode == Keys.Left ||
                e.KeyValue == (int)Keys.OemMinus)
            {
                e.SuppressKeyPress = false;
                return;
            }
            String allowedChars = "_0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            if (!allowedChars.Contains(((char)e.KeyValue).ToString()))
                e.SuppressKeyPress = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_tbParameterName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.m_btnClose = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "@";
            // 
            // m_tbParameterName
            // 
            // 
            // 
            // 
            this.m_tbParameterName.Border.Class = "TextBoxBorder";
            this.m_tbParameterName.Location = new System.Drawing.Point(33, 8);
            this.m_tbParameterName.Name = "m_tbParameterName";
            this.m_tbParameterName.Size = new System.Drawing.Size(257, 20);
            this.m_tbParameterName.TabIndex = 1;
            this.m_tbParameterName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_tbParameterName_KeyDown);
            // 
            // m_btnClose
            // 
            this.m_btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnClose.Location = new System.Drawing.Point(215, 34);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 23);
            this.m_btnClose.TabIndex = 2;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // RenameParameterDialog
            // 
            this.AcceptButton = this.m_btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(302, 63);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_tbParameterName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RenameParameterDialog";
            this.Text = "Rename Parameter";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.Controls.TextBoxX m_tbParameterName;
        private DevComponents.DotNetBar.ButtonX m_btnClose;
    }
}
