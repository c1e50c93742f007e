/*
 * Declares a Windows Forms form that adds no members to Form.
 */
namespace CYNEZA.Olap.Sap
{
    using System.Windows.Forms;

    public class SapBwVariablesDialog : Form
    {

    }
}
