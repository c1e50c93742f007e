// Stand-in for DevComponents DotNetBar (commercial, not served): the ButtonX, LabelX, CheckBoxX,
// ComboBoxEx and ListViewEx controls and the ComboItem, written on their Windows Forms counterparts.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace DevComponents.DotNetBar
{
    /// <summary>A button; its SubItems drop down as a menu when it is clicked; its Shortcuts click it.</summary>
    public class ButtonX : Button
    {
        private SubItemsCollection m_subItems;
        private ShortcutsCollection m_shortcuts = new ShortcutsCollection(null);
        private ContextMenuStrip m_menu = new ContextMenuStrip();
        private ToolTip m_toolTip;
        private Form m_form;

        public ButtonX()
        {
            m_subItems = new SubItemsCollection(this, m_menu.Items);
        }

        public SubItemsCollection SubItems
        {
            get { return m_subItems; }
        }

        public ShortcutsCollection Shortcuts
        {
            get { return m_shortcuts; }
        }

        public string Tooltip
        {
            get { return m_toolTip != null ? m_toolTip.GetToolTip(this) : null; }
            set
            {
                if (m_toolTip == null)
                {
                    m_toolTip = new ToolTip();
                }
                m_toolTip.SetToolTip(this, value);
            }
        }

        public eButtonTextAlignment TextAlignment
        {
            get { return TextAlign == ContentAlignment.MiddleLeft ? eButtonTextAlignment.Left : eButtonTextAlignment.Center; }
            set { TextAlign = value == eButtonTextAlignment.Left ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (m_subItems.Count > 0)
            {
                m_menu.Show(this, new Point(0, Height));
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (m_form != null)
            {
                m_form.KeyDown -= Form_KeyDown;
            }
            m_form = m_shortcuts.Count > 0 ? FindForm() : null;
            if (m_form != null)
            {
                m_form.KeyPreview = true;
                m_form.KeyDown += Form_KeyDown;
            }
        }

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            if (m_shortcuts.Contains((eShortcut)e.KeyData) && Enabled && Visible)
            {
                PerformClick();
                e.Handled = true;
            }
        }

        // Look-only settings: kept, not drawn.
        public eButtonColor ColorTable { get; set; }
        public bool SplitButton { get; set; }
        public bool AutoExpandOnClick { get; set; }
    }

    public class LabelX : Label
    {
        /// <summary>The text as shown, without its markup.</summary>
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = TextMarkup.Plain(value); }
        }

        public int PaddingLeft
        {
            get { return Padding.Left; }
            set { Padding = new Padding(value, Padding.Top, Padding.Right, Padding.Bottom); }
        }

        public int PaddingRight
        {
            get { return Padding.Right; }
            set { Padding = new Padding(Padding.Left, Padding.Top, value, Padding.Bottom); }
        }

        /// <summary>The vertical alignment of the text (the horizontal one stays as it is).</summary>
        public StringAlignment TextLineAlignment
        {
            get
            {
                int a = (int)TextAlign;
                return a < 0x10 ? StringAlignment.Near : (a < 0x100 ? StringAlignment.Center : StringAlignment.Far);
            }
            set
            {
                int a = (int)TextAlign;
                int column = a >= 0x100 ? a >> 8 : (a >= 0x10 ? a >> 4 : a);
                TextAlign = (ContentAlignment)(value == StringAlignment.Near ? column : (value == StringAlignment.Center ? column << 4 : column << 8));
            }
        }

        // Look-only settings: kept, not drawn.
        public bool WordWrap { get; set; }
        public eDotNetBarStyle Style { get; set; }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
    }

    /// <summary>A ComboBox that draws its own items when it is set to owner drawing.</summary>
    public class ComboBoxEx : ComboBox
    {
        // An entry chosen with the keys is a choice of the user as one chosen with the mouse;
        // Mono raises SelectionChangeCommitted only for the mouse.
        protected override bool ProcessKeyMessage(ref Message m)
        {
            int index = SelectedIndex;
            bool processed = base.ProcessKeyMessage(ref m);
            if (SelectedIndex != index)
            {
                OnSelectionChangeCommitted(EventArgs.Empty);
            }
            return processed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }

        /// <summary>The hint shown while nothing is chosen (kept; the hint is not drawn).</summary>
        public string WatermarkText { get; set; }
    }

    public class ListViewEx : ListView
    {
        private ElementStyle m_border = new ElementStyle();

        public ElementStyle Border
        {
            get { return m_border; }
        }
    }
}

namespace DevComponents.Editors
{
    /// <summary>An entry of a combo box; it shows its Text.</summary>
    public class ComboItem
    {
        public string Text { get; set; }
        public string FontName { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
