/*
 * A ribbon-style Windows Forms dialog built around an Investigator query object, a docking grid
 * control and a calculation control; this part holds the form's state, constructors, public
 * properties and event wiring. Every constructor runs InitializeComponent and SetUICulture,
 * creates the calculation control, stores the investigator when one is given (directly or from a
 * query document's table), calls Initialize, then docks the calculation control into its panel.
 * HookUpEventHandlers subscribes the form to grid, axis, calculation and investigator events, and
 * UnHookEventHandlers removes the same set. Investigator execution events switch the wait cursor
 * and refresh ribbon state through UpdateMenuItems.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Collections.Generic;
using CYNEZA.DocModel;
using CYNEZA.Reporting.ObjectModel;
using CYNEZA.Olap.Tools;
using DocTable = CYNEZA.DocModel.DocTable;

namespace CYNEZA.Olap.UI
{
    internal partial class InvestigatorDialog2007 : Office2007RibbonForm
	{
        #region Fields / Properties / Constructors

        /// <summary>
        /// Stays null when the parameterless constructor is used; while it is null,
        /// HookUpEventHandlers and UnHookEventHandlers do nothing at all, including the grid and
        /// calculation-control subscriptions.
        /// </summary>
        private Investigator m_investigator = null;
        private string m_documentVersion = "1,0,0,4";
        /// <summary>
        /// Created with the form, so the QueryDocument constructor can assign a document to it
        /// before Initialize runs, and HookUpEventHandlers can reach its GridControl.
        /// </summary>
        private DockingControl m_dockingControl = new DockingControl();
        /// <summary>
        /// Starts as ADOMD; the QueryMode setter only stores a new value and triggers no refresh of
        /// the ribbon or the data.
        /// </summary>
        private DocTable.QueryMode m_queryMode = DocTable.QueryMode.ADOMD;
        /// <summary>
        /// Created eagerly, so Features returns a non-null object until a caller assigns something
        /// else through the setter.
        /// </summary>
        private InvestigatorFeatures m_features = new InvestigatorFeatures(true);
        /// <summary>
        /// The parameterless constructor always sets this to true; the other two set it to true
        /// only when the investigator's Cube is non-null and non-empty, otherwise it stays false.
        /// </summary>
        private bool m_suppressCubeDialog = false;
        /// <summary>
        /// Both selected tuple indexes start at 0, meaning the first tuple of their axis.
        /// </summary>
        private int m_rowAxisSelectedTupleIndex = 0;
        private int m_columnAxisSelectedTupleIndex = 0;
        /// <summary>
        /// Assigned in every constructor before Initialize, and constructed with this form as its
        /// argument.
        /// </summary>
        private CalculationControl m_calculationControl;
        /// <summary>
        /// Backing store for FileName; null until the property is set.
        /// </summary>
        private string m_currentFileName;
        private bool m_isUndo;
        bool m_refreshStyleGallery;
        /// <summary>
        /// A single instance created with the form rather than a new dialog for each use.
        /// </summary>
        private ServerOpenDialog m_serverOpenDialog = new ServerOpenDialog();
        /// <summary>
        /// Starts empty.
        /// </summary>
        private List<ButtonItem> m_pluginButtons = new List<ButtonItem>();
        /// <summary>
        /// In this part only the QueryDocument constructor sets this to true.
        /// </summary>
        private bool m_doExecuteOnShown;
        private bool m_isInit;

        /// <summary>
        /// Designer container following the Windows Forms pattern; the fields after it hold the
        /// ribbon, tab, bar, button, combo, image-list and dialog components of the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private RibbonControl m_ribbonControl;
        private RibbonPanel m_ribbonPanelHome;
        private RibbonBar m_sourceRibbonBar;
        private RibbonTabItem m_homeTab;
        private Office2007StartButton m_startButton;
        private ItemContainer itemContainer1;
        private ItemContainer itemContainer2;
        private ItemContainer itemContainer3;
        private ButtonItem m_buttonNew;
        private ButtonItem m_buttonOpen;
        private ButtonItem m_buttonSave;
        private ButtonItem m_buttonClose;
        private ItemContainer m_recentQueriesPanel;
        private LabelItem m_recentQueriesLabel;
        private ItemContainer m_optionsItemContainer;
        private ButtonItem m_exitButton;
        private QatCustomizeItem m_customiseBar;
        private RibbonPanel m_ribbonPanelCalculations;
        private RibbonTabItem m_calculationsTab;
        private Bar m_statusBar;
        private RibbonPanel ribbonPanel2;
        private RibbonBar m_optionsContainer;
        private RibbonBar m_tupleContainer;
        private RibbonBar m_dimensionsContainerRows;
        private ButtonItem m_selectCubeButton;
        private RibbonBar m_functionLibraryMdx;
        private ButtonItem buttonItem15;
        private RibbonBar m_toolsRibbonBar;
        private ItemContainer m_optionsBar;
        private ButtonItem m_helpButton;
        private RibbonBar m_axisOptionsRibbonBar;
        private SuperTooltip m_superTooltip;
        private ItemContainer m_rowColumnAxisCombo;
        private ComboBoxItem m_tupleCombo;
        private CheckBoxItem m_rowAxisRadio;
        private CheckBoxItem m_columnAxisRadio;
        private ItemContainer itemContainer8;
        private ButtonItem m_memberPropertiesButton;
        private ItemContainer querycontainer;
        private CheckBoxItem m_autoExecuteCheckbox;
        private ButtonItem m_buttonExecute;
        private RibbonBar m_sortRibbonBar;
        private ItemContainer m_quickSortContainer;
        private ButtonItem m_sortAscendingButton;
        private ButtonItem m_sortDescendingButton;
        private ButtonItem m_sortButton;
        private ButtonItem m_filterButton;
        private ItemContainer itemContainer9;
        private ButtonItem m_filterClearButton;
        private ButtonItem m_filterReapplyButton;
        private ButtonItem m_optionsButton;
        private System.Windows.Forms.Panel m_calculationPanel;
        private System.Windows.Forms.Panel m_dockingControlPanel;
        private System.Windows.Forms.ImageList m_imageListMdxFunctions;
        private RibbonBar m_functionLibraryVb;
        private System.Windows.Forms.ImageList m_imageListVbFunctions;
        private System.Windows.Forms.Splitter m_calcAreaSplitter;
        private ButtonItem m_recentFile4;
        private ButtonItem m_recentFile5;
        private ButtonItem m_recentFile6;
        private ButtonItem m_recentFile1;
        private ButtonItem m_recentFile2;
        private ButtonItem m_recentFile3;
        private ButtonItem m_buttonSaveAs;
        private CheckBoxItem m_cbNonEmpty;
        private ButtonItem m_buttonUndo;
        private ButtonItem m_buttonRedo;
        private DevComponents.Editors.ComboItem m_subQuery1;
        private DevComponents.Editors.ComboItem m_subQuery2;
        private RibbonBar m_functionInsert;
        private ButtonItem m_buttonFunctionInsert;
        private RibbonPanel ribbonPanel1;
        private RibbonTabItem m_formattingTab;
        private RibbonBar m_pageSetupBar;
        private RibbonTabItemGroup m_printLayoutTabGroup;
        private ButtonItem m_pageLayoutMargins;
        private ButtonItem m_pageLayoutOrientation;
        private ButtonItem m_pageLayoutPortrait;
        private ButtonItem m_pageLayoutLandscape;
        private ButtonItem m_pageLayoutSize;
        private ButtonItem m_marginsNormal;
        private ButtonItem m_marginsNarrow;
        private ButtonItem m_marginsModerate;
        private ButtonItem m_marginsWide;
        private ButtonItem m_marginsCustom;
        private ButtonItem m_marginsLastCustom;
        private ButtonItem m_paperSizeLetter;
        private ButtonItem m_paperSizeLegal;
        private ButtonItem m_paperSizeExecutive;
        private ButtonItem m_paperSizeA4;
        private ButtonItem m_paperSizeA5;
        private ButtonItem m_paperSizesMore;
        private RibbonBar m_fontRibbonBar;
        private ItemContainer itemContainer4;
        private ComboBoxItem m_fontCombo;
        private ComboBoxItem m_fontSizeCombo;
        private ItemContainer itemContainer5;
        private DevComponents.Editors.ComboItem m_fontSize8;
        private DevComponents.Editors.ComboItem m_fontSize9;
        private DevComponents.Editors.ComboItem m_fontSize10;
        private DevComponents.Editors.ComboItem m_fontSize11;
        private DevComponents.Editors.ComboItem m_fontSize12;
        private DevComponents.Editors.ComboItem m_fontSize14;
        private DevComponents.Editors.ComboItem m_fontSize16;
        private DevComponents.Editors.ComboItem m_fontSize18;
        private DevComponents.Editors.ComboItem m_fontSize20;
        private DevComponents.Editors.ComboItem m_fontSize22;
        private DevComponents.Editors.ComboItem m_fontSize24;
        private DevComponents.Editors.ComboItem m_fontSize26;
        private DevComponents.Editors.ComboItem m_fontSize28;
        private DevComponents.Editors.ComboItem m_fontSize36;
        private DevComponents.Editors.ComboItem m_fontSize48;
        private DevComponents.Editors.ComboItem m_fontSize72;
        private ButtonItem m_fontBold;
        private ButtonItem m_fontItalic;
        private ButtonItem m_fontUnderline;
        private ItemContainer itemContainer11;
        private ItemContainer itemContainer12;
        private ButtonItem m_fontLarger;
        private ButtonItem m_fontSmaller;
        private ColorPickerDropDown m_fontColor;
        private RibbonBar m_paragraphRibbonBar;
        private ItemContainer m_justifyContainer;
        private ButtonItem m_justifyLeft;
        private ButtonItem m_justifyCenter;
        private ButtonItem m_justifyRight;
        private ItemContainer itemContainer13;
        private ButtonItem m_indentLeft;
        private ButtonItem m_indentRight;
        private ItemContainer itemContainer14;
        private ItemContainer itemContainer15;
        private ColorPickerDropDown m_backgroundColor;
        private ButtonItem m_borderPicker;
        private ButtonItem m_borderSingleBottom;
        private ItemContainer itemContainer16;
        private ButtonItem m_borderSingleTop;
        private ButtonItem m_borderSingleLeft;
        private ButtonItem m_borderSingleRight;
        private ButtonItem m_borderNone;
        private ButtonItem m_borderSingleAll;
        private ButtonItem m_borderDouble1;
        private ButtonItem m_borderDouble2;
        private ButtonItem m_borderDouble3;
        private System.Windows.Forms.FontDialog m_fontDialog;
        private RibbonPanel ribbonPanel3;
        private RibbonTabItem m_tableTab;
        private RibbonBar m_tableAlignBar;
        private ButtonItem m_tableAlignLeft;
        private ButtonItem m_tableAlignCenter;
        private ButtonItem m_tableAlignRight;
        private RibbonBar m_tableLayout;
        private ButtonItem m_collapseLabels;
        private ButtonItem m_layoutGrouped;
        private ButtonItem m_layoutMatrix;
        private ButtonItem m_borderOutline;
        private RibbonBar m_tableStylesBar;
        private GalleryContainer m_tableStylesGallery;
        private ButtonItem m_tableStyleR1C1;
        private System.Windows.Forms.ImageList m_imageListGallery;
        private ButtonItem buttonItem1;
        private ButtonItem buttonItem3;
        private ButtonItem buttonItem4;
        private ButtonItem buttonItem5;
        private ButtonItem buttonItem6;
        private ButtonItem buttonItem7;
        private ButtonItem buttonItem2;
        private RibbonBar m_formatStyles;
        private GalleryContainer m_formatStylesGallery;
        private System.Windows.Forms.ImageList m_imageListFormatGallery;
        private ButtonItem m_filePrint;
        private System.Windows.Forms.PrintDialog m_printDialog;
        private ButtonItem m_pageBreaks;
        private ButtonItem m_pageBreakLevelChange;
        private ButtonItem m_pageGroup1;
        private ButtonItem m_pageBreakMore;
        private RibbonBar m_tableClearBar;
        private ButtonItem m_clearFormatting;
        private RibbonPanel m_insertPanel;
        private RibbonTabItem m_layoutTableTab;
        private RibbonBar m_layoutTableBar;
        private ItemContainer itemContainer17;
        private ItemContainer itemContainer18;
        private ButtonItem m_btnInsertColumnLeft;
        private ButtonItem m_btnInsertColumnRight;
        private ButtonItem m_btnInsertRowAbove;
        private ButtonItem m_btnInsertRowBelow;
        private ItemContainer itemContainer19;
        private ItemContainer itemContainer20;
        private ButtonItem m_btnDeleteColumn;
        private ButtonItem m_btnDeleteRow;
        private ItemContainer itemContainer21;
        private ButtonItem m_btnMakeTextArea;
        private ButtonItem m_btnMakeImage;
        private RibbonBar m_elementsBar;
        private ButtonItem m_btnDeleteElement;
        private ButtonItem m_btnInsertElements;
        private ButtonItem m_btnInsertTextArea;
        private ButtonItem m_btnInsertLayoutTable;
        private ButtonItem m_btnInsertPicture;
        private ButtonItem m_btnInsertField;
        private RibbonTabItemGroup m_layoutTableGroup;
        private RibbonBar m_calculationOptionsBar;
        private ItemContainer itemContainer10;
        private CheckBoxItem m_spreadsheetMode;
        private RibbonBar m_ribbonBarSAP;
        private ButtonItem m_btnSapVariables;
        private ButtonItem m_buttonFieldInsert;
        private ButtonItem m_buttonMetadataInsert;
        private RibbonBar m_ribbonBarData;
        private ItemContainer itemContainer22;
        private ComboBoxItem m_comboScale;
        private DevComponents.Editors.ComboItem m_scaleUnits;
        private DevComponents.Editors.ComboItem m_scaleThousands;
        private DevComponents.Editors.ComboItem m_scaleMillions;
        private LabelItem m_lblFormatString;
        private LabelItem m_lblScale;
        private TextBoxItem m_tbFormatString;
        private RibbonBar m_modelingRibbonBar;
        private ButtonItem m_modelingButton;
        private ButtonItem m_modelSave;
        private ItemContainer container;
        private ButtonItem m_rollbackButton;
        private ButtonItem m_testMdx;
        private RibbonBar m_clipboardBar;
        private ButtonItem m_btnPaste;
        private ItemContainer itemContainer6;
        private ButtonItem m_btnCut;
        private ButtonItem m_btnCopy;
        private ButtonItem m_pasteButton2;
        private ButtonItem m_pasteSpecialButton;
        private ButtonItem m_investigatorStatus;
        private System.Windows.Forms.ImageList m_imageListStatusBar;
        private LabelItem m_gridInfo;
        private ButtonItem m_currentCulture;
        private ButtonItem m_datasourceButton;
        private ButtonItem m_cubeButton;
        private ButtonItem m_publishButton;
        private ButtonItem m_publishToRS;
        private ButtonItem m_fileOpenFile;
        private ButtonItem m_fileOpenReportingServices;
        private ButtonItem m_btnAdvancedAxisOptions;
        private ButtonItem m_axisBars;
        private ButtonItem m_axisBarsRowColumn;
        private ButtonItem m_axisBarsFilter;
        private ButtonItem m_btnMdxMode;
        private ButtonItem m_buttonOpenServer;
        private ButtonItem m_buttonSaveServer;

        internal InvestigatorDialog2007()
        {

            // Runs before SetUICulture and everything else, so the designer controls exist before
            // any later step touches them.
            InitializeComponent();
            SetUICulture();

            // Created before Initialize so the field is already non-null while Initialize runs.
            m_calculationControl = new CalculationControl(this);
            // With no investigator supplied, the cube dialog is suppressed unconditionally.
            m_suppressCubeDialog = true;
            Initialize();

            m_calculationControl.Dock = DockStyle.Fill;
            m_calculationControl.Name = "m_calculationControl";
            m_calculationPanel.Controls.Add(m_calculationControl);
            // m_investigator is still null on this path, so this call returns without attaching
            // any handler.
            HookUpEventHandlers();
        }

        internal InvestigatorDialog2007(Investigator investigator)
        {
            InitializeComponent();
            SetUICulture();

            m_calculationControl = new CalculationControl(this);

            // Stored before the Cube check and before Initialize; passing null makes the Cube
            // access below throw a NullReferenceException.
            m_investigator = investigator;

            // Example: a Cube of "Sales" sets the flag to true, while a null or empty Cube leaves
            // it false.
            if (m_investigator.Cube != null && m_investigator.Cube.Length > 0)
            {
                m_suppressCubeDialog = true;
            }

            Initialize();

            m_calculationControl.Dock = DockStyle.Fill;
            m_calculationControl.Name = "m_calculationControl";
            m_calculationPanel.Controls.Add(m_calculationControl);
            // The investigator is set here, so this attaches the full set of grid, calculation,
            // axis and execution handlers.
            HookUpEventHandlers();
        }

        internal InvestigatorDialog2007(QueryDocument document)
        {
            InitializeComponent();
            SetUICulture();

            m_calculationControl = new CalculationControl(this);

            // Explicit cast: an InvalidCastException is thrown when the document table's DataSet
            // is not an Investigator, and a NullReferenceException follows at the Cube check when
            // it is null.
            m_investigator = (Investigator)document.Table.DataSet;

            if (m_investigator.Cube != null && m_investigator.Cube.Length > 0)
            {
                m_suppressCubeDialog = true;
            }

            // Assigned before Initialize, so the document is already in the docking control when
            // Initialize runs.
            m_dockingControl.QueryDocument = document;

            Initialize();

            m_calculationControl.Dock = DockStyle.Fill;
            m_calculationControl.Name = "m_calculationControl";
            // Unlike the other two constructors, this one ends without a call to
            // HookUpEventHandlers.
            m_calculationPanel.Controls.Add(m_calculationControl);

            // Initialize has already attached the event handlers (the calculation control has no
            // investigator yet); this constructor also flags that the loaded query runs once the
            // form is first shown.
            m_doExecuteOnShown = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Query Mode (ADO.NET / ADOMD.NET) for the Investigator
        /// </summary>
        public DocTable.QueryMode QueryMode
        {
            get
            {
                // Returns the stored mode; ADOMD unless changed.
                return (m_queryMode);
            }
            set
            {
                // Only stores the value; nothing here re-runs a query under the new mode.
                m_queryMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the Investigator features object.
        /// </summary>
        public InvestigatorFeatures Features
        {
            get
            {
                // Returns the current features object, initially the one created with the form.
                return (m_features);
            }
            set
            {
                m_features = value;
                // Refreshes the ribbon straight away so its items reflect the newly assigned
                // features.
                UpdateMenuItems();
            }
        }

        /// <summary>
        /// Gets or sets the document that is currently in use
        /// </summary>
        public string FileName
        {
            // Plain pass-through to m_currentFileName with no validation; null and empty are
            // accepted.
            get { return m_currentFileName; }
            set { m_currentFileName = value; }
        }

        #endregion

        #region Private and Internal Methods

        /// <summary>
        /// Hook up any event handlers that we need to investigate events happening from
        /// the investigator
        /// </summary>
        private void HookUpEventHandlers()
        {
            // The grid and calculation-control subscriptions sit inside this guard too, so none of
            // them attach when there is no investigator.
            if (m_investigator != null)
            {
                // Both the column and row axis controls route to the same OnAxisSelected handler.
                this.m_dockingControl.GridControl.ColumnAxisControl.AxisSelected += new EventHandler(this.OnAxisSelected);
                this.m_dockingControl.GridControl.RowAxisControl.AxisSelected += new EventHandler(this.OnAxisSelected);
                this.m_dockingControl.GridControl.SelectionChanged += new EventHandler(this.GridControl_SelectionChanged);
                this.m_calculationControl.EditFocusChanged += new EventHandler(this.m_calculationControl_EditFocusChanged);
                // Every change notification from the investigator is routed to
                // m_investigator_Change.
                this.m_investigator.Change += new EventHandler(this.m_investigator_Change);
                
                // Tuple add, remove and index-change events from both axes share one handler per
                // event kind, so each handler serves both the row and column axes.
                this.m_investigator.ColumnAxis.TupleAdded += new EventHandler(this.TupleAdded);
                this.m_investigator.RowAxis.TupleAdded += new EventHandler(this.TupleAdded);
                this.m_investigator.ColumnAxis.TupleRemoved += new EventHandler(this.TupleRemoved);
                this.m_investigator.RowAxis.TupleRemoved += new EventHandler(this.TupleRemoved);
                this.m_investigator.ColumnAxis.TupleIndexChanged += new EventHandler(this.TupleIndexChanged);
                this.m_investigator.RowAxis.TupleIndexChanged += new EventHandler(this.TupleIndexChanged);
                // BeforeExecute and Executed bracket a query run: the first sets the wait cursor,
                // the second refreshes the ribbon and restores the default cursor.
                this.m_investigator.Executed += new EventHandler(this.m_investigator_Executed);
                this.m_investigator.BeforeExecute += new EventHandler(this.m_investigator_BeforeExecute);
                // Data refreshes also update the ribbon through UpdateMenuItems.
                this.m_investigator.DataRefreshed += new EventHandler(this.m_investigator_DataRefreshed);
            }
        }

        /// <summary>
        /// Unhook the event handlers that were hooked up to investigate events happening from
        /// the investigator
        /// </summary>
        private void UnHookEventHandlers()
        {
            if (m_investigator != null)
            {
                // Removing a newly created delegate works because C# delegates compare equal when
                // their target and method match, so each line detaches the handler that
                // HookUpEventHandlers attached.
                this.m_dockingControl.GridControl.ColumnAxisControl.AxisSelected -= new EventHandler(this.OnAxisSelected);
                this.m_dockingControl.GridControl.RowAxisControl.AxisSelected -= new EventHandler(this.OnAxisSelected);
                this.m_dockingControl.GridControl.SelectionChanged -= new EventHandler(this.GridControl_SelectionChanged);
                this.m_calculationControl.EditFocusChanged -= new EventHandler(this.m_calculationControl_EditFocusChanged);
                this.m_investigator.Change -= new EventHandler(this.m_investigator_Change);

                this.m_investigator.ColumnAxis.TupleAdded -= new EventHandler(this.TupleAdded);
                this.m_investigator.RowAxis.TupleAdded -= new EventHandler(this.TupleAdded);
                this.m_investigator.ColumnAxis.TupleRemoved -= new EventHandler(this.TupleRemoved);
                this.m_investigator.RowAxis.TupleRemoved -= new EventHandler(this.TupleRemoved);
                this.m_investigator.ColumnAxis.TupleIndexChanged -= new EventHandler(this.TupleIndexChanged);
                this.m_investigator.RowAxis.TupleIndexChanged -= new EventHandler(this.TupleIndexChanged);
                this.m_investigator.Executed -= new EventHandler(this.m_investigator_Executed);
                this.m_investigator.BeforeExecute -= new EventHandler(this.m_investigator_BeforeExecute);
                // Each subscription made by HookUpEventHandlers has a matching removal here
                // against the same source object.
                this.m_investigator.DataRefreshed -= new EventHandler(this.m_investigator_DataRefreshed);
            }
        }

        void m_investigator_DataRefreshed(object sender, EventArgs e)
        {
            // Re-evaluates the ribbon items after the investigator reports refreshed data.
            UpdateMenuItems();
        }

        void m_investigator_BeforeExecute(object sender, EventArgs e)
        {
            // Shows the wait cursor for the duration of the query run, until
            // m_investigator_Executed resets it.
            Cursor.Current = Cursors.WaitCursor;
        }

        void m_investigator_Executed(object sender, EventArgs e)
        {
            // Menu state is updated first, then the cursor returns to its default.
            UpdateMenuItems();
            Cursor.Current = Cursors.Default;
        }

        #endregion

        private void Initialize()
        {
            // The parameterless form passes false to the overload taking a bool.
            Initialize(false);
        }

	}
}
