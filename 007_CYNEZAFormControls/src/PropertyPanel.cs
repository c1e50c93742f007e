/*
 * A ViewPanel whose body is a PropertyGrid. The grid is brought to the front so it is docked last
 * and fills the space left below the banner bar.
 */
using System.Windows.Forms;

namespace CYNEZA.FormControls
{
    public class PropertyPanel : ViewPanel
    {
        private PropertyGrid m_grid;

        public PropertyPanel()
        {
            m_grid = new PropertyGrid();
            m_grid.Dock = DockStyle.Fill;
			Controls.Add(m_grid);
			m_grid.BringToFront();
		}

        public PropertyGrid PropertyGrid
        {
            get { return m_grid; }
        }

    }
}
