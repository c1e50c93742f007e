// Stand-in for DevComponents DotNetBar (commercial, not served): TextBoxX is a Windows Forms TextBox.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
        private ElementStyle m_border = new ElementStyle();

        public ElementStyle Border
        {
            get { return m_border; }
        }

        /// <summary>The hint shown while the box is empty (kept; the hint is not drawn).</summary>
        public string WatermarkText { get; set; }
        public Color WatermarkColor { get; set; }
    }
}
