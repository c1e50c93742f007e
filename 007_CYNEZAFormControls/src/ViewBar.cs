/*
 * A thin title strip docked at the top of its parent that draws a text banner with a small
 * cross-shaped close button at its right end. It raises Exit when a mouse press is released over
 * that button. OnMouseMove tracks whether the pointer is inside the button square and repaints
 * only when that changes. OnMouseDown and OnMouseUp track the press so the button's bevel can be
 * drawn raised or sunken. The button square is measured from the right edge using Height, so its
 * size follows the bar's height.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Resources;

namespace CYNEZA.FormControls
{
    public class ViewBar : Control
    {
        private string m_text = "Title";
        private bool m_bSelected;
        private bool m_bMouseDown;
        private Control m_parent;

        public event EventHandler Exit;

        public ViewBar(Control parent)
        {
            m_parent = parent;
            Width = 50;
            Height = 15;
            // Docking to the top stretches the bar across its parent, so the Width of 50 only
            // holds until layout runs.
            Dock = DockStyle.Top;
        }

        public string BannerText
        {
            get { return m_text; }
            // Setting the text does not repaint; the new text shows on the next paint.
            set { m_text = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Pen borderPen = new Pen(Color.Black);	// new pen
            Pen edgePen = new Pen(Color.FromName("ControlDark"));	// new pen
            // A one-pixel frame in the ControlDark colour, with the four corner pixels left out.
            e.Graphics.DrawLine(edgePen, ClientRectangle.X + 1, ClientRectangle.Y, ClientRectangle.X + ClientRectangle.Width - 2, ClientRectangle.Y);
            e.Graphics.DrawLine(edgePen, ClientRectangle.X, ClientRectangle.Y + 1, ClientRectangle.X, ClientRectangle.Y + ClientRectangle.Height - 2);
            e.Graphics.DrawLine(edgePen, ClientRectangle.X + ClientRectangle.Width - 1, ClientRectangle.Y + 1, ClientRectangle.X + ClientRectangle.Width - 1, ClientRectangle.Y + ClientRectangle.Height - 2);
            e.Graphics.DrawLine(edgePen, ClientRectangle.X + 1, ClientRectangle.Y + ClientRectangle.Height - 1, ClientRectangle.X + ClientRectangle.Width - 2, ClientRectangle.Y + ClientRectangle.Height - 1);

            // Two pairs of parallel diagonals one pixel apart draw a two-pixel-thick cross; with
            // the default 15-pixel height, the first line runs from (Width-12, 10) to (Width-6,
            // 4).
            e.Graphics.DrawLine(borderPen, (ClientRectangle.X + Width) - Height + 3, ClientRectangle.Y + Height - 5, ClientRectangle.X + Width - 6, ClientRectangle.Y + 4);
            e.Graphics.DrawLine(borderPen, (ClientRectangle.X + Width) - Height + 4, ClientRectangle.Y + Height - 5, ClientRectangle.X + Width - 5, ClientRectangle.Y + 4);
            e.Graphics.DrawLine(borderPen, (ClientRectangle.X + Width) - Height + 3, ClientRectangle.Y + 4, ClientRectangle.X + Width - 6, ClientRectangle.Y + Height - 5);
            e.Graphics.DrawLine(borderPen, (ClientRectangle.X + Width) - Height + 4, ClientRectangle.Y + 4, ClientRectangle.X + Width - 5, ClientRectangle.Y + Height - 5);

            Brush fontBrush = new SolidBrush(Color.Black);	// new brush
            e.Graphics.DrawString(m_text, new Font("Arial", 8.5f), fontBrush, ClientRectangle.X + 4, ClientRectangle.Y + 1);
            fontBrush.Dispose();

            Pen buttonLightPen, buttonDarkPen;
            // Pressing swaps the light and dark pens so the bevel reads as sunken; otherwise it
            // reads as raised.
            if (m_bMouseDown)
            {
                buttonLightPen = new Pen(Color.FromName("ControlLightLight"));	// new pen
                buttonDarkPen = new Pen(Color.FromName("ControlDarkDark"));	// new pen
            }
            else
            {
                buttonLightPen = new Pen(Color.FromName("ControlDarkDark"));	// new pen
                buttonDarkPen = new Pen(Color.FromName("ControlLightLight"));	// new pen
            }

            // The bevel is drawn only while the pointer is over the button, so the button looks
            // flat otherwise.
            if (m_bSelected)
            {
                // The bevel spans x from Width-Height+1 to Width-3 and y from 2 to Height-3, the
                // same bounds that OnMouseMove tests.
                e.Graphics.DrawLine(buttonLightPen, ClientRectangle.X + Width - 3, ClientRectangle.Y + 2, ClientRectangle.X + Width - 3, ClientRectangle.Y + Height - 3);
                e.Graphics.DrawLine(buttonLightPen, ClientRectangle.X + Width - Height + 1, ClientRectangle.Y + Height - 3, ClientRectangle.X + Width - 3, ClientRectangle.Y + Height - 3);
                e.Graphics.DrawLine(buttonDarkPen, ClientRectangle.X + Width - Height + 1, ClientRectangle.Y + 2, ClientRectangle.X + Width - Height + 1, ClientRectangle.Y + Height - 4);
                e.Graphics.DrawLine(buttonDarkPen, ClientRectangle.X + Width - Height + 1, ClientRectangle.Y + 2, ClientRectangle.X + Width - 3, ClientRectangle.Y + 2);
            }


            borderPen.Dispose();
            edgePen.Dispose();
            buttonLightPen.Dispose();
            buttonDarkPen.Dispose();

            borderPen = null;
            edgePen = null;
            buttonLightPen = null;
            buttonDarkPen = null;

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            int x = e.X;
            int y = e.Y;

            // The previous state is kept so the bar repaints only when the pointer crosses the
            // button edge; on a 100x15 bar, x from 86 to 97 with y from 2 to 12 counts as over the
            // button.
            bool bSelected = m_bSelected;
            if (x >= (ClientRectangle.X + Width) - Height + 1 && x <= ClientRectangle.X + Width - 3)
            {
                if (y >= ClientRectangle.Y + 2 && y <= ClientRectangle.Y + Height - 3)
                {
                    m_bSelected = true;
                }
                else
                {
                    m_bSelected = false;
                }
            }
            else
            {
                m_bSelected = false;
            }
            if (m_bSelected != bSelected)
            {
                Refresh();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Any press on the bar sets the pressed state, not only a press on the button; it only
            // shows while the button is hovered.
            m_bMouseDown = true;
            Refresh();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_bMouseDown = false;
            Refresh();
            // Exit fires only if the pointer is still over the button at release, so moving off
            // the button before letting go cancels it.
            if (m_bSelected)
            {
                // RaiseExit invokes Exit without a null check of its own, so this subscriber check
                // has to stay in front of the call.
                if (Exit != null)
                {
                    RaiseExit(EventArgs.Empty);
                }
            }
        }

        protected virtual void RaiseExit(EventArgs e)
        {
            Exit(this, e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Resizing repaints at once because the button's position depends on Width and Height.
            // base.OnResize is not called, so Resize handlers are not raised.
            Refresh();
        }



    }
}
