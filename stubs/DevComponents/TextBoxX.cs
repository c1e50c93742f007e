// Stand-in for DevComponents DotNetBar (commercial, not served): TextBoxX is a Windows Forms TextBox.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
    }
}
