/*
 * A top-docked panel with a ViewBar banner strip. BannerText passes through to the bar, and
 * PanelLocation is stored here for callers.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Resources;

namespace CYNEZA.FormControls
{
    public class ViewPanel : Panel
    {

        private PanelLocation m_panelLocation;
        private ViewBar m_viewBar;

        public ViewPanel()
        {
            m_viewBar = new ViewBar(this);
            Controls.Add(m_viewBar);
            m_viewBar.BringToFront();
            // Top docking stacks several view panels one below another within their container.
            Dock = DockStyle.Top;
        }

        public string BannerText
        {
            get { return m_viewBar.BannerText; }
            set { m_viewBar.BannerText = value; }
        }

        public PanelLocation PanelLocation
        {
            get { return m_panelLocation; }
            set { m_panelLocation = value; }
        }

        public ViewBar ViewBar
        {
            get { return m_viewBar; }
        }


    }
}
