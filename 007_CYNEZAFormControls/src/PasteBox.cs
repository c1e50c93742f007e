using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace CYNEZA.FormControls
{
    public class PasteBox : TextBoxX
    {
        public PasteBox()
        {

        }

        /// <summary>
        /// Ctrl+C, Ctrl+V and Ctrl+X are handled here so they reach the box before form shortcuts;
        /// the base call still runs after copy and cut.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Control | Keys.C:
                    this.Copy();
                    break;
                case Keys.Control | Keys.V:
                    this.Paste();
                    return true;
                case Keys.Control | Keys.X:
                    this.Cut();
                    break;
                case Keys.Control | Keys.W:
                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

    }
}
