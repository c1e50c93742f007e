using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using CYNEZA;
using CYNEZA.Common.Utils;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Olap.Plugin.Api;
using CYNEZA.Olap.Tools;
using Microsoft.AnalysisServices.AdomdClient;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI {
	internal class AdomdAxisLabelCell : AxisLabelCell {
		private Member m_member;
		private bool m_isModified;
		private bool m_isMarkedForDelete;
		/// <summary>
		/// Creates a new AdomdAxisLabelCell.
		/// </summary>
		/// <param name="axisControl">the axis this label cell belongs to</param>
		/// <param name="positionOrdinal">the ordinal position of the store tuple</param>
		/// <param name="member">the member this cell is based on</param>
		internal AdomdAxisLabelCell(OlapGridAxisControl axisControl, int positionOrdinal, int membersOrdinal, Member member) {
			m_axisControl = axisControl;
			m_positionOrdinal = positionOrdinal;
			m_membersOrdinal = membersOrdinal;
			m_member = member;

			SelectionTree hierarchy = null;
			try {
				m_levelDepth = m_member.LevelDepth;
				m_caption = m_member.Caption;
				m_uniqueName = m_member.UniqueName;

				// The tuple member ordinal selects the hierarchy, so membersOrdinal must be a
				// valid index for the axis control.
				hierarchy = m_axisControl.GetSelectionTree( m_membersOrdinal );
				// A member can appear in both lookups. The server calculation is checked second,
				// so its caption, type and flags win.
				if ( hierarchy.CalculatedNodes.Keys.Contains(m_member.UniqueName) ) {
					m_memberType = MemberType.QueryCalculation;
					m_isModified = ( (CalculatedMember) hierarchy.CalculatedNodes.GetByIndex( hierarchy.CalculatedNodes.Keys.IndexOf(m_member.UniqueName) ) ).IsModified;
				}

				if ( hierarchy.ServerCalculatedNodes.Keys.Contains(m_member.UniqueName) ) {
					CalculatedMember cm = (CalculatedMember) hierarchy.ServerCalculatedNodes.GetByIndex( hierarchy.ServerCalculatedNodes.Keys.IndexOf(m_member.UniqueName) );
					m_caption = cm.Caption;
					m_memberType = MemberType.ServerCalculation;
					m_isModified = cm.IsModified;
					m_isMarkedForDelete = cm.IsDeleted;
				}
			}
			catch( Exception ex ) {
				string errorString = "";
				if ( axisControl == null )
					errorString += "axisControl == null\n";
				errorString += "positionOrdinal" + positionOrdinal.ToString() + "\n";
				errorString += "membersOrdinal" + membersOrdinal.ToString() + "\n";
				if ( member == null )
					errorString += "member == null\n";
				if ( hierarchy == null )
					errorString += "hierarchy == null\n";
				errorString += "\n" + ex.ToString();
				throw new Exception( errorString );
			}
		}

		/// <summary>
		/// Gets the pen to use when drawing borders for this cell when it's 
		/// not selected.
		/// <para>
		/// The Pen this property returns gets shared and its color gets
		/// changed depending on what color the cell needs to be when it gets 
		/// painted, so don't store it. If you need to know if your cell needs
		/// to be a different color, make your own Pen.
		/// </para>
		/// </summary>
		/// <value>
		/// A Pen.
		/// </value>
		internal override Pen BorderPenNotSelected {
			get {
				if (m_borderPen == null)
					m_borderPen = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1);
				return m_borderPen;
			}
		}

		/// <summary>
		/// Gets the number of children this member has lower in its hierarchy.
		/// </summary>
		/// <value>
		/// An int. The number of children.
		/// </value>
		internal override int ChildCount {
			get {
				try {
					// A negative m_childCount means not yet fetched. The count is fetched once and
					// cached for the life of the cell.
					if (m_childCount < 0) {
						// Iq sources read the count from the member itself, and other sources ask
						// the data source by unique name. Any failure reports 0, which hides the
						// expand box and the drill-down entry.
						if (m_axisControl.GridControl.Investigator.DataSource.SourceType == DocModel.DataSourceType.Iq) {
							m_childCount = (int)m_member.ChildCount;
						} else {
							m_childCount = this.m_axisControl.GridControl.Investigator.OlapDataSource.GetChildCount(this.m_axisControl.GridControl.Investigator.Cube, m_uniqueName) ;
						}
					}
					return m_childCount;
				}
				catch {
					return 0;
				}
			}
		}

		internal override string ParentUniqueName {
			get {
				// Top-level members have no parent.
				if (m_member.LevelDepth == 0)
					return null;
				// Calculated members can have no server parent. Their parent comes from the node
				// in the selection tree, and a member that is not in the tree yet returns null.
				if (m_member.Parent == null) {
					switch(this.m_memberType) {
						case MemberType.Normal:
							return null;
						case MemberType.QueryCalculation:
							SelectionTree hierarchy1 = m_axisControl.GetSelectionTree( m_membersOrdinal );
							int hierarcyIndex = hierarchy1.CalculatedNodes.Keys.IndexOf( m_uniqueName );
							if ( hierarcyIndex >= 0 ) {
								SelectionTreeNode n = hierarchy1.CalculatedNodes.GetByIndex( hierarcyIndex );
								if ( n.Parent != null ) {
									return n.Parent.UniqueName;
								}
								else {
									return null;
								}
							}
							else {	// must've just been created?
								return null;
							}
						case MemberType.ServerCalculation:
							SelectionTree hierarchy2 = m_axisControl.GetSelectionTree( m_membersOrdinal );
							hierarcyIndex = hierarchy2.ServerCalculatedNodes.Keys.IndexOf( m_uniqueName );
							if ( hierarcyIndex >= 0 ) {
								SelectionTreeNode n = hierarchy2.ServerCalculatedNodes.GetByIndex( hierarcyIndex );
								if ( n.Parent != null ) {
									return n.Parent.UniqueName;
								}
								else {
									return null;
								}
							}
							else {	// must've just been created?
								return null;
							}
						default: break;
					}
				}
				else
					return m_member.Parent.UniqueName;

				return null;
			}
		}

		/// <summary>
		/// Gets the pen to use when drawing borders for this cell when it is selected.
		/// </summary>
		/// <value>
		/// A Pen.
		/// </value>
		internal override Pen BorderPenSelected {
			get {
				if (m_borderPenSelected == null)
					m_borderPenSelected = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1);
				return m_borderPenSelected;
			}
		}

		/// <summary>
		/// Gets the pen to use when drawing borders for this cell when 
		/// its nearest ancestor is selected.
		/// </summary>
		/// <value>
		/// A Pen.
		/// </value>
		internal override Pen BorderPenInherited {
			get {
				if (m_borderPenInherited == null)
					m_borderPenInherited = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1);
				return m_borderPenInherited;
			}
		}

		/// <summary>
		/// Gets the Brush this cell uses to paint its background when it is not selected.
		/// <para>
		/// The Brush this property returns gets shared and its color gets
		/// changed depending on what color the cell needs to be when it gets 
		/// painted, so don't store it. If you need to know if your cell needs
		/// to be a different color (or gradient), make your own Brush.
		/// </para>
		/// </summary>
		/// <value>
		/// A Brush.
		/// </value>
		internal override Brush BackgroundBrushNotSelected {
			get {
				// A new gradient brush is built on every call because it depends on the current
				// DrawRect. The caller owns it and has to dispose it.
				return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelBottomColor, 90);
			}
		}

		/// <summary>
		/// Gets the Brush this cell uses to paint its background when it is selected.
		/// <para>
		/// The Brush this property returns gets shared and its color gets
		/// changed depending on what color the cell needs to be when it gets 
		/// painted, so don't store it. If you need to know if your cell needs
		/// to be a different color (or gradient), make your own Brush.
		/// </para>
		/// </summary>
		/// <value>
		/// A Brush.
		/// </value>
		internal override Brush BackgroundBrushSelected {
			get {
				return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelTopColorInherited, 90);
			}
		}

		/// <summary>
		/// Gets the Brush this cell uses to paint its background when 
		/// its nearest ancestor is selected.
		/// <para>
		/// The Brush this property returns gets shared and its color gets
		/// changed depending on what color the cell needs to be when it gets 
		/// painted, so don't store it. If you need to know if your cell needs
		/// to be a different color (or gradient), make your own Brush.
		/// </para>
		/// </summary>
		/// <value>
		/// A Brush.
		/// </value>
		internal override Brush BackgroundBrushInherited {
			get {
				return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelBorderColor, 90);
			}
		}

		/// <summary>
		/// Gets or sets the member object that correlates with this cell.
		/// </summary>
		/// <value>
		/// A Member.
		/// </value>
		internal Member Member {
			get {
				return m_member;
			}
			set {
				m_member = value;
			}
		}

		internal void MarkForDelete() {
			m_isMarkedForDelete = true;
			// Only this cell's area is repainted, so the delete overlay appears at once.
			m_axisControl.Invalidate(DrawRect);
		}

		internal bool IsModified {
			get {
				return m_isModified;
			}
			set {
				m_isModified = value;
				m_axisControl.Invalidate(DrawRect);
			}
		}

		/// <summary>
		/// Gets the number of properties in this member's Properties collection.
		/// </summary>
		/// <value>
		/// An int.
		/// </value>
		internal override int PropertyCount {
			get {
                int count = 0;
                if (m_member.MemberProperties != null)
                {
                    for (int i = 0; i < m_member.MemberProperties.Count; i++)
                    {
                        // Only properties that have a value are counted. A collection whose values
                        // are all null shows no call-out, and clicking it does nothing.
                        if (m_member.MemberProperties[i].Value != null)
                            count++;
                    }
                }
				return count;
			}
		}

		/// <summary>
		/// Draws this AdomdAxisLabelCell onto the specified Graphics.
		/// </summary>
		/// <param name="g">the Graphics to draw onto</param>
		/// <param name="neighbours">the neighbours of this cell</param>
		internal override void Paint(Graphics g, CellBase[] neighbours) {
			try {
				// Painting is skipped while a query is running, because members may be stale in
				// the middle of a refresh.
				if (m_axisControl.GridControl.Investigator.Executing || Hidden)	//don't draw if they hid it
					return;

				base.Paint(g, neighbours);

				// configure drawing style
				StringFormat sf = new StringFormat();
				if (m_axisControl.Orientation == AxisOrientation.Column)
					sf.Alignment = StringAlignment.Center;
				else
					sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				if (m_axisControl.SelectionAxis.Axis == AxisOrientation.Row)
					sf.Trimming = StringTrimming.EllipsisCharacter;

				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.SmoothingMode = SmoothingMode.AntiAlias;
			
				// determine how much of the cell can be painted onto
				int subX = DrawRect.X, subY = DrawRect.Y;
				int subWidth = DrawRect.Width, subHeight = DrawRect.Height;
				// The axis control is scrolled by moving it to a negative location. Math.Abs of
				// that location is the first visible pixel, so the visible part of the cell is
				// clipped to the parent's viewport.
				if (DrawRect.Y < Math.Abs(m_axisControl.Location.Y)) {	// cell is off-top screen edge
					subHeight -= (Math.Abs(m_axisControl.Location.Y) - DrawRect.Y);
					subY = Math.Abs(m_axisControl.Location.Y);
				}
				int bottom = Math.Abs(m_axisControl.Location.Y) + m_axisControl.Parent.Height;
				if (DrawRect.Y < bottom) {
					if (DrawRect.Bottom > bottom)	// cell is off-bottom screen edge
						subHeight = bottom - subY;
				}
				if (DrawRect.X < Math.Abs(m_axisControl.Location.X)) {	// cell is off-left screen edge
					subWidth -= (Math.Abs(m_axisControl.Location.X) - DrawRect.X);
					subX = Math.Abs(m_axisControl.Location.X);
				}
				int right = Math.Abs(m_axisControl.Location.X) + m_axisControl.Parent.Width;
				if (DrawRect.X < right) {
					if (DrawRect.Right > right)	// cell is off-right screen edge
						subWidth = right - subX;
				}
				// A clipped column narrower than ColumnWidth is widened back to ColumnWidth. When
				// it is clipped at the left edge, it is shifted left so the text keeps the layout
				// it has at full width and slides off-screen instead of being squeezed.
				if (m_axisControl.Orientation == AxisOrientation.Column && subWidth < m_axisControl.GridControl.ColumnWidth) {
					if (subX == Math.Abs(m_axisControl.Location.X))
						subX -= (m_axisControl.GridControl.ColumnWidth - subWidth);
					subWidth = m_axisControl.GridControl.ColumnWidth;
				}
				// This is the row counterpart: the height is restored to RowHeight, and the cell
				// is shifted up when clipped at the top edge.
				if (m_axisControl.Orientation == AxisOrientation.Row && subHeight < m_axisControl.GridControl.RowHeight) {
					if (subY == Math.Abs(m_axisControl.Location.Y))
						subY -= (m_axisControl.GridControl.RowHeight - subHeight);
					subHeight = m_axisControl.GridControl.RowHeight;
				}
				Rectangle subRect = new Rectangle(subX, subY, subWidth, subHeight);

				// shrink drawing area
				subX = subX + m_cellMargin + m_expandWidth + LevelIndent + m_calcIconWidth;
				subWidth = subWidth - m_cellMargin*2 - m_expandWidth - LevelIndent - m_callOutWidth - m_calcIconWidth;
				subY += m_cellMargin;
				subHeight -= m_cellMargin*2;

				Rectangle textRect = new Rectangle(subX, subY, subWidth, subHeight);

				// draw calc icon
				if (m_memberType == MemberType.QueryCalculation) {
					// Query calculations always use image 0 of the shared node list. Server
					// calculations take the node's own ImageIndex, and index 0 or less draws no
					// icon.
					Image calcImage = SelectionTreeNode.ImageList.Images[0];
					g.DrawImage(calcImage, 
						subRect.X + m_cellMargin + m_expandWidth + 2,
						subRect.Y + subRect.Height/2 - calcImage.Height/2);
					if (m_isModified) {
						g.DrawImage(m_axisControl.MenuImages.Images["Modified"], 
							subRect.X + m_cellMargin + m_expandWidth + 2,
							subRect.Y + subRect.Height/2 - calcImage.Height/2);
					}
				} else if (m_axisControl.GridControl.Investigator.FormAttributes.AllowScriptUpdate && m_memberType == MemberType.ServerCalculation) {
					SelectionTree hierarchy = m_axisControl.GetSelectionTree( m_membersOrdinal );
					if ( hierarchy != null && hierarchy.ServerCalculatedNodes.Keys.IndexOf( m_uniqueName ) >= 0 ) {
						int imageIndex = hierarchy.ServerCalculatedNodes.GetByIndex(
							hierarchy.ServerCalculatedNodes.Keys.IndexOf( m_uniqueName ) ).ImageIndex;
						if ( imageIndex > 0 ) {
							Image calcImage = SelectionTreeNode.ImageList.Images[imageIndex];
							g.DrawImage(calcImage, 
								subRect.X + m_cellMargin + m_expandWidth + 2,
								subRect.Y + subRect.Height/2 - calcImage.Height/2);
							// The delete overlay takes precedence over the modified overlay when
							// both flags are set.
							if (m_isMarkedForDelete) {
								g.DrawImage(m_axisControl.MenuImages.Images["Delete"], 
									subRect.X + m_cellMargin + m_expandWidth + 2,
									subRect.Y + subRect.Height/2 - calcImage.Height/2);
							} else if (m_isModified) {
								g.DrawImage(m_axisControl.MenuImages.Images["Modified"], 
									subRect.X + m_cellMargin + m_expandWidth + 2,
									subRect.Y + subRect.Height/2 - calcImage.Height/2);
							}
						}
					}
				}


			// draw member name
				Brush brush = new SolidBrush(OlapGridAxisControl.SSLabelForegroundColor);
				g.DrawString(m_caption, 
					m_axisControl.AxisLabelFont, brush, textRect, sf);
				brush.Dispose();
				sf.Dispose();

			// draw expand box when we're moused over this cell
				if (m_mouseOver) {
					// draw expand box
					SelectionTree hierarchy = m_axisControl.GetSelectionTree( m_membersOrdinal );
					// The expand box is drawn only when a click on it could act. The cell needs a
					// known hierarchy node and children, and a user MDX override must not be
					// active. This matches the guard in OnMouseClick.
					if ( hierarchy != null && ChildCount > 0 && 
						m_membersOrdinal >= 0 && m_membersOrdinal < m_axisControl.GridControl.Investigator.DimensionCount &&
						hierarchy.FindNode(m_uniqueName) != null
						&& m_axisControl.GridControl.Investigator.OverrideMdx == null ) {
						Rectangle expandRect = 
							new Rectangle(subRect.X + 2, subRect.Y + subRect.Height/2 - 5, 9, 9);
						g.DrawRectangle(BorderPenNotSelected, expandRect);
						g.DrawLine(BorderPenNotSelected, expandRect.X + 2, expandRect.Y + 4, expandRect.X + 7, expandRect.Y + 4);
						g.DrawLine(BorderPenNotSelected, expandRect.X + 2, expandRect.Y + 5, expandRect.X + 7, expandRect.Y + 5);
						if (!IsExpanded) {
							g.DrawLine(BorderPenNotSelected, expandRect.X + 4, expandRect.Y + 2, expandRect.X + 4, expandRect.Y + 7);
							g.DrawLine(BorderPenNotSelected, expandRect.X + 5, expandRect.Y + 2, expandRect.X + 5, expandRect.Y + 7);
						}
					}

				// draw call-out box
					if (m_member.MemberProperties != null && PropertyCount > 0) {
						if (m_mouseOverCallout) {
							Brush b = new SolidBrush( Color.FromArgb(100, 255, 0, 0));
							g.FillRectangle(b, CalloutRect);
							b.Dispose();
							g.DrawLine(BorderPenNotSelected, CalloutRect.X-1, CalloutRect.Y, CalloutRect.X-1, CalloutRect.Bottom);
						} else {
							g.DrawLine(BorderPenNotSelected, CalloutRect.X-1, CalloutRect.Y, CalloutRect.X-1, CalloutRect.Bottom);
							Pen p = new Pen( Color.FromArgb(150, 255, 255, 255), 1);
							g.DrawLine(p, CalloutRect.X, CalloutRect.Y, CalloutRect.X, CalloutRect.Bottom);
							p.Dispose();
						}
					}

					// A faint 10-alpha dark wash over the whole cell marks the hover state.
					Brush bb = new SolidBrush( Color.FromArgb(10, 0, 0, 0));
					g.FillRectangle(bb, subRect);
					bb.Dispose();
				}

			} catch (Exception ex) {
				// Only the first paint error is logged, after which further ones are silenced
				// through the shared flag. A failing cell repaints constantly and would otherwise
				// flood the log.
				if (!m_axisControl.GridControl.SuppressErrorDialog) {
					m_axisControl.GridControl.SuppressErrorDialog = true;
					Logger.LogError(ex, CYNEZALogLevel.Critical);
				}
			}
		}

		/// <summary>
		/// Handels a mouse click.
		/// </summary>
		/// <param name="x">X within the client are of the owning axisControl</param>
		/// <param name="y">Y within the client are of the owning axisControl</param>
		/// <param name="button">which button was pressed</param>
		/// <param name="location">the position of the mouse click</param>
		internal override void OnMouseClick(int x, int y, MouseButtons button, Point location) {
			base.OnMouseClick(x, y);

			// check if they clicked the expand box.
			if (x < m_expandWidth && m_axisControl.GridControl.Investigator.OverrideMdx == null) {
				if (ChildCount > 0) {
					SelectionTree tree = m_axisControl.GetSelectionTree( m_membersOrdinal );
					// sync the selected tuple's members with its hierarchy's selections
					if ( m_axisControl.SelectionAxis.SelectedTuple.GetList( m_membersOrdinal ) != tree.GetSelections( false ) )
						tree.SetSelections( m_axisControl.SelectionAxis.SelectedTuple.GetList( m_membersOrdinal ) );

					if (IsExpanded) {
						m_axisControl.GridControl.Investigator.CollapseSelection(m_axisControl.Orientation, 
							m_membersOrdinal, UniqueName);
					}
					else {
 						// decide if we should warn them
						int uniqueCount = m_axisControl.UniqueCount(m_membersOrdinal);
						// The new cell count assumes every unique member of this hierarchy repeats
						// equally across the axis positions. For example, 120 positions with 4
						// unique members gives 30 repeats, and adding 6 children gives 30 * (4 +
						// 6) = 300 cells. A uniqueCount of zero throws here.
						int futureCells = ( m_axisControl.PositionCount/uniqueCount ) * (uniqueCount + ChildCount);
						DialogResult dialog = DialogResult.Yes;
						if (futureCells > OlapGridAxisControl.ExpandWarningThreshold) {
							dialog = MessageBox.Show( NLS.GetString(NLS.msgExpandWarning01, futureCells.ToString()) + "\n" + NLS.GetString(NLS.msgExpandWarning02),
								NLS.GetString(NLS.msgExpandWarningTitle), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						}
						if (dialog == DialogResult.Yes)
							m_axisControl.GridControl.Investigator.ExpandSelection(m_axisControl.Orientation, 
								m_membersOrdinal, UniqueName);
					}
				}
			} else {
				// The call-out is the rightmost m_callOutWidth pixels of the cell.
				if (x >= DrawRect.Width - m_callOutWidth) {	// they clicked the call-out
					if (m_member.MemberProperties != null && PropertyCount > 0) {
						MemberPropertiesDialog dlg = new MemberPropertiesDialog();
						Point screenPoint = m_axisControl.PointToScreen(m_axisControl.Location);
						screenPoint.X += DrawRect.Right;
						screenPoint.Y += DrawRect.Top + (DrawRect.Height/2);
						dlg.Properties = m_member.MemberProperties;
						dlg.Show();
						// Location is set after Show, because showing the form would otherwise
						// reposition it. The dialog is anchored at the cell's right edge,
						// vertically centred.
						dlg.Location = screenPoint;
					}
				} else if (button == MouseButtons.Right) {
					ContextMenuStrip cms = new ContextMenuStrip();

					cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmDrillDown), m_axisControl.MenuImages.Images["DrillDown"],
						new EventHandler(m_axisControl.OnDrillDown)));
					cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmDrillUp), m_axisControl.MenuImages.Images["DrillUp"],
						new EventHandler(m_axisControl.OnDrillUp)));
					cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmIsolate), m_axisControl.MenuImages.Images["Isolate"],
						new EventHandler(m_axisControl.OnIsolate)));
					if (m_axisControl.GridControl.Investigator.DataSource.SourceType == DocModel.DataSourceType.Mdb) {
						ToolStripMenuItem excludeItem = new ToolStripMenuItem(NLS.GetString(NLS.txtCmExclude), m_axisControl.MenuImages.Images["Exclude"]);
						cms.Items.Add( excludeItem );
						ToolStripItem item1 = excludeItem.DropDownItems.Add(NLS.GetString(NLS.txtCmExcludeGroup), null, new EventHandler(m_axisControl.OnExclude));
						if ( LevelDepth == 0 || m_axisControl.GetSelectionTree( m_membersOrdinal ).DimensionType == DimensionTypeEnum.Measure )
							item1.Enabled = false;
						if (m_axisControl.Orientation == AxisOrientation.Column)
							item1 = excludeItem.DropDownItems.Add(NLS.GetString(NLS.txtCmExcludeGroupColumn), null, new EventHandler(m_axisControl.OnExcludeSingleTuple));
						else
							item1 = excludeItem.DropDownItems.Add(NLS.GetString(NLS.txtCmExcludeGroupRow), null, new EventHandler(m_axisControl.OnExcludeSingleTuple));
						// The single-tuple exclude is only offered on the innermost hierarchy of
						// the axis.
						if ( MemberOrdinal != m_axisControl.SelectionAxis.DimensionCount - 1 )
							item1.Enabled = false;
						item1 = excludeItem.DropDownItems.Add(NLS.GetString(NLS.txtCmExcludeGroupDetail), null, new EventHandler(m_axisControl.OnExcludeGroupDetail));
						if ( m_axisControl.GetSelectionTree( m_membersOrdinal ).DimensionType == DimensionTypeEnum.Measure || m_axisControl.SelectionAxis.DimensionCount <= 1 || m_membersOrdinal == 0 || ChildCount == 0 )
							item1.Enabled = false;
						item1 = excludeItem.DropDownItems.Add(NLS.GetString(NLS.txtCmExcludeGroupDetailAll), null, new EventHandler(m_axisControl.OnExcludeGroupDetailAll));
						if ( m_axisControl.GetSelectionTree( m_membersOrdinal ).DimensionType == DimensionTypeEnum.Measure || m_axisControl.SelectionAxis.DimensionCount <= 1 || m_membersOrdinal == 0 || ChildCount == 0 )
							item1.Enabled = false;
						excludeItem.DropDownItems.Add(new ToolStripSeparator());
						item1 = excludeItem.DropDownItems.Add(NLS.GetString(NLS.txtCmClearTupleExclusion), null, new EventHandler(m_axisControl.OnClearTupleExclusion));
						if ( m_axisControl.SelectionAxis.ContainsExclusion( 
							m_axisControl.GetTuple( this.m_positionOrdinal, this.m_membersOrdinal ) ) )
							item1.Enabled = true;
						else
							item1.Enabled = false;
						if (m_axisControl.Orientation == AxisOrientation.Column)
							item1 = excludeItem.DropDownItems.Add(NLS.GetString(NLS.txtCmClearExclusionsColumn), null, new EventHandler(m_axisControl.OnClearExclusions));
						else
							item1 = excludeItem.DropDownItems.Add(NLS.GetString(NLS.txtCmClearExclusionsRow), null, new EventHandler(m_axisControl.OnClearExclusions));
						if ( !m_axisControl.SelectionAxis.ContainsExclusions )
							item1.Enabled = false;
					}
					cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmSelectFields) + "...", null,
						new EventHandler(m_axisControl.OnSelectFields)));
					// Items 0 and 1 are Drill Down and Drill Up, fixed by the insertion order
					// above. Any new item added before them breaks these indexes and the
					// protected-form block below.
					if (ChildCount == 0)
						cms.Items[0].Enabled = false;
					if (m_member.LevelDepth == 0)
						cms.Items[1].Enabled = false;
					cms.Items.Add(new ToolStripSeparator());
					int index;
					if (m_axisControl.Orientation == AxisOrientation.Column)
						index = cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmInsertColumn), 
							null, new EventHandler(m_axisControl.OnInsertCalculatedMember)));
					else
						index = cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmInsertRow), 
							null, new EventHandler(m_axisControl.OnInsertCalculatedMember)));
					if (!m_axisControl.GridControl.Investigator.FormAttributes.AllowQueryCalculatedMembers)
						cms.Items[index].Enabled = false;
					if (m_axisControl.GridControl.Investigator.FormAttributes.AllowScriptUpdate 
						&& m_axisControl.GridControl.Investigator.FormAttributes.AllowQueryCalculatedMembers ) {
						index = cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.btnSaveToServer),
							m_axisControl.MenuImages.Images["ServerCalculatedMember"],new EventHandler(m_axisControl.OnSaveCmToServer )));
						// Save to server applies only to query calculations, and only while
						// modeling is active.
						if ( m_memberType != MemberType.QueryCalculation )
							cms.Items[index].Enabled = false;
						if ( !m_axisControl.GridControl.Investigator.FormAttributes.ModelingActive )
							cms.Items[index].Enabled = false;
					}
					if ( m_axisControl.GridControl.Investigator.FormAttributes.EnableModeling && m_axisControl.GridControl.Investigator.FormAttributes.AllowScriptUpdate ) {
						index = cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCreateServerCalculation),
							null, new EventHandler(m_axisControl.OnInsertServerCalculation)));
					}
					if (m_axisControl.Orientation == AxisOrientation.Column)
						index = cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmDeleteColumn), 
							null, new EventHandler(m_axisControl.OnDeleteCalculatedMember)));
					else
						index = cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmDeleteRow), 
							null, new EventHandler(m_axisControl.OnDeleteCalculatedMember)));
					// Delete and Rename only apply to calculated members, never to plain cube
					// members.
					if (m_memberType == MemberType.Normal)
						cms.Items[index].Enabled = false;
					if (m_axisControl.Orientation == AxisOrientation.Column)
						index = cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmRenameColumn), 
							null, new EventHandler(m_axisControl.OnRenameCalculatedMember)));
					else
						index = cms.Items.Add(new ToolStripMenuItem(NLS.GetString(NLS.txtCmRenameRow), 
							null, new EventHandler(m_axisControl.OnRenameCalculatedMember)));
					if (m_memberType == MemberType.Normal)
						cms.Items[index].Enabled = false;

					// option in case string calcs aren't supported.
					if ( m_axisControl.GridControl.Investigator.SupportsStringCalculatedMembers && 
						m_axisControl.Orientation == AxisOrientation.Row && 
						m_axisControl.GridControl.Investigator.MeasuresDimension != null &&
						m_axisControl.GetSelectionTree( m_membersOrdinal ).DimensionType != DimensionTypeEnum.Measure ) {
						cms.Items.Add( new ToolStripSeparator() );
						int itemIndex = cms.Items.Add( new ToolStripMenuItem(NLS.GetString(NLS.txtCmAttribute)) );
						((ToolStripMenuItem)cms.Items[itemIndex]).DropDownItems.Add( new ToolStripMenuItem(NLS.GetString(NLS.txtAttributeCaption), null, new EventHandler( m_axisControl.OnAddAttribute )) );
						((ToolStripMenuItem)cms.Items[itemIndex]).DropDownItems.Add( new ToolStripMenuItem(NLS.GetString(NLS.txtAttributeUniqueName), null, new EventHandler( m_axisControl.OnAddAttribute )) );
						((ToolStripMenuItem)cms.Items[itemIndex]).DropDownItems.Add( new ToolStripMenuItem(NLS.GetString(NLS.txtAttributeLevelNumber), null, new EventHandler( m_axisControl.OnAddAttribute )) );
					}

					if ( m_axisControl.GridControl.Investigator.FormAttributes.Protected ) {
						// Indexes 0 to 4 are Drill Down, Drill Up, Isolate, then either Exclude
						// and Select Fields for Mdb sources, or Select Fields and the separator
						// for other sources. Reordering the first items changes which entries get
						// locked.
						if ( ( m_axisControl.Orientation == AxisOrientation.Column && 
							!m_axisControl.GridControl.Investigator.FormAttributes.AllowNavigationColumns ) ||
							( m_axisControl.Orientation == AxisOrientation.Row &&
							!m_axisControl.GridControl.Investigator.FormAttributes.AllowNavigationRows ) ) {
							cms.Items[0].Enabled = false;
							cms.Items[1].Enabled = false;
							cms.Items[2].Enabled = false;
							cms.Items[3].Enabled = false;
							cms.Items[4].Enabled = false;
						}
					}

					// Each plugin that has menu items gets its own separator. A plugin's items
					// keep their own enabled and visible state, which is evaluated at the time the
					// menu opens.
					foreach (IInvestigatorPlugin plugin in Investigator.Plugins) {
						if (plugin.GridContextMenuItems.Count > 0) {
							cms.Items.Add(new ToolStripSeparator());
							foreach (CYNEZA.Olap.Plugin.Api.MenuItem item in plugin.GridContextMenuItems) {
								index = cms.Items.Add(new ToolStripMenuItem(item.Caption, item.Image,
									new EventHandler( item.OnMenuItemClicked )));
								cms.Items[index].Enabled = item.GetEnabled();
								cms.Items[index].Visible = item.GetVisible();
							}
						}
					}

					if ( m_axisControl.GridControl.Investigator.FormAttributes.EnableModeling && m_axisControl.GridControl.Investigator.FormAttributes.AllowDataEntry && !m_axisControl.GridControl.Investigator.FormAttributes.Protected ) {
						cms.Items.Add( new ToolStripSeparator() );
						// The toggle reflects the current protection, so only one of Protect or
						// Unprotect is ever offered.
						if ( m_axisControl.GridControl.Investigator.FormAttributes.IsMemberProtected( m_uniqueName ) )
							cms.Items.Add( new ToolStripMenuItem(NLS.GetString(NLS.txtOlapUnprotectSSDataCell), null,
								new EventHandler( m_axisControl.OnUnprotectMember ) ) );
						else 
							cms.Items.Add( new ToolStripMenuItem(NLS.GetString(NLS.txtOlapProtectSSDataCell), null,
								new EventHandler( m_axisControl.OnProtectMember ) ) );
					}


					cms.Show(m_axisControl, location);
				}
			}
		}

	}
}
