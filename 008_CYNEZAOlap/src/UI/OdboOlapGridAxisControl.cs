/*
 * The ADOMD-backed axis control reads the investigator's cell set: Axes[0] for column orientation
 * and Axes[1] for row. GetMdxAddress turns one axis position into an MDX member or tuple string.
 * Populate builds the header layout from the axis. It makes optional spreadsheet number labels,
 * merges repeated members of adjacent positions into spanning label cells, and records each
 * dimension's minimum level depth. It then gives every cell a draw rectangle sized from the grid's
 * column widths or row heights and resizes the control to fit. The investigator must be an
 * OdboInvestigator, and the cell set is dereferenced directly without a null check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.AnalysisServices.AdomdClient;
using CYNEZA.Common.Utils;

namespace CYNEZA.Olap.UI
{
    internal class OdboOlapGridAxisControl : OlapGridAxisControl
    {
        #region Constructors (1) 

        internal OdboOlapGridAxisControl( OlapGridControl gridControl, AxisOrientation orientation )
            : base( gridControl, orientation )
        {
        }

        #endregion Constructors 
        #region Properties (1) 

        internal ADOMD.Axis CellsetAxis
        {
            get {
                // Column orientation reads the cell set's first axis and row orientation its
                // second.
                if (m_orientation == AxisOrientation.Column) {
                    return ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[0];
                }
                else {
                    return ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[1];
                }
            }
        }

        #endregion Properties 

        #region Methods (5) 

        // Internal Methods (3) 

        internal override string GetMdxAddress(int ordinal) {
            // Joins the unique names of the members at this position with ", ". A single member is
            // returned bare; two members give "(M1, M2)", an MDX tuple.
            ADOMD.Axis axis;
            if (m_orientation == AxisOrientation.Column) {
                axis = ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[0];
            } else {
                axis = ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[1];
            }
            string address = "";
            for (int i = 0; i < axis.Positions[ordinal].Members.Count; i++) {
                if (address.Length > 0) {
                    address += ", ";
                }
                address += axis.Positions[ordinal].Members[i].UniqueName;
            }
            if (axis.Positions[ordinal].Members.Count > 1) {
                address = "(" + address + ")";
            }
            return address;
        }

        internal override void Populate(Graphics g) {
            try {
                // The dimension count is reset first, so an axis with no positions leaves zero
                // dimensions.
                m_dimensionCount = 0;
                ADOMD.Axis axis;
                int[] axisSizes;
                int totalWidth;
                int i;
                int j;
                int w;
                int spreadsheetLabelHeight;
                AxisLabelCell lastAxisLabel;
                int colI;
                int axisLabelY;
                int axisLabelX;
                int colCellWidth;
                int rowCellHeight;
                if (m_orientation == AxisOrientation.Column) {
                    axis = ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[0];
                    m_positionCount = axis.Positions.Count;
                    // An empty axis returns at once, leaving the label arrays from any earlier
                    // call in place.
                    if (m_positionCount == 0) {
                        return;
                    }
                    // The dimension count comes from the first position's member count; every
                    // position is indexed with it.
                    m_minLevelDepth = new int[axis.Positions[0].Members.Count];
                    m_spreadsheetLabelCells = new SpreadsheetLabelCell[axis.Positions.Count];
                    m_dimensionCount = axis.Positions[0].Members.Count;
                    m_axisLabels = new AxisLabelCell[m_positionCount, m_dimensionCount];
                    axisSizes = new int[m_dimensionCount];
                    totalWidth = 0;
                    for (i = 0; i < m_positionCount; i++) {
                        // In spreadsheet mode, the label number is i plus the column page offset
                        // plus the row axis's member count, so numbering skips the row-header
                        // columns. For example, page 1 of size 50 with 2 row dimensions gives 52
                        // for i = 0.
                        if (m_gridControl.SpreadsheetMode) {
                            j = i;
                            if (m_orientation == AxisOrientation.Row) {
                                j += (m_gridControl.Investigator.PageNumberRow * m_gridControl.Investigator.PageSizeRow);
                            } else {
                                j += (m_gridControl.Investigator.PageNumberColumn * m_gridControl.Investigator.PageSizeColumn);
                            }
                            if (((OdboInvestigator)m_gridControl.Investigator).CellSet != null && ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[1].Positions.Count > 0) {
                                j += ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[1].Positions[0].Members.Count;
                            }
                            m_spreadsheetLabelCells[i] = new SpreadsheetLabelCell(this, i, OlapGridControl.Label(m_orientation, j));
                            w = m_gridControl.GetColumnWidth(i);
                            m_spreadsheetLabelCells[i].DrawRect = new Rectangle(totalWidth, 0, w, m_spreadsheetLabelSize.Height);
                            // Neighbouring cells overlap by one pixel to share a border; two
                            // 80-wide columns start at 0 and 79.
                            totalWidth += w - 1;
                        }
                        // Tracks each dimension's shallowest LevelDepth across all positions.
                        for (j = 0; j < m_dimensionCount; j++) {
                            if (i == 0) {
                                m_minLevelDepth[j] = axis.Positions[i].Members[j].LevelDepth;
                            } else {
                                if (axis.Positions[i].Members[j].LevelDepth < m_minLevelDepth[j]) {
                                    m_minLevelDepth[j] = axis.Positions[i].Members[j].LevelDepth;
                                }
                            }
                        }
                    }
                    for (i = 0; i < m_dimensionCount; i++) {
                        lastAxisLabel = null;
                        for (colI = 0; colI < m_positionCount; colI++) {
                            // A new label cell starts on the innermost dimension, at the first
                            // position, or when the unique name changes. It also starts when the
                            // outer dimension's cell differs from the previous position's, so a
                            // span never crosses an outer boundary. Otherwise the same cell object
                            // is reused and its ColSpan grows. For example, positions [A,x],
                            // [A,y], [B,x] give A spanning 2 and B spanning 1.
                            if (i == (m_dimensionCount - 1) || colI == 0 || axis.Positions[colI].Members[i].UniqueName != lastAxisLabel.UniqueName || (colI > 0 && i > 0 && !object.ReferenceEquals(m_axisLabels[colI, i - 1], m_axisLabels[colI - 1, i - 1]))) {
                                m_axisLabels[colI, i] = lastAxisLabel = new OdboAxisLabelCell(this, colI, i, axis.Positions[colI].Members[i]);
                            } else {
                                m_axisLabels[colI, i] = lastAxisLabel;
                                lastAxisLabel.ColSpan++;
                            }
                        }
                    }
                    // In this branch axisLabelY holds the minimum band height of 26 and axisLabelX
                    // the running Y offset of each dimension's band. In spreadsheet mode the
                    // offset starts below the spreadsheet label row.
                    axisLabelY = 26;
                    axisLabelX = 0;
                    if (m_gridControl.SpreadsheetMode) {
                        axisLabelX = m_spreadsheetLabelSize.Height - 1;
                    }
                    for (i = 0; i < m_dimensionCount; i++) {
                        totalWidth = 0;
                        axisSizes[i] = axisLabelY;
                        for (j = 0; j < axis.Positions.Count; j++) {
                            colCellWidth = 0;
                            // A spanning cell's width is the summed column widths less the shared
                            // borders. Three 80-wide columns give 240 - 3 + 1 = 238. j jumps to
                            // the span's last column and the X offset advances 237, the same as
                            // three single cells.
                            if (m_axisLabels[j, i].ColSpan > 1) {
                                for (w = 0; w < m_axisLabels[j, i].ColSpan; w++) {
                                    colCellWidth += m_gridControl.GetColumnWidth(j + w);
                                }
                                m_axisLabels[j, i].DrawRect = new Rectangle(totalWidth, axisLabelX, colCellWidth - m_axisLabels[j, i].ColSpan + 1, axisLabelY);
                                j += m_axisLabels[j, i].ColSpan - 1;
                                totalWidth += colCellWidth - m_axisLabels[j, i].ColSpan;
                            } else {
                                colCellWidth = m_gridControl.GetColumnWidth(j);
                                m_axisLabels[j, i].DrawRect = new Rectangle(totalWidth, axisLabelX, colCellWidth, axisLabelY);
                                totalWidth += (colCellWidth - 1);
                            }
                            // Measuring at the cell's width gives its wrapped text height, and the
                            // band grows to its tallest cell.
                            rowCellHeight = m_axisLabels[j, i].Measure(g, m_axisLabels[j, i].DrawRect.Width).Height;
                            if (rowCellHeight > axisSizes[i]) {
                                axisSizes[i] = rowCellHeight;
                            }
                        }
                        // If the band grew, every cell in it is re-set to the new height; spanned
                        // cells are simply set again.
                        if (axisSizes[i] > axisLabelY) {
                            for (j = 0; j < axis.Positions.Count; j++) {
                                m_axisLabels[j, i].DrawRect = new Rectangle(m_axisLabels[j, i].DrawRect.X, m_axisLabels[j, i].DrawRect.Y, m_axisLabels[j, i].DrawRect.Width, axisSizes[i]);
                            }
                        }
                        // The next dimension's band starts one pixel up, sharing the border.
                        axisLabelX += axisSizes[i] - 1;
                    }
                    this.Width = totalWidth + 1;
                    this.Height = axisLabelX + 1;
                } else {
                    axis = ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[1];
                    m_positionCount = axis.Positions.Count;
                    if (m_positionCount == 0) {
                        return;
                    }
                    // The row-number labels are as wide as the digit count of the last row number
                    // on the page. Page 2 of size 50 with 30 positions gives 130, so "000" is
                    // measured, plus 6 pixels, with a height of 20.
                    int maxNumber = m_gridControl.Investigator.PageNumberRow * m_gridControl.Investigator.PageSizeRow + m_positionCount;
                    string maxNumberString = "";
                    for (j = 0; j < maxNumber.ToString().Length; j++) {
                        maxNumberString += "0";
                    }
                    w = (int)Math.Ceiling(g.MeasureString(maxNumberString, SSLabelFont).Width);
                    m_spreadsheetLabelSize = new Size(w + 6, 20);

                    m_minLevelDepth = new int[axis.Positions[0].Members.Count];
                    m_spreadsheetLabelCells = new SpreadsheetLabelCell[axis.Positions.Count];
                    m_dimensionCount = axis.Positions[0].Members.Count;
                    m_axisLabels = new AxisLabelCell[m_positionCount, m_dimensionCount];
                    axisSizes = new int[m_dimensionCount];
                    axisLabelY = 0;
                    for (i = 0; i < axis.Positions.Count; i++) {
                        if (m_gridControl.SpreadsheetMode) {
                            j = i;
                            if (m_orientation == AxisOrientation.Row) {
                                j += (m_gridControl.Investigator.PageNumberRow * m_gridControl.Investigator.PageSizeRow);
                            } else {
                                j += (m_gridControl.Investigator.PageNumberColumn * m_gridControl.Investigator.PageSizeColumn);
                            }
                            // Row label numbers are offset by the column axis's member count, the
                            // mirror of the column branch.
                            if (((OdboInvestigator)m_gridControl.Investigator).CellSet != null && ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[0].Positions.Count > 0) {
                                j += ((OdboInvestigator)m_gridControl.Investigator).CellSet.Axes[0].Positions[0].Members.Count;
                            }
                            m_spreadsheetLabelCells[i] = new SpreadsheetLabelCell(this, i, OlapGridControl.Label(m_orientation, j));
                            colCellWidth = m_gridControl.GetRowHeight(i);
                            m_spreadsheetLabelCells[i].DrawRect = new Rectangle(0, axisLabelY, m_spreadsheetLabelSize.Width, colCellWidth);
                            // Rows overlap by one pixel, as columns do above.
                            axisLabelY += (colCellWidth - 1);
                        }
                        for (j = 0; j < m_dimensionCount; j++) {
                            if (i == 0) {
                                m_minLevelDepth[j] = axis.Positions[i].Members[j].LevelDepth;
                            } else {
                                if (axis.Positions[i].Members[j].LevelDepth < m_minLevelDepth[j]) {
                                    m_minLevelDepth[j] = axis.Positions[i].Members[j].LevelDepth;
                                }
                            }
                        }
                    }
                    for (i = 0; i < m_dimensionCount; i++) {
                        // Each dimension's column width starts at 60 and grows to the widest
                        // measured label. A nonzero DefaultLabelWidth replaces it; otherwise it is
                        // capped at m_maxInitialLabelWidth. A nonzero MaxLabelWidth then caps it
                        // again.
                        axisSizes[i] = 60;
                        lastAxisLabel = null;
                        for (colI = 0; colI < axis.Positions.Count; colI++) {
                            // The merge rule matches the column branch, except the innermost row
                            // dimension can also span.
                            if (colI == 0 || axis.Positions[colI].Members[i].UniqueName != lastAxisLabel.UniqueName || (i > 0 && colI > 0 && !object.ReferenceEquals(m_axisLabels[colI, i - 1], m_axisLabels[colI - 1, i - 1]))) {
                                m_axisLabels[colI, i] = lastAxisLabel = new OdboAxisLabelCell(this, colI, i, axis.Positions[colI].Members[i]);
                                Size s = m_axisLabels[colI, i].Measure(g);
                                if (s.Width > axisSizes[i]) {
                                    axisSizes[i] = s.Width;
                                }
                                int defaultWidth = this.GetSelectionTree(i).DefaultLabelWidth;
                                int maxWidth = this.GetSelectionTree(i).MaxLabelWidth;
                                if (defaultWidth != 0) {
                                    axisSizes[i] = defaultWidth;
                                } else {
                                    if (defaultWidth == 0 && axisSizes[i] > m_maxInitialLabelWidth) {
                                        axisSizes[i] = m_maxInitialLabelWidth;
                                    }
                                }
                                if (axisSizes[i] > maxWidth && maxWidth != 0) {
                                    axisSizes[i] = maxWidth;
                                }
                            } else {
                                m_axisLabels[colI, i] = lastAxisLabel;
                                lastAxisLabel.ColSpan++;
                            }
                        }
                    }
                    axisLabelX = 0;
                    if (m_gridControl.SpreadsheetMode) {
                        // In spreadsheet mode, the dimension columns start just left of the right
                        // edge of the row-number labels.
                        axisLabelX = m_spreadsheetLabelSize.Width - 1;
                    }
                    for (i = 0; i < m_dimensionCount; i++) {
                        axisLabelY = 0;
                        for (j = 0; j < axis.Positions.Count; j++) {
                            colCellWidth = 0;
                            // A spanning row's rectangle is as tall as the full sum of its rows. Y
                            // then advances by the sum less ColSpan, so two 20-high rows give a
                            // height of 40 and an advance of 38, matching two single rows.
                            if (m_axisLabels[j, i].ColSpan > 1) {
                                for (w = 0; w < m_axisLabels[j, i].ColSpan; w++) {
                                    colCellWidth += m_gridControl.GetRowHeight(j + w);
                                }
                                m_axisLabels[j, i].DrawRect = new Rectangle(axisLabelX, axisLabelY, axisSizes[i], colCellWidth);
                                j += m_axisLabels[j, i].ColSpan - 1;
                                axisLabelY += colCellWidth - m_axisLabels[j, i].ColSpan;
                            } else {
                                colCellWidth = m_gridControl.GetRowHeight(j);
                                m_axisLabels[j, i].DrawRect = new Rectangle(axisLabelX, axisLabelY, axisSizes[i], colCellWidth);
                                axisLabelY += (colCellWidth - 1);
                            }
                        }
                        // The next dimension column starts one pixel left of this one's right edge
                        // to share the border.
                        axisLabelX += (axisSizes[i] - 1);
                    }
                    // The control is sized to the laid-out content plus the final border pixel.
                    this.Width = axisLabelX + 1;
                    this.Height = axisLabelY + 1;
                }
            } catch (Exception ex) {
                // Any failure during layout is logged at Error level and swallowed, so the fields
                // may be left partly built.
                Logger.LogError(ex, CYNEZALogLevel.Error);
            }
            return;
        }

        #endregion Methods 
    }
}
