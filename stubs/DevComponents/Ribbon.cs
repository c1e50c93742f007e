// Stand-in for DevComponents DotNetBar (commercial, not served): the ribbon. RibbonControl shows a
// quick access toolbar and a row of tabs; choosing a tab shows its RibbonPanel, whose RibbonBars show
// their items on a ToolStrip with the bar's title and dialog launcher below. A panel narrower than its
// bars scrolls them with arrow buttons at its edges.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    public class Office2007RibbonForm : Form
    {
    }

    /// <summary>The bars of a tab, docked left to right. When they are wider than the panel, arrow
    /// buttons at its edges scroll them: the bars are docked on a display rectangle as wide as they
    /// are, moved left by the scroll offset.</summary>
    public class RibbonPanel : Panel
    {
        private Button m_scrollLeft = new Button();
        private Button m_scrollRight = new Button();
        private int m_offset;

        public RibbonPanel()
        {
            m_scrollLeft.Text = "\u2039";
            m_scrollRight.Text = "\u203A";
            // Added first, the arrows stay in front of the bars added after them.
            foreach (Button arrow in new Button[] { m_scrollLeft, m_scrollRight })
            {
                arrow.FlatStyle = FlatStyle.Flat;
                arrow.Visible = false;
                Controls.Add(arrow);
            }
            m_scrollLeft.Click += delegate(object sender, EventArgs e) { ScrollBars(-ScrollStep); };
            m_scrollRight.Click += delegate(object sender, EventArgs e) { ScrollBars(ScrollStep); };
        }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        private int ScrollStep
        {
            get { return Math.Max(base.DisplayRectangle.Width / 2, 1); }
        }

        /// <summary>The width the bars docked at the left need side by side.</summary>
        private int BarsWidth
        {
            get
            {
                int width = 0;
                foreach (Control c in Controls)
                {
                    if (c.Dock == DockStyle.Left && c.Visible)
                    {
                        width += c.Width;
                    }
                }
                return width;
            }
        }

        private void ScrollBars(int distance)
        {
            m_offset += distance;
            PerformLayout();
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle shown = base.DisplayRectangle;
                return new Rectangle(shown.X - m_offset, shown.Y, Math.Max(shown.Width, BarsWidth), shown.Height);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int overflow = BarsWidth - base.DisplayRectangle.Width;
            m_offset = Math.Max(0, Math.Min(m_offset, overflow));
            base.OnLayout(e);
            m_scrollLeft.Bounds = new Rectangle(0, 0, 14, ClientSize.Height);
            m_scrollRight.Bounds = new Rectangle(ClientSize.Width - 14, 0, 14, ClientSize.Height);
            m_scrollLeft.Visible = m_offset > 0;
            m_scrollRight.Visible = m_offset < overflow;
        }

        // The bars count as shown only while the panel is: lay them out again when it shows.
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            PerformLayout();
        }
    }

    /// <summary>A tab of the ribbon; choosing it shows its Panel.</summary>
    public class RibbonTabItem : BaseItem
    {
        private RibbonPanel m_panel;
        private RibbonTabItemGroup m_group;

        protected override ToolStripItem CreateToolStripItem()
        {
            return new ToolStripButton();
        }

        protected override void OnClick(EventArgs e)
        {
            Select();
            base.OnClick(e);
        }

        private RibbonControl Ribbon
        {
            get { return ParentCollection != null ? ParentCollection.Owner as RibbonControl : null; }
        }

        public RibbonPanel Panel
        {
            get { return m_panel; }
            set
            {
                m_panel = value;
                if (Ribbon != null)
                {
                    Ribbon.ShowPanels();
                }
            }
        }

        public RibbonTabItemGroup Group
        {
            get { return m_group; }
            set
            {
                m_group = value;
                ToolStripItem.ToolTipText = value != null ? value.GroupTitle : null;
                if (value != null && !value.Style.BackColor.IsEmpty)
                {
                    ToolStripItem.BackColor = value.Style.BackColor;
                }
            }
        }

        public bool Checked
        {
            get { return ((ToolStripButton)ToolStripItem).Checked; }
            set
            {
                ((ToolStripButton)ToolStripItem).Checked = value;
                if (value && Ribbon != null)
                {
                    Ribbon.SelectedRibbonTabItem = this;
                }
            }
        }

        public void Select()
        {
            Checked = true;
        }
    }

    /// <summary>A named group of tabs (contextual tabs); its title is shown on its tabs.</summary>
    public class RibbonTabItemGroup : Component
    {
        private ElementStyle m_style = new ElementStyle();

        public string Name { get; set; }
        public string GroupTitle { get; set; }
        public eRibbonTabGroupColor Color { get; set; }
        public bool Visible { get; set; }

        public ElementStyle Style
        {
            get { return m_style; }
        }
    }

    public class RibbonControl : Control
    {
        private ToolStrip m_qat = new ToolStrip();
        private ToolStrip m_tabs = new ToolStrip();
        private SubItemsCollection m_items;
        private SubItemsCollection m_quickToolbarItems;
        private List<RibbonTabItemGroup> m_tabGroups = new List<RibbonTabItemGroup>();
        private RibbonTabItem m_selected;
        private eOffice2007ColorScheme m_colorTable;

        public event EventHandler SelectedRibbonTabChanged;

        public RibbonControl()
        {
            foreach (ToolStrip strip in new ToolStrip[] { m_tabs, m_qat })
            {
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.Dock = DockStyle.Top;
                Controls.Add(strip);
            }
            m_items = new SubItemsCollection(this, m_tabs.Items);
            m_items.Changed += delegate(object sender, EventArgs e) { SelectCheckedTab(); };
            m_quickToolbarItems = new SubItemsCollection(this, m_qat.Items);
        }

        public SubItemsCollection Items
        {
            get { return m_items; }
        }

        public SubItemsCollection QuickToolbarItems
        {
            get { return m_quickToolbarItems; }
        }

        public List<RibbonTabItemGroup> TabGroups
        {
            get { return m_tabGroups; }
        }

        /// <summary>The chosen tab: its panel is shown and the panels of the others are hidden.</summary>
        public RibbonTabItem SelectedRibbonTabItem
        {
            get { return m_selected; }
            set
            {
                if (value == m_selected)
                {
                    return;
                }
                m_selected = value;
                ShowPanels();
                if (SelectedRibbonTabChanged != null)
                {
                    SelectedRibbonTabChanged(this, EventArgs.Empty);
                }
            }
        }

        internal void ShowPanels()
        {
            foreach (BaseItem item in m_items)
            {
                RibbonTabItem tab = item as RibbonTabItem;
                if (tab != null)
                {
                    ((ToolStripButton)tab.ToolStripItem).Checked = tab == m_selected;
                    if (tab.Panel != null)
                    {
                        tab.Panel.Visible = tab == m_selected;
                    }
                }
            }
            if (m_selected != null && m_selected.Panel != null)
            {
                m_selected.Panel.BringToFront();
            }
        }

        private void SelectCheckedTab()
        {
            foreach (BaseItem item in m_items)
            {
                RibbonTabItem tab = item as RibbonTabItem;
                if (tab != null && tab.Checked)
                {
                    SelectedRibbonTabItem = tab;
                }
            }
        }

        /// <summary>Panels fill the space below the toolbar and the tabs; only the chosen tab's panel shows.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is RibbonPanel)
            {
                e.Control.BringToFront();
                e.Control.Visible = m_selected != null && m_selected.Panel == e.Control;
            }
        }

        /// <summary>The names of the quick access items that are shown, comma separated.</summary>
        public string QatLayout
        {
            get
            {
                List<string> names = new List<string>();
                foreach (BaseItem item in m_quickToolbarItems)
                {
                    if (item.Visible)
                    {
                        names.Add(item.Name);
                    }
                }
                return string.Join(",", names.ToArray());
            }
            set
            {
                List<string> names = new List<string>((value ?? "").Split(','));
                foreach (BaseItem item in m_quickToolbarItems)
                {
                    if (!(item is Office2007StartButton) && !(item is QatCustomizeItem))
                    {
                        item.Visible = names.Contains(item.Name);
                    }
                }
            }
        }

        /// <summary>Tints the tabs and toolbar after the colour scheme.</summary>
        public eOffice2007ColorScheme Office2007ColorTable
        {
            get { return m_colorTable; }
            set
            {
                m_colorTable = value;
                Color color = value == eOffice2007ColorScheme.Black ? Color.FromArgb(83, 83, 83) : (value == eOffice2007ColorScheme.Silver ? Color.FromArgb(208, 212, 221) : Color.FromArgb(191, 219, 255));
                BackColor = color;
                m_tabs.BackColor = color;
                m_qat.BackColor = color;
                m_tabs.ForeColor = value == eOffice2007ColorScheme.Black ? Color.White : SystemColors.ControlText;
            }
        }

        // Look-only settings: kept, not drawn.
        public bool CaptionVisible { get; set; }
        public Font KeyTipsFont { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public int TabGroupHeight { get; set; }
        public bool TabGroupsVisible { get; set; }
    }

    /// <summary>A group of items on a ribbon panel, with its title and dialog launcher below; the items
    /// flow top-down in columns, so small items and containers stack beside the large buttons.</summary>
    public class RibbonBar : Control
    {
        private ToolStrip m_strip = new ToolStrip();
        private Panel m_titlePanel = new Panel();
        private Label m_title = new Label();
        private Button m_launcher = new Button();
        private SubItemsCollection m_items;

        public event EventHandler LaunchDialog;

        public RibbonBar()
        {
            m_strip.GripStyle = ToolStripGripStyle.Hidden;
            m_strip.Dock = DockStyle.Fill;
            m_strip.AutoSize = false;
            m_strip.LayoutStyle = ToolStripLayoutStyle.Flow;
            ((FlowLayoutSettings)m_strip.LayoutSettings).FlowDirection = FlowDirection.TopDown;
            m_title.Dock = DockStyle.Fill;
            m_title.TextAlign = ContentAlignment.MiddleCenter;
            m_launcher.Bounds = new Rectangle(m_titlePanel.Width - 16, 0, 16, 16);
            m_launcher.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_launcher.Text = "\u00BB";
            m_launcher.FlatStyle = FlatStyle.Flat;
            m_launcher.Visible = false;
            m_launcher.Click += delegate(object sender, EventArgs e) { if (LaunchDialog != null) LaunchDialog(this, EventArgs.Empty); };
            m_titlePanel.Dock = DockStyle.Bottom;
            m_titlePanel.Height = 16;
            // The launcher is first, so it shows over the title at the right.
            m_titlePanel.Controls.Add(m_launcher);
            m_titlePanel.Controls.Add(m_title);
            Controls.Add(m_strip);
            Controls.Add(m_titlePanel);
            m_items = new SubItemsCollection(this, m_strip.Items);
        }

        public SubItemsCollection Items
        {
            get { return m_items; }
        }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; m_title.Text = value; }
        }

        public bool TitleVisible
        {
            get { return m_titlePanel.Visible; }
            set { m_titlePanel.Visible = value; }
        }

        public bool DialogLauncherVisible
        {
            get { return m_launcher.Visible; }
            set { m_launcher.Visible = value; }
        }

        public void RecalcLayout()
        {
            m_strip.PerformLayout();
            PerformLayout();
            Invalidate(true);
        }

        // A bar added at run time with only a Left (the Investigator's plug-in bars) sizes itself to
        // its title and items and joins the row of docked bars just left of the first bar right of
        // that Left (docked bars are laid out from the last child to the first).
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent == null || Dock != DockStyle.None || Width > 0)
            {
                return;
            }
            Control next = null;
            foreach (Control c in Parent.Controls)
            {
                if (c != this && c.Dock == DockStyle.Left && c.Left > Left && (next == null || c.Left < next.Left))
                {
                    next = c;
                }
            }
            Width = Math.Max(TextRenderer.MeasureText(Text, Font).Width, m_strip.GetPreferredSize(Size.Empty).Width) + 8;
            Dock = DockStyle.Left;
            if (next != null)
            {
                Parent.Controls.SetChildIndex(this, Parent.Controls.GetChildIndex(next) + 1);
            }
        }

        // A control added by the caller (for example one hosted by a ControlContainerItem) comes before the strip.
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != m_strip && e.Control != m_titlePanel)
            {
                e.Control.BringToFront();
            }
        }

        // Look-only settings: kept, not drawn.
        public bool AutoOverflowEnabled { get; set; }
        public int ItemSpacing { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public eVerticalItemsAlignment VerticalItemAlignment { get; set; }
        public eOrientation LayoutOrientation { get; set; }
        public string LicenseKey { get; set; }
    }
}

namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2007ColorScheme { Blue, Black, Silver }
}
