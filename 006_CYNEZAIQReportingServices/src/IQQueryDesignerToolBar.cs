/*
 * Hosts one Investigator... button that asks the designer it was given to show its investigator.
 */
using System;
using System.Windows.Forms;

namespace CYNEZA.IQ.ReportingServices
{
    public partial class IQQueryDesignerToolBar : UserControl
    {
        public IQQueryDesignerToolBar(IQQueryDesigner designer)
        {
            InitializeComponent();
            m_designer = designer;
        }

        private void m_investigator_Click(object sender, EventArgs e)
        {
            m_designer.ShowInvestigator();
        }
    }
}
