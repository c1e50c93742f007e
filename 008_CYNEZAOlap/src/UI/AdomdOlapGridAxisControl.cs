/*
 * Builds the header labels for one axis of an OLAP grid from an ADOMD.NET cell set, where a column
 * axis reads cell-set axis 0 and a row axis reads axis 1. Populate walks the axis positions, makes
 * one label cell per run of repeated members in each dimension, records the shallowest level depth
 * per dimension, then lays out pixel rectangles from the grid control's column widths or row
 * heights. Neighbouring rectangles overlap by one pixel so they share a border line. RePopulate
 * later swaps new members into the label grid built by Populate without laying it out again, so it
 * needs the same position and dimension counts.
 */
using System;
using System.Drawing;
using Microsoft.AnalysisServices.AdomdClient;
using DevComponents.DotNetBar.SuperGrid;
using CYNEZA.Common.Utils;

namespace CYNEZA.Olap.UI
{
    /// <summary>
    /// the axis control for adomd olap grids
    /// </summary>
    internal class AdomdOlapGridAxisControl : OlapGridAxisControl
    {
        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="gridControl">the owning grid control</param>
        /// <param name="orientation">the axis orientation</param>
        internal AdomdOlapGridAxisControl(OlapGridControl gridControl, AxisOrientation orientation)
            : base(gridControl, orientation)
        {

        }

        #endregion

        #region internal properties
        /// <summary>
        /// gets the cellset axis for this grid axis
        /// </summary>
        internal Microsoft.AnalysisServices.AdomdClient.Axis CellsetAxis
        {
            get
            {
                // Column orientation maps to cell-set axis 0 and every other orientation to axis
                // 1; the methods below pick the axis the same way.
                if (m_orientation == AxisOrientation.Column)
                    return ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[0];
                else
                    return ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[1];
            }

        }

        #endregion
        /// <summary>
        /// Returns the MDX address of one position on this axis: one member's unique name as is, or
        /// several joined by ", " and wrapped in parentheses as a tuple. For two members A and B
        /// the result is "(A, B)".
        /// </summary>
        internal override string GetMdxAddress(int ordinal)
        {
            try
            {
                Microsoft.AnalysisServices.AdomdClient.Axis axis;

                if (m_orientation == AxisOrientation.Column)
                    axis = ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[0];
                else
                    axis = ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[1];

                string addr = "";

                // ordinal indexes the cell-set positions directly, so an ordinal outside the axis
                // throws and reaches the catch below.
                for (int dim = 0; dim < axis.Positions[ordinal].Members.Count; dim++)
                {
                    if (addr.Length > 0)
                        addr += ", ";

                    addr += axis.Positions[ordinal].Members[dim].UniqueName;                        
                }

                // The parentheses are added only for more than one member, because a lone member
                // is already a valid MDX address.
                if (axis.Positions[ordinal].Members.Count > 1)
                    addr = "(" + addr + ")";

                return addr;
            }
            catch (Exception x)
            {
                // The error is logged at trace level and then thrown again, so callers still see
                // the failure.
                Logger.LogError(x, CYNEZALogLevel.Trace);
                throw x;
            }
        }

        /// <summary>
        /// populates the axis with dimension members
        /// </summary>
        /// <param name="g">the graphics object</param>
        internal override void Populate(Graphics g)
        {
            try
            {
                // Reset first so that an empty axis, which returns early below, reports zero
                // dimensions.
                m_dimensionCount = 0;
                Microsoft.AnalysisServices.AdomdClient.Axis axis;

                if (m_orientation == AxisOrientation.Column)
                {
                    axis = ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[0];
                    m_positionCount = axis.Positions.Count;

                    // With no positions nothing is allocated, and the arrays from an earlier call
                    // stay as they were.
                    if (m_positionCount == 0)
                        return;

                    // The first position's member count is used as the dimension count for the
                    // whole axis; each position on one axis is expected to carry that many
                    // members.
                    m_minLevelDepth = new int[axis.Positions[0].Members.Count];
                    m_spreadsheetLabelCells = new SpreadsheetLabelCell[axis.Positions.Count];

                    m_dimensionCount = axis.Positions[0].Members.Count;

                    m_axisLabels = new AxisLabelCell[m_positionCount, m_dimensionCount];

                    int[] height = new int[m_dimensionCount];
                    int x = 0;

                    for (int p = 0; p < m_positionCount; p++)
                    {
                        if (m_gridControl.SpreadsheetMode)
                        {
                            // The spreadsheet label number is the position plus the page offset
                            // plus the number of row-header columns in front of the data. For
                            // example page 2 with page size 50, p = 3 and two row dimensions give
                            // 3 + 100 + 2 = 105.
                            int ordinal = p;
                            // Inside this branch the orientation is Column, so the column page
                            // number and size give the offset.
                            if (m_orientation == AxisOrientation.Row)
                                ordinal = ordinal + m_gridControl.Investigator.PageNumberRow * m_gridControl.Investigator.PageSizeRow;
                            else
                                ordinal = ordinal + m_gridControl.Investigator.PageNumberColumn * m_gridControl.Investigator.PageSizeColumn;

                            // Axis 1 holds the row headers; its first position's member count is
                            // the number of header columns in front of the data columns.
                            if ((((AdomdInvestigator)m_gridControl.Investigator).CellSet != null) && (((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[1].Positions.Count > 0))
                                ordinal = ordinal + ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[1].Positions[0].Members.Count;

                            m_spreadsheetLabelCells[p] = new SpreadsheetLabelCell(this, p, OlapGridControl.Label(m_orientation, ordinal));
                            int w = m_gridControl.GetColumnWidth(p);
                            m_spreadsheetLabelCells[p].DrawRect = new Rectangle(x, 0, w, m_spreadsheetLabelSize.Height);
                            // Moving by w - 1 makes each label start on the last pixel of the one
                            // before, so the two share a border.
                            x += w - 1;
                        }

                        for (int d = 0; d < m_dimensionCount; d++)
                        {
                            // Keeps the smallest LevelDepth met in each dimension across all
                            // positions, starting from position 0's value.
                            if (p == 0)
                                m_minLevelDepth[d] = axis.Positions[p].Members[d].LevelDepth;
                            else
                            {
                                if (axis.Positions[p].Members[d].LevelDepth < m_minLevelDepth[d])
                                    m_minLevelDepth[d] = axis.Positions[p].Members[d].LevelDepth;
                            }
                        }
                    }

                    for (int i = 0; i < m_dimensionCount; i++)
                    {
                        AxisLabelCell spanCell = null;
                        for (int j = 0; j < m_positionCount; j++)
                        {
                            // A label merges with the one before it only when both have the same
                            // unique name and the outer dimension's label at this position is the
                            // one at the previous position. The innermost dimension always gets one
                            // label per column. The short-circuit on j == 0 means spanCell is set
                            // before its UniqueName is read.
                            if ((i == m_dimensionCount - 1) || (j == 0) || (axis.Positions[j].Members[i].UniqueName != spanCell.UniqueName) || ((j > 0) && (i > 0) && !object.ReferenceEquals(m_axisLabels[j, i - 1], m_axisLabels[j - 1, i - 1])))
                            {
                                // A new label cell is created for column j of header row i and
                                // becomes the start of a possible span.
                                spanCell = new AdomdAxisLabelCell(this, j, i, axis.Positions[j].Members[i]);
                                m_axisLabels[j, i] = spanCell;
                            }
                            else
                            {
                                // The position points to the same cell object as the span start,
                                // and ColSpan counts the columns the cell covers.
                                m_axisLabels[j, i] = spanCell;
                                spanCell.ColSpan++;
                            }
                        }
                    }

                    // 26 pixels is the starting height of each header row; measuring can only make
                    // a row taller.
                    int y = 26;  
                    int startY = 0;

                    // In spreadsheet mode the header rows begin under the spreadsheet label strip
                    // and overlap its last pixel.
                    if (m_gridControl.SpreadsheetMode)
                        startY = m_spreadsheetLabelSize.Height - 1;

                    for (int dim = 0; dim < m_dimensionCount; dim++)
                    {
                        x = 0;
                        height[dim] = y;

                        for (int pos = 0; pos < axis.Positions.Count; pos++)
                        {
                            int colWidth = 0;
                            // A spanned label's width is the sum of its column widths minus one
                            // pixel for each shared border. Three columns of 80 give 240 - 3 + 1 =
                            // 238, the same as 80 + 79 + 79.
                            if (m_axisLabels[pos, dim].ColSpan > 1)
                            {
                                for (int cs = 0; cs < m_axisLabels[pos, dim].ColSpan; cs++)
                                {
                                    colWidth += m_gridControl.GetColumnWidth(pos + cs); 
                                }
                                m_axisLabels[pos, dim].DrawRect = new Rectangle(x, startY, colWidth - m_axisLabels[pos, dim].ColSpan + 1, y);
                                // pos jumps to the last column of the span, which still points to
                                // the same cell, so ColSpan on the next lines is unchanged. x then
                                // moves by 240 - 3 = 237, matching three single columns moved by w
                                // - 1 each.
                                pos = pos + m_axisLabels[pos, dim].ColSpan - 1;
                                x = x + colWidth - m_axisLabels[pos, dim].ColSpan;
                            }
                            else
                            {
                                colWidth = m_gridControl.GetColumnWidth(pos);
                                m_axisLabels[pos, dim].DrawRect = new Rectangle(x, startY, colWidth, y);
                                x = x + colWidth - 1;
                            }

                            // Each label is measured against the width it was given, and the
                            // tallest result becomes the height of this header row.
                            int labelHeight = m_axisLabels[pos, dim].Measure(g, m_axisLabels[pos,dim].DrawRect.Width).Height;

                            if (labelHeight > height[dim])
                                height[dim] = labelHeight;
                        }

                        // If any label needs more than the default height, every rectangle in the
                        // row is stretched so the row stays level. Spanned cells get the same
                        // value more than once.
                        if (height[dim] > y)
                        {
                            for (int pos = 0; pos < axis.Positions.Count; pos++)
                            {
                                m_axisLabels[pos, dim].DrawRect = new Rectangle(m_axisLabels[pos, dim].DrawRect.X, m_axisLabels[pos, dim].DrawRect.Y, m_axisLabels[pos, dim].DrawRect.Width, height[dim]);
                            }
                        }

                        // The next header row starts on the last pixel of this one, again sharing
                        // a border line.
                        startY = startY + height[dim] - 1;

                    }
                    this.Width = x + 1;
                    this.Height = startY + 1;
                }
                else
                {
                    axis = ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[1]; 
                    m_positionCount = axis.Positions.Count;

                    if (m_positionCount == 0)
                        return;

                    // maxRowNum is the highest row number shown on this page, and its digit count
                    // sets the width of the spreadsheet labels. Page 3 of size 100 with 40
                    // positions gives 340, so the mask is "000".
                    int maxRowNum = m_gridControl.Investigator.PageNumberRow * m_gridControl.Investigator.PageSizeRow + m_positionCount;

                    string mask = "";
                    for (int d = 0; d < maxRowNum.ToString().Length; d ++)
                        mask = mask + "0";
                    int w = (int)Math.Ceiling(g.MeasureString(mask, SSLabelFont).Width);
                    // Six pixels of padding are added to the measured text width, and the
                    // spreadsheet row labels are given a fixed height of 20.
                    m_spreadsheetLabelSize = new Size(w + 6, 20);

                    m_minLevelDepth = new int[axis.Positions[0].Members.Count];
                    m_spreadsheetLabelCells = new SpreadsheetLabelCell[axis.Positions.Count];

                    m_dimensionCount = axis.Positions[0].Members.Count;

                    m_axisLabels = new AxisLabelCell[m_positionCount, m_dimensionCount];

                    int[] width = new int[m_dimensionCount];
                    int y = 0;

                    for (int p = 0; p < axis.Positions.Count; p++)
                    {
                        if (m_gridControl.SpreadsheetMode)
                        {
                            // Row label numbers add the page offset and the number of
                            // column-header rows above the data, taken from axis 0's first
                            // position.
                            int rowNum = p;
                            if (m_orientation == AxisOrientation.Row)
                                rowNum = rowNum + m_gridControl.Investigator.PageNumberRow * m_gridControl.Investigator.PageSizeRow;
                            else
                                rowNum = rowNum + m_gridControl.Investigator.PageNumberColumn * m_gridControl.Investigator.PageSizeColumn;

                            if ((((AdomdInvestigator)m_gridControl.Investigator).CellSet != null) && (((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[0].Positions.Count > 0))
                                rowNum = rowNum + ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[0].Positions[0].Members.Count;


                            m_spreadsheetLabelCells[p] = new SpreadsheetLabelCell(this, p, OlapGridControl.Label(m_orientation, rowNum));
                            int h = m_gridControl.GetRowHeight(p);                           
                            m_spreadsheetLabelCells[p].DrawRect = new Rectangle(0, y, m_spreadsheetLabelSize.Width, h);
                            // Row labels overlap by one pixel vertically in the same way the
                            // column labels overlap horizontally.
                            y = y + h - 1;
                        }

                        for (int d = 0; d < m_dimensionCount; d++)
                        {
                            if (p == 0)
                                m_minLevelDepth[d] = axis.Positions[p].Members[d].LevelDepth;
                            else
                            {
                                if (axis.Positions[p].Members[d].LevelDepth < m_minLevelDepth[d])
                                    m_minLevelDepth[d] = axis.Positions[p].Members[d].LevelDepth;
                            }
                        }
                    }


                    //loop thru each dimension and each cell to find spans
                    for (int d = 0; d < m_dimensionCount; d++)
                    {
                        // Each dimension's label column starts at 60 pixels wide and grows to the
                        // widest new label measured, within the limits below.
                        width[d] = 60;
                        AxisLabelCell spanCell = null;
                        for (int p = 0; p < axis.Positions.Count; p++)
                        {

                            // Unlike the column branch, the innermost row dimension also merges
                            // repeated names. Here ColSpan counts the rows a label covers.
                            if ((p == 0) || (axis.Positions[p].Members[d].UniqueName != spanCell.UniqueName) || ((d > 0) && (p > 0) && !object.ReferenceEquals(m_axisLabels[p, d - 1], m_axisLabels[p - 1, d - 1])))
                            {
                                spanCell = new AdomdAxisLabelCell(this, p, d, axis.Positions[p].Members[d]);
                                m_axisLabels[p, d] = spanCell;

                                Size m = m_axisLabels[p, d].Measure(g);

                                if (m.Width > width[d])
                                    width[d] = m.Width;

                                int memberListWidth = GetSelectionTree(d).DefaultLabelWidth;
                                int memberListMaxWidth = GetSelectionTree(d).MaxLabelWidth;

                                // A nonzero DefaultLabelWidth from the dimension's selection tree
                                // replaces the measured width. Otherwise the width is capped at
                                // m_maxInitialLabelWidth. A nonzero MaxLabelWidth caps either
                                // result. For example a measured width of 90 with no default, an
                                // initial cap of 150 and no maximum stays 90.
                                if (memberListWidth != 0)
                                    width[d] = memberListWidth;
                                else if (memberListWidth == 0 && width[d] > m_maxInitialLabelWidth)
                                    width[d] = m_maxInitialLabelWidth;
                                                

                                if (width[d] > memberListMaxWidth && memberListMaxWidth != 0)
                                    width[d] = memberListMaxWidth;
                                

                            }
                            else
                            {
                                m_axisLabels[p, d] = spanCell;
                                spanCell.ColSpan++;
                            }
                        }
                    }

                    int x = 0;
                    // In spreadsheet mode the member columns begin to the right of the row-number
                    // strip and share its last pixel.
                    if (m_gridControl.SpreadsheetMode)
                        x = m_spreadsheetLabelSize.Width - 1;

                    for (int dim = 0; dim < m_dimensionCount; dim++)
                    {
                        y = 0;
                        for (int pos = 0; pos < axis.Positions.Count; pos++)
                        {
                            int rowHeight = 0;
                            if (m_axisLabels[pos, dim].ColSpan > 1)
                            {
                                // A spanned row label is as tall as the sum of its rows, each
                                // minus its shared pixel, plus one. Three rows of 20 give 57 + 1 =
                                // 58, and y moves by 57, matching three single rows moved by h - 1
                                // each.
                                for (int cs = 0; cs < m_axisLabels[pos, dim].ColSpan; cs++)
                                {
                                    rowHeight += m_gridControl.GetRowHeight(pos + cs) - 1; 
                                }
                                m_axisLabels[pos, dim].DrawRect = new Rectangle(x, y, width[dim], rowHeight + 1);
                                // pos moves to the last row the span covers, so the loop continues
                                // after the span.
                                pos = pos + m_axisLabels[pos, dim].ColSpan - 1;
                                y = y + rowHeight;
                            }
                            else
                            {
                                rowHeight = m_gridControl.GetRowHeight(pos);
                                m_axisLabels[pos, dim].DrawRect = new Rectangle(x, y, width[dim], rowHeight);
                                y = y + rowHeight - 1;
                            }
                        }
                        // Each dimension column shares its right border with the next one.
                        x = x + width[dim] - 1;
                    }
                    this.Width = x + 1;
                    this.Height = y + 1;
                }
            }
            catch (Exception x)
            {
                // Failures are logged and not rethrown, so the label arrays and size may be left
                // partly built.
                Logger.LogError(x, CYNEZALogLevel.Trace);
            }
        }

        /// <summary>
        /// repopulates the axis with dimension members
        /// </summary>
        internal override void RePopulate()
        {
            // Swaps in the members of the current cell set while keeping the cells, spans and
            // rectangles built by the last Populate. The loops use the stored position and
            // dimension counts.
            try
            {
                Microsoft.AnalysisServices.AdomdClient.Axis axis;

                if (m_orientation == AxisOrientation.Column)
                    axis = ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[0];
                else
                    axis = ((AdomdInvestigator)m_gridControl.Investigator).CellSet.Axes[1];


                // A span cell shared by several positions is assigned once for each of them, so it
                // ends up holding the member of the last position it covers.
                for (int d = 0; d < m_dimensionCount; d++)
                {
                    for (int p = 0; p < m_positionCount; p++)
                    {
                        ((AdomdAxisLabelCell)m_axisLabels[p, d]).Member = axis.Positions[p].Members[d];
                    }
                }

                // Repaints the axis so the labels show the new members.
                Invalidate();
            }
            catch (Exception x)
            {
                // As in Populate, errors are logged at trace level and then dropped.
                Logger.LogError(x, CYNEZALogLevel.Trace);
            }
        }
    }
}
