/*
 * A combo box that draws its own box and drop arrow, and drops down a TreeComboTreeView instead of
 * a list. A click on the box reparents the tree to the top-level control, places it just below the
 * box and toggles it open or closed. A click inside the tree raises ClickTrack, which TreeCombo
 * handles by copying the selected node's text into its Text, hiding the tree unless the tree's
 * Expanding flag is set, and raising Change. With FastFind on, a strip at the left shows an icon,
 * and clicks in that strip leave the tree closed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

// FUNCTIONAL DESCRIPTION: Implements a tree based combo box control.
namespace CYNEZA.FormControls
{
    public class TreeCombo : System.Windows.Forms.Control
    {

        private Font m_textFont = new Font("Microsoft Sans Serif", 8.25f, GraphicsUnit.Point);

        private TreeComboTreeView m_treeControl = new TreeComboTreeView();
        private bool m_hasFocus;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Height in pixels of the dropped-down tree; its width always follows this control's
        /// width.
        /// </summary>
        private int m_treeHeight = 120;
        /// <summary>
        /// Last pointer position inside the control, written by OnMouseMove and read by OnClick to
        /// decide whether a click fell in the FastFind strip.
        /// </summary>
        private Point m_mouse = new Point(0, 0);
        private ToolTip m_tooltip = new ToolTip();
        /// <summary>
        /// Width in pixels of the arrow cell at the right edge.
        /// </summary>
        private int m_cWidth = 14;
        /// <summary>
        /// Width in pixels of the FastFind strip at the left edge.
        /// </summary>
        private int m_ffWidth = 20;


        /// <summary>
        /// Event raised when the value has changed.
        /// </summary>
        public event EventHandler Change;

        public TreeCombo()
        {
            InitializeComponent();
            m_treeControl.Hide();
            m_treeControl.BorderStyle = BorderStyle.FixedSingle;
            // The tree starts hidden; OnClick shows it and SynchToTree hides it again.
            m_treeControl.ClickTrack += new EventHandler(OnTreeClick);
        }

        ~TreeCombo()
        {
            if (m_textFont != null) { m_textFont.Dispose(); }
            if (m_treeControl != null) { m_treeControl.Dispose(); }
        }

        public TreeComboTreeView TreeView
        {
            get { return m_treeControl; }
            set
            {
                // Detaching from the old tree stops it raising Change here; -= with a new delegate
                // for the same method and target removes the earlier subscription.
                if (m_treeControl != null)
                {
                    m_treeControl.ClickTrack -= new EventHandler(OnTreeClick);
                }

                m_treeControl = value;

                // A replacement tree gets the same hidden state, border and click wiring that the
                // constructor gives the default one.
                if (m_treeControl != null)
                {
                    m_treeControl.Hide();
                    m_treeControl.BorderStyle = BorderStyle.FixedSingle;
                    m_treeControl.ClickTrack += new EventHandler(OnTreeClick);
                }
            }
        }

        /// <summary>
        /// Null until a node is selected in the tree.
        /// </summary>
        public TreeNode Value
        {
            get { return m_treeControl.SelectedNode; }
        }

        public bool FastFind
        {
            get { return m_fastFind; }
            set { m_fastFind = value; }
        }

        public int TreeHeight
        {
            get { return m_treeHeight; }
            set { m_treeHeight = value; }
        }

        protected override void OnClick(EventArgs e)
        {
            bool bShow = true;
            // With FastFind on, a click left of x 20 leaves the tree closed; the position comes
            // from the last OnMouseMove, not from the click itself.
            if (m_fastFind && m_mouse.X < m_ffWidth)
                bShow = false;

            if (bShow)
            {
                // Parenting the tree to the top-level control lets it draw outside this control's
                // bounds. The location maps this control's bottom-left corner to screen
                // coordinates and then into the top-level control, so a 20-pixel-high box gets the
                // tree directly beneath it.
                m_treeControl.Parent = TopLevelControl;
                m_treeControl.Location = TopLevelControl.PointToClient(PointToScreen(new Point(ClientRectangle.X, ClientRectangle.Y + ClientRectangle.Height)));
                m_treeControl.Size = new Size(ClientRectangle.Width, m_treeHeight);
                // Clicking while the tree is open closes it, so the box acts as a toggle.
                if (m_treeControl.Visible)
                {
                    m_treeControl.Hide();
                }
                else
                {
                    // We have to make sure to bring the control all the way to the front so
                    // that it will overlap other controls (such as a data grid) that occupy
                    // a similar portion of the form.
                    m_treeControl.BringToFront();
                    m_treeControl.Show();
                    // Focus moves to the tree so that its OnLostFocus can hide it when the user
                    // clicks elsewhere.
                    m_treeControl.Focus();
                }
            }

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Movement also sets the hover state, but only mouse enter and leave trigger a
            // repaint.
            m_hasFocus = true;
            m_mouse.X = e.X;
            m_mouse.Y = e.Y;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            m_hasFocus = true;
            this.Invalidate(true);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            m_hasFocus = false;
            this.Invalidate(true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Brush fb, bb, cb;
            Brush blackBrush = new SolidBrush(Color.Black);
            // Hover only changes the arrow cell's gradient; the border and background brushes are
            // the same in both states.
            if (m_hasFocus)
            {
                fb = new SolidBrush(Color.FromArgb(179, 199, 225));
                bb = new SolidBrush(Color.FromKnownColor(KnownColor.Window));
                cb = new LinearGradientBrush(ClientRectangle, Color.FromArgb(255, 249, 217), Color.FromArgb(255, 234, 194), LinearGradientMode.Vertical);
            }
            else
            {
                fb = new SolidBrush(Color.FromArgb(179, 199, 225));
                bb = new SolidBrush(Color.FromKnownColor(KnownColor.Window));
                cb = new LinearGradientBrush(ClientRectangle, Color.FromArgb(226, 239, 253), Color.FromArgb(209, 224, 244), LinearGradientMode.Vertical);
            }
            Pen DarkBluePen = new Pen(fb, 1.0f);

            // draw a border.
            Rectangle borderRec = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
            Rectangle textRec;
            if (m_fastFind)
            {
                // FastFind shifts the text area right by the strip width, draws the strip's
                // divider and paints the image list's first image inside it.
                textRec = new Rectangle(ClientRectangle.X + m_ffWidth, ClientRectangle.Y, ClientRectangle.Width - 1 - m_ffWidth, ClientRectangle.Height - 1);
                e.Graphics.DrawLine(DarkBluePen, borderRec.X + m_ffWidth, borderRec.Y, borderRec.X + m_ffWidth, borderRec.Y + borderRec.Height);
                e.Graphics.DrawImage(m_imageList.Images[0], (borderRec.X + 2), (borderRec.Y + 2));
            }
            else
            {
                textRec = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
            }
            e.Graphics.DrawRectangle(DarkBluePen, borderRec);
            // The divider between the text area and the arrow cell sits m_cWidth pixels in from
            // the right border.
            e.Graphics.DrawLine(DarkBluePen, borderRec.X + borderRec.Width - m_cWidth, borderRec.Y, borderRec.X + borderRec.Width - m_cWidth, borderRec.Y + borderRec.Height);

            // create a rectangle that will be filled.
            Rectangle fillRec = new Rectangle(textRec.X + 1, textRec.Y + 1, textRec.Width - m_cWidth - 1, textRec.Height - 1);
            e.Graphics.FillRectangle(bb, fillRec);
            // For a 150x20 control without FastFind, textRec is 149x19, so the arrow cell starts
            // at x 136 and is 13 by 18 pixels.
            Rectangle cRec = new Rectangle(textRec.X + textRec.Width - m_cWidth + 1, textRec.Y + 1, m_cWidth - 1, textRec.Height - 1);
            e.Graphics.FillRectangle(cb, cRec);

            // Drawing the down arrow shape on to the image surface
            int x = textRec.X + textRec.Width - 9;
            // The arrow is a triangle 5 pixels wide and 3 tall, placed 9 pixels in from the text
            // area's right edge and 9 down from its top; with the height pinned at 20 by OnResize,
            // that is near the vertical middle.
            int y = textRec.Y + 9;
            e.Graphics.FillPolygon(blackBrush, new Point[] { new Point(x, y), new Point(x + 2, y + 3), new Point(x + 5, y) });

            if (Text != null)
            {
                // Text is clipped to the area left of the arrow cell, inset by 3 pixels.
                Rectangle tRec = new Rectangle(textRec.X + 3, textRec.Y + 3, textRec.Width - m_cWidth - 3, textRec.Height - 4);
                e.Graphics.DrawString(Text, m_textFont, blackBrush, tRec);
            }

            // All brushes and the pen are created on each paint, so each one is disposed here.
            fb.Dispose();
            bb.Dispose();
            cb.Dispose();
            blackBrush.Dispose();
            DarkBluePen.Dispose();

        }

        /// <summary>
        /// Handler for the tree's ClickTrack event; every tree click goes through InvokeChange.
        /// </summary>
        public void OnTreeClick(Object sender, EventArgs e)
        {
            InvokeChange(EventArgs.Empty);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeCombo));
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_imageList
            // 
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.White;
            this.m_imageList.Images.SetKeyName(0, "FolderSearch.png");
            // 
            // TreeCombo
            // 
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);

        }

        protected override void OnMouseHover(EventArgs e)
        {
            if (Text != null)
            {
                // The tooltip shows the full selected text, which may be clipped inside the box.
                m_tooltip.SetToolTip(this, Text);
            }
            else
            {
                m_tooltip.SetToolTip(this, "Click to select a value");
            }
            base.OnMouseHover(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The height is pinned to 20 pixels whatever size is requested, matching the layout
            // OnPaint assumes.
            this.Height = 20;
            this.Invalidate(true);
        }

        /// <summary>
        /// Copies the selected node's text into Text, or null when nothing is selected, then hides
        /// the tree unless an expand or collapse has happened since the last mouse down.
        /// </summary>
        private void SynchToTree()
        {
            if (m_treeControl.SelectedNode != null)
            {
                Text = m_treeControl.SelectedNode.Text;
            }
            else
            {
                Text = null;
            }
            if (!m_treeControl.Expanding)
                m_treeControl.Hide();
        }

        protected virtual void InvokeChange(EventArgs e)
        {
            // Text is synchronised before Change fires, so handlers already see the new Text and
            // Value.
            this.SynchToTree();

            if (Change != null)
            {
                Change(this, e);
            }

            // Repaint so the new text is drawn.
            Invalidate(true);

        }

        /// <summary>
        /// FastFind is off by default.
        /// </summary>
        private bool m_fastFind = false;
        private ImageList m_imageList;
    }

    public class TreeComboTreeView : System.Windows.Forms.TreeView
    {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set by any expand or collapse and cleared by each mouse down; while it is set,
        /// SynchToTree keeps the tree open.
        /// </summary>
        private bool m_expanding;
        private KeyEventArgs m_keyInfo;

        ///<summary>
        ///  This event gets fired when a click is received on the tree multiple times
        ///  It prevents the tree from closing when a user expands or collapses a tree.
        ///  This is called before OnClick.
        ///</summary>
        public event EventHandler ClickTrack;

        public TreeComboTreeView()
        {
            InitializeComponent();
        }

        public bool Expanding { get { return m_expanding; } }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TreeComboTreeView));
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            m_expanding = true;
            base.OnBeforeExpand(e);
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            m_expanding = true;
            base.OnBeforeCollapse(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A mouse down selects the node under the pointer, or null over empty space, so
            // OnClick reports the node the user clicked. The base method is not called, so
            // MouseDown handlers attached to this tree are not raised.
            SelectedNode = GetNodeAt(e.X, e.Y);
            m_expanding = false;
        }

        protected override void OnClick(EventArgs e)
        {
            //Call any subscribers (The TreeCombo) for Tracking clicks
            InvokeClickTrack(EventArgs.Empty);
            m_keyInfo = null;

            //Call the base
            base.OnClick(e);
        }

        protected virtual void InvokeClickTrack(EventArgs e)
        {
            if (ClickTrack != null)
            {
                //calls the event handler.
                ClickTrack(this, e);
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // The tree hides on losing focus only when something is subscribed to ClickTrack.
            // base.OnLostFocus is not called, so LostFocus handlers are not raised.
            if (ClickTrack != null)
            {
                Hide();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {

            base.OnKeyDown(e);
            m_keyInfo = e;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            m_keyInfo = null;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }
    }

}
