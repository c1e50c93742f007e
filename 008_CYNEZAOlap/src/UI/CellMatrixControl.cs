/*
 * Draws and edits the data area of an OLAP grid as a WinForms user control. It keeps a
 * two-dimensional array of MatrixCell objects indexed by column and row, filled lazily, and works
 * out from the parent panel's scroll offset which columns and rows are visible; SetDisplayPosition
 * positions only those cells, and painting and hit-testing only look at them. Mouse and keyboard
 * handlers build rectangular MatrixSelection objects whose lowest column and row cell becomes the
 * anchor. A borderless TextBox is laid over the anchor for typing, and accepted numbers go to the
 * investigator, with weighted allocation for non-leaf cells. Copy and paste exchange tab and CRLF
 * separated text, and for each new cell set the grid must call Clear, then Populate, before
 * painting or selecting.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

using CYNEZA.Olap.Modelling.Spreading;

using Microsoft.Win32;
using Microsoft.AnalysisServices.AdomdClient;

using CYNEZA.Common.Utils;
using CYNEZA.Olap.Plugin.Api;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{

    /// <summary>
    /// Parent must be a MatrixPanel, which is a scrollable Panel, sitting inside another control:
    /// the focus, scrolling and layout code casts Parent and reads Parent.Parent.Width and Height.
    /// </summary>
    internal class CellMatrixControl : UserControl
    {
        #region Variable Declarations

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Replaced in the constructor by the options font, or by the Verdana fallback, before any
        /// cell is measured.
        /// </summary>
        private Font m_cellFont = new Font("Calibri", 11);
        private ImageList m_kpiImageList;
        private ImageList m_cellImageList;
        private PictureBox m_pictureBox;
        private ImageList m_menuImageList;
        private OlapGridControl m_gridControl;

        /// <summary>
        /// Indexed [column, row] and sized ColumnCount by RowCount in Populate. A slot stays null
        /// until GetCell or Populate creates its cell, and the whole array is null after Clear.
        /// </summary>
        private MatrixCell[ , ] m_cellMatrix;
        private ToolTip m_tooltip = new ToolTip();

        /// <summary>
        /// Cell at the lowest column and row of the latest drag or keyboard selection, set in
        /// SelectCells. It is the editing target, the origin of pastes and the cell the calculation
        /// and info menu items act on. It is null after Clear or ClearAllSelections.
        /// </summary>
        private MatrixCell m_anchorCell;
        /// <summary>
        /// List of MatrixSelection objects. OnPaint outlines only the last one, while Information,
        /// Copy and PasteData read the first one or the current one.
        /// </summary>
        private ArrayList m_selections = new ArrayList();
        /// <summary>
        /// The only editor; it is reused for every cell, moved and resized over the anchor, and
        /// hidden whenever no cell is being edited.
        /// </summary>
        private TextBox m_textEntryBox = new TextBox();
        /// <summary>
        /// Inclusive bounds of the visible column and row window, computed by SetDisplayPosition.
        /// Painting, GetCellAtPoint and SelectCells only search cells inside this window.
        /// </summary>
        private int m_lowCol;
        private int m_highCol;
        private int m_lowRow;
        private int m_highRow;
        /// <summary>
        /// Last pointer position from OnMouseMove, in this control's coordinates; the hover tooltip
        /// and the auto-scroll timer read it.
        /// </summary>
        private Point m_mouseLocation;
        /// <summary>
        /// Drag rectangle in this control's coordinates. Its origin is set on mouse down, and its
        /// width or height goes negative while dragging left or up; SelectCells normalises a copy
        /// before hit-testing.
        /// </summary>
        private Rectangle m_selectionRect;
        /// <summary>
        /// Selection being grown by the current drag or key move; it is also an entry of
        /// m_selections.
        /// </summary>
        private MatrixSelection m_currentSelection;
        /// <summary>
        /// When true, mouse downs and keyboard moves add a new selection instead of asking the grid
        /// to clear the existing ones. It is set from outside this control; the handlers here only
        /// read it.
        /// </summary>
        private bool m_multiSelect;
        private CYNEZA.Olap.Modelling.Spreading.SpreadingDialog m_spreadingDialog;
        /// <summary>
        /// Auto-scroll timer created on left mouse down. KillTimer stops and drops it on mouse up,
        /// when the button is found released on a move, or when a scroll limit is reached.
        /// </summary>
        private Timer m_timer;
        /// <summary>
        /// Scroll offset of the parent panel saved on focus loss and restored on focus gain; (0,0)
        /// means nothing to restore.
        /// </summary>
        private Point m_autoScrollPosition = new Point(0, 0);
        /// <summary>
        /// Both filter flags are recomputed by Populate for each new cell set and are only read
        /// through the properties below.
        /// </summary>
        private bool m_isLeafFilter = false;
        private bool m_isCalculatedMemberFilter = false;

        /// <summary>
        /// Raised by SelectCells when a selection gains cells, and by SelectColumn and SelectRow.
        /// </summary>
        internal event EventHandler SelectionsChanged;
        #endregion

        #region Constructor / Dispose / InitializeComponent

        /// <summary>
        /// Builds the control for one grid control. Painting style and designer setup come first,
        /// then the cell font is chosen, then the overlay editor is configured, because the editor
        /// takes its font from m_cellFont.
        /// </summary>
        internal CellMatrixControl( OlapGridControl gridControl )
        {
            // All drawing happens in OnPaint into an off-screen buffer, so repainting many cells
            // while dragging or scrolling does not flicker.
            this.SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true );
            this.UpdateStyles();
            this.m_tooltip.ShowAlways = false;

            m_gridControl = gridControl;

            this.InitializeComponent();

            // The shared options instance supplies the font; the registry test below may still
            // override it.
            this.m_cellFont = InvestigatorOptions.GetInstance().CellFont;
            // If this key cannot be opened under the current user's hive, the options font is
            // dropped and Verdana 10 is used instead, so the options setting only applies when the
            // key exists.
            if ( Registry.CurrentUser.OpenSubKey( "Software\\Microsoft\\Office\\12.0\\Common" ) == null )
            {
                this.m_cellFont = new System.Drawing.Font( "Verdana", 10 );
            }

            // Tab and Return must reach the editor's KeyDown handler, which turns Return into a
            // move down and Tab into a move right.
            m_textEntryBox.AcceptsTab = true;
            m_textEntryBox.AcceptsReturn = true;
            m_textEntryBox.BorderStyle = BorderStyle.None;
            m_textEntryBox.Font = m_cellFont;
            m_textEntryBox.AutoSize = false;
            m_textEntryBox.Multiline = false;
            // A single right-aligned line with no border makes the editor look like the cell text
            // it covers.
            m_textEntryBox.TextAlign = HorizontalAlignment.Right;
            // As a child of this control, the editor's Location is in the same coordinates as
            // every cell's DrawRect.
            Controls.Add( m_textEntryBox );
            m_textEntryBox.KeyDown += new KeyEventHandler( m_textEntryBox_KeyDown );
            m_textEntryBox.LostFocus += new EventHandler( m_textEntryBox_LostFocus );
            // Mouse events on the editor are forwarded, so a drag that starts over the open editor
            // still extends the selection and runs auto-scroll.
            m_textEntryBox.MouseMove += new MouseEventHandler( m_textEntryBox_MouseMove );
            m_textEntryBox.MouseDown += new MouseEventHandler( m_textEntryBox_MouseDown );
            m_textEntryBox.MouseUp += new MouseEventHandler( m_textEntryBox_MouseUp );
            // Stays hidden until a left mouse up or a keyboard move places it over an editable
            // anchor.
            m_textEntryBox.Hide();
        }

        /// <summary>
        /// Designer setup. It loads three image lists and the placeholder picture box from
        /// resources. The KPI images are named for lookup by key, the first cell image backs
        /// CellFunctionImage, and the Copy16 and Paste16 menu images are used by the context menu.
        /// The picture box fills the control, and m_pictureBox_Paint writes its message while no
        /// cell set is shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CellMatrixControl ) );
            this.m_kpiImageList = new System.Windows.Forms.ImageList( this.components );
            this.m_cellImageList = new System.Windows.Forms.ImageList( this.components );
            this.m_pictureBox = new System.Windows.Forms.PictureBox();
            this.m_menuImageList = new System.Windows.Forms.ImageList( this.components );
            ( (System.ComponentModel.ISupportInitialize)( this.m_pictureBox ) ).BeginInit();
            this.SuspendLayout();
            // 
            // m_kpiImageList
            // 
            this.m_kpiImageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "m_kpiImageList.ImageStream" ) ) );
            this.m_kpiImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_kpiImageList.Images.SetKeyName( 0, "ShapeAmber" );
            this.m_kpiImageList.Images.SetKeyName( 1, "ShapeGreen" );
            this.m_kpiImageList.Images.SetKeyName( 2, "ShapeRed" );
            this.m_kpiImageList.Images.SetKeyName( 3, "AmberArrowRight" );
            this.m_kpiImageList.Images.SetKeyName( 4, "GreenArrowUp" );
            this.m_kpiImageList.Images.SetKeyName( 5, "RedArrowDown" );
            this.m_kpiImageList.Images.SetKeyName( 6, "GreenArrowDown" );
            this.m_kpiImageList.Images.SetKeyName( 7, "RedArrowUp" );
            this.m_kpiImageList.Images.SetKeyName( 8, "AmberRoadSign" );
            this.m_kpiImageList.Images.SetKeyName( 9, "GreenRoadSign" );
            this.m_kpiImageList.Images.SetKeyName( 10, "RedRoadSign" );
            this.m_kpiImageList.Images.SetKeyName( 11, "AmberSmiley" );
            this.m_kpiImageList.Images.SetKeyName( 12, "GreenSmiley" );
            this.m_kpiImageList.Images.SetKeyName( 13, "RedSmiley" );
            // 
            // m_cellImageList
            // 
            this.m_cellImageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "m_cellImageList.ImageStream" ) ) );
            this.m_cellImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_cellImageList.Images.SetKeyName( 0, "CalculatedCell" );
            this.m_cellImageList.Images.SetKeyName( 1, "Copy16" );
            this.m_cellImageList.Images.SetKeyName( 2, "Paste16" );
            // 
            // m_pictureBox
            // 
            this.m_pictureBox.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "m_pictureBox.BackgroundImage" ) ) );
            this.m_pictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pictureBox.Location = new System.Drawing.Point( 0, 0 );
            this.m_pictureBox.Name = "m_pictureBox";
            this.m_pictureBox.Size = new System.Drawing.Size( 572, 384 );
            this.m_pictureBox.TabIndex = 0;
            this.m_pictureBox.TabStop = false;
            this.m_pictureBox.Paint += new System.Windows.Forms.PaintEventHandler( this.m_pictureBox_Paint );
            // 
            // m_menuImageList
            // 
            this.m_menuImageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "m_menuImageList.ImageStream" ) ) );
            this.m_menuImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_menuImageList.Images.SetKeyName( 0, "Copy16" );
            this.m_menuImageList.Images.SetKeyName( 1, "Paste16" );
            // 
            // CellMatrixControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add( this.m_pictureBox );
            this.DoubleBuffered = true;
            this.Name = "CellMatrixControl";
            this.Size = new System.Drawing.Size( 572, 384 );
            ( (System.ComponentModel.ISupportInitialize)( this.m_pictureBox ) ).EndInit();
            this.ResumeLayout( false );

        }


        /// <summary>
        /// Disposes the component container, which owns the three image lists; the base class
        /// disposes child controls such as the editor and the picture box.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Properties

        /// <summary>
        /// Selection currently being built or last built; null before the first selection and after
        /// Clear or ClearAllSelections.
        /// </summary>
        internal MatrixSelection CurrentSelection
        {
            get { return m_currentSelection; }
        }

        /// <summary>
        /// The four window bounds are only meaningful after SetDisplayPosition has run for the
        /// current scroll position.
        /// </summary>
        internal int LowColumn
        {
            get { return m_lowCol; }
        }

        internal int HighColumn
        {
            get { return m_highCol; }
        }

        internal int LowRow
        {
            get { return m_lowRow; }
        }

        internal int HighRow
        {
            get { return m_highRow; }
        }

        /// <summary>
        /// Returns the live list, so changes a caller makes to it change this control's selections.
        /// </summary>
        internal ArrayList Selections
        {
            get { return m_selections; }
        }

        internal Font CellFont
        {
            get { return m_cellFont; }
            set { m_cellFont = value; }
        }

        /// <summary>
        /// FormatString and DataScale are read from the owning grid control on every access;
        /// nothing is cached here.
        /// </summary>
        internal string FormatString
        {
            get { return m_gridControl.FormatString; }
        }

        internal OlapGridControl GridControl
        {
            get { return m_gridControl; }
        }

        internal int DataScale
        {
            get { return m_gridControl.DataScale; }
        }

        /// <summary>
        /// Images can be fetched by the key names set in InitializeComponent, for example
        /// "GreenArrowUp".
        /// </summary>
        internal ImageList KpiImages
        {
            get { return m_kpiImageList; }
        }

        internal bool MultiSelect
        {
            get { return m_multiSelect; }
            set { m_multiSelect = value; }
        }

        /// <summary>
        /// Builds the status text for the first selection: its cell count, the sum of its numeric
        /// cells and that sum divided by the full cell count. With no selection it returns a fixed
        /// localised message.
        /// </summary>
        internal string Information
        {
            get
            {
                string info = "";
                double sum = 0D;
                if ( m_selections.Count > 0 )
                {
                    // This is a "#,###.00" pattern. The separators shown come from the culture's
                    // number format passed to ToString.
                    string format = "#,###.00";
                    // The labels come from NLS.GetString lookups; the count is the number of cells
                    // in the first selection, not in all selections.
                    info += CYNEZA.Olap.Tools.NLS.GetString( 89 ) + ": " + ( (MatrixSelection)m_selections[0] ).Selections.Count.ToString();
                    for ( int i = 0; i < ( (MatrixSelection)m_selections[0] ).Selections.Count; i++ )
                    {
                        object cellValue = ( (MatrixCell)( (MatrixSelection)m_selections[0] ).Selections[i] ).Value;
                        double cellDouble;
                        // Null values and string values are skipped even when the string holds
                        // digits; any other value whose ToString parses as a double, such as an
                        // int or decimal, is added.
                        if ( cellValue != null && cellValue.GetType() != typeof( string ) && Double.TryParse( cellValue.ToString(), out cellDouble ) )
                        {
                            sum += cellDouble;
                        }
                    }
                    info += "   " + CYNEZA.Olap.Tools.NLS.GetString( 90 ) + ": " + sum.ToString( format, CYNEZA.Olap.Tools.NLS.Culture.NumberFormat );
                    // Skipped cells still count in the divisor: cells 10, "n/a" and 20 give sum
                    // 30.00 and average 10.00. The "#,###.00" pattern drops a leading zero, so 0.5
                    // shows as ".50".
                    info += "   " + CYNEZA.Olap.Tools.NLS.GetString( 91 ) + ": " + ( (Double)( sum / ( (MatrixSelection)m_selections[0] ).Selections.Count ) ).ToString( format, CYNEZA.Olap.Tools.NLS.Culture.NumberFormat );
                }
                else
                {
                    // Text shown when nothing is selected.
                    info += CYNEZA.Olap.Tools.NLS.GetString( 92 );
                }
                return info;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Saves the parent's scroll offset before focus leaves, so OnGotFocus can put the view
        /// back where it was.
        /// </summary>
        protected override void OnLostFocus( EventArgs e )
        {
            this.m_autoScrollPosition = ( (MatrixPanel)this.Parent ).AutoScrollPosition;
            base.OnLostFocus( e );
        }

        /// <summary>
        /// Restores the offset saved in OnLostFocus, then clears it so a later focus gain without a
        /// loss does not scroll again.
        /// </summary>
        protected override void OnGotFocus( EventArgs e )
        {
            base.OnGotFocus( e );
            if ( this.m_autoScrollPosition.X != 0 || this.m_autoScrollPosition.Y != 0 )
            {
                // The AutoScrollPosition getter reports scrolled offsets as negative numbers while
                // the setter expects positive ones. Without this sign flip, the restore would move
                // to the wrong place.
                this.m_autoScrollPosition.X *= -1;
                this.m_autoScrollPosition.Y *= -1;
                ( (MatrixPanel)this.Parent ).AutoScrollPosition = this.m_autoScrollPosition;
                this.m_autoScrollPosition = new Point( 0, 0 );
            }
        }

        #endregion

        #region Spreading Methods

        public SpreadingDialog SpreadingDialog
        {
            get { return m_spreadingDialog; }
            set { m_spreadingDialog = value; }
        }
        #endregion
        #region Navigation and Clipboard Methods

        internal bool IsLeafFilter
        {
            get { return this.m_isLeafFilter; }
        }
        internal bool IsCalculatedMemberFilter
        {
            get { return this.m_isCalculatedMemberFilter; }
        }

        /// <summary>
        /// Handles navigation and clipboard keys before the focused child sees them. Tab, Shift+Tab
        /// and the arrows move the anchor, and then the editor is refocused if the move left it
        /// visible. Escape reverts the editor and consumes the key. Ctrl+C copies, Ctrl+V pastes,
        /// and Ctrl+X only shows an information message. Every case except Escape still ends in the
        /// base call.
        /// </summary>
        protected override bool ProcessCmdKey( ref Message msg, Keys keyData )
        {
            // While the editor has focus, its KeyDown handler moves on arrow keys.
            if ( this.m_textEntryBox.Focused && ( keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down ) )
            {
                // Arrow keys go on to the editor, whose KeyDown handler decides between moving the
                // caret and moving to another cell.
                return base.ProcessCmdKey( ref msg, keyData );
            }
            switch ( keyData )
            {
                case Keys.Escape:
                    // Returning true stops Escape here, so it reverts the editor text without
                    // passing on to other key handling.
                    this.EscapeEdit();
                    return true;
                case Keys.Tab:
                    this.MoveEditCell( Direction.Right );
                    if ( this.m_textEntryBox.Visible )
                    {
                        this.m_textEntryBox.Focus();
                    }
                    break;
                case Keys.Right:
                    this.MoveEditCell( Direction.Right );
                    if ( this.m_textEntryBox.Visible )
                    {
                        this.m_textEntryBox.Focus();
                    }
                    break;
                case ( Keys.Shift | Keys.Tab ):
                    this.MoveEditCell( Direction.Left );
                    if ( this.m_textEntryBox.Visible )
                    {
                        this.m_textEntryBox.Focus();
                    }
                    break;
                case Keys.Left:
                    this.MoveEditCell( Direction.Left );
                    if ( this.m_textEntryBox.Visible )
                    {
                        this.m_textEntryBox.Focus();
                    }
                    break;
                case Keys.Up:
                    this.MoveEditCell( Direction.Up );
                    if ( this.m_textEntryBox.Visible )
                    {
                        this.m_textEntryBox.Focus();
                    }
                    break;
                case Keys.Down:
                    this.MoveEditCell( Direction.Down );
                    if ( this.m_textEntryBox.Visible )
                    {
                        this.m_textEntryBox.Focus();
                    }
                    break;
                case ( Keys.Control | Keys.C ):
                    this.Copy();
                    break;
                case ( Keys.Control | Keys.V ):
                    this.Paste();
                    break;
                case ( Keys.Control | Keys.X ):
                    // Cutting from the keyboard is refused with a localised message; Cut(), used
                    // elsewhere, only copies.
                    MessageBox.Show( NLS.GetString( 94 ), NLS.GetString( 95 ), MessageBoxButtons.OK, MessageBoxIcon.Information );
                    break;
                default:
                    break;
            }
            return base.ProcessCmdKey( ref msg, keyData );
        }

        /// <summary>
        /// Cells are never cleared: cutting is the same as copying.
        /// </summary>
        internal void Cut()
        {
            this.Copy();
        }

        /// <summary>
        /// Only plain text on the clipboard is used; anything else leaves the cells unchanged.
        /// </summary>
        internal void Paste()
        {
            if ( Clipboard.ContainsText( TextDataFormat.Text ) )
            {
                this.PasteData( Clipboard.GetText( TextDataFormat.Text ) );
            }
        }

        /// <summary>
        /// Converts the pointer from editor coordinates to this control's coordinates by adding the
        /// editor's Location. It forwards only while the left button is held, so a drag across the
        /// editor keeps resizing the selection.
        /// </summary>
        void m_textEntryBox_MouseMove( object sender, MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Left )
            {
                MouseEventArgs args = new MouseEventArgs( MouseButtons.Left, 1, e.X + this.m_textEntryBox.Location.X, e.Y + this.m_textEntryBox.Location.Y, 0 );
                this.OnMouseMove( args );
            }
        }

        /// <summary>
        /// Releasing the button over the editor stops auto-scroll, as OnMouseUp does for the
        /// control itself.
        /// </summary>
        private void m_textEntryBox_MouseUp( object sender, MouseEventArgs e )
        {
            this.KillTimer();
        }

        /// <summary>
        /// Mirrors OnMouseDown for presses over the editor. The event is rebuilt as a single left
        /// click at the translated point, so the drag rectangle starts in this control's
        /// coordinates.
        /// </summary>
        void m_textEntryBox_MouseDown( object sender, MouseEventArgs e )
        {
            e = new MouseEventArgs( MouseButtons.Left, 1, e.X + this.m_textEntryBox.Location.X, e.Y + this.m_textEntryBox.Location.Y, 0 );

            // A new drag begins as a zero-size rectangle at the pointer, which selects just the
            // cell under it.
            if ( e.Button == MouseButtons.Left || this.m_selections.Count == 0 )
            {
                this.m_selectionRect.X = e.X;
                this.m_selectionRect.Y = e.Y;
                this.m_selectionRect.Width = 0;
                this.m_selectionRect.Height = 0;
                // Clear current selections unless user is holding down ctrl key
                if ( !this.m_multiSelect )
                {
                    this.m_gridControl.ClearSelections();
                }
                this.SelectCells();

                // Any earlier timer is stopped and unhooked before a new one is made, so only one
                // Tick handler runs at a time.
                this.KillTimer();
                this.m_timer = new Timer();
                this.m_timer.Tick += new EventHandler( this.m_timer_Tick );
                this.m_timer.Start();
            }
            else
            {
                // Same already-selected test as in OnMouseDown: a press inside an existing
                // selection keeps it, and a press elsewhere starts a new one at that cell.
                MatrixCell anchorCell = this.GetCellAtPoint( e.Location );
                bool anchorCellAlreadySelected = false;
                if ( anchorCell != null )
                {
                    for ( int i = 0; i < this.m_selections.Count; i++ )
                    {
                        MatrixSelection selection = (MatrixSelection)this.m_selections[i];
                        for ( int j = 0; j < selection.Selections.Count; j++ )
                        {
                            MatrixCell matrixCell = (MatrixCell)selection.Selections[j];
                            if ( matrixCell.Equals( anchorCell ) )
                            {
                                anchorCellAlreadySelected = true;
                                break;
                            }
                        }
                    }
                    if ( !anchorCellAlreadySelected )
                    {
                        this.m_selectionRect.X = e.X;
                        this.m_selectionRect.Y = e.Y;
                        this.m_selectionRect.Width = 0;
                        this.m_selectionRect.Height = 0;
                        // Clear current selections unless user is holding down ctrl key
                        if ( !this.m_multiSelect )
                        {
                            this.m_gridControl.ClearSelections();
                        }
                        this.SelectCells();
                    }
                }
            }
        }

        /// <summary>
        /// Writes clipboard-style text into the cells, starting at the anchor. Either modeling
        /// being active or data entry being allowed lets it run, and it needs a selection and an
        /// anchor. Text containing a tab or CRLF is treated as a block; anything else is one number
        /// for the anchor.
        /// </summary>
        public void PasteData( string text )
        {
            if ( !this.m_gridControl.Investigator.FormAttributes.ModelingActive && !this.m_gridControl.Investigator.FormAttributes.AllowDataEntry )
            {
                return;
            }
            if ( this.m_selections.Count == 0 || this.m_anchorCell == null )
            {
                return;
            }
            if ( text.Contains( "\t" ) || text.Contains( "\r\n" ) )
            {
                // The block is parsed into rows of fields and checked where it would land from the
                // anchor; on failure an error has already been shown and nothing is written.
                ArrayList pasteMatrix = PasteTextToMatrix( text );
                if ( !this.ValidatePasteArea( pasteMatrix ) )
                {
                    return;
                }
                // Sizes are inclusive spans, so a selection from column 2 to 5 gives 4 columns.
                int selectedColumns = this.m_currentSelection.HighestColumn - this.m_currentSelection.LowestColumn + 1;
                int selectedRows = this.m_currentSelection.HighestRow - this.m_currentSelection.LowestRow + 1;
                int pasteRows = pasteMatrix.Count;
                // The first parsed row decides the block width used for tiling.
                int pasteColumns = ( (ArrayList)pasteMatrix[ 0 ] ).Count;
                // Suspends data refresh so each cell write does not refresh on its own; one
                // refresh follows after all writes.
                this.m_gridControl.Investigator.SuspendDataRefresh = true;
                // The block is repeated only when the selected rows are an exact multiple of its
                // rows, tested as a zero fractional part of the ratio: 4 rows over 2 gives 2.0 and
                // tiles, while 3 over 2 gives 1.5 and pastes a single copy at the anchor.
                if ( (Double)( (Double)selectedRows / pasteRows ) - Math.Floor( (Double)( (Double)selectedRows / pasteRows ) ) == 0 )
                {
                    // If the columns also divide evenly, copies tile in both directions: a 4 by 6
                    // selection with a 2 row by 3 column block gets copies at row offsets 0 and 2
                    // and column offsets 0 and 3, four in all.
                    if ( (Double)( (Double)selectedColumns / pasteColumns ) - Math.Floor( (Double)( (Double)selectedColumns / pasteColumns ) ) == 0 )
                    {
                        for ( int row = this.m_currentSelection.LowestRow; row <= this.m_currentSelection.HighestRow; row += pasteRows )
                        {
                            for ( int col = this.m_currentSelection.LowestColumn; col <= this.m_currentSelection.HighestColumn; col += pasteColumns )
                            {
                                MatrixCell cell = this.m_cellMatrix[ col, row ];
                                this.PasteMatrix( cell, pasteMatrix );
                            }
                        }
                    }
                    else
                    {
                        // Columns do not divide evenly, so copies run down the anchor's column
                        // only, one every pasteRows rows.
                        for ( int row = this.m_currentSelection.LowestRow; row <= this.m_currentSelection.HighestRow; row += pasteRows )
                        {
                            MatrixCell cell = this.m_cellMatrix[ this.m_anchorCell.ColumnOrdinal, row ];
                            this.PasteMatrix( cell, pasteMatrix );
                        }
                    }
                }
                else
                {
                    this.PasteMatrix( this.m_anchorCell, pasteMatrix );
                }
                // Refresh is resumed and raised once for the whole paste; the false argument is
                // passed through to InvokeDataRefreshed.
                this.m_gridControl.Investigator.SuspendDataRefresh = false;
                this.m_gridControl.Investigator.InvokeDataRefreshed( false );
            }
            else
            {
                // A single value goes to the anchor only if it parses as a double in the current
                // culture and the anchor is not protected; otherwise it is ignored silently.
                double newValue;
                if ( !this.m_anchorCell.IsProtected && Double.TryParse( text, out newValue ) )
                {
                    this.UpdateCell( this.m_anchorCell, newValue );
                }
            }
        }

        /// <summary>
        /// Writes one copy of the block with its top-left at targetCell. Field (r, c) goes to
        /// column target+c and row target+r, and GetCell creates any cell not yet made. Each field
        /// is cast to double, which ValidatePasteArea has checked for the copy at the anchor.
        /// </summary>
        private void PasteMatrix( MatrixCell targetCell, ArrayList pasteMatrix )
        {
            for ( int rowIndex = 0; rowIndex < pasteMatrix.Count; rowIndex++ )
            {
                ArrayList cols = (ArrayList)pasteMatrix[ rowIndex ];
                for ( int colIndex = 0; colIndex < cols.Count; colIndex++ )
                {
                    double newValue = (double)cols[ colIndex ];
                    MatrixCell cell = this.GetCell( targetCell.ColumnOrdinal + colIndex, targetCell.RowOrdinal + rowIndex );
                    if ( cell.Equals( this.m_anchorCell ) )
                    {
                        // The box is set to the pasted value so the open editor shows it.
                        this.m_textEntryBox.Text = newValue.ToString();
                    }
                    this.UpdateCell( cell, newValue );
                }
            }
        }

        /// <summary>
        /// Checks the block placed at the anchor. It records four conditions over every field, then
        /// reports the first that applies, in this order: leaf and non-leaf targets mixed,
        /// calculated targets, non-numeric fields, fields past the grid's last column or row. Each
        /// failure shows one error box and returns false. For example, a block that holds text and
        /// also runs off the grid reports only the text error.
        /// </summary>
        private bool ValidatePasteArea( ArrayList pasteMatrix )
        {
            // check target cells
            bool containsLeaf = false;
            bool containsNonLeaf = false;
            bool containsCalculated = false;
            bool containsInvalidType = false;
            bool containsOutOfRange = false;
            for ( int rowIndex = 0; rowIndex < pasteMatrix.Count; rowIndex++ )
            {
                ArrayList cols = (ArrayList)pasteMatrix[ rowIndex ];
                for ( int colIndex = 0; colIndex < cols.Count; colIndex++ )
                {
                    // Positions are relative to the anchor, not to the top-left of the current
                    // selection.
                    int row = this.m_anchorCell.RowOrdinal + rowIndex;
                    int col = this.m_anchorCell.ColumnOrdinal + colIndex;
                    object colValue = cols[ colIndex ];
                    if ( colValue.GetType() != typeof( double ) )
                    {
                        containsInvalidType = true;
                    }
                    // Positions past the last column or row are only flagged; GetCell is not
                    // called for them.
                    if ( col > this.m_gridControl.ColumnCount - 1 || row > this.m_gridControl.RowCount - 1 )
                    {
                        containsOutOfRange = true;
                    }
                    else
                    {
                        if ( this.GetCell( col, row ).IsCalculated )
                        {
                            containsCalculated = true;
                        }
                        if ( this.GetCell( col, row ).IsLeaf )
                        {
                            containsLeaf = true;
                        }
                        else
                        {
                            containsNonLeaf = true;
                        }
                    }
                }
            }
            // A block of only leaf cells or only non-leaf cells passes; mixing the two is refused.
            if ( containsLeaf )
            {
                if ( containsNonLeaf )
                {
                    MessageBox.Show( NLS.GetString( 96 ), NLS.GetString( 53 ), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
                    return false;
                }
            }
            if ( containsCalculated )
            {
                MessageBox.Show( NLS.GetString( 97 ), NLS.GetString( 53 ), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
                return false;
            }
            if ( containsInvalidType )
            {
                MessageBox.Show( NLS.GetString( 98 ), NLS.GetString( 53 ), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
                return false;
            }
            if ( containsOutOfRange )
            {
                MessageBox.Show( NLS.GetString( 99 ), NLS.GetString( 53 ), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits text into rows at CRLF and fields at tabs. Each field becomes a double when
        /// Double.TryParse accepts it in the current culture, and otherwise stays a string so
        /// ValidatePasteArea can reject the paste. For example, "1\t2\r\n3\t4\r\n" gives [[1, 2],
        /// [3, 4]]. Rows may have different lengths.
        /// </summary>
        private ArrayList PasteTextToMatrix( string text )
        {
            ArrayList pasteMatrix = new ArrayList();
            ArrayList cols = new ArrayList();
            pasteMatrix.Add( cols );
            int cursorPosition = 0;
            // The cursor always moves forward past a separator or to the end, so the loop ends
            // once the text is used up.
            while ( cursorPosition >= 0 && cursorPosition < text.Length )
            {
                int tabLocation = text.IndexOf( "\t", cursorPosition );
                int eolLocation = text.IndexOf( "\r\n", cursorPosition );
                // A tab ends the field only when it comes before the next CRLF or there is no CRLF
                // left.
                if ( tabLocation >= 0 && ( tabLocation < eolLocation || eolLocation == -1 ) )
                {
                    string colString = text.Substring( cursorPosition, tabLocation - cursorPosition );
                    double d;
                    if ( Double.TryParse( colString, out d ) )
                    {
                        cols.Add( d );
                    }
                    else
                    {
                        cols.Add( colString );
                    }
                    // Skips the one-character tab.
                    cursorPosition = tabLocation + 1;
                }
                else if ( eolLocation > 0 )
                {
                    string colString = text.Substring( cursorPosition, eolLocation - cursorPosition );
                    double d;
                    if ( Double.TryParse( colString, out d ) )
                    {
                        cols.Add( d );
                    }
                    else
                    {
                        cols.Add( colString );
                    }
                    // Skips both CRLF characters. A new row is started only if text remains, so a
                    // trailing CRLF does not add an empty row.
                    cursorPosition = eolLocation + 2;
                    if ( cursorPosition < text.Length )
                    {
                        cols = new ArrayList();
                        pasteMatrix.Add( cols );
                    }
                }
                else
                {
                    // Final field with no terminator runs to the end of the text.
                    string colString = text.Substring( cursorPosition, text.Length - cursorPosition );
                    double d;
                    if ( Double.TryParse( colString, out d ) )
                    {
                        cols.Add( d );
                    }
                    else
                    {
                        cols.Add( colString );
                    }
                    cursorPosition = text.Length;
                }
            }
            return pasteMatrix;
        }

        /// <summary>
        /// Leaving the editor commits what was typed before hiding it, so clicking elsewhere keeps
        /// the entry.
        /// </summary>
        private void m_textEntryBox_LostFocus( object sender, EventArgs e )
        {
            this.AcceptEdit();
            this.m_textEntryBox.Hide();
        }

        /// <summary>
        /// Keeps the editor numeric and turns keys into moves. Return moves down, Tab right, and Up
        /// and Down move by a row. Left and Right move only when the caret sits at the matching end
        /// with nothing selected, and otherwise move the caret normally. Delete and Backspace pass
        /// through. Other keys are kept only if the resulting text would still parse as a number.
        /// </summary>
        private void m_textEntryBox_KeyDown( object sender, KeyEventArgs e )
        {
            if ( e.KeyData == Keys.Return )
            {
                // SuppressKeyPress keeps the key from being inserted into the box or beeping.
                e.SuppressKeyPress = true;
                this.MoveEditCell( Direction.Down );
            }
            else if ( e.KeyData == Keys.Tab )
            {
                e.SuppressKeyPress = true;
                if ( e.Modifiers == Keys.Shift )
                {
                    this.MoveEditCell( Direction.Left );
                }
                else
                {
                    this.MoveEditCell( Direction.Right );
                }
            }
            else if ( e.KeyData == Keys.Up )
            {
                e.SuppressKeyPress = true;
                this.MoveEditCell( Direction.Up );
            }
            else if ( e.KeyData == Keys.Down )
            {
                e.SuppressKeyPress = true;
                this.MoveEditCell( Direction.Down );
            }
            else if ( e.KeyData == Keys.Left )
            {
                // Left leaves the cell only from caret position 0 with no selected text.
                if ( this.m_textEntryBox.SelectionStart == 0 && this.m_textEntryBox.SelectionLength == 0 )
                {
                    e.SuppressKeyPress = true;
                    this.MoveEditCell( Direction.Left );
                }
            }
            else if ( e.KeyData == Keys.Right )
            {
                // Right leaves the cell only when the caret sits after the last character with no
                // selected text.
                if ( this.m_textEntryBox.SelectionStart == this.m_textEntryBox.Text.Length && this.m_textEntryBox.SelectionLength == 0 )
                {
                    e.SuppressKeyPress = true;
                    this.MoveEditCell( Direction.Right );
                }
            }
            else if ( e.KeyData == Keys.Escape )
            {
                this.CancelEdit();
            }
            else if ( e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back )
            {
                // do nothing
            }
            else
            {
                string validCharacters = "-0123456789";
                // Keys outside this set never reach the box, so letters cannot be typed.
                if ( validCharacters.Contains( ( (char)e.KeyValue ).ToString() ) || ( e.KeyValue == (int)Keys.OemPeriod ) || ( e.KeyValue == (int)Keys.Oemcomma ) || ( e.KeyValue == (int)Keys.OemMinus ) || ( e.KeyValue >= (int)Keys.NumPad0 && e.KeyValue <= (int)Keys.NumPad9 ) )
                {
                    string replacementChar = ( (char)e.KeyValue ).ToString();
                    if ( e.KeyValue == (int)Keys.OemPeriod )
                    {
                        replacementChar = ".";
                    }
                    else if ( e.KeyValue == (int)Keys.Oemcomma )
                    {
                        replacementChar = ",";
                    }
                    else if ( e.KeyValue == (int)Keys.OemMinus )
                    {
                        replacementChar = "-";
                    }
                    // Builds the text the box would hold if the key went through: the text before
                    // the selection, the new character, then the text after it. For example,
                    // "12.5" with the "2" selected and "7" typed gives "17.5", which parses and is
                    // kept; "." typed into "1.5" gives "1..5", which fails and is suppressed.
                    string textValue = this.m_textEntryBox.Text.Substring( 0, this.m_textEntryBox.SelectionStart ) + replacementChar + this.m_textEntryBox.Text.Substring( this.m_textEntryBox.SelectionStart + this.m_textEntryBox.SelectionLength );
                    if ( textValue == "-" )
                    {
                        // A lone minus sign is allowed so that a negative number can be started
                        // even though "-" does not parse.
                        e.SuppressKeyPress = false;
                    }
                    else
                    {
                        double value;
                        // Parsing uses the current culture, so whether a comma is accepted depends
                        // on that culture's separators.
                        if ( !Double.TryParse( textValue, out value ) )
                        {
                            e.SuppressKeyPress = true;
                        }
                    }
                }
                else
                {
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// Writes the editor's number to the anchor. When the cell has a value, the write happens
        /// only if the editor is visible, its text differs from the value's ToString and it parses:
        /// value 5 with text "5" writes nothing, while text "5.0" writes 5 again. An empty cell
        /// takes any non-empty number. Text that does not parse, including an empty box, writes
        /// nothing, so clearing the box never clears the cell.
        /// </summary>
        private void AcceptEdit()
        {
            if ( this.m_gridControl.Investigator == null || this.m_anchorCell == null )
            {
                return;
            }
            string cellValue = "";
            // The current value is read from the investigator, not from the cached MatrixCell
            // value.
            object v = this.m_gridControl.Investigator.CellValue( this.m_anchorCell.ColumnOrdinal, this.m_anchorCell.RowOrdinal );
            string textValue = this.m_textEntryBox.Text;
            double newValue;
            if ( v != null )
            {
                cellValue = v.ToString();
                if ( this.m_textEntryBox.Visible && cellValue != this.m_textEntryBox.Text && Double.TryParse( textValue, out newValue ) )
                {
                    this.UpdateCell( this.m_anchorCell, newValue );
                }
            }
            else if ( textValue != null && textValue.Length > 0 && Double.TryParse( textValue, out newValue ) )
            {
                this.UpdateCell( this.m_anchorCell, newValue );
            }
        }

        /// <summary>
        /// Writes one value to a cell. A leaf is written directly at its column and row. For a
        /// non-leaf, the cell's address entries are read: more than one entry shows an error and
        /// writes nothing; exactly one sets up a weighted allocation for the write; none writes
        /// nothing. The cell is flagged as modified in every case except the error.
        /// </summary>
        private void UpdateCell( MatrixCell cell, double value )
        {
            if ( cell.IsLeaf )
            {
                // The value argument is written for the anchor cell as for any other cell.
                if ( cell.Equals( this.m_anchorCell ) )
                {
                    this.m_gridControl.Investigator.UpdateCell( cell.ColumnOrdinal, cell.RowOrdinal, value );
                }
                else
                {
                    this.m_gridControl.Investigator.UpdateCell( cell.ColumnOrdinal, cell.RowOrdinal, value );
                }
            }
            else
            {
                // Keys[0] is used as a hierarchy expression and Values[0] as a member set in the
                // weight formulas below.
                SortedList<string, string> dimSelections = cell.GetAddress( true );
                if ( dimSelections.Count > 1 )
                {
                    MessageBox.Show( NLS.GetString( 100 ), NLS.GetString( 53 ), MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return;
                }
                else if ( dimSelections.Count == 1 )
                {
                    // The current total counts as 0 when the value is null or does not parse.
                    double currentValue = 0;
                    if ( cell.Value != null && !Double.TryParse( cell.Value.ToString(), out currentValue ) )
                    {
                        currentValue = 0;
                    }
                    if ( cell.Value == null || currentValue == 0 )
                    {
                        // With no usable total, each leaf descendant of the member gets weight 1
                        // divided by the number of leaves, for example 0.25 with four leaves. The
                        // parent's data member gets weight 0.
                        this.m_gridControl.Investigator.Allocation = Investigator.AllocationType.WeightedAllocation;
                        this.m_gridControl.Investigator.WeightExpression = "IIf(" + dimSelections.Keys[ 0 ] + ".CurrentMember.UniqueName = " + dimSelections.Keys[ 0 ] + ".CurrentMember.Parent.DataMember.UniqueName, 0, 1 / Descendants(" + dimSelections.Values[ 0 ] + ",, LEAVES).Count)";
                    }
                    else
                    { 
                        this.m_gridControl.Investigator.Allocation = Investigator.AllocationType.WeightedAllocation;
                        // With a total, each member's weight is its current value over that total,
                        // so a member holding 50 of 200 gets 0.25 and the existing proportions
                        // carry over. The "R" format with the invariant culture gives a round-trip
                        // number with a period as decimal separator.
                        this.m_gridControl.Investigator.WeightExpression = dimSelections.Keys[ 0 ] + ".CurrentMember / " + currentValue.ToString( "R", System.Globalization.CultureInfo.InvariantCulture );
                    }
                    // The allocated value is the value argument.
                    this.m_gridControl.Investigator.UpdateCell( cell.ColumnOrdinal, cell.RowOrdinal, value );
                    // Weight and allocation type are reset right after this write, so later writes
                    // are not allocated with this cell's formula.
                    this.m_gridControl.Investigator.WeightExpression = null;
                    this.m_gridControl.Investigator.Allocation = Investigator.AllocationType.None;
                }
            }
            // RePopulate(true) clears this flag again once the data has been committed.
            cell.ValueModified = true;
        }

        /// <summary>
        /// Moves the anchor one cell in a direction, clamped to the grid edges, so Right on the
        /// last column stays put. It commits any open edit first, scrolls the parent panel if the
        /// target lies outside the view, and selects the target as a one-cell selection. If the
        /// editor was open it follows to the target, unless the target is protected.
        /// </summary>
        private void MoveEditCell( Direction direction )
        {
            if ( this.m_anchorCell == null )
            {
                return;
            }
            if ( this.m_textEntryBox.Visible )
            {
                this.AcceptEdit();
            }
            int currentCol = this.m_anchorCell.ColumnOrdinal;
            int currentRow = this.m_anchorCell.RowOrdinal;
            switch ( direction )
            {
                case Direction.Right:
                    currentCol++;
                    if ( currentCol > this.m_gridControl.ColumnCount - 1 )
                    {
                        currentCol = this.m_gridControl.ColumnCount - 1;
                    }
                    break;
                case Direction.Left:
                    currentCol--;
                    if ( currentCol < 0 )
                    {
                        currentCol = 0;
                    }
                    break;
                case Direction.Up:
                    currentRow--;
                    if ( currentRow < 0 )
                    {
                        currentRow = 0;
                    }
                    break;
                case Direction.Down:
                    currentRow++;
                    if ( currentRow > this.m_gridControl.RowCount - 1 )
                    {
                        currentRow = this.m_gridControl.RowCount - 1;
                    }
                    break;
            }
            // Check if Cell is off screen...if it is, scroll the window so the cell is displayed.
            var drawRect = this.GetCell( currentCol, currentRow ).DrawRect;
            // DrawRect is in this control's coordinates and Location.X turns negative as the panel
            // scrolls, so their sum is the cell's position in the parent. Only one of the four
            // scroll cases in this else-if chain runs per move.
            if ( drawRect.Right + this.Location.X > this.Parent.ClientRectangle.Right )
            {
                int oldValue = ( (Panel)( this.Parent ) ).HorizontalScroll.Value;
                // Scrolls by one cell width less a pixel, capped at this control's width.
                int newValue = ( (Panel)( this.Parent ) ).HorizontalScroll.Value + this.m_cellMatrix[ currentCol, currentRow ].DrawRect.Width - 1;
                if ( newValue > this.Width )
                {
                    newValue = this.Width;
                }
                ( (Panel)( this.Parent ) ).HorizontalScroll.Value = newValue;
                ( (Panel)( this.Parent ) ).HorizontalScroll.Value = newValue;
                // The grid is told about the scroll so it can keep its other parts aligned with
                // the data area.
                this.m_gridControl.MatrixPanelScroll( this, new ScrollEventArgs( ScrollEventType.ThumbPosition, oldValue, newValue, ScrollOrientation.HorizontalScroll ) );
            }
            else
            {
                var rect = this.GetCell( currentCol, currentRow ).DrawRect;
                // The cell's left edge lies before the scrolled-off width, so it is hidden on the
                // left.
                if ( rect.Left < -this.Location.X )
                {
                    int oldValue = ( (Panel)( this.Parent ) ).HorizontalScroll.Value;
                    // The step is the cell width plus one pixel, floored at 0.
                    int newValue = ( (Panel)( this.Parent ) ).HorizontalScroll.Value - this.m_cellMatrix[ currentCol, currentRow ].DrawRect.Width - 1;
                    if ( newValue < 0 )
                    {
                        newValue = 0;
                    }
                    ( (Panel)( this.Parent ) ).HorizontalScroll.Value = newValue;
                    ( (Panel)( this.Parent ) ).HorizontalScroll.Value = newValue;
                    this.m_gridControl.MatrixPanelScroll( this, new ScrollEventArgs( ScrollEventType.ThumbPosition, oldValue, newValue, ScrollOrientation.HorizontalScroll ) );
                }
                else
                {
                    var rect1 = this.GetCell( currentCol, currentRow ).DrawRect;
                    // Vertical cases mirror the horizontal ones, using the cell height and this
                    // control's height.
                    if ( rect1.Bottom + this.Location.Y > this.Parent.ClientRectangle.Bottom )
                    {
                        int oldValue = ( (Panel)( this.Parent ) ).VerticalScroll.Value;
                        int newValue = ( (Panel)( this.Parent ) ).VerticalScroll.Value + this.m_cellMatrix[ currentCol, currentRow ].DrawRect.Height - 1;
                        if ( newValue > this.Height )
                        {
                            newValue = this.Height;
                        }
                        ( (Panel)( this.Parent ) ).VerticalScroll.Value = newValue;
                        ( (Panel)( this.Parent ) ).VerticalScroll.Value = newValue;
                        this.m_gridControl.MatrixPanelScroll( this, new ScrollEventArgs( ScrollEventType.ThumbPosition, oldValue, newValue, ScrollOrientation.VerticalScroll ) );
                    }
                    else
                    {
                        var rect2 = this.GetCell( currentCol, currentRow ).DrawRect;
                        // A top edge exactly on the view's top counts as hidden here (<=), unlike
                        // the strict test on the left.
                        if ( rect2.Top <= -this.Location.Y )
                        {
                            int oldValue = ( (Panel)( this.Parent ) ).VerticalScroll.Value;
                            int newValue = ( (Panel)( this.Parent ) ).VerticalScroll.Value - this.m_cellMatrix[ currentCol, currentRow ].DrawRect.Height - 1;
                            if ( newValue < 0 )
                            {
                                newValue = 0;
                            }
                            ( (Panel)( this.Parent ) ).VerticalScroll.Value = newValue;
                            ( (Panel)( this.Parent ) ).VerticalScroll.Value = newValue;
                            this.m_gridControl.MatrixPanelScroll( this, new ScrollEventArgs( ScrollEventType.ThumbPosition, oldValue, newValue, ScrollOrientation.VerticalScroll ) );
                        }
                    }
                }
            }
            MatrixCell cellChanged = this.m_cellMatrix[ currentCol, currentRow ];
            // A zero-size rectangle one pixel inside the target makes SelectCells pick exactly
            // that cell, since hit tests include left and top edges.
            this.m_selectionRect.X = cellChanged.DrawRect.X + 1;
            this.m_selectionRect.Y = cellChanged.DrawRect.Y + 1;
            this.m_selectionRect.Width = 0;
            this.m_selectionRect.Height = 0;
            // Clear current selections unless user is holding down ctrl key
            if ( !this.m_multiSelect )
            {
                this.m_gridControl.ClearSelections();
            }
            this.SelectCells();
            // The editor follows only if it was already open; otherwise a move changes just the
            // selection.
            if ( this.m_textEntryBox.Visible )
            {
                string mdxAddress = GetMdxAddress( cellChanged.ColumnOrdinal, cellChanged.RowOrdinal );
                if ( cellChanged.IsProtected )
                {
                    if ( this.m_textEntryBox.Visible )
                    {
                        this.m_textEntryBox.Hide();
                    }
                    // Protected cells close the editor but still report the new selection, with
                    // false as the last argument.
                    this.m_gridControl.InvokeSelectionChanged( this, new OlapGridControl.SelectionChangedEventArgs( this.GetSpreadsheetAddress( cellChanged.ColumnOrdinal, cellChanged.RowOrdinal ), mdxAddress, false ) );
                }
                else
                {
                    this.m_gridControl.InvokeSelectionChanged( this, new OlapGridControl.SelectionChangedEventArgs( this.GetSpreadsheetAddress( cellChanged.ColumnOrdinal, cellChanged.RowOrdinal ), mdxAddress, false ) );

                    // If valid cell, move text box over cell so we can edit cell value.
                    this.m_textEntryBox.Location = new Point( cellChanged.DrawRect.X + 2, cellChanged.DrawRect.Y + 2 );
                    this.m_textEntryBox.Size = new Size( cellChanged.DrawRect.Width - 4, cellChanged.DrawRect.Height - 4 );
                    // Casting BackgroundBrushSelected to SolidBrush requires that brush to be a
                    // SolidBrush; the editor takes its colour to blend in with the selected cell.
                    this.m_textEntryBox.BackColor = ( (SolidBrush)cellChanged.BackgroundBrushSelected ).Color;
                    object cellValue = this.m_gridControl.Investigator.CellValue( cellChanged.ColumnOrdinal, cellChanged.RowOrdinal );
                    if ( cellValue != null )
                    {
                        this.m_textEntryBox.Text = cellValue.ToString();
                    }
                    else
                    {
                        this.m_textEntryBox.Text = "";
                    }
                    // Selecting all the text makes the next keystroke replace the cell's value.
                    this.m_textEntryBox.SelectAll();
                    if ( !this.m_textEntryBox.Visible )
                    {
                        this.m_textEntryBox.Show();
                    }
                    if ( !this.m_textEntryBox.Focused )
                    {
                        this.m_textEntryBox.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Puts the anchor's cached value back in the editor and keeps it open and focused; nothing
        /// is written to the cell.
        /// </summary>
        private void EscapeEdit()
        {
            if ( this.m_anchorCell == null )
            {
                return;
            }
            this.m_textEntryBox.Text = this.m_anchorCell.Value != null ? this.m_anchorCell.Value.ToString() : "";
            this.m_textEntryBox.SelectAll();
            this.m_textEntryBox.Focus();
        }

        /// <summary>
        /// Closes the editor without restoring its text.
        /// </summary>
        private void CancelEdit()
        {
            this.m_textEntryBox.Hide();
        }

        /// <summary>
        /// Pasting from the menu needs both modeling active and data entry allowed, plus a
        /// selection and text on the clipboard; without an investigator it is false.
        /// </summary>
        internal bool CanPaste
        {
            get
            {
                if ( this.m_gridControl.Investigator == null )
                {
                    return false;
                }
                if ( this.m_gridControl.Investigator.FormAttributes.ModelingActive && this.m_gridControl.Investigator.FormAttributes.AllowDataEntry && this.m_selections.Count > 0 && Clipboard.ContainsText( TextDataFormat.Text ) )
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Cutting and copying are offered whenever any selection exists, whatever the cells
        /// contain.
        /// </summary>
        internal bool CanCut
        {
            get
            {
                if ( this.m_selections.Count > 0 )
                {
                    return true;
                }
                return false;
            }
        }

        internal bool CanCopy
        {
            get
            {
                if ( this.m_selections.Count > 0 )
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Puts the first selection on the clipboard as text. When the text is null or only
        /// whitespace, such as "\t\r\n" from two empty cells, the clipboard is cleared instead of
        /// keeping older content.
        /// </summary>
        internal void Copy()
        {
            string sCopy = CopySelectedArea();
            if ( sCopy != null && ( sCopy.Trim() ) != "" )
            {
                Clipboard.SetText( sCopy, TextDataFormat.Text );
            }
            else
            {
                Clipboard.Clear();
            }
        }

        /// <summary>
        /// Serialises the first selection row by row, with a tab between columns and CRLF after
        /// every row, the last one included. A 2 by 2 block gives "1\t2\r\n3\t4\r\n", which
        /// PasteTextToMatrix reads back as two rows of two. Null values give empty fields. Returns
        /// null when there is no selection.
        /// </summary>
        private string CopySelectedArea()
        {
            if ( this.m_selections.Count > 0 )
            {
                string sCopy = "";
                MatrixSelection selection = (MatrixSelection)this.m_selections[ 0 ];
                for ( int row = selection.LowestRow; row <= selection.HighestRow; row++ )
                {
                    for ( int col = selection.LowestColumn; col <= selection.HighestColumn; col++ )
                    {
                        // While the editor is open, the anchor contributes the typed text, so
                        // uncommitted input is copied as shown.
                        if ( this.m_cellMatrix[ col, row ].Equals( this.m_anchorCell ) && this.m_textEntryBox.Visible )
                        {
                            sCopy += this.m_textEntryBox.Text;
                        }
                        else if ( this.m_cellMatrix[ col, row ].Value != null )
                        {
                            sCopy += this.m_cellMatrix[ col, row ].Value.ToString();
                        }
                        if ( col < selection.HighestColumn )
                        {
                            sCopy += "\t";
                        }
                        else
                        {
                            sCopy += "\r\n";
                        }
                    }
                }
                return sCopy;
            }
            return null;
        }

        #region Shortcut Menu Event Handlers

        /// <summary>
        /// Shows the tooltip of the cell under the last pointer position. It does nothing without a
        /// cube, a valid cell set and a filled matrix.
        /// </summary>
        protected override void OnMouseHover( EventArgs e )
        {
            base.OnMouseHover( e );
            if ( this.m_gridControl.Investigator == null || this.m_gridControl.Investigator.Cube == null || this.m_gridControl.Investigator.Cube == "" || !this.m_gridControl.Investigator.ValidCellSet || this.m_cellMatrix == null || this.m_cellMatrix.Length <= 0 )
            {
                return;
            }
            MatrixCell cell = this.GetCellAtPoint( this.m_mouseLocation );
            if ( cell != null && cell.Tooltip != null )
            {
                string toolTip = cell.Tooltip;
                // The tooltip is set and shown only when its text changes, so repeated hovers over
                // one cell do not redisplay it; an empty tooltip hides any shown one, and a null
                // tooltip leaves it as it is.
                if ( toolTip != "" && this.m_tooltip.GetToolTip( this ) != toolTip )
                {
                    this.m_tooltip.SetToolTip( this, toolTip );
                    this.m_tooltip.Show( toolTip, this );
                }
                else if ( toolTip == "" )
                {
                    this.m_tooltip.RemoveAll();
                    this.m_tooltip.Hide( this );
                }
            }
        }

        /// <summary>
        /// Builds a new context menu on every right click when the investigator supports cell
        /// calculations. The calculation items are enabled from the clicked cell's MDX address,
        /// looked up in the local calculations and, only when script updates are allowed, in the
        /// server ones. OnMouseDown has already reselected at the clicked cell unless it lay inside
        /// a selection, so the anchor-based handlers act on what was clicked or on the selection
        /// containing it.
        /// </summary>
        protected override void OnMouseClick( MouseEventArgs e )
        {
            base.OnMouseClick( e );
            if ( e.Button == MouseButtons.Right && this.m_gridControl.Investigator.SupportsCellCalculations )
            {
                MatrixCell cell = this.GetCellAtPoint( e.Location );
                if ( cell != null )
                {
                    string mdxAddr = this.GetMdxAddress( cell.ColumnOrdinal, cell.RowOrdinal );
                    bool cellHasLocalCalculation = this.m_gridControl.Investigator.CalculatedCells.Contains( mdxAddr );
                    bool cellHasServerCalculation = false;
                    if ( this.m_gridControl.Investigator.FormAttributes.AllowScriptUpdate )
                    {
                        cellHasServerCalculation = this.m_gridControl.Investigator.ServerCalculatedCells.Contains( mdxAddr );
                    }
                    int newIndex;
                    ContextMenuStrip contextMenu = new ContextMenuStrip();

                    // Captions come from NLS.GetString with a shortcut suffix added; icons are
                    // fetched by key from the menu image list.
                    newIndex = contextMenu.Items.Add( new ToolStripMenuItem( NLS.GetString( 12 ) + " (Ctrl+C)", this.m_menuImageList.Images[ "Copy16" ], new System.EventHandler( this.OnCopy ) ) );
                    if ( this.m_selections == null || this.m_selections.Count == 0 )
                    {
                        contextMenu.Items[ newIndex ].Enabled = false;
                    }

                    // Paste appears only when modeling is both enabled and active.
                    if ( this.m_gridControl.Investigator.FormAttributes.EnableModeling && this.m_gridControl.Investigator.FormAttributes.ModelingActive )
                    {
                        newIndex = contextMenu.Items.Add( new ToolStripMenuItem( NLS.GetString( 9 ) + " (Ctrl+V)", this.m_menuImageList.Images[ "Paste16" ], new System.EventHandler( this.OnPaste ) ) );
                        if ( !Clipboard.ContainsText( TextDataFormat.Text ) && !this.m_anchorCell.IsProtected )
                        {
                            contextMenu.Items[ newIndex ].Enabled = false;
                        }
                    }

                    contextMenu.Items.Add( new ToolStripSeparator() );

                    // Setting a calculation is disabled once the cell has one, locally or on the
                    // server.
                    newIndex = contextMenu.Items.Add( new ToolStripMenuItem( CYNEZA.Olap.Tools.NLS.GetString( 101 ), null, new System.EventHandler( this.OnSetCalculation ) ) );
                    if ( cellHasLocalCalculation || cellHasServerCalculation )
                    {
                        contextMenu.Items[ newIndex ].Enabled = false;
                    }

                    // Clearing is enabled exactly when a local or server calculation exists.
                    newIndex = contextMenu.Items.Add( new ToolStripMenuItem( CYNEZA.Olap.Tools.NLS.GetString( 102 ), null, new System.EventHandler( this.OnClearCalculation ) ) );
                    if ( cellHasLocalCalculation || cellHasServerCalculation )
                    {
                        contextMenu.Items[ newIndex ].Enabled = true;
                    }
                    else
                    {
                        contextMenu.Items[ newIndex ].Enabled = false;
                    }

                    newIndex = contextMenu.Items.Add( new ToolStripMenuItem( CYNEZA.Olap.Tools.NLS.GetString( 103 ), null, new System.EventHandler( this.OnCellInfo ) ) );
                    // The cell information item exists on every menu but is hidden unless
                    // diagnostic options are on.
                    if ( !InvestigatorOptions.GetInstance().ShowDiagnosticOptions )
                    {
                        contextMenu.Items[ newIndex ].Visible = false;
                    }

                    if ( this.m_gridControl.Investigator.FormAttributes.EnableModeling && this.m_gridControl.Investigator.FormAttributes.ModelingActive )
                    {
                        newIndex = contextMenu.Items.Add( new ToolStripMenuItem( CYNEZA.Olap.Tools.NLS.GetString( 588 ), null, new System.EventHandler( this.OnSpread ) ) );
                        if ( this.m_selections.Count > 0 && !this.m_anchorCell.IsProtected )
                        {
                            contextMenu.Items[ newIndex ].Enabled = true;
                        }
                    }
                    if ( this.m_gridControl.Investigator.FormAttributes.AllowScriptUpdate )
                    {
                        contextMenu.Items.Add( new ToolStripSeparator() );

                        // Saving to the server is enabled only for a local calculation that has no
                        // server copy yet.
                        newIndex = contextMenu.Items.Add( new ToolStripMenuItem( CYNEZA.Olap.Tools.NLS.GetString( 104 ), null, new System.EventHandler( this.OnSaveCalculationToServer ) ) );
                        if ( cellHasLocalCalculation && !cellHasServerCalculation )
                        {
                            contextMenu.Items[ newIndex ].Enabled = true;
                        }
                        else
                        {
                            contextMenu.Items[ newIndex ].Enabled = false;
                        }
                    }

                    // core of new plugin mechanism
                    foreach ( IInvestigatorPlugin plugin in Investigator.Plugins )
                    {
                        // Each plugin with cell menu items gets its own separator. Enabled and
                        // Visible are read from the plugin once, when the menu is built, not when
                        // it opens.
                        if ( plugin.CellContextMenuItems.Count > 0 )
                        {
                            contextMenu.Items.Add( new ToolStripSeparator() );
                            foreach ( CYNEZA.Olap.Plugin.Api.MenuItem menuItem in plugin.CellContextMenuItems )
                            {
                                newIndex = contextMenu.Items.Add( new ToolStripMenuItem( menuItem.Caption, menuItem.Image, menuItem.OnMenuItemClicked ) );
                                contextMenu.Items[ newIndex ].Enabled = menuItem.GetEnabled();
                                contextMenu.Items[ newIndex ].Visible = menuItem.GetVisible();
                            }
                        }
                    }

                    // The menu opens at the click point in this control's coordinates.
                    contextMenu.Show( this, e.Location );
                }
            }
        }

        private void OnCopy( object sender, EventArgs args )
        {
            this.Copy();
        }

        private void OnPaste( object sender, EventArgs args )
        {
            this.Paste();
        }

        private void OnSpread( object sender, EventArgs args )
        {
            this.ShowSpreadingDialog();
        }

        /// <summary>
        /// Creates the spreading dialog once for this grid control and reuses it. Its owner is
        /// reset to the grid's parent form on every call, and it is shown modelessly.
        /// </summary>
        public void ShowSpreadingDialog()
        {
            if ( this.m_spreadingDialog == null )
            {
                this.m_spreadingDialog = new CYNEZA.Olap.Modelling.Spreading.SpreadingDialog( this.GridControl );
            }
            this.m_spreadingDialog.Owner = this.GridControl.ParentForm;
            this.m_spreadingDialog.BringToFront();
            this.m_spreadingDialog.Show();
        }

        /// <summary>
        /// Adds a new cell calculation for every cell of every selection that has none yet. Each is
        /// keyed by the cell's MDX address and captioned with its spreadsheet address, and existing
        /// entries are left alone. Afterwards the anchor is reported as selected with the last
        /// argument true, the same value OnMouseUp passes for an anchor that has a calculation. An
        /// anchor must exist.
        /// </summary>
        internal void OnSetCalculation( object sender, EventArgs args )
        {
            if ( this.m_selections.Count == 0 )
            {
                return;
            }
            for ( int i = 0; i < this.m_selections.Count; i++ )
            {
                MatrixSelection selection = (MatrixSelection)this.m_selections[ i ];
                for ( int j = 0; j < selection.Selections.Count; j++ )
                {
                    string mdxAddr = this.GetMdxAddress( ( (MatrixCell)selection.Selections[ j ] ).ColumnOrdinal, ( (MatrixCell)selection.Selections[ j ] ).RowOrdinal );
                    if ( !this.m_gridControl.Investigator.CalculatedCells.Contains( mdxAddr ) )
                    {
                        CYNEZA.Olap.InvestigatorInternals.CellCalculation newCC = new CYNEZA.Olap.InvestigatorInternals.CellCalculation( mdxAddr );
					    string caption = this.GetSpreadsheetAddress(((MatrixCell)selection.Selections[j]).ColumnOrdinal, ((MatrixCell)selection.Selections[j]).RowOrdinal);
					    newCC.Caption = caption;
					    this.m_gridControl.Investigator.CalculatedCells.Add(mdxAddr, newCC);
                    }
                }
            }
            string mdxSelectionAddress = this.GetMdxAddress(this.m_anchorCell.ColumnOrdinal, this.m_anchorCell.RowOrdinal);
			string spreadsheetAddress = this.GetSpreadsheetAddress(this.m_anchorCell.ColumnOrdinal, this.m_anchorCell.RowOrdinal);
			this.m_gridControl.InvokeSelectionChanged(this, new OlapGridControl.SelectionChangedEventArgs(spreadsheetAddress, mdxSelectionAddress, true));
        }

        /// <summary>
        /// Copies the anchor's local calculation into the server collection as a new object with
        /// the same unique name and formula, marked not disabled. It finds the local entry by key
        /// index, so a local calculation must exist, which is when the menu enables this item.
        /// </summary>
        private void OnSaveCalculationToServer( object sender, EventArgs args )
        {
            string mdxSelectionAddress = this.GetMdxAddress( this.m_anchorCell.ColumnOrdinal, this.m_anchorCell.RowOrdinal );
            CYNEZA.Olap.InvestigatorInternals.CellCalculation localCalc = this.m_gridControl.Investigator.CalculatedCells.GetByIndex( this.m_gridControl.Investigator.CalculatedCells.Keys.IndexOf( mdxSelectionAddress ) );
            CYNEZA.Olap.InvestigatorInternals.CellCalculation serverCalc = new CYNEZA.Olap.InvestigatorInternals.CellCalculation( localCalc.UniqueName );
            serverCalc.Disabled = false;
            serverCalc.Formula = localCalc.Formula;
            this.m_gridControl.Investigator.ServerCalculatedCells.Add( mdxSelectionAddress, serverCalc );
        }

        /// <summary>
        /// Shows a diagnostic box with one line per hierarchy. Each line gives the axis, the member
        /// in force for the anchor, its child count and any flags. Lines are sorted by a key of one
        /// axis digit followed by the hierarchy name: 0 for column, 1 for row, 2 for slicer, 3 for
        /// no axis. So every column hierarchy is listed before any row one.
        /// </summary>
        internal void OnCellInfo(object sender, EventArgs args)
        {
            SortedList labels = new SortedList();
            string measureGroup = "";
            // For the Analysis Services source type with a measure group set, the values in column
            // index 5 of rows whose column index 3 equals that measure group are joined with
            // colons.
            if ( this.m_gridControl.Investigator.MeasureGroup != null && this.m_gridControl.Investigator.MeasureGroup.Length > 0 && this.m_gridControl.Investigator.DataSource.SourceType == CYNEZA.DocModel.DataSourceType.MicrosoftAnalysisServices )
            {
                System.Data.DataTable measureGroupDimension = ((AdomdDataSource)this.m_gridControl.Investigator.DataSource).GetMeasureGroupDimensions( this.m_gridControl.Investigator.Cube );
                for ( int i = 0; i < measureGroupDimension.Rows.Count; i++ )
                {
                    if ( measureGroupDimension.Rows[ i ].ItemArray[ 3 ].ToString() == this.m_gridControl.Investigator.MeasureGroup )
                    {
                        if ( measureGroup.Length > 0 ) { measureGroup += ":"; }
                        measureGroup += measureGroupDimension.Rows[ i ].ItemArray[ 5 ].ToString();
                    }
                }
            }
            for(int n = 0; n < this.m_gridControl.Investigator.DimensionCount; n++ )
			{
				string labelName = "";
                // Selection Tree object to retrieve UniqueName from
                var selectionTree = this.m_gridControl.Investigator.GetDimension( n );
                
                // A hierarchy is listed when there is no measure group list or when its dimension
                // name occurs as a substring of that colon-joined list.
                if ( measureGroup.Length == 0 || measureGroup.IndexOf( selectionTree.DimensionUniqueName ) >= 0 )
                {
                    // Format NOT ON AXIS and FILTER AXIS rows
                    if ( selectionTree.Axis == null || selectionTree.Axis.Axis == AxisOrientation.Slicer )
                    {
                        if ( selectionTree.Axis == null )
                        {
                            labelName += "NOT ON AXIS:";
                        }
                        else
                        {
                            labelName += "FILTER AXIS:";
                        }
                        string tupleMember = null;
                        int childCount = 0;
                        if ( selectionTree.Axis != null )
                        {
                            SelectionList slicerLabel = this.m_gridControl.Investigator.SlicerAxis.SelectedTuple.GetList( this.m_gridControl.Investigator.SlicerAxis.IndexOfDimension( selectionTree ) );

                            // Several slicer members show a localised label, and their number
                            // stands in as the child count; one member shows its name and real
                            // child count; an empty list falls back to the hierarchy's default
                            // member.
                            if ( slicerLabel.Count > 1 )
                            {
                                tupleMember += CYNEZA.Olap.Tools.NLS.GetString( 105 ) + ":";
                                childCount = slicerLabel.Count;
                            }
                            else if ( slicerLabel.Count == 1 )
                            {
                                tupleMember += slicerLabel.GetByIndex( 0 ).UniqueName;
                                childCount = this.m_gridControl.Investigator.OlapDataSource.GetChildCount( this.m_gridControl.Investigator.Cube, tupleMember );
                            }
                            else
                            {
                                tupleMember += selectionTree.DefaultMemberUniqueName;
                                childCount = this.m_gridControl.Investigator.OlapDataSource.GetChildCount( this.m_gridControl.Investigator.Cube, tupleMember );
                            }
                        }
                        else
                        {
                            tupleMember += selectionTree.DefaultMemberUniqueName;
                            childCount = this.m_gridControl.Investigator.OlapDataSource.GetChildCount( this.m_gridControl.Investigator.Cube, tupleMember );
                        }
                        labelName += tupleMember + ":";
                        labelName += "ChildCount=" + childCount.ToString() + ":";
                        // The member is marked as calculated if it is a key of the hierarchy's
                        // local or server calculated nodes.
                        if ( selectionTree.CalculatedNodes.Keys.Contains( tupleMember ) || selectionTree.ServerCalculatedNodes.Keys.Contains( tupleMember ) )
                        {
                            labelName += "Calculated Member:";
                        }
                    }
                    else if ( selectionTree.Axis.Axis == AxisOrientation.Row )
                    {
                        labelName += "ROW AXIS:";
                        int i;
                        // On the row axis the member is the row label at the anchor's row for the
                        // matching hierarchy; the column branch below does the same with the
                        // anchor's column.
                        for ( i = 0; i < this.m_gridControl.RowAxisControl.DimensionCount; i++ )
                        {
                            if ( this.m_gridControl.RowAxisControl.GetSelectionTree( i ).HierarchyUniqueName == selectionTree.HierarchyUniqueName )
                            {
                                labelName += this.m_gridControl.RowAxisControl.AxisLabels[ this.m_anchorCell.RowOrdinal, i ].UniqueName + ":";
                                labelName += "ChildCount=" + this.m_gridControl.RowAxisControl.AxisLabels[ this.m_anchorCell.RowOrdinal, i ].ChildCount.ToString() + ":";
                            }
                        }
                    }
                    else
                    {
                        labelName += "COLUMN AXIS:";
                        int i;
                        for ( i = 0; i < this.m_gridControl.ColumnAxisControl.DimensionCount; i++ )
                        {
                            if ( this.m_gridControl.ColumnAxisControl.GetSelectionTree( i ).HierarchyUniqueName == selectionTree.HierarchyUniqueName )
                            {
                                labelName += this.m_gridControl.ColumnAxisControl.AxisLabels[ this.m_anchorCell.ColumnOrdinal, i ].UniqueName + ":";
                                labelName += "ChildCount=" + this.m_gridControl.ColumnAxisControl.AxisLabels[ this.m_anchorCell.ColumnOrdinal, i ].ChildCount.ToString() + ":";
                            }
                        }
                    }

                    if ( selectionTree.IsAttributeHierarchy )
                    {
                        labelName += "AttributeHierarchy:";
                    }

                    if ( !selectionTree.IncludeInCellProtection )
                    {
                        labelName += "IgnoreForCellProtection:";
                    }

                    // Sort digit for the key; hierarchies on no axis sort last.
                    int sortOrder = 0;
                    if ( selectionTree.Axis == null )
                    {
                        sortOrder = 3;
                    }
                    else if ( selectionTree.Axis.Axis == AxisOrientation.Column )
                    {
                        sortOrder = 0;
                    }
                    else if ( selectionTree.Axis.Axis == AxisOrientation.Row )
                    {
                        sortOrder = 1;
                    }
                    else if ( selectionTree.Axis.Axis == AxisOrientation.Slicer )
                    {
                        sortOrder = 2;
                    }

                    labels.Add( sortOrder.ToString() + selectionTree.HierarchyUniqueName, labelName );
                }
			}

			string message = "";
			for(int n = 0; n < labels.Count; n++)
			{
				message += (string)labels.GetByIndex(n) + "\n";
			}
			
			// Everything appears in a single box whose caption is fixed, not localised.
			MessageBox.Show(message, "Cell Information", System.Windows.Forms.MessageBoxButtons.OK);
		}

		/// <summary>
		/// Removes calculations from the anchor only, not from every selected cell. A local
		/// calculation is removed at once. A server calculation is only marked deleted after the
		/// user answers OK to the warning. The change event is raised either way.
		/// </summary>
		internal void OnClearCalculation(object sender, EventArgs args)
		{
			if(this.m_selections.Count == 0)
			{
				return;
			}
			
			// Get the cell addresses of the cells to remove calculations from.
			string mdxSelectionAddress = this.GetMdxAddress(this.m_anchorCell.ColumnOrdinal, this.m_anchorCell.RowOrdinal);

			// Remove the calculations from the matrix cell being acted on
			if(this.m_gridControl.Investigator.CalculatedCells.Contains(mdxSelectionAddress))
			{
				this.m_gridControl.Investigator.CalculatedCells.Remove(mdxSelectionAddress);
			}
			if(this.m_gridControl.Investigator.ServerCalculatedCells.Contains(mdxSelectionAddress))
			{
				CYNEZA.Olap.InvestigatorInternals.CellCalculation calc = this.m_gridControl.Investigator.ServerCalculatedCells.GetByIndex(this.m_gridControl.Investigator.ServerCalculatedCells.Keys.IndexOf(mdxSelectionAddress));
				if(MessageBox.Show(CYNEZA.Olap.Tools.NLS.GetString(106, calc.Caption), CYNEZA.Olap.Tools.NLS.GetString(107), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK)
				{
					calc.SetDeleted();
				}
			}
			this.m_gridControl.Investigator.InvokeChange(EventArgs.Empty);
		}
		#endregion

		/// <summary>
		/// Hit-tests a point against the visible window only. Column edges come from cells in row
		/// m_lowRow and row edges from cells in column m_lowCol, left and top inclusive, right and
		/// bottom exclusive. Because adjacent cells share a one-pixel border, a point on that line
		/// resolves to the earlier cell through the break. A point outside every visible cell on an
		/// axis falls back to index 0 on that axis. It returns null without a matrix, without a
		/// valid cell set, or when the grid has neither rows nor columns.
		/// </summary>
		private MatrixCell GetCellAtPoint(Point p)
		{
			if(this.m_cellMatrix == null || this.m_gridControl.Investigator.ValidCellSet == false || (this.m_gridControl.RowCount == 0 && this.m_gridControl.ColumnCount == 0))
			{
				return null;
			}
			int selectionHighColIndex = 0;
			int selectionLowRowIndex = 0;
			for(int i = this.m_lowCol; i <= this.m_highCol; i++)
			{
				if(p.X >= this.m_cellMatrix[i, this.m_lowRow].DrawRect.Left)
				{
					if(p.X < this.m_cellMatrix[i, this.m_lowRow].DrawRect.Right)
					{
						selectionHighColIndex = i;
						break;
					}
				}
			}
			for(int j = this.m_lowRow; j <= this.m_highRow; j++)
			{
				if(p.Y >= this.m_cellMatrix[this.m_lowCol, j].DrawRect.Top)
				{
					if(p.Y < this.m_cellMatrix[this.m_lowCol, j].DrawRect.Bottom)
					{
						selectionLowRowIndex = j;
						break;
					}
				}
			}
			return this.m_cellMatrix[selectionHighColIndex, selectionLowRowIndex];
		}

		/// <summary>
		/// Operation to do on mouse down.
		/// </summary>
		/// <param name="e">
		/// </param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A left press, or any press with no selection yet, starts a new drag rectangle at the
			// pointer and selects the cell under it.
			if(e.Button == MouseButtons.Left || this.m_selections.Count == 0)
			{
				this.m_selectionRect.X = e.X;
				this.m_selectionRect.Y = e.Y;
				this.m_selectionRect.Width = 0;
				this.m_selectionRect.Height = 0;
				// Clear current selections unless user is holding down ctrl key
				if(!this.m_multiSelect)
				{
					this.m_gridControl.ClearSelections();
				}
				this.SelectCells();

				// The timer drives auto-scroll for as long as the button stays down; OnMouseUp or
				// a released-button move stops it.
				this.m_timer = new Timer();
				this.m_timer.Tick += new EventHandler(this.m_timer_Tick);
				this.m_timer.Start();
			}
			else
			{
				// Other buttons keep an existing selection that already contains the cell under
				// the pointer; a press elsewhere reselects there.
				MatrixCell anchorCell = this.GetCellAtPoint(e.Location);
				bool anchorCellAlreadySelected = false;
				if(anchorCell != null)
				{
					for(int i = 0; i < this.m_selections.Count; i++)
					{
						MatrixSelection selection = (MatrixSelection)this.m_selections[i];
						for(int j = 0; j < selection.Selections.Count; j++)
						{
							MatrixCell matrixCell = (MatrixCell)selection.Selections[j];
							if(matrixCell.Equals(anchorCell))
							{
								anchorCellAlreadySelected = true;
								break;
							}
						}
					}
					if(!anchorCellAlreadySelected)
					{
						this.m_selectionRect.X = e.X;
						this.m_selectionRect.Y = e.Y;
						this.m_selectionRect.Width = 0;
						this.m_selectionRect.Height = 0;
						// Clear current selections unless user is holding down ctrl key
						if(!this.m_multiSelect)
						{
							this.m_gridControl.ClearSelections();
						}
						this.SelectCells();
					}
				}
			}
		}

        /// <summary>
        /// Auto-scrolls the parent panel while the pointer is near its edges during a drag, once
        /// per timer tick (100 ms by default for a WinForms timer). The step is 1 percent of this
        /// control's width or height, at least 10 pixels, and doubles within 5 pixels of the edge:
        /// a 3000-pixel-wide control scrolls 30 pixels per tick, or 60 right at the edge.
        /// </summary>
        void m_timer_Tick( object sender, EventArgs e )
        {
            int xTrigger;
            int yTrigger;
            Rectangle rect = this.ClientRectangle;
            xTrigger = rect.Width / 100;
            rect = this.ClientRectangle;
            yTrigger = rect.Height / 100;
            if ( xTrigger < 10 )
            {
                xTrigger = 10;
            }
            if ( yTrigger < 10 )
            {
                yTrigger = 10;
            }

            bool autoScrolled = false;
            // Adding Location, which is negative when scrolled, turns the stored pointer position
            // into parent coordinates; the edge zone is 10 pixels.
            if ( this.m_mouseLocation.X + this.Location.X >= this.Parent.ClientRectangle.Right - 10 )
            {
                if ( this.m_mouseLocation.X + this.Location.X >= this.Parent.ClientRectangle.Right - 5 )
                {
                    xTrigger *= 2;
                }
                // Near the end, the scroll value is clamped to Maximum and the timer is stopped,
                // since it cannot go further.
                if ( ( (Panel)( this.Parent ) ).HorizontalScroll.Value < ( (Panel)( this.Parent ) ).HorizontalScroll.Maximum - xTrigger )
                {
                    ( (Panel)( this.Parent ) ).HorizontalScroll.Value += xTrigger;
                }
                else
                {
                    ( (Panel)( this.Parent ) ).HorizontalScroll.Value = ( (Panel)( this.Parent ) ).HorizontalScroll.Maximum;
                    this.KillTimer();
                }
                autoScrolled = true;
            }
            else if ( this.m_mouseLocation.X + this.Location.X <= 10 )
            {
                if ( this.m_mouseLocation.X + this.Location.X <= 5 )
                {
                    xTrigger *= 2;
                }
                // Scrolling back stops at 0, which also stops the timer.
                if ( ( (Panel)( this.Parent ) ).HorizontalScroll.Value >= xTrigger )
                {
                    ( (Panel)( this.Parent ) ).HorizontalScroll.Value -= xTrigger;
                }
                else
                {
                    ( (Panel)( this.Parent ) ).HorizontalScroll.Value = 0;
                    this.KillTimer();
                }
                autoScrolled = true;
            }
            if ( this.m_mouseLocation.Y + this.Location.Y >= this.Parent.ClientRectangle.Bottom - 10 )
            {
                if ( this.m_mouseLocation.Y + this.Location.Y >= this.Parent.ClientRectangle.Bottom - 5 )
                {
                    yTrigger *= 2;
                }
                if ( ( (Panel)( this.Parent ) ).VerticalScroll.Value < ( (Panel)( this.Parent ) ).VerticalScroll.Maximum - yTrigger )
                {
                    ( (Panel)( this.Parent ) ).VerticalScroll.Value += yTrigger;
                }
                else
                {
                    ( (Panel)( this.Parent ) ).VerticalScroll.Value = ( (Panel)( this.Parent ) ).VerticalScroll.Maximum;
                    this.KillTimer();
                }
                autoScrolled = true;
            }
            else if ( this.m_mouseLocation.Y + this.Location.Y <= 10 )
            {
                if ( this.m_mouseLocation.Y + this.Location.Y <= 5 )
                {
                    yTrigger *= 2;
                }
                if ( ( (Panel)( this.Parent ) ).VerticalScroll.Value > yTrigger )
                {
                    ( (Panel)( this.Parent ) ).VerticalScroll.Value -= yTrigger;
                }
                else
                {
                    ( (Panel)( this.Parent ) ).VerticalScroll.Value = 0;
                    this.KillTimer();
                }
                autoScrolled = true;
            }

            if ( autoScrolled )
            {
                // After any scroll the visible window is recomputed, and the axis controls are
                // moved to this control's offset so headers stay lined up with the cells.
                this.SetDisplayPosition();
                this.m_gridControl.ColumnAxisControl.Location = new Point( this.Location.X, 0 );
                this.m_gridControl.RowAxisControl.Location = new Point( 0, this.Location.Y );
            }
        }

        /// <summary>
        /// Stops and unhooks the timer and drops the reference; it does nothing when no timer
        /// exists.
        /// </summary>
        private void KillTimer()
        {
            if ( this.m_timer != null )
            {
                this.m_timer.Stop();
                this.m_timer.Tick -= new EventHandler( this.m_timer_Tick );
                this.m_timer = null;
            }
        }

        /// <summary>
        /// When the left button is released, reports the finished selection to the grid and, for a
        /// single editable cell, opens the editor. One cell reports its spreadsheet and MDX
        /// addresses. Several cells report the spreadsheet addresses joined by ", " inside
        /// parentheses, and the MDX tuples joined inside braces, forming a set such as {(a, b), (a,
        /// c)}.
        /// </summary>
        protected override void OnMouseUp( MouseEventArgs e )
        {
            if ( this.m_timer != null )
            {
                KillTimer();
            }
            base.OnMouseUp( e );
            if ( e.Button == MouseButtons.Left )
            {
                if ( this.m_anchorCell != null )
                {
                    // An anchor always comes with a current selection, since SelectCells sets
                    // both.
                    if ( this.m_currentSelection.Selections.Count == 1 )
                    {
                        string sAddress = this.m_gridControl.ColumnAxisControl.GetSSAddress( this.m_anchorCell.ColumnOrdinal, false ) + this.m_gridControl.RowAxisControl.GetSSAddress( this.m_anchorCell.RowOrdinal, false );
                        string mAddress = this.GetMdxAddress( this.m_anchorCell.ColumnOrdinal, this.m_anchorCell.RowOrdinal );
                        // On a write-enabled investigator the report flags a local or
                        // script-allowed server calculation, and the editor then opens only for an
                        // unprotected cell when modeling is active and data entry is allowed.
                        if ( this.m_gridControl.Investigator.IsWriteEnabled )
                        {
                            if ( this.m_gridControl.Investigator.CalculatedCells.Contains( mAddress ) || ( this.m_gridControl.Investigator.FormAttributes.AllowScriptUpdate && this.m_gridControl.Investigator.ServerCalculatedCells.Contains( mAddress ) ) )
                            {
                                GetSpreadsheetAddress( this.m_anchorCell.ColumnOrdinal, this.m_anchorCell.RowOrdinal );
								this.m_gridControl.InvokeSelectionChanged( this, new OlapGridControl.SelectionChangedEventArgs( sAddress, mAddress, true ) );
							}
							else
							{
								this.m_gridControl.InvokeSelectionChanged( this, new OlapGridControl.SelectionChangedEventArgs( sAddress, mAddress ) );
							}
							if(this.m_anchorCell.IsProtected)
							{
								this.m_textEntryBox.Hide();
							} 
							else if(this.m_gridControl.Investigator.FormAttributes.ModelingActive && this.m_gridControl.Investigator.FormAttributes.AllowDataEntry)
							{
								// If valid cell, move text box over cell so we can edit cell value.
								this.m_textEntryBox.Location = new Point(this.m_anchorCell.DrawRect.Location.X + 2, this.m_anchorCell.DrawRect.Location.Y + 2);
								this.m_textEntryBox.Size = new Size(this.m_anchorCell.DrawRect.Size.Width - 4, this.m_anchorCell.DrawRect.Size.Height - 4);
								// The editor starts from the investigator's current value, or
								// empty for a null value.
								object cellValue = this.m_gridControl.Investigator.CellValue(this.m_anchorCell.ColumnOrdinal, this.m_anchorCell.RowOrdinal);
								if(cellValue != null)
								{
									this.m_textEntryBox.Text = cellValue.ToString();
								}
								else
								{
									this.m_textEntryBox.Text = "";
								}
								this.m_textEntryBox.BackColor = ((SolidBrush)this.m_anchorCell.BackgroundBrushSelected).Color;
								this.m_textEntryBox.Show();
                                this.m_textEntryBox.Margin = new Padding( 10, 4, 15, 4 );
								this.m_textEntryBox.SelectAll();
								this.m_textEntryBox.Focus();
							}
							else
							{
								this.m_textEntryBox.Hide();
							}
						}
						else
						{
							// When writing is not enabled only local calculations set the flag,
							// and the editor is left as it was.
							if(this.m_gridControl.Investigator.CalculatedCells.Contains(mAddress))
							{
								GetSpreadsheetAddress(this.m_anchorCell.ColumnOrdinal, this.m_anchorCell.RowOrdinal);
								this.m_gridControl.InvokeSelectionChanged(this, new OlapGridControl.SelectionChangedEventArgs(sAddress, mAddress, true));
							}
							else
							{
								this.m_gridControl.InvokeSelectionChanged(this, new OlapGridControl.SelectionChangedEventArgs(sAddress, mAddress));
							}
						}
					}
					else
					{
						string sAddress = "";
						string mAddress = "";
						for(int i = 0; i < this.m_currentSelection.Selections.Count; i++)
						{
							MatrixCell selection = (MatrixCell)this.m_currentSelection.Selections[i];
							if(i > 0)
							{
								sAddress += ", ";
								mAddress += ", ";
							}
							sAddress += this.m_gridControl.ColumnAxisControl.GetSSAddress(selection.ColumnOrdinal, false) + this.m_gridControl.RowAxisControl.GetSSAddress(selection.RowOrdinal, false);
							mAddress += this.GetMdxAddress(selection.ColumnOrdinal, selection.RowOrdinal);
						}
						this.m_gridControl.InvokeSelectionChanged(this, new OlapGridControl.SelectionChangedEventArgs("(" + sAddress + ")", "{" + mAddress + "}"));
					}
				}
			}
		}

        /// <summary>
        /// Tracks the pointer and resizes the drag selection. If the button is found released while
        /// the timer still runs, the timer is stopped, covering a release that OnMouseUp never saw.
        /// Without rows or columns nothing else happens.
        /// </summary>
        protected override void OnMouseMove( MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.None &&
                this.m_timer != null )
            {
                KillTimer();
            }
            base.OnMouseMove( e );
            if ( this.m_gridControl.RowCount == 0 || this.m_gridControl.ColumnCount == 0 )
            {
                return;
            }
            this.m_mouseLocation = e.Location;
            if ( e.Button == MouseButtons.Left )
            {
                if ( this.m_currentSelection != null )
                {
                    // Width and height are measured from the fixed origin and can go negative when
                    // dragging left or up.
                    this.m_selectionRect.Width = e.X - this.m_selectionRect.X;
                    this.m_selectionRect.Height = e.Y - this.m_selectionRect.Y;
                    Rectangle rect;
                    rect = this.GetInvalidateRect( this.m_currentSelection.LowestColumn, this.m_currentSelection.LowestRow, this.m_currentSelection.HighestColumn, this.m_currentSelection.HighestRow );
                    this.m_currentSelection.SelectCells( CellBase.CellSelectionState.NotSelected );
                    // The old selection is unselected, removed and forgotten, and its area
                    // repainted, before SelectCells rebuilds a fresh one from the rectangle;
                    // shrinking a drag therefore unselects the cells left behind.
                    this.m_selections.Remove( this.m_currentSelection );
                    this.m_currentSelection = null;
                    this.Invalidate( rect );
                    this.SelectCells();
                }
            }
            else
            {
                // With no button held, the pointer position relative to the cell under it is
                // passed to that cell.
                MatrixCell cell = this.GetCellAtPoint( e.Location );
                if ( cell != null )
                {
                    cell.OnMouseMove( e.X - cell.DrawRect.X, e.Y - cell.DrawRect.Y );
                }
            }
        }

        /// <summary>
        /// Any size change repaints the whole control.
        /// </summary>
        protected override void OnSizeChanged( EventArgs e )
        {
            base.OnSizeChanged( e );
            this.Invalidate();
        }

        /// <summary>
        /// Builds an MDX tuple for a cell from the member unique names of its column position on
        /// Axes[0], then its row position on Axes[1], joined with ", " and wrapped in parentheses,
        /// for example "([M].[X], [R].[Y])". Only the two investigator types checked here add
        /// members; any other type gives "()".
        /// </summary>
        internal string GetMdxAddress(int columnOrdinal, int rowOrdinal)
        {
            string mAddress = "";
            if (this.m_gridControl.Investigator.GetType() == typeof(AdomdInvestigator))
            {
                for (int i = 0; i < ((AdomdInvestigator)this.m_gridControl.Investigator).CellSet.Axes[0].Positions[columnOrdinal].Members.Count; i++)
                {
                    if (mAddress.Length > 0)
                    {
                        mAddress += ", ";
                    }
                    mAddress += ((AdomdInvestigator)this.m_gridControl.Investigator).CellSet.Axes[0].Positions[columnOrdinal].Members[i].UniqueName;
                }
                for (int i = 0; i < ((AdomdInvestigator)this.m_gridControl.Investigator).CellSet.Axes[1].Positions[rowOrdinal].Members.Count; i++)
                {
                    if (mAddress.Length > 0)
                    {
                        mAddress += ", ";
                    }
                    mAddress += ((AdomdInvestigator)this.m_gridControl.Investigator).CellSet.Axes[1].Positions[rowOrdinal].Members[i].UniqueName;
                }
            }
            if (this.m_gridControl.Investigator.GetType() == typeof(OdboInvestigator))
            {
                for (int i = 0; i < ((OdboInvestigator)this.m_gridControl.Investigator).CellSet.Axes[0].Positions[columnOrdinal].Members.Count; i++)
                {
                    if (mAddress.Length > 0)
                    {
                        mAddress += ", ";
                    }
                    mAddress += ((OdboInvestigator)this.m_gridControl.Investigator).CellSet.Axes[0].Positions[columnOrdinal].Members[i].UniqueName;
                }
                for (int i = 0; i < ((OdboInvestigator)this.m_gridControl.Investigator).CellSet.Axes[1].Positions[rowOrdinal].Members.Count; i++)
                {
                    if (mAddress.Length > 0)
                    {
                        mAddress += ", ";
                    }
                    mAddress += ((OdboInvestigator)this.m_gridControl.Investigator).CellSet.Axes[1].Positions[rowOrdinal].Members[i].UniqueName;
                }
            }
            return "(" + mAddress + ")";
        }

        /// <summary>
        /// Joins the column part and the row part of the spreadsheet address from the two axis
        /// controls.
        /// </summary>
        internal string GetSpreadsheetAddress(int columnOrdinal, int rowOrdinal)
        {
            return this.m_gridControl.ColumnAxisControl.GetSSAddress(columnOrdinal, false) + this.m_gridControl.RowAxisControl.GetSSAddress(rowOrdinal, false);
        }

        /// <summary>
        /// Drops the anchor and current selection, unselects and repaints the area of every
        /// selection, empties the list and clears the plugin context.
        /// </summary>
        internal void ClearAllSelections()
        {
            this.m_anchorCell = null;
            this.m_currentSelection = null;
            for (int i = 0; i < this.m_selections.Count; i++)
            {
                MatrixSelection ms = (MatrixSelection)this.m_selections[i];
                Rectangle rect;
                rect = this.GetInvalidateRect(ms.LowestColumn, ms.LowestRow, ms.HighestColumn, ms.HighestRow);
                ms.SelectCells(CellBase.CellSelectionState.NotSelected);
                this.Invalidate(rect);
            }
            this.m_selections.Clear();
            Investigator.SetPluginContext( null );
        }

        /// <summary>
        /// Turns m_selectionRect into the current selection. It finds the visible columns holding
        /// the rectangle's left and right edges and the rows holding its top and bottom, then
        /// selects every cell between them. The lowest cell becomes the anchor in the Selected
        /// state and the rest are Inherited. Repaint and SelectionsChanged happen only when the
        /// selection gained cells.
        /// </summary>
        private void SelectCells()
        {
            if (this.m_gridControl.Investigator.ValidCellSet == false || this.m_gridControl.ColumnCount <= 0 || this.m_gridControl.RowCount <= 0)
            {
                return;
            }
            if (this.m_anchorCell != null)
            {
                // The previous anchor drops to the normal selected look and is repainted before a
                // new anchor is picked.
                this.m_anchorCell.SelectionState = CellBase.CellSelectionState.Inherited;
                this.Invalidate(this.m_anchorCell.DrawRect);
            }
            int ccount = 0;
            Rectangle rect = this.m_selectionRect;
            if (this.m_currentSelection != null)
            {
                // Remembering the size before the update lets the test at the end tell whether
                // cells were added.
                ccount = this.m_currentSelection.Selections.Count;
            }
            int lowIndexCol = -1;
            int highIndexCol = -1;
            // Normalises a negative drag: X 120 with width -100 becomes X 20 with width 100.
            if (this.m_selectionRect.Width < 0)
            {
                rect.X = this.m_selectionRect.X + this.m_selectionRect.Width;
                rect.Width = -this.m_selectionRect.Width;
            }
            if (this.m_selectionRect.Height < 0)
            {
                rect.Y = this.m_selectionRect.Y + this.m_selectionRect.Height;
                rect.Height = -this.m_selectionRect.Height;
            }
            // No break here: where adjacent cells share their one-pixel border, an edge on that
            // line matches both, and the later column wins.
            for (int i = this.m_lowCol; i <= this.m_highCol; i++)
            {
                if (rect.Left >= this.m_cellMatrix[i, this.m_lowRow].DrawRect.Left)
                {
                    if (rect.Left < this.m_cellMatrix[i, this.m_lowRow].DrawRect.Right)
                    {
                        lowIndexCol = i;
                    }
                }
                if (rect.Right >= this.m_cellMatrix[i, this.m_lowRow].DrawRect.Left)
                {
                    if (rect.Right < this.m_cellMatrix[i, this.m_lowRow].DrawRect.Right)
                    {
                        highIndexCol = i;
                    }
                }
            }
            int lowIndexRow = -1;
            int highIndexRow = -1;
            for (int j = this.m_lowRow; j <= this.m_highRow; j++)
            {
                if (rect.Top >= this.m_cellMatrix[this.m_lowCol, j].DrawRect.Top)
                {
                    if (rect.Top < this.m_cellMatrix[this.m_lowCol, j].DrawRect.Bottom)
                    {
                        lowIndexRow = j;
                    }
                }
                if (rect.Bottom >= this.m_cellMatrix[this.m_lowCol, j].DrawRect.Top)
                {
                    if (rect.Bottom < this.m_cellMatrix[this.m_lowCol, j].DrawRect.Bottom)
                    {
                        highIndexRow = j;
                    }
                }
            }
            if (this.m_currentSelection == null)
            {
                this.m_currentSelection = new MatrixSelection(lowIndexCol, lowIndexRow, highIndexCol, highIndexRow);
                this.m_selections.Add(this.m_currentSelection);
            }
            else
            {
                this.m_currentSelection.LowestColumn = lowIndexCol;
                this.m_currentSelection.LowestRow = lowIndexRow;
                this.m_currentSelection.HighestColumn = highIndexCol;
                this.m_currentSelection.HighestRow = highIndexRow;
            }
            // An edge outside every visible cell leaves -1: a missing low edge becomes index 0 and
            // a missing high edge becomes the last column or row of the whole grid, not just the
            // window.
            if (this.m_currentSelection.LowestColumn < 0)
            {
                lowIndexCol = this.m_currentSelection.LowestColumn = 0;
            }
            if (this.m_currentSelection.LowestRow < 0)
            {
                lowIndexRow = this.m_currentSelection.LowestRow = 0;
            }
            if (this.m_currentSelection.HighestColumn < 0)
            {
                highIndexCol = this.m_currentSelection.HighestColumn = this.m_gridControl.ColumnCount - 1;
            }
            if (this.m_currentSelection.HighestRow < 0)
            {
                highIndexRow = this.m_currentSelection.HighestRow = this.m_gridControl.RowCount - 1;
            }
            for (int i = lowIndexCol; i <= highIndexCol; i++)
            {
                for (int j = lowIndexRow; j <= highIndexRow; j++)
                {
                    // The first cell visited, at the lowest column and row, becomes the anchor.
                    if (i == lowIndexCol && j == lowIndexRow)
                    {
                        this.m_anchorCell = this.m_cellMatrix[i, j];
                        this.m_currentSelection.Add(this.m_cellMatrix[i, j], CellBase.CellSelectionState.Selected);
                    }
                    else
                    {
                        this.m_currentSelection.Add(this.m_cellMatrix[i, j], CellBase.CellSelectionState.Inherited);
                    }
                }
            }
            if (this.m_currentSelection.Selections.Count > ccount)
            {
                this.Invalidate(this.GetInvalidateRect(lowIndexCol, lowIndexRow, highIndexCol, highIndexRow));
                if (this.SelectionsChanged != null)
                {
                    this.SelectionsChanged(this, new MatrixSelectionEventArgs(CellBase.CellSelectionState.Selected, AxisOrientation.Both));
                }
            }
        }

        /// <summary>
        /// Returns the area from the low cell's top-left to the high cell's bottom-right, grown one
        /// pixel up and left and four pixels wider and taller, so the 3-pixel outline OnPaint draws
        /// is repainted too. Cells from (100, 40) to right 300 and bottom 80 give (99, 39, 204,
        /// 44).
        /// </summary>
        private Rectangle GetInvalidateRect(int lowIndexCol, int lowIndexRow, int highIndexCol, int highIndexRow)
        {
            Rectangle pointSize = this.m_cellMatrix[lowIndexCol, lowIndexRow].DrawRect;
            Point upperLeft = pointSize.Location;
            return new Rectangle(new Point(upperLeft.X - 1, this.m_cellMatrix[lowIndexCol, lowIndexRow].DrawRect.Location.Y - 1), new Size(this.m_cellMatrix[highIndexCol, highIndexRow].DrawRect.Right - this.m_cellMatrix[lowIndexCol, lowIndexRow].DrawRect.Left + 4, this.m_cellMatrix[highIndexCol, highIndexRow].DrawRect.Bottom - this.m_cellMatrix[lowIndexCol, lowIndexRow].DrawRect.Top + 4));
        }

        /// <summary>
        /// Drops the matrix and all selections without repainting or touching the editor; Populate
        /// must run before the control is used again.
        /// </summary>
        internal void Clear()
        {
            this.m_cellMatrix = null;
            this.m_selections.Clear();
            this.m_anchorCell = null;
            this.m_currentSelection = null;
        }

        /// <summary>
        /// Measures the cell and widens its column and row to fit it: column width and row height
        /// only ever grow to fit a cell and never shrink here. The cell's rectangle is
        /// provisional; SetDisplayPosition assigns the final one for visible cells.
        /// </summary>
        private void Fit(MatrixCell mc, Graphics g, int i, int j)
        {
            Size pixels = mc.Measure(g);
            if (pixels.Width > this.m_gridControl.GetColumnWidth(i))
            {
                this.m_gridControl.SetColumnWidth(i, pixels.Width);
            }
            if (pixels.Height > this.m_gridControl.GetRowHeight(j))
            {
                this.m_gridControl.SetRowHeight(j, pixels.Height);
            }
            // The provisional position uses the grid's uniform ColumnWidth and RowHeight: cell (3,
            // 2) with 80 and 20 lands at (240, 40).
            mc.DrawRect = new Rectangle(i * this.m_gridControl.ColumnWidth, j * this.m_gridControl.RowHeight, pixels.Width, pixels.Height);
        }

        /// <summary>
        /// Returns the cell at [column, row], making it on first use. A new cell is read from the
        /// ADOMD.NET cell set, measured so its column and row can widen, and then styled from the
        /// server cell properties. Cells of an ODBO cell set are all made in Populate, so this path
        /// is not needed for them.
        /// </summary>
        private MatrixCell GetCell(int i, int j)
        {
            if (this.m_cellMatrix[i, j] != null)
            {
                return this.m_cellMatrix[i, j];
            }
            CellCollection cellSet = ((AdomdInvestigator)this.m_gridControl.Investigator).CellSet.Cells;
            MatrixCell mc;
            mc = this.m_cellMatrix[i, j] = new MatrixCell(this, cellSet[i, j], i, j);

            // The 1 by 1 bitmap only supplies a Graphics for measuring; both objects are disposed
            // right after Fit.
            Bitmap bmp = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(bmp);

            // The measurement uses a throwaway 1x1 bitmap.
            this.Fit(mc, g, i, j);

            bmp.Dispose();
            g.Dispose();

            int propCount = cellSet[i, j].CellProperties.Count;
            if (propCount > 0)
            {
                for (int cp = 0; cp < propCount; cp++)
                {
                    // Each property is read in its own try, so one failing property does not stop
                    // the rest: error responses from the server are ignored and any other
                    // exception is logged.
                    try
                    {
                        if (cellSet[i, j].CellProperties[cp].Value != null)
                        {
                            string propname = cellSet[i, j].CellProperties[cp].Name;
                            switch (propname)
                            {
                                case "BACK_COLOR":
                                    // The server sends colours as unsigned integers, which
                                    // ColorFromSQLColor unpacks.
                                    mc.BackgroundColor = CellMatrixControl.ColorFromSQLColor((uint)cellSet[i, j].CellProperties[cp].Value);
                                    break;
                                case "FORE_COLOR":
                                    mc.ForegroundColor = CellMatrixControl.ColorFromSQLColor((uint)cellSet[i, j].CellProperties[cp].Value);
                                    break;
                                case "FONT_FLAGS":
                                    // Value 1 sets bold, 2 italic and 3 both; other values change
                                    // neither.
                                    int flags = (int)cellSet[i, j].CellProperties[cp].Value;
                                    if (flags == 1 || flags == 3)
                                    {
                                        mc.Bold = true;
                                    }
                                    if (flags == 2 || flags == 3)
                                    {
                                        mc.Italic = true;
                                    }
                                    break;
                                case "FONT_SIZE":
                                    mc.FontSize = (float)cellSet[i, j].CellProperties[cp].Value;
                                    break;
                                case "FONT_NAME":
                                    mc.FontName = (string)cellSet[i, j].CellProperties[cp].Value;
                                    break;
                                case "FORMAT_STRING":
                                    mc.CellFormatString = (string)cellSet[i, j].CellProperties[cp].Value;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    catch ( AdomdErrorResponseException )
                    {
                        // suppress the AdomdErrorRespondException here...if we have a cellset already
                        // then we can ignore this error and continue
                    }
                    catch (Exception e)
                    {
                        Logger.LogError( e );
                    }
                }
            }
            return mc;
        }

        /// <summary>
        /// Unpacks a colour stored red in the low byte, green in the next and blue in the third;
        /// 0x0000FF gives pure red and 0xFF0000 pure blue. Higher bits are ignored and the colour
        /// is opaque.
        /// </summary>
        private static Color ColorFromSQLColor( uint unsigned )
        {
            int colorDec = (int)unsigned;
            int red = colorDec & 0xFF;
            int green = ( colorDec >> 8 ) & 0xFF;
            int blue = ( colorDec >> 16 ) & 0xFF;
            return Color.FromArgb( red, green, blue );
        }

        /// <summary>
        /// Adds hierarchy to member pairs for non-attribute hierarchies that are in the slicer or
        /// on no axis. A slicer with one member uses it, an empty slicer list uses the default
        /// member, and a slicer with several members is skipped. With parentOnly, only members with
        /// children are added. The keys must not already be in keyList, since SortedList.Add throws
        /// on a duplicate key.
        /// </summary>
        internal void GetAddress( ref SortedList<string, string> keyList, bool parentOnly )
        {
            for ( int i = 0; i < this.m_gridControl.Investigator.DimensionCount; i++ )
            {
                SelectionTree st = this.m_gridControl.Investigator.GetDimension( i );
                if ( !st.IsAttributeHierarchy )
                {
                    if ( st.Axis == null || st.Axis.Axis == AxisOrientation.Slicer )
                    {
                        if ( st.Axis != null )
                        {
                            SelectionList slicerLabel = this.m_gridControl.Investigator.SlicerAxis.SelectedTuple.GetList( this.m_gridControl.Investigator.SlicerAxis.IndexOfDimension( st ) );
                            if ( slicerLabel.Count <= 1 )
                            {
                                if ( slicerLabel.Count == 1 )
                                {
                                    if ( parentOnly && this.m_gridControl.Investigator.OlapDataSource.GetChildCount( this.m_gridControl.Investigator.Cube, slicerLabel.GetByIndex( 0 ).UniqueName ) > 0 )
                                    {
                                        keyList.Add( st.HierarchyUniqueName, slicerLabel.GetByIndex( 0 ).UniqueName );
                                    }
                                    else if ( !parentOnly )
                                    {
                                        keyList.Add( st.HierarchyUniqueName, slicerLabel.GetByIndex( 0 ).UniqueName );
                                    }
                                }
                                else
                                {
                                    if ( parentOnly && this.m_gridControl.Investigator.OlapDataSource.GetChildCount( this.m_gridControl.Investigator.Cube, st.DefaultMemberUniqueName ) > 0 )
                                    {
                                        keyList.Add( st.HierarchyUniqueName, st.DefaultMemberUniqueName );
                                    }
                                    else if ( !parentOnly )
                                    {
                                        keyList.Add( st.HierarchyUniqueName, st.DefaultMemberUniqueName );
                                    }
                                }
                            }
                        }
                        else
                        {
                            if ( parentOnly && this.m_gridControl.Investigator.OlapDataSource.GetChildCount( this.m_gridControl.Investigator.Cube, st.DefaultMemberUniqueName ) > 0 )
                            {
                                keyList.Add( st.HierarchyUniqueName, st.DefaultMemberUniqueName );
                            }
                            else if ( !parentOnly )
                            {
                                keyList.Add( st.HierarchyUniqueName, st.DefaultMemberUniqueName );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First image of the cell image list, the one named "CalculatedCell" in
        /// InitializeComponent.
        /// </summary>
        internal Image CellFunctionImage
        {
            get { return this.m_cellImageList.Images[ 0 ]; }
        }

        /// <summary>
        /// Starts the matrix for a new cell set (the grid calls Clear first): one empty slot per
        /// column and row position. Cells are made on demand by GetCell; SetDisplayPosition makes
        /// the visible ones at once, and measuring them widens columns and rows, which the grid
        /// then lays the axes out for. GetCell reads an ADOMD.NET cell set, so the cells of an
        /// ODBO cell set are all made and measured here.
        /// </summary>
        internal void Populate( Graphics g )
        {
            Investigator investigator = this.m_gridControl.Investigator;
            this.m_cellMatrix = new MatrixCell[ this.m_gridControl.ColumnCount, this.m_gridControl.RowCount ];
            // The filter decides as the axis controls do for their members: it is a leaf when
            // every slicer member is one plain member without children (a hierarchy left on its
            // default member, in the slicer or on no axis, counts by that default member), and
            // calculated when a slicer member is a calculated member of its hierarchy.
            this.m_isLeafFilter = true;
            this.m_isCalculatedMemberFilter = false;
            for ( int d = 0; d < investigator.SlicerAxis.DimensionCount; d++ )
            {
                SelectionTree st = investigator.SlicerAxis.GetDimensionByIndex( d );
                SelectionList list = investigator.SlicerAxis.SelectedTuple.GetList( d );
                for ( int k = 0; k < list.Count; k++ )
                {
                    SelectionListItem item = list.GetByIndex( k );
                    if ( st.CalculatedNodes.Keys.Contains( item.UniqueName ) || st.ServerCalculatedNodes.Keys.Contains( item.UniqueName ) )
                    {
                        this.m_isCalculatedMemberFilter = true;
                    }
                    // A slicer item named after the hierarchy plus ".DefaultMember" is resolved to
                    // the real default member before its children are counted.
                    string member = item.UniqueName == st.HierarchyUniqueName + ".DefaultMember" ? st.DefaultMemberUniqueName : item.UniqueName;
                    if ( list.Count > 1 || item.IsLevel || item.SelectionState != SelectionState.Selected || investigator.OlapDataSource.GetChildCount( investigator.Cube, member ) > 0 )
                    {
                        this.m_isLeafFilter = false;
                    }
                }
            }
            for ( int d = 0; d < investigator.DimensionCount; d++ )
            {
                SelectionTree st = investigator.GetDimension( d );
                if ( !st.IsAttributeHierarchy && st.Axis == null && investigator.OlapDataSource.GetChildCount( investigator.Cube, st.DefaultMemberUniqueName ) > 0 )
                {
                    this.m_isLeafFilter = false;
                }
            }
            // ODBO cell sets are wrapped and measured eagerly here, because GetCell only reads
            // ADOMD.NET cell sets.
            if ( investigator.GetType() == typeof( OdboInvestigator ) )
            {
                ADOMD.CellsetClass cellSet = ( (OdboInvestigator)investigator ).CellSet;
                for ( int i = 0; i < this.m_gridControl.ColumnCount; i++ )
                {
                    for ( int j = 0; j < this.m_gridControl.RowCount; j++ )
                    {
                        this.Fit( this.m_cellMatrix[ i, j ] = new MatrixCell( this, new CYNEZAAdomdWrap.Cell( cellSet, i, j ), i, j ), g, i, j );
                    }
                }
            }
            // Positions the visible cells, creating them through GetCell, and repaints.
            this.SetDisplayPosition();
            this.Invalidate();
        }

        /// <summary>
        /// Refreshes existing cells in place from the current ADOMD.NET cell set; slots never made
        /// are skipped, since GetCell will read fresh data when it creates them. With
        /// dataCommitted, the modified flags are cleared. The open editor is reloaded from the
        /// anchor's value, discarding any typing not yet accepted.
        /// </summary>
        internal void RePopulate( bool dataCommitted )
        {
            if ( this.m_gridControl.Investigator.GetType() == typeof( AdomdInvestigator ) )
            {
                CellCollection cellSet = ( (AdomdInvestigator)this.m_gridControl.Investigator ).CellSet.Cells;
                for ( int i = 0; i < ( (AdomdInvestigator)this.m_gridControl.Investigator ).CellSet.Axes[ 0 ].Positions.Count; i++ )
                {
                    for ( int j = 0; j < ( (AdomdInvestigator)this.m_gridControl.Investigator ).CellSet.Axes[ 1 ].Positions.Count; j++ )
                    {
                        if ( this.m_cellMatrix[ i, j ] == null )
                        {
                            continue;
                        }
                        this.m_cellMatrix[ i, j ].UpdateData( cellSet[ i, j ] );
                        if ( dataCommitted )
                        {
                            this.m_cellMatrix[ i, j ].ValueModified = false;
                        }
                    }
                }
            }
            if ( this.m_anchorCell != null && this.m_textEntryBox.Visible )
            {
                if ( this.m_anchorCell.Value != null )
                {
                    this.m_textEntryBox.Text = this.m_anchorCell.Value.ToString();
                }
                else
                {
                    this.m_textEntryBox.Text = "";
                }
                this.m_textEntryBox.SelectAll();
            }
            this.Invalidate();
        }

        /// <summary>
        /// Works out the visible window from the scroll offset and the grandparent's size, then
        /// gives each visible cell its final DrawRect. Offsets advance by width minus one, so
        /// neighbours share a border pixel. For example, with columns 100 wide, Location.X -250 and
        /// a 300-pixel view, the loop skips columns 0 and 1, ends with columns 2 to 5 visible, and
        /// places column 2 at x 198, covering 250.
        /// </summary>
        internal void SetDisplayPosition()
        {
            if ( this.m_gridControl.Investigator.ValidCellSet == false || this.m_gridControl.ColumnCount == 0 || this.m_gridControl.RowCount == 0 )
            {
                return;
            }
            int gridColCount = this.m_gridControl.ColumnCount;
            int gridRowCount = this.m_gridControl.RowCount;
            int xInGridPos = 0;
            int yInGridPos = 0;
            this.m_lowCol = 0;
            this.m_highCol = -1;
            this.m_lowRow = 0;
            this.m_highRow = -1;
            int cumulativeWidth = 0;
            int cumulativeHeight = 0;
            while ( ( cumulativeWidth < Math.Abs( this.Location.X ) + this.Parent.Parent.Width ) && ( this.m_highCol < ( gridColCount - 1 ) ) )
            {
                // The low bound moves past a column only while the running width is still left of
                // the scrolled-off edge minus that column's width.
                if ( cumulativeWidth < ( Math.Abs( this.Location.X ) - this.m_gridControl.GetColumnWidth( this.m_lowCol ) ) )
                {
                    xInGridPos += this.m_gridControl.GetColumnWidth( this.m_lowCol ) - 1;
                    this.m_lowCol++;
                }
                this.m_highCol++;
                cumulativeWidth += this.m_gridControl.GetColumnWidth( this.m_highCol ) - 1;
            }
            while ( ( cumulativeHeight < Math.Abs( this.Location.Y ) + this.Parent.Parent.Height ) && ( this.m_highRow < ( gridRowCount - 1 ) ) )
            {
                if ( cumulativeHeight < ( Math.Abs( this.Location.Y ) - this.m_gridControl.GetRowHeight( this.m_lowRow ) ) )
                {
                    yInGridPos += this.m_gridControl.GetRowHeight( this.m_lowRow ) - 1;
                    this.m_lowRow++;
                }
                this.m_highRow++;
                cumulativeHeight += this.m_gridControl.GetRowHeight( this.m_highRow ) - 1;
            }
            cumulativeWidth = xInGridPos;
            for ( int i = this.m_lowCol; i <= this.m_highCol; i++ )
            {
                cumulativeHeight = yInGridPos;
                for ( int j = this.m_lowRow; j <= this.m_highRow; j++ )
                {
                    // GetCell creates any visible cell not made yet, so every cell in the window
                    // exists after this call.
                    MatrixCell mc = this.GetCell( i, j );
                    mc.DrawRect = new Rectangle( cumulativeWidth, cumulativeHeight, this.m_gridControl.GetColumnWidth( i ), this.m_gridControl.GetRowHeight( j ) );
                    cumulativeHeight += this.m_gridControl.GetRowHeight( j ) - 1;
                }
                cumulativeWidth += this.m_gridControl.GetColumnWidth( i ) - 1;
            }
        }

        /// <summary>
        /// Paints the visible cells and an outline around the last selection. Nothing is drawn
        /// while the investigator is missing or executing. Without a valid cell set, the
        /// placeholder picture box is shown and only a border is drawn. Exceptions are logged once
        /// and then suppressed through the grid's SuppressErrorDialog flag, so a failing paint does
        /// not log on every repaint.
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            try
            {
                if ( this.m_gridControl.Investigator == null || this.m_gridControl.Investigator.Executing )
                {
                    return;
                }

                base.OnPaint( e );

                if ( this.m_gridControl.Investigator.ValidCellSet && ( this.m_gridControl.ColumnCount > 0 || this.m_gridControl.RowCount > 0 ) )
                {
                    if ( this.m_pictureBox.Visible )
                    {
                        this.m_pictureBox.Enabled = this.m_pictureBox.Visible = false;
                    }
                }
                else
                {
                    if ( !this.m_pictureBox.Visible )
                    {
                        this.m_pictureBox.Enabled = this.m_pictureBox.Visible = true;
                    }
                }

                if ( !this.m_gridControl.Investigator.ValidCellSet || this.m_gridControl.ColumnCount == 0 || this.m_gridControl.RowCount == 0 )
                {
                    Pen p = new Pen( OlapGridAxisControl.SSLabelBorderColor, 1 );
                    e.Graphics.DrawRectangle( p, new Rectangle( this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1 ) );
                    p.Dispose();
                    return;
                }

                for ( int i = this.m_lowCol; i <= this.m_highCol; i++ )
                {
                    int newWidth = this.m_gridControl.GetColumnWidth( i );
                    for ( int j = this.m_lowRow; j <= this.m_highRow; j++ )
                    {
                        if ( this.m_cellMatrix != null && this.m_cellMatrix[ i, j ] != null )
                        {
                            // A cell's width is brought in line with its column's current width
                            // before drawing, so resized columns draw at once.
                            if ( this.m_cellMatrix[ i, j ].DrawRect.Width != newWidth )
                            {
                                this.m_cellMatrix[ i, j ].DrawRect = new Rectangle( this.m_cellMatrix[ i, j ].DrawRect.X, this.m_cellMatrix[ i, j ].DrawRect.Y, newWidth, this.m_cellMatrix[ i, j ].DrawRect.Height );
                            }
                            this.m_cellMatrix[ i, j ].Paint( e.Graphics, null );
                        }
                    }
                }
                if ( this.m_selections.Count > 0 )
                {
                    MatrixSelection selection = (MatrixSelection)this.m_selections[ this.m_selections.Count - 1 ];
                    // The outline runs from the low cell's top-left to one pixel inside the high
                    // cell's bottom-right.
                    Rectangle rect = new Rectangle( this.m_cellMatrix[ selection.LowestColumn, selection.LowestRow ].DrawRect.Location, new Size( this.m_cellMatrix[ selection.HighestColumn, selection.HighestRow ].DrawRect.Right - this.m_cellMatrix[ selection.LowestColumn, selection.LowestRow ].DrawRect.Left - 1, this.m_cellMatrix[ selection.HighestColumn, selection.HighestRow ].DrawRect.Bottom - this.m_cellMatrix[ selection.LowestColumn, selection.LowestRow ].DrawRect.Top - 1 ) );
                    Brush b = new SolidBrush( Color.FromArgb( 200, 0, 0, 0 ) );
                    Pen rectPen = new Pen( b, 3 );
                    e.Graphics.DrawRectangle( rectPen, rect );
                    // A small square at the bottom-right corner, drawn with the same 3-pixel pen
                    // (black at alpha 200).
                    Rectangle rect1 = new Rectangle( rect.Right - 1, rect.Bottom - 1, 2, 2 );
                    e.Graphics.DrawRectangle( rectPen, rect1 );
                    rectPen.Dispose();
                    b.Dispose();
                    // Two short lines in the unselected background colour cut gaps into the
                    // outline beside that square.
                    Pen p1 = new Pen( this.m_cellMatrix[ this.m_lowCol, this.m_lowRow ].BackgroundBrushNotSelected, 1 );
                    e.Graphics.DrawLine( p1, rect.Right - 1, rect.Bottom - 3, rect.Right + 1, rect.Bottom - 3 );
                    e.Graphics.DrawLine( p1, rect.Right - 3, rect.Bottom - 1, rect.Right - 3, rect.Bottom + 1 );
                    p1.Dispose();
                }
            }
            catch ( Exception ex )
            {
                if ( !this.m_gridControl.SuppressErrorDialog )
                {
                    this.m_gridControl.SuppressErrorDialog = true;
                    Logger.LogError( ex );
                }
            }
        }

        /// <summary>
        /// Selects an entire column after clearing only this control's selections. It creates any
        /// missing cells in the column through GetCell and raises SelectionsChanged for the column.
        /// No anchor is set.
        /// </summary>
        internal void SelectColumn(int ordinal)
        {
            if (this.m_cellMatrix == null || this.m_cellMatrix.Length == 0)
            {
                return;
            }
            this.ClearAllSelections();
            MatrixSelection newSelection = new MatrixSelection(ordinal, 0, ordinal, this.m_gridControl.RowCount - 1);
            for (int j = 0; j < this.m_gridControl.RowCount; j++)
            {
                newSelection.Add(this.GetCell(ordinal, j), CellBase.CellSelectionState.Inherited);
            }
            this.m_selections.Add(newSelection);
            this.Invalidate(this.GetInvalidateRect(ordinal, 0, ordinal, this.m_gridControl.RowCount - 1));
            if (this.SelectionsChanged != null)
            {
                this.SelectionsChanged.Invoke(this, new MatrixSelectionEventArgs(CellBase.CellSelectionState.Inherited, AxisOrientation.Column));
            }
        }

        /// <summary>
        /// Like SelectColumn but for a row, except that clearing goes through the grid control
        /// instead of ClearAllSelections.
        /// </summary>
        internal void SelectRow(int ordinal)
        {
            if (this.m_cellMatrix == null || this.m_cellMatrix.Length == 0)
            {
                return;
            }
            this.m_gridControl.ClearSelections();
            MatrixSelection newSelection = new MatrixSelection(0, ordinal, this.m_gridControl.ColumnCount - 1, ordinal);
            for (int i = 0; i < this.m_gridControl.ColumnCount; i++)
            {
                newSelection.Add(this.GetCell(i, ordinal), CellBase.CellSelectionState.Inherited);
            }
            this.m_selections.Add(newSelection);
            this.Invalidate(this.GetInvalidateRect(0, ordinal, this.m_gridControl.ColumnCount - 1, ordinal));
            if (this.SelectionsChanged != null)
            {
                this.SelectionsChanged.Invoke(this, new MatrixSelectionEventArgs(CellBase.CellSelectionState.Inherited, AxisOrientation.Row));
            }
        }

        /// <summary>
        /// A DragMeasure payload is accepted as a copy; other data leaves the effect unchanged.
        /// </summary>
        protected override void OnDragOver( DragEventArgs drgevent )
        {
            base.OnDragOver( drgevent );
            if ( drgevent.Data.GetDataPresent( typeof( CYNEZA.Olap.UI.DragMeasure ) ) )
            {
                drgevent.Effect = DragDropEffects.Copy;
            }
        }

        protected override void OnDragEnter( DragEventArgs drgevent )
        {
            base.OnDragEnter( drgevent );
            if ( drgevent.Data.GetDataPresent( typeof( CYNEZA.Olap.UI.DragMeasure ) ) )
            {
                drgevent.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Drops a measure onto the grid. A measure hierarchy on no axis gets the measure as its
        /// only member and moves to the column axis. A slicer holding only its default member swaps
        /// that member for the measure and stays in the slicer. Any other slicer list gains the
        /// measure if absent and moves to the column axis. On a row or column axis, the measure is
        /// appended if absent.
        /// </summary>
        protected override void OnDragDrop( DragEventArgs drgevent )
        {
            base.OnDragDrop( drgevent );
            if ( drgevent.Data.GetDataPresent( typeof( CYNEZA.Olap.UI.DragMeasure ) ) )
            {
                SelectionTree st = ( (CYNEZA.Olap.UI.DragMeasure)drgevent.Data.GetData( typeof( CYNEZA.Olap.UI.DragMeasure ) ) ).MeasureDimension;
                string mname = ( (CYNEZA.Olap.UI.DragMeasure)drgevent.Data.GetData( typeof( CYNEZA.Olap.UI.DragMeasure ) ) ).MeasureUniqueName;
                string caption = ( (CYNEZA.Olap.UI.DragMeasure)drgevent.Data.GetData( typeof( CYNEZA.Olap.UI.DragMeasure ) ) ).Caption;
                if ( st.Axis == null )
                {
                    SelectionList selList = new SelectionList();
                    selList.Add( new SelectionListItem( st.HierarchyUniqueName, mname, caption, SelectionState.Selected, null ) );
                    st.SetSelections( selList );
                    // st.Axis is read again after AddDimension, so the list is stored on whichever
                    // axis the hierarchy now belongs to.
                    this.m_gridControl.Investigator.ColumnAxis.AddDimension( st );
                    st.Axis.SelectedTuple.SetList( selList, st.Axis.IndexOfDimension( st ) );
                }
                else if ( st.Axis.Axis == AxisOrientation.Slicer )
                {
                    SelectionList slicerLabel = st.Axis.SelectedTuple.GetList( st.Axis.IndexOfDimension( st ) );
                    if ( slicerLabel.Count == 1 && slicerLabel.GetByIndex( 0 ).UniqueName.IndexOf( "DefaultMember" ) >= 0 )
                    {
                        slicerLabel.Clear();
                        slicerLabel.Add( new SelectionListItem( st.HierarchyUniqueName, mname, caption, SelectionState.Selected, null ) );
                        st.SetSelections( slicerLabel );
                        st.Axis.SelectedTuple.SetList( slicerLabel, st.Axis.IndexOfDimension( st ) );

                    }
                    else if ( !slicerLabel.Contains( mname ) )
                    {
                        slicerLabel.Add( new SelectionListItem( st.HierarchyUniqueName, mname, caption, SelectionState.Selected, null ) );
                        st.SetSelections( slicerLabel );
                        this.m_gridControl.Investigator.ColumnAxis.AddDimension( st );
                        st.Axis.SelectedTuple.SetList( slicerLabel, st.Axis.IndexOfDimension( st ) );
                    }
                }
                else
                {
                    SelectionList slicerLabel = st.Axis.SelectedTuple.GetList( st.Axis.IndexOfDimension( st ) );
                    if ( !slicerLabel.Contains( mname ) )
                    {
                        slicerLabel.Add( new SelectionListItem( st.HierarchyUniqueName, mname, caption, SelectionState.Selected, null ) );
                        st.SetSelections( slicerLabel );
                        st.Axis.SelectedTuple.SetList( slicerLabel, st.Axis.IndexOfDimension( st ) );
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes a localised message centred in a 160 by 100 box, 130 pixels above the middle of
        /// the control.
        /// </summary>
        private void m_pictureBox_Paint( object sender, PaintEventArgs e )
        {
            Brush b = new SolidBrush( Color.Black );

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            e.Graphics.DrawString( CYNEZA.Olap.Tools.NLS.GetString( 547 ), new Font( "Segoe", 8.5f ), b, new Rectangle( ClientRectangle.Width / 2 - 80, ClientRectangle.Height / 2 - 130, 160, 100 ), format );
            b.Dispose();
        }

        /// <summary>
        /// Directions for MoveEditCell; Left and Right change the column, Up and Down the row.
        /// </summary>
        private enum Direction
        {
            Left,
            Right,
            Up,
            Down
        }

    }
}
