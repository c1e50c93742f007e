// Stand-in for DevComponents DotNetBar (commercial, not served): docking and tabs. A DockSite lays out
// its Bars after its DocumentDockContainer; a Bar shows a caption and the control of its chosen
// DockContainerItem (or its items as a toolbar); a TabControl shows the panel of its chosen TabItem.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A pane of a Bar: its Control is shown while it is the chosen item.</summary>
    public class DockContainerItem : BaseItem
    {
        private Control m_control;

        protected override ToolStripItem CreateToolStripItem()
        {
            return new ToolStripButton();
        }

        public Control Control
        {
            get { return m_control; }
            set
            {
                m_control = value;
                if (Bar != null)
                {
                    Bar.ShowItems();
                }
            }
        }

        private Bar Bar
        {
            get { return ParentCollection != null ? ParentCollection.Owner as Bar : null; }
        }

        protected override void OnClick(EventArgs e)
        {
            if (Bar != null)
            {
                Bar.SelectedDockContainerItem = this;
            }
            base.OnClick(e);
        }
    }

    public class PanelDockContainer : Panel
    {
        private ItemStyle m_style = new ItemStyle();

        public ItemStyle Style
        {
            get { return m_style; }
        }

        public Color CanvasColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            m_style.Paint(this, e);
        }
    }

    /// <summary>A docked pane (caption and the chosen DockContainerItem's control, tabs below when
    /// there are several) or, with the Toolbar layout, a toolbar or status bar of items.</summary>
    public class Bar : Control, ISupportInitialize
    {
        private ToolStrip m_strip = new ToolStrip();
        private Label m_caption = new Label();
        private SubItemsCollection m_items;
        private DockContainerItem m_selected;
        private eLayoutType m_layoutType = eLayoutType.Toolbar;
        private bool m_autoSyncBarCaption;
        private bool m_shown = true;

        public Bar()
        {
            m_strip.GripStyle = ToolStripGripStyle.Hidden;
            m_strip.Dock = DockStyle.Fill;
            m_caption.Dock = DockStyle.Top;
            m_caption.Height = 20;
            m_caption.TextAlign = ContentAlignment.MiddleLeft;
            m_caption.BackColor = SystemColors.ActiveCaption;
            m_caption.ForeColor = SystemColors.ActiveCaptionText;
            m_caption.Visible = false;
            Controls.Add(m_strip);
            Controls.Add(m_caption);
            m_items = new SubItemsCollection(this, m_strip.Items);
            m_items.Changed += delegate(object sender, EventArgs e) { ShowItems(); };
        }

        public SubItemsCollection Items
        {
            get { return m_items; }
        }

        public eLayoutType LayoutType
        {
            get { return m_layoutType; }
            set { m_layoutType = value; ShowItems(); }
        }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; ShowItems(); }
        }

        public bool AutoSyncBarCaption
        {
            get { return m_autoSyncBarCaption; }
            set { m_autoSyncBarCaption = value; ShowItems(); }
        }

        internal DockContainerItem SelectedDockContainerItem
        {
            get { return m_selected; }
            set { m_selected = value; ShowItems(); }
        }

        /// <summary>Whether the bar itself is set visible (its dock site may be hidden).</summary>
        internal bool Shown
        {
            get { return m_shown; }
        }

        protected override void SetVisibleCore(bool value)
        {
            m_shown = value;
            base.SetVisibleCore(value);
            DockSite site = Parent as DockSite;
            if (site != null)
            {
                site.ArrangeBars();
            }
        }

        /// <summary>Shows the caption, the chosen pane's control and the tabs (or the toolbar items).</summary>
        internal void ShowItems()
        {
            bool docked = m_layoutType == eLayoutType.DockContainer;
            List<DockContainerItem> panes = new List<DockContainerItem>();
            foreach (BaseItem item in m_items)
            {
                if (item is DockContainerItem)
                {
                    panes.Add((DockContainerItem)item);
                }
            }
            if (m_selected == null || !panes.Contains(m_selected))
            {
                m_selected = panes.Count > 0 ? panes[0] : null;
            }
            foreach (DockContainerItem pane in panes)
            {
                ((ToolStripButton)pane.ToolStripItem).Checked = pane == m_selected;
                if (pane.Control != null)
                {
                    if (pane.Control.Parent != this)
                    {
                        Controls.Add(pane.Control);
                    }
                    pane.Control.Dock = DockStyle.Fill;
                    pane.Control.Visible = pane == m_selected;
                }
            }
            m_caption.Visible = docked;
            m_caption.Text = m_autoSyncBarCaption && m_selected != null ? m_selected.Text : Text;
            m_strip.Dock = docked ? DockStyle.Bottom : DockStyle.Fill;
            m_strip.Visible = !docked || panes.Count > 1;
        }

        // A pane's control fills what the caption and the tabs leave.
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != m_strip && e.Control != m_caption)
            {
                e.Control.BringToFront();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            ShowItems();
        }

        // Look-only settings: kept, not drawn.
        public eBarType BarType { get; set; }
        public bool CanAutoHide { get; set; }
        public bool CanHide { get; set; }
        public eOrientation DockOrientation { get; set; }
        public eGrabHandleStyle GrabHandleStyle { get; set; }
        public bool Stretch { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public bool ThemeAware { get; set; }
    }

    public abstract class DocumentBaseContainer
    {
    }

    /// <summary>A bar of a dock site with its wished size.</summary>
    public class DocumentBarContainer : DocumentBaseContainer
    {
        private Bar m_bar;
        private Size m_size;

        public DocumentBarContainer(Bar bar, int width, int height)
        {
            m_bar = bar;
            m_size = new Size(width, height);
        }

        internal Bar Bar
        {
            get { return m_bar; }
        }

        internal Size Size
        {
            get { return m_size; }
        }
    }

    /// <summary>How a dock site places its bars: their order and sizes, one below or beside the other.</summary>
    public class DocumentDockContainer : DocumentBaseContainer
    {
        private List<DocumentBaseContainer> m_documents = new List<DocumentBaseContainer>();
        private eOrientation m_orientation;

        public DocumentDockContainer()
        {
        }

        public DocumentDockContainer(DocumentBaseContainer[] documents, eOrientation orientation)
        {
            m_documents.AddRange(documents);
            m_orientation = orientation;
        }

        internal List<DocumentBaseContainer> Documents
        {
            get { return m_documents; }
        }

        internal eOrientation Orientation
        {
            get { return m_orientation; }
        }
    }

    /// <summary>An edge of a form or user control holding docked bars; it hides itself while none is shown.</summary>
    public class DockSite : Control
    {
        private DocumentDockContainer m_documentDockContainer;

        public DocumentDockContainer DocumentDockContainer
        {
            get { return m_documentDockContainer; }
            set { m_documentDockContainer = value; ArrangeBars(); }
        }

        /// <summary>The shown bars with their wished sizes, in the order of the DocumentDockContainer.</summary>
        private List<DocumentBarContainer> ShownBars()
        {
            List<DocumentBarContainer> bars = new List<DocumentBarContainer>();
            if (m_documentDockContainer != null)
            {
                foreach (DocumentBaseContainer document in m_documentDockContainer.Documents)
                {
                    DocumentBarContainer barContainer = document as DocumentBarContainer;
                    if (barContainer != null && barContainer.Bar.Parent == this && barContainer.Bar.Shown)
                    {
                        bars.Add(barContainer);
                    }
                }
            }
            foreach (Control control in Controls)
            {
                Bar bar = control as Bar;
                if (bar != null && bar.Shown && !bars.Exists(delegate(DocumentBarContainer c) { return c.Bar == bar; }))
                {
                    bars.Add(new DocumentBarContainer(bar, bar.Width, bar.Height));
                }
            }
            return bars;
        }

        internal void ArrangeBars()
        {
            Visible = ShownBars().Count > 0;
            PerformLayout();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ArrangeBars();
        }

        /// <summary>Shares the site between its shown bars in proportion to their wished sizes.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The bars only get these proportional shares in this stub and cannot be dragged,
            // resized, floated or auto-hidden, unlike DotNetBar.
            base.OnLayout(levent);
            List<DocumentBarContainer> bars = ShownBars();
            bool vertical = m_documentDockContainer != null && m_documentDockContainer.Documents.Count > 0
                ? m_documentDockContainer.Orientation == eOrientation.Vertical
                : Dock == DockStyle.Left || Dock == DockStyle.Right;
            int total = 0;
            foreach (DocumentBarContainer bar in bars)
            {
                total += Math.Max(1, vertical ? bar.Size.Height : bar.Size.Width);
            }
            Rectangle area = ClientRectangle;
            int position = 0;
            for (int i = 0; i < bars.Count; i++)
            {
                int length = vertical ? area.Height : area.Width;
                int share = i == bars.Count - 1 ? length - position : length * Math.Max(1, vertical ? bars[i].Size.Height : bars[i].Size.Width) / total;
                if (vertical)
                {
                    bars[i].Bar.SetBounds(0, position, area.Width, share);
                }
                else
                {
                    bars[i].Bar.SetBounds(position, 0, share, area.Height);
                }
                position += share;
            }
        }
    }

    /// <summary>Holds the dock sites of a form or user control and the shortcuts passed on to focused controls.</summary>
    public class DotNetBarManager : Component
    {
        /// <summary>
        /// The list is only stored in this stub and nothing reads it, so no shortcut is ever
        /// dispatched, unlike DotNetBar, whose manager passes these shortcuts on to the focused
        /// control.
        /// </summary>
        private List<eShortcut> m_autoDispatchShortcuts = new List<eShortcut>();

        public DotNetBarManager(IContainer container)
        {
            container.Add(this);
        }

        public List<eShortcut> AutoDispatchShortcuts
        {
            get { return m_autoDispatchShortcuts; }
        }

        public DockSite TopDockSite { get; set; }
        public DockSite BottomDockSite { get; set; }
        public DockSite LeftDockSite { get; set; }
        public DockSite RightDockSite { get; set; }
        public DockSite ToolbarTopDockSite { get; set; }
        public DockSite ToolbarBottomDockSite { get; set; }
        public DockSite ToolbarLeftDockSite { get; set; }
        public DockSite ToolbarRightDockSite { get; set; }
        public Form ParentForm { get; set; }
        public UserControl ParentUserControl { get; set; }
        public string DefinitionName { get; set; }
        public bool EnableFullSizeDock { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public string LicenseKey { get; set; }
    }

    public delegate void ExpandChangeEventHandler(object sender, ExpandedChangeEventArgs e);

    public class ExpandedChangeEventArgs : EventArgs
    {
        private bool m_newExpandedValue;

        public ExpandedChangeEventArgs(bool newExpandedValue)
        {
            m_newExpandedValue = newExpandedValue;
        }

        public bool NewExpandedValue
        {
            get { return m_newExpandedValue; }
        }
    }

    /// <summary>A splitter that a click (without a drag) collapses or expands.</summary>
    public class ExpandableSplitter : Splitter
    {
        private bool m_expanded = true;
        private Point m_downAt;

        public event ExpandChangeEventHandler ExpandedChanged;

        /// <summary>
        /// In this stub, setting Expanded only raises ExpandedChanged and nothing is collapsed or
        /// resized, unlike DotNetBar, where the splitter also hides or shows its expandable
        /// control.
        /// </summary>
        public bool Expanded
        {
            get { return m_expanded; }
            set
            {
                if (value != m_expanded)
                {
                    m_expanded = value;
                    if (ExpandedChanged != null)
                    {
                        ExpandedChanged(this, new ExpandedChangeEventArgs(value));
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_downAt = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && Math.Abs(e.X - m_downAt.X) < 2 && Math.Abs(e.Y - m_downAt.Y) < 2)
            {
                Expanded = !m_expanded;
            }
        }

        // Look-only settings: kept, not drawn.
        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public Color ExpandFillColor { get; set; }
        public eColorSchemePart ExpandFillColorSchemePart { get; set; }
        public Color ExpandLineColor { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }
        public Color GripDarkColor { get; set; }
        public eColorSchemePart GripDarkColorSchemePart { get; set; }
        public Color GripLightColor { get; set; }
        public eColorSchemePart GripLightColorSchemePart { get; set; }
        public Color HotBackColor { get; set; }
        public eColorSchemePart HotBackColorSchemePart { get; set; }
        public Color HotBackColor2 { get; set; }
        public eColorSchemePart HotBackColor2SchemePart { get; set; }
        public Color HotExpandFillColor { get; set; }
        public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
        public Color HotExpandLineColor { get; set; }
        public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
        public Color HotGripDarkColor { get; set; }
        public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
        public Color HotGripLightColor { get; set; }
        public eColorSchemePart HotGripLightColorSchemePart { get; set; }
        public eSplitterStyle Style { get; set; }
    }

    /// <summary>A tab of a TabControl; choosing it shows its AttachedControl.</summary>
    public class TabItem : BaseItem
    {
        public TabItem(IContainer container)
        {
            container.Add(this);
        }

        protected override ToolStripItem CreateToolStripItem()
        {
            return new ToolStripButton();
        }

        public Control AttachedControl { get; set; }

        protected override void OnClick(EventArgs e)
        {
            TabControl tabControl = ParentCollection != null ? ParentCollection.Owner as TabControl : null;
            if (tabControl != null)
            {
                tabControl.SelectedTab = this;
            }
            base.OnClick(e);
        }
    }

    public class TabControlPanel : Panel
    {
        private ItemStyle m_style = new ItemStyle();

        public ItemStyle Style
        {
            get { return m_style; }
        }

        public TabItem TabItem { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            m_style.Paint(this, e);
        }
    }

    public class TabStripTabChangingEventArgs : EventArgs
    {
        public TabStripTabChangingEventArgs(TabItem newTab)
        {
            NewTab = newTab;
        }

        public TabItem NewTab { get; private set; }
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// These arguments carry no data in this stub, unlike DotNetBar, whose arguments for this event
    /// give the old and the new tab.
    /// </summary>
    public class TabStripTabChangedEventArgs : EventArgs
    {
    }

    /// <summary>The row of tab buttons of a TabControl.</summary>
    public class TabStrip : ToolStrip
    {
        public delegate void SelectedTabChangingEventHandler(object sender, TabStripTabChangingEventArgs e);
        public delegate void SelectedTabChangedEventHandler(object sender, TabStripTabChangedEventArgs e);
    }

    /// <summary>Tabbed panels. Until EndInit the designer's choice of tab is taken without events.</summary>
    public class TabControl : Control, ISupportInitialize
    {
        private TabStrip m_strip = new TabStrip();
        private SubItemsCollection m_tabs;
        private TabItem m_selected;
        private int m_selectedIndex = -1;
        private bool m_initialised;
        private Font m_selectedTabFont;

        public event TabStrip.SelectedTabChangingEventHandler SelectedTabChanging;
        public event TabStrip.SelectedTabChangedEventHandler SelectedTabChanged;

        public TabControl()
        {
            m_strip.GripStyle = ToolStripGripStyle.Hidden;
            m_strip.Dock = DockStyle.Top;
            Controls.Add(m_strip);
            m_tabs = new SubItemsCollection(this, m_strip.Items);
            m_tabs.Changed += delegate(object sender, EventArgs e) { SelectedTabIndex = m_selectedIndex; };
        }

        public SubItemsCollection Tabs
        {
            get { return m_tabs; }
        }

        public TabItem SelectedTab
        {
            get { return m_selected; }
            set { Select(value); }
        }

        public int SelectedTabIndex
        {
            get { return m_selected != null ? m_tabs.IndexOf(m_selected) : m_selectedIndex; }
            set
            {
                m_selectedIndex = value;
                if (value >= 0 && value < m_tabs.Count)
                {
                    Select((TabItem)m_tabs[value]);
                }
            }
        }

        public Font SelectedTabFont
        {
            get { return m_selectedTabFont; }
            set { m_selectedTabFont = value; ShowTab(); }
        }

        public eTabStripAlignment TabAlignment
        {
            get { return m_strip.Dock == DockStyle.Bottom ? eTabStripAlignment.Bottom : eTabStripAlignment.Top; }
            set { m_strip.Dock = value == eTabStripAlignment.Bottom ? DockStyle.Bottom : DockStyle.Top; }
        }

        private void Select(TabItem tab)
        {
            if (tab == m_selected)
            {
                return;
            }
            if (m_initialised && SelectedTabChanging != null)
            {
                TabStripTabChangingEventArgs e = new TabStripTabChangingEventArgs(tab);
                SelectedTabChanging(this, e);
                if (e.Cancel)
                {
                    return;
                }
            }
            m_selected = tab;
            ShowTab();
            if (m_initialised && SelectedTabChanged != null)
            {
                SelectedTabChanged(this, new TabStripTabChangedEventArgs());
            }
        }

        private void ShowTab()
        {
            foreach (BaseItem item in m_tabs)
            {
                TabItem tab = (TabItem)item;
                ToolStripButton button = (ToolStripButton)tab.ToolStripItem;
                button.Checked = tab == m_selected;
                button.Font = tab == m_selected && m_selectedTabFont != null ? m_selectedTabFont : m_strip.Font;
                if (tab.AttachedControl != null)
                {
                    tab.AttachedControl.Visible = tab == m_selected;
                }
            }
        }

        // Panels fill what the tab row leaves.
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != m_strip)
            {
                e.Control.BringToFront();
                e.Control.Visible = m_selected != null && m_selected.AttachedControl == e.Control;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            ShowTab();
            m_initialised = true;
        }

        // Look-only settings: kept, not drawn.
        public bool CanReorderTabs { get; set; }
        public eTabStripStyle Style { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }
        public bool ThemeAware { get; set; }
    }
}
