/*
 * A task-pane panel hosts an AxisLayoutControl for one SelectionAxis, with buttons to add a tuple
 * or delete the selected tuple. Assigning SelectionAxis creates the layout control the first time
 * and rebinds it afterwards. Clear and both button handlers reach the axis through that layout
 * control.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
    internal partial class AxisTaskPane : UserControl 
    {
        // Methods
        internal AxisTaskPane()
        {
            InitializeComponent();
            BackColor = Office2007Global.TaskPanelBackgroundColor;
            // The button captions come from the NLS string table by numeric id.
            SetUICulture();
        }
    
        private void SetUICulture()
        {
            m_optionsButton.Text = NLS.GetString(31);
            m_addTuple.Text = NLS.GetString(61); // New subquery
            m_deleteTuple.Text = NLS.GetString(62); // Delete subquery
        }

        // Methods
        internal void Clear()
        {
            if (m_layoutControl != null)
            {
                m_layoutControl.Clear();
            }
            return;
        }

        private void m_addTuple_Click(object sender, EventArgs e)
        {
            // Goes through the layout control's axis, so SelectionAxis must have been assigned
            // first.
            m_layoutControl.SelectionAxis.AddTuple();
            return;
        }

        private void m_deleteTuple_Click(object sender, EventArgs e)
        {
            // Removes whichever tuple is currently selected on the layout control's axis.
            m_layoutControl.SelectionAxis.DeleteTuple(this.m_layoutControl.SelectionAxis.SelectedTuple);
            return;
        }

        // Properties
        internal SelectionAxis SelectionAxis
        {
            get
            {
                return m_axis;
            }

            set
            {
                m_axis = value;
                // The first assignment builds the layout control and docks it to fill the middle
                // panel; later ones clear it and hand it the new axis.
                if (m_layoutControl == null)
                {
                    m_layoutControl = new AxisLayoutControl(value);
                    m_panelMiddle.Controls.Add(m_layoutControl);
                    m_layoutControl.Dock = DockStyle.Fill;
                }
                else
                {
                    m_layoutControl.Clear();
                    m_layoutControl.SelectionAxis = value;
                }
            }
        }
    }
}
