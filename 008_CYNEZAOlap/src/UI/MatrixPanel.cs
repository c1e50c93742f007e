/*
 * A panel that intercepts horizontal and vertical scroll messages. When the low word of WParam is
 * 5, it rewrites that word to 4 and keeps the high word, then passes the message on for normal
 * handling.
 */
using System;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
    internal class MatrixPanel : System.Windows.Forms.Panel
    {
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL)
            {
                if (((int)m.WParam & 0xFFFF) == 5)
                {
                    m.WParam = (IntPtr)(((int)m.WParam & ~(0xffff)) | 4);
                }
            }
            base.WndProc(ref m);
        }
    }
}
