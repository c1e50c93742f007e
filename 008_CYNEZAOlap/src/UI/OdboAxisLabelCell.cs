/*
 * Represents one label cell on an OLAP grid axis, backed by an ADOMD.Member. The constructor
 * copies the member's level depth, caption and unique name into the base-class fields, and marks
 * the cell as a query calculation when the dimension's selection tree lists it as a calculated
 * node. ChildCount asks the data source for the number of children and caches the answer, and both
 * painting and click handling depend on that count. Paint draws the caption and, while the mouse
 * is over the cell, an expand/collapse box. OnMouseClick either expands or collapses the member
 * through the Investigator, or builds a right-click context menu.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Microsoft.AnalysisServices.AdomdClient;

using CYNEZA.DocModel;
using CYNEZA.Olap.Plugin.Api;
using CYNEZA.Olap.Tools;
using NLS = CYNEZA.Olap.Tools.NLS;

namespace CYNEZA.Olap.UI
{
	internal class OdboAxisLabelCell : AxisLabelCell
	{
		/// <summary>
		/// The Member setter replaces only this field and leaves the cached caption, unique name
		/// and level depth alone. ParentUniqueName and PropertyCount read this field directly, so
		/// after a swap they can disagree with the cached values.
		/// </summary>
		private ADOMD.Member m_member;

		internal OdboAxisLabelCell(
			OlapGridAxisControl axisControl,
			int positionOrdinal,
			int membersOrdinal,
			ADOMD.Member member
			)
		{
			m_axisControl = axisControl;
			m_positionOrdinal = positionOrdinal;
			m_membersOrdinal = membersOrdinal;

			m_member = member;
			// Declared outside the try so the catch block can report whether the selection-tree
			// lookup was reached.
			SelectionTree hierarchy = null;

			try
			{
				m_levelDepth = m_member.LevelDepth;
				m_caption = m_member.Caption;
				m_uniqueName = m_member.UniqueName;

				// Set the MemberType
				hierarchy = m_axisControl.GetSelectionTree (m_membersOrdinal);

				// Only members listed among the tree's calculated nodes are retagged; every other
				// member keeps the member type it already had.
				if (hierarchy.CalculatedNodes.Keys.Contains (m_member.UniqueName))
				{
					m_memberType = AxisLabelCell.MemberType.QueryCalculation;
				}
			}
			catch(Exception ex)
			{
				// The message lists the ordinals, which inputs were null, and the original
				// exception's text. The original is not attached as an InnerException. The labels
				// have no separator, so ordinal 3 appears as "positionOrdinal3".
				string msg = "";

				if (axisControl == null)
					msg += "axisControl == null\n";
				msg += "positionOrdinal" + positionOrdinal.ToString() + "\n";
				msg += "membersOrdinal" + membersOrdinal.ToString() + "\n";
				if (member == null)
					msg += "member == null\n";
				if (hierarchy == null)
					msg += "hierarchy == null\n";
				
				msg += "\n" + ex.ToString();

				throw new Exception (msg);
			}
		}

		internal override Pen BorderPenNotSelected
		{
			get
			{
				// Check the pens are instantiated
				if (m_borderPen == null) 
				{
					// Created on first use and reused afterwards; the selected and inherited pens
					// below use the same color and width.
					m_borderPen = new Pen (OlapGridAxisControl.SSLabelBorderColor,1);
				}

				return m_borderPen;
			}
		}

		internal override int ChildCount
		{
			get
			{
				try
				{
					// A negative count means it has not been fetched yet. Measures return 0
					// without caching it, and a failed query also returns 0 uncached, so the next
					// read tries again.
					if (m_childCount < 0)
					{
						// Resolve child count
						if (m_axisControl.GetSelectionTree (m_membersOrdinal).DimensionType == DimensionTypeEnum.Measure)
							return 0;

						// Only a successful query is stored in m_childCount, so the data source is
						// queried once per cell.
						m_childCount = m_axisControl.GridControl.Investigator.OlapDataSource.GetChildCount (
							m_axisControl.GridControl.Investigator.Cube,
							m_uniqueName );
					}
				
					return m_childCount;
				}
				catch
				{
					return 0;
				}
			}
		}

		internal override string ParentUniqueName
		{
			get
			{
				// Members at level 0 have no parent, so the parent-based branches below are
				// skipped for them.
				if (m_member.LevelDepth == 0)
					return null;
				
				// A member with no ADOMD parent, such as a query-calculated one, gets its parent
				// from the selection tree's calculated node instead.
				if (m_member.Parent == null)
				{
					switch (m_memberType)
					{
						case AxisLabelCell.MemberType.Normal:
							return null;

						case AxisLabelCell.MemberType.QueryCalculation:
							SelectionTree hierarchy = m_axisControl.GetSelectionTree (m_membersOrdinal);
							int ndx = hierarchy.CalculatedNodes.Keys.IndexOf (m_uniqueName);
							if (ndx >= 0)
							{
								SelectionTreeNode node = hierarchy.CalculatedNodes.GetByIndex (ndx);
								if (node.Parent != null)
									return node.Parent.UniqueName;
								else
									return null;
							}
							else
								return null;
					}
				}
				else
				{
					return m_member.Parent.UniqueName;
				}
				// Reached when the member has no parent and its type is neither Normal nor
				// QueryCalculation.
				return null;
			}
		}

		internal override Pen BorderPenSelected
		{
			get
			{
				// Check the pens are instantiated
				if (m_borderPenSelected == null) 
				{
					m_borderPenSelected = new Pen (OlapGridAxisControl.SSLabelBorderColor,1);
				}

				return m_borderPenSelected;
			}
		}

		internal override Pen BorderPenInherited
		{
			get
			{
				// Check the pens are instantiated
				if (m_borderPenInherited == null) 
				{
					m_borderPenInherited = new Pen (OlapGridAxisControl.SSLabelBorderColor, 1);
				}

				return m_borderPenInherited;
			}
		}

		internal override Brush BackgroundBrushNotSelected
		{
			// Each read creates a new brush sized to the current DrawRect, so its gradient always
			// fits the cell's present bounds.
			get { return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelBottomColor, 90);}
		}

		internal override Brush BackgroundBrushSelected
		{
			get { return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelTopColorInherited, 90);}
		}

		internal override Brush BackgroundBrushInherited
		{
			get { return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelBorderColor, 90);}
		}

		internal ADOMD.Member Member
		{
			get {return m_member;}
			set {m_member = value;}
		}

		internal override int PropertyCount
		{
			get
			{
				// Only properties with a non-null value are counted; for example, five properties
				// of which two are null give 3.
				int res = 0;

				// Count the attributes
				if (m_member.Properties != null)
				{
					for (int ndx = 0; ndx < m_member.Properties.Count; ++ndx)
					{
						if (m_member.Properties[ndx].Value != null)
							++res;
					}
				}

				return res;
			}
		}


		//-----------------------------------------------------------------------------------
		// Paint - paints a Cell on a Graphics object 
		// g				- Graphics instance
		// neighbours		- array of CellBase objects representing the visible neighbours
		//-----------------------------------------------------------------------------------
		internal override void Paint(Graphics g, CellBase[] neighbours)
		{
			// Only repaint the cell if visible
			if (Hidden)
				return;

			// Background and border
			base.Paint (g, neighbours);

			// Customize the drawing
			StringFormat format = new StringFormat();
			// Column headers are centered, while row labels start at the left edge after the
			// indent.
			if(m_axisControl.Orientation == AxisOrientation.Column)
			{
				format.Alignment = StringAlignment.Center;
			}
			else
			{
				format.Alignment = StringAlignment.Near;
			}
			format.LineAlignment = StringAlignment.Center;
			// The ellipsis depends on SelectionAxis.Axis, not on Orientation, which chose the
			// alignment above.
			if (m_axisControl.SelectionAxis.Axis == AxisOrientation.Row)
				format.Trimming = StringTrimming.EllipsisCharacter;

			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			
			// Rects
			Rectangle textRect, expandRect;

			// The text starts after the margin, the expand strip and the level indent, and its
			// width also leaves room for the callout strip. For example, a 100-pixel cell with
			// margin 2, expand width 12, indent 10 and callout 8 gives 100 - 4 - 12 - 10 - 8 = 66
			// pixels, starting 24 pixels in.
			textRect = new Rectangle (DrawRect.X + AxisLabelCell.m_cellMargin + AxisLabelCell.m_expandWidth + LevelIndent,
				DrawRect.Y + AxisLabelCell.m_cellMargin,
				DrawRect.Width - (AxisLabelCell.m_cellMargin * 2) - AxisLabelCell.m_expandWidth - LevelIndent - AxisLabelCell.m_callOutWidth,
				DrawRect.Height - (AxisLabelCell.m_cellMargin * 2));
			
			// Get the colors
			Brush textBrush = new SolidBrush (OlapGridAxisControl.SSLabelForegroundColor);
			
			// Draw!
			g.DrawString (m_caption, m_axisControl.AxisLabelFont, textBrush, textRect, format);

			// Free our resources
			format.Dispose();
			textBrush.Dispose();


			// The expand box and the darkening overlay appear only while the mouse is over the
			// cell.
			if (m_mouseOver)
			{
				// The box is drawn only for a member with children whose dimension ordinal is in
				// range and whose node is present in the selection tree.
				if (ChildCount > 0
					&& m_membersOrdinal >= 0 && m_membersOrdinal < m_axisControl.GridControl.Investigator.DimensionCount
					&& m_axisControl.GetSelectionTree (m_membersOrdinal).FindNode (m_uniqueName) != null)
				{
					// A 9x9 box, 2 pixels from the left edge and centered vertically (Height/2 -
					// 5).
					expandRect = new Rectangle (
						DrawRect.X + 2,
						DrawRect.Y + (DrawRect.Height/2)-5,
						9,
						9);
					
					// Draw Border
					g.DrawRectangle(BorderPenNotSelected, expandRect);

					// Draw -
					g.DrawLine(BorderPenNotSelected, expandRect.X + 2, expandRect.Y + 4, expandRect.X + 7, expandRect.Y + 4);
					// Two adjacent lines make the minus sign two pixels thick; the vertical pair
					// below turns it into a plus.
					g.DrawLine(BorderPenNotSelected, expandRect.X + 2, expandRect.Y + 5, expandRect.X + 7, expandRect.Y + 5);

					// Draw |
					if (IsExpanded == false)
					{
						// A plus is shown only while the member is collapsed.
						g.DrawLine(BorderPenNotSelected, expandRect.X + 4, expandRect.Y + 2, expandRect.X + 4, expandRect.Y + 7);
						g.DrawLine(BorderPenNotSelected, expandRect.X + 5, expandRect.Y + 2, expandRect.X + 5, expandRect.Y + 7);					
					}
				}
				// Hover overlay
				Brush overlayBrush = new SolidBrush (Color.FromArgb (10, 0, 0, 0));

				// The overlay is drawn last at alpha 10, so it lightly darkens the whole cell,
				// expand box included.
				g.FillRectangle (overlayBrush, DrawRect);

				// Free our resources
				overlayBrush.Dispose();
			}
		}

		internal override void OnMouseClick (int x, int y, MouseButtons button, Point location)
		{
			// Only x and y go to the base; x is relative to the cell, as the tests against the
			// expand width and DrawRect.Width show.
			base.OnMouseClick (x,y);
			// Expanding and collapsing are offered only when no override MDX is set on the
			// Investigator.
			if (x < AxisLabelCell.m_expandWidth && m_axisControl.GridControl.Investigator.OverrideMdx == null)
			{
				//expand and collapse
				if (ChildCount > 0)
				{
					//Ensure selection is same before drilling down
					SelectionTree tree = m_axisControl.GetSelectionTree (m_membersOrdinal);
					// The tree's selections are first set to the axis's selected tuple list for
					// this dimension, so the drill acts on what the grid shows.
					if (m_axisControl.SelectionAxis.SelectedTuple.GetList (m_membersOrdinal) != tree.GetSelections (false))
						tree.SetSelections (m_axisControl.SelectionAxis.SelectedTuple.GetList (m_membersOrdinal));

					if (IsExpanded)
					{
						m_axisControl.GridControl.Investigator.CollapseSelection (m_axisControl.Orientation, m_membersOrdinal, UniqueName);
					}
					else
					{
						int uniqueCount = m_axisControl.UniqueCount (m_membersOrdinal);
						// This estimates the axis size after the expand: positions per unique
						// member times (unique members + children). For example, 40 positions, 4
						// unique members and 6 children give (40/4)*(4+6) = 100. The division is
						// integer division.
						int newPositionCount = (m_axisControl.PositionCount / uniqueCount) * (uniqueCount + ChildCount);
						DialogResult res = DialogResult.Yes;
				
						// res starts as Yes, so below the threshold the expand goes ahead without
						// asking.
						if (newPositionCount > OlapGridAxisControl.ExpandWarningThreshold)
						{
							res = MessageBox.Show(
								NLS.GetString(86,newPositionCount.ToString()) + "\n" + NLS.GetString(87),
								NLS.GetString(54),
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning);	
						}

						if (res == DialogResult.Yes)
						{
							m_axisControl.GridControl.Investigator.ExpandSelection (m_axisControl.Orientation, m_membersOrdinal, UniqueName);
						}
					}
				}
			}
			else if (x < DrawRect.Width - AxisLabelCell.m_callOutWidth)
			{
				if (button == MouseButtons.Right)
				{
					//Default menu creation
					ContextMenuStrip menu = new ContextMenuStrip ();
					ToolStripMenuItem filterMenu;
					// Drill down, drill up and isolate are added first. The code below disables
					// them by the fixed indexes 0 and 1, so they must stay in these places.
					menu.Items.Add (new ToolStripMenuItem (NLS.GetString (71), m_axisControl.MenuImages.Images["DrillDown"], new EventHandler (m_axisControl.OnDrillDown)));
					menu.Items.Add (new ToolStripMenuItem (NLS.GetString (70), m_axisControl.MenuImages.Images["DrillUp"], new EventHandler (m_axisControl.OnDrillUp)));
					menu.Items.Add (new ToolStripMenuItem (NLS.GetString (72), m_axisControl.MenuImages.Images["Isolate"], new EventHandler (m_axisControl.OnIsolate)));
					// The exclusion submenu is built only for AnalysisServices2000 data sources.
					if (m_axisControl.GridControl.Investigator.DataSource.SourceType == DataSourceType.AnalysisServices2000)
					{
						filterMenu = new ToolStripMenuItem (NLS.GetString (73), m_axisControl.MenuImages.Images["Exclude"]);
						menu.Items.Add (filterMenu);
					
						ToolStripMenuItem item = (ToolStripMenuItem)filterMenu.DropDownItems.Add (NLS.GetString (568), null, new EventHandler (m_axisControl.OnExclude));
						// Exclude is disabled for root members and for measures.
						if (LevelDepth == 0 || m_axisControl.GetSelectionTree (m_membersOrdinal).DimensionType == DimensionTypeEnum.Measure)
							item.Enabled = false;
						
						if (m_axisControl.Orientation == AxisOrientation.Column)
						{
							item = (ToolStripMenuItem)filterMenu.DropDownItems.Add (NLS.GetString (569), null, new EventHandler (m_axisControl.OnExcludeSingleTuple));

						}
						else
						{
							item = (ToolStripMenuItem)filterMenu.DropDownItems.Add (NLS.GetString (570), null, new EventHandler (m_axisControl.OnExcludeSingleTuple));
						}
						
						// Excluding a single tuple is enabled only on the innermost dimension of
						// the axis, the last ordinal.
						if (MemberOrdinal != m_axisControl.SelectionAxis.DimensionCount -1)
							item.Enabled = false;
						
						item = (ToolStripMenuItem)filterMenu.DropDownItems.Add (NLS.GetString (571), null, new EventHandler (m_axisControl.OnExcludeGroupDetail));
						// Group-detail exclusion needs a non-measure dimension that is not the
						// outermost, on an axis with more than one dimension, for a member with
						// children. The item below uses the same test.
						if (m_axisControl.GetSelectionTree (m_membersOrdinal).DimensionType == DimensionTypeEnum.Measure
							|| m_axisControl.SelectionAxis.DimensionCount <= 1
							|| m_membersOrdinal == 0
							|| ChildCount == 0)
							item.Enabled = false;

						item = (ToolStripMenuItem)filterMenu.DropDownItems.Add (NLS.GetString (575), null, new EventHandler (m_axisControl.OnExcludeGroupDetailAll));
						if (m_axisControl.GetSelectionTree (m_membersOrdinal).DimensionType == DimensionTypeEnum.Measure
							|| m_axisControl.SelectionAxis.DimensionCount <= 1
							|| m_membersOrdinal == 0
							|| ChildCount == 0)
							item.Enabled = false;
					
						filterMenu.DropDownItems.Add (new ToolStripSeparator());
					
						item = (ToolStripMenuItem)filterMenu.DropDownItems.Add (NLS.GetString (572), null, new EventHandler (m_axisControl.OnClearTupleExclusion));
						// Clear-tuple is enabled only when the tuple at this position and
						// dimension already has an exclusion.
						if (m_axisControl.SelectionAxis.ContainsExclusion (m_axisControl.GetTuple (m_positionOrdinal, m_membersOrdinal)))
							item.Enabled = true;
						else
							item.Enabled = false;

						if (m_axisControl.Orientation == AxisOrientation.Column)
						{
							item = (ToolStripMenuItem)filterMenu.DropDownItems.Add (NLS.GetString (573), null, new EventHandler (m_axisControl.OnClearExclusions));
						}
						else
						{
							item = (ToolStripMenuItem)filterMenu.DropDownItems.Add (NLS.GetString (574), null, new EventHandler (m_axisControl.OnClearExclusions));
						}
				
						// The clear-all item is disabled when the axis has no exclusions at all.
						if (!m_axisControl.SelectionAxis.ContainsExclusions)
							item.Enabled = false;
					}
				
					// Hierarchy / Member Selection
					menu.Items.Add (new ToolStripMenuItem (NLS.GetString (77) + "...", null, new EventHandler (m_axisControl.OnSelectFields)));
					// Drill down is unavailable for leaf members and for filter-based member
					// selection; drill up is unavailable at level 0.
					if (ChildCount == 0 || m_axisControl.GetSelectionTree(m_membersOrdinal).SelectionMethod == SelectionTree.MemberSelectionMethod.Filter) 
					{
						menu.Items[0].Enabled=false;
					}
					if (m_member.LevelDepth == 0) 
					{
						menu.Items[1].Enabled=false;
					}
					menu.Items.Add (new ToolStripSeparator());
				
					// Calculated Members
					int ndx;
					// Add returns the new item's index, and that index is used to disable the item
					// right after it is added.
					if (m_axisControl.Orientation == AxisOrientation.Column)
						ndx = menu.Items.Add (new ToolStripMenuItem(NLS.GetString(74),null,new EventHandler(m_axisControl.OnInsertCalculatedMember)));
					else
						ndx = menu.Items.Add (new ToolStripMenuItem(NLS.GetString(75),null,new EventHandler(m_axisControl.OnInsertCalculatedMember)));
					
					if (!m_axisControl.GridControl.Investigator.FormAttributes.AllowQueryCalculatedMembers) 
					{
						menu.Items[ndx].Enabled=false;
					}

					// Column Specific Commands
					if (m_axisControl.Orientation == AxisOrientation.Column)
						ndx = menu.Items.Add (new ToolStripMenuItem(NLS.GetString(79),null,new EventHandler(m_axisControl.OnDeleteCalculatedMember)));
					else
						ndx = menu.Items.Add (new ToolStripMenuItem(NLS.GetString(80),null,new EventHandler(m_axisControl.OnDeleteCalculatedMember)));
				
					// Delete and rename apply only to query-calculated members, so they are
					// disabled for Normal ones.
					if (m_memberType == AxisLabelCell.MemberType.Normal) 
					{
						menu.Items[ndx].Enabled=false;
					}

					if (m_axisControl.Orientation == AxisOrientation.Column)
						ndx = menu.Items.Add (new ToolStripMenuItem(NLS.GetString(81),null,new EventHandler(m_axisControl.OnRenameCalculatedMember)));
					else
						ndx = menu.Items.Add (new ToolStripMenuItem(NLS.GetString(82),null,new EventHandler(m_axisControl.OnRenameCalculatedMember)));
				
					if (m_memberType == AxisLabelCell.MemberType.Normal) 
					{
						menu.Items[ndx].Enabled=false;
					}

					// Add Attribute Menu
					if (m_axisControl.GridControl.Investigator.SupportsStringCalculatedMembers && m_axisControl.Orientation == AxisOrientation.Column && m_axisControl.GridControl.Investigator.MeasuresDimension != null 
						&& m_axisControl.GetSelectionTree (m_membersOrdinal).DimensionType != DimensionTypeEnum.Measure)
					{
						menu.Items.Add (new ToolStripSeparator());
					
						ndx = menu.Items.Add(new ToolStripMenuItem(NLS.GetString(83)));
						((ToolStripMenuItem)menu.Items[ndx]).DropDownItems.Add (new ToolStripMenuItem(NLS.GetString(NLS.txtAttributeCaption), null, new EventHandler(m_axisControl.OnAddAttribute)));
						((ToolStripMenuItem)menu.Items[ndx]).DropDownItems.Add (new ToolStripMenuItem(NLS.GetString(NLS.txtAttributeUniqueName), null, new EventHandler(m_axisControl.OnAddAttribute)));
						((ToolStripMenuItem)menu.Items[ndx]).DropDownItems.Add (new ToolStripMenuItem(NLS.GetString(NLS.txtAttributeLevelNumber), null, new EventHandler(m_axisControl.OnAddAttribute)));						
					}

					// Add plugin menu items
					foreach (IInvestigatorPlugin plugin in Investigator.Plugins)
					{
						// Get our context menu items
						if (plugin.GridContextMenuItems.Count > 0)
						{
							menu.Items.Add(new ToolStripSeparator());

							foreach (CYNEZA.Olap.Plugin.Api.MenuItem mnuItem in plugin.GridContextMenuItems)
							{
								ndx = menu.Items.Add (new ToolStripMenuItem (mnuItem.Caption, mnuItem.Image, new EventHandler (mnuItem.OnMenuItemClicked)));
							
								// Set visibility state, checkstate etc.
								menu.Items[ndx].Enabled = mnuItem.GetEnabled();
								menu.Items[ndx].Visible = mnuItem.GetVisible();
							}
						}
					}
				
					// Show the menu regardless
					menu.Show (m_axisControl, location);
				}
			}
		}
	}
}
