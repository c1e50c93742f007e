/*
 * A panel that shows itself when a control is added and hides itself when its last control is
 * removed, keeping an optional splitter's visibility in step. The first control added is docked to
 * fill the panel.
 */
using System.Windows.Forms;

namespace CYNEZA.FormControls
{
    public class ViewDockPanel : Panel
    {
        private Splitter m_splitter;
        public ViewDockPanel()
        {
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            if (!Visible)
                Show();

            if (Controls.Count == 1)
                e.Control.Dock = DockStyle.Fill;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (Controls.Count == 0)
                Hide();
        }

        public Splitter Splitter
        {
            set
            {
                m_splitter = value;
            }
        }

        /// <summary>
        /// These hide the base Show and Hide with new, so the splitter follows only when they are
        /// called through a ViewDockPanel reference, as OnControlAdded and OnControlRemoved do.
        /// </summary>
        public new void Show()
        {
            base.Show();
            if (m_splitter != null)
                m_splitter.Show();
        }

        public new void Hide()
        {
            base.Hide();
            if (m_splitter != null)
                m_splitter.Hide();
        }
    }
}
