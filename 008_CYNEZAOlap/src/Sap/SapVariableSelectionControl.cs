using System.Windows.Forms;
using CYNEZA.Sap.MDX;
using DevComponents.DotNetBar;
using CYNEZA.Olap;
using CYNEZA.Olap.ConnectorDataModel;

namespace CYNEZA.Olap.Sap {
    /// <summary>
    /// Adds no child controls or handlers of its own; it shows as an empty panel.
    /// </summary>
    public class SapVariableSelectionControl : UserControl {
        public SapVariableSelectionControl() {
            
        }


    }
}
