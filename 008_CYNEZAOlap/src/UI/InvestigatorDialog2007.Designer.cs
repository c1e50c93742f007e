using System.Drawing;
using DevComponents.DotNetBar;

namespace CYNEZA.Olap.UI
{
    partial class InvestigatorDialog2007
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InvestigatorDialog2007));
            this.m_ribbonControl = new DevComponents.DotNetBar.RibbonControl();
            this.m_ribbonPanelHome = new DevComponents.DotNetBar.RibbonPanel();
            this.m_toolsRibbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_optionsBar = new DevComponents.DotNetBar.ItemContainer();
            this.m_axisBars = new DevComponents.DotNetBar.ButtonItem();
            this.m_axisBarsRowColumn = new DevComponents.DotNetBar.ButtonItem();
            this.m_axisBarsFilter = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnMdxMode = new DevComponents.DotNetBar.ButtonItem();
            this.m_helpButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_testMdx = new DevComponents.DotNetBar.ButtonItem();
            this.m_modelingRibbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_modelingButton = new DevComponents.DotNetBar.ButtonItem();
            this.container = new DevComponents.DotNetBar.ItemContainer();
            this.m_modelSave = new DevComponents.DotNetBar.ButtonItem();
            this.m_rollbackButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_ribbonBarData = new DevComponents.DotNetBar.RibbonBar();
            this.itemContainer22 = new DevComponents.DotNetBar.ItemContainer();
            this.m_lblScale = new DevComponents.DotNetBar.LabelItem();
            this.m_comboScale = new DevComponents.DotNetBar.ComboBoxItem();
            this.m_scaleUnits = new DevComponents.Editors.ComboItem();
            this.m_scaleThousands = new DevComponents.Editors.ComboItem();
            this.m_scaleMillions = new DevComponents.Editors.ComboItem();
            this.m_lblFormatString = new DevComponents.DotNetBar.LabelItem();
            this.m_tbFormatString = new DevComponents.DotNetBar.TextBoxItem();
            this.m_sortRibbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_quickSortContainer = new DevComponents.DotNetBar.ItemContainer();
            this.m_sortAscendingButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_sortDescendingButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_sortButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_filterButton = new DevComponents.DotNetBar.ButtonItem();
            this.itemContainer9 = new DevComponents.DotNetBar.ItemContainer();
            this.m_filterClearButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_filterReapplyButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_axisOptionsRibbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_rowColumnAxisCombo = new DevComponents.DotNetBar.ItemContainer();
            this.m_rowAxisRadio = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_columnAxisRadio = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_tupleCombo = new DevComponents.DotNetBar.ComboBoxItem();
            this.m_subQuery1 = new DevComponents.Editors.ComboItem();
            this.m_subQuery2 = new DevComponents.Editors.ComboItem();
            this.itemContainer8 = new DevComponents.DotNetBar.ItemContainer();
            this.m_memberPropertiesButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_cbNonEmpty = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_btnAdvancedAxisOptions = new DevComponents.DotNetBar.ButtonItem();
            this.m_ribbonBarSAP = new DevComponents.DotNetBar.RibbonBar();
            this.m_btnSapVariables = new DevComponents.DotNetBar.ButtonItem();
            this.m_clipboardBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_btnPaste = new DevComponents.DotNetBar.ButtonItem();
            this.m_pasteButton2 = new DevComponents.DotNetBar.ButtonItem();
            this.m_pasteSpecialButton = new DevComponents.DotNetBar.ButtonItem();
            this.itemContainer6 = new DevComponents.DotNetBar.ItemContainer();
            this.m_btnCut = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnCopy = new DevComponents.DotNetBar.ButtonItem();
            this.m_sourceRibbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_selectCubeButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_datasourceButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_cubeButton = new DevComponents.DotNetBar.ButtonItem();
            this.querycontainer = new DevComponents.DotNetBar.ItemContainer();
            this.m_autoExecuteCheckbox = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_buttonExecute = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel1 = new DevComponents.DotNetBar.RibbonPanel();
            this.m_elementsBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_btnInsertElements = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnInsertTextArea = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnInsertLayoutTable = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnInsertPicture = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnInsertField = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnDeleteElement = new DevComponents.DotNetBar.ButtonItem();
            this.m_formatStyles = new DevComponents.DotNetBar.RibbonBar();
            this.m_formatStylesGallery = new DevComponents.DotNetBar.GalleryContainer();
            this.m_paragraphRibbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.itemContainer13 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer14 = new DevComponents.DotNetBar.ItemContainer();
            this.m_indentLeft = new DevComponents.DotNetBar.ButtonItem();
            this.m_indentRight = new DevComponents.DotNetBar.ButtonItem();
            this.itemContainer15 = new DevComponents.DotNetBar.ItemContainer();
            this.m_backgroundColor = new DevComponents.DotNetBar.ColorPickerDropDown();
            this.m_borderPicker = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderSingleBottom = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderSingleTop = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderSingleLeft = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderSingleRight = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderNone = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderSingleAll = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderOutline = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderDouble1 = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderDouble2 = new DevComponents.DotNetBar.ButtonItem();
            this.m_borderDouble3 = new DevComponents.DotNetBar.ButtonItem();
            this.m_justifyContainer = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer16 = new DevComponents.DotNetBar.ItemContainer();
            this.m_justifyLeft = new DevComponents.DotNetBar.ButtonItem();
            this.m_justifyCenter = new DevComponents.DotNetBar.ButtonItem();
            this.m_justifyRight = new DevComponents.DotNetBar.ButtonItem();
            this.m_fontRibbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.itemContainer4 = new DevComponents.DotNetBar.ItemContainer();
            this.m_fontCombo = new DevComponents.DotNetBar.ComboBoxItem();
            this.m_fontSizeCombo = new DevComponents.DotNetBar.ComboBoxItem();
            this.m_fontSize8 = new DevComponents.Editors.ComboItem();
            this.m_fontSize9 = new DevComponents.Editors.ComboItem();
            this.m_fontSize10 = new DevComponents.Editors.ComboItem();
            this.m_fontSize11 = new DevComponents.Editors.ComboItem();
            this.m_fontSize12 = new DevComponents.Editors.ComboItem();
            this.m_fontSize14 = new DevComponents.Editors.ComboItem();
            this.m_fontSize16 = new DevComponents.Editors.ComboItem();
            this.m_fontSize18 = new DevComponents.Editors.ComboItem();
            this.m_fontSize20 = new DevComponents.Editors.ComboItem();
            this.m_fontSize22 = new DevComponents.Editors.ComboItem();
            this.m_fontSize24 = new DevComponents.Editors.ComboItem();
            this.m_fontSize26 = new DevComponents.Editors.ComboItem();
            this.m_fontSize28 = new DevComponents.Editors.ComboItem();
            this.m_fontSize36 = new DevComponents.Editors.ComboItem();
            this.m_fontSize48 = new DevComponents.Editors.ComboItem();
            this.m_fontSize72 = new DevComponents.Editors.ComboItem();
            this.itemContainer11 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer5 = new DevComponents.DotNetBar.ItemContainer();
            this.m_fontBold = new DevComponents.DotNetBar.ButtonItem();
            this.m_fontItalic = new DevComponents.DotNetBar.ButtonItem();
            this.m_fontUnderline = new DevComponents.DotNetBar.ButtonItem();
            this.itemContainer12 = new DevComponents.DotNetBar.ItemContainer();
            this.m_fontLarger = new DevComponents.DotNetBar.ButtonItem();
            this.m_fontSmaller = new DevComponents.DotNetBar.ButtonItem();
            this.m_fontColor = new DevComponents.DotNetBar.ColorPickerDropDown();
            this.m_pageSetupBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_pageLayoutMargins = new DevComponents.DotNetBar.ButtonItem();
            this.m_marginsLastCustom = new DevComponents.DotNetBar.ButtonItem();
            this.m_marginsNormal = new DevComponents.DotNetBar.ButtonItem();
            this.m_marginsNarrow = new DevComponents.DotNetBar.ButtonItem();
            this.m_marginsModerate = new DevComponents.DotNetBar.ButtonItem();
            this.m_marginsWide = new DevComponents.DotNetBar.ButtonItem();
            this.m_marginsCustom = new DevComponents.DotNetBar.ButtonItem();
            this.m_pageLayoutOrientation = new DevComponents.DotNetBar.ButtonItem();
            this.m_pageLayoutPortrait = new DevComponents.DotNetBar.ButtonItem();
            this.m_pageLayoutLandscape = new DevComponents.DotNetBar.ButtonItem();
            this.m_pageLayoutSize = new DevComponents.DotNetBar.ButtonItem();
            this.m_paperSizeLetter = new DevComponents.DotNetBar.ButtonItem();
            this.m_paperSizeLegal = new DevComponents.DotNetBar.ButtonItem();
            this.m_paperSizeExecutive = new DevComponents.DotNetBar.ButtonItem();
            this.m_paperSizeA4 = new DevComponents.DotNetBar.ButtonItem();
            this.m_paperSizeA5 = new DevComponents.DotNetBar.ButtonItem();
            this.m_paperSizesMore = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel3 = new DevComponents.DotNetBar.RibbonPanel();
            this.m_tableClearBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_clearFormatting = new DevComponents.DotNetBar.ButtonItem();
            this.m_tableStylesBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_tableStylesGallery = new DevComponents.DotNetBar.GalleryContainer();
            this.m_tableStyleR1C1 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem3 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem4 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem5 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem6 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem7 = new DevComponents.DotNetBar.ButtonItem();
            this.m_tableLayout = new DevComponents.DotNetBar.RibbonBar();
            this.m_collapseLabels = new DevComponents.DotNetBar.ButtonItem();
            this.m_layoutGrouped = new DevComponents.DotNetBar.ButtonItem();
            this.m_layoutMatrix = new DevComponents.DotNetBar.ButtonItem();
            this.m_pageBreaks = new DevComponents.DotNetBar.ButtonItem();
            this.m_pageBreakLevelChange = new DevComponents.DotNetBar.ButtonItem();
            this.m_pageGroup1 = new DevComponents.DotNetBar.ButtonItem();
            this.m_pageBreakMore = new DevComponents.DotNetBar.ButtonItem();
            this.m_tableAlignBar = new DevComponents.DotNetBar.RibbonBar();
            this.m_tableAlignLeft = new DevComponents.DotNetBar.ButtonItem();
            this.m_tableAlignCenter = new DevComponents.DotNetBar.ButtonItem();
            this.m_tableAlignRight = new DevComponents.DotNetBar.ButtonItem();
            this.m_insertPanel = new DevComponents.DotNetBar.RibbonPanel();
            this.m_layoutTableBar = new DevComponents.DotNetBar.RibbonBar();
            this.itemContainer17 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer18 = new DevComponents.DotNetBar.ItemContainer();
            this.m_btnInsertColumnLeft = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnInsertColumnRight = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnInsertRowAbove = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnInsertRowBelow = new DevComponents.DotNetBar.ButtonItem();
            this.itemContainer19 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer20 = new DevComponents.DotNetBar.ItemContainer();
            this.m_btnDeleteColumn = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnDeleteRow = new DevComponents.DotNetBar.ButtonItem();
            this.itemContainer21 = new DevComponents.DotNetBar.ItemContainer();
            this.m_btnMakeTextArea = new DevComponents.DotNetBar.ButtonItem();
            this.m_btnMakeImage = new DevComponents.DotNetBar.ButtonItem();
            this.m_ribbonPanelCalculations = new DevComponents.DotNetBar.RibbonPanel();
            this.m_calculationOptionsBar = new DevComponents.DotNetBar.RibbonBar();
            this.itemContainer10 = new DevComponents.DotNetBar.ItemContainer();
            this.m_spreadsheetMode = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_functionLibraryVb = new DevComponents.DotNetBar.RibbonBar();
            this.m_functionLibraryMdx = new DevComponents.DotNetBar.RibbonBar();
            this.m_functionInsert = new DevComponents.DotNetBar.RibbonBar();
            this.m_buttonFieldInsert = new DevComponents.DotNetBar.ButtonItem();
            this.m_buttonMetadataInsert = new DevComponents.DotNetBar.ButtonItem();
            this.m_buttonFunctionInsert = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel2 = new DevComponents.DotNetBar.RibbonPanel();
            this.m_optionsContainer = new DevComponents.DotNetBar.RibbonBar();
            this.m_tupleContainer = new DevComponents.DotNetBar.RibbonBar();
            this.m_dimensionsContainerRows = new DevComponents.DotNetBar.RibbonBar();
            this.m_homeTab = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_calculationsTab = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_formattingTab = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_printLayoutTabGroup = new DevComponents.DotNetBar.RibbonTabItemGroup();
            this.m_tableTab = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_layoutTableTab = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_startButton = new DevComponents.DotNetBar.Office2007StartButton();
            this.itemContainer1 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer2 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer3 = new DevComponents.DotNetBar.ItemContainer();
            this.m_buttonNew = new DevComponents.DotNetBar.ButtonItem();
            this.m_buttonOpen = new DevComponents.DotNetBar.ButtonItem();
            this.m_fileOpenFile = new DevComponents.DotNetBar.ButtonItem();
            this.m_fileOpenReportingServices = new DevComponents.DotNetBar.ButtonItem();
            this.m_buttonSave = new DevComponents.DotNetBar.ButtonItem();
            this.m_buttonSaveAs = new DevComponents.DotNetBar.ButtonItem();
            this.m_filePrint = new DevComponents.DotNetBar.ButtonItem();
            this.m_publishButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_publishToRS = new DevComponents.DotNetBar.ButtonItem();
            this.m_buttonClose = new DevComponents.DotNetBar.ButtonItem();
            this.m_recentQueriesPanel = new DevComponents.DotNetBar.ItemContainer();
            this.m_recentQueriesLabel = new DevComponents.DotNetBar.LabelItem();
            this.m_recentFile1 = new DevComponents.DotNetBar.ButtonItem();
            this.m_recentFile2 = new DevComponents.DotNetBar.ButtonItem();
            this.m_recentFile3 = new DevComponents.DotNetBar.ButtonItem();
            this.m_recentFile4 = new DevComponents.DotNetBar.ButtonItem();
            this.m_recentFile5 = new DevComponents.DotNetBar.ButtonItem();
            this.m_recentFile6 = new DevComponents.DotNetBar.ButtonItem();
            this.m_optionsItemContainer = new DevComponents.DotNetBar.ItemContainer();
            this.m_optionsButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_exitButton = new DevComponents.DotNetBar.ButtonItem();
            this.m_buttonUndo = new DevComponents.DotNetBar.ButtonItem();
            this.m_buttonRedo = new DevComponents.DotNetBar.ButtonItem();
            this.m_customiseBar = new DevComponents.DotNetBar.QatCustomizeItem();
            this.m_layoutTableGroup = new DevComponents.DotNetBar.RibbonTabItemGroup();
            this.m_statusBar = new DevComponents.DotNetBar.Bar();
            this.m_investigatorStatus = new DevComponents.DotNetBar.ButtonItem();
            this.m_currentCulture = new DevComponents.DotNetBar.ButtonItem();
            this.m_gridInfo = new DevComponents.DotNetBar.LabelItem();
            this.buttonItem15 = new DevComponents.DotNetBar.ButtonItem();
            this.m_superTooltip = new DevComponents.DotNetBar.SuperTooltip();
            this.m_calculationPanel = new System.Windows.Forms.Panel();
            this.m_dockingControlPanel = new System.Windows.Forms.Panel();
            this.m_imageListMdxFunctions = new System.Windows.Forms.ImageList(this.components);
            this.m_imageListVbFunctions = new System.Windows.Forms.ImageList(this.components);
            this.m_calcAreaSplitter = new System.Windows.Forms.Splitter();
            this.m_fontDialog = new System.Windows.Forms.FontDialog();
            this.m_imageListGallery = new System.Windows.Forms.ImageList(this.components);
            this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
            this.m_imageListFormatGallery = new System.Windows.Forms.ImageList(this.components);
            this.m_printDialog = new System.Windows.Forms.PrintDialog();
            this.m_imageListStatusBar = new System.Windows.Forms.ImageList(this.components);
            this.m_buttonOpenServer = new DevComponents.DotNetBar.ButtonItem();
            this.m_buttonSaveServer = new DevComponents.DotNetBar.ButtonItem();
            this.m_ribbonControl.SuspendLayout();
            this.m_ribbonPanelHome.SuspendLayout();
            this.ribbonPanel1.SuspendLayout();
            this.ribbonPanel3.SuspendLayout();
            this.m_insertPanel.SuspendLayout();
            this.m_ribbonPanelCalculations.SuspendLayout();
            this.ribbonPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_statusBar)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ribbonControl
            // 
            this.m_ribbonControl.Controls.Add(this.m_ribbonPanelHome);
            this.m_ribbonControl.Controls.Add(this.ribbonPanel1);
            this.m_ribbonControl.Controls.Add(this.ribbonPanel3);
            this.m_ribbonControl.Controls.Add(this.m_insertPanel);
            this.m_ribbonControl.Controls.Add(this.m_ribbonPanelCalculations);
            this.m_ribbonControl.Controls.Add(this.ribbonPanel2);
            this.m_ribbonControl.CaptionVisible = true;
            this.m_ribbonControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_ribbonControl.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_homeTab,
            this.m_calculationsTab,
            this.m_formattingTab,
            this.m_tableTab,
            this.m_layoutTableTab});
            this.m_ribbonControl.KeyTipsFont = new System.Drawing.Font("Tahoma", 7F);
            this.m_ribbonControl.Location = new System.Drawing.Point(4, 1);
            this.m_ribbonControl.Name = "m_ribbonControl";
            this.m_ribbonControl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.m_ribbonControl.QuickToolbarItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_startButton,
            this.m_buttonUndo,
            this.m_buttonRedo,
            this.m_customiseBar});
            this.m_ribbonControl.Size = new System.Drawing.Size(1050, 153);
            this.m_ribbonControl.Style = eDotNetBarStyle.Office2007;
            this.m_ribbonControl.TabGroupHeight = 14;
            this.m_ribbonControl.TabGroups.AddRange(new DevComponents.DotNetBar.RibbonTabItemGroup[] {
            this.m_printLayoutTabGroup,
            this.m_layoutTableGroup});
            this.m_ribbonControl.TabGroupsVisible = true;
            this.m_ribbonControl.TabIndex = 0;
            // 
            // m_ribbonPanelHome
            // 
            this.m_ribbonPanelHome.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.m_ribbonPanelHome.Controls.Add(this.m_toolsRibbonBar);
            this.m_ribbonPanelHome.Controls.Add(this.m_modelingRibbonBar);
            this.m_ribbonPanelHome.Controls.Add(this.m_ribbonBarData);
            this.m_ribbonPanelHome.Controls.Add(this.m_sortRibbonBar);
            this.m_ribbonPanelHome.Controls.Add(this.m_axisOptionsRibbonBar);
            this.m_ribbonPanelHome.Controls.Add(this.m_ribbonBarSAP);
            this.m_ribbonPanelHome.Controls.Add(this.m_clipboardBar);
            this.m_ribbonPanelHome.Controls.Add(this.m_sourceRibbonBar);
            this.m_ribbonPanelHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ribbonPanelHome.Location = new System.Drawing.Point(0, 56);
            this.m_ribbonPanelHome.Name = "m_ribbonPanelHome";
            this.m_ribbonPanelHome.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_ribbonPanelHome.Size = new System.Drawing.Size(1050, 95);
            this.m_ribbonPanelHome.TabIndex = 1;
            // 
            // m_toolsRibbonBar
            // 
            this.m_toolsRibbonBar.AutoOverflowEnabled = true;
            this.m_toolsRibbonBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_toolsRibbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_optionsBar});
            this.m_toolsRibbonBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_toolsRibbonBar.Location = new System.Drawing.Point(971, 0);
            this.m_toolsRibbonBar.Name = "m_toolsRibbonBar";
            this.m_toolsRibbonBar.Size = new System.Drawing.Size(74, 92);
            this.m_toolsRibbonBar.Style = eDotNetBarStyle.Office2007;
            this.m_toolsRibbonBar.TabIndex = 3;
            this.m_toolsRibbonBar.Text = "Options";
            // 
            // m_optionsBar
            // 
            this.m_optionsBar.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_optionsBar.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_optionsBar.Name = "m_optionsBar";
            this.m_optionsBar.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_axisBars,
            this.m_btnMdxMode,
            this.m_helpButton,
            this.m_testMdx});
            // 
            // m_axisBars
            // 
            this.m_axisBars.ImagePaddingHorizontal = 8;
            this.m_axisBars.Name = "m_axisBars";
            this.m_axisBars.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_axisBarsRowColumn,
            this.m_axisBarsFilter});
            this.m_superTooltip.SetSuperTooltip(this.m_axisBars, new DevComponents.DotNetBar.SuperTooltipInfo("Display axis information bars", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Shows or hides axis information bars which provide additional information about th" +
                    "e selected hierarchies.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_axisBars.Text = "Axis Bars";
            // 
            // m_axisBarsRowColumn
            // 
            this.m_axisBarsRowColumn.ImagePaddingHorizontal = 8;
            this.m_axisBarsRowColumn.Name = "m_axisBarsRowColumn";
            this.m_axisBarsRowColumn.Text = "Row/Column";
            this.m_axisBarsRowColumn.Click += new System.EventHandler(this.m_axisBarsRowColumn_Click);
            // 
            // m_axisBarsFilter
            // 
            this.m_axisBarsFilter.ImagePaddingHorizontal = 8;
            this.m_axisBarsFilter.Name = "m_axisBarsFilter";
            this.m_axisBarsFilter.Text = "Filter";
            this.m_axisBarsFilter.Click += new System.EventHandler(this.m_axisBarsFilter_Click);
            // 
            // m_btnMdxMode
            // 
            this.m_btnMdxMode.ImagePaddingHorizontal = 8;
            this.m_btnMdxMode.Name = "m_btnMdxMode";
            this.m_superTooltip.SetSuperTooltip(this.m_btnMdxMode, new DevComponents.DotNetBar.SuperTooltipInfo("Enter free format Mdx", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Create a query using the Mdx text editor or paste pre-defined Mdx from another a" +
                    "pplication.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnMdxMode.Text = "MDX mode";
            this.m_btnMdxMode.Click += new System.EventHandler(this.m_btnMdxMode_Click);
            // 
            // m_helpButton
            // 
            this.m_helpButton.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_helpButton.Image = ((System.Drawing.Image)(resources.GetObject("m_helpButton.Image")));
            this.m_helpButton.ImagePaddingHorizontal = 8;
            this.m_helpButton.Name = "m_helpButton";
            this.m_superTooltip.SetSuperTooltip(this.m_helpButton, new DevComponents.DotNetBar.SuperTooltipInfo("Help", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Find help for building queries.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_helpButton.Text = "Help";
            this.m_helpButton.Click += new System.EventHandler(this.m_helpButton_Click);
            // 
            // m_testMdx
            // 
            this.m_testMdx.FixedSize = new System.Drawing.Size(1, 1);
            this.m_testMdx.ImagePaddingHorizontal = 8;
            this.m_testMdx.Name = "m_testMdx";
            this.m_testMdx.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.ShiftF12);
            this.m_testMdx.Click += new System.EventHandler(this.m_testMdx_Click);
            // 
            // m_modelingRibbonBar
            // 
            this.m_modelingRibbonBar.AutoOverflowEnabled = true;
            this.m_modelingRibbonBar.DialogLauncherVisible = true;
            this.m_modelingRibbonBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_modelingRibbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_modelingButton,
            this.container});
            this.m_modelingRibbonBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_modelingRibbonBar.Location = new System.Drawing.Point(848, 0);
            this.m_modelingRibbonBar.Name = "m_modelingRibbonBar";
            this.m_modelingRibbonBar.Size = new System.Drawing.Size(123, 92);
            this.m_modelingRibbonBar.Style = eDotNetBarStyle.Office2007;
            this.m_modelingRibbonBar.TabIndex = 8;
            this.m_modelingRibbonBar.Text = "Modeling";
            this.m_modelingRibbonBar.LaunchDialog += new System.EventHandler(this.m_modelingRibbonBar_LaunchDialog);
            // 
            // m_modelingButton
            // 
            this.m_modelingButton.Image = ((System.Drawing.Image)(resources.GetObject("m_modelingButton.Image")));
            this.m_modelingButton.ImagePaddingHorizontal = 8;
            this.m_modelingButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_modelingButton.Name = "m_modelingButton";
            this.m_superTooltip.SetSuperTooltip(this.m_modelingButton, new DevComponents.DotNetBar.SuperTooltipInfo("Edit Server Model", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Adds options which allow you to change the data and calculations stored in the s" +
                    "erver model.\r\n\r\nThese changes will be available to all users.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_modelingButton.Text = "Edit";
            this.m_modelingButton.Click += new System.EventHandler(this.m_modelingButton_Click);
            // 
            // container
            // 
            this.container.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.container.MinimumSize = new System.Drawing.Size(0, 0);
            this.container.Name = "container";
            this.container.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_modelSave,
            this.m_rollbackButton});
            // 
            // m_modelSave
            // 
            this.m_modelSave.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_modelSave.Image = ((System.Drawing.Image)(resources.GetObject("m_modelSave.Image")));
            this.m_modelSave.ImagePaddingHorizontal = 8;
            this.m_modelSave.Name = "m_modelSave";
            this.m_superTooltip.SetSuperTooltip(this.m_modelSave, new DevComponents.DotNetBar.SuperTooltipInfo("Save Model Changes ", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Save any pending changes that you have made to the data model so that they becom" +
                    "e permanent.\r\n\r\nThis action optionally allows you to cancel some of the changes y" +
                    "ou have made but not yet committed.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_modelSave.Text = "Save";
            this.m_modelSave.Click += new System.EventHandler(this.m_modelSave_Click);
            // 
            // m_rollbackButton
            // 
            this.m_rollbackButton.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_rollbackButton.Image = ((System.Drawing.Image)(resources.GetObject("m_rollbackButton.Image")));
            this.m_rollbackButton.ImagePaddingHorizontal = 8;
            this.m_rollbackButton.Name = "m_rollbackButton";
            this.m_rollbackButton.Text = "Roll Back";
            this.m_rollbackButton.Click += new System.EventHandler(this.m_rollbackButton_Click);
            // 
            // m_ribbonBarData
            // 
            this.m_ribbonBarData.AutoOverflowEnabled = true;
            this.m_ribbonBarData.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_ribbonBarData.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer22});
            this.m_ribbonBarData.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_ribbonBarData.Location = new System.Drawing.Point(739, 0);
            this.m_ribbonBarData.Name = "m_ribbonBarData";
            this.m_ribbonBarData.Size = new System.Drawing.Size(109, 92);
            this.m_ribbonBarData.Style = eDotNetBarStyle.Office2007;
            this.m_ribbonBarData.TabIndex = 7;
            this.m_ribbonBarData.Text = "Data";
            // 
            // itemContainer22
            // 
            this.itemContainer22.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer22.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer22.Name = "itemContainer22";
            this.itemContainer22.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_lblScale,
            this.m_comboScale,
            this.m_lblFormatString,
            this.m_tbFormatString});
            // 
            // m_lblScale
            // 
            this.m_lblScale.Name = "m_lblScale";
            this.m_lblScale.Text = "Scale";
            // 
            // m_comboScale
            // 
            this.m_comboScale.ComboWidth = 100;
            this.m_comboScale.DropDownHeight = 106;
            this.m_comboScale.ItemHeight = 12;
            this.m_comboScale.Items.AddRange(new object[] {
            this.m_scaleUnits,
            this.m_scaleThousands,
            this.m_scaleMillions});
            this.m_comboScale.Name = "m_comboScale";
            this.m_superTooltip.SetSuperTooltip(this.m_comboScale, new DevComponents.DotNetBar.SuperTooltipInfo("Data Scale", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Set the scale factor to display to the data in units, thousands or millions.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_comboScale.Click += new System.EventHandler(this.m_comboScale_Click);
            // 
            // m_scaleUnits
            // 
            this.m_scaleUnits.Text = "Units";
            // 
            // m_scaleThousands
            // 
            this.m_scaleThousands.Text = "Thousands";
            // 
            // m_scaleMillions
            // 
            this.m_scaleMillions.Text = "Millions";
            // 
            // m_lblFormatString
            // 
            this.m_lblFormatString.Name = "m_lblFormatString";
            this.m_lblFormatString.Text = "Format String";
            // 
            // m_tbFormatString
            // 
            this.m_tbFormatString.AlwaysShowCaption = false;
            this.m_tbFormatString.ControlText = "";
            this.m_tbFormatString.MenuVisibility = DevComponents.DotNetBar.eMenuVisibility.VisibleAlways;
            this.m_tbFormatString.Name = "m_tbFormatString";
            this.m_tbFormatString.RecentlyUsed = false;
            this.m_tbFormatString.SelectedText = CYNEZA.Olap.strings.idsFPcalculationcurrentpass;
            this.m_tbFormatString.SelectionLength = 0;
            this.m_tbFormatString.SelectionStart = 0;
            this.m_superTooltip.SetSuperTooltip(this.m_tbFormatString, new DevComponents.DotNetBar.SuperTooltipInfo("Format String", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Set the format for the numric data in the grid.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_tbFormatString.TextBoxWidth = 64;
            this.m_tbFormatString.LostFocus += new System.EventHandler(this.m_tbFormatString_LostFocus);
            this.m_tbFormatString.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_tbFormatString_KeyPress);
            // 
            // m_sortRibbonBar
            // 
            this.m_sortRibbonBar.AutoOverflowEnabled = true;
            this.m_sortRibbonBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_sortRibbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_quickSortContainer,
            this.m_sortButton,
            this.m_filterButton,
            this.itemContainer9});
            this.m_sortRibbonBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_sortRibbonBar.Location = new System.Drawing.Point(537, 0);
            this.m_sortRibbonBar.Name = "m_sortRibbonBar";
            this.m_sortRibbonBar.Size = new System.Drawing.Size(202, 92);
            this.m_sortRibbonBar.Style = eDotNetBarStyle.Office2007;
            this.m_sortRibbonBar.TabIndex = 5;
            this.m_sortRibbonBar.Text = "Sort and Filter";
            // 
            // m_quickSortContainer
            // 
            this.m_quickSortContainer.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_quickSortContainer.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_quickSortContainer.Name = "m_quickSortContainer";
            this.m_quickSortContainer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_sortAscendingButton,
            this.m_sortDescendingButton});
            // 
            // m_sortAscendingButton
            // 
            this.m_sortAscendingButton.Image = ((System.Drawing.Image)(resources.GetObject("m_sortAscendingButton.Image")));
            this.m_sortAscendingButton.ImagePaddingHorizontal = 8;
            this.m_sortAscendingButton.Name = "m_sortAscendingButton";
            this.m_superTooltip.SetSuperTooltip(this.m_sortAscendingButton, new DevComponents.DotNetBar.SuperTooltipInfo("Sort Ascending", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Sorts the data in the selected row or column in ascending order by value.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_sortAscendingButton.Click += new System.EventHandler(this.m_sortAscendingButton_Click);
            // 
            // m_sortDescendingButton
            // 
            this.m_sortDescendingButton.Image = ((System.Drawing.Image)(resources.GetObject("m_sortDescendingButton.Image")));
            this.m_sortDescendingButton.ImagePaddingHorizontal = 8;
            this.m_sortDescendingButton.Name = "m_sortDescendingButton";
            this.m_superTooltip.SetSuperTooltip(this.m_sortDescendingButton, new DevComponents.DotNetBar.SuperTooltipInfo("Sprt Descending", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Sorts the data in the selected row or column in descending order by value.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_sortDescendingButton.Click += new System.EventHandler(this.m_sortDescendingButton_Click);
            // 
            // m_sortButton
            // 
            this.m_sortButton.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_sortButton.Image = ((System.Drawing.Image)(resources.GetObject("m_sortButton.Image")));
            this.m_sortButton.ImagePaddingHorizontal = 8;
            this.m_sortButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_sortButton.Name = "m_sortButton";
            this.m_sortButton.SplitButton = true;
            this.m_superTooltip.SetSuperTooltip(this.m_sortButton, new DevComponents.DotNetBar.SuperTooltipInfo("Sort", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Launch the sort dialog box to sort data based on several criteria at once.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_sortButton.Text = "Sort";
            this.m_sortButton.Click += new System.EventHandler(this.m_sortButton_Click);
            // 
            // m_filterButton
            // 
            this.m_filterButton.BeginGroup = true;
            this.m_filterButton.Image = ((System.Drawing.Image)(resources.GetObject("m_filterButton.Image")));
            this.m_filterButton.ImagePaddingHorizontal = 8;
            this.m_filterButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_filterButton.Name = "m_filterButton";
            this.m_filterButton.SplitButton = true;
            this.m_superTooltip.SetSuperTooltip(this.m_filterButton, new DevComponents.DotNetBar.SuperTooltipInfo("Filter", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Display the filter dialog to filter the data in the selected row or column based" +
                    " on user defined criteria.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_filterButton.Text = "Filter";
            this.m_filterButton.Click += new System.EventHandler(this.m_filterButton_Click);
            // 
            // itemContainer9
            // 
            this.itemContainer9.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer9.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer9.Name = "itemContainer9";
            this.itemContainer9.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_filterClearButton,
            this.m_filterReapplyButton});
            // 
            // m_filterClearButton
            // 
            this.m_filterClearButton.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_filterClearButton.Image = ((System.Drawing.Image)(resources.GetObject("m_filterClearButton.Image")));
            this.m_filterClearButton.ImagePaddingHorizontal = 8;
            this.m_filterClearButton.Name = "m_filterClearButton";
            this.m_superTooltip.SetSuperTooltip(this.m_filterClearButton, new DevComponents.DotNetBar.SuperTooltipInfo("Clear Filter", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Clears any current filter criteria.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_filterClearButton.Text = "Clear";
            this.m_filterClearButton.Click += new System.EventHandler(this.m_filterClearButton_Click);
            // 
            // m_filterReapplyButton
            // 
            this.m_filterReapplyButton.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_filterReapplyButton.Image = ((System.Drawing.Image)(resources.GetObject("m_filterReapplyButton.Image")));
            this.m_filterReapplyButton.ImagePaddingHorizontal = 8;
            this.m_filterReapplyButton.Name = "m_filterReapplyButton";
            this.m_superTooltip.SetSuperTooltip(this.m_filterReapplyButton, new DevComponents.DotNetBar.SuperTooltipInfo("Reapply Filter", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Reapplies the last set of filter criteria", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_filterReapplyButton.Text = "Reapply";
            this.m_filterReapplyButton.Click += new System.EventHandler(this.m_filterReapplyButton_Click);
            // 
            // m_axisOptionsRibbonBar
            // 
            this.m_axisOptionsRibbonBar.AutoOverflowEnabled = true;
            this.m_axisOptionsRibbonBar.DialogLauncherVisible = true;
            this.m_axisOptionsRibbonBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_axisOptionsRibbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_rowColumnAxisCombo,
            this.itemContainer8});
            this.m_axisOptionsRibbonBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_axisOptionsRibbonBar.Location = new System.Drawing.Point(305, 0);
            this.m_axisOptionsRibbonBar.Name = "m_axisOptionsRibbonBar";
            this.m_axisOptionsRibbonBar.Size = new System.Drawing.Size(232, 92);
            this.m_axisOptionsRibbonBar.Style = eDotNetBarStyle.Office2007;
            this.m_axisOptionsRibbonBar.TabIndex = 4;
            this.m_axisOptionsRibbonBar.Text = "Axis";
            this.m_axisOptionsRibbonBar.LaunchDialog += new System.EventHandler(this.m_axisOptionsRibbonBar_LaunchDialog);
            // 
            // m_rowColumnAxisCombo
            // 
            this.m_rowColumnAxisCombo.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_rowColumnAxisCombo.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_rowColumnAxisCombo.Name = "m_rowColumnAxisCombo";
            this.m_rowColumnAxisCombo.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_rowAxisRadio,
            this.m_columnAxisRadio,
            this.m_tupleCombo});
            // 
            // m_rowAxisRadio
            // 
            this.m_rowAxisRadio.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_rowAxisRadio.Checked = true;
            this.m_rowAxisRadio.Name = "m_rowAxisRadio";
            this.m_superTooltip.SetSuperTooltip(this.m_rowAxisRadio, new DevComponents.DotNetBar.SuperTooltipInfo("Select the Row Axis", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Indicates that you are currently working with attributes from the row axis.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_rowAxisRadio.Text = "Rows";
            this.m_rowAxisRadio.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.m_rowAxisRadio_CheckedChanged);
            // 
            // m_columnAxisRadio
            // 
            this.m_columnAxisRadio.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_columnAxisRadio.Name = "m_columnAxisRadio";
            this.m_superTooltip.SetSuperTooltip(this.m_columnAxisRadio, new DevComponents.DotNetBar.SuperTooltipInfo("Select the Column Axis", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Indicates that you are currently working with attributes from the column axis.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_columnAxisRadio.Text = "Columns";
            this.m_columnAxisRadio.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.m_columnAxisRadio_CheckedChanged);
            // 
            // m_tupleCombo
            // 
            this.m_tupleCombo.ComboWidth = 100;
            this.m_tupleCombo.DropDownHeight = 106;
            this.m_tupleCombo.ItemHeight = 12;
            this.m_tupleCombo.Items.AddRange(new object[] {
            this.m_subQuery1,
            this.m_subQuery2});
            this.m_tupleCombo.Name = "m_tupleCombo";
            this.m_superTooltip.SetSuperTooltip(this.m_tupleCombo, new DevComponents.DotNetBar.SuperTooltipInfo("Select the axis subquery", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Select which sub-query you want to work with on the selected axis.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_tupleCombo.Click += new System.EventHandler(this.m_tupleCombo_Click);
            // 
            // m_subQuery1
            // 
            this.m_subQuery1.Text = "Subquery1";
            // 
            // m_subQuery2
            // 
            this.m_subQuery2.Text = "Subquery2";
            // 
            // itemContainer8
            // 
            this.itemContainer8.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer8.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer8.Name = "itemContainer8";
            this.itemContainer8.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_memberPropertiesButton,
            this.m_cbNonEmpty,
            this.m_btnAdvancedAxisOptions});
            // 
            // m_memberPropertiesButton
            // 
            this.m_memberPropertiesButton.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_memberPropertiesButton.Image = ((System.Drawing.Image)(resources.GetObject("m_memberPropertiesButton.Image")));
            this.m_memberPropertiesButton.ImagePaddingHorizontal = 8;
            this.m_memberPropertiesButton.Name = "m_memberPropertiesButton";
            this.m_superTooltip.SetSuperTooltip(this.m_memberPropertiesButton, new DevComponents.DotNetBar.SuperTooltipInfo("Select member properties", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Select which member properties should be returned with the query.\r\n\r\nThe member p" +
                    "roperties can be viewed by selecting the property viewer from the cell labels.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_memberPropertiesButton.Text = "Member Properties";
            this.m_memberPropertiesButton.Click += new System.EventHandler(this.m_memberPropertiesButton_Click);
            // 
            // m_cbNonEmpty
            // 
            this.m_cbNonEmpty.Name = "m_cbNonEmpty";
            this.m_superTooltip.SetSuperTooltip(this.m_cbNonEmpty, new DevComponents.DotNetBar.SuperTooltipInfo("Non Empty Row/Column", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "When checked only rows/columns that contain values will be displayed.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_cbNonEmpty.Text = "Non Empty";
            this.m_cbNonEmpty.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.m_cbNonEmpty_CheckedChanged);
            // 
            // m_btnAdvancedAxisOptions
            // 
            this.m_btnAdvancedAxisOptions.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_btnAdvancedAxisOptions.Image = ((System.Drawing.Image)(resources.GetObject("m_btnAdvancedAxisOptions.Image")));
            this.m_btnAdvancedAxisOptions.ImagePaddingHorizontal = 8;
            this.m_btnAdvancedAxisOptions.Name = "m_btnAdvancedAxisOptions";
            this.m_btnAdvancedAxisOptions.Text = "More options";
            this.m_btnAdvancedAxisOptions.Click += new System.EventHandler(this.m_btnAdvancedAxisOptions_Click);
            // 
            // m_ribbonBarSAP
            // 
            this.m_ribbonBarSAP.AutoOverflowEnabled = true;
            this.m_ribbonBarSAP.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_ribbonBarSAP.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnSapVariables});
            this.m_ribbonBarSAP.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_ribbonBarSAP.Location = new System.Drawing.Point(246, 0);
            this.m_ribbonBarSAP.Name = "m_ribbonBarSAP";
            this.m_ribbonBarSAP.Size = new System.Drawing.Size(59, 92);
            this.m_ribbonBarSAP.Style = eDotNetBarStyle.Office2007;
            this.m_ribbonBarSAP.TabIndex = 6;
            this.m_ribbonBarSAP.Text = "SAP";
            // 
            // m_btnSapVariables
            // 
            this.m_btnSapVariables.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSapVariables.Image")));
            this.m_btnSapVariables.ImagePaddingHorizontal = 8;
            this.m_btnSapVariables.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_btnSapVariables.Name = "m_btnSapVariables";
            this.m_superTooltip.SetSuperTooltip(this.m_btnSapVariables, new DevComponents.DotNetBar.SuperTooltipInfo("SAP Variables", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Specify the variable values required to generate different subsets of data", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnSapVariables.Text = "Variables";
            this.m_btnSapVariables.Click += new System.EventHandler(this.m_btnSapVariables_Click);
            // 
            // m_clipboardBar
            // 
            this.m_clipboardBar.AutoOverflowEnabled = true;
            this.m_clipboardBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_clipboardBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnPaste,
            this.itemContainer6});
            this.m_clipboardBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_clipboardBar.Location = new System.Drawing.Point(140, 0);
            this.m_clipboardBar.Name = "m_clipboardBar";
            this.m_clipboardBar.Size = new System.Drawing.Size(106, 92);
            this.m_clipboardBar.Style = eDotNetBarStyle.Office2007;
            this.m_clipboardBar.TabIndex = 9;
            this.m_clipboardBar.Text = "Clipboard";
            // 
            // m_btnPaste
            // 
            this.m_btnPaste.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_btnPaste.Image = ((System.Drawing.Image)(resources.GetObject("m_btnPaste.Image")));
            this.m_btnPaste.ImagePaddingHorizontal = 8;
            this.m_btnPaste.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_btnPaste.Name = "m_btnPaste";
            this.m_btnPaste.SplitButton = true;
            this.m_btnPaste.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_pasteButton2,
            this.m_pasteSpecialButton});
            this.m_btnPaste.Text = "Paste";
            this.m_btnPaste.Click += new System.EventHandler(this.m_btnPaste_Click);
            // 
            // m_pasteButton2
            // 
            this.m_pasteButton2.Image = ((System.Drawing.Image)(resources.GetObject("m_pasteButton2.Image")));
            this.m_pasteButton2.ImagePaddingHorizontal = 8;
            this.m_pasteButton2.Name = "m_pasteButton2";
            this.m_pasteButton2.Text = "Paste";
            this.m_pasteButton2.Click += new System.EventHandler(this.m_btnPaste_Click);
            // 
            // m_pasteSpecialButton
            // 
            this.m_pasteSpecialButton.Image = ((System.Drawing.Image)(resources.GetObject("m_pasteSpecialButton.Image")));
            this.m_pasteSpecialButton.ImagePaddingHorizontal = 8;
            this.m_pasteSpecialButton.Name = "m_pasteSpecialButton";
            this.m_pasteSpecialButton.Text = "Paste Special";
            this.m_pasteSpecialButton.Click += new System.EventHandler(this.m_pasteSpecialButton_Click);
            // 
            // itemContainer6
            // 
            this.itemContainer6.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer6.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer6.Name = "itemContainer6";
            this.itemContainer6.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnCut,
            this.m_btnCopy});
            // 
            // m_btnCut
            // 
            this.m_btnCut.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_btnCut.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCut.Image")));
            this.m_btnCut.ImagePaddingHorizontal = 8;
            this.m_btnCut.Name = "m_btnCut";
            this.m_btnCut.Text = "Cut";
            this.m_btnCut.Click += new System.EventHandler(this.m_btnCut_Click);
            // 
            // m_btnCopy
            // 
            this.m_btnCopy.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCopy.Image")));
            this.m_btnCopy.ImagePaddingHorizontal = 8;
            this.m_btnCopy.Name = "m_btnCopy";
            this.m_btnCopy.Text = "Copy";
            this.m_btnCopy.Click += new System.EventHandler(this.m_btnCopy_Click);
            // 
            // m_sourceRibbonBar
            // 
            this.m_sourceRibbonBar.AutoOverflowEnabled = true;
            this.m_sourceRibbonBar.DialogLauncherVisible = true;
            this.m_sourceRibbonBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_sourceRibbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_selectCubeButton,
            this.querycontainer});
            this.m_sourceRibbonBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_sourceRibbonBar.Location = new System.Drawing.Point(3, 0);
            this.m_sourceRibbonBar.Name = "m_sourceRibbonBar";
            this.m_sourceRibbonBar.Size = new System.Drawing.Size(137, 92);
            this.m_sourceRibbonBar.Style = eDotNetBarStyle.Office2007;
            this.m_sourceRibbonBar.TabIndex = 0;
            this.m_sourceRibbonBar.Text = "Query";
            this.m_sourceRibbonBar.LaunchDialog += new System.EventHandler(this.m_sourceRibbonBar_LaunchDialog);
            // 
            // m_selectCubeButton
            // 
            this.m_selectCubeButton.Image = ((System.Drawing.Image)(resources.GetObject("m_selectCubeButton.Image")));
            this.m_selectCubeButton.ImagePaddingHorizontal = 8;
            this.m_selectCubeButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_selectCubeButton.Name = "m_selectCubeButton";
            this.m_selectCubeButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_datasourceButton,
            this.m_cubeButton});
            this.m_superTooltip.SetSuperTooltip(this.m_selectCubeButton, new DevComponents.DotNetBar.SuperTooltipInfo("Select Cube or Perspective", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Select the database cube or perspective that you would like to query data from.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_selectCubeButton.Text = "Source";
            this.m_selectCubeButton.Click += new System.EventHandler(this.m_selectCubeButton_Click);
            // 
            // m_datasourceButton
            // 
            this.m_datasourceButton.ImagePaddingHorizontal = 8;
            this.m_datasourceButton.Name = "m_datasourceButton";
            this.m_datasourceButton.Text = "Data Source";
            this.m_datasourceButton.Click += new System.EventHandler(this.m_datasourceButton_Click);
            // 
            // m_cubeButton
            // 
            this.m_cubeButton.ImagePaddingHorizontal = 8;
            this.m_cubeButton.Name = "m_cubeButton";
            this.m_cubeButton.Text = "Cube";
            this.m_cubeButton.Click += new System.EventHandler(this.m_cubeButton_Click);
            // 
            // querycontainer
            // 
            this.querycontainer.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.querycontainer.MinimumSize = new System.Drawing.Size(0, 0);
            this.querycontainer.Name = "querycontainer";
            this.querycontainer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_autoExecuteCheckbox,
            this.m_buttonExecute});
            // 
            // m_autoExecuteCheckbox
            // 
            this.m_autoExecuteCheckbox.Checked = true;
            this.m_autoExecuteCheckbox.Name = "m_autoExecuteCheckbox";
            this.m_superTooltip.SetSuperTooltip(this.m_autoExecuteCheckbox, new DevComponents.DotNetBar.SuperTooltipInfo("Automatically execute as changes are made ", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Automatically execute the query each time a change is made to the query definiti" +
                    "on. \r\n\r\nIn some cases it can be faster to switch this option off and request" +
                    " excution when all changes have been made.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_autoExecuteCheckbox.Text = "Auto Execute";
            this.m_autoExecuteCheckbox.Click += new System.EventHandler(this.m_autoExecuteCheckbox_Click);
            // 
            // m_buttonExecute
            // 
            this.m_buttonExecute.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_buttonExecute.Enabled = false;
            this.m_buttonExecute.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonExecute.Image")));
            this.m_buttonExecute.ImagePaddingHorizontal = 8;
            this.m_buttonExecute.Name = "m_buttonExecute";
            this.m_superTooltip.SetSuperTooltip(this.m_buttonExecute, new DevComponents.DotNetBar.SuperTooltipInfo("Execute Query", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Executes the current query definition and returns data to the display grid.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_buttonExecute.Text = "Execute";
            this.m_buttonExecute.Click += new System.EventHandler(this.m_buttonExecute_Click);
            // 
            // ribbonPanel1
            // 
            this.ribbonPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.ribbonPanel1.Controls.Add(this.m_elementsBar);
            this.ribbonPanel1.Controls.Add(this.m_formatStyles);
            this.ribbonPanel1.Controls.Add(this.m_paragraphRibbonBar);
            this.ribbonPanel1.Controls.Add(this.m_fontRibbonBar);
            this.ribbonPanel1.Controls.Add(this.m_pageSetupBar);
            this.ribbonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel1.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel1.Name = "ribbonPanel1";
            this.ribbonPanel1.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel1.Size = new System.Drawing.Size(1050, 95);
            this.ribbonPanel1.TabIndex = 4;
            this.ribbonPanel1.Visible = false;
            // 
            // m_elementsBar
            // 
            this.m_elementsBar.AutoOverflowEnabled = true;
            this.m_elementsBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_elementsBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnInsertElements,
            this.m_btnDeleteElement});
            this.m_elementsBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_elementsBar.Location = new System.Drawing.Point(835, 0);
            this.m_elementsBar.Name = "m_elementsBar";
            this.m_elementsBar.Size = new System.Drawing.Size(96, 92);
            this.m_elementsBar.Style = eDotNetBarStyle.Office2007;
            this.m_elementsBar.TabIndex = 4;
            this.m_elementsBar.Text = "Page Elements";
            // 
            // m_btnInsertElements
            // 
            this.m_btnInsertElements.Image = ((System.Drawing.Image)(resources.GetObject("m_btnInsertElements.Image")));
            this.m_btnInsertElements.ImagePaddingHorizontal = 8;
            this.m_btnInsertElements.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_btnInsertElements.Name = "m_btnInsertElements";
            this.m_btnInsertElements.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnInsertTextArea,
            this.m_btnInsertLayoutTable,
            this.m_btnInsertPicture,
            this.m_btnInsertField});
            this.m_btnInsertElements.Text = "Insert";
            // 
            // m_btnInsertTextArea
            // 
            this.m_btnInsertTextArea.Image = ((System.Drawing.Image)(resources.GetObject("m_btnInsertTextArea.Image")));
            this.m_btnInsertTextArea.ImagePaddingHorizontal = 8;
            this.m_btnInsertTextArea.Name = "m_btnInsertTextArea";
            this.m_btnInsertTextArea.Text = "Text Area";
            this.m_btnInsertTextArea.Click += new System.EventHandler(this.m_btnTextArea_Click);
            // 
            // m_btnInsertLayoutTable
            // 
            this.m_btnInsertLayoutTable.Image = ((System.Drawing.Image)(resources.GetObject("m_btnInsertLayoutTable.Image")));
            this.m_btnInsertLayoutTable.ImagePaddingHorizontal = 8;
            this.m_btnInsertLayoutTable.Name = "m_btnInsertLayoutTable";
            this.m_btnInsertLayoutTable.Text = "Layout Table";
            this.m_btnInsertLayoutTable.Click += new System.EventHandler(this.m_btnLayoutTable_Click);
            // 
            // m_btnInsertPicture
            // 
            this.m_btnInsertPicture.Image = ((System.Drawing.Image)(resources.GetObject("m_btnInsertPicture.Image")));
            this.m_btnInsertPicture.ImagePaddingHorizontal = 8;
            this.m_btnInsertPicture.Name = "m_btnInsertPicture";
            this.m_btnInsertPicture.Text = "Picture";
            this.m_btnInsertPicture.Click += new System.EventHandler(this.m_btnPicture_Click);
            // 
            // m_btnInsertField
            // 
            this.m_btnInsertField.BeginGroup = true;
            this.m_btnInsertField.Image = ((System.Drawing.Image)(resources.GetObject("m_btnInsertField.Image")));
            this.m_btnInsertField.ImagePaddingHorizontal = 8;
            this.m_btnInsertField.Name = "m_btnInsertField";
            this.m_btnInsertField.Text = "Text Field";
            this.m_btnInsertField.Click += new System.EventHandler(this.m_btnInsertField_Click);
            // 
            // m_btnDeleteElement
            // 
            this.m_btnDeleteElement.BeginGroup = true;
            this.m_btnDeleteElement.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteElement.Image")));
            this.m_btnDeleteElement.ImagePaddingHorizontal = 8;
            this.m_btnDeleteElement.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_btnDeleteElement.Name = "m_btnDeleteElement";
            this.m_btnDeleteElement.Text = "Delete";
            // 
            // m_formatStyles
            // 
            this.m_formatStyles.AutoOverflowEnabled = true;
            this.m_formatStyles.DialogLauncherVisible = true;
            this.m_formatStyles.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_formatStyles.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_formatStylesGallery});
            this.m_formatStyles.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_formatStyles.Location = new System.Drawing.Point(510, 0);
            this.m_formatStyles.MaximumSize = new System.Drawing.Size(325, 88);
            this.m_formatStyles.Name = "m_formatStyles";
            this.m_formatStyles.Size = new System.Drawing.Size(325, 88);
            this.m_formatStyles.Style = eDotNetBarStyle.Office2007;
            this.m_formatStyles.TabIndex = 3;
            this.m_formatStyles.Text = "Styles";
            this.m_formatStyles.LaunchDialog += new System.EventHandler(this.m_formatStyles_LaunchDialog);
            // 
            // m_formatStylesGallery
            // 
            this.m_formatStylesGallery.DefaultSize = new System.Drawing.Size(58, 58);
            this.m_formatStylesGallery.MinimumSize = new System.Drawing.Size(58, 58);
            this.m_formatStylesGallery.Name = "m_formatStylesGallery";
            this.m_formatStylesGallery.StretchGallery = true;
            // 
            // m_paragraphRibbonBar
            // 
            this.m_paragraphRibbonBar.AutoOverflowEnabled = true;
            this.m_paragraphRibbonBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_paragraphRibbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer13,
            this.m_justifyContainer});
            this.m_paragraphRibbonBar.ItemSpacing = 5;
            this.m_paragraphRibbonBar.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_paragraphRibbonBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_paragraphRibbonBar.Location = new System.Drawing.Point(371, 0);
            this.m_paragraphRibbonBar.Name = "m_paragraphRibbonBar";
            this.m_paragraphRibbonBar.Size = new System.Drawing.Size(139, 92);
            this.m_paragraphRibbonBar.Style = eDotNetBarStyle.Office2007;
            this.m_paragraphRibbonBar.TabIndex = 2;
            this.m_paragraphRibbonBar.Text = "Paragraph";
            this.m_paragraphRibbonBar.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Middle;
            // 
            // itemContainer13
            // 
            this.itemContainer13.ItemSpacing = 3;
            this.itemContainer13.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer13.Name = "itemContainer13";
            this.itemContainer13.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer14,
            this.itemContainer15});
            // 
            // itemContainer14
            // 
            this.itemContainer14.BeginGroup = true;
            this.itemContainer14.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer14.Name = "itemContainer14";
            this.itemContainer14.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_indentLeft,
            this.m_indentRight});
            // 
            // m_indentLeft
            // 
            this.m_indentLeft.Image = ((System.Drawing.Image)(resources.GetObject("m_indentLeft.Image")));
            this.m_indentLeft.ImagePaddingHorizontal = 8;
            this.m_indentLeft.Name = "m_indentLeft";
            this.m_superTooltip.SetSuperTooltip(this.m_indentLeft, new DevComponents.DotNetBar.SuperTooltipInfo("Decrease Indent", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Decreases the indentation of the text", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_indentLeft.Text = "Indent Left";
            this.m_indentLeft.Click += new System.EventHandler(this.m_indentLeft_Click);
            // 
            // m_indentRight
            // 
            this.m_indentRight.Image = ((System.Drawing.Image)(resources.GetObject("m_indentRight.Image")));
            this.m_indentRight.ImagePaddingHorizontal = 8;
            this.m_indentRight.Name = "m_indentRight";
            this.m_superTooltip.SetSuperTooltip(this.m_indentRight, new DevComponents.DotNetBar.SuperTooltipInfo("Increase Indent", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Increases the indentation of the text", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_indentRight.Text = "Indent Right";
            this.m_indentRight.Click += new System.EventHandler(this.m_indentRight_Click);
            // 
            // itemContainer15
            // 
            this.itemContainer15.BeginGroup = true;
            this.itemContainer15.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer15.Name = "itemContainer15";
            this.itemContainer15.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_backgroundColor,
            this.m_borderPicker});
            // 
            // m_backgroundColor
            // 
            this.m_backgroundColor.Image = ((System.Drawing.Image)(resources.GetObject("m_backgroundColor.Image")));
            this.m_backgroundColor.ImagePaddingHorizontal = 8;
            this.m_backgroundColor.Name = "m_backgroundColor";
            this.m_superTooltip.SetSuperTooltip(this.m_backgroundColor, new DevComponents.DotNetBar.SuperTooltipInfo("Background Color", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Changes the background color of the selected element", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_backgroundColor.Text = "Background Color";
            this.m_backgroundColor.SelectedColorChanged += new System.EventHandler(this.m_backgroundColor_SelectedColorChanged);
            // 
            // m_borderPicker
            // 
            this.m_borderPicker.Image = ((System.Drawing.Image)(resources.GetObject("m_borderPicker.Image")));
            this.m_borderPicker.ImagePaddingHorizontal = 8;
            this.m_borderPicker.Name = "m_borderPicker";
            this.m_borderPicker.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_borderSingleBottom,
            this.m_borderSingleTop,
            this.m_borderSingleLeft,
            this.m_borderSingleRight,
            this.m_borderNone,
            this.m_borderSingleAll,
            this.m_borderOutline,
            this.m_borderDouble1,
            this.m_borderDouble2,
            this.m_borderDouble3});
            this.m_superTooltip.SetSuperTooltip(this.m_borderPicker, new DevComponents.DotNetBar.SuperTooltipInfo("Border Style", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Changes the border style of the selected element", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_borderPicker.Text = "Borders";
            // 
            // m_borderSingleBottom
            // 
            this.m_borderSingleBottom.Image = ((System.Drawing.Image)(resources.GetObject("m_borderSingleBottom.Image")));
            this.m_borderSingleBottom.ImagePaddingHorizontal = 8;
            this.m_borderSingleBottom.Name = "m_borderSingleBottom";
            this.m_borderSingleBottom.Text = "Bottom Border";
            this.m_borderSingleBottom.Click += new System.EventHandler(this.m_borderSingleBottom_Click);
            // 
            // m_borderSingleTop
            // 
            this.m_borderSingleTop.Image = ((System.Drawing.Image)(resources.GetObject("m_borderSingleTop.Image")));
            this.m_borderSingleTop.ImagePaddingHorizontal = 8;
            this.m_borderSingleTop.Name = "m_borderSingleTop";
            this.m_borderSingleTop.Text = "Top Border";
            this.m_borderSingleTop.Click += new System.EventHandler(this.m_borderSingleTop_Click);
            // 
            // m_borderSingleLeft
            // 
            this.m_borderSingleLeft.Image = ((System.Drawing.Image)(resources.GetObject("m_borderSingleLeft.Image")));
            this.m_borderSingleLeft.ImagePaddingHorizontal = 8;
            this.m_borderSingleLeft.Name = "m_borderSingleLeft";
            this.m_borderSingleLeft.Text = "Left Border";
            this.m_borderSingleLeft.Click += new System.EventHandler(this.m_borderSingleLeft_Click);
            // 
            // m_borderSingleRight
            // 
            this.m_borderSingleRight.Image = ((System.Drawing.Image)(resources.GetObject("m_borderSingleRight.Image")));
            this.m_borderSingleRight.ImagePaddingHorizontal = 8;
            this.m_borderSingleRight.Name = "m_borderSingleRight";
            this.m_borderSingleRight.Text = "Right Border";
            this.m_borderSingleRight.Click += new System.EventHandler(this.m_borderSingleRight_Click);
            // 
            // m_borderNone
            // 
            this.m_borderNone.BeginGroup = true;
            this.m_borderNone.Image = ((System.Drawing.Image)(resources.GetObject("m_borderNone.Image")));
            this.m_borderNone.ImagePaddingHorizontal = 8;
            this.m_borderNone.Name = "m_borderNone";
            this.m_borderNone.Text = "No Borders";
            this.m_borderNone.Click += new System.EventHandler(this.m_borderNone_Click);
            // 
            // m_borderSingleAll
            // 
            this.m_borderSingleAll.Image = ((System.Drawing.Image)(resources.GetObject("m_borderSingleAll.Image")));
            this.m_borderSingleAll.ImagePaddingHorizontal = 8;
            this.m_borderSingleAll.Name = "m_borderSingleAll";
            this.m_borderSingleAll.Text = "All Borders";
            this.m_borderSingleAll.Click += new System.EventHandler(this.m_borderSingleAll_Click);
            // 
            // m_borderOutline
            // 
            this.m_borderOutline.Image = ((System.Drawing.Image)(resources.GetObject("m_borderOutline.Image")));
            this.m_borderOutline.ImagePaddingHorizontal = 8;
            this.m_borderOutline.Name = "m_borderOutline";
            this.m_borderOutline.Text = "Outline";
            this.m_borderOutline.Click += new System.EventHandler(this.m_borderOutline_Click);
            // 
            // m_borderDouble1
            // 
            this.m_borderDouble1.BeginGroup = true;
            this.m_borderDouble1.Image = ((System.Drawing.Image)(resources.GetObject("m_borderDouble1.Image")));
            this.m_borderDouble1.ImagePaddingHorizontal = 8;
            this.m_borderDouble1.Name = "m_borderDouble1";
            this.m_borderDouble1.Text = "Double Bottom";
            this.m_borderDouble1.Click += new System.EventHandler(this.m_borderDouble1_Click);
            // 
            // m_borderDouble2
            // 
            this.m_borderDouble2.Image = ((System.Drawing.Image)(resources.GetObject("m_borderDouble2.Image")));
            this.m_borderDouble2.ImagePaddingHorizontal = 8;
            this.m_borderDouble2.Name = "m_borderDouble2";
            this.m_borderDouble2.Text = "Single/Double";
            this.m_borderDouble2.Click += new System.EventHandler(this.m_borderDouble2_Click);
            // 
            // m_borderDouble3
            // 
            this.m_borderDouble3.Image = ((System.Drawing.Image)(resources.GetObject("m_borderDouble3.Image")));
            this.m_borderDouble3.ImagePaddingHorizontal = 8;
            this.m_borderDouble3.Name = "m_borderDouble3";
            this.m_borderDouble3.Text = "Double/Double";
            this.m_borderDouble3.Click += new System.EventHandler(this.m_borderDouble3_Click);
            // 
            // m_justifyContainer
            // 
            this.m_justifyContainer.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_justifyContainer.Name = "m_justifyContainer";
            this.m_justifyContainer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer16});
            // 
            // itemContainer16
            // 
            this.itemContainer16.BeginGroup = true;
            this.itemContainer16.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer16.Name = "itemContainer16";
            this.itemContainer16.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_justifyLeft,
            this.m_justifyCenter,
            this.m_justifyRight});
            // 
            // m_justifyLeft
            // 
            this.m_justifyLeft.Image = ((System.Drawing.Image)(resources.GetObject("m_justifyLeft.Image")));
            this.m_justifyLeft.ImagePaddingHorizontal = 8;
            this.m_justifyLeft.Name = "m_justifyLeft";
            this.m_justifyLeft.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlL);
            this.m_superTooltip.SetSuperTooltip(this.m_justifyLeft, new DevComponents.DotNetBar.SuperTooltipInfo("Align Text Left (Ctrl + L)", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Algns the text to the left", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_justifyLeft.Text = "Justify Left";
            this.m_justifyLeft.Click += new System.EventHandler(this.m_justifyLeft_Click);
            // 
            // m_justifyCenter
            // 
            this.m_justifyCenter.Image = ((System.Drawing.Image)(resources.GetObject("m_justifyCenter.Image")));
            this.m_justifyCenter.ImagePaddingHorizontal = 8;
            this.m_justifyCenter.Name = "m_justifyCenter";
            this.m_justifyCenter.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlE);
            this.m_superTooltip.SetSuperTooltip(this.m_justifyCenter, new DevComponents.DotNetBar.SuperTooltipInfo("Align Center (Ctrl + E)", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Align the text centrally", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_justifyCenter.Text = "Justify Center";
            this.m_justifyCenter.Click += new System.EventHandler(this.m_justifyCenter_Click);
            // 
            // m_justifyRight
            // 
            this.m_justifyRight.Image = ((System.Drawing.Image)(resources.GetObject("m_justifyRight.Image")));
            this.m_justifyRight.ImagePaddingHorizontal = 8;
            this.m_justifyRight.Name = "m_justifyRight";
            this.m_justifyRight.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlR);
            this.m_superTooltip.SetSuperTooltip(this.m_justifyRight, new DevComponents.DotNetBar.SuperTooltipInfo("Align Right (Ctrl + R)", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Align the text to the right", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_justifyRight.Text = "Justify Right";
            this.m_justifyRight.Click += new System.EventHandler(this.m_justifyRight_Click);
            // 
            // m_fontRibbonBar
            // 
            this.m_fontRibbonBar.AutoOverflowEnabled = true;
            this.m_fontRibbonBar.DialogLauncherVisible = true;
            this.m_fontRibbonBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_fontRibbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer4,
            this.itemContainer11});
            this.m_fontRibbonBar.ItemSpacing = 5;
            this.m_fontRibbonBar.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_fontRibbonBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_fontRibbonBar.Location = new System.Drawing.Point(168, 0);
            this.m_fontRibbonBar.Name = "m_fontRibbonBar";
            this.m_fontRibbonBar.Size = new System.Drawing.Size(203, 92);
            this.m_fontRibbonBar.Style = eDotNetBarStyle.Office2007;
            this.m_fontRibbonBar.TabIndex = 1;
            this.m_fontRibbonBar.Text = "Font";
            this.m_fontRibbonBar.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Middle;
            this.m_fontRibbonBar.LaunchDialog += new System.EventHandler(this.m_fontRibbonBar_LaunchDialog);
            // 
            // itemContainer4
            // 
            this.itemContainer4.MinimumSize = new System.Drawing.Size(0, 23);
            this.itemContainer4.Name = "itemContainer4";
            this.itemContainer4.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_fontCombo,
            this.m_fontSizeCombo});
            // 
            // m_fontCombo
            // 
            this.m_fontCombo.ComboWidth = 130;
            this.m_fontCombo.DropDownHeight = 106;
            this.m_fontCombo.DropDownWidth = 242;
            this.m_fontCombo.FontCombo = true;
            this.m_fontCombo.ItemHeight = 14;
            this.m_fontCombo.Name = "m_fontCombo";
            this.m_fontCombo.Text = "Font";
            this.m_fontCombo.Click += new System.EventHandler(this.m_fontCombo_Click);
            // 
            // m_fontSizeCombo
            // 
            this.m_fontSizeCombo.ComboWidth = 55;
            this.m_fontSizeCombo.DropDownHeight = 106;
            this.m_fontSizeCombo.ItemHeight = 14;
            this.m_fontSizeCombo.Items.AddRange(new object[] {
            this.m_fontSize8,
            this.m_fontSize9,
            this.m_fontSize10,
            this.m_fontSize11,
            this.m_fontSize12,
            this.m_fontSize14,
            this.m_fontSize16,
            this.m_fontSize18,
            this.m_fontSize20,
            this.m_fontSize22,
            this.m_fontSize24,
            this.m_fontSize26,
            this.m_fontSize28,
            this.m_fontSize36,
            this.m_fontSize48,
            this.m_fontSize72});
            this.m_fontSizeCombo.Name = "m_fontSizeCombo";
            this.m_fontSizeCombo.Text = "Font Size";
            this.m_fontSizeCombo.Click += new System.EventHandler(this.m_fontSizeCombo_Click);
            // 
            // m_fontSize8
            // 
            this.m_fontSize8.Text = "8";
            // 
            // m_fontSize9
            // 
            this.m_fontSize9.Text = "9";
            // 
            // m_fontSize10
            // 
            this.m_fontSize10.Text = "10";
            // 
            // m_fontSize11
            // 
            this.m_fontSize11.Text = "11";
            // 
            // m_fontSize12
            // 
            this.m_fontSize12.Text = "12";
            // 
            // m_fontSize14
            // 
            this.m_fontSize14.Text = "14";
            // 
            // m_fontSize16
            // 
            this.m_fontSize16.Text = "16";
            // 
            // m_fontSize18
            // 
            this.m_fontSize18.Text = "18";
            // 
            // m_fontSize20
            // 
            this.m_fontSize20.Text = "20";
            // 
            // m_fontSize22
            // 
            this.m_fontSize22.Text = "22";
            // 
            // m_fontSize24
            // 
            this.m_fontSize24.Text = "24";
            // 
            // m_fontSize26
            // 
            this.m_fontSize26.Text = "26";
            // 
            // m_fontSize28
            // 
            this.m_fontSize28.Text = "28";
            // 
            // m_fontSize36
            // 
            this.m_fontSize36.Text = "36";
            // 
            // m_fontSize48
            // 
            this.m_fontSize48.Text = "48";
            // 
            // m_fontSize72
            // 
            this.m_fontSize72.Text = "72";
            // 
            // itemContainer11
            // 
            this.itemContainer11.ItemSpacing = 16;
            this.itemContainer11.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer11.Name = "itemContainer11";
            this.itemContainer11.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer5,
            this.itemContainer12});
            // 
            // itemContainer5
            // 
            this.itemContainer5.BeginGroup = true;
            this.itemContainer5.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer5.Name = "itemContainer5";
            this.itemContainer5.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_fontBold,
            this.m_fontItalic,
            this.m_fontUnderline});
            // 
            // m_fontBold
            // 
            this.m_fontBold.Image = ((System.Drawing.Image)(resources.GetObject("m_fontBold.Image")));
            this.m_fontBold.ImagePaddingHorizontal = 8;
            this.m_fontBold.Name = "m_fontBold";
            this.m_fontBold.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlB);
            this.m_superTooltip.SetSuperTooltip(this.m_fontBold, new DevComponents.DotNetBar.SuperTooltipInfo("Bold (Ctrl + B)", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Makes the text bold", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_fontBold.Text = "Bold";
            this.m_fontBold.Click += new System.EventHandler(this.m_fontBold_Click);
            // 
            // m_fontItalic
            // 
            this.m_fontItalic.Image = ((System.Drawing.Image)(resources.GetObject("m_fontItalic.Image")));
            this.m_fontItalic.ImagePaddingHorizontal = 8;
            this.m_fontItalic.Name = "m_fontItalic";
            this.m_fontItalic.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlI);
            this.m_superTooltip.SetSuperTooltip(this.m_fontItalic, new DevComponents.DotNetBar.SuperTooltipInfo("Italic (Ctrl + I)", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Makes the text italic", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_fontItalic.Text = "Italic";
            this.m_fontItalic.Click += new System.EventHandler(this.m_fontItalic_Click);
            // 
            // m_fontUnderline
            // 
            this.m_fontUnderline.Image = ((System.Drawing.Image)(resources.GetObject("m_fontUnderline.Image")));
            this.m_fontUnderline.ImagePaddingHorizontal = 8;
            this.m_fontUnderline.Name = "m_fontUnderline";
            this.m_fontUnderline.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlU);
            this.m_superTooltip.SetSuperTooltip(this.m_fontUnderline, new DevComponents.DotNetBar.SuperTooltipInfo("Underline (Ctrl + U)", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Underlines the text", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_fontUnderline.Text = "buttonItem1";
            this.m_fontUnderline.Click += new System.EventHandler(this.m_fontUnderline_Click);
            // 
            // itemContainer12
            // 
            this.itemContainer12.BeginGroup = true;
            this.itemContainer12.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer12.Name = "itemContainer12";
            this.itemContainer12.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_fontLarger,
            this.m_fontSmaller,
            this.m_fontColor});
            // 
            // m_fontLarger
            // 
            this.m_fontLarger.Image = ((System.Drawing.Image)(resources.GetObject("m_fontLarger.Image")));
            this.m_fontLarger.ImagePaddingHorizontal = 8;
            this.m_fontLarger.Name = "m_fontLarger";
            this.m_superTooltip.SetSuperTooltip(this.m_fontLarger, new DevComponents.DotNetBar.SuperTooltipInfo("Larger", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Makes the text larger", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_fontLarger.Text = "Larger";
            this.m_fontLarger.Click += new System.EventHandler(this.m_fontLarger_Click);
            // 
            // m_fontSmaller
            // 
            this.m_fontSmaller.Image = ((System.Drawing.Image)(resources.GetObject("m_fontSmaller.Image")));
            this.m_fontSmaller.ImagePaddingHorizontal = 8;
            this.m_fontSmaller.Name = "m_fontSmaller";
            this.m_superTooltip.SetSuperTooltip(this.m_fontSmaller, new DevComponents.DotNetBar.SuperTooltipInfo("Smaller", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Makes the text smaller", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_fontSmaller.Text = "Smaller";
            this.m_fontSmaller.Click += new System.EventHandler(this.m_fontSmaller_Click);
            // 
            // m_fontColor
            // 
            this.m_fontColor.Image = ((System.Drawing.Image)(resources.GetObject("m_fontColor.Image")));
            this.m_fontColor.ImagePaddingHorizontal = 8;
            this.m_fontColor.Name = "m_fontColor";
            this.m_superTooltip.SetSuperTooltip(this.m_fontColor, new DevComponents.DotNetBar.SuperTooltipInfo("Text Color", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Changes the color of the text", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_fontColor.Text = "Color";
            this.m_fontColor.SelectedColorChanged += new System.EventHandler(this.m_fontColor_SelectedColorChanged);
            // 
            // m_pageSetupBar
            // 
            this.m_pageSetupBar.AutoOverflowEnabled = true;
            this.m_pageSetupBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pageSetupBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_pageLayoutMargins,
            this.m_pageLayoutOrientation,
            this.m_pageLayoutSize});
            this.m_pageSetupBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_pageSetupBar.Location = new System.Drawing.Point(3, 0);
            this.m_pageSetupBar.Name = "m_pageSetupBar";
            this.m_pageSetupBar.Size = new System.Drawing.Size(165, 92);
            this.m_pageSetupBar.Style = eDotNetBarStyle.Office2007;
            this.m_pageSetupBar.TabIndex = 0;
            this.m_pageSetupBar.Text = "Page Setup";
            // 
            // m_pageLayoutMargins
            // 
            this.m_pageLayoutMargins.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_pageLayoutMargins.Image = ((System.Drawing.Image)(resources.GetObject("m_pageLayoutMargins.Image")));
            this.m_pageLayoutMargins.ImagePaddingHorizontal = 8;
            this.m_pageLayoutMargins.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_pageLayoutMargins.Name = "m_pageLayoutMargins";
            this.m_pageLayoutMargins.SplitButton = true;
            this.m_pageLayoutMargins.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_marginsLastCustom,
            this.m_marginsNormal,
            this.m_marginsNarrow,
            this.m_marginsModerate,
            this.m_marginsWide,
            this.m_marginsCustom});
            this.m_superTooltip.SetSuperTooltip(this.m_pageLayoutMargins, new DevComponents.DotNetBar.SuperTooltipInfo("Margins", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Select the margin sizes for the current section", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_pageLayoutMargins.Text = "Margins";
            // 
            // m_marginsLastCustom
            // 
            this.m_marginsLastCustom.Image = ((System.Drawing.Image)(resources.GetObject("m_marginsLastCustom.Image")));
            this.m_marginsLastCustom.ImagePaddingHorizontal = 8;
            this.m_marginsLastCustom.Name = "m_marginsLastCustom";
            this.m_marginsLastCustom.Text = resources.GetString("m_marginsLastCustom.Text");
            this.m_marginsLastCustom.Click += new System.EventHandler(this.m_marginsLastCustom_Click);
            // 
            // m_marginsNormal
            // 
            this.m_marginsNormal.Image = ((System.Drawing.Image)(resources.GetObject("m_marginsNormal.Image")));
            this.m_marginsNormal.ImagePaddingHorizontal = 8;
            this.m_marginsNormal.Name = "m_marginsNormal";
            this.m_marginsNormal.Text = resources.GetString("m_marginsNormal.Text");
            this.m_marginsNormal.Click += new System.EventHandler(this.m_marginsNormal_Click);
            // 
            // m_marginsNarrow
            // 
            this.m_marginsNarrow.Image = ((System.Drawing.Image)(resources.GetObject("m_marginsNarrow.Image")));
            this.m_marginsNarrow.ImagePaddingHorizontal = 8;
            this.m_marginsNarrow.Name = "m_marginsNarrow";
            this.m_marginsNarrow.Text = resources.GetString("m_marginsNarrow.Text");
            this.m_marginsNarrow.Click += new System.EventHandler(this.m_marginsNarrow_Click);
            // 
            // m_marginsModerate
            // 
            this.m_marginsModerate.Image = ((System.Drawing.Image)(resources.GetObject("m_marginsModerate.Image")));
            this.m_marginsModerate.ImagePaddingHorizontal = 8;
            this.m_marginsModerate.Name = "m_marginsModerate";
            this.m_marginsModerate.Text = resources.GetString("m_marginsModerate.Text");
            this.m_marginsModerate.Click += new System.EventHandler(this.m_marginsModerate_Click);
            // 
            // m_marginsWide
            // 
            this.m_marginsWide.Image = ((System.Drawing.Image)(resources.GetObject("m_marginsWide.Image")));
            this.m_marginsWide.ImagePaddingHorizontal = 8;
            this.m_marginsWide.Name = "m_marginsWide";
            this.m_marginsWide.Text = resources.GetString("m_marginsWide.Text");
            this.m_marginsWide.Click += new System.EventHandler(this.m_marginsWide_Click);
            // 
            // m_marginsCustom
            // 
            this.m_marginsCustom.BeginGroup = true;
            this.m_marginsCustom.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.TextOnlyAlways;
            this.m_marginsCustom.FixedSize = new System.Drawing.Size(200, 20);
            this.m_marginsCustom.ImagePaddingHorizontal = 8;
            this.m_marginsCustom.Name = "m_marginsCustom";
            this.m_marginsCustom.Text = "Custom Margins...";
            this.m_marginsCustom.Click += new System.EventHandler(this.m_marginsCustom_Click);
            // 
            // m_pageLayoutOrientation
            // 
            this.m_pageLayoutOrientation.Image = ((System.Drawing.Image)(resources.GetObject("m_pageLayoutOrientation.Image")));
            this.m_pageLayoutOrientation.ImagePaddingHorizontal = 8;
            this.m_pageLayoutOrientation.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_pageLayoutOrientation.Name = "m_pageLayoutOrientation";
            this.m_pageLayoutOrientation.SplitButton = true;
            this.m_pageLayoutOrientation.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_pageLayoutPortrait,
            this.m_pageLayoutLandscape});
            this.m_superTooltip.SetSuperTooltip(this.m_pageLayoutOrientation, new DevComponents.DotNetBar.SuperTooltipInfo("Page orientation", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Switch the pages between portrait and landscape layouts", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_pageLayoutOrientation.Text = "Orientation";
            // 
            // m_pageLayoutPortrait
            // 
            this.m_pageLayoutPortrait.Image = ((System.Drawing.Image)(resources.GetObject("m_pageLayoutPortrait.Image")));
            this.m_pageLayoutPortrait.ImagePaddingHorizontal = 8;
            this.m_pageLayoutPortrait.Name = "m_pageLayoutPortrait";
            this.m_pageLayoutPortrait.Text = "Portrait";
            this.m_pageLayoutPortrait.Click += new System.EventHandler(this.m_pageLayoutPortrait_Click);
            // 
            // m_pageLayoutLandscape
            // 
            this.m_pageLayoutLandscape.Image = ((System.Drawing.Image)(resources.GetObject("m_pageLayoutLandscape.Image")));
            this.m_pageLayoutLandscape.ImagePaddingHorizontal = 8;
            this.m_pageLayoutLandscape.Name = "m_pageLayoutLandscape";
            this.m_pageLayoutLandscape.Text = "Landscape";
            this.m_pageLayoutLandscape.Click += new System.EventHandler(this.m_pageLayoutLandscape_Click);
            // 
            // m_pageLayoutSize
            // 
            this.m_pageLayoutSize.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_pageLayoutSize.Image = ((System.Drawing.Image)(resources.GetObject("m_pageLayoutSize.Image")));
            this.m_pageLayoutSize.ImagePaddingHorizontal = 8;
            this.m_pageLayoutSize.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_pageLayoutSize.Name = "m_pageLayoutSize";
            this.m_pageLayoutSize.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_paperSizeLetter,
            this.m_paperSizeLegal,
            this.m_paperSizeExecutive,
            this.m_paperSizeA4,
            this.m_paperSizeA5,
            this.m_paperSizesMore});
            this.m_superTooltip.SetSuperTooltip(this.m_pageLayoutSize, new DevComponents.DotNetBar.SuperTooltipInfo("Page size", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Select a paper size for the document", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_pageLayoutSize.Text = "Size";
            // 
            // m_paperSizeLetter
            // 
            this.m_paperSizeLetter.Image = ((System.Drawing.Image)(resources.GetObject("m_paperSizeLetter.Image")));
            this.m_paperSizeLetter.ImagePaddingHorizontal = 8;
            this.m_paperSizeLetter.Name = "m_paperSizeLetter";
            this.m_paperSizeLetter.Text = "<b>Letter</b><br/>\r\n21.59cm x 27.94cm";
            this.m_paperSizeLetter.Click += new System.EventHandler(this.m_paperSizeLetter_Click);
            // 
            // m_paperSizeLegal
            // 
            this.m_paperSizeLegal.Image = ((System.Drawing.Image)(resources.GetObject("m_paperSizeLegal.Image")));
            this.m_paperSizeLegal.ImagePaddingHorizontal = 8;
            this.m_paperSizeLegal.Name = "m_paperSizeLegal";
            this.m_paperSizeLegal.Text = "<b>Legal</b><br/>\r\n21.59cm x 35.56cm";
            this.m_paperSizeLegal.Click += new System.EventHandler(this.m_paperSizeLegal_Click);
            // 
            // m_paperSizeExecutive
            // 
            this.m_paperSizeExecutive.Image = ((System.Drawing.Image)(resources.GetObject("m_paperSizeExecutive.Image")));
            this.m_paperSizeExecutive.ImagePaddingHorizontal = 8;
            this.m_paperSizeExecutive.Name = "m_paperSizeExecutive";
            this.m_paperSizeExecutive.Text = "<b>Executive</b><br/>\r\n18.41cm x 26.67cm";
            this.m_paperSizeExecutive.Click += new System.EventHandler(this.m_paperSizeExecutive_Click);
            // 
            // m_paperSizeA4
            // 
            this.m_paperSizeA4.Image = ((System.Drawing.Image)(resources.GetObject("m_paperSizeA4.Image")));
            this.m_paperSizeA4.ImagePaddingHorizontal = 8;
            this.m_paperSizeA4.Name = "m_paperSizeA4";
            this.m_paperSizeA4.Text = "<b>A4</b><br/>\r\n21cm x 29.7cm";
            this.m_paperSizeA4.Click += new System.EventHandler(this.m_paperSizeA4_Click);
            // 
            // m_paperSizeA5
            // 
            this.m_paperSizeA5.Image = ((System.Drawing.Image)(resources.GetObject("m_paperSizeA5.Image")));
            this.m_paperSizeA5.ImagePaddingHorizontal = 8;
            this.m_paperSizeA5.Name = "m_paperSizeA5";
            this.m_paperSizeA5.Text = "<b>A5</b><br/>\r\n14.8cm x 21cm";
            this.m_paperSizeA5.Click += new System.EventHandler(this.m_paperSizeA5_Click);
            // 
            // m_paperSizesMore
            // 
            this.m_paperSizesMore.BeginGroup = true;
            this.m_paperSizesMore.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.TextOnlyAlways;
            this.m_paperSizesMore.FixedSize = new System.Drawing.Size(100, 20);
            this.m_paperSizesMore.ImagePaddingHorizontal = 8;
            this.m_paperSizesMore.Name = "m_paperSizesMore";
            this.m_paperSizesMore.Text = "More paper sizes...";
            this.m_paperSizesMore.Click += new System.EventHandler(this.m_paperSizesMore_Click);
            // 
            // ribbonPanel3
            // 
            this.ribbonPanel3.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.ribbonPanel3.Controls.Add(this.m_tableClearBar);
            this.ribbonPanel3.Controls.Add(this.m_tableStylesBar);
            this.ribbonPanel3.Controls.Add(this.m_tableLayout);
            this.ribbonPanel3.Controls.Add(this.m_tableAlignBar);
            this.ribbonPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel3.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel3.Name = "ribbonPanel3";
            this.ribbonPanel3.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel3.Size = new System.Drawing.Size(1050, 95);
            this.ribbonPanel3.TabIndex = 5;
            this.ribbonPanel3.Visible = false;
            // 
            // m_tableClearBar
            // 
            this.m_tableClearBar.AutoOverflowEnabled = true;
            this.m_tableClearBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_tableClearBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_clearFormatting});
            this.m_tableClearBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_tableClearBar.Location = new System.Drawing.Point(791, 0);
            this.m_tableClearBar.Name = "m_tableClearBar";
            this.m_tableClearBar.Size = new System.Drawing.Size(68, 92);
            this.m_tableClearBar.Style = eDotNetBarStyle.Office2007;
            this.m_tableClearBar.TabIndex = 3;
            this.m_tableClearBar.Text = "Clear";
            // 
            // m_clearFormatting
            // 
            this.m_clearFormatting.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_clearFormatting.Image = ((System.Drawing.Image)(resources.GetObject("m_clearFormatting.Image")));
            this.m_clearFormatting.ImagePaddingHorizontal = 8;
            this.m_clearFormatting.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_clearFormatting.Name = "m_clearFormatting";
            this.m_clearFormatting.Text = "&nbsp;&nbsp;&nbsp;Clear<br/>\r\nFormatting";
            this.m_clearFormatting.Click += new System.EventHandler(this.m_clearFormatting_Click);
            // 
            // m_tableStylesBar
            // 
            this.m_tableStylesBar.AutoOverflowEnabled = true;
            this.m_tableStylesBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_tableStylesBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_tableStylesGallery});
            this.m_tableStylesBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_tableStylesBar.Location = new System.Drawing.Point(236, 0);
            this.m_tableStylesBar.MaximumSize = new System.Drawing.Size(555, 88);
            this.m_tableStylesBar.Name = "m_tableStylesBar";
            this.m_tableStylesBar.Size = new System.Drawing.Size(555, 88);
            this.m_tableStylesBar.Style = eDotNetBarStyle.Office2007;
            this.m_tableStylesBar.TabIndex = 2;
            this.m_tableStylesBar.Text = "Table Themes";
            // 
            // m_tableStylesGallery
            // 
            this.m_tableStylesGallery.MinimumSize = new System.Drawing.Size(58, 58);
            this.m_tableStylesGallery.Name = "m_tableStylesGallery";
            this.m_tableStylesGallery.StretchGallery = true;
            this.m_tableStylesGallery.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_tableStyleR1C1,
            this.buttonItem1,
            this.buttonItem3,
            this.buttonItem4,
            this.buttonItem5,
            this.buttonItem6,
            this.buttonItem7});
            // 
            // m_tableStyleR1C1
            // 
            this.m_tableStyleR1C1.Image = ((System.Drawing.Image)(resources.GetObject("m_tableStyleR1C1.Image")));
            this.m_tableStyleR1C1.ImagePaddingHorizontal = 8;
            this.m_tableStyleR1C1.Name = "m_tableStyleR1C1";
            this.m_tableStyleR1C1.Text = "buttonItem1";
            // 
            // buttonItem1
            // 
            this.buttonItem1.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem1.Image")));
            this.buttonItem1.ImagePaddingHorizontal = 8;
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.Text = "buttonItem1";
            // 
            // buttonItem3
            // 
            this.buttonItem3.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem3.Image")));
            this.buttonItem3.ImagePaddingHorizontal = 8;
            this.buttonItem3.Name = "buttonItem3";
            this.buttonItem3.Text = "buttonItem1";
            // 
            // buttonItem4
            // 
            this.buttonItem4.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem4.Image")));
            this.buttonItem4.ImagePaddingHorizontal = 8;
            this.buttonItem4.Name = "buttonItem4";
            this.buttonItem4.Text = "buttonItem1";
            // 
            // buttonItem5
            // 
            this.buttonItem5.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem5.Image")));
            this.buttonItem5.ImagePaddingHorizontal = 8;
            this.buttonItem5.Name = "buttonItem5";
            this.buttonItem5.Text = "buttonItem1";
            // 
            // buttonItem6
            // 
            this.buttonItem6.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem6.Image")));
            this.buttonItem6.ImagePaddingHorizontal = 8;
            this.buttonItem6.Name = "buttonItem6";
            this.buttonItem6.Text = "buttonItem1";
            // 
            // buttonItem7
            // 
            this.buttonItem7.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem7.Image")));
            this.buttonItem7.ImagePaddingHorizontal = 8;
            this.buttonItem7.Name = "buttonItem7";
            this.buttonItem7.Text = "buttonItem1";
            // 
            // m_tableLayout
            // 
            this.m_tableLayout.AutoOverflowEnabled = true;
            this.m_tableLayout.DialogLauncherVisible = true;
            this.m_tableLayout.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_tableLayout.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_collapseLabels,
            this.m_pageBreaks});
            this.m_tableLayout.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_tableLayout.Location = new System.Drawing.Point(141, 0);
            this.m_tableLayout.Name = "m_tableLayout";
            this.m_tableLayout.Size = new System.Drawing.Size(95, 92);
            this.m_tableLayout.Style = eDotNetBarStyle.Office2007;
            this.m_tableLayout.TabIndex = 1;
            this.m_tableLayout.Text = "Layout";
            this.m_tableLayout.LaunchDialog += new System.EventHandler(this.m_tableLayout_LaunchDialog);
            // 
            // m_collapseLabels
            // 
            this.m_collapseLabels.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_collapseLabels.Image = ((System.Drawing.Image)(resources.GetObject("m_collapseLabels.Image")));
            this.m_collapseLabels.ImagePaddingHorizontal = 8;
            this.m_collapseLabels.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_collapseLabels.Name = "m_collapseLabels";
            this.m_collapseLabels.SplitButton = true;
            this.m_collapseLabels.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_layoutGrouped,
            this.m_layoutMatrix});
            this.m_superTooltip.SetSuperTooltip(this.m_collapseLabels, new DevComponents.DotNetBar.SuperTooltipInfo("Grid layout", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Determine how nested hierarchies should be organised.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_collapseLabels.Text = "Grid";
            // 
            // m_layoutGrouped
            // 
            this.m_layoutGrouped.Image = ((System.Drawing.Image)(resources.GetObject("m_layoutGrouped.Image")));
            this.m_layoutGrouped.ImagePaddingHorizontal = 8;
            this.m_layoutGrouped.Name = "m_layoutGrouped";
            this.m_layoutGrouped.Text = "<b>Grouped</b><br/>\r\nNested hierarchies are collapsed<br/>\r\nto create group totals";
            this.m_layoutGrouped.Click += new System.EventHandler(this.m_layoutGrouped_Click);
            // 
            // m_layoutMatrix
            // 
            this.m_layoutMatrix.Image = ((System.Drawing.Image)(resources.GetObject("m_layoutMatrix.Image")));
            this.m_layoutMatrix.ImagePaddingHorizontal = 8;
            this.m_layoutMatrix.Name = "m_layoutMatrix";
            this.m_layoutMatrix.Text = "<b>Matrix</b><br/>\r\nNested Hierarchies are displayed<br/>\r\nin matrix format";
            this.m_layoutMatrix.Click += new System.EventHandler(this.m_layoutMatrix_Click);
            // 
            // m_pageBreaks
            // 
            this.m_pageBreaks.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_pageBreaks.Image = ((System.Drawing.Image)(resources.GetObject("m_pageBreaks.Image")));
            this.m_pageBreaks.ImagePaddingHorizontal = 8;
            this.m_pageBreaks.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_pageBreaks.Name = "m_pageBreaks";
            this.m_pageBreaks.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_pageBreakLevelChange,
            this.m_pageGroup1,
            this.m_pageBreakMore});
            this.m_superTooltip.SetSuperTooltip(this.m_pageBreaks, new DevComponents.DotNetBar.SuperTooltipInfo("Page breaks", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Determines where page breaks should be inserted for reports that span multiple p" +
                    "ages.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_pageBreaks.Text = "Breaks";
            // 
            // m_pageBreakLevelChange
            // 
            this.m_pageBreakLevelChange.Image = ((System.Drawing.Image)(resources.GetObject("m_pageBreakLevelChange.Image")));
            this.m_pageBreakLevelChange.ImagePaddingHorizontal = 8;
            this.m_pageBreakLevelChange.Name = "m_pageBreakLevelChange";
            this.m_pageBreakLevelChange.Text = "<b>After totals</b><br/>\r\nInserts a page break <br/>after each total";
            this.m_pageBreakLevelChange.Click += new System.EventHandler(this.m_pageBreakLevelChange_Click);
            // 
            // m_pageGroup1
            // 
            this.m_pageGroup1.Image = ((System.Drawing.Image)(resources.GetObject("m_pageGroup1.Image")));
            this.m_pageGroup1.ImagePaddingHorizontal = 8;
            this.m_pageGroup1.Name = "m_pageGroup1";
            this.m_pageGroup1.Text = "<b>Before each group</b><br/>\r\nInsert a page break <br/>\r\nbefore every new group ";
            this.m_pageGroup1.Click += new System.EventHandler(this.m_pageGroup1_Click);
            // 
            // m_pageBreakMore
            // 
            this.m_pageBreakMore.BeginGroup = true;
            this.m_pageBreakMore.FixedSize = new System.Drawing.Size(180, 20);
            this.m_pageBreakMore.ImagePaddingHorizontal = 8;
            this.m_pageBreakMore.Name = "m_pageBreakMore";
            this.m_pageBreakMore.Text = "More page break options...";
            this.m_pageBreakMore.Click += new System.EventHandler(this.m_tableLayout_LaunchDialog);
            // 
            // m_tableAlignBar
            // 
            this.m_tableAlignBar.AutoOverflowEnabled = true;
            this.m_tableAlignBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_tableAlignBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_tableAlignLeft,
            this.m_tableAlignCenter,
            this.m_tableAlignRight});
            this.m_tableAlignBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_tableAlignBar.Location = new System.Drawing.Point(3, 0);
            this.m_tableAlignBar.Name = "m_tableAlignBar";
            this.m_tableAlignBar.Size = new System.Drawing.Size(138, 92);
            this.m_tableAlignBar.Style = eDotNetBarStyle.Office2007;
            this.m_tableAlignBar.TabIndex = 0;
            this.m_tableAlignBar.Text = "Alignment";
            // 
            // m_tableAlignLeft
            // 
            this.m_tableAlignLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_tableAlignLeft.Image = ((System.Drawing.Image)(resources.GetObject("m_tableAlignLeft.Image")));
            this.m_tableAlignLeft.ImagePaddingHorizontal = 8;
            this.m_tableAlignLeft.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_tableAlignLeft.Name = "m_tableAlignLeft";
            this.m_superTooltip.SetSuperTooltip(this.m_tableAlignLeft, new DevComponents.DotNetBar.SuperTooltipInfo("Align left", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Align the table with the left margin of the page", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_tableAlignLeft.Text = "Left";
            this.m_tableAlignLeft.Click += new System.EventHandler(this.m_tableAlignLeft_Click);
            // 
            // m_tableAlignCenter
            // 
            this.m_tableAlignCenter.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_tableAlignCenter.Image = ((System.Drawing.Image)(resources.GetObject("m_tableAlignCenter.Image")));
            this.m_tableAlignCenter.ImagePaddingHorizontal = 8;
            this.m_tableAlignCenter.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_tableAlignCenter.Name = "m_tableAlignCenter";
            this.m_superTooltip.SetSuperTooltip(this.m_tableAlignCenter, new DevComponents.DotNetBar.SuperTooltipInfo("Align Center", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Align the table in the center of the page", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_tableAlignCenter.Text = "Center";
            this.m_tableAlignCenter.Click += new System.EventHandler(this.m_tableAlignCenter_Click);
            // 
            // m_tableAlignRight
            // 
            this.m_tableAlignRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_tableAlignRight.Image = ((System.Drawing.Image)(resources.GetObject("m_tableAlignRight.Image")));
            this.m_tableAlignRight.ImagePaddingHorizontal = 8;
            this.m_tableAlignRight.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_tableAlignRight.Name = "m_tableAlignRight";
            this.m_superTooltip.SetSuperTooltip(this.m_tableAlignRight, new DevComponents.DotNetBar.SuperTooltipInfo("Align right", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Align the table to the right margin of the page", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_tableAlignRight.Text = "Right";
            this.m_tableAlignRight.Click += new System.EventHandler(this.m_tableAlignRight_Click);
            // 
            // m_insertPanel
            // 
            this.m_insertPanel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.m_insertPanel.Controls.Add(this.m_layoutTableBar);
            this.m_insertPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_insertPanel.Location = new System.Drawing.Point(0, 56);
            this.m_insertPanel.Name = "m_insertPanel";
            this.m_insertPanel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_insertPanel.Size = new System.Drawing.Size(1050, 95);
            this.m_insertPanel.TabIndex = 6;
            this.m_insertPanel.Visible = false;
            // 
            // m_layoutTableBar
            // 
            this.m_layoutTableBar.AutoOverflowEnabled = true;
            this.m_layoutTableBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_layoutTableBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer17});
            this.m_layoutTableBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_layoutTableBar.Location = new System.Drawing.Point(3, 0);
            this.m_layoutTableBar.Name = "m_layoutTableBar";
            this.m_layoutTableBar.Size = new System.Drawing.Size(112, 92);
            this.m_layoutTableBar.Style = eDotNetBarStyle.Office2007;
            this.m_layoutTableBar.TabIndex = 2;
            this.m_layoutTableBar.Text = "Layout Table";
            this.m_layoutTableBar.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Middle;
            // 
            // itemContainer17
            // 
            this.itemContainer17.ItemSpacing = 5;
            this.itemContainer17.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer17.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer17.Name = "itemContainer17";
            this.itemContainer17.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer18,
            this.itemContainer19});
            this.itemContainer17.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Middle;
            // 
            // itemContainer18
            // 
            this.itemContainer18.BeginGroup = true;
            this.itemContainer18.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer18.Name = "itemContainer18";
            this.itemContainer18.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnInsertColumnLeft,
            this.m_btnInsertColumnRight,
            this.m_btnInsertRowAbove,
            this.m_btnInsertRowBelow});
            // 
            // m_btnInsertColumnLeft
            // 
            this.m_btnInsertColumnLeft.Image = ((System.Drawing.Image)(resources.GetObject("m_btnInsertColumnLeft.Image")));
            this.m_btnInsertColumnLeft.ImagePaddingHorizontal = 8;
            this.m_btnInsertColumnLeft.Name = "m_btnInsertColumnLeft";
            this.m_superTooltip.SetSuperTooltip(this.m_btnInsertColumnLeft, new DevComponents.DotNetBar.SuperTooltipInfo("Insert Column Left", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Insert a column to the left of the selected column", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnInsertColumnLeft.Click += new System.EventHandler(this.m_btnInsertColumnLeft_Click);
            // 
            // m_btnInsertColumnRight
            // 
            this.m_btnInsertColumnRight.Image = ((System.Drawing.Image)(resources.GetObject("m_btnInsertColumnRight.Image")));
            this.m_btnInsertColumnRight.ImagePaddingHorizontal = 8;
            this.m_btnInsertColumnRight.Name = "m_btnInsertColumnRight";
            this.m_superTooltip.SetSuperTooltip(this.m_btnInsertColumnRight, new DevComponents.DotNetBar.SuperTooltipInfo("Insert Column Right", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Insert a column to the right of the selected column", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnInsertColumnRight.Text = "buttonItem8";
            this.m_btnInsertColumnRight.Click += new System.EventHandler(this.m_btnInsertColumnRight_Click);
            // 
            // m_btnInsertRowAbove
            // 
            this.m_btnInsertRowAbove.BeginGroup = true;
            this.m_btnInsertRowAbove.Image = ((System.Drawing.Image)(resources.GetObject("m_btnInsertRowAbove.Image")));
            this.m_btnInsertRowAbove.ImagePaddingHorizontal = 8;
            this.m_btnInsertRowAbove.Name = "m_btnInsertRowAbove";
            this.m_superTooltip.SetSuperTooltip(this.m_btnInsertRowAbove, new DevComponents.DotNetBar.SuperTooltipInfo("Insert Row Above", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Insert a row above the selected row", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnInsertRowAbove.Text = "buttonItem8";
            this.m_btnInsertRowAbove.Click += new System.EventHandler(this.m_btnInsertRowAbove_Click);
            // 
            // m_btnInsertRowBelow
            // 
            this.m_btnInsertRowBelow.Image = ((System.Drawing.Image)(resources.GetObject("m_btnInsertRowBelow.Image")));
            this.m_btnInsertRowBelow.ImagePaddingHorizontal = 8;
            this.m_btnInsertRowBelow.Name = "m_btnInsertRowBelow";
            this.m_superTooltip.SetSuperTooltip(this.m_btnInsertRowBelow, new DevComponents.DotNetBar.SuperTooltipInfo("Insert Row Below", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Insert a row below the selected row", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnInsertRowBelow.Text = "buttonItem8";
            this.m_btnInsertRowBelow.Click += new System.EventHandler(this.m_btnInsertRowBelow_Click);
            // 
            // itemContainer19
            // 
            this.itemContainer19.BeginGroup = true;
            this.itemContainer19.ItemSpacing = 3;
            this.itemContainer19.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer19.Name = "itemContainer19";
            this.itemContainer19.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer20,
            this.itemContainer21});
            // 
            // itemContainer20
            // 
            this.itemContainer20.BeginGroup = true;
            this.itemContainer20.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer20.Name = "itemContainer20";
            this.itemContainer20.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnDeleteColumn,
            this.m_btnDeleteRow});
            // 
            // m_btnDeleteColumn
            // 
            this.m_btnDeleteColumn.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteColumn.Image")));
            this.m_btnDeleteColumn.ImagePaddingHorizontal = 8;
            this.m_btnDeleteColumn.Name = "m_btnDeleteColumn";
            this.m_superTooltip.SetSuperTooltip(this.m_btnDeleteColumn, new DevComponents.DotNetBar.SuperTooltipInfo("Delete Column", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Deletes the selected column", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnDeleteColumn.Text = "buttonItem8";
            this.m_btnDeleteColumn.Click += new System.EventHandler(this.m_btnDeleteColumn_Click);
            // 
            // m_btnDeleteRow
            // 
            this.m_btnDeleteRow.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteRow.Image")));
            this.m_btnDeleteRow.ImagePaddingHorizontal = 8;
            this.m_btnDeleteRow.Name = "m_btnDeleteRow";
            this.m_superTooltip.SetSuperTooltip(this.m_btnDeleteRow, new DevComponents.DotNetBar.SuperTooltipInfo("Delete Row", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Deletes the selected row", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnDeleteRow.Text = "buttonItem8";
            this.m_btnDeleteRow.Click += new System.EventHandler(this.m_btnDeleteRow_Click);
            // 
            // itemContainer21
            // 
            this.itemContainer21.BeginGroup = true;
            this.itemContainer21.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer21.Name = "itemContainer21";
            this.itemContainer21.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_btnMakeTextArea,
            this.m_btnMakeImage});
            // 
            // m_btnMakeTextArea
            // 
            this.m_btnMakeTextArea.Image = ((System.Drawing.Image)(resources.GetObject("m_btnMakeTextArea.Image")));
            this.m_btnMakeTextArea.ImagePaddingHorizontal = 8;
            this.m_btnMakeTextArea.Name = "m_btnMakeTextArea";
            this.m_superTooltip.SetSuperTooltip(this.m_btnMakeTextArea, new DevComponents.DotNetBar.SuperTooltipInfo("Make Text Area", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Makes the selected cell a text area", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnMakeTextArea.Text = "buttonItem8";
            this.m_btnMakeTextArea.Click += new System.EventHandler(this.m_btnMakeTextArea_Click);
            // 
            // m_btnMakeImage
            // 
            this.m_btnMakeImage.Image = ((System.Drawing.Image)(resources.GetObject("m_btnMakeImage.Image")));
            this.m_btnMakeImage.ImagePaddingHorizontal = 8;
            this.m_btnMakeImage.Name = "m_btnMakeImage";
            this.m_superTooltip.SetSuperTooltip(this.m_btnMakeImage, new DevComponents.DotNetBar.SuperTooltipInfo("Make Picture", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Makes the selected cell a picture", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_btnMakeImage.Text = "buttonItem8";
            this.m_btnMakeImage.Click += new System.EventHandler(this.m_btnMakeImage_Click);
            // 
            // m_ribbonPanelCalculations
            // 
            this.m_ribbonPanelCalculations.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.m_ribbonPanelCalculations.Controls.Add(this.m_calculationOptionsBar);
            this.m_ribbonPanelCalculations.Controls.Add(this.m_functionLibraryVb);
            this.m_ribbonPanelCalculations.Controls.Add(this.m_functionLibraryMdx);
            this.m_ribbonPanelCalculations.Controls.Add(this.m_functionInsert);
            this.m_ribbonPanelCalculations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ribbonPanelCalculations.Location = new System.Drawing.Point(0, 56);
            this.m_ribbonPanelCalculations.Name = "m_ribbonPanelCalculations";
            this.m_ribbonPanelCalculations.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_ribbonPanelCalculations.Size = new System.Drawing.Size(1050, 91);
            this.m_ribbonPanelCalculations.TabIndex = 3;
            this.m_ribbonPanelCalculations.Visible = false;
            // 
            // m_calculationOptionsBar
            // 
            this.m_calculationOptionsBar.AutoOverflowEnabled = true;
            this.m_calculationOptionsBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_calculationOptionsBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer10});
            this.m_calculationOptionsBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_calculationOptionsBar.Location = new System.Drawing.Point(384, 0);
            this.m_calculationOptionsBar.Name = "m_calculationOptionsBar";
            this.m_calculationOptionsBar.Size = new System.Drawing.Size(137, 88);
            this.m_calculationOptionsBar.Style = eDotNetBarStyle.Office2007;
            this.m_calculationOptionsBar.TabIndex = 4;
            this.m_calculationOptionsBar.Text = "Calculation Options";
            // 
            // itemContainer10
            // 
            this.itemContainer10.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer10.Name = "itemContainer10";
            this.itemContainer10.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_spreadsheetMode});
            // 
            // m_spreadsheetMode
            // 
            this.m_spreadsheetMode.Checked = true;
            this.m_spreadsheetMode.Name = "m_spreadsheetMode";
            this.m_superTooltip.SetSuperTooltip(this.m_spreadsheetMode, new DevComponents.DotNetBar.SuperTooltipInfo("Spreadsheet Formulae", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "When checked you can enter spreadsheet cell references to create formulae.\r\n\r\nWhen" +
                    " unchecked the interface will expect Mdx metadata references for values.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_spreadsheetMode.Text = "Spreadsheet Formulae";
            this.m_spreadsheetMode.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.m_spreadsheetMode_CheckedChanged);
            // 
            // m_functionLibraryVb
            // 
            this.m_functionLibraryVb.AutoOverflowEnabled = true;
            this.m_functionLibraryVb.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_functionLibraryVb.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_functionLibraryVb.Location = new System.Drawing.Point(284, 0);
            this.m_functionLibraryVb.Name = "m_functionLibraryVb";
            this.m_functionLibraryVb.Size = new System.Drawing.Size(100, 88);
            this.m_functionLibraryVb.Style = eDotNetBarStyle.Office2007;
            this.m_functionLibraryVb.TabIndex = 1;
            this.m_functionLibraryVb.Text = "VB Function Library";
            // 
            // m_functionLibraryMdx
            // 
            this.m_functionLibraryMdx.AutoOverflowEnabled = true;
            this.m_functionLibraryMdx.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_functionLibraryMdx.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_functionLibraryMdx.Location = new System.Drawing.Point(161, 0);
            this.m_functionLibraryMdx.Name = "m_functionLibraryMdx";
            this.m_functionLibraryMdx.Size = new System.Drawing.Size(123, 88);
            this.m_functionLibraryMdx.Style = eDotNetBarStyle.Office2007;
            this.m_functionLibraryMdx.TabIndex = 0;
            this.m_functionLibraryMdx.Text = "Mdx Function Library";
            // 
            // m_functionInsert
            // 
            this.m_functionInsert.AutoOverflowEnabled = true;
            this.m_functionInsert.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_functionInsert.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_buttonFieldInsert,
            this.m_buttonMetadataInsert,
            this.m_buttonFunctionInsert});
            this.m_functionInsert.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_functionInsert.Location = new System.Drawing.Point(3, 0);
            this.m_functionInsert.Name = "m_functionInsert";
            this.m_functionInsert.Size = new System.Drawing.Size(158, 88);
            this.m_functionInsert.Style = eDotNetBarStyle.Office2007;
            this.m_functionInsert.TabIndex = 3;
            this.m_functionInsert.Text = "Insert";
            // 
            // m_buttonFieldInsert
            // 
            this.m_buttonFieldInsert.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonFieldInsert.Image")));
            this.m_buttonFieldInsert.ImagePaddingHorizontal = 8;
            this.m_buttonFieldInsert.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_buttonFieldInsert.Name = "m_buttonFieldInsert";
            this.m_superTooltip.SetSuperTooltip(this.m_buttonFieldInsert, new DevComponents.DotNetBar.SuperTooltipInfo("Insert a field from a dimension hierarchy", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Enter a field that is not in the grid display into the current calculation by se" +
                    "lecting from a dimension and hierarchy", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_buttonFieldInsert.Text = "Field";
            this.m_buttonFieldInsert.Click += new System.EventHandler(this.m_buttonFieldInsert_Click);
            // 
            // m_buttonMetadataInsert
            // 
            this.m_buttonMetadataInsert.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonMetadataInsert.Image")));
            this.m_buttonMetadataInsert.ImagePaddingHorizontal = 8;
            this.m_buttonMetadataInsert.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_buttonMetadataInsert.Name = "m_buttonMetadataInsert";
            this.m_superTooltip.SetSuperTooltip(this.m_buttonMetadataInsert, new DevComponents.DotNetBar.SuperTooltipInfo("Select cube metadata", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Enter a dimension, hierarchy or level in the current calculation", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_buttonMetadataInsert.Text = "Metadata";
            this.m_buttonMetadataInsert.Click += new System.EventHandler(this.m_buttonMetadataInsert_Click);
            // 
            // m_buttonFunctionInsert
            // 
            this.m_buttonFunctionInsert.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_buttonFunctionInsert.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonFunctionInsert.Image")));
            this.m_buttonFunctionInsert.ImagePaddingHorizontal = 8;
            this.m_buttonFunctionInsert.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_buttonFunctionInsert.Name = "m_buttonFunctionInsert";
            this.m_superTooltip.SetSuperTooltip(this.m_buttonFunctionInsert, new DevComponents.DotNetBar.SuperTooltipInfo("Insert a function", CYNEZA.Olap.strings.idsFPcalculationcurrentpass, "Enter a formula in the current calculation by selecting a function", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_buttonFunctionInsert.Text = "Function";
            this.m_buttonFunctionInsert.Click += new System.EventHandler(this.m_buttonFunctionInsert_Click);
            // 
            // ribbonPanel2
            // 
            this.ribbonPanel2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.ribbonPanel2.Controls.Add(this.m_optionsContainer);
            this.ribbonPanel2.Controls.Add(this.m_tupleContainer);
            this.ribbonPanel2.Controls.Add(this.m_dimensionsContainerRows);
            this.ribbonPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel2.Location = new System.Drawing.Point(0, 0);
            this.ribbonPanel2.Name = "ribbonPanel2";
            this.ribbonPanel2.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel2.Size = new System.Drawing.Size(1050, 151);
            this.ribbonPanel2.TabIndex = 2;
            // 
            // m_optionsContainer
            // 
            this.m_optionsContainer.AutoOverflowEnabled = true;
            this.m_optionsContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_optionsContainer.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_optionsContainer.Location = new System.Drawing.Point(203, 0);
            this.m_optionsContainer.Name = "m_optionsContainer";
            this.m_optionsContainer.Size = new System.Drawing.Size(100, 148);
            this.m_optionsContainer.Style = eDotNetBarStyle.Office2007;
            this.m_optionsContainer.TabIndex = 2;
            // 
            // m_tupleContainer
            // 
            this.m_tupleContainer.AutoOverflowEnabled = true;
            this.m_tupleContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_tupleContainer.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_tupleContainer.Location = new System.Drawing.Point(103, 0);
            this.m_tupleContainer.Name = "m_tupleContainer";
            this.m_tupleContainer.Size = new System.Drawing.Size(100, 148);
            this.m_tupleContainer.Style = eDotNetBarStyle.Office2007;
            this.m_tupleContainer.TabIndex = 1;
            // 
            // m_dimensionsContainerRows
            // 
            this.m_dimensionsContainerRows.AutoOverflowEnabled = true;
            this.m_dimensionsContainerRows.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_dimensionsContainerRows.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.m_dimensionsContainerRows.Location = new System.Drawing.Point(3, 0);
            this.m_dimensionsContainerRows.Name = "m_dimensionsContainerRows";
            this.m_dimensionsContainerRows.Size = new System.Drawing.Size(100, 148);
            this.m_dimensionsContainerRows.Style = eDotNetBarStyle.Office2007;
            this.m_dimensionsContainerRows.TabIndex = 0;
            // 
            // m_homeTab
            // 
            this.m_homeTab.Checked = true;
            this.m_homeTab.ImagePaddingHorizontal = 8;
            this.m_homeTab.Name = "m_homeTab";
            this.m_homeTab.Panel = this.m_ribbonPanelHome;
            this.m_homeTab.Text = "Home";
            // 
            // m_calculationsTab
            // 
            this.m_calculationsTab.ImagePaddingHorizontal = 8;
            this.m_calculationsTab.Name = "m_calculationsTab";
            this.m_calculationsTab.Panel = this.m_ribbonPanelCalculations;
            this.m_calculationsTab.Text = "Calculations";
            // 
            // m_formattingTab
            // 
            this.m_formattingTab.Group = this.m_printLayoutTabGroup;
            this.m_formattingTab.ImagePaddingHorizontal = 8;
            this.m_formattingTab.Name = "m_formattingTab";
            this.m_formattingTab.Panel = this.ribbonPanel1;
            this.m_formattingTab.Text = "Page Format";
            // 
            // m_printLayoutTabGroup
            // 
            this.m_printLayoutTabGroup.Color = DevComponents.DotNetBar.eRibbonTabGroupColor.Magenta;
            this.m_printLayoutTabGroup.GroupTitle = "Print Layout";
            this.m_printLayoutTabGroup.Name = "m_printLayoutTabGroup";
            this.m_printLayoutTabGroup.Style.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(109)))), ((int)(((byte)(148)))));
            this.m_printLayoutTabGroup.Style.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(72)))), ((int)(((byte)(123)))));
            this.m_printLayoutTabGroup.Style.BackColorGradientAngle = 90;
            this.m_printLayoutTabGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_printLayoutTabGroup.Style.BorderBottomWidth = 1;
            this.m_printLayoutTabGroup.Style.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(58)))), ((int)(((byte)(59)))));
            this.m_printLayoutTabGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_printLayoutTabGroup.Style.BorderLeftWidth = 1;
            this.m_printLayoutTabGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_printLayoutTabGroup.Style.BorderRightWidth = 1;
            this.m_printLayoutTabGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_printLayoutTabGroup.Style.BorderTopWidth = 1;
            this.m_printLayoutTabGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_printLayoutTabGroup.Style.TextColor = System.Drawing.Color.White;
            this.m_printLayoutTabGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_printLayoutTabGroup.Style.TextShadowColor = System.Drawing.Color.Black;
            this.m_printLayoutTabGroup.Style.TextShadowOffset = new System.Drawing.Point(1, 1);
            // 
            // m_tableTab
            // 
            this.m_tableTab.Group = this.m_printLayoutTabGroup;
            this.m_tableTab.ImagePaddingHorizontal = 8;
            this.m_tableTab.Name = "m_tableTab";
            this.m_tableTab.Panel = this.ribbonPanel3;
            this.m_tableTab.Text = "Data Table";
            // 
            // m_layoutTableTab
            // 
            this.m_layoutTableTab.Group = this.m_printLayoutTabGroup;
            this.m_layoutTableTab.ImagePaddingHorizontal = 8;
            this.m_layoutTableTab.Name = "m_layoutTableTab";
            this.m_layoutTableTab.Panel = this.m_insertPanel;
            this.m_layoutTableTab.Text = "Layout Table";
            // 
            // m_startButton
            // 
            this.m_startButton.AutoExpandOnClick = true;
            this.m_startButton.CanCustomize = false;
            this.m_startButton.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Glow;
            this.m_startButton.Image = ((System.Drawing.Image)(resources.GetObject("m_startButton.Image")));
            this.m_startButton.ImagePaddingHorizontal = 2;
            this.m_startButton.ImagePaddingVertical = 2;
            this.m_startButton.Name = "m_startButton";
            this.m_startButton.ShowSubItems = false;
            this.m_startButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer1});
            this.m_startButton.Text = "&File";
            // 
            // itemContainer1
            // 
            this.itemContainer1.BackgroundStyle.Class = "RibbonFileMenuContainer";
            this.itemContainer1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer1.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer1.Name = "itemContainer1";
            this.itemContainer1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer2,
            this.m_optionsItemContainer});
            // 
            // itemContainer2
            // 
            this.itemContainer2.BackgroundStyle.Class = "RibbonFileMenuTwoColumnContainer";
            this.itemContainer2.ItemSpacing = 0;
            this.itemContainer2.MinimumSize = new System.Drawing.Size(0, 0);
            this.itemContainer2.Name = "itemContainer2";
            this.itemContainer2.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer3,
            this.m_recentQueriesPanel});
            // 
            // itemContainer3
            // 
            this.itemContainer3.BackgroundStyle.Class = "RibbonFileMenuColumnOneContainer";
            this.itemContainer3.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer3.MinimumSize = new System.Drawing.Size(120, 0);
            this.itemContainer3.Name = "itemContainer3";
            this.itemContainer3.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_buttonNew,
            this.m_buttonOpen,
            this.m_buttonSave,
            this.m_buttonSaveAs,
            this.m_filePrint,
            this.m_publishButton,
            this.m_buttonClose});
            // 
            // m_buttonNew
            // 
            this.m_buttonNew.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_buttonNew.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonNew.Image")));
            this.m_buttonNew.ImagePaddingHorizontal = 8;
            this.m_buttonNew.Name = "m_buttonNew";
            this.m_buttonNew.SubItemsExpandWidth = 24;
            this.m_buttonNew.Text = "&New";
            this.m_buttonNew.Click += new System.EventHandler(this.m_buttonNew_Click);
            // 
            // m_buttonOpen
            // 
            this.m_buttonOpen.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_buttonOpen.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonOpen.Image")));
            this.m_buttonOpen.ImagePaddingHorizontal = 8;
            this.m_buttonOpen.Name = "m_buttonOpen";
            this.m_buttonOpen.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_fileOpenFile,
            this.m_buttonOpenServer,
            this.m_fileOpenReportingServices});
            this.m_buttonOpen.SubItemsExpandWidth = 24;
            this.m_buttonOpen.Text = "&Open...";
            this.m_buttonOpen.Click += new System.EventHandler(this.m_buttonOpen_Click);
            // 
            // m_fileOpenFile
            // 
            this.m_fileOpenFile.Image = ((System.Drawing.Image)(resources.GetObject("m_fileOpenFile.Image")));
            this.m_fileOpenFile.ImagePaddingHorizontal = 8;
            this.m_fileOpenFile.Name = "m_fileOpenFile";
            this.m_fileOpenFile.Text = "Local File System";
            this.m_fileOpenFile.Click += new System.EventHandler(this.m_buttonOpen_Click);
            // 
            // m_fileOpenReportingServices
            // 
            this.m_fileOpenReportingServices.Image = ((System.Drawing.Image)(resources.GetObject("m_fileOpenReportingServices.Image")));
            this.m_fileOpenReportingServices.ImagePaddingHorizontal = 8;
            this.m_fileOpenReportingServices.Name = "m_fileOpenReportingServices";
            this.m_fileOpenReportingServices.Text = "SQL Server Reporting Services";
            this.m_fileOpenReportingServices.Click += new System.EventHandler(this.m_fileOpenReportingServices_Click);
            // 
            // m_buttonSave
            // 
            this.m_buttonSave.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_buttonSave.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonSave.Image")));
            this.m_buttonSave.ImagePaddingHorizontal = 8;
            this.m_buttonSave.Name = "m_buttonSave";
            this.m_buttonSave.SubItemsExpandWidth = 24;
            this.m_buttonSave.Text = "&Save...";
            this.m_buttonSave.Click += new System.EventHandler(this.m_buttonSave_Click);
            // 
            // m_buttonSaveAs
            // 
            this.m_buttonSaveAs.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_buttonSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonSaveAs.Image")));
            this.m_buttonSaveAs.ImagePaddingHorizontal = 8;
            this.m_buttonSaveAs.Name = "m_buttonSaveAs";
            this.m_buttonSaveAs.SubItemsExpandWidth = 24;
            this.m_buttonSaveAs.Text = "Save &As...";
            this.m_buttonSaveAs.Click += new System.EventHandler(this.m_buttonSaveAs_Click);
            // 
            // m_filePrint
            // 
            this.m_filePrint.BeginGroup = true;
            this.m_filePrint.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_filePrint.Image = ((System.Drawing.Image)(resources.GetObject("m_filePrint.Image")));
            this.m_filePrint.ImagePaddingHorizontal = 8;
            this.m_filePrint.Name = "m_filePrint";
            this.m_filePrint.Text = "&Print...";
            this.m_filePrint.Click += new System.EventHandler(this.m_filePrint_Click);
            // 
            // m_publishButton
            // 
            this.m_publishButton.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_publishButton.Image = ((System.Drawing.Image)(resources.GetObject("m_publishButton.Image")));
            this.m_publishButton.ImagePaddingHorizontal = 8;
            this.m_publishButton.Name = "m_publishButton";
            this.m_publishButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_buttonSaveServer,
            this.m_publishToRS});
            this.m_publishButton.Text = "Publish";
            // 
            // m_publishToRS
            // 
            this.m_publishToRS.Image = ((System.Drawing.Image)(resources.GetObject("m_publishToRS.Image")));
            this.m_publishToRS.ImagePaddingHorizontal = 8;
            this.m_publishToRS.Name = "m_publishToRS";
            this.m_publishToRS.Text = "SQL Server Reporting Services...";
            this.m_publishToRS.Click += new System.EventHandler(this.m_publishToRS_Click);
            // 
            // m_buttonClose
            // 
            this.m_buttonClose.BeginGroup = true;
            this.m_buttonClose.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonClose.Image")));
            this.m_buttonClose.ImagePaddingHorizontal = 8;
            this.m_buttonClose.Name = "m_buttonClose";
            this.m_buttonClose.SubItemsExpandWidth = 24;
            this.m_buttonClose.Text = "&Close";
            this.m_buttonClose.Click += new System.EventHandler(this.m_buttonClose_Click);
            // 
            // m_recentQueriesPanel
            // 
            this.m_recentQueriesPanel.BackgroundStyle.Class = "RibbonFileMenuColumnTwoContainer";
            this.m_recentQueriesPanel.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_recentQueriesPanel.MinimumSize = new System.Drawing.Size(300, 0);
            this.m_recentQueriesPanel.Name = "m_recentQueriesPanel";
            this.m_recentQueriesPanel.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_recentQueriesLabel,
            this.m_recentFile1,
            this.m_recentFile2,
            this.m_recentFile3,
            this.m_recentFile4,
            this.m_recentFile5,
            this.m_recentFile6});
            // 
            // m_recentQueriesLabel
            // 
            this.m_recentQueriesLabel.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.m_recentQueriesLabel.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.m_recentQueriesLabel.CanCustomize = false;
            this.m_recentQueriesLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_recentQueriesLabel.Name = "m_recentQueriesLabel";
            this.m_recentQueriesLabel.PaddingBottom = 2;
            this.m_recentQueriesLabel.PaddingTop = 2;
            this.m_recentQueriesLabel.Stretch = true;
            this.m_recentQueriesLabel.Text = "Recent Queries";
            // 
            // m_recentFile1
            // 
            this.m_recentFile1.ImagePaddingHorizontal = 8;
            this.m_recentFile1.Name = "m_recentFile1";
            this.m_recentFile1.Text = "&1. ";
            this.m_recentFile1.Click += new System.EventHandler(this.RecentFileClick);
            // 
            // m_recentFile2
            // 
            this.m_recentFile2.ImagePaddingHorizontal = 8;
            this.m_recentFile2.Name = "m_recentFile2";
            this.m_recentFile2.Text = "&2.";
            this.m_recentFile2.Click += new System.EventHandler(this.RecentFileClick);
            // 
            // m_recentFile3
            // 
            this.m_recentFile3.ImagePaddingHorizontal = 8;
            this.m_recentFile3.Name = "m_recentFile3";
            this.m_recentFile3.Text = "&3.";
            this.m_recentFile3.Click += new System.EventHandler(this.RecentFileClick);
            // 
            // m_recentFile4
            // 
            this.m_recentFile4.ImagePaddingHorizontal = 8;
            this.m_recentFile4.Name = "m_recentFile4";
            this.m_recentFile4.Text = "&4.";
            this.m_recentFile4.Click += new System.EventHandler(this.RecentFileClick);
            // 
            // m_recentFile5
            // 
            this.m_recentFile5.ImagePaddingHorizontal = 8;
            this.m_recentFile5.Name = "m_recentFile5";
            this.m_recentFile5.Text = "&5.";
            this.m_recentFile5.Click += new System.EventHandler(this.RecentFileClick);
            // 
            // m_recentFile6
            // 
            this.m_recentFile6.ImagePaddingHorizontal = 8;
            this.m_recentFile6.Name = "m_recentFile6";
            this.m_recentFile6.Text = "&6.";
            this.m_recentFile6.Click += new System.EventHandler(this.RecentFileClick);
            // 
            // m_optionsItemContainer
            // 
            this.m_optionsItemContainer.BackgroundStyle.Class = "RibbonFileMenuBottomContainer";
            this.m_optionsItemContainer.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Right;
            this.m_optionsItemContainer.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_optionsItemContainer.Name = "m_optionsItemContainer";
            this.m_optionsItemContainer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_optionsButton,
            this.m_exitButton});
            // 
            // m_optionsButton
            // 
            this.m_optionsButton.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_optionsButton.Image = ((System.Drawing.Image)(resources.GetObject("m_optionsButton.Image")));
            this.m_optionsButton.ImagePaddingHorizontal = 8;
            this.m_optionsButton.Name = "m_optionsButton";
            this.m_optionsButton.Text = "Investigator Options";
            this.m_optionsButton.Click += new System.EventHandler(this.m_optionsButton_Click);
            // 
            // m_exitButton
            // 
            this.m_exitButton.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_exitButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.m_exitButton.Image = ((System.Drawing.Image)(resources.GetObject("m_exitButton.Image")));
            this.m_exitButton.ImagePaddingHorizontal = 8;
            this.m_exitButton.Name = "m_exitButton";
            this.m_exitButton.SubItemsExpandWidth = 24;
            this.m_exitButton.Text = "E&xit Investigator";
            this.m_exitButton.Click += new System.EventHandler(this.m_exitButton_Click);
            // 
            // m_buttonUndo
            // 
            this.m_buttonUndo.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonUndo.Image")));
            this.m_buttonUndo.ImagePaddingHorizontal = 8;
            this.m_buttonUndo.Name = "m_buttonUndo";
            this.m_buttonUndo.Text = "Undo";
            this.m_buttonUndo.Tooltip = "Undo";
            this.m_buttonUndo.Click += new System.EventHandler(this.m_buttonUndo_Click);
            // 
            // m_buttonRedo
            // 
            this.m_buttonRedo.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonRedo.Image")));
            this.m_buttonRedo.ImagePaddingHorizontal = 8;
            this.m_buttonRedo.Name = "m_buttonRedo";
            this.m_buttonRedo.Text = "Redo";
            this.m_buttonRedo.Tooltip = "Redo";
            this.m_buttonRedo.Click += new System.EventHandler(this.m_buttonRedo_Click);
            // 
            // m_customiseBar
            // 
            this.m_customiseBar.Name = "m_customiseBar";
            // 
            // m_layoutTableGroup
            // 
            this.m_layoutTableGroup.GroupTitle = "Layout Table";
            this.m_layoutTableGroup.Name = "m_layoutTableGroup";
            this.m_layoutTableGroup.Style.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(109)))), ((int)(((byte)(148)))));
            this.m_layoutTableGroup.Style.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(72)))), ((int)(((byte)(123)))));
            this.m_layoutTableGroup.Style.BackColorGradientAngle = 90;
            this.m_layoutTableGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_layoutTableGroup.Style.BorderBottomWidth = 1;
            this.m_layoutTableGroup.Style.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(58)))), ((int)(((byte)(59)))));
            this.m_layoutTableGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_layoutTableGroup.Style.BorderLeftWidth = 1;
            this.m_layoutTableGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_layoutTableGroup.Style.BorderRightWidth = 1;
            this.m_layoutTableGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_layoutTableGroup.Style.BorderTopWidth = 1;
            this.m_layoutTableGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_layoutTableGroup.Style.TextColor = System.Drawing.Color.White;
            this.m_layoutTableGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_layoutTableGroup.Style.TextShadowColor = System.Drawing.Color.Black;
            this.m_layoutTableGroup.Style.TextShadowOffset = new System.Drawing.Point(1, 1);
            // 
            // m_statusBar
            // 
            this.m_statusBar.AccessibleDescription = "DotNetBar Bar (m_statusBar)";
            this.m_statusBar.AccessibleName = "DotNetBar Bar";
            this.m_statusBar.AccessibleRole = System.Windows.Forms.AccessibleRole.StatusBar;
            this.m_statusBar.BarType = DevComponents.DotNetBar.eBarType.StatusBar;
            this.m_statusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_statusBar.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Office2003;
            this.m_statusBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_investigatorStatus,
            this.m_currentCulture,
            this.m_gridInfo});
            this.m_statusBar.Location = new System.Drawing.Point(4, 682);
            this.m_statusBar.Name = "m_statusBar";
            this.m_statusBar.Size = new System.Drawing.Size(1050, 25);
            this.m_statusBar.Stretch = true;
            this.m_statusBar.Style = eDotNetBarStyle.Office2007;
            this.m_statusBar.TabIndex = 1;
            this.m_statusBar.TabStop = false;
            this.m_statusBar.Text = "Status Bar";
            // 
            // m_investigatorStatus
            // 
            this.m_investigatorStatus.Image = ((System.Drawing.Image)(resources.GetObject("m_investigatorStatus.Image")));
            this.m_investigatorStatus.ImagePaddingHorizontal = 8;
            this.m_investigatorStatus.Name = "m_investigatorStatus";
            this.m_investigatorStatus.Tooltip = "Investigator Status";
            this.m_investigatorStatus.Click += new System.EventHandler(this.m_investigatorStatus_Click);
            // 
            // m_currentCulture
            // 
            this.m_currentCulture.ImagePaddingHorizontal = 8;
            this.m_currentCulture.Name = "m_currentCulture";
            this.m_currentCulture.Text = "??";
            // 
            // m_gridInfo
            // 
            this.m_gridInfo.Name = "m_gridInfo";
            this.m_gridInfo.Width = 500;
            // 
            // buttonItem15
            // 
            this.buttonItem15.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem15.Image")));
            this.buttonItem15.ImagePaddingHorizontal = 8;
            this.buttonItem15.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem15.Name = "buttonItem15";
            this.buttonItem15.Text = "Array";
            // 
            // m_superTooltip
            // 
            this.m_superTooltip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // m_calculationPanel
            // 
            this.m_calculationPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_calculationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_calculationPanel.Location = new System.Drawing.Point(4, 154);
            this.m_calculationPanel.Name = "m_calculationPanel";
            this.m_calculationPanel.Size = new System.Drawing.Size(1050, 24);
            this.m_calculationPanel.TabIndex = 3;
            // 
            // m_dockingControlPanel
            // 
            this.m_dockingControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dockingControlPanel.Location = new System.Drawing.Point(4, 178);
            this.m_dockingControlPanel.Name = "m_dockingControlPanel";
            this.m_dockingControlPanel.Size = new System.Drawing.Size(1050, 504);
            this.m_dockingControlPanel.TabIndex = 6;
            // 
            // m_imageListMdxFunctions
            // 
            this.m_imageListMdxFunctions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListMdxFunctions.ImageStream")));
            this.m_imageListMdxFunctions.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageListMdxFunctions.Images.SetKeyName(0, "GenericBook");
            this.m_imageListMdxFunctions.Images.SetKeyName(1, "Set");
            this.m_imageListMdxFunctions.Images.SetKeyName(2, "Logical");
            this.m_imageListMdxFunctions.Images.SetKeyName(3, "String");
            this.m_imageListMdxFunctions.Images.SetKeyName(4, "Numeric");
            this.m_imageListMdxFunctions.Images.SetKeyName(5, "Member");
            this.m_imageListMdxFunctions.Images.SetKeyName(6, "Tuple");
            this.m_imageListMdxFunctions.Images.SetKeyName(7, "Level");
            this.m_imageListMdxFunctions.Images.SetKeyName(8, "Array");
            this.m_imageListMdxFunctions.Images.SetKeyName(9, "Other");
            // 
            // m_imageListVbFunctions
            // 
            this.m_imageListVbFunctions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListVbFunctions.ImageStream")));
            this.m_imageListVbFunctions.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageListVbFunctions.Images.SetKeyName(0, "Date/Time");
            this.m_imageListVbFunctions.Images.SetKeyName(1, "Financial");
            this.m_imageListVbFunctions.Images.SetKeyName(2, "Logical");
            this.m_imageListVbFunctions.Images.SetKeyName(3, "Reference");
            this.m_imageListVbFunctions.Images.SetKeyName(4, "Math/Trig");
            this.m_imageListVbFunctions.Images.SetKeyName(5, "String");
            this.m_imageListVbFunctions.Images.SetKeyName(6, "GenericBook");
            this.m_imageListVbFunctions.Images.SetKeyName(7, "Other");
            // 
            // m_calcAreaSplitter
            // 
            this.m_calcAreaSplitter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_calcAreaSplitter.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.m_calcAreaSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_calcAreaSplitter.Location = new System.Drawing.Point(4, 178);
            this.m_calcAreaSplitter.Name = "m_calcAreaSplitter";
            this.m_calcAreaSplitter.Size = new System.Drawing.Size(1050, 4);
            this.m_calcAreaSplitter.TabIndex = 5;
            this.m_calcAreaSplitter.TabStop = false;
            // 
            // m_imageListGallery
            // 
            this.m_imageListGallery.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListGallery.ImageStream")));
            this.m_imageListGallery.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageListGallery.Images.SetKeyName(0, "TableLayout1");
            this.m_imageListGallery.Images.SetKeyName(1, "TableLayout2");
            this.m_imageListGallery.Images.SetKeyName(2, "TableLayout3");
            this.m_imageListGallery.Images.SetKeyName(3, "TableLayout4");
            this.m_imageListGallery.Images.SetKeyName(4, "TableLayout5");
            this.m_imageListGallery.Images.SetKeyName(5, "TableLayout6");
            this.m_imageListGallery.Images.SetKeyName(6, "TableLayout7");
            this.m_imageListGallery.Images.SetKeyName(7, "TableLayout8");
            this.m_imageListGallery.Images.SetKeyName(8, "TableLayout9");
            this.m_imageListGallery.Images.SetKeyName(9, "TableLayout10");
            this.m_imageListGallery.Images.SetKeyName(10, "TableLayout11");
            // 
            // buttonItem2
            // 
            this.buttonItem2.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem2.Image")));
            this.buttonItem2.ImagePaddingHorizontal = 8;
            this.buttonItem2.Name = "buttonItem2";
            this.buttonItem2.Text = "buttonItem1";
            // 
            // m_imageListFormatGallery
            // 
            this.m_imageListFormatGallery.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListFormatGallery.ImageStream")));
            this.m_imageListFormatGallery.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageListFormatGallery.Images.SetKeyName(0, "StylePanel");
            // 
            // m_printDialog
            // 
            this.m_printDialog.UseEXDialog = true;
            // 
            // m_imageListStatusBar
            // 
            this.m_imageListStatusBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListStatusBar.ImageStream")));
            this.m_imageListStatusBar.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageListStatusBar.Images.SetKeyName(0, "InvestigatorOK");
            this.m_imageListStatusBar.Images.SetKeyName(1, "InvestigatorError");
            // 
            // m_buttonOpenServer
            // 
            this.m_buttonOpenServer.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonOpenServer.Image")));
            this.m_buttonOpenServer.ImagePaddingHorizontal = 8;
            this.m_buttonOpenServer.Name = "m_buttonOpenServer";
            this.m_buttonOpenServer.Text = "Open from Server";
            this.m_buttonOpenServer.Click += new System.EventHandler(this.m_buttonOpenServer_Click);
            // 
            // m_buttonSaveServer
            // 
            this.m_buttonSaveServer.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonSaveServer.Image")));
            this.m_buttonSaveServer.ImagePaddingHorizontal = 8;
            this.m_buttonSaveServer.Name = "m_buttonSaveServer";
            this.m_buttonSaveServer.Text = "Save to Server";
            this.m_buttonSaveServer.Click += new System.EventHandler(this.m_buttonSaveServer_Click);
            // 
            // InvestigatorDialog2007
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1058, 709);
            this.Controls.Add(this.m_calcAreaSplitter);
            this.Controls.Add(this.m_dockingControlPanel);
            this.Controls.Add(this.m_calculationPanel);
            this.Controls.Add(this.m_statusBar);
            this.Controls.Add(this.m_ribbonControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InvestigatorDialog2007";
            this.Text = "Investigator";
            this.m_ribbonControl.ResumeLayout(false);
            this.m_ribbonControl.PerformLayout();
            this.m_ribbonPanelHome.ResumeLayout(false);
            this.ribbonPanel1.ResumeLayout(false);
            this.ribbonPanel3.ResumeLayout(false);
            this.m_insertPanel.ResumeLayout(false);
            this.m_ribbonPanelCalculations.ResumeLayout(false);
            this.ribbonPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_statusBar)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
