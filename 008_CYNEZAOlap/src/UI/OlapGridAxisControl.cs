/*
 * Draws and handles input for one axis (row or column) of an OLAP grid. It holds a strip of
 * spreadsheet-style header cells plus a matrix of member label cells indexed by position and
 * dimension. Subclasses fill m_spreadsheetLabelCells, m_axisLabels, m_positionCount and
 * m_dimensionCount through Populate and RePopulate, and painting, hit-testing, selection and menu
 * handlers all read those arrays. Mouse input goes through GetCellFromLocation and then updates
 * hover state, starts a rubber-band selection or a column resize, and reports selection changes to
 * the owning grid. Drag/drop and menu handlers (drill, isolate, exclude, calculated members) edit
 * the Investigator's SelectionAxis, mostly acting on m_anchorCell. A hidden TextBox is reused for
 * in-place renaming of calculated members.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;

using ADODB;
using ADOMD;
using DevComponents.DotNetBar.Rendering;
using CYNEZA;
using CYNEZA.Common.Utils;
using CYNEZA.DocModel;
using CYNEZA.Olap.Tools;
using NLS = CYNEZA.Olap.Tools.NLS;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Olap.AdvancedSelection;
using CYNEZA.Olap.Plugin.Api;
using Microsoft.Win32;
using CYNEZA.Common;

#pragma warning disable 0168

namespace CYNEZA.Olap.UI 
{
	internal class OlapGridAxisControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Carries the orientation of the control that raised AxisSelected, so one handler can
        /// serve both the row and the column axis controls.
        /// </summary>
        internal class AxisSelectedEventArgs : EventArgs
        {
            private AxisOrientation m_orientation;

            internal AxisSelectedEventArgs(AxisOrientation orientation) : 
                base()
            {
                m_orientation = orientation;
            }

            internal AxisOrientation Orientation
            {
                get
                {
                    return m_orientation;
                }
            }
        }

		private System.Windows.Forms.ImageList m_imageList;
		private System.ComponentModel.IContainer components;

		protected OlapGridControl m_gridControl;
		protected AxisOrientation m_orientation;
		
		/// <summary>
		/// These starting fonts do not last: the constructor may switch them to Verdana and then
		/// always replaces both with the fonts from InvestigatorOptions.
		/// </summary>
		private Font m_spreadsheetLabelFont = new Font("Calibri", 11);
		private Font m_axisLabelFont = new Font("Calibri", 11, FontStyle.Bold);

		/// <summary>
		/// Height is the depth of the column header strip and Width the depth of the row header
		/// strip; MemberPositions falls back to these when there are no dimension bands.
		/// </summary>
		protected Size m_spreadsheetLabelSize = new Size(30, 22);
		/// <summary>
		/// One header cell per position, indexed by position ordinal; painting, hit-testing and
		/// GetSSAddress index it directly, so it must hold at least m_positionCount entries.
		/// </summary>
		protected SpreadsheetLabelCell[] m_spreadsheetLabelCells = null;
		/// <summary>
		/// Indexed [position, dimension]. Row 0 supplies the geometry of each dimension band, which
		/// MemberPositions, MemberSizes, DragOrdinal and the drop-indicator painting read.
		/// </summary>
		protected AxisLabelCell[,] m_axisLabels = null;

		/// <summary>
		/// These two counts bound every loop over m_axisLabels; Clear sets both to zero so those
		/// loops do nothing.
		/// </summary>
		protected int m_positionCount = 0;
		protected int m_dimensionCount = 0;

		/// <summary>
		/// The cell under the pointer. OnMouseMove compares it with its previous value to send
		/// leave/enter, OnPaint post-paints it last, and click and drop handlers use its DrawRect
		/// to turn control coordinates into cell-local ones.
		/// </summary>
		private CellBase m_mouseOverCell = null;
		private bool m_mouseDown = false;
        
		/// <summary>
		/// Minimum level depth per dimension, returned by GetMinimumLevelDepth; null after Clear.
		/// </summary>
		protected int[] m_minLevelDepth = null;
		/// <summary>
		/// (-1, -1) means no button is held; OnMouseDown records the press point and OnMouseUp
		/// resets it.
		/// </summary>
		private Point m_mouseDownLocation = new Point(-1, -1);
		/// <summary>
		/// Insertion slot for a dragged dimension or measure, from 0 (before the first band) to
		/// m_dimensionCount (after the last), or -1 when no such drag is over the control. OnPaint
		/// draws a marker at this slot and OnDragDrop passes it to AddDimension.
		/// </summary>
		private int m_dragOrdinal = -1;
        /// <summary>
        /// First label cell hit by the current selection. The drill, isolate, exclude, rename and
        /// calculated-member handlers all act on this cell.
        /// </summary>
        private AxisLabelCell m_anchorCell = null;
        
        /// <summary>
        /// Set while EndEdit shows its duplicate-name dialog, so the focus loss the dialog causes
        /// does not re-enter EndEdit or CancelEdit through m_textEntryBox_LostFocus.
        /// </summary>
        private bool m_suppressLostFocus = false;

		/// <summary>
		/// Ordinal of the header cell last clicked; -1 once selections are cleared.
		/// </summary>
		private int m_selectionIndex = -1;

        private ToolTip m_tooltip = null;

        /// <summary>
        /// Single text box reused for renaming calculated members; placed over the anchor cell
        /// while editing and hidden otherwise.
        /// </summary>
        private TextBox m_textEntryBox = new TextBox();
        
	    /// <summary>
	    /// Backing delegate for AxisSelected; InvokeAxisSelected raises it after clicks and drops.
	    /// </summary>
	    private System.EventHandler AxisSelectedEvent;
 
        internal event System.EventHandler AxisSelected
        {
            add
            {
                AxisSelectedEvent += value;
            }

            remove
            {
                AxisSelectedEvent -= value;
            }
        }

		/// <summary>
		/// Backing delegate for SelectionsChanged, raised at the end of SelectCells.
		/// </summary>
		private System.EventHandler SelectionsChangedEvent;

		/// <summary>
		/// Static, so one threshold applies to every axis control. DrillDown asks for confirmation
		/// when the estimated number of new positions exceeds it (default 100).
		/// </summary>
		public static int ExpandWarningThreshold
		{
			get
			{
				return m_expandWarningThreshold;
			}
			set
			{
				OlapGridAxisControl.m_expandWarningThreshold = value;
			}
		}

		private static int m_expandWarningThreshold = 100;

        internal event System.EventHandler SelectionsChanged
        {
            add
            {
                SelectionsChangedEvent += value;
            }
            
            remove
            {
                SelectionsChangedEvent -= value;
            }
        }


        protected int m_maxInitialLabelWidth = 300;
        /// <summary>
        /// Last pointer position in client coordinates, refreshed on mouse move and during drag
        /// over and drop.
        /// </summary>
        private Point m_mouseLocation;

        internal AxisLabelCell AnchorCell
        {
            get
            {
                return m_anchorCell;
            }
        }

		internal AxisLabelCell[,] AxisLabels
		{
			get
			{
				return m_axisLabels;
			}
		}


		internal OlapGridControl GridControl
		{
			get
			{
				return m_gridControl;
			}
		}

		/// <summary>
		/// AxisSelection objects created by rubber-band selection; SelectCells and SelectHierarchy
		/// append, ClearAllSelections empties.
		/// </summary>
		private ArrayList m_selections = new ArrayList();

		internal ArrayList Selections
		{
			get
			{
				return m_selections;
			}
		}

		/// <summary>
		/// Only Column maps to the column axis; any other orientation reads RowAxis.
		/// </summary>
		internal SelectionAxis SelectionAxis
		{
			get
			{
				if(m_orientation == AxisOrientation.Column)
					return m_gridControl.Investigator.ColumnAxis;
				else
					return m_gridControl.Investigator.RowAxis;
			}
		}

		internal AxisOrientation Orientation
		{
			get
			{
				return m_orientation;
			}
		}

		private bool m_multiSelect = false;

		internal bool MultiSelect
		{
			get
			{
				return m_multiSelect;
			}
			set
			{
				m_multiSelect = value;
			}
		}

		/// <summary>
		/// Selection being built by the current press. OnMouseDown creates it through SelectCells,
		/// OnMouseClick (raised by WinForms before MouseUp) reports it, and OnMouseUp resets it to
		/// null.
		/// </summary>
		private AxisSelection m_currentSelection = null;
		/// <summary>
		/// Rubber-band rectangle anchored at the mouse-down point. OnMouseDown sets it with zero
		/// size, so SelectCells matches the cells that touch that point.
		/// </summary>
		private Rectangle m_selectionRect;

		/// <summary>
		/// Created on first access when none has been assigned.
		/// </summary>
		internal ToolTip ToolTip
		{
			get
			{
				if(m_tooltip == null)
					m_tooltip = new ToolTip();
				return m_tooltip;
			}
			set
			{
				m_tooltip = value;
			}
		}

		internal int SelectionIndex
		{
			get
			{
				return m_selectionIndex;
			}
		}

		internal int PositionCount
		{
			get
			{
				return m_positionCount;
			}
		}

		internal ImageList MenuImages
		{
			get
			{
				return m_imageList;
			}
		}

		/// <summary>
		/// Offset of each dimension band along the axis depth: Y for a column axis, X for a row
		/// axis, read from row 0 of m_axisLabels. With no dimensions it returns one entry: the
		/// header strip depth in spreadsheet mode, otherwise 0.
		/// </summary>
		internal int[] MemberPositions
		{
			get
			{
				int[] diList;
				if(m_dimensionCount == 0)
				{
					diList = new int[1];
					if(m_gridControl.SpreadsheetMode)
					{
						if(m_orientation == AxisOrientation.Column)
							diList[0] = m_spreadsheetLabelSize.Height;
						else
							diList[0] = m_spreadsheetLabelSize.Width;
					}
					else
						diList[0] = 0;
				}
				else
				{
					diList = new int[m_dimensionCount];
					for(int i=0; i<m_dimensionCount; i++)
					{
						// The rect local is not read; the value comes from DrawRect again further
						// down.
						if(m_axisLabels[0, i] != null)
						{
							Rectangle rect = m_axisLabels[0, i].DrawRect;
						}
						else
						{
							// A missing row-0 label writes the header depth into entry 0, logs the
							// details and skips this index, so that entry stays 0.
							if(m_orientation == AxisOrientation.Column)
								diList[0] = m_spreadsheetLabelSize.Height;
							else
								diList[0] = m_spreadsheetLabelSize.Width;
							string errStr = "OlapGridAxisControl::MemberPositions\n\n";
							if(m_axisLabels[0, i] == null) errStr += "m_axisLabels[0,i] == null\n";
							else errStr += "m_axisLabels[0, i].DrawRect == null\n";
							errStr += "m_dimensionCount = " + m_dimensionCount;
							Logger.LogError(new Exception(errStr), CYNEZALogLevel.Error);
							continue;
						}

						if(m_orientation == AxisOrientation.Column)
							diList[i] = m_axisLabels[0, i].DrawRect.Y;
						else
							diList[i] = m_axisLabels[0, i].DrawRect.X;
					}
				}
				return diList;
			}
		}

		/// <summary>
		/// Band thickness per dimension from row 0; every m_axisLabels[0, i] up to m_dimensionCount
		/// must exist.
		/// </summary>
		internal int[] MemberSizes
		{
			get
			{
				int[] diList = new int[m_dimensionCount];
				for(int i=0; i<m_dimensionCount; i++)
				{
					if(m_orientation == AxisOrientation.Column)
						diList[i] = m_axisLabels[0, i].DrawRect.Height;
					else
						diList[i] = m_axisLabels[0, i].DrawRect.Width;
				}
				return diList;
			}
		}

		internal int DimensionCount
		{
			get
			{
				return m_dimensionCount;
			}
		}

		/// <summary>
		/// A position is a leaf only when none of its members, in any dimension, has children.
		/// </summary>
		public bool IsLeaf(int ordinal)
		{
			for(int i=0; i<m_dimensionCount; i++)
			{
				if(m_axisLabels[ordinal, i].ChildCount > 0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// True as soon as any member of the position is listed as protected in the form
		/// attributes.
		/// </summary>
		public bool IsProtected(int ordinal)
		{
			for(int i=0; i<m_dimensionCount; i++)
			{
				if(m_gridControl.Investigator.FormAttributes.IsMemberProtected(m_axisLabels[ordinal, i].UniqueName))
					return true;
			}
			return false;
		}

		/// <summary>
		/// True when any member of the position has a Type other than Normal.
		/// </summary>
		public bool IsCalculatedMember(int ordinal)
		{
			for(int i=0; i<m_dimensionCount; i++)
			{
				if(m_axisLabels[ordinal, i].Type != AxisLabelCell.MemberType.Normal)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Adds hierarchy-to-member pairs for one position, or with parentOnly just the members
		/// that have children. SortedList.Add throws on a key that is already present, so keyList
		/// must not hold these hierarchies yet.
		/// </summary>
		public void GetAddress(int ordinal, ref SortedList<string, string> keyList, bool parentOnly)
		{
			for(int i=0; i<m_dimensionCount; i++)
			{
				if(parentOnly && m_axisLabels[ordinal, i].ChildCount > 0)
					keyList.Add(m_axisLabels[ordinal, i].HierarchyUniqueName, m_axisLabels[ordinal, i].UniqueName);
				else if(!parentOnly)
					keyList.Add(m_axisLabels[ordinal, i].HierarchyUniqueName, m_axisLabels[ordinal, i].UniqueName);
			}
		}

		/// <summary>
		/// Unique names of dimensions 0 through memberOrdinal at one position, inclusive;
		/// memberOrdinal 1 yields two names.
		/// </summary>
		public List<String> GetTupleValues(int positionOrdinal, int memberOrdinal)
		{
			List<String> values = new List<String>();
			for(int i=0; i<=memberOrdinal; i++)
				values.Add(m_axisLabels[positionOrdinal, i].UniqueName);
			return values;
		}

		internal string GetMemberUniqueName(int positionOrdinal, int memberOrdinal)
		{
			return m_axisLabels[positionOrdinal, memberOrdinal].UniqueName;
		}

		internal string GetMemberParentUniqueName(int positionOrdinal, int memberOrdinal)
		{
			return m_axisLabels[positionOrdinal, memberOrdinal].ParentUniqueName;
		}

		/// <summary>
		/// Joins the same names into an MDX tuple string such as "(A, B)"; the exclusion handlers
		/// use this text as the key passed to SetExclude and ClearExclusion.
		/// </summary>
		public string GetTuple(int positionOrdinal, int memberOrdinal)
		{
			string tuple = "(";
			for(int i=0; i<=memberOrdinal; i++)
			{
				if(i > 0)
					tuple += ", ";
				tuple += m_axisLabels[positionOrdinal, i].UniqueName;
			}
			tuple += ")";
			return tuple;
		}

		/// <summary>
		/// Each theme color below picks a value for the current renderer theme, and any theme not
		/// listed falls back to the Blue value.
		/// </summary>
		internal static Color SSLabelForegroundColor
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
						return Color.FromArgb(39, 65, 62);
					case Office2007Global.Theme.Silver:
						return Color.FromArgb(39, 65, 62);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(52, 52, 52);
					default:
						return Color.FromArgb(39, 65, 62);
				}
			}
		}
        
		internal static Color SSLabelBorderColor
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
						return Color.FromArgb(158, 182, 206);
					case Office2007Global.Theme.Silver:
						return Color.FromArgb(144, 145, 146);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(182, 182, 182);
					default:
						return Color.FromArgb(158, 182, 206);
				}
			}
		}

		/// <summary>
		/// Every theme gets white here, so the switch only keeps the same shape as the other
		/// colors.
		/// </summary>
		internal static Color SSLabelBorderColorSelected
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
						return Color.White;
					case Office2007Global.Theme.Silver:
						return Color.White;
					case Office2007Global.Theme.Black:
						return Color.White;
					default:
						return Color.White;
				}
			}
		}

		internal static Color SSLabelBorderColorInherited
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
						return Color.FromArgb(242, 149, 54);
					case Office2007Global.Theme.Silver:
						return Color.FromArgb(249, 217, 159);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(242, 193, 96);
					default:
						return Color.FromArgb(242, 149, 54);
				}
			}
		}
        
		internal static Color SSLabelTopColor
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
                        return Color.FromArgb(249, 252, 253);
					case Office2007Global.Theme.Silver:
                        return Color.FromArgb(241, 243, 243);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(248, 248, 248);
					default:
                        return Color.FromArgb(249, 252, 253);
                }
			}
		}

		internal static Color SSLabelTopColorSelected
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
					    return Color.FromArgb(157, 193, 228);
					case Office2007Global.Theme.Silver:
                        return Color.FromArgb(170, 170, 170);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(196, 196, 196);
					default:
                        return Color.FromArgb(157, 193, 228);
                }
			}
		}

        internal static Color SSLabelTopColorInherited
        {
            get
            {
                switch (Office2007Global.CurrentTheme)
                {
                    case Office2007Global.Theme.Blue:
                        return Color.FromArgb(249, 217, 159);
                    case Office2007Global.Theme.Silver:
                        return Color.FromArgb(255, 204, 153);
                    case Office2007Global.Theme.Black:
                        return Color.FromArgb(249, 217, 159);
                    default:
                        return Color.FromArgb(249, 217, 159);
                }
            }
        }

		internal static Color SSLabelBottomColor
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
                        return Color.FromArgb(211, 220, 233);
					case Office2007Global.Theme.Silver:
                        return Color.FromArgb(200, 201, 202);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(223, 223, 223);
					default:
                        return Color.FromArgb(211, 220, 233);
                }
			}
		}

		internal static Color SSLabelBottomColorSelected
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
					    return Color.FromArgb(157, 193, 228);
					case Office2007Global.Theme.Silver:
                        return Color.FromArgb(170, 170, 170);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(196, 196, 196);
					default:
                        return Color.FromArgb(157, 193, 228);
                }
			}
		}

		internal static Color SSLabelBottomColorInherited
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
						return Color.FromArgb(242, 193, 96);
					case Office2007Global.Theme.Silver:
                        return Color.FromArgb(255, 156, 105);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(242, 193, 96);
					default:
						return Color.FromArgb(242, 193, 96);
				}
			}
		}


		internal OlapGridAxisControl(OlapGridControl gridControl, AxisOrientation orientation)
		{
            // Owner painting with double buffering; OnPaint draws the whole control itself.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            // When this registry key under the current user is missing, both fonts fall back to
            // Verdana; the InvestigatorOptions assignment below then overrides them in either
            // case.
            RegistryKey officeKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\12.0\Common", false);
            if (officeKey == null)
            {
                m_spreadsheetLabelFont = new System.Drawing.Font("Verdana", 10F);
                m_axisLabelFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold);
			}
			

            m_gridControl = gridControl;
			m_orientation = orientation;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Needed for the drag-enter, drag-over and drop handlers to receive dimensions,
			// measures and members.
			this.AllowDrop = true;
			
			m_axisLabelFont = InvestigatorOptions.GetInstance().AxisLabelFont;
			m_spreadsheetLabelFont = InvestigatorOptions.GetInstance().SpreadsheetLabelFont;

			// Multiline with AutoSize off lets OnRenameCalculatedMember size the box to the whole
			// cell; EndEdit strips any CR/LF before using the text.
			m_textEntryBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			m_textEntryBox.Font = AxisLabelFont;
			m_textEntryBox.AutoSize = false;

			m_textEntryBox.Multiline = true;
			this.Controls.Add(m_textEntryBox);

			// Return commits, Escape cancels, and losing focus commits or, if the commit reports
			// failure, cancels.
			m_textEntryBox.KeyDown += new KeyEventHandler(m_textEntryBox_KeyDown);
			m_textEntryBox.LostFocus += new System.EventHandler(m_textEntryBox_LostFocus);
			// Stays hidden until OnRenameCalculatedMember shows it.
			m_textEntryBox.Hide();
		}

		/// <summary>
		/// The designer container owns m_imageList, so disposing it releases the menu images.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OlapGridAxisControl));
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// m_imageList
			// 
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageList.Images.SetKeyName(0, "DrillDown");
			this.m_imageList.Images.SetKeyName(1, "DrillUp");
			this.m_imageList.Images.SetKeyName(2, "Exclude");
			this.m_imageList.Images.SetKeyName(3, "Isolate");
			this.m_imageList.Images.SetKeyName(4, "CalculatedMember");
			this.m_imageList.Images.SetKeyName(5, "ServerCalculatedMember");
			this.m_imageList.Images.SetKeyName(6, "Modified");
			this.m_imageList.Images.SetKeyName(7, "Delete");
			// 
			// OlapGridAxisControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "OlapGridAxisControl";
			this.Size = new System.Drawing.Size(669, 98);
			this.ResumeLayout(false);
		}
		#endregion

		internal Font SSLabelFont
		{
			get
			{
				return m_spreadsheetLabelFont;
			}
			set
			{
				m_spreadsheetLabelFont = value;
			}
		}

		internal Font AxisLabelFont
		{
			get
			{
				return m_axisLabelFont;
			}
			set
			{
				m_axisLabelFont = value;
			}
		}

		/// <summary>
		/// Counts distinct member unique names in one dimension across all positions, using
		/// ArrayList.Contains. Positions A/x, A/y, B/x give 2 for dimension 0. DrillDown uses it to
		/// estimate the expansion size.
		/// </summary>
		internal int UniqueCount(int ordinal)
		{
			ArrayList uniqueNames = new ArrayList();
			for(int i=0; i < m_positionCount; i++)
			{
				if(!uniqueNames.Contains(m_axisLabels[i, ordinal].UniqueName))
					uniqueNames.Add(m_axisLabels[i, ordinal].UniqueName);
			}
			return uniqueNames.Count;
		}
		
		/// <summary>
		/// Needs m_minLevelDepth to be filled by a subclass; after Clear the array is null.
		/// </summary>
		internal int GetMinimumLevelDepth(int membersOrdinal)
		{
			return m_minLevelDepth[membersOrdinal];
		}

		internal string GetSSCellAddress(int positionOrdinal, int memberOrdinal)
		{
			return GetSSCellAddress(positionOrdinal, memberOrdinal, -1, -1);
		}

		/// <summary>
		/// Builds a spreadsheet-style reference from this position's header label and the crossing
		/// axis's label for the member's dimension: a column axis gives position label then row
		/// label, a row axis gives column label then position label. When a second position and
		/// member are given, ":" and a second reference follow, forming a range.
		/// </summary>
		internal string GetSSCellAddress(int positionOrdinal1, int memberOrdinal1,
			int positionOrdinal2, int memberOrdinal2)
		{

			string retVal1 = GetSSAddress(positionOrdinal1, false);

			string refStr;
			if(m_orientation == AxisOrientation.Column)
			{
				refStr = GetSSAddress(positionOrdinal1, false) +
					OlapGridControl.Label(AxisOrientation.Row, memberOrdinal1);
			}
			else
			{
				refStr = OlapGridControl.Label(AxisOrientation.Column, memberOrdinal1) +
					GetSSAddress(positionOrdinal1, false);
			}
			if(positionOrdinal2 >= 0 && memberOrdinal2 >= 0)
			{
				if(m_orientation == AxisOrientation.Column)
				{
					refStr += ":" + GetSSAddress(positionOrdinal2, false) +
						OlapGridControl.Label(AxisOrientation.Row, memberOrdinal1);
				}
				else
				{
					refStr += ":" + OlapGridControl.Label(AxisOrientation.Column, memberOrdinal1) +
						GetSSAddress(positionOrdinal2, false);
				}
			}
			return refStr;
		}

		internal string GetSSAddress(int ordinal, bool addDollar)
		{
			return GetSSAddress(ordinal, ordinal, addDollar);
		}

		/// <summary>
		/// Returns "" for any ordinal outside the header array, and logs and returns "" on failure.
		/// With addDollar each label gets "$" appended and a range is joined by ":", so labels L1
		/// and L2 give "L1$:L2$"; without it the labels are concatenated. The pair is reordered so
		/// the lower ordinal comes first.
		/// </summary>
		internal string GetSSAddress(int ordinal1, int ordinal2, bool addDollar)
		{
			try
			{
				if(ordinal1 < 0 || ordinal1 > m_spreadsheetLabelCells.Length-1 ||
					ordinal2 < 0 || ordinal2 > m_spreadsheetLabelCells.Length-1)
					return "";

				if(ordinal1 == ordinal2)
				{
					if(addDollar)
						return m_spreadsheetLabelCells[ordinal1].Label + "$";
					else
						return m_spreadsheetLabelCells[ordinal1].Label;
				}

				int left = 0;
				int right = 0;
				if(ordinal1 > ordinal2)
				{
					right = ordinal1;
					left = ordinal2;
				}
				else
				{
					right = ordinal2;
					left = ordinal1;
				}

				if(addDollar)
					return m_spreadsheetLabelCells[left].Label + "$:" + m_spreadsheetLabelCells[right].Label + "$";
				else
					return m_spreadsheetLabelCells[left].Label + m_spreadsheetLabelCells[right].Label;
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Error);
				return "";
			}
        }

		/// <summary>
		/// Mirrors the cell matrix's selections onto the header cells. For maxState Inherited only
		/// earlier inherited marks are cleared, so explicit header selections survive; otherwise
		/// everything is cleared. The matrix column range is used for a column axis and the row
		/// range for a row axis.
		/// </summary>
		internal void SetMatrixSelections(CellMatrixControl matrix, CellBase.CellSelectionState maxState)
		{
			if(maxState == CellBase.CellSelectionState.Inherited)
				ClearInheritedSelections();
			else
				ClearAllSelections();

			foreach(object item in matrix.Selections)
			{
				int low = -1;
				int high = -1;
				MatrixSelection selection = (MatrixSelection)item;
				if(m_orientation == AxisOrientation.Column)
				{
					low = selection.LowestColumn;
					high = selection.HighestColumn;
				}
				else
				{
					low = selection.LowestRow;
					high = selection.HighestRow;
				}
				for(int i=low; i<=high; i++)
				{
					// Only headers that are NotSelected become Inherited, so a header the user
					// selected keeps its Selected state; outside spreadsheet mode nothing changes.
					if(m_gridControl.SpreadsheetMode &&
						m_spreadsheetLabelCells[i].SelectionState == CellBase.CellSelectionState.NotSelected)
					{
						m_spreadsheetLabelCells[i].SelectionState = CellBase.CellSelectionState.Inherited;
						Invalidate(m_spreadsheetLabelCells[i].DrawRect);
					}
				}
			}
		}

		/// <summary>
		/// Turns Inherited back into NotSelected on headers and labels and invalidates only the
		/// cells that changed. m_selections and the anchor are kept.
		/// </summary>
		private void ClearInheritedSelections()
		{
			for(int i=0; i<m_positionCount; i++)
			{
				if(m_gridControl.SpreadsheetMode &&
					m_spreadsheetLabelCells[i].SelectionState == CellBase.CellSelectionState.Inherited)
				{
					m_spreadsheetLabelCells[i].SelectionState = CellBase.CellSelectionState.NotSelected;
					Invalidate(m_spreadsheetLabelCells[i].DrawRect);
				}
				for(int j=0; j<m_dimensionCount; j++)
				{
					if(m_axisLabels[i, j].SelectionState == CellBase.CellSelectionState.Inherited)
					{
						m_axisLabels[i, j].SelectionState = CellBase.CellSelectionState.NotSelected;
						Invalidate(m_axisLabels[i, j].DrawRect);
					}
				}
			}
			m_selectionIndex = -1;
		}

		/// <summary>
		/// Resets every header and label to NotSelected and drops the anchor and the selection
		/// list; failures are logged, not thrown.
		/// </summary>
		internal void ClearAllSelections()
		{
			try
			{
				m_anchorCell = null;
				for(int i=0; i<m_positionCount; i++)
				{
					if(m_gridControl.SpreadsheetMode &&
						m_spreadsheetLabelCells[i].SelectionState != CellBase.CellSelectionState.NotSelected)
					{
						m_spreadsheetLabelCells[i].SelectionState = CellBase.CellSelectionState.NotSelected;
						Invalidate(m_spreadsheetLabelCells[i].DrawRect);
					}
					for(int j=0; j<m_dimensionCount; j++)
					{
						if(m_axisLabels[i, j].SelectionState != CellBase.CellSelectionState.NotSelected)
						{
							m_axisLabels[i, j].SelectionState = CellBase.CellSelectionState.NotSelected;
							Invalidate(m_axisLabels[i, j].DrawRect);
						}
					}
				}
				m_selectionIndex = -1;
				m_selections.Clear();
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Error);
			}
		}

        /// <summary>
        /// Removes all spreadsheet and caption cells and marks the axis control as empty.
        /// </summary>
        internal void Clear()
        {
            // we are not actively showing anything, let's make sure we aren't holding a bunch of objects
            m_dimensionCount = 0;
            // With both counts at zero, OnPaint shows the "no rows/columns" text when the axis
            // still has dimensions, and mouse handlers return early.
            m_positionCount = 0;
            m_minLevelDepth = null;
            m_spreadsheetLabelCells = null;
            m_axisLabels = null;
        }

        /// <summary>
        /// Populate or Repopulate the axis control with new spreadsheet cells, caption cells and expanded
        /// members based on the MDX query.
        /// </summary>
        /// <param name="g">Graphics object to be used for evaluating strings and determining cell 
        /// visibility</param>
		internal virtual void Populate(Graphics g)
		{
        }

        /// <summary>
        /// This method simply recalculates the spreadsheet and caption cell locations by examining
        /// cell heights and widths and new CellMatrix column and row locations.
        /// </summary>
        internal virtual void RePopulate()
		{
			// Subclasses must override; the base only throws.
			throw( new Exception("OlapGridAxisControl::RePopulate - must be inherited") );
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);

            // let's make sure the client area is repainted too
            Invalidate();
        }
        
		/// <summary>
		/// Raised with this control's orientation; skipped when nothing has subscribed.
		/// </summary>
		private void InvokeAxisSelected()
		{
			if(AxisSelectedEvent != null)
			{
                AxisSelectedEvent(this, new AxisSelectedEventArgs(m_orientation));
            }
        }
        
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			try
			{
				// Nothing is drawn while there is no investigator or it is executing a query.
				if(m_gridControl.Investigator == null || m_gridControl.Investigator.Executing == true)
                {
                    return;
                }
            
				base.OnPaint(e);

				// lowRow..lastRow is the range of positions to paint. A row axis takes the
				// matrix's visible rows and a column axis its visible columns; if the crossing
				// axis has no cells, all positions are used. lastRow is clamped to the last header
				// index, so 50 positions with lastRow 60 paint up to 49.
				int lowRow = 0;
				int lastRow = 0;
				if(m_spreadsheetLabelCells != null)
				{
					if(m_orientation == AxisOrientation.Row)
					{
						if(m_gridControl.ColumnCount > 0)
						{
							lowRow = m_gridControl.CellMatrixControl.LowRow;
							lastRow = m_gridControl.CellMatrixControl.HighRow;
						}
						else
						{
							lowRow = 0;
							lastRow = m_positionCount;
						}
					}
					else
					{
						if(m_gridControl.RowCount > 0)
						{
							lowRow = m_gridControl.CellMatrixControl.LowColumn;
							lastRow = m_gridControl.CellMatrixControl.HighColumn;
						}
						else
						{
							lowRow = 0;
							lastRow = m_positionCount;
						}
					}
					if(lastRow > m_spreadsheetLabelCells.Length - 1)
						lastRow = m_spreadsheetLabelCells.Length - 1;
				}

				SelectionAxis axis;
				if(m_orientation == AxisOrientation.Column)
					axis = m_gridControl.Investigator.ColumnAxis;
				else
					axis = m_gridControl.Investigator.RowAxis;

				// Three placeholder states come first: no dimensions on the axis, dimensions but
				// zero positions (with a hint when Non-Empty is on), and an invalid cell set. Each
				// draws a border and centred text instead of cells.
				if(axis.DimensionCount == 0)
				{
					Pen borderPen = new Pen(SSLabelBorderColor, 1);
					e.Graphics.DrawRectangle(borderPen, new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y,
                        this.ClientRectangle.Width-1, this.ClientRectangle.Height-1));
					borderPen.Dispose();

					Brush b = new SolidBrush(Color.Black);
					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					if(m_orientation == AxisOrientation.Row)
						e.Graphics.DrawString(NLS.GetString(56), new Font("Segoe", 8.5f), b, ClientRectangle, format);
					else
						e.Graphics.DrawString(NLS.GetString(55), new Font("Segoe", 8.5f), b, ClientRectangle, format);
					format.Dispose();
					b.Dispose();
				}
				else if(m_positionCount == 0 && axis.DimensionCount > 0)
				{
					Pen borderPen = new Pen(SSLabelBorderColor, 1);
					e.Graphics.DrawRectangle(borderPen, new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y,
                       this.ClientRectangle.Width-1, this.ClientRectangle.Height-1));
					borderPen.Dispose();

					Brush b = new SolidBrush(Color.Black);
					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					if(m_orientation == AxisOrientation.Row)
                    {
						if (axis.NonEmpty == true)
							e.Graphics.DrawString("No rows were returned\nUncheck the Non-Empty option to view selections", new Font("Segoe", 8.5f), b, ClientRectangle, format);
						else
							e.Graphics.DrawString("No rows were returned", new Font("Segoe", 8.5f), b, ClientRectangle, format);
					}
					else
                    {
						if (axis.NonEmpty == true)
							e.Graphics.DrawString("No columns were returned\nUncheck the Non-Empty option to view selections", new Font("Segoe", 8.5f), b, ClientRectangle, format);
						else
							e.Graphics.DrawString("No columns were returned", new Font("Segoe", 8.5f), b, ClientRectangle, format);
					}
					format.Dispose();
					b.Dispose();
				}
				else if(m_gridControl.Investigator.ValidCellSet == false)
				{
					Pen borderPen = new Pen(SSLabelBorderColor, 1);
					e.Graphics.DrawRectangle(borderPen, new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y,
						this.ClientRectangle.Width-1, this.ClientRectangle.Height-1));
					borderPen.Dispose();

					Brush b = new SolidBrush(Color.Black);
					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					if(m_orientation == AxisOrientation.Row)
						e.Graphics.DrawString(NLS.GetString(56), new Font("Segoe", 8.5f), b, ClientRectangle, format);
					else
						e.Graphics.DrawString(NLS.GetString(55), new Font("Segoe", 8.5f), b, ClientRectangle, format);
					format.Dispose();
					b.Dispose();
				}
				else
				{
					// Labels and headers are painted here only in spreadsheet mode. For each
					// visible position the header is painted, then the label in each dimension.
					if(m_gridControl.SpreadsheetMode)
					{
						for(int pos = lowRow; pos <= lastRow; pos++)
						{
							// Four neighbour slots are passed to Paint: a column axis fills slots
							// 0 and 2 with the previous and next position, a row axis fills slots
							// 1 and 3.
							CellBase[] cells = new CellBase[4];
							if(m_orientation == AxisOrientation.Column)
							{
								if(pos > 0)
									cells[0] = m_spreadsheetLabelCells[pos-1];
								if(pos < m_spreadsheetLabelCells.Length - 1)
									cells[2] = m_spreadsheetLabelCells[pos+1];
							}
							else
							{
								if(pos > 0)
									cells[1] = m_spreadsheetLabelCells[pos-1];
								if(pos < m_spreadsheetLabelCells.Length - 1)
									cells[3] = m_spreadsheetLabelCells[pos+1];
							}
							m_spreadsheetLabelCells[pos].Paint(e.Graphics, cells);

							cells = new CellBase[4];
							for(int dim=0; dim<m_dimensionCount; dim++)
							{
								if(m_orientation == AxisOrientation.Column)
								{
									if(pos > 0)
										cells[0] = m_axisLabels[pos-1, dim];
									if(pos < m_spreadsheetLabelCells.Length - 1)
										cells[2] = m_axisLabels[pos+1, dim];
								}
								else
								{
									if(pos > 0)
										cells[1] = m_axisLabels[pos-1, dim];
									// On a row axis the next neighbour skips over the label's
									// span: a label at position 4 with ColSpan 3 gets position 7,
									// if that lies inside the header array.
									if(m_axisLabels[pos, dim] != null &&
										pos + m_axisLabels[pos, dim].ColSpan - 1 < m_spreadsheetLabelCells.Length - 1)
										cells[3] = m_axisLabels[pos + m_axisLabels[pos, dim].ColSpan, dim];
								}
								if(m_axisLabels[pos, dim] != null)
									m_axisLabels[pos, dim].Paint(e.Graphics, cells);
							}
						}
					}

					// Drop marker for a dimension or measure drag: a translucent red line at the
					// start of band m_dragOrdinal, or two pixels inside the far edge when
					// inserting after the last band (ordinal equal to m_dimensionCount).
					if(m_dragOrdinal >= 0)
					{
						Pen p = new Pen(Color.FromArgb(150, Color.Red), 3);
						if(m_orientation == AxisOrientation.Column)
						{
							int height;
							if(m_dragOrdinal < m_dimensionCount)
								height = m_axisLabels[0, m_dragOrdinal].DrawRect.Y;
							else
								height = this.Height - 2;
							e.Graphics.DrawLine(p, 0, height, this.Width, height);
                        }
						else
						{
							int x;
							if(m_dragOrdinal < m_dimensionCount)
								x = m_axisLabels[0, m_dragOrdinal].DrawRect.X;
							else
								x = this.Width - 2;
							e.Graphics.DrawLine(p, x, 0, x, this.Height);
                        }
						p.Dispose();
					}

					// when mouse pointer moves over a caption cell, it needs to be drawn last so that
					// the drill down / up image is drawn over any grid lines that might be drawn later
					if(m_mouseOverCell != null && m_mouseOverCell is AxisLabelCell && m_spreadsheetLabelCells != null)
						((AxisLabelCell)m_mouseOverCell).PostPaint(e.Graphics, this.PositionCount);
				}
			}
            catch (Exception ex)
			{
				// The first paint failure is logged Fatal and sets SuppressErrorDialog; later ones
				// are logged as Error, so repeated repaint failures do not each log a fatal entry.
				if (m_gridControl.SuppressErrorDialog == false)
                {
					m_gridControl.SuppressErrorDialog = true;
					Logger.LogError(ex, CYNEZALogLevel.Fatal);
				}
				else
					Logger.LogError(ex, CYNEZALogLevel.Error);
			}
		}
        
        /// <summary>
        /// Returns a SelectionTree object that uses an index value into the axes dimension list
        /// based on ordinal into SelectionAxis
        /// </summary>
        /// <param name="ordinal">Ordinal into axes dimension list</param>
        /// <returns>SelectionTree for dimension</returns>
        internal SelectionTree GetSelectionTree(int ordinal)
		{
			try
			{
				if(m_orientation == AxisOrientation.Column)
					return m_gridControl.Investigator.ColumnAxis.GetDimensionByIndex(ordinal);
				else
					return m_gridControl.Investigator.RowAxis.GetDimensionByIndex(ordinal);
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
				throw ex;
			}
        }
        
		/// <summary>
		/// Hit test in client coordinates; returns null when the cell set is invalid or there are
		/// no dimensions. In spreadsheet mode a point inside the header strip (the first header's
		/// height for a column axis, width for a row axis) returns the first header whose far edge
		/// is at or past the point, or null beyond all of them.
		/// </summary>
		private CellBase GetCellFromLocation(Point e)
		{
			try
			{
				if(m_gridControl.Investigator.ValidCellSet == false ||
					m_dimensionCount <= 0)
					return null;

				CellBase cell = null;
				if(m_orientation == AxisOrientation.Column)
				{
					if(m_gridControl.SpreadsheetMode)
					{
						if(e.Y < m_spreadsheetLabelCells[0].DrawRect.Height)
						{
							for (int i=0; i<m_positionCount; i++)
							{
								if(m_spreadsheetLabelCells[i].DrawRect.Right >= e.X)
								{
									cell = m_spreadsheetLabelCells[i];
									break;
								}
							}
							return cell;
						}
					}
					// Otherwise the label matrix is scanned with a half-open test (left and top
					// inclusive, right and bottom exclusive).
					for (int i=0; i<m_positionCount; i++)
					{
						for(int j=0; j<m_dimensionCount; j++)
						{
							Rectangle rect = m_axisLabels[i,j].DrawRect;
							if(e.X >= rect.Left && e.X < rect.Right &&
								e.Y >= rect.Top && e.Y < rect.Bottom)
							{
								cell = m_axisLabels[i,j];
								break;
							}
                        }
                    }
                }
				else
				{
					if(m_gridControl.SpreadsheetMode)
					{
						if(e.X < m_spreadsheetLabelCells[0].DrawRect.Width)
						{
							for (int i=0; i<m_positionCount; i++)
							{
								if(m_spreadsheetLabelCells[i].DrawRect.Bottom >= e.Y)
								{
									cell = m_spreadsheetLabelCells[i];
									break;
								}
							}
							return cell;
						}
					}
					for (int i=0; i<m_positionCount; i++)
					{
						for(int j=0; j<m_dimensionCount; j++)
						{
							Rectangle rect = m_axisLabels[i,j].DrawRect;
							if(e.X >= rect.Left && e.X < rect.Right &&
								e.Y >= rect.Top && e.Y < rect.Bottom)
							{
								cell = m_axisLabels[i,j];
								break;
							}
						}
					}
				}
				return cell;
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
				throw ex;
			}
		}

		/// <summary>
		/// Keeps the hover state: on a change of cell the old one gets leave and the new one enter,
		/// both are repainted, and moves are forwarded in cell-local coordinates. While a button is
		/// held only m_mouseOverCell is updated, with no enter/leave calls.
		/// </summary>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if(m_positionCount <= 0)
					return;

				CellBase lastCell = m_mouseOverCell;
				m_mouseOverCell = GetCellFromLocation(new Point(e.X, e.Y));

				m_mouseLocation = e.Location;
				if(m_mouseDown == false)
				{
					if(m_mouseOverCell != null)
					{
						if(lastCell != null && m_mouseOverCell.Equals(lastCell) == false)
						{
							lastCell.OnMouseLeave();
							Invalidate(lastCell.DrawRect);

							m_mouseOverCell.OnMouseEnter();
							Invalidate(m_mouseOverCell.DrawRect);
						}
						else if(lastCell == null)
						{
							m_mouseOverCell.OnMouseEnter();
							Invalidate(m_mouseOverCell.DrawRect);
						}
						m_mouseOverCell.OnMouseMove(e.X - m_mouseOverCell.DrawRect.X, e.Y - m_mouseOverCell.DrawRect.Y);
					}
					else if(m_mouseOverCell == null && lastCell != null)
					{
						lastCell.OnMouseLeave();
						Invalidate(lastCell.DrawRect);
					}
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
        }

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
		}
        
		/// <summary>
		/// Leaving the control clears the hover cell and abandons any pending header resize.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			if(m_mouseOverCell != null)
			{
				m_mouseOverCell.OnMouseLeave();
				Invalidate(m_mouseOverCell.DrawRect);
				m_mouseOverCell = null;
				m_dragResize = null;
			}
		}

		/// <summary>
		/// Header cell whose far edge is being dragged; set in OnMouseDown and applied in
		/// OnMouseUp.
		/// </summary>
		SpreadsheetLabelCell m_dragResize = null;
		/// <summary>
		/// Modifier flags tracked by OnKeyDown and OnKeyUp, so they only change while this control
		/// has keyboard focus; OnDragDrop clears all three.
		/// </summary>
		private bool m_shift = false;
		private bool m_alt = false;
		private bool m_ctrl = false;

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if(m_gridControl.Investigator.ValidCellSet == false ||
					m_positionCount == 0)
					return;

				if(m_textEntryBox.Visible == true)
				{
					// An open rename is committed first, and cancelled if the commit reports
					// failure, so the press never acts under a visible edit box.
					if(EndEdit() == false)
						CancelEdit();
				}

				base.OnMouseDown (e);
				m_mouseDown = true;
				m_mouseDownLocation.X = e.X;
				m_mouseDownLocation.Y = e.Y;

				CellBase cell = GetCellFromLocation(e.Location);
				if(cell == null)
					return;

				if(cell is SpreadsheetLabelCell && m_mouseOverCell != null)
				{
					SpreadsheetLabelCell ssCell = (SpreadsheetLabelCell)cell;
					if(ssCell != null)
					{
						// DoResize decides from the cell-local point whether the press is on a
						// resize border. PrevCell means the border belongs to the previous header,
						// so a press near header 3's leading edge resizes header 2; at ordinal 0
						// there is no previous header and no resize.
						CellBase.DragEnum dType = ssCell.DoResize(e.X - m_mouseOverCell.DrawRect.X, e.Y - m_mouseOverCell.DrawRect.Y);
						if(dType != CellBase.DragEnum.None)
						{
							if(dType == CellBase.DragEnum.PrevCell)
							{
								if(ssCell.Ordinal > 0)
									ssCell  = m_spreadsheetLabelCells[ssCell.Ordinal - 1];
								else
									ssCell = null;
                            }
							m_dragResize = ssCell;

							// Only a column axis shows the split cursor, and OnMouseUp only
							// resizes columns.
							if(m_dragResize != null && m_orientation == AxisOrientation.Column)
								System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
						}
						else
							m_dragResize = null;
					}
				}
				else if(cell is AxisLabelCell)
				{
					AxisLabelCell alCell = (AxisLabelCell)cell;
					if(alCell != null)
					{
						// Presses in the middle of a label start a selection; presses within
						// ExpandWidth of the left edge or CalloutWidth of the right edge do not,
						// and are left to the cell's own click handling.
						if(e.X > alCell.DrawRect.Left + AxisLabelCell.ExpandWidth &&
							e.X < alCell.DrawRect.Right - AxisLabelCell.CalloutWidth)
						{
							m_selectionRect.X = e.X;
							m_selectionRect.Y = e.Y;
							m_selectionRect.Width = 0;
							m_selectionRect.Height = 0;

							// Without multi-select the whole grid's selections are cleared first,
							// so the new selection replaces them.
							if(m_multiSelect == false)
								m_gridControl.ClearSelections();

							SelectCells();

							Invalidate(GetInvalidateRect(m_currentSelection));
						}
					}

					// A left-button press with Shift, Ctrl or Alt held starts a member move drag,
					// only when an anchor exists and no override MDX is in use; OnDragOver and
					// OnDragDrop of a control on the same hierarchy handle it.
					if(m_gridControl.Investigator.OverrideMdx == null && e.Button == System.Windows.Forms.MouseButtons.Left)
					{
						if(m_shift || m_alt || m_ctrl)
						{
							if(m_anchorCell != null)
								DoDragDrop(new DragMember(DragMember.DragType.Move, alCell.HierarchyUniqueName, 
									alCell.UniqueName), DragDropEffects.Copy);
						}
					}
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Alt:
					m_alt = true;
					break;
				case System.Windows.Forms.Keys.ControlKey:
					m_ctrl = true;
					break;
				case System.Windows.Forms.Keys.ShiftKey:
					m_shift = true;
					break;
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp (e);
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Alt:
					m_alt = false;
					break;
				case System.Windows.Forms.Keys.ControlKey:
					m_ctrl = false;
					break;
				case System.Windows.Forms.Keys.ShiftKey:
					m_shift = false;
					break;
			}
		}

		/// <summary>
		/// Ends the press: the current selection stops being built and any pending header resize is
		/// applied. The new width is the pointer X minus the header's left edge, so a header at
		/// X=120 released at X=200 becomes 80 wide.
		/// </summary>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (e);
			m_mouseDown = false;
			m_mouseDownLocation.X = -1;
			m_mouseDownLocation.Y = -1;

			m_currentSelection = null;
			if(m_dragResize != null)
			{
                // Alt abandons the resize; Shift applies the width to every column through
                // ColumnWidth, otherwise only this column changes. A row axis only restores the
                // cursor.
                if (m_orientation == AxisOrientation.Column && !m_alt)
				{
                    if(m_shift)
					{
						m_gridControl.ColumnWidth = e.X - m_dragResize.DrawRect.X;
						m_gridControl.Redraw();
					}
					else
					{
						m_gridControl.SetColumnWidth(this.m_dragResize.Ordinal,
							e.X - m_dragResize.DrawRect.X);
						m_gridControl.Redraw();
					}
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				m_dragResize = null;
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);
			// Drills down on the current anchor, which the preceding press set through
			// SelectCells.
			DrillDown();
		}
        
		/// <summary>
		/// Reports what was clicked to the grid. A header click, a press that started no selection,
		/// or a right click goes down the first branch; a left click that built a selection goes
		/// down the second. Every path that reaches the end raises AxisSelected.
		/// </summary>
		protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				base.OnMouseClick (e);
				if(m_gridControl.Investigator == null ||
					m_gridControl.Investigator.ValidCellSet == false ||
					m_dimensionCount <= 0)
					return;

				CellBase cell = GetCellFromLocation(new Point(e.X, e.Y));
				if(cell == null)
					return;

				if(m_currentSelection == null || e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					// A header click selects the whole matrix column or row, records the ordinal,
					// clears the plugin context and reports the "$"-suffixed address together with
					// the subclass's MDX address.
					if( cell.GetType() == typeof(SpreadsheetLabelCell) )
					{
						m_gridControl.ClearSelections();
						SpreadsheetLabelCell ssCell = (SpreadsheetLabelCell)cell;
						ssCell.SelectionState = CellBase.CellSelectionState.Selected;
						Invalidate(ssCell.DrawRect);
						
						if(m_orientation == AxisOrientation.Column)
							m_gridControl.SelectColumn(((SpreadsheetLabelCell)cell).Ordinal);
						else
							m_gridControl.SelectRow(((SpreadsheetLabelCell)cell).Ordinal);

						m_selectionIndex = ssCell.Ordinal;

						Investigator.SetPluginContext(null);
 						m_gridControl.InvokeSelectionChanged(this,
 							new OlapGridControl.SelectionChangedEventArgs(GetSSAddress(ssCell.Ordinal, true),
 							GetMdxAddress(ssCell.Ordinal)));
					}
					else if(cell is AxisLabelCell)
					{
						// A label click outside the selecting region sets the plugin context to
						// that member and forwards the click in cell-local coordinates.
						AxisLabelCell alCell = (AxisLabelCell)cell;
						Investigator.SetPluginContext(new SelectionContext(alCell.HierarchyUniqueName, alCell.UniqueName));
						alCell.OnMouseClick(e.X - m_mouseOverCell.DrawRect.X, e.Y - m_mouseOverCell.DrawRect.Y, 
							e.Button, e.Location);
					}
				}
				else if(m_currentSelection != null && m_currentSelection.Selections != null)
				{
					// One selected label reports its address and unique name, with an extra true
					// argument when its selection tree marks it as calculated.
					if(m_currentSelection.Selections.Count == 1)
					{
						AxisLabelCell alCell = (AxisLabelCell)m_currentSelection.Selections[0];
						if(alCell != null)
						{
							Investigator.SetPluginContext(new SelectionContext(alCell.HierarchyUniqueName, alCell.UniqueName));
							if(GetSelectionTree(alCell.MemberOrdinal).IsCalculatedNode(alCell.UniqueName))
							{
								m_gridControl.InvokeSelectionChanged(this,
									new OlapGridControl.SelectionChangedEventArgs(GetSSCellAddress(alCell.PositionOrdinal,
									alCell.MemberOrdinal), alCell.UniqueName, true));
							}
							else
							{
								m_gridControl.InvokeSelectionChanged(this,
									new OlapGridControl.SelectionChangedEventArgs(GetSSCellAddress(alCell.PositionOrdinal,
									alCell.MemberOrdinal), alCell.UniqueName));
							}
						}
					}
					else
					{
						// Several labels are reported as "(" + addresses + ")" and "{" + unique
						// names + "}", each comma-separated, so two cells give "(r1, r2)" and
						// "{m1, m2}"; the plugin context uses the anchor.
						string refStr = "";
						string exStr = "";

						for(int i=0; i < m_currentSelection.Selections.Count; i++)
						{
							AxisLabelCell alCell = (AxisLabelCell)m_currentSelection.Selections[i] ;
							if(alCell != null)
							{
								if(i>0)
								{
									refStr += ", ";
									exStr += ", ";
								}
								refStr += GetSSCellAddress(alCell.PositionOrdinal, alCell.MemberOrdinal);
								exStr += alCell.UniqueName;
							}
						}
						Investigator.SetPluginContext(new SelectionContext(m_anchorCell.HierarchyUniqueName, m_anchorCell.UniqueName));
						m_gridControl.InvokeSelectionChanged(this,
							new OlapGridControl.SelectionChangedEventArgs("(" + refStr + ")", "{" + exStr + "}"));
					}
				}

				InvokeAxisSelected();
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}

		/// <summary>
		/// Rebuilds m_currentSelection from the cells touching m_selectionRect. The old anchor is
		/// demoted to Inherited first; the selection object is reused, or created and appended to
		/// m_selections.
		/// </summary>
		private void SelectCells()
		{
			try
			{
				if(m_gridControl.Investigator.ValidCellSet == false ||
					m_positionCount == 0)
					return;

				if(m_anchorCell != null)
				{
					m_anchorCell.SelectionState = CellBase.CellSelectionState.Inherited;
					Invalidate(m_anchorCell.DrawRect);
				}

				Rectangle selectionRect = m_selectionRect;

				if(m_selectionRect.Width < 0)
				{
					selectionRect.X = m_selectionRect.X + m_selectionRect.Width;
					selectionRect.Width = -m_selectionRect.Width;
				}

				if(m_selectionRect.Height < 0)
				{
					selectionRect.Y = m_selectionRect.Y + m_selectionRect.Height;
					selectionRect.Height = -m_selectionRect.Height;
				}

				if(m_currentSelection == null)
				{
					m_currentSelection = new AxisSelection();
					m_selections.Add(m_currentSelection);
				}
				else
					m_currentSelection.Clear();

				m_anchorCell = null;

				for(int i=0; i < m_positionCount; i++)
				{
					for(int j=0; j<m_dimensionCount; j++)
					{
						// The overlap test includes edges, so a point exactly on a shared border
						// matches the cells on both sides.
						if(m_selectionRect.Left <= m_axisLabels[i,j].DrawRect.Right &&
							m_selectionRect.Top <= m_axisLabels[i,j].DrawRect.Bottom &&
							m_selectionRect.Right >= m_axisLabels[i,j].DrawRect.Left &&
							m_selectionRect.Bottom >= m_axisLabels[i,j].DrawRect.Top)
						{
							// The first matching cell in position-then-dimension order becomes the
							// anchor and is Selected; later matches join as Inherited unless
							// already present.
							if(m_anchorCell == null)
							{
								m_anchorCell = m_axisLabels[i,j];
								m_currentSelection.Add(m_axisLabels[i,j], CellBase.CellSelectionState.Selected);
							}
							else if(m_currentSelection.Contains(m_axisLabels[i,j]) == false)
								m_currentSelection.Add(m_axisLabels[i,j], CellBase.CellSelectionState.Inherited);

							// A match in dimension 0 also marks that position's header as
							// Inherited.
							if(j==0)
							{
								m_spreadsheetLabelCells[i].SelectionState = CellBase.CellSelectionState.Inherited;
								Invalidate(m_spreadsheetLabelCells[i].DrawRect);
							}
                        }
					}
				}
				
				if(SelectionsChangedEvent != null)
					SelectionsChangedEvent(this, EventArgs.Empty);
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
        }
        
		/// <summary>
		/// Selects one whole dimension: every position's label in it joins a fresh selection as
		/// Inherited. The grid is told the crossing-axis label plus "$" and the expression
		/// "&lt;hierarchy&gt;.CurrentMember". ClearAllSelections leaves the anchor null afterwards.
		/// </summary>
		internal void SelectHierarchy(int ordinal)
		{
			try
			{
				ClearAllSelections();

				m_currentSelection = new AxisSelection();
				m_selections.Add(m_currentSelection);
				for(int i=0; i < m_positionCount; i++)
					m_currentSelection.Add(m_axisLabels[i, ordinal], CellBase.CellSelectionState.Inherited);

				Invalidate(GetInvalidateRect(m_currentSelection));

				AxisOrientation refOrientation = AxisOrientation.Column;
				if(m_orientation == AxisOrientation.Column)
					refOrientation = AxisOrientation.Row;

				Investigator.SetPluginContext(new SelectionContext(m_axisLabels[0, ordinal].HierarchyUniqueName));
				m_gridControl.InvokeSelectionChanged(this,
					new OlapGridControl.SelectionChangedEventArgs(OlapGridControl.Label(refOrientation, ordinal) + "$",
					GetSelectionTree(ordinal).HierarchyUniqueName + ".CurrentMember"));
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}
        
		/// <summary>
		/// Bounding box, padded by 2 pixels on every side, of all labels whose state is not
		/// NotSelected. The variable named right ends as the smallest Left, left as the largest
		/// Right, bottom as the smallest Top and top as the largest Bottom, each starting from the
		/// control's own bounds.
		/// </summary>
		private Rectangle GetInvalidateRect(AxisSelection selection)
		{
			try
			{
				int right = Right;
				int left = Left;
				int bottom = Bottom;
				int top = Top;
				for(int i=0; i<m_positionCount; i++)
				{
					for(int j=0; j<m_dimensionCount; j++)
					{
						if(m_axisLabels[i,j].SelectionState != CellBase.CellSelectionState.NotSelected)
						{
							if(m_axisLabels[i,j].DrawRect.Left < right)
								right = m_axisLabels[i,j].DrawRect.Left;
							if(m_axisLabels[i,j].DrawRect.Right > left)
								left = m_axisLabels[i,j].DrawRect.Right;
							if(m_axisLabels[i,j].DrawRect.Top < bottom)
								bottom = m_axisLabels[i,j].DrawRect.Top;
							if(m_axisLabels[i,j].DrawRect.Bottom > top)
								top = m_axisLabels[i,j].DrawRect.Bottom;
						}
					}
                }
                
				return new Rectangle(right-2, bottom-2, left - right + 4, top - bottom + 4);
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
				throw ex;
			}
        }
        
		/// <summary>
		/// Base returns null; subclasses supply the MDX for a header ordinal, which OnMouseClick
		/// sends with the selection-changed notification.
		/// </summary>
		internal virtual string GetMdxAddress(int ordinal)
		{
			return null;
        }
        
		/// <summary>
		/// Maps a point to an insertion slot by scanning bands from last to first and returning i+1
		/// for the first band whose midpoint lies before the point. With column bands at Y 0-20 and
		/// 20-40, Y=35 gives 2, Y=25 gives 1 and Y=5 gives 0. Returns -1 with no dimensions or on
		/// failure.
		/// </summary>
		private int DragOrdinal(Point point)
		{
			try
			{
				if(m_dimensionCount == 0)
					return -1;

				if(m_orientation == AxisOrientation.Column)
				{
					for(int i=m_dimensionCount-1; i>=0; i--)
					{
						if(point.Y > (m_axisLabels[0, i].DrawRect.Y + m_axisLabels[0, i].DrawRect.Height/2))
						{
							return (i+1);
						}
					}
				}
				else if(m_orientation == AxisOrientation.Row)
				{
					for(int i=m_dimensionCount-1; i>=0; i--)
					{
						if(point.X > (m_axisLabels[0, i].DrawRect.X + m_axisLabels[0, i].DrawRect.Width/2))
						{
							return (i+1);
						}
					}
                }
                
				return 0;
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
				return -1;
			}
        }

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			try
			{
				m_mouseLocation = PointToClient(new Point(drgevent.X, drgevent.Y));
				m_mouseOverCell = GetCellFromLocation(new Point(m_mouseLocation.X, m_mouseLocation.Y));

				base.OnDragOver (drgevent);
				// Dimension and measure drags always allow Copy; the slot is recomputed and the
				// whole control repainted only when it changes, so the marker moves without
				// constant repaints.
				if(drgevent.Data.GetDataPresent(typeof(SelectionTree)) == true ||
					drgevent.Data.GetDataPresent(typeof(DragMeasure)) == true)
				{
					drgevent.Effect = DragDropEffects.Copy;

					int ordinal = DragOrdinal(PointToClient(new Point(drgevent.X, drgevent.Y)));
					if(ordinal != m_dragOrdinal)
					{
						m_dragOrdinal = ordinal;


						Invalidate();
					}
				}
				else if(drgevent.Data.GetDataPresent(typeof(DragMember)) == true)
				{
					// A member drag is accepted only over a different member of the same
					// hierarchy; the cell positions its drop indicator from the cell-local point,
					// and the cell plus a 2-pixel margin is repainted.
					if(m_mouseOverCell is AxisLabelCell)
					{
						AxisLabelCell mouseCell = (AxisLabelCell)m_mouseOverCell;
						DragMember dragMember = (DragMember)drgevent.Data.GetData(typeof(DragMember));
						if(mouseCell.HierarchyUniqueName == dragMember.HierarchyUniqueName &&
							mouseCell.UniqueName != dragMember.MemberUniqueName)
						{
							drgevent.Effect = DragDropEffects.Copy;
							mouseCell.SetDropIndicator(m_mouseLocation.X - m_mouseOverCell.DrawRect.X,
								m_mouseLocation.Y - m_mouseOverCell.DrawRect.Y);
							Invalidate(new Rectangle(m_mouseOverCell.DrawRect.X-2, m_mouseOverCell.DrawRect.Y-2, m_mouseOverCell.DrawRect.Width+4, m_mouseOverCell.DrawRect.Height+4));
						}
						else
							drgevent.Effect = DragDropEffects.None;
					}
					else
						drgevent.Effect = DragDropEffects.None;
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			try
			{
				base.OnDragEnter(drgevent);
				if(drgevent.Data.GetDataPresent(typeof(SelectionTree)) == true ||
					drgevent.Data.GetDataPresent(typeof(DragMeasure)) == true)
				{
					drgevent.Effect = DragDropEffects.Copy;

					int ordinal = DragOrdinal(PointToClient(new Point(drgevent.X, drgevent.Y)));
					if(ordinal != m_dragOrdinal)
					{
						m_dragOrdinal = ordinal;
						Invalidate();
					}
				}
				else if(drgevent.Data.GetDataPresent(typeof(DragMember)) == true)
				{
					// Member drags are accepted here without a target check; OnDragOver then
					// narrows the effect per cell.
					drgevent.Effect = DragDropEffects.Copy;
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
        }

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);
			// Clears the slot so OnPaint stops drawing the marker.
			m_dragOrdinal = -1;
			Invalidate();
        }
        
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			try
			{
				m_mouseLocation = PointToClient(new Point(drgevent.X, drgevent.Y));
				m_mouseOverCell = GetCellFromLocation(new Point(m_mouseLocation.X, m_mouseLocation.Y));

				base.OnDragDrop(drgevent);
				if(drgevent.Data.GetDataPresent(typeof(SelectionTree)) == true)
				{
					SelectionTree selTree = (SelectionTree)drgevent.Data.GetData(typeof(SelectionTree));
				
					// The dropped tree's selections are first synced from its current axis tuple,
					// so its current selection travels with it.
					if(selTree.Axis != null)
						selTree.SetSelections(selTree.Axis.SelectedTuple.GetList(selTree.Axis.IndexOfDimension(selTree)));

					if(m_orientation == AxisOrientation.Column)
                    {
						if(selTree.Axis != null && selTree.Axis.Axis == AxisOrientation.Column)
						{
							// A tree already on this axis is removed with change notifications
							// suppressed and the slot is decremented when positive. With
							// dimensions [A, B, C], dropping A at slot 2 removes A to give [B, C]
							// and inserts at 1, giving [B, A, C].
							m_gridControl.Investigator.SuppressInvokeChange = true;
							m_gridControl.Investigator.ColumnAxis.RemoveDimension(selTree);
							if(m_dragOrdinal > 0)
								--m_dragOrdinal;
							m_gridControl.Investigator.SuppressInvokeChange = false;
						}
						m_gridControl.Investigator.ColumnAxis.AddDimension(selTree, m_dragOrdinal);
                    }
					else
					{
						if(selTree.Axis != null && selTree.Axis.Axis == AxisOrientation.Row)
						{
							m_gridControl.Investigator.SuppressInvokeChange = true;
							m_gridControl.Investigator.RowAxis.RemoveDimension(selTree);
							if(m_dragOrdinal > 0)
								--m_dragOrdinal;
							m_gridControl.Investigator.SuppressInvokeChange = false;
						}
						m_gridControl.Investigator.RowAxis.AddDimension(selTree, m_dragOrdinal);
                    }
				}
				else if(drgevent.Data.GetDataPresent(typeof(DragMeasure)) == true)
                {
					// The measures tree takes its selections from this axis when it already sits
					// here and is cleared otherwise; the dragged measure is then selected and the
					// tree moved or added by the same rule as a dimension.
					SelectionTree selTree = ((DragMeasure)drgevent.Data.GetData(typeof(DragMeasure))).MeasureDimension;

					if(selTree.Axis == null)
						selTree.ClearSelections();
					else if(selTree.Axis.Axis == this.SelectionAxis.Axis)
						selTree.SetSelections(this.SelectionAxis.SelectedTuple.GetList(this.SelectionAxis.IndexOfDimension(selTree)));
					else
						selTree.ClearSelections();


					string measureId = ((DragMeasure)drgevent.Data.GetData(typeof(DragMeasure))).MeasureUniqueName;
					SelectionTreeNode node = selTree.FindNode(measureId);
					if(node != null)
						selTree.Select(node, SelectionState.Selected);

					if(m_orientation == AxisOrientation.Column)
					{
						if(selTree.Axis != null && selTree.Axis.Axis == AxisOrientation.Column)
						{
							m_gridControl.Investigator.ColumnAxis.RemoveDimension(selTree);
							if(m_dragOrdinal > 0)
								--m_dragOrdinal;
						}
						m_gridControl.Investigator.ColumnAxis.AddDimension(selTree, m_dragOrdinal);
					}
					else
					{
						if(selTree.Axis != null && selTree.Axis.Axis == AxisOrientation.Row)
						{
							m_gridControl.Investigator.RowAxis.RemoveDimension(selTree);
							if(m_dragOrdinal > 0)
								--m_dragOrdinal;
						}
						m_gridControl.Investigator.RowAxis.AddDimension(selTree, m_dragOrdinal);
					}
				}
				else if(drgevent.Data.GetDataPresent(typeof(DragMember)) == true)
				{
					DragMember dragMember = (DragMember)drgevent.Data.GetData(typeof(DragMember));
					AxisLabelCell mouseCell = (AxisLabelCell)m_mouseOverCell;

					SelectionAxis axis;
					if(Orientation == AxisOrientation.Column)
						axis = m_gridControl.Investigator.ColumnAxis;
					else
						axis = m_gridControl.Investigator.RowAxis;

					if(dragMember.MemberUniqueName != mouseCell.UniqueName)
					{
                        // SetDropIndicator returning 0 chooses MoveSelection with true, any other
                        // value chooses false; a QueryExpanded result shows an information box.
                        if (mouseCell.SetDropIndicator(m_mouseLocation.X - m_mouseOverCell.DrawRect.X, m_mouseLocation.Y - m_mouseOverCell.DrawRect.Y) == 0)
						{
							SelectionAxis.MoveResult result = axis.MoveSelection(dragMember.HierarchyUniqueName, dragMember.MemberUniqueName, mouseCell.UniqueName, true);
							if(result == SelectionAxis.MoveResult.QueryExpanded)
							{
								MessageBox.Show(NLS.GetString(110), NLS.GetString(95),
									MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
						else
						{
							SelectionAxis.MoveResult result = axis.MoveSelection(dragMember.HierarchyUniqueName, dragMember.MemberUniqueName, mouseCell.UniqueName, false);
							if(result == SelectionAxis.MoveResult.QueryExpanded)
							{
								MessageBox.Show(NLS.GetString(110), NLS.GetString(95),
									MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
					}
				}
				// Whatever was dropped, the slot, modifier flags and pressed state are reset and
				// AxisSelected is raised.
				m_dragOrdinal = -1;
				m_alt = false;
				m_ctrl = false;
				m_shift = false;
				m_mouseDown = false;
				InvokeAxisSelected();
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}

		internal void OnDrillDown(object sender, System.EventArgs args)
		{
			DrillDown();
		}

		private void DrillDown()
		{
			try
			{
				if(m_anchorCell != null && m_anchorCell.ChildCount > 0)
				{
					int uniqueCount = UniqueCount(m_anchorCell.MemberOrdinal);
					// Estimates the number of new positions as positions per distinct anchor
					// member times the anchor's child count, using integer division: 40 positions
					// with 4 distinct members and 25 children give 10 * 25 = 250, which exceeds
					// the default threshold of 100 and asks first.
					int expandCount = (m_positionCount/uniqueCount) * m_anchorCell.ChildCount;
					
					DialogResult result = DialogResult.Yes;
					if(expandCount > m_expandWarningThreshold)
					{
						result = MessageBox.Show(NLS.GetString(111, expandCount.ToString()), NLS.GetString(54),
							MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					}

					if(result == DialogResult.Yes)
					{
						SelectionTree sTree = GetSelectionTree(m_anchorCell.MemberOrdinal);

						// The anchor dimension's selection list is replaced by a single item
						// asking for the anchor's children, then written back into the selected
						// tuple.
						SelectionList list = sTree.Axis.SelectedTuple.GetList(sTree.Axis.IndexOfDimension(sTree));
						list.Clear();
						list.Add(new SelectionListItem(sTree.HierarchyUniqueName, m_anchorCell.UniqueName, m_anchorCell.Caption, m_anchorCell.LevelDepth, SelectionState.Children));

						this.SelectionAxis.SelectedTuple.SetList(list, m_anchorCell.MemberOrdinal);
					}
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
        }

        internal void OnDrillUp(object sender, System.EventArgs args)
        {
			try
			{
				// Only members below the top level can drill up. The list becomes the parent with
				// Siblings state at one level higher, and the parent's unique name also serves as
				// the caption.
				if(m_anchorCell != null && m_anchorCell.LevelDepth > 0)
					{
					SelectionTree sTree = GetSelectionTree(m_anchorCell.MemberOrdinal);

					SelectionList list = sTree.Axis.SelectedTuple.GetList(sTree.Axis.IndexOfDimension(sTree));
					list.Clear();
					list.Add(new SelectionListItem(sTree.HierarchyUniqueName, m_anchorCell.ParentUniqueName, m_anchorCell.ParentUniqueName, m_anchorCell.LevelDepth - 1, SelectionState.Siblings));

					this.SelectionAxis.SelectedTuple.SetList(list, m_anchorCell.MemberOrdinal);
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
        }
        
        internal void OnIsolate(object sender, System.EventArgs args)
        {
			try
			{
				// Replaces the dimension's list with the anchor alone, in Selected state.
				if(m_anchorCell != null)
				{
					SelectionTree sTree = GetSelectionTree(m_anchorCell.MemberOrdinal);

					SelectionList list = sTree.Axis.SelectedTuple.GetList(sTree.Axis.IndexOfDimension(sTree));
					list.Clear();
					list.Add(new SelectionListItem(sTree.HierarchyUniqueName, m_anchorCell.UniqueName, m_anchorCell.Caption, m_anchorCell.LevelDepth, SelectionState.Selected));

					this.SelectionAxis.SelectedTuple.SetList(list, m_anchorCell.MemberOrdinal);
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}

		internal void OnExclude(object sender, System.EventArgs args)
		{
			try
			{
				// Unlike drill and isolate, the list is kept and an Exclude item covering the
				// anchor and its descendants is appended; top-level members are left alone.
				if(m_anchorCell != null && m_anchorCell.LevelDepth > 0)
				{
					SelectionTree sTree = GetSelectionTree(m_anchorCell.MemberOrdinal);

					SelectionList list = this.SelectionAxis.SelectedTuple.GetList(m_anchorCell.MemberOrdinal);
					list.Add(new SelectionListItem(sTree.HierarchyUniqueName, m_anchorCell.UniqueName, m_anchorCell.Caption, m_anchorCell.LevelDepth, SelectionState.PlusDescendants, null, SelectionListItem.SelectionListItemType.Member, SelectionInclusion.Exclude));


					this.SelectionAxis.SelectedTuple.SetList(list, m_anchorCell.MemberOrdinal);
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}
		
        internal void OnExcludeSingleTuple(object sender, System.EventArgs args)
		{
            // Excludes exactly this position's leading tuple; the key and the expression have the
            // same text, "(m0, m1, ...)".
            List<String> members = GetTupleValues(m_anchorCell.PositionOrdinal, m_anchorCell.MemberOrdinal);
            String exclusion = "";
            for (int i = 0; i < members.Count; i++)
            {
                if (i > 0)
                    exclusion += ", ";
                exclusion += members[i];
            }
            exclusion = "(" + exclusion + ")";
            this.SelectionAxis.SetExclude(GetTuple(m_anchorCell.PositionOrdinal, m_anchorCell.MemberOrdinal), exclusion);
        }

        /// <summary>
        /// Builds an exclusion that keeps the members before the anchor's dimension, takes the
        /// anchor's descendants in its own dimension and every member of later dimensions. On a
        /// three-dimension axis with the anchor in dimension 1 this gives "(m0,
        /// Descendants(m1,,AFTER), H2.AllMembers)".
        /// </summary>
        internal void OnExcludeGroupDetail(object sender, System.EventArgs args)
        {
            List<String> members = GetTupleValues(m_anchorCell.PositionOrdinal, m_anchorCell.MemberOrdinal);
            String exclusion = "";
            for (int i = 0; i < this.SelectionAxis.DimensionCount; i++)
            {
                if (i < members.Count)
                {
                    // we know we have a specific tuple value from axis 
                    if (i > 0)
                        exclusion += ", ";
                    if (i == m_anchorCell.MemberOrdinal)
                    {
                        exclusion += "Descendants(" + members[i] + ",,AFTER)";
                    }
                    else
                        exclusion += members[i];
                }
                else
                {
                    exclusion += ", ";
                    exclusion += this.SelectionAxis.GetDimensionByIndex(i).HierarchyUniqueName + ".AllMembers";
                }
            }
            exclusion = "(" + exclusion + ")";
            this.SelectionAxis.SetExclude(GetTuple(m_anchorCell.PositionOrdinal, m_anchorCell.MemberOrdinal), exclusion);
        }
        internal void OnExcludeGroupDetailAll(object sender, System.EventArgs args)
        {
            // Applies the group-detail exclusion to every position whose label in the anchor's
            // dimension has the anchor's unique name. Change notifications are suppressed so the
            // loop does not trigger one per SetExclude.
            this.m_gridControl.Investigator.SuppressInvokeChange = true;
            for (int posCount=0; posCount < m_spreadsheetLabelCells.Length; posCount++)
            {
                AxisLabelCell cell = m_axisLabels[posCount, m_anchorCell.MemberOrdinal];
                if (cell.UniqueName == m_anchorCell.UniqueName)
                {

                    List<String> members = GetTupleValues(cell.PositionOrdinal, m_anchorCell.MemberOrdinal);
                    String exclusion = "";
                    for (int i = 0; i < this.SelectionAxis.DimensionCount; i++)
                    {
                        if (i < members.Count)
                        {
                            // we know we have a specific tuple value from axis 
                            if (i > 0)
                                exclusion += ", ";
                            if (i == cell.MemberOrdinal)
                            {
                                exclusion += "Descendants(" + members[i] + ",,AFTER)";
                            }
                            else
                                exclusion += members[i];
                        }
                        else
                        {
                            exclusion += ", ";
                            exclusion += this.SelectionAxis.GetDimensionByIndex(i).HierarchyUniqueName + ".AllMembers";
                        }
                    }
                    exclusion = "(" + exclusion + ")";
                    // If the last position matches, suppression ends just before its SetExclude;
                    // otherwise the check after the loop ends it and calls InvokeChange once. With
                    // matches at positions 2 and 9 of 10, position 2 is suppressed and position 9
                    // is not.
                    if (posCount == m_spreadsheetLabelCells.Length - 1)
                        this.m_gridControl.Investigator.SuppressInvokeChange = false;
                    
                    this.SelectionAxis.SetExclude(GetTuple(cell.PositionOrdinal, m_anchorCell.MemberOrdinal), exclusion);
                }
            }
            if (m_axisLabels[m_spreadsheetLabelCells.Length - 1, m_anchorCell.MemberOrdinal].UniqueName != m_anchorCell.UniqueName)
            {
                this.m_gridControl.Investigator.SuppressInvokeChange = false;
                this.m_gridControl.Investigator.InvokeChange(EventArgs.Empty);
            }
        }
        internal void OnClearTupleExclusion(object sender, System.EventArgs args)
        {
            String tuple = GetTuple(m_anchorCell.PositionOrdinal, m_anchorCell.MemberOrdinal);
            this.SelectionAxis.ClearExclusion(tuple);
        }
        internal void OnClearExclusions(object sender, System.EventArgs args)
        {
            // Drops every exclusion on this axis, not just the anchor's tuple.
            this.SelectionAxis.ClearExclusions();
        }

		internal void OnSelectFields(object sender, System.EventArgs args)
		{
			try
			{
				SelectionTree sTree = this.GetSelectionTree(m_anchorCell.MemberOrdinal);
				// The tree is loaded from the tuple's list when the two are different objects, so
				// the dialog opens on the axis's current selection; OK writes the dialog's result
				// back.
				if (this.SelectionAxis.SelectedTuple.GetList(m_anchorCell.MemberOrdinal) != sTree.GetSelections(false))
				{
					sTree.SetSelections(this.SelectionAxis.SelectedTuple.GetList(m_anchorCell.MemberOrdinal));
				}
				if(sTree.ShowSelectionDialog(true) == DialogResult.OK)
				{
					this.SelectionAxis.SelectedTuple.SetList(sTree.GetSelections(false), m_anchorCell.MemberOrdinal);
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}

		internal void OnInsertCalculatedMember(object sender, System.EventArgs args)
		{
			try
			{
				SelectionAxis selectionAxis = this.SelectionAxis;
				SelectionTree sTree = selectionAxis.GetDimensionByIndex(m_anchorCell.MemberOrdinal);

				SelectionTreeNode parentNode = null;
				if(m_anchorCell.ParentUniqueName != null && m_anchorCell.ParentUniqueName != m_anchorCell.UniqueName)
					parentNode = sTree.FindNode(m_anchorCell.ParentUniqueName);

				// Finds the first number N whose name "<hierarchy>.[<text> N]" is not taken,
				// checking client calculated members first and then server calculated ones.
				int nameInc = 1;
				while(sTree.CalculatedNodes.Keys.Contains(sTree.HierarchyUniqueName + ".[" + NLS.GetString(112) + " " +
					nameInc.ToString() + "]"))
					++nameInc;

				while(sTree.ServerCalculatedNodes.Keys.Contains(sTree.HierarchyUniqueName + ".[" + NLS.GetString(112) + " " +
					nameInc.ToString() + "]"))
					++nameInc;

				CalculatedMember cm = new CalculatedMember(sTree, parentNode, NLS.GetString(112) + " " +
					nameInc.ToString());
				sTree.AddCalculatedNode(cm);
				sTree.Select(cm, SelectionState.Selected);

				SelectionTuple selectedTuple = selectionAxis.SelectedTuple;
				SelectionList list = selectedTuple.GetList(m_anchorCell.MemberOrdinal);
				int inserted = -1;
				for(int i=0; i<list.Count; i++)
				{
					if(list.GetByIndex(i).UniqueName == m_anchorCell.UniqueName)
					{
						inserted = i;
						break;
					}
				}
				// The new member goes just before the anchor in the list when the anchor is found
				// there; otherwise it is appended.
				if(inserted >= 0)
					list.Insert(inserted, new SelectionListItem(cm.SelectionTree.HierarchyUniqueName, cm.UniqueName, cm.Caption, SelectionState.Selected));
				else
					list.Add(new SelectionListItem(cm.SelectionTree.HierarchyUniqueName, cm.UniqueName, cm.Caption, 0, SelectionState.Selected));
				selectedTuple.SetList(list, m_anchorCell.MemberOrdinal);
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}

		internal void OnInsertServerCalculation(object sender, System.EventArgs args)
		{
			try
			{
				SelectionAxis selectionAxis = this.SelectionAxis;
				SelectionTree sTree = selectionAxis.GetDimensionByIndex(m_anchorCell.MemberOrdinal);

				SelectionTreeNode parentNode = null;
				if(m_anchorCell.ParentUniqueName != null && m_anchorCell.ParentUniqueName != m_anchorCell.UniqueName)
					parentNode = sTree.FindNode(m_anchorCell.ParentUniqueName);

				int resNum = 1;
				while( sTree.CalculatedNodes.Keys.Contains(sTree.HierarchyUniqueName + ".[" +
					NLS.GetString(112) + " " + resNum.ToString() + "]"))
					++resNum;

				// Besides client and server calculated members, names that already exist as tree
				// nodes are skipped.
				while( sTree.FindNode(sTree.HierarchyUniqueName + ".[" +
					NLS.GetString(112) + " " + resNum.ToString() + "]") != null)
					++resNum;

				while( sTree.ServerCalculatedNodes.Keys.Contains(sTree.HierarchyUniqueName + ".[" +
					NLS.GetString(112) + " " + resNum.ToString() + "]"))
					++resNum;

				CalculatedMember cm = new CalculatedMember(sTree, parentNode, NLS.GetString
					(112) + " " + resNum.ToString(), null, CalculatedMember.CalculationLocation.Server);
				// The member is registered as a new, visible server calculation and cm.Show() is
				// called; unlike OnInsertCalculatedMember no tuple list is changed.
				cm.Visible = 1;
				cm.State = ModificationState.New;
				sTree.ServerCalculatedNodes.Add(cm.UniqueName, cm);

				cm.Show();
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}

		internal void OnDeleteCalculatedMember(object sender, System.EventArgs args)
		{
			try
			{
				SelectionTree sTree = this.SelectionAxis.GetDimensionByIndex(m_anchorCell.MemberOrdinal);
				SelectionTreeNode node = sTree.FindNode(m_anchorCell.UniqueName);
				// For a client calculated member: removed from the tree, then from the anchor
				// dimension's list in every tuple of the axis.
				if(node != null && node.GetType() == typeof(CalculatedMember))
				{
					CalculatedMember cm = (CalculatedMember)node;

					this.SelectionAxis.GetDimensionByIndex(m_anchorCell.MemberOrdinal).RemoveCalculatedMember(cm);
					for(int i=0; i<this.SelectionAxis.TupleCount; i++)
					{
						SelectionTuple tuple = this.SelectionAxis.GetTupleByIndex(i);
						SelectionList list = tuple.GetList(m_anchorCell.MemberOrdinal);
						for(int m=0; m<list.Count; m++)
						{
							if(list.GetByIndex(m).UniqueName == m_anchorCell.UniqueName)
							{
								list.RemoveMember(m_anchorCell.UniqueName);
								break;
							}
						}
						// A list left empty removes the whole dimension from the axis and returns
						// at once, skipping the server branch and the closing InvokeChange.
						if(list.Count == 0)
						{
							SelectionTree dimTree = m_gridControl.Investigator.GetDimension(m_anchorCell.HierarchyUniqueName);
							this.SelectionAxis.RemoveDimension(dimTree);
							return;
						}
						SelectionTree iTree  = m_gridControl.Investigator.GetDimension(m_anchorCell.HierarchyUniqueName);
						tuple.SetList(list, m_anchorCell.MemberOrdinal);
					}
				}

				// Server calculations are only deleted when script updates are allowed and the
				// user confirms; the member is marked deleted, the cell flagged, and the member
				// removed from each tuple's list.
				if(m_gridControl.Investigator.FormAttributes.AllowScriptUpdate)
				{
					SelectionTree axisSelectionTree = this.SelectionAxis.GetDimensionByIndex(m_anchorCell.MemberOrdinal);
					if(axisSelectionTree.ServerCalculatedNodes.Keys.Contains(m_anchorCell.UniqueName) == true &&
						MessageBox.Show(NLS.GetString(113, m_anchorCell.Caption), NLS.GetString(107),
						MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
					{
						CalculatedMember cm = (CalculatedMember)axisSelectionTree.ServerCalculatedNodes.GetByIndex(axisSelectionTree.ServerCalculatedNodes.Keys.IndexOf(m_anchorCell.UniqueName));
						cm.SetDeleted();
						((AdomdAxisLabelCell)m_anchorCell).MarkForDelete();

						for(int i=0; i<this.SelectionAxis.TupleCount; i++)
						{
							SelectionTuple tuple = this.SelectionAxis.GetTupleByIndex(i);
							SelectionList list = tuple.GetList(m_anchorCell.MemberOrdinal);
							for(int m=0; m<list.Count; m++)
							{
								if(list.GetByIndex(m).UniqueName == m_anchorCell.UniqueName)
								{
									list.RemoveMember(m_anchorCell.UniqueName);
									break;
								}
							}
							// Here an emptied list is refilled from the tree's cleared default
							// selections instead of removing the dimension.
							if(list.Count == 0)
							{
								axisSelectionTree.ClearSelections();
								tuple.SetList(axisSelectionTree.GetSelections(false), m_anchorCell.MemberOrdinal);
							}
						}
					}
				}

				m_gridControl.Investigator.InvokeChange(EventArgs.Empty);
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
        }

		internal void OnSaveCmToServer(object sender, System.EventArgs args)
		{
			try
			{
				// Moves a client calculated member into the server collection as a new, visible
				// server calculation and changes the anchor's Type, so it paints as a server
				// calculation without a requery.
				SelectionTree sTree = this.SelectionAxis.GetDimensionByIndex(m_anchorCell.MemberOrdinal);
				SelectionTreeNode node = sTree.FindNode(m_anchorCell.UniqueName);
				if(node != null && node.GetType() == typeof(CalculatedMember))
				{
					CalculatedMember cm = (CalculatedMember)node;

					sTree.CalculatedNodes.Remove(cm.UniqueName);
					sTree.ServerCalculatedNodes.Add(cm.UniqueName, cm);
					cm.ModificationState = ModificationState.New;
					cm.Location = CalculatedMember.CalculationLocation.Server;
					cm.Visible = 1;
					cm.ImageIndex = 1;
					m_anchorCell.Type = AxisLabelCell.MemberType.ServerCalculation;
					Invalidate(m_anchorCell.DrawRect);
				}
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
        }
        
        internal void OnProtectMember(object sender, System.EventArgs args)
        {
            // Invalidate(true) repaints the grid and its child controls so the changed protection
            // shows at once.
            m_gridControl.Investigator.FormAttributes.AddProtectedMember(m_anchorCell.UniqueName);
            m_gridControl.Invalidate(true);
        }
        
        internal void OnUnprotectMember(object sender, System.EventArgs args)
        {
            m_gridControl.Investigator.FormAttributes.RemoveProtectedMember(m_anchorCell.UniqueName);
            m_gridControl.Invalidate(true);
        }

		internal void OnAddAttribute(object sender, System.EventArgs args)
		{
			try
			{
				// The clicked menu item's text both names the new measure and chooses the
				// property. A taken name gets a counter appended to the original text: "X" becomes
				// "X1", then "X2".
				string name = ((System.Windows.Forms.ToolStripMenuItem)sender).Text;

				Investigator gridInv = m_gridControl.Investigator;
				SelectionTree measuresNode = m_gridControl.Investigator.MeasuresDimension;

				int i=0;
				while(measuresNode.FindNode(measuresNode.HierarchyUniqueName + ".[" + name + "]") != null)
				{
					++i;
					name = ((System.Windows.Forms.ToolStripMenuItem)sender).Text + i.ToString();
				}

				CalculatedMember cm = 
					new CalculatedMember(measuresNode, null, name);
				// The formula starts with the anchor hierarchy's current member; the property part
				// uses XML-source syntax for XML data sources and Properties("...") otherwise.
				// Text matching none of the three captions leaves the formula ending in ".".
				cm.Formula = AnchorCell.HierarchyUniqueName + ".CurrentMember.";
				if(((System.Windows.Forms.ToolStripMenuItem)sender).Text == NLS.GetString(NLS.txtAttributeCaption))
				{
					if(m_gridControl.Investigator.OlapDataSource.SourceType == DataSourceType.Xml)
						cm.Formula += "Member_Caption";
					else
						cm.Formula += "Properties(\"MEMBER_CAPTION\")";
                }
				else if(((System.Windows.Forms.ToolStripMenuItem)sender).Text == NLS.GetString(NLS.txtAttributeUniqueName))
				{
					if(m_gridControl.Investigator.OlapDataSource.SourceType == DataSourceType.Xml)
						cm.Formula += "UniqueName";
					else
						cm.Formula += "Properties(\"MEMBER_UNIQUE_NAME\")";
                }
				else if(((System.Windows.Forms.ToolStripMenuItem)sender).Text == NLS.GetString(NLS.txtAttributeLevelNumber))
				{
					if(m_gridControl.Investigator.OlapDataSource.SourceType == DataSourceType.Xml)
						cm.Formula += "Level.Ordinal";
					else
						cm.Formula += "Properties(\"LEVEL_NUMBER\")";
				}

				measuresNode.AddCalculatedNode(cm);
				measuresNode.Select(cm, SelectionState.Selected);
				// The measures dimension is added to the column axis when not already there, and
				// column tuple 0 then takes the measures tree's selections.
				if(measuresNode.Axis == null || measuresNode.Axis.Axis != AxisOrientation.Column)
					gridInv.ColumnAxis.AddDimension(measuresNode);

				gridInv.ColumnAxis.GetTupleByIndex(0).SetList(measuresNode.GetSelections(false), m_gridControl.Investigator.ColumnAxis.IndexOfDimension(measuresNode));
			}
			catch(Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Fatal);
			}
		}

		internal void OnRenameCalculatedMember(object sender, System.EventArgs args)
		{
			m_textEntryBox.Text = m_anchorCell.Caption;
			// The box is inset 1 pixel inside the anchor cell so the cell border stays visible.
			m_textEntryBox.Show();
			m_textEntryBox.Location = new Point(m_anchorCell.DrawRect.Location.X + 1, m_anchorCell.DrawRect.Location.Y + 1);
			m_textEntryBox.Size = new Size(m_anchorCell.DrawRect.Size.Width - 2, m_anchorCell.DrawRect.Size.Height - 2);
			m_textEntryBox.Focus();
		}

		private void m_textEntryBox_LostFocus(object sender, System.EventArgs e)
		{
			// Ignored while EndEdit's dialog is showing.
			if(m_suppressLostFocus == true)
				return;
			
			if(EndEdit() == false)
				CancelEdit();
		}

		private void m_textEntryBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyData == System.Windows.Forms.Keys.Return)
			{
				// Return commits and is suppressed so the multiline box gets no newline; Tab is
				// swallowed; Escape cancels.
				e.SuppressKeyPress = true;
				EndEdit();
			}
			else if(e.KeyData == System.Windows.Forms.Keys.Tab)
				e.SuppressKeyPress = true;
			else if(e.KeyData == System.Windows.Forms.Keys.Escape)
				CancelEdit();
		}

		/// <summary>
		/// Commits a rename. Returns true when no edit is open, when it committed, or when the user
		/// chose to keep editing; false on empty text, no anchor, or a rejected duplicate, and
		/// callers then cancel.
		/// </summary>
		private bool EndEdit()
		{
			string cmName = null;
			CalculatedMember cm = null;

			try
			{
				if(m_textEntryBox.Visible == false)
					return true;

				if(m_textEntryBox.Text == null || m_textEntryBox.Text.Length == 0 || m_anchorCell == null)
					return false;

				// Keeps the anchor's unique name up to and including the "[" after its last dot
				// and appends the new text: "[M].[Old]" with text "New" gives "[M].[New]". This
				// name is only used for the duplicate check; just captions change.
				cmName = m_anchorCell.UniqueName.Substring(0, m_anchorCell.UniqueName.LastIndexOf('.') + 2) + m_textEntryBox.Text + "]";
				if(this.SelectionAxis.GetDimensionByIndex(m_anchorCell.MemberOrdinal).IsCalculatedNode(cmName) == true &&
					cmName != m_anchorCell.UniqueName)
				{
					// OK on the duplicate dialog restores focus and text with the caret at the end
					// and returns true so editing continues; Cancel returns false.
					m_suppressLostFocus = true;
					string origText = m_textEntryBox.Text;
					if(MessageBox.Show(NLS.GetString(114), NLS.GetString(53),
						MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK)
					{
						m_textEntryBox.Focus();
						m_textEntryBox.Text = origText;
						m_textEntryBox.SelectionStart = origText.Length;
						m_textEntryBox.SelectionLength = 0;
						m_suppressLostFocus = false;
						return true;
					}
					return false;
				}

				m_textEntryBox.Hide();

				// Server calculations are looked up in the server collection when script updates
				// are allowed; otherwise the tree node is used when it is a CalculatedMember.
				if(m_gridControl.Investigator.FormAttributes.AllowScriptUpdate &&
					m_anchorCell.Type == AxisLabelCell.MemberType.ServerCalculation)
				{
					SelectionTree sTree = this.SelectionAxis.GetDimensionByIndex(m_anchorCell.MemberOrdinal);
					if(sTree.ServerCalculatedNodes.Keys.IndexOf(m_anchorCell.UniqueName) >= 0)
					{
						cm = (CalculatedMember)sTree.ServerCalculatedNodes.GetByIndex(sTree.ServerCalculatedNodes.Keys.IndexOf(m_anchorCell.UniqueName));
					}
				}
				else
				{
					SelectionTreeNode node = this.SelectionAxis.GetDimensionByIndex(
						m_anchorCell.MemberOrdinal).FindNode(m_anchorCell.UniqueName);
					if(node != null && node.GetType() == typeof(CalculatedMember))
					{
						cm = (CalculatedMember)node;
					}
				}
				if(cm != null)
				{
 					// Cell and member get the same caption with CR and LF removed.
 					m_anchorCell.Caption = cm.Caption = m_textEntryBox.Text.Replace("\n", "").Replace("\r", "");
 					Invalidate(m_anchorCell.DrawRect);
				}
				return true;
			}
			catch(Exception ex)
			{
				// Logs a diagnostic with the edit state and returns true, so callers do not cancel
				// and the box may stay open.
				string errStr = "OlapGridAxisControl::EndEdit()\n\n";
				if(m_textEntryBox == null) errStr += "m_textEntryBox is null!\n";
				else errStr += "m_textEntryBox.Text = " + m_textEntryBox.Text + "\n";
				if(m_anchorCell == null) errStr += "m_anchorCell is null!\n";
				else errStr += "m_anchorCell.UniqueName = " + m_anchorCell.UniqueName + "\n";
				if(cmName == null) errStr += "cmName is null!\n";
				else errStr += "cmName = " + cmName + "\n";
				if(cm == null) errStr += "cm is null!\n";
				else errStr += "cm = " + cm.UniqueName + "\n";

				Logger.LogError(new Exception(errStr + ex.ToString()), CYNEZALogLevel.Fatal);
				return true;
			}
		}

		private void CancelEdit()
		{
			// Hides the box without touching any caption.
			m_textEntryBox.Hide();
        }
	}
}
