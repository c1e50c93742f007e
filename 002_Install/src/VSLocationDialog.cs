using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Install
{
    /// <summary>
    /// Summary description for VSLocationDialog.
    /// </summary>
    public partial class VSLocationDialog : Form
    {
		public VSLocationDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Continue starts enabled only if the default path already exists.
            if (Directory.Exists(m_tbPath.Text))
            {
                this.m_btnContinue.Enabled = true;
            }
            else this.m_btnContinue.Enabled = false;
        }

         /// <summary>
         /// Returns the text as typed, which may lack a trailing backslash; the caller adds one.
         /// </summary>
         public string Path
        {
            get
            {
                return m_tbPath.Text;
            }
        }

        private void m_tbPath_TextChanged(object sender, EventArgs e)
        {
            // Re-checked on every edit so Continue tracks the current text.
            if (Directory.Exists(m_tbPath.Text))
            {
                this.m_btnContinue.Enabled = true;
            }
            else this.m_btnContinue.Enabled = false;
        }

        private void m_btnContinue_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // The result is set here from the chosen button and the path,
            // so the caller gets OK only when Continue was chosen and the text names an existing directory.
            if (DialogResult == DialogResult.OK && Directory.Exists(m_tbPath.Text))
            {
                DialogResult = DialogResult.OK;
            }
            else DialogResult = DialogResult.Cancel;
        }
    }
}
