/*
 * Abstract base for a header cell on an OLAP grid axis, holding a member's caption, unique name
 * and position, and its members ordinal within that position. It sizes itself from the caption
 * plus fixed margin, expand, callout, indent and icon widths. It decides whether it looks expanded
 * from the axis control's selection tree and from the parent names of the members at the
 * neighbouring positions. During drag and drop, SetDropIndicator records which side a drop would
 * land on, and PostPaint draws that marker once and then clears it, so SetDropIndicator must run
 * before each paint that should show it. Border pens are static and shared by every cell, while
 * background brushes are built fresh on each get.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	internal abstract class AxisLabelCell : CellBase
	{
		internal enum MemberType		
		{
			Normal,
			QueryCalculation,
			ServerCalculation
		}

		internal enum DropIndicator
		{
			Before,
			After,
			None,
		}

		/// <summary>
		/// Pixel sizes shared by every cell; the Measure methods add them up around the caption
		/// text.
		/// </summary>
		static protected int m_cellMargin = 3;
		static protected int m_expandWidth = 11;
		static protected int m_callOutWidth = 5;
		static protected int m_levelIndent = 10;

		protected OlapGridAxisControl m_axisControl;
		protected int m_levelDepth;
		protected int m_colSpan = 1;
		protected int m_childCount = -1;
		/// <summary>
		/// Created lazily on first get by the BorderPen properties below, and then shared by all
		/// instances; all three use the same border colour.
		/// </summary>
		static protected Pen m_borderPen;
		static protected Pen m_borderPenSelected;
		static protected Pen m_borderPenInherited;
		protected int m_calcIconWidth = 18;
		protected bool m_mouseOverCallout = false;

		protected SelectionState m_selectionState = CYNEZA.Olap.SelectionState.NotSelected;
		protected string m_caption;
		protected string m_uniqueName;
		protected int m_positionOrdinal;
		protected int m_membersOrdinal;
		protected MemberType m_memberType;
		/// <summary>
		/// Set by SetDropIndicator, and consumed and reset to None by PostPaint.
		/// </summary>
		private DropIndicator m_dropIndicator = DropIndicator.None;

		internal AxisLabelCell()
		{
		}

		/// <summary>
		/// Looks this member up in the selection tree for its members ordinal; a member with no
		/// node counts as NotSelected.
		/// </summary>
		protected SelectionState MemberSelectionState
		{
			get
			{
				SelectionTreeNode node = m_axisControl.GetSelectionTree(m_membersOrdinal).FindNode (m_uniqueName);
				if (node != null)		/* member not necessarily 'selected', so null node is OK */
					return node.SelectionState;

				return CYNEZA.Olap.SelectionState.NotSelected;
			}
		}

		internal MemberType Type
		{
			get {return m_memberType;}
			set {m_memberType = value;}
		}

		/// <summary>
		/// Uses the same lookup as MemberSelectionState, but a missing node defaults to Include.
		/// </summary>
		protected SelectionInclusion SelectionInclusion
		{
			get
			{
				SelectionTreeNode node = m_axisControl.GetSelectionTree(m_membersOrdinal).FindNode (m_uniqueName);
				if (node != null)		/* member not necessarily 'selected', so null node is OK */
					return node.SelectionInclusion;

				return CYNEZA.Olap.SelectionInclusion.Include;
			}
		}

		internal static int ExpandWidth
		{
			get {return m_expandWidth;}
		}

		internal static int CalloutWidth
		{
			get {return m_callOutWidth;}
		}

		internal override Pen BorderPenNotSelected
		{
			get 
			{
				if (m_borderPen == null)
					m_borderPen = new Pen (OlapGridAxisControl.SSLabelBorderColor);
				return m_borderPen;
			}
		}

		internal override Pen BorderPenSelected
		{
			get 
			{
				if (m_borderPenSelected == null)
					m_borderPenSelected = new Pen (OlapGridAxisControl.SSLabelBorderColor);
				return m_borderPenSelected;
			}
		}

		internal override Pen BorderPenInherited
		{
			get 
			{
				if (m_borderPenInherited == null)
					m_borderPenInherited = new Pen (OlapGridAxisControl.SSLabelBorderColor);
				return m_borderPenInherited;
			}
		}

		/// <summary>
		/// Builds a new vertical gradient brush (angle 90) across DrawRect on every get, so it
		/// tracks the cell's current bounds.
		/// </summary>
		internal override Brush BackgroundBrushNotSelected
		{
			get 
			{				
				return new LinearGradientBrush ( DrawRect, 
					OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelBottomColor, 90.0f);
			}
		}

		internal override Brush BackgroundBrushSelected
		{
			get 
			{
				return new LinearGradientBrush ( DrawRect, 
					OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelTopColorInherited, 90.0f);
			}
		}

		internal override Brush BackgroundBrushInherited
		{
			get 
			{
				return new LinearGradientBrush ( DrawRect, 
					OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelBorderColor, 90.0f);
			}
		}

		/// <summary>
		/// Picks the column or row axis by the control's orientation, then takes the dimension at
		/// this cell's members ordinal.
		/// </summary>
		internal string HierarchyUniqueName
		{
			get {return m_axisControl.Orientation == AxisOrientation.Column ? 
					 m_axisControl.GridControl.Investigator.ColumnAxis.GetDimensionByIndex (m_membersOrdinal).HierarchyUniqueName : 
					 m_axisControl.GridControl.Investigator.RowAxis.GetDimensionByIndex (m_membersOrdinal).HierarchyUniqueName;}
		}

		/// <summary>
		/// Indent is measured relative to the shallowest level shown for this ordinal, so the top
		/// level gets no indent; for example, depth 3 with a minimum depth of 1 gives 10 × 2 = 20
		/// px.
		/// </summary>
		protected int LevelIndent
		{
			// Not needed for column headings
			get {return m_axisControl.Orientation == AxisOrientation.Column ? 0 : m_levelIndent * (m_levelDepth - m_axisControl.GetMinimumLevelDepth (m_membersOrdinal));}
		}

		internal int LevelDepth
		{
			get {return m_levelDepth;}
		}

		internal string Caption
		{
			get {return m_caption;}
			set {m_caption = value;}
		}

		internal string UniqueName
		{
			get {return m_uniqueName;}
		}

		internal virtual string ParentUniqueName
		{
			get {return null;}
		}

		/// <summary>
		/// Throws unless a subclass overrides it.
		/// </summary>
		internal virtual int ChildCount
		{
			get {throw new Exception ("AxisLabelCell::ChildCount - must be overridden");}
		}

		/// <summary>
		/// For a member that is Selected, NotSelected or excluded, expansion is inferred from the
		/// layout: if the member at the same ordinal in the previous or next position has this
		/// member as its parent, its children are on show. Any other state, with Include, counts as
		/// expanded.
		/// </summary>
		internal bool IsExpanded
		{
			get
			{
				if (MemberSelectionState == CYNEZA.Olap.SelectionState.Selected ||
					MemberSelectionState == CYNEZA.Olap.SelectionState.NotSelected ||
					SelectionInclusion == CYNEZA.Olap.SelectionInclusion.Exclude)
				{
					/**
					 * We need to examine the member positions for this member,
					 * the adjacent members positions parent, to determine if we are
					 * expanded...
					 */
					string predecessorParentUniqueName = PredecessorParentUniqueName;
					string successorParentUniqueName = SuccessorParentUniqueName;

					if (predecessorParentUniqueName != null && predecessorParentUniqueName == m_uniqueName)
						return true;

					if (successorParentUniqueName != null && successorParentUniqueName == m_uniqueName)
						return true;
				
					return false;
				}
				else
					return true;
			}
		}

		/// <summary>
		/// Null at the first position, where there is no predecessor.
		/// </summary>
		private string PredecessorParentUniqueName
		{
			get
			{
				if (m_positionOrdinal <= 0)
					return null;

				return m_axisControl.GetMemberParentUniqueName (m_positionOrdinal - 1, m_membersOrdinal);
			}
		}

		/// <summary>
		/// Null at the last position, where there is no successor.
		/// </summary>
		private string SuccessorParentUniqueName
		{
			get
			{
				if (m_positionOrdinal >= m_axisControl.PositionCount - 1)
					return null;

				return m_axisControl.GetMemberParentUniqueName (m_positionOrdinal + 1, m_membersOrdinal);
			}
		}

		internal int ColSpan
		{
			get {return m_colSpan;}
			set {m_colSpan = value;}
		}

		internal int MemberOrdinal
		{
			get {return m_membersOrdinal;}
		}

		internal int PositionOrdinal
		{
			get {return m_positionOrdinal;}
		}

		/// <summary>
		/// A 16×16 box, 3 px in from the left plus the level indent, centred vertically; for
		/// example, a cell at Y = 0 with height 20 gives Y = 2.
		/// </summary>
		protected Rectangle ExpandRect
		{
			get
			{
				Rectangle cellRect = DrawRect;
				return new Rectangle (cellRect.X + 3 + LevelIndent,
					DrawRect.Y + DrawRect.Height / 2 - 8, 16, 16);
			}
		}

		/// <summary>
		/// A strip m_callOutWidth wide along the right edge, inset 1 px at the top and bottom.
		/// </summary>
		protected Rectangle CalloutRect
		{
			get 
			{
				Rectangle cellRect = DrawRect;
				return new Rectangle (cellRect.Right - m_callOutWidth, 
					DrawRect.Top + 1, m_callOutWidth, DrawRect.Height - 2);
			}
		}

		internal abstract int PropertyCount
		{
			get;
		}

		/// <summary>
		/// Width is the rounded-up text width plus both margins, the expand, callout, indent and
		/// icon widths; for example, text 40.2 px wide with no indent gives 41 + 6 + 11 + 5 + 18 =
		/// 81. Height is the text height plus both margins.
		/// </summary>
		internal Size Measure (Graphics g)
		{
			SizeF size = g.MeasureString (m_caption, m_axisControl.AxisLabelFont);
			
			return new Size (
							(int)Math.Ceiling (size.Width) + m_cellMargin * 2
							+ m_expandWidth + m_callOutWidth
							+ LevelIndent + m_calcIconWidth,
							(int)Math.Ceiling (size.Height)  + m_cellMargin * 2
							);
		}

		/// <summary>
		/// Wraps the caption to the width left after the fixed parts are taken away; for example, a
		/// constraint of 100 with no indent leaves 60 px for text. The returned width is always the
		/// constraint itself.
		/// </summary>
		internal Size Measure (Graphics g, int constraint)
		{
			SizeF size = g.MeasureString (m_caption, m_axisControl.AxisLabelFont, 
				constraint - m_cellMargin * 2 
				- m_expandWidth - m_callOutWidth
				- LevelIndent - m_calcIconWidth);
			
			return new Size (constraint,
							(int)Math.Ceiling (size.Height)  + m_cellMargin * 2
				);
		}

		/// <summary>
		/// The clip is widened by 2 px on every side so that the 3 px translucent red line is not
		/// cut off at the cell border. For the first or last position, the line is moved 2 px
		/// inward.
		/// </summary>
		internal void PostPaint (Graphics g, int positionCount)
		{
			if (m_dropIndicator != DropIndicator.None)
			{
				// Just in case we are a little out of tolerance...
				g.SetClip (new Rectangle (DrawRect.X - 2, DrawRect.Y - 2, 
					DrawRect.Width + 4, DrawRect.Height + 4)); 

				Pen dropPen = new Pen (Color.FromArgb (150, Color.Red), 3);

				switch (m_dropIndicator)
				{
					case DropIndicator.Before:
						if (m_axisControl.Orientation == AxisOrientation.Column)
						{
							if (m_positionOrdinal > 0)
								g.DrawLine (dropPen, DrawRect.Left, DrawRect.Top, DrawRect.Left, DrawRect.Bottom);
							else
								g.DrawLine (dropPen, DrawRect.Left + 2, DrawRect.Top, DrawRect.Left + 2, DrawRect.Bottom);
						}
						else
						{
							if (m_positionOrdinal > 0)
								g.DrawLine (dropPen, DrawRect.Left, DrawRect.Top, DrawRect.Right, DrawRect.Top);
							else
								g.DrawLine (dropPen, DrawRect.Left, DrawRect.Top + 2, DrawRect.Right, DrawRect.Top + 2);
						}
						break;
					case DropIndicator.After:
						if (m_axisControl.Orientation == AxisOrientation.Column)
						{
							if (m_positionOrdinal < positionCount - 1)
								g.DrawLine (dropPen, DrawRect.Right - 1, DrawRect.Top, DrawRect.Right - 1, DrawRect.Bottom);
							else
								g.DrawLine (dropPen, DrawRect.Right - 3, DrawRect.Top, DrawRect.Right - 3, DrawRect.Bottom);
						}
						else
						{
							if (m_positionOrdinal < positionCount - 1)
								g.DrawLine (dropPen, DrawRect.Left, DrawRect.Bottom - 1, DrawRect.Right, DrawRect.Bottom - 1);
							else
								g.DrawLine (dropPen, DrawRect.Left, DrawRect.Bottom - 3, DrawRect.Right, DrawRect.Bottom - 3);
						}
						break;
				}

				// Reset here so that the marker shows only in the paint that follows a
				// SetDropIndicator call.
				m_dropIndicator = DropIndicator.None;
			}
		}

		/// <summary>
		/// x and y are relative to the cell; a point past half the width (columns) or height (rows)
		/// means After. For example, with a width of 80, x = 41 gives After and x = 40 gives
		/// Before.
		/// </summary>
		internal DropIndicator SetDropIndicator (int x, int y)
		{
			if (m_axisControl.Orientation == AxisOrientation.Column)
			{
				if (x > DrawRect.Width/2)
					m_dropIndicator = DropIndicator.After;
				else
					m_dropIndicator = DropIndicator.Before;
			}
			else
			{
				if (y > DrawRect.Height/2)
					m_dropIndicator = DropIndicator.After;
				else
					m_dropIndicator = DropIndicator.Before;
			}

			return m_dropIndicator;
		}

		/// <summary>
		/// x is relative to the cell, which is why the callout's left edge is shifted by
		/// DrawRect.Left. The callout is invalidated only when hover enters or leaves it, not on
		/// every move.
		/// </summary>
		internal override void OnMouseMove(int x, int y)
		{
			base.OnMouseMove(x, y);

			if (x >= CalloutRect.Left - DrawRect.Left && !m_mouseOverCallout)
			{
				m_mouseOverCallout = true;
				m_axisControl.Invalidate (CalloutRect);
			}
			else if (x < CalloutRect.Left - DrawRect.Left && m_mouseOverCallout)
			{
				m_mouseOverCallout = false;
				m_axisControl.Invalidate (CalloutRect);
			}

			// Between the expand area and the callout, the tooltip shows the unique name and the
			// caption, and is set only when its text differs; elsewhere it is cleared.
			if (x > m_expandWidth && x < CalloutRect.Left - DrawRect.Left)
			{
				string toolTip = this.UniqueName + "\n" + this.Caption;
				if (m_axisControl.ToolTip.GetToolTip (m_axisControl) != toolTip)
					m_axisControl.ToolTip.SetToolTip (m_axisControl, toolTip);
			}
			else
			{
				m_axisControl.ToolTip.SetToolTip(m_axisControl, null);
			}
		}

		/// <summary>
		/// Passes only the cell-relative point to the base class; subclasses override this to act
		/// on the button and location.
		/// </summary>
		internal virtual void OnMouseClick (int x, int y, MouseButtons button, Point location)
		{
			base.OnMouseClick(x, y);
		}

		
	}
}
