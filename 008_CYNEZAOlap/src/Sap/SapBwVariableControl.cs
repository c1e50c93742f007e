/*
 * Declares a Windows Forms user control that adds no members to UserControl.
 */
namespace CYNEZA.Olap.Sap
{
    using System.Windows.Forms;

    public class SapBwVariableControl : UserControl
    {

    }
}
