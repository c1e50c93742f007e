/*
 * Hosts an OLAP query workspace: a left dock with the hierarchy field list and filter axis, a
 * right dock with row and column axis panes, and a tab control that switches between a grid, a
 * paged print-layout document and an MDX text view. Assigning the Investigator property wires one
 * investigator into the grid, hierarchy list, axis panes, settings panels and MDX editor,
 * subscribes to its Executed event, and creates the print document if none exists yet. Tab
 * switches control paging on that investigator: the grid tab turns paging on, while print layout
 * and MDX turn it off. The print document takes its paper settings from a pipe-separated options
 * string, and the page buttons step through its pages and set their own enabled state from PageNo
 * and PageCount. MdxMode makes the editor writable and locks the field list and filter controls,
 * and switching back to the grid in that mode re-executes the query.
 */
using DevComponents.DotNetBar;
using CYNEZA.Common.Utils;
using CYNEZA.DocModel;
using CYNEZA.Olap;
using CYNEZA.Olap.Mdx2;
using CYNEZA.Olap.Tools;
using NLS = CYNEZA.Olap.Tools.NLS;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
  /// <summary>
  /// Every member beyond the constructor is internal or private, so only code in this assembly
  /// drives the control.
  /// </summary>
  internal class DockingControl : System.Windows.Forms.UserControl
  {
    private System.ComponentModel.IContainer components;
    private DevComponents.DotNetBar.DotNetBarManager m_dockManager;
    private DevComponents.DotNetBar.DockSite m_dockSiteBottom;
    private DevComponents.DotNetBar.DockSite m_dockSiteLeft;
    private DevComponents.DotNetBar.Bar m_hierarchyPane;
    private DevComponents.DotNetBar.PanelDockContainer m_hierarchyPaneContainer;
    private DevComponents.DotNetBar.DockContainerItem dockContainerItem1;
    private DevComponents.DotNetBar.DockSite m_dockSiteRight;
    private DevComponents.DotNetBar.DockSite m_dockSiteTop;
    private DevComponents.DotNetBar.DockSite dockSite5;
    private DevComponents.DotNetBar.DockSite dockSite6;
    private DevComponents.DotNetBar.DockSite dockSite7;
    private DevComponents.DotNetBar.DockSite dockSite8;
    private DevComponents.DotNetBar.PanelDockContainer m_filterPaneContainer;
    private DevComponents.DotNetBar.ExpandableSplitter m_splitter;
    private System.Windows.Forms.Panel m_matrixPanel;
    private System.Windows.Forms.Panel m_filterPanel;
    private DevComponents.DotNetBar.Bar m_rowAxisTaskPane;
    private DevComponents.DotNetBar.PanelDockContainer panelDockContainer1;
    private DevComponents.DotNetBar.DockContainerItem dockContainerItem3;
    private DevComponents.DotNetBar.Bar m_columnAxisTaskPane;
    private DevComponents.DotNetBar.PanelDockContainer panelDockContainer2;
    private DevComponents.DotNetBar.DockContainerItem dockContainerItem4;
    private DevComponents.DotNetBar.TabControl m_queryViewControl;
    private DevComponents.DotNetBar.TabControlPanel m_gridViewPanel;
    private DevComponents.DotNetBar.TabItem m_gridViewTab;
    private DevComponents.DotNetBar.TabControlPanel m_mdxPanel;
    private DevComponents.DotNetBar.TabItem m_mdxTab;
    private DevComponents.DotNetBar.TabControlPanel m_printLayoutPanel;
    private DevComponents.DotNetBar.TabItem m_printLayoutTab;
    private CYNEZA.DocModel.DocView m_docView;
    private CYNEZA.Olap.Mdx2.MdxEditControl m_mdxEditControl;
    /// <summary>
    /// Created when the field is initialized, so the constructor can place it into the hierarchy
    /// pane container right after InitializeComponent.
    /// </summary>
    private HierarchySelectionControl m_hierarchySelectionControl = new HierarchySelectionControl();
    private System.Windows.Forms.Panel m_documentNavigationPanel;
    private System.Windows.Forms.Panel m_navigationControlPanel;
    private DevComponents.DotNetBar.ButtonX m_documentLastPage;
    private DevComponents.DotNetBar.ButtonX m_documentNextPage;
    private DevComponents.DotNetBar.ButtonX m_documentPreviousPage;
    private DevComponents.DotNetBar.ButtonX m_documentFirstPage;
    private System.Windows.Forms.Panel panel2;
    private DevComponents.DotNetBar.Bar m_filterPane;
    private DevComponents.DotNetBar.DockContainerItem Filter;
    private OlapGridControl m_olapGridControl;
    /// <summary>
    /// The constructor puts the column pane into panelDockContainer2 and the row pane into
    /// panelDockContainer1.
    /// </summary>
    private AxisTaskPane m_columnAxisControl = new AxisTaskPane();
    private AxisTaskPane m_rowAxisControl = new AxisTaskPane();

    /// <summary>
    /// Only stored and returned by SpreadsheetMode; nothing else in this class reads it.
    /// </summary>
    private bool m_spreadsheetMode = true;
    /// <summary>
    /// Read only when a non-null investigator is assigned, to decide whether the print-layout tab
    /// becomes visible.
    /// </summary>
    private bool m_printLayout = true;
    /// <summary>
    /// Stays null until an investigator is assigned, and is rebuilt on each assignment around that
    /// investigator's slicer axis; the MdxMode setter uses it, so Investigator must be set first.
    /// </summary>
    private AxisLayoutControl m_filterAxisControl;
    private AxisSettingsPanel m_columnSettingsPanel;
    private AxisSettingsPanel m_rowSettingsPanel;
    private AxisSettingsPanel m_filterSettingsPanel;

    internal DockingControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // The three settings panels are all docked Top above the fill-docked matrix panel; WinForms
      // docks the last-added control first, so the column panel ends up above the row panel, which
      // sits above the filter panel.
      m_filterSettingsPanel = new AxisSettingsPanel();
      this.m_gridViewPanel.Controls.Add(m_filterSettingsPanel);
      m_filterSettingsPanel.Dock = DockStyle.Top;
      m_rowSettingsPanel = new AxisSettingsPanel();
      this.m_gridViewPanel.Controls.Add(m_rowSettingsPanel);
      m_rowSettingsPanel.Dock = DockStyle.Top;
      m_columnSettingsPanel = new AxisSettingsPanel();
      this.m_gridViewPanel.Controls.Add(m_columnSettingsPanel);
      m_columnSettingsPanel.Dock = DockStyle.Top;
      m_columnSettingsPanel.Show();
      m_rowSettingsPanel.Show();
      m_filterSettingsPanel.Show();
      // The grid is built in code rather than in the designer, fills the matrix panel and takes
      // its number format from the options singleton.
      m_olapGridControl = new OlapGridControl();
      m_matrixPanel.Controls.Add(m_olapGridControl);
      m_olapGridControl.Dock = DockStyle.Fill;
      m_olapGridControl.FormatString = InvestigatorOptions.GetInstance().DefaultFormat;
      m_hierarchyPane.Style = eDotNetBarStyle.Office2007;
      m_hierarchyPane.ThemeAware = true;
      // Pane captions come from the localized string table by index and replace the designer's
      // placeholder texts.
      m_hierarchyPane.Text = NLS.GetString(49);
      m_hierarchyPaneContainer.Controls.Add(m_hierarchySelectionControl);
      m_hierarchySelectionControl.Dock = DockStyle.Fill;
      m_rowAxisTaskPane.Style = eDotNetBarStyle.Office2007;
      m_rowAxisTaskPane.ThemeAware = true;
      m_rowAxisTaskPane.Text = NLS.GetString(50);
      m_columnAxisControl.Dock = DockStyle.Fill;
      this.panelDockContainer2.Controls.Add(m_columnAxisControl);
      m_columnAxisTaskPane.Style = eDotNetBarStyle.Office2007;
      m_columnAxisTaskPane.ThemeAware = true;
      m_columnAxisTaskPane.Text = NLS.GetString(52);
      m_rowAxisControl.Dock = DockStyle.Fill;
      this.panelDockContainer1.Controls.Add(m_rowAxisControl);
      m_filterPane.Style = eDotNetBarStyle.Office2007;
      m_filterPane.ThemeAware = true;
      m_filterPane.Text = NLS.GetString(21);
      // Both axis panes start hidden; RowAxisTaskPane and ColumnAxisTaskPane expose the bars so
      // outside code can show them.
      m_columnAxisTaskPane.Visible = false;
      m_rowAxisTaskPane.Visible = false;
      SetUICulture();
      // The print-layout and MDX tabs stay hidden until a non-null investigator is assigned.
      m_printLayoutTab.Visible = false;
      m_mdxTab.Visible = false;
    }

    /// <summary>
    /// Applies localized captions to the three view tabs; it runs once from the constructor.
    /// </summary>
    private void SetUICulture()
    {
      m_gridViewTab.Text = NLS.GetString(67);
      m_printLayoutTab.Text = NLS.GetString(68);
      m_mdxTab.Text = NLS.GetString(69);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockingControl));
      this.m_dockManager = new DevComponents.DotNetBar.DotNetBarManager(this.components);
      this.m_dockSiteBottom = new DevComponents.DotNetBar.DockSite();
      this.m_dockSiteLeft = new DevComponents.DotNetBar.DockSite();
      this.m_hierarchyPane = new DevComponents.DotNetBar.Bar();
      this.m_hierarchyPaneContainer = new DevComponents.DotNetBar.PanelDockContainer();
      this.dockContainerItem1 = new DevComponents.DotNetBar.DockContainerItem();
      this.m_filterPane = new DevComponents.DotNetBar.Bar();
      this.m_filterPaneContainer = new DevComponents.DotNetBar.PanelDockContainer();
      this.m_filterPanel = new System.Windows.Forms.Panel();
      this.Filter = new DevComponents.DotNetBar.DockContainerItem();
      this.m_dockSiteRight = new DevComponents.DotNetBar.DockSite();
      this.m_rowAxisTaskPane = new DevComponents.DotNetBar.Bar();
      this.panelDockContainer1 = new DevComponents.DotNetBar.PanelDockContainer();
      this.dockContainerItem3 = new DevComponents.DotNetBar.DockContainerItem();
      this.m_columnAxisTaskPane = new DevComponents.DotNetBar.Bar();
      this.panelDockContainer2 = new DevComponents.DotNetBar.PanelDockContainer();
      this.dockContainerItem4 = new DevComponents.DotNetBar.DockContainerItem();
      this.dockSite8 = new DevComponents.DotNetBar.DockSite();
      this.dockSite5 = new DevComponents.DotNetBar.DockSite();
      this.dockSite6 = new DevComponents.DotNetBar.DockSite();
      this.dockSite7 = new DevComponents.DotNetBar.DockSite();
      this.m_dockSiteTop = new DevComponents.DotNetBar.DockSite();
      this.m_splitter = new DevComponents.DotNetBar.ExpandableSplitter();
      this.m_matrixPanel = new System.Windows.Forms.Panel();
      this.m_queryViewControl = new DevComponents.DotNetBar.TabControl();
      this.m_gridViewPanel = new DevComponents.DotNetBar.TabControlPanel();
      this.m_gridViewTab = new DevComponents.DotNetBar.TabItem(this.components);
      this.m_mdxPanel = new DevComponents.DotNetBar.TabControlPanel();
      this.m_mdxEditControl = new CYNEZA.Olap.Mdx2.MdxEditControl();
      this.m_mdxTab = new DevComponents.DotNetBar.TabItem(this.components);
      this.m_printLayoutPanel = new DevComponents.DotNetBar.TabControlPanel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.m_docView = new CYNEZA.DocModel.DocView();
      this.m_documentNavigationPanel = new System.Windows.Forms.Panel();
      this.m_navigationControlPanel = new System.Windows.Forms.Panel();
      this.m_documentLastPage = new DevComponents.DotNetBar.ButtonX();
      this.m_documentNextPage = new DevComponents.DotNetBar.ButtonX();
      this.m_documentPreviousPage = new DevComponents.DotNetBar.ButtonX();
      this.m_documentFirstPage = new DevComponents.DotNetBar.ButtonX();
      this.m_printLayoutTab = new DevComponents.DotNetBar.TabItem(this.components);
      this.m_dockSiteLeft.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_hierarchyPane)).BeginInit();
      this.m_hierarchyPane.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_filterPane)).BeginInit();
      this.m_filterPane.SuspendLayout();
      this.m_filterPaneContainer.SuspendLayout();
      this.m_dockSiteRight.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_rowAxisTaskPane)).BeginInit();
      this.m_rowAxisTaskPane.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_columnAxisTaskPane)).BeginInit();
      this.m_columnAxisTaskPane.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_queryViewControl)).BeginInit();
      this.m_queryViewControl.SuspendLayout();
      this.m_gridViewPanel.SuspendLayout();
      this.m_mdxPanel.SuspendLayout();
      this.m_printLayoutPanel.SuspendLayout();
      this.panel2.SuspendLayout();
      this.m_documentNavigationPanel.SuspendLayout();
      this.m_navigationControlPanel.SuspendLayout();
      this.SuspendLayout();
      // m_dockManager
      this.m_dockManager.AutoDispatchShortcuts.AddRange(new DevComponents.DotNetBar.eShortcut[] {
            DevComponents.DotNetBar.eShortcut.F1,
            DevComponents.DotNetBar.eShortcut.CtrlC,
            DevComponents.DotNetBar.eShortcut.CtrlA,
            DevComponents.DotNetBar.eShortcut.CtrlV,
            DevComponents.DotNetBar.eShortcut.CtrlX,
            DevComponents.DotNetBar.eShortcut.CtrlZ,
            DevComponents.DotNetBar.eShortcut.CtrlY,
            DevComponents.DotNetBar.eShortcut.Del,
            DevComponents.DotNetBar.eShortcut.Ins});
      this.m_dockManager.BottomDockSite = this.m_dockSiteBottom;
      this.m_dockManager.DefinitionName = strings.idsFPcalculationcurrentpass;
      this.m_dockManager.EnableFullSizeDock = false;
      this.m_dockManager.LeftDockSite = this.m_dockSiteLeft;
      this.m_dockManager.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
      this.m_dockManager.ParentForm = null;
      this.m_dockManager.ParentUserControl = this;
      this.m_dockManager.RightDockSite = this.m_dockSiteRight;
      this.m_dockManager.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
      this.m_dockManager.ToolbarBottomDockSite = this.dockSite8;
      this.m_dockManager.ToolbarLeftDockSite = this.dockSite5;
      this.m_dockManager.ToolbarRightDockSite = this.dockSite6;
      this.m_dockManager.ToolbarTopDockSite = this.dockSite7;
      this.m_dockManager.TopDockSite = this.m_dockSiteTop;
      // m_dockSiteBottom
      this.m_dockSiteBottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
      this.m_dockSiteBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.m_dockSiteBottom.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
      this.m_dockSiteBottom.Location = new System.Drawing.Point(0, 450);
      this.m_dockSiteBottom.Name = "m_dockSiteBottom";
      this.m_dockSiteBottom.Size = new System.Drawing.Size(862, 0);
      this.m_dockSiteBottom.TabIndex = 3;
      this.m_dockSiteBottom.TabStop = false;
      // m_dockSiteLeft
      this.m_dockSiteLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
      this.m_dockSiteLeft.Controls.Add(this.m_hierarchyPane);
      this.m_dockSiteLeft.Controls.Add(this.m_filterPane);
      this.m_dockSiteLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.m_dockSiteLeft.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer(new DevComponents.DotNetBar.DocumentBaseContainer[] {
            new DevComponents.DotNetBar.DocumentBarContainer(this.m_hierarchyPane, 237, 268),
            new DevComponents.DotNetBar.DocumentBarContainer(this.m_filterPane, 237, 179)}, DevComponents.DotNetBar.eOrientation.Vertical);
      this.m_dockSiteLeft.Location = new System.Drawing.Point(0, 0);
      this.m_dockSiteLeft.MinimumSize = new System.Drawing.Size(240, 0);
      this.m_dockSiteLeft.Name = "m_dockSiteLeft";
      this.m_dockSiteLeft.Size = new System.Drawing.Size(240, 450);
      this.m_dockSiteLeft.TabIndex = 0;
      this.m_dockSiteLeft.TabStop = false;
      // m_hierarchyPane
      this.m_hierarchyPane.AccessibleDescription = "DotNetBar Bar (m_hierarchyPane)";
      this.m_hierarchyPane.AccessibleName = "DotNetBar Bar";
      this.m_hierarchyPane.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
      this.m_hierarchyPane.CanAutoHide = false;
      this.m_hierarchyPane.Controls.Add(this.m_hierarchyPaneContainer);
      this.m_hierarchyPane.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
      this.m_hierarchyPane.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.dockContainerItem1});
      this.m_hierarchyPane.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
      this.m_hierarchyPane.Location = new System.Drawing.Point(0, 0);
      this.m_hierarchyPane.Name = "m_hierarchyPane";
      this.m_hierarchyPane.Size = new System.Drawing.Size(237, 268);
      this.m_hierarchyPane.Stretch = true;
      this.m_hierarchyPane.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
      this.m_hierarchyPane.TabIndex = 0;
      this.m_hierarchyPane.TabStop = false;
      this.m_hierarchyPane.Text = "Field List";
      // m_hierarchyPaneContainer
      this.m_hierarchyPaneContainer.Location = new System.Drawing.Point(3, 23);
      this.m_hierarchyPaneContainer.Name = "m_hierarchyPaneContainer";
      this.m_hierarchyPaneContainer.Size = new System.Drawing.Size(231, 242);
      this.m_hierarchyPaneContainer.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.m_hierarchyPaneContainer.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
      this.m_hierarchyPaneContainer.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
      this.m_hierarchyPaneContainer.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
      this.m_hierarchyPaneContainer.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
      this.m_hierarchyPaneContainer.Style.GradientAngle = 90;
      this.m_hierarchyPaneContainer.TabIndex = 0;
      this.m_hierarchyPaneContainer.Text = "Hierarchies";
      // dockContainerItem1
      this.dockContainerItem1.Control = this.m_hierarchyPaneContainer;
      this.dockContainerItem1.Name = "dockContainerItem1";
      this.dockContainerItem1.Text = "Fields";
      // m_filterPane
      this.m_filterPane.AccessibleDescription = "DotNetBar Bar (m_filterPane)";
      this.m_filterPane.AccessibleName = "DotNetBar Bar";
      this.m_filterPane.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
      this.m_filterPane.CanAutoHide = false;
      this.m_filterPane.Controls.Add(this.m_filterPaneContainer);
      this.m_filterPane.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
      this.m_filterPane.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.Filter});
      this.m_filterPane.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
      this.m_filterPane.Location = new System.Drawing.Point(0, 271);
      this.m_filterPane.Name = "m_filterPane";
      this.m_filterPane.Size = new System.Drawing.Size(237, 179);
      this.m_filterPane.Stretch = true;
      this.m_filterPane.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
      this.m_filterPane.TabIndex = 1;
      this.m_filterPane.TabStop = false;
      this.m_filterPane.Text = "Filter";
      // m_filterPaneContainer
      this.m_filterPaneContainer.CanvasColor = System.Drawing.SystemColors.Window;
      this.m_filterPaneContainer.Controls.Add(this.m_filterPanel);
      this.m_filterPaneContainer.Location = new System.Drawing.Point(3, 23);
      this.m_filterPaneContainer.Name = "m_filterPaneContainer";
      this.m_filterPaneContainer.Size = new System.Drawing.Size(231, 153);
      this.m_filterPaneContainer.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.m_filterPaneContainer.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
      this.m_filterPaneContainer.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
      this.m_filterPaneContainer.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
      this.m_filterPaneContainer.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
      this.m_filterPaneContainer.Style.GradientAngle = 90;
      this.m_filterPaneContainer.TabIndex = 0;
      // m_filterPanel
      this.m_filterPanel.BackColor = System.Drawing.SystemColors.Window;
      this.m_filterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_filterPanel.Location = new System.Drawing.Point(0, 0);
      this.m_filterPanel.Name = "m_filterPanel";
      this.m_filterPanel.Size = new System.Drawing.Size(231, 153);
      this.m_filterPanel.TabIndex = 0;
      // Filter
      this.Filter.Control = this.m_filterPaneContainer;
      this.Filter.Name = "Filter";
      this.Filter.Text = "Filter";
      // m_dockSiteRight
      this.m_dockSiteRight.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
      this.m_dockSiteRight.Controls.Add(this.m_rowAxisTaskPane);
      this.m_dockSiteRight.Controls.Add(this.m_columnAxisTaskPane);
      this.m_dockSiteRight.Dock = System.Windows.Forms.DockStyle.Right;
      this.m_dockSiteRight.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer(new DevComponents.DotNetBar.DocumentBaseContainer[] {
            new DevComponents.DotNetBar.DocumentBarContainer(this.m_rowAxisTaskPane, 250, 214),
            new DevComponents.DotNetBar.DocumentBarContainer(this.m_columnAxisTaskPane, 250, 233)}, DevComponents.DotNetBar.eOrientation.Vertical);
      this.m_dockSiteRight.Location = new System.Drawing.Point(609, 0);
      this.m_dockSiteRight.Name = "m_dockSiteRight";
      this.m_dockSiteRight.Size = new System.Drawing.Size(253, 450);
      this.m_dockSiteRight.TabIndex = 1;
      this.m_dockSiteRight.TabStop = false;
      // m_rowAxisTaskPane
      this.m_rowAxisTaskPane.AccessibleDescription = "DotNetBar Bar (m_rowAxisTaskPane)";
      this.m_rowAxisTaskPane.AccessibleName = "DotNetBar Bar";
      this.m_rowAxisTaskPane.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
      this.m_rowAxisTaskPane.CanAutoHide = false;
      this.m_rowAxisTaskPane.CanHide = true;
      this.m_rowAxisTaskPane.Controls.Add(this.panelDockContainer1);
      this.m_rowAxisTaskPane.DockOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
      this.m_rowAxisTaskPane.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
      this.m_rowAxisTaskPane.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.dockContainerItem3});
      this.m_rowAxisTaskPane.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
      this.m_rowAxisTaskPane.Location = new System.Drawing.Point(3, 0);
      this.m_rowAxisTaskPane.MinimumSize = new System.Drawing.Size(240, 0);
      this.m_rowAxisTaskPane.Name = "m_rowAxisTaskPane";
      this.m_rowAxisTaskPane.Size = new System.Drawing.Size(250, 214);
      this.m_rowAxisTaskPane.Stretch = true;
      this.m_rowAxisTaskPane.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
      this.m_rowAxisTaskPane.TabIndex = 0;
      this.m_rowAxisTaskPane.TabStop = false;
      this.m_rowAxisTaskPane.Text = "dockContainerItem3";
      // panelDockContainer1
      this.panelDockContainer1.Location = new System.Drawing.Point(3, 23);
      this.panelDockContainer1.Name = "panelDockContainer1";
      this.panelDockContainer1.Size = new System.Drawing.Size(244, 188);
      this.panelDockContainer1.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.panelDockContainer1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
      this.panelDockContainer1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
      this.panelDockContainer1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
      this.panelDockContainer1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
      this.panelDockContainer1.Style.GradientAngle = 90;
      this.panelDockContainer1.TabIndex = 0;
      // dockContainerItem3
      this.dockContainerItem3.Control = this.panelDockContainer1;
      this.dockContainerItem3.Name = "dockContainerItem3";
      this.dockContainerItem3.Text = "dockContainerItem3";
      // m_columnAxisTaskPane
      this.m_columnAxisTaskPane.AccessibleDescription = "DotNetBar Bar (m_columnAxisTaskPane)";
      this.m_columnAxisTaskPane.AccessibleName = "DotNetBar Bar";
      this.m_columnAxisTaskPane.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
      this.m_columnAxisTaskPane.AutoSyncBarCaption = true;
      this.m_columnAxisTaskPane.CanAutoHide = false;
      this.m_columnAxisTaskPane.CanHide = true;
      this.m_columnAxisTaskPane.Controls.Add(this.panelDockContainer2);
      this.m_columnAxisTaskPane.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
      this.m_columnAxisTaskPane.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.dockContainerItem4});
      this.m_columnAxisTaskPane.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
      this.m_columnAxisTaskPane.Location = new System.Drawing.Point(3, 217);
      this.m_columnAxisTaskPane.Name = "m_columnAxisTaskPane";
      this.m_columnAxisTaskPane.Size = new System.Drawing.Size(250, 233);
      this.m_columnAxisTaskPane.Stretch = true;
      this.m_columnAxisTaskPane.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
      this.m_columnAxisTaskPane.TabIndex = 1;
      this.m_columnAxisTaskPane.TabStop = false;
      this.m_columnAxisTaskPane.Text = "dockContainerItem4";
      // panelDockContainer2
      this.panelDockContainer2.Location = new System.Drawing.Point(3, 23);
      this.panelDockContainer2.Name = "panelDockContainer2";
      this.panelDockContainer2.Size = new System.Drawing.Size(244, 207);
      this.panelDockContainer2.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.panelDockContainer2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
      this.panelDockContainer2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
      this.panelDockContainer2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
      this.panelDockContainer2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
      this.panelDockContainer2.Style.GradientAngle = 90;
      this.panelDockContainer2.TabIndex = 0;
      // dockContainerItem4
      this.dockContainerItem4.Control = this.panelDockContainer2;
      this.dockContainerItem4.Name = "dockContainerItem4";
      this.dockContainerItem4.Text = "dockContainerItem4";
      // dockSite8
      this.dockSite8.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
      this.dockSite8.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.dockSite8.Location = new System.Drawing.Point(0, 450);
      this.dockSite8.Name = "dockSite8";
      this.dockSite8.Size = new System.Drawing.Size(862, 0);
      this.dockSite8.TabIndex = 7;
      this.dockSite8.TabStop = false;
      // dockSite5
      this.dockSite5.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
      this.dockSite5.Dock = System.Windows.Forms.DockStyle.Left;
      this.dockSite5.Location = new System.Drawing.Point(0, 0);
      this.dockSite5.Name = "dockSite5";
      this.dockSite5.Size = new System.Drawing.Size(0, 450);
      this.dockSite5.TabIndex = 4;
      this.dockSite5.TabStop = false;
      // dockSite6
      this.dockSite6.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
      this.dockSite6.Dock = System.Windows.Forms.DockStyle.Right;
      this.dockSite6.Location = new System.Drawing.Point(862, 0);
      this.dockSite6.Name = "dockSite6";
      this.dockSite6.Size = new System.Drawing.Size(0, 450);
      this.dockSite6.TabIndex = 5;
      this.dockSite6.TabStop = false;
      // dockSite7
      this.dockSite7.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
      this.dockSite7.Dock = System.Windows.Forms.DockStyle.Top;
      this.dockSite7.Location = new System.Drawing.Point(0, 0);
      this.dockSite7.Name = "dockSite7";
      this.dockSite7.Size = new System.Drawing.Size(862, 0);
      this.dockSite7.TabIndex = 6;
      this.dockSite7.TabStop = false;
      // m_dockSiteTop
      this.m_dockSiteTop.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
      this.m_dockSiteTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_dockSiteTop.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
      this.m_dockSiteTop.Location = new System.Drawing.Point(0, 0);
      this.m_dockSiteTop.Name = "m_dockSiteTop";
      this.m_dockSiteTop.Size = new System.Drawing.Size(862, 0);
      this.m_dockSiteTop.TabIndex = 2;
      this.m_dockSiteTop.TabStop = false;
      // m_splitter
      this.m_splitter.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
      this.m_splitter.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.m_splitter.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.m_splitter.ExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
      this.m_splitter.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.m_splitter.ExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
      this.m_splitter.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
      this.m_splitter.GripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
      this.m_splitter.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
      this.m_splitter.GripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
      this.m_splitter.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
      this.m_splitter.HotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(151)))), ((int)(((byte)(61)))));
      this.m_splitter.HotBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(184)))), ((int)(((byte)(94)))));
      this.m_splitter.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
      this.m_splitter.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
      this.m_splitter.HotExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
      this.m_splitter.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.m_splitter.HotExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
      this.m_splitter.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
      this.m_splitter.HotGripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
      this.m_splitter.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.m_splitter.HotGripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
      this.m_splitter.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
      this.m_splitter.Location = new System.Drawing.Point(240, 0);
      this.m_splitter.Name = "m_splitter";
      this.m_splitter.Size = new System.Drawing.Size(5, 450);
      this.m_splitter.Style = DevComponents.DotNetBar.eSplitterStyle.Office2007;
      this.m_splitter.TabIndex = 8;
      this.m_splitter.TabStop = false;
      this.m_splitter.ExpandedChanged += new DevComponents.DotNetBar.ExpandChangeEventHandler(this.m_splitter_ExpandedChanged);
      // m_matrixPanel
      this.m_matrixPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_matrixPanel.Location = new System.Drawing.Point(1, 1);
      this.m_matrixPanel.Name = "m_matrixPanel";
      this.m_matrixPanel.Size = new System.Drawing.Size(362, 426);
      this.m_matrixPanel.TabIndex = 9;
      // m_queryViewControl
      this.m_queryViewControl.CanReorderTabs = false;
      this.m_queryViewControl.Controls.Add(this.m_gridViewPanel);
      this.m_queryViewControl.Controls.Add(this.m_mdxPanel);
      this.m_queryViewControl.Controls.Add(this.m_printLayoutPanel);
      this.m_queryViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_queryViewControl.Location = new System.Drawing.Point(245, 0);
      this.m_queryViewControl.Name = "m_queryViewControl";
      this.m_queryViewControl.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      this.m_queryViewControl.SelectedTabIndex = 0;
      this.m_queryViewControl.Size = new System.Drawing.Size(364, 450);
      this.m_queryViewControl.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
      this.m_queryViewControl.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Bottom;
      this.m_queryViewControl.TabIndex = 10;
      this.m_queryViewControl.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
      this.m_queryViewControl.Tabs.Add(this.m_gridViewTab);
      this.m_queryViewControl.Tabs.Add(this.m_printLayoutTab);
      this.m_queryViewControl.Tabs.Add(this.m_mdxTab);
      this.m_queryViewControl.Text = "Query View";
      this.m_queryViewControl.ThemeAware = true;
      this.m_queryViewControl.SelectedTabChanging += new DevComponents.DotNetBar.TabStrip.SelectedTabChangingEventHandler(this.m_queryViewControl_SelectedTabChanging);
      this.m_queryViewControl.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(this.m_queryViewControl_SelectedTabChanged);
      // m_gridViewPanel
      this.m_gridViewPanel.Controls.Add(this.m_matrixPanel);
      this.m_gridViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_gridViewPanel.Location = new System.Drawing.Point(0, 0);
      this.m_gridViewPanel.Name = "m_gridViewPanel";
      this.m_gridViewPanel.Padding = new System.Windows.Forms.Padding(1);
      this.m_gridViewPanel.Size = new System.Drawing.Size(364, 428);
      this.m_gridViewPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
      this.m_gridViewPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
      this.m_gridViewPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.m_gridViewPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
      this.m_gridViewPanel.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Top;
      this.m_gridViewPanel.Style.GradientAngle = -90;
      this.m_gridViewPanel.TabIndex = 1;
      this.m_gridViewPanel.TabItem = this.m_gridViewTab;
      // m_gridViewTab
      this.m_gridViewTab.AttachedControl = this.m_gridViewPanel;
      this.m_gridViewTab.Name = "m_gridViewTab";
      this.m_gridViewTab.Text = "Grid View";
      // m_mdxPanel
      this.m_mdxPanel.Controls.Add(this.m_mdxEditControl);
      this.m_mdxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_mdxPanel.Location = new System.Drawing.Point(0, 0);
      this.m_mdxPanel.Name = "m_mdxPanel";
      this.m_mdxPanel.Padding = new System.Windows.Forms.Padding(1);
      this.m_mdxPanel.Size = new System.Drawing.Size(364, 428);
      this.m_mdxPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
      this.m_mdxPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
      this.m_mdxPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.m_mdxPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
      this.m_mdxPanel.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Top;
      this.m_mdxPanel.Style.GradientAngle = -90;
      this.m_mdxPanel.TabIndex = 3;
      this.m_mdxPanel.TabItem = this.m_mdxTab;
      this.m_mdxPanel.Text = "Mdx";
      // m_mdxEditControl
      this.m_mdxEditControl.AliasColor = System.Drawing.Color.DarkOrchid;
      this.m_mdxEditControl.AliasMode = CYNEZA.Olap.Mdx2.MdxParser.AliasMode.Mdx;
      this.m_mdxEditControl.CommentColor = System.Drawing.Color.SeaGreen;
      this.m_mdxEditControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_mdxEditControl.FunctionColor = System.Drawing.Color.Brown;
      this.m_mdxEditControl.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(218)))), ((int)(((byte)(255)))));
      this.m_mdxEditControl.Investigator = null;
      this.m_mdxEditControl.ShowsAliases = false;
      this.m_mdxEditControl.KeywordColor = System.Drawing.Color.Blue;
      this.m_mdxEditControl.LineNumbers = false;
      this.m_mdxEditControl.Location = new System.Drawing.Point(1, 1);
      this.m_mdxEditControl.MdxExpression = strings.idsFPcalculationcurrentpass;
      this.m_mdxEditControl.Name = "m_mdxEditControl";
      this.m_mdxEditControl.ReadOnly = true;
      this.m_mdxEditControl.SelectionLength = 0;
      this.m_mdxEditControl.SelectionStart = 0;
      this.m_mdxEditControl.SelectStatement = true;
      this.m_mdxEditControl.SetColor = System.Drawing.Color.Orange;
      this.m_mdxEditControl.SingleSelectOnly = false;
      this.m_mdxEditControl.Size = new System.Drawing.Size(362, 426);
      this.m_mdxEditControl.StringColor = System.Drawing.Color.Red;
      this.m_mdxEditControl.TabIndex = 0;
      this.m_mdxEditControl.TextColor = System.Drawing.Color.Black;
      this.m_mdxEditControl.WordWrap = false;
      // m_mdxTab
      this.m_mdxTab.AttachedControl = this.m_mdxPanel;
      this.m_mdxTab.Name = "m_mdxTab";
      this.m_mdxTab.Text = "Mdx";
      // m_printLayoutPanel
      this.m_printLayoutPanel.Controls.Add(this.panel2);
      this.m_printLayoutPanel.Controls.Add(this.m_documentNavigationPanel);
      this.m_printLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_printLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.m_printLayoutPanel.Name = "m_printLayoutPanel";
      this.m_printLayoutPanel.Padding = new System.Windows.Forms.Padding(1);
      this.m_printLayoutPanel.Size = new System.Drawing.Size(364, 428);
      this.m_printLayoutPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
      this.m_printLayoutPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
      this.m_printLayoutPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.m_printLayoutPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
      this.m_printLayoutPanel.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Top;
      this.m_printLayoutPanel.Style.GradientAngle = -90;
      this.m_printLayoutPanel.TabIndex = 2;
      this.m_printLayoutPanel.TabItem = this.m_printLayoutTab;
      // panel2
      this.panel2.Controls.Add(this.m_docView);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(1, 1);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(362, 408);
      this.panel2.TabIndex = 2;
      // m_docView
      this.m_docView.AllowNavigation = true;
      this.m_docView.AutoScroll = true;
      this.m_docView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(130)))), ((int)(((byte)(165)))), ((int)(((byte)(209)))));
      this.m_docView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_docView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_docView.Document = null;
      this.m_docView.FileName = null;
      this.m_docView.Location = new System.Drawing.Point(0, 0);
      this.m_docView.Name = "m_docView";
      this.m_docView.ScaleFactor = 1F;
      this.m_docView.Size = new System.Drawing.Size(362, 408);
      this.m_docView.TabIndex = 0;
      // m_documentNavigationPanel
      this.m_documentNavigationPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
      this.m_documentNavigationPanel.Controls.Add(this.m_navigationControlPanel);
      this.m_documentNavigationPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.m_documentNavigationPanel.Location = new System.Drawing.Point(1, 409);
      this.m_documentNavigationPanel.Name = "m_documentNavigationPanel";
      this.m_documentNavigationPanel.Size = new System.Drawing.Size(362, 18);
      this.m_documentNavigationPanel.TabIndex = 1;
      this.m_documentNavigationPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.m_documentNavigationPanel_Paint);
      this.m_documentNavigationPanel.Resize += new System.EventHandler(this.m_documentNavigationPanel_Resize);
      // m_navigationControlPanel
      this.m_navigationControlPanel.Controls.Add(this.m_documentLastPage);
      this.m_navigationControlPanel.Controls.Add(this.m_documentNextPage);
      this.m_navigationControlPanel.Controls.Add(this.m_documentPreviousPage);
      this.m_navigationControlPanel.Controls.Add(this.m_documentFirstPage);
      this.m_navigationControlPanel.Location = new System.Drawing.Point(140, 2);
      this.m_navigationControlPanel.Name = "m_navigationControlPanel";
      this.m_navigationControlPanel.Size = new System.Drawing.Size(68, 16);
      this.m_navigationControlPanel.TabIndex = 4;
      // m_documentLastPage
      this.m_documentLastPage.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_documentLastPage.Image = ((System.Drawing.Image)(resources.GetObject("m_documentLastPage.Image")));
      this.m_documentLastPage.Location = new System.Drawing.Point(51, 0);
      this.m_documentLastPage.Name = "m_documentLastPage";
      this.m_documentLastPage.Size = new System.Drawing.Size(16, 16);
      this.m_documentLastPage.TabIndex = 7;
      this.m_documentLastPage.Click += new System.EventHandler(this.m_documentLastPage_Click);
      // m_documentNextPage
      this.m_documentNextPage.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_documentNextPage.Image = ((System.Drawing.Image)(resources.GetObject("m_documentNextPage.Image")));
      this.m_documentNextPage.Location = new System.Drawing.Point(34, 0);
      this.m_documentNextPage.Name = "m_documentNextPage";
      this.m_documentNextPage.Size = new System.Drawing.Size(16, 16);
      this.m_documentNextPage.TabIndex = 6;
      this.m_documentNextPage.Click += new System.EventHandler(this.m_documentNextPage_Click);
      // m_documentPreviousPage
      this.m_documentPreviousPage.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_documentPreviousPage.Image = ((System.Drawing.Image)(resources.GetObject("m_documentPreviousPage.Image")));
      this.m_documentPreviousPage.Location = new System.Drawing.Point(17, 0);
      this.m_documentPreviousPage.Name = "m_documentPreviousPage";
      this.m_documentPreviousPage.Size = new System.Drawing.Size(16, 16);
      this.m_documentPreviousPage.TabIndex = 5;
      this.m_documentPreviousPage.Click += new System.EventHandler(this.m_documetPreviousPage_Click);
      // m_documentFirstPage
      this.m_documentFirstPage.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_documentFirstPage.Image = ((System.Drawing.Image)(resources.GetObject("m_documentFirstPage.Image")));
      this.m_documentFirstPage.Location = new System.Drawing.Point(0, 0);
      this.m_documentFirstPage.Name = "m_documentFirstPage";
      this.m_documentFirstPage.Size = new System.Drawing.Size(16, 16);
      this.m_documentFirstPage.TabIndex = 4;
      this.m_documentFirstPage.Click += new System.EventHandler(this.m_documentFirstPage_Click);
      // m_printLayoutTab
      this.m_printLayoutTab.AttachedControl = this.m_printLayoutPanel;
      this.m_printLayoutTab.Name = "m_printLayoutTab";
      this.m_printLayoutTab.Text = "Print Layout";
      // DockingControl
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_queryViewControl);
      this.Controls.Add(this.m_splitter);
      this.Controls.Add(this.m_dockSiteLeft);
      this.Controls.Add(this.m_dockSiteRight);
      this.Controls.Add(this.m_dockSiteTop);
      this.Controls.Add(this.m_dockSiteBottom);
      this.Controls.Add(this.dockSite5);
      this.Controls.Add(this.dockSite6);
      this.Controls.Add(this.dockSite7);
      this.Controls.Add(this.dockSite8);
      this.Name = "DockingControl";
      this.Size = new System.Drawing.Size(862, 450);
      this.m_dockSiteLeft.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_hierarchyPane)).EndInit();
      this.m_hierarchyPane.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_filterPane)).EndInit();
      this.m_filterPane.ResumeLayout(false);
      this.m_filterPaneContainer.ResumeLayout(false);
      this.m_dockSiteRight.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_rowAxisTaskPane)).EndInit();
      this.m_rowAxisTaskPane.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_columnAxisTaskPane)).EndInit();
      this.m_columnAxisTaskPane.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_queryViewControl)).EndInit();
      this.m_queryViewControl.ResumeLayout(false);
      this.m_gridViewPanel.ResumeLayout(false);
      this.m_mdxPanel.ResumeLayout(false);
      this.m_printLayoutPanel.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.m_documentNavigationPanel.ResumeLayout(false);
      this.m_navigationControlPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Values follow the tab order set up by Tabs.Add in InitializeComponent: grid at index 0,
    /// print layout at 1, MDX at 2.
    /// </summary>
    internal enum ViewType
    {
      GridView,
      PrintLayout,
      Mdx
    }

    /// <summary>
    /// Swallows Tab and Shift+Tab before any hosted control sees them, so keyboard focus never
    /// moves between children; all other keys go to the base handler.
    /// </summary>
    protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
    {
      switch (keyData)
      {
        case System.Windows.Forms.Keys.Tab:
          // disable VK_TAB processing for everything
          return true;
        // In Keys, Back (8) ORed with LButton (1) equals Tab (9), so with Shift this case matches
        // Shift+Tab.
        case System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.LButton:
          // disable SHIFT + VK_TAB processing
          return true;
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }

    internal ViewType View
    {
      get
      {
        // Any index other than 0 or 1 reads as Mdx.
        switch (m_queryViewControl.SelectedTabIndex)
        {
          case 0:
            return ViewType.GridView;
          case 1:
            return ViewType.PrintLayout;
          default:
            return ViewType.Mdx;
        }
      }
      set
      {
        // Changing SelectedTabIndex raises SelectedTabChanging, which applies its own paging,
        // confirmation and document steps for the new tab.
        switch (value)
        {
          case ViewType.GridView:
            m_queryViewControl.SelectedTabIndex = 0;
            if (m_mdxEditControl.Investigator != null)
            {
              m_mdxEditControl.Investigator.UsePaging = true;
            }
            break;
          case ViewType.PrintLayout:
            if (m_mdxEditControl.Investigator != null)
            {
              m_mdxEditControl.Investigator.UsePaging = false;
            }
            m_queryViewControl.SelectedTabIndex = 1;
            break;
          case ViewType.Mdx:
            if (m_mdxEditControl.Investigator != null)
            {
              m_mdxEditControl.Investigator.UsePaging = false;
            }
            m_queryViewControl.SelectedTabIndex = 2;
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// The editor's ReadOnly flag is the only stored state: writable means MDX mode. The setter
    /// also disables the field list and filter axis and hides the whole left dock.
    /// </summary>
    internal bool MdxMode
    {
      get
      {
        return !m_mdxEditControl.ReadOnly;
      }
      set
      {
        m_mdxEditControl.ReadOnly = !value;
        m_mdxEditControl.MdxMode = value;
        m_hierarchySelectionControl.Enabled = !value;
        m_filterAxisControl.Enabled = !value;
        m_dockSiteLeft.Visible = !value;
      }
    }

    /// <summary>
    /// Only read when an investigator is assigned, so changing it afterwards does not show or hide
    /// the tab by itself.
    /// </summary>
    internal bool PrintLayout
    {
      get
      {
        return m_printLayout;
      }
      set
      {
        m_printLayout = value;
      }
    }

    internal bool SpreadsheetMode
    {
      get
      {
        return m_spreadsheetMode;
      }
      set
      {
        m_spreadsheetMode = value;
      }
    }

    internal DocView DocView
    {
      get
      {
        return m_docView;
      }
    }

    internal QueryDocument QueryDocument
    {
      get
      {
        // Returns null when there is no document; a document of another type would fail this cast.
        return (QueryDocument)m_docView.Document;
      }
      set
      {
        m_docView.Document = value;
      }
    }

    /// <summary>
    /// Collapsing the splitter hides the entire left dock site, and expanding it shows it again.
    /// </summary>
    private void m_splitter_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
    {
      if (e.NewExpandedValue)
      {
        m_dockSiteLeft.Show();
      }
      else
      {
        m_dockSiteLeft.Hide();
      }
    }

    internal Investigator Investigator
    {
      get
      {
        // The hierarchy control holds the same object the setter also hands to the grid and the
        // editor.
        return m_hierarchySelectionControl.Investigator;
      }
      set
      {
        // A null value leaves the current wiring in place and only hides the print-layout and MDX
        // tabs.
        if (value != null)
        {
          // The handler is detached from the previous investigator before the swap, so reassigning
          // does not leave it attached to the old one.
          if(m_olapGridControl.Investigator != null)
          {
            m_olapGridControl.Investigator.Executed -= new EventHandler(Investigator_Executed);
          }
          m_olapGridControl.Investigator = m_hierarchySelectionControl.Investigator = value;
          // The old filter control is dropped and a new one is bound to the new slicer axis.
          m_filterPanel.Controls.Clear();
          m_filterAxisControl = new AxisLayoutControl(value.SlicerAxis);
          m_filterAxisControl.Dock = DockStyle.Fill;
          m_filterPanel.Controls.Add(m_filterAxisControl);
          m_filterPanel.Invalidate();
          m_columnAxisControl.SelectionAxis = value.ColumnAxis;
          m_rowAxisControl.SelectionAxis = value.RowAxis;
          m_columnSettingsPanel.Axis = value.ColumnAxis;
          m_rowSettingsPanel.Axis = value.RowAxis;
          m_filterSettingsPanel.Axis = value.SlicerAxis;
          m_columnSettingsPanel.Refresh();
          // The document is created only once; CreateDocument reads the grid's investigator, which
          // was set just above, so it binds to the new value.
          if(m_docView.Document == null)
          {
            CreateDocument();
          }
          m_mdxEditControl.Investigator = value;
          if(value != null)
          {
            value.Executed += new EventHandler(Investigator_Executed);
          }
          if(m_printLayout)
          {
            m_printLayoutTab.Visible = true;
          }
          m_mdxTab.Visible = true;
        }
        else
        {
          m_printLayoutTab.Visible = false;
          m_mdxTab.Visible = false;
        }
      }
    }

    /// <summary>
    /// After each execution the page buttons are refreshed. If the MDX tab is showing outside MDX
    /// mode, the editor text is regenerated from the executed query, while text the user is editing
    /// in MDX mode is left alone.
    /// </summary>
    private void Investigator_Executed(object sender, EventArgs e)
    {
      UpdateMenuItems();
      if(m_queryViewControl.SelectedTab.Equals(m_mdxTab) && !this.MdxMode)
      {
        m_mdxEditControl.Text = Investigator.FormatMdx(m_olapGridControl.Investigator.Mdx);
      }
    }

    internal OlapGridControl GridControl
    {
      get
      {
        return m_olapGridControl;
      }
    }

    /// <summary>
    /// The three bar-visibility properties invert the panels' SuppressVisible flags.
    /// </summary>
    internal bool ColumnBarVisible
    {
      get
      {
        return !m_columnSettingsPanel.SuppressVisible;
      }
      set
      {
        m_columnSettingsPanel.SuppressVisible = !value;
      }
    }

    internal bool RowBarVisible
    {
      get
      {
        return !m_rowSettingsPanel.SuppressVisible;
      }
      set
      {
        m_rowSettingsPanel.SuppressVisible = !value;
      }
    }

    internal bool FilterBarVisible
    {
      get
      {
        return !m_filterSettingsPanel.SuppressVisible;
      }
      set
      {
        m_filterSettingsPanel.SuppressVisible = !value;
      }
    }

    internal Bar RowAxisTaskPane
    {
      get
      {
        return m_rowAxisTaskPane;
      }
    }

    internal Bar ColumnAxisTaskPane
    {
      get
      {
        return m_columnAxisTaskPane;
      }
    }

    /// <summary>
    /// Empties every child view but keeps the investigator and the document. The filter axis
    /// control may not exist yet, hence the null check.
    /// </summary>
    internal void Clear()
    {
      m_hierarchySelectionControl.Clear();
      m_olapGridControl.Clear();
      m_olapGridControl.Invalidate();
      if (m_filterAxisControl != null)
      {
        m_filterAxisControl.Clear();
      }
      m_rowAxisControl.Clear();
      m_columnAxisControl.Clear();
      m_docView.Invalidate();
      m_filterSettingsPanel.Clear();
      m_columnSettingsPanel.Clear();
      m_rowSettingsPanel.Clear();
    }

    /// <summary>
    /// The page buttons are refreshed only when print layout is selected, then the switch is passed
    /// on as this control's SelectedTabChanged event.
    /// </summary>
    private void m_queryViewControl_SelectedTabChanged(object sender, DevComponents.DotNetBar.TabStripTabChangedEventArgs e)
    {
      if (m_queryViewControl.SelectedTab.Equals(m_printLayoutTab))
      {
        UpdateMenuItems();
      }
      if(SelectedTabChanged != null)
      {
        SelectedTabChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Runs before the switch happens; setting e.Cancel keeps the current tab.
    /// </summary>
    private void m_queryViewControl_SelectedTabChanging(object sender, DevComponents.DotNetBar.TabStripTabChangingEventArgs e)
    {
      // Mdx
      if(e.NewTab.Equals(m_mdxTab))
      {
        if(m_olapGridControl.Investigator != null)
        {          
          m_mdxEditControl.Investigator.UsePaging = false;
          m_mdxEditControl.AliasMode = CYNEZA.Olap.Mdx2.MdxParser.AliasMode.Mdx;
          // In MDX mode the user's text stays. Otherwise OverrideMdx takes priority over the
          // formatted MDX generated by the grid's investigator.
          if(!MdxMode)
          {
            if(this.Investigator.OverrideMdx != null)
            {
              m_mdxEditControl.Text = this.Investigator.OverrideMdx;
            }
            else
            {
              m_mdxEditControl.Text = Investigator.FormatMdx(m_olapGridControl.Investigator.Mdx);
            }
          }
        }
      }
      // Print layout
      else if(e.NewTab.Equals(m_printLayoutTab))
      {
        // test number of columns
        if (m_olapGridControl.Investigator != null)
        {
          // A query with 21 or more columns prompts the user; answering No cancels the switch, and
          // the current tab stays with nothing else changed.
          if (m_olapGridControl.Investigator.ColumnCount > 20)
          {
            // confirm before continuing
            DialogResult result = MessageBox.Show(
              "The query contains > 20 columns. This may not fit on the available page sizes.\n\nDo you want to continue?",
              "Elralia", 
              MessageBoxButtons.YesNo, 
              MessageBoxIcon.Exclamation);
            if (result == DialogResult.No)
            {
              e.Cancel = true;
              return;
            }
          }
        }
        
        m_mdxEditControl.Investigator.UsePaging = false;
        // The document may be missing if no investigator has been assigned yet; it is created
        // here, and Refresh redraws it for the current query.
        if(m_docView.Document == null)
        {
          CreateDocument();
        }
        m_docView.Refresh();
      }
      // Grid view
      else
      {
        // Returning to the grid restores paging; in MDX mode the investigator is executed again so
        // the grid shows current results.
        m_mdxEditControl.Investigator.UsePaging = true;
        if(MdxMode)
        {
          Investigator.Execute();
        }
      }
    }

    /// <summary>
    /// Creates a QueryDocument bound to the grid's investigator, or an empty one, then applies
    /// paper settings from the options string. Its fields are paper size name, orientation name,
    /// and top, bottom, left and right margins. For example, "USLetter|Landscape|10.5|10.5|20|20"
    /// gives letter paper in landscape with 10.5 top and bottom margins and 20 left and right
    /// margins.
    /// </summary>
    internal void CreateDocument()
    {
      if (m_olapGridControl.Investigator != null)
      {
        m_docView.Document = new QueryDocument(m_olapGridControl.Investigator);
      }
      else
      {
        m_docView.Document = new QueryDocument();
      }
      // Print layout
      string sp = InvestigatorOptions.GetInstance().PaperInfo;
      string[] sa = sp.Split('|');
      // default to letter
      PaperSizes paperSize = PaperSizes.USLetter;
      PaperOrientation orientation = PaperOrientation.Portrait;
      float topMargin   = 25.4F;
      float bottomMargin= 25.4F;
      float leftMargin  = 25.4F;
      float rightMargin = 25.4F;
      try
      {
        // The en-US number format makes "12.7" parse with a dot whatever the current culture.
        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
        System.Globalization.NumberFormatInfo nf = 
          (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
        // The fields are parsed in order. A bad or missing field (fewer than six parts) jumps to
        // the catch, keeping the values parsed before it and the defaults after it. For
        // "USLetter|Landscape|abc", orientation stays Landscape and all four margins stay 25.4.
        paperSize    = (PaperSizes)Enum.Parse(typeof(PaperSizes), sa[0]);
        orientation  = (PaperOrientation)Enum.Parse(typeof(PaperOrientation), sa[1]);
        topMargin    = float.Parse(sa[2], nf);
        bottomMargin = float.Parse(sa[3], nf);
        leftMargin   = float.Parse(sa[4], nf);
        rightMargin  = float.Parse(sa[5], nf);
      }
      catch(Exception ex)
      {
        // use defaults
        Logger.LogError(ex, CYNEZALogLevel.Warning);
        paperSize = PaperSizes.USLetter;
      }
      // landscape / portrait
      if(orientation == PaperOrientation.Landscape)
      {
        m_docView.Document.Section.Paper.Landscape = true;
      }
      else
      {
        m_docView.Document.Section.Paper.Landscape = false;
      }
      m_docView.Document.Section.Paper.PaperSize = paperSize;
      m_docView.Document.Section.Paper.TopMargin  = topMargin;
      m_docView.Document.Section.Paper.BottomMargin = bottomMargin;
      m_docView.Document.Section.Paper.LeftMargin = leftMargin;
      m_docView.Document.Section.Paper.RightMargin = rightMargin;
      // An empty document may have no table; when there is one, it copies the grid's format string
      // so the printed numbers match the grid.
      if (((QueryDocument)m_docView.Document).Table != null)
      {
        ((QueryDocument)m_docView.Document).Table.FormatString = GridControl.FormatString;
      }
    }

    /// <summary>
    /// On page 1, First and Previous are disabled; on the last page, Next and Last are disabled, so
    /// a one-page document disables all four. On page 3 of 5, all four are enabled. A null document
    /// leaves the buttons as they are.
    /// </summary>
    private void UpdateMenuItems()
    {
      if(this.QueryDocument != null)
      {
        if(this.QueryDocument.PageNo == 1)
        {
          m_documentFirstPage.Enabled = false;
          m_documentPreviousPage.Enabled = false;
        }
        else
        {
          m_documentFirstPage.Enabled = true;
          m_documentPreviousPage.Enabled = true;
        }
        if(this.QueryDocument.PageNo == this.QueryDocument.PageCount)
        {
          m_documentNextPage.Enabled = false;
          m_documentLastPage.Enabled = false;
        }
        else
        {
          m_documentNextPage.Enabled = true;
          m_documentLastPage.Enabled = true;
        }
      }
    }

    #region Print Layout

    /// <summary>
    /// Each page button first moves the page, then flags the document as modified and needing
    /// measurement so it lays out again for the new page, and finally updates the button states.
    /// </summary>
    private void m_documentFirstPage_Click(object sender, System.EventArgs e)
    {
      m_docView.Document.PageNo = 1;
      this.QueryDocument.IsModified = true;
      this.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    private void m_documetPreviousPage_Click(object sender, System.EventArgs e)
    {
      m_docView.Document.PreviousPage();
      this.QueryDocument.IsModified = true;
      this.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    private void m_documentNextPage_Click(object sender, System.EventArgs e)
    {
      m_docView.Document.NextPage();
      this.QueryDocument.IsModified = true;
      this.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    private void m_documentLastPage_Click(object sender, System.EventArgs e)
    {
      // Jumps straight to PageCount; with one page this is the same as staying on page 1.
      m_docView.Document.PageNo = m_docView.Document.PageCount;
      this.QueryDocument.IsModified = true;
      this.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    private void m_documentNavigationPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      // Draws a one-pixel line in the Office 2007 border colour along the top edge, and disposes
      // the pen after use.
      Pen pen = new Pen(Office2007Global.Border1, 1);
      e.Graphics.DrawLine(pen, ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Right, ClientRectangle.Top);
      pen.Dispose();
    }

    private void m_documentNavigationPanel_Resize(object sender, System.EventArgs e)
    {
      // Centres the button strip on the tab control's width: with width 364 and strip width 68, x
      // = 182 - 34 = 148.
      int x = (int)(m_queryViewControl.Width/2f - m_navigationControlPanel.Width/2f);
      m_navigationControlPanel.Location = new Point(x, 2);
    }
    #endregion

    /// <summary>
    /// Raised after each completed tab switch; a switch cancelled in SelectedTabChanging does not
    /// raise it.
    /// </summary>
    internal event EventHandler SelectedTabChanged;
  }
}
