// Stand-in for DevComponents DotNetBar (commercial, not served): buttons, check boxes, labels, text and
// combo boxes, colour pickers, containers and hosted controls shown as Windows Forms ToolStrip items.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;

namespace DevComponents.DotNetBar
{
    /// <summary>A button: text and image, clickable, checkable; its SubItems drop down as a menu.</summary>
    public class ButtonItem : BaseItem
    {
        private ShortcutsCollection m_shortcuts;
        private eImagePosition m_imagePosition = eImagePosition.Left;

        public ButtonItem()
        {
            m_shortcuts = new ShortcutsCollection(MenuItem);
            ShowImage();
        }

        public ButtonItem(string name) : this()
        {
            Name = name;
        }

        public ButtonItem(string name, string text) : this(name)
        {
            Text = text;
        }

        internal ToolStripMenuItem MenuItem
        {
            get { return (ToolStripMenuItem)ToolStripItem; }
        }

        public bool Checked
        {
            get { return MenuItem.Checked; }
            set { MenuItem.Checked = value; }
        }

        public eImagePosition ImagePosition
        {
            get { return m_imagePosition; }
            set { m_imagePosition = value; ShowImage(); }
        }

        public eButtonStyle ButtonStyle
        {
            get { return MenuItem.DisplayStyle == ToolStripItemDisplayStyle.Text ? eButtonStyle.TextOnlyAlways : eButtonStyle.ImageAndText; }
            set { MenuItem.DisplayStyle = value == eButtonStyle.TextOnlyAlways ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText; }
        }

        public Size FixedSize
        {
            get { return MenuItem.Size; }
            set { MenuItem.AutoSize = false; MenuItem.Size = value; }
        }

        public ShortcutsCollection Shortcuts
        {
            get { return m_shortcuts; }
        }

        private void ShowImage()
        {
            MenuItem.TextImageRelation = m_imagePosition == eImagePosition.Top ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            MenuItem.ImageScaling = ToolStripItemImageScaling.None;
        }

        // Look-only settings: kept, not drawn.
        public bool SplitButton { get; set; }
        public int SubItemsExpandWidth { get; set; }
        public eButtonColor ColorTable { get; set; }
        public bool AutoExpandOnClick { get; set; }
    }

    /// <summary>The round application button of a ribbon; its SubItems are the application menu.</summary>
    public class Office2007StartButton : ButtonItem
    {
        public bool ShowSubItems { get; set; }
        public eHotTrackingStyle HotTrackingStyle { get; set; }
    }

    /// <summary>The drop-down of a quick access toolbar that shows or hides each of its items.</summary>
    public class QatCustomizeItem : ButtonItem
    {
        public QatCustomizeItem()
        {
            Text = "\u25BE";
            MenuItem.DropDownItems.Add(new ToolStripMenuItem());
            MenuItem.DropDownOpening += delegate(object sender, EventArgs e) { FillMenu(); };
        }

        private void FillMenu()
        {
            MenuItem.DropDownItems.Clear();
            if (ParentCollection == null)
            {
                return;
            }
            foreach (BaseItem item in ParentCollection)
            {
                if (item == this || item is Office2007StartButton)
                {
                    continue;
                }
                BaseItem shown = item;
                ToolStripMenuItem entry = new ToolStripMenuItem(item.Text != "" ? item.Text : item.Name);
                entry.Checked = item.Visible;
                entry.Click += delegate(object sender, EventArgs e) { shown.Visible = !shown.Visible; };
                MenuItem.DropDownItems.Add(entry);
            }
        }
    }

    /// <summary>A button whose click picks a colour.</summary>
    public class ColorPickerDropDown : ButtonItem
    {
        private Color m_selectedColor = Color.Black;

        public event EventHandler SelectedColorChanged;

        public Color SelectedColor
        {
            get { return m_selectedColor; }
            set { m_selectedColor = value; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = m_selectedColor;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    m_selectedColor = dialog.Color;
                    if (SelectedColorChanged != null)
                    {
                        SelectedColorChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
    }

    public delegate void CheckBoxChangeEventHandler(object sender, CheckBoxChangeEventArgs e);

    public class CheckBoxChangeEventArgs : EventArgs
    {
    }

    /// <summary>A check box, or a radio button that unchecks the radio buttons beside it.</summary>
    public class CheckBoxItem : BaseItem
    {
        private CheckBox m_checkBox;
        private RadioButton m_radioButton;
        private eCheckBoxStyle m_style = eCheckBoxStyle.CheckBox;

        public event CheckBoxChangeEventHandler CheckedChanged;

        protected override ToolStripItem CreateToolStripItem()
        {
            m_checkBox = new CheckBox();
            m_checkBox.AutoSize = true;
            m_checkBox.BackColor = Color.Transparent;
            m_checkBox.CheckedChanged += delegate(object sender, EventArgs e) { OnCheckedChanged(); };
            return new ToolStripControlHost(m_checkBox);
        }

        private ButtonBase Box
        {
            get { return m_style == eCheckBoxStyle.RadioButton ? (ButtonBase)m_radioButton : m_checkBox; }
        }

        public eCheckBoxStyle CheckBoxStyle
        {
            get { return m_style; }
            set
            {
                if (value == m_style)
                {
                    return;
                }
                bool isChecked = Checked;
                string text = Text;
                m_style = value;
                if (m_radioButton == null)
                {
                    m_radioButton = new RadioButton();
                    m_radioButton.AutoSize = true;
                    m_radioButton.AutoCheck = false;
                    m_radioButton.BackColor = Color.Transparent;
                    m_radioButton.Click += delegate(object sender, EventArgs e) { Checked = true; };
                    m_radioButton.CheckedChanged += delegate(object sender, EventArgs e) { OnCheckedChanged(); };
                }
                ReplaceToolStripItem(new ToolStripControlHost(Box));
                Box.Text = text;
                Checked = isChecked;
            }
        }

        public bool Checked
        {
            get { return m_style == eCheckBoxStyle.RadioButton ? m_radioButton.Checked : m_checkBox.Checked; }
            set
            {
                if (m_style == eCheckBoxStyle.RadioButton)
                {
                    m_radioButton.Checked = value;
                }
                else
                {
                    m_checkBox.Checked = value;
                }
            }
        }

        private void OnCheckedChanged()
        {
            if (m_style == eCheckBoxStyle.RadioButton && m_radioButton.Checked && ParentCollection != null)
            {
                foreach (BaseItem item in ParentCollection)
                {
                    CheckBoxItem other = item as CheckBoxItem;
                    if (other != null && other != this && other.m_style == eCheckBoxStyle.RadioButton)
                    {
                        other.Checked = false;
                    }
                }
            }
            if (CheckedChanged != null)
            {
                CheckedChanged(this, new CheckBoxChangeEventArgs());
            }
        }
    }

    public class LabelItem : BaseItem
    {
        protected override ToolStripItem CreateToolStripItem()
        {
            return new ToolStripLabel();
        }

        public int PaddingTop
        {
            get { return ToolStripItem.Padding.Top; }
            set { Padding p = ToolStripItem.Padding; ToolStripItem.Padding = new Padding(p.Left, value, p.Right, p.Bottom); }
        }

        public int PaddingBottom
        {
            get { return ToolStripItem.Padding.Bottom; }
            set { Padding p = ToolStripItem.Padding; ToolStripItem.Padding = new Padding(p.Left, p.Top, p.Right, value); }
        }

        // Look-only settings: kept, not drawn.
        public eBorderType BorderType { get; set; }
        public eBorderSide BorderSide { get; set; }
    }

    /// <summary>A text box; Text and ControlText are its text.</summary>
    public class TextBoxItem : BaseItem
    {
        private TextBoxX m_textBox;

        public event KeyPressEventHandler KeyPress
        {
            add { m_textBox.KeyPress += value; }
            remove { m_textBox.KeyPress -= value; }
        }

        public event EventHandler LostFocus
        {
            add { m_textBox.LostFocus += value; }
            remove { m_textBox.LostFocus -= value; }
        }

        protected override ToolStripItem CreateToolStripItem()
        {
            m_textBox = new TextBoxX();
            return new ToolStripControlHost(m_textBox);
        }

        public TextBoxX TextBox
        {
            get { return m_textBox; }
        }

        public string ControlText
        {
            get { return m_textBox.Text; }
            set { m_textBox.Text = value; }
        }

        public int TextBoxWidth
        {
            get { return m_textBox.Width; }
            set { m_textBox.Width = value; }
        }

        public string SelectedText
        {
            get { return m_textBox.SelectedText; }
            set { m_textBox.SelectedText = value; }
        }

        public int SelectionStart
        {
            get { return m_textBox.SelectionStart; }
            set { m_textBox.SelectionStart = value; }
        }

        public int SelectionLength
        {
            get { return m_textBox.SelectionLength; }
            set { m_textBox.SelectionLength = value; }
        }

        public bool AlwaysShowCaption { get; set; }
    }

    /// <summary>A drop-down list; Click is raised when the user picks an entry, not when the program
    /// sets the selection.</summary>
    public class ComboBoxItem : BaseItem
    {
        private ComboBoxEx m_comboBox;
        private string m_text = "";

        public ComboBoxItem()
        {
        }

        public ComboBoxItem(string name, string text) : this()
        {
            Name = name;
            Text = text;
        }

        protected override ToolStripItem CreateToolStripItem()
        {
            m_comboBox = new ComboBoxEx();
            m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_comboBox.SelectionChangeCommitted += delegate(object sender, EventArgs e) { base.OnClick(e); };
            return new ToolStripControlHost(m_comboBox);
        }

        // A mouse click on the box itself is not a choice.
        protected override void OnClick(EventArgs e)
        {
        }

        /// <summary>The caption of the item (not the chosen entry); an item listed in another combo shows it.</summary>
        public override string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public override string ToString()
        {
            return m_text;
        }

        public ComboBoxEx ComboBoxEx
        {
            get { return m_comboBox; }
        }

        public ComboBox.ObjectCollection Items
        {
            get { return m_comboBox.Items; }
        }

        public int SelectedIndex
        {
            get { return m_comboBox.SelectedIndex; }
            set { m_comboBox.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return m_comboBox.SelectedItem; }
            set { m_comboBox.SelectedItem = value; }
        }

        public int ComboWidth
        {
            get { return m_comboBox.Width; }
            set { m_comboBox.Width = value; }
        }

        public int DropDownHeight
        {
            get { return m_comboBox.DropDownHeight; }
            set { m_comboBox.DropDownHeight = value; }
        }

        public int DropDownWidth
        {
            get { return m_comboBox.DropDownWidth; }
            set { m_comboBox.DropDownWidth = value; }
        }

        public int ItemHeight
        {
            get { return m_comboBox.ItemHeight; }
            // As on Windows, the height counts only for a list drawn by its owner (Mono cuts the
            // text of a shorter entry of a plain list away).
            set { if (m_comboBox.DrawMode != DrawMode.Normal) m_comboBox.ItemHeight = value; }
        }

        /// <summary>Lists the installed font families, one ComboItem each.</summary>
        public bool FontCombo
        {
            get { return m_comboBox.Items.Count > 0 && m_comboBox.Items[0] is ComboItem && ((ComboItem)m_comboBox.Items[0]).FontName != null; }
            set
            {
                if (value)
                {
                    m_comboBox.Items.Clear();
                    foreach (FontFamily family in FontFamily.Families)
                    {
                        ComboItem item = new ComboItem();
                        item.Text = family.Name;
                        item.FontName = family.Name;
                        m_comboBox.Items.Add(item);
                    }
                }
            }
        }
    }

    /// <summary>Shows a Windows Forms control among the items.</summary>
    public class ControlContainerItem : BaseItem
    {
        private Control m_control;

        protected override ToolStripItem CreateToolStripItem()
        {
            return new ToolStripLabel();
        }

        public Control Control
        {
            get { return m_control; }
            set
            {
                m_control = value;
                ReplaceToolStripItem(value != null ? (ToolStripItem)new ToolStripControlHost(value) : new ToolStripLabel());
            }
        }

        public bool AllowItemResize { get; set; }
    }

    /// <summary>Groups its SubItems: they are shown in its place in the holder (see SubItemsCollection).</summary>
    public class ItemContainer : BaseItem
    {
        private ElementStyle m_backgroundStyle = new ElementStyle();

        protected override ToolStripItemCollection SubItemsTarget
        {
            get { return null; }
        }

        public ElementStyle BackgroundStyle
        {
            get { return m_backgroundStyle; }
        }

        // Look-only settings: kept, not drawn.
        public eOrientation LayoutOrientation { get; set; }
        public Size MinimumSize { get; set; }
        public int ItemSpacing { get; set; }
        public eHorizontalItemsAlignment HorizontalItemAlignment { get; set; }
        public eVerticalItemsAlignment VerticalItemAlignment { get; set; }
    }

    /// <summary>A gallery: a container of buttons.</summary>
    public class GalleryContainer : ItemContainer
    {
        // Look-only settings: kept, not drawn.
        public Size DefaultSize { get; set; }
        public bool StretchGallery { get; set; }
    }
}
