/*
 * Declares a Windows Forms user control whose constructor sets up nothing, so it shows empty.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;
using CYNEZA.Olap;

namespace CYNEZA.Olap.Sap {
    public class SapVariableSelectionControl : UserControl {
        public SapVariableSelectionControl() {
            
        }


    }
}
