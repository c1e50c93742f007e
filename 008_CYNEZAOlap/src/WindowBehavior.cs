/*
 * Holds read-only settings for showing a window: whether it is modal, its owner form and whether
 * it is brought to front. The parameterless constructor gives modal true, no owner and
 * bring-to-front false, while the other constructor sets all three at once.
 */
using System.Windows.Forms;

namespace CYNEZA.Olap
{
    /// <summary>
    /// Summary description for WindowBehavior.
    /// </summary>
    public class WindowBehavior
    {
        private Form m_owner;
        private bool m_bringToFront;
        private bool m_modal = true;

        public WindowBehavior()
        {
        }

        /// <summary>
        /// No property has a setter, so these values stay as constructed.
        /// </summary>
        public WindowBehavior(bool modal, Form owner, bool bringToFront)
        {
            m_modal = modal;
            m_owner = owner;
            m_bringToFront = bringToFront;
        }

        public bool Modal
        {
            get
            {
                return m_modal;
            }
        }

        public Form Owner
        {
            get
            {
                return m_owner;
            }
        }

        public bool BringToFront
        {
            get
            {
                return m_bringToFront;
            }
        }
    }
    
}
