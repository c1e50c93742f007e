/*
 * Collects table rows as arrays of fields, works out a rounded value axis from them, and paints
 * them as bar, cylinder, line, area or pie charts, either through a ScaledGraphics or into a
 * bitmap that is written out as HTML. Rows arrive through AddRow, which tags each row's label
 * fields with this chart and a cycled element index. Measure calls GetChartRange, which sets the
 * shared axis fields. PaintCallback and RenderHtml then call DrawAxes before DrawLines, because
 * DrawAxes sets the axis offset that DrawLines uses to place points. ChartReference pairs an
 * ordinal with a chart.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;


namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// Summary description for ChartReference.
	/// </summary>
	public class ChartReference
	{
		private int m_refOrdinal;
		private DocChart m_chart;

		/// <summary>
		/// Both values are fixed here and are only exposed read-only afterwards.
		/// </summary>
		public ChartReference(int refOrdinal, DocChart chart)
		{
			this.m_refOrdinal = refOrdinal;
			this.m_chart = chart;
		}


		public int RefOrdinal
		{
			get{ return m_refOrdinal;}
		}

		public DocChart Chart
		{
			get{ return m_chart;}
		}
	}

	/// <summary>
	/// Summary description for DocChart.
	/// </summary>
	public class DocChart : DocField
	{


		/// <summary>
		/// Axis bounds are held in units already divided by m_multiplier. They are set by
		/// GetChartRange and read by DrawAxes and DrawLines.
		/// </summary>
		private double m_axisMax;
		private double m_axisMin;
		/// <summary>
		/// Distance between axis ticks, in the same scaled units as the bounds.
		/// </summary>
		private double m_axisStep;
		/// <summary>
		/// Power of ten chosen so that the data span divided by it lies between 1 and 10. Axis
		/// labels multiply by it again to show real values.
		/// </summary>
		private double m_multiplier;

		private ChartStyle m_chartStyle;

		/// <summary>
		/// Pixel distance from the chart's left edge to the vertical axis. It keeps whatever the
		/// last DrawAxes call computed, and starts at 0.
		/// </summary>
		private float m_axisOffset;




		/// <summary>
		/// Each entry is one table row as a DocField[] indexed by column. GetData(i, j) reads
		/// column i of row j.
		/// </summary>
		private System.Collections.ArrayList m_data = new ArrayList();



		public DocChart(DocTable table, ChartStyle style) : base(table)
		{
			this.m_chartStyle = style;
			this.StyleName = "Table Chart";
		}

		public ChartStyle ChartStyle
		{
			get{ return m_chartStyle;}
			set{ m_chartStyle = value;}
		}

		/// <summary>
		/// A row counts as a total when the Level of its last row-label field differs from that of
		/// the previous row. For example, levels 2, 2, 1 make only row 2 a total. Row 0 never is.
		/// </summary>
		public bool IsTotal(int row)
		{
			if (row == 0)
			{
				return false;
			}

			DocField[] thisRow = (DocField[])m_data[row];
			int thisLevel = thisRow[m_table.RowLabelCount - 1].Level;
			DocField[] lastRow = (DocField[])m_data[row - 1];
			int lastLevel = lastRow[m_table.RowLabelCount - 1].Level;

			if (thisLevel == lastLevel)
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// The row's index is reduced modulo the number of chart elements, so elements repeat. With
		/// 5 elements, the seventh row (index 6) gets ChartIndex 1. Leading RowLabel fields are
		/// then tagged until the first non-label field or the end of the array.
		/// </summary>
		public void AddRow(DocField[] data)
		{
			this.m_data.Add(data);

			int i = this.m_data.Count - 1;

			while (i >= m_chartStyle.ChartElements.Length)
			{
				i -= m_chartStyle.ChartElements.Length;
			}

			int j = 0;

			while(data[j].FieldType == DocFieldType.RowLabel)
			{
				data[j].Chart = this;
				data[j].ChartIndex = i;

				j++;

				if (j > data.Length - 1)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Totals get no legend marker unless PlotTotals is set. chartIndex is used both as the row
		/// for IsTotal and as the element index.
		/// </summary>
		public void DrawLegendMarker(ScaledGraphics e, RectangleF drawRect, int chartIndex)
		{
			if (m_chartStyle.PlotTotals || !IsTotal(chartIndex))
			{
				m_chartStyle.ChartElements[chartIndex].DrawLegendMarker(e, drawRect);
			}
		}

		public void DrawLegendMarkerWeb(HtmlTextWriter writer, Document document, int chartIndex)
		{
			if (m_chartStyle.PlotTotals || !IsTotal(chartIndex))
			{
				m_chartStyle.ChartElements[chartIndex].DrawLegendMarkerWeb(writer, document);
			}
		}

		/// <summary>
		/// Returns the highest BarGroup among elements that have a matching row, or 0 when there
		/// are no rows. DrawBar and DrawCylinder receive it to divide the width of a column.
		/// </summary>
		public int BarGroupCount
		{
			get
			{
				int count = 0;

				for (int i = 0; i < this.m_data.Count; i++)
				{
					if(i < m_chartStyle.ChartElements.Length)
					{
						ChartElement el = m_chartStyle.ChartElements[i];

						if (el.BarGroup > count)
						{
							count = el.BarGroup;
						}
					}
				}

				return count;
			}
		}

		/// <summary>
		/// The height comes from the style and the width is only a token value. The axis range is
		/// recomputed on every measure.
		/// </summary>
		public override void Measure(ScaledGraphics e, RectangleF bounds)
		{
			this.Height = m_chartStyle.Height;
			this.Width = .1f;

			GetChartRange();

			this.NeedMeasure = false;
		}

		/// <summary>
		/// The first argument is the column and the second is the row.
		/// </summary>
		private DocField GetData(int i, int j)
		{
			DocField[] field = (DocField[])m_data[j];

			return field[i];
		}
		/// <summary>
		/// Despite its name, the outer loop variable walks the value columns. For each column, the
		/// rows are walked in order. A value adds to the running stack when its element has a
		/// StackElement, and otherwise replaces it. Min and max track every running value, so
		/// stacked totals fit on the axis.
		/// </summary>
		private void GetChartRange()
		{
			this.m_axisMax = Double.MinValue;
			this.m_axisMin = Double.MaxValue;

			double stack = 0;

			for(int row = m_table.RowLabelCount; row < this.Table.ColumnCount; row++)
			{
				stack = 0;

				for(int i = 0; i < m_data.Count; i++)
				{
					// Wraps the row index onto the element list in the same way AddRow does.
					int j = i;

					while (j >= m_chartStyle.ChartElements.Length)
					{
						j -= m_chartStyle.ChartElements.Length;
					}
					if (m_chartStyle.PlotTotals || !IsTotal(i))
					{
						if (m_chartStyle.ChartElements[j].PlotType != PlotType.None)
						{
							double newStack = this.GetData(row, i).GetDoubleValue();

							if (!Double.IsNaN(newStack))
							{
								if (m_chartStyle.ChartElements[j].StackElement != null)
								{
									if(Double.IsNaN(stack))
									{
										stack = newStack;
									}
									else
									{
										stack += newStack;
									}
								}
								else
								{
									stack = newStack;
								}

								if (stack > this.m_axisMax)
								{
									this.m_axisMax = stack;
								}

								if (stack < this.m_axisMin)
								{
									this.m_axisMin = stack;
								}
							}
						}
					}
				}
			}

			// Forces zero into the range. All-positive data gets min 0, and all-negative data gets
			// max 0.
			if (m_chartStyle.ZeroBaseLine)
			{
				if (m_axisMin > 0)
				{
					m_axisMin = 0;
				}
				else if (m_axisMax < 0)
				{
					m_axisMax = 0;
				}
			}

			double range = m_axisMax - m_axisMin;

			// Rows that contribute no value leave max at Double.MinValue and min at
			// Double.MaxValue. Their difference overflows to negative infinity rather than
			// equalling MinValue, so this guard also checks for an infinite span.
			if (range == Double.MinValue || Double.IsInfinity(range))
			{
				return;
			}

			m_multiplier = 1;

			// Scales the span into the range 1 to 10. A span of 350 gives multiplier 100 and 3.5.
			// A span of 0.04 gives multiplier 0.01 and 4.
			while(range / m_multiplier < 1.0 ||range / m_multiplier > 10.0)
			{
				if (range / m_multiplier < 1.0)
				{
					m_multiplier /= 10;
				}
				else
				{
					m_multiplier *= 10;
				}
			}

			this.m_axisMin /= m_multiplier;
			this.m_axisMax /= m_multiplier;

			range = m_axisMax - m_axisMin;

			// Rounds the scaled span up to a nice value and picks a tick step for it. For example,
			// 3.5 becomes 4.0 with step .5.
			if (range <= 1.0)
			{
				range = 1.0;
				m_axisStep = .2;
			}
			else if (range > 1.0 && range <= 1.2)
			{
				range = 1.2;
				m_axisStep = .2;
			}
			else if (range > 1.2 && range <= 1.4)
			{
				range = 1.4;
				m_axisStep = .2;
			}
			else if (range > 1.4 && range <= 1.6)
			{
				range = 1.6;
				m_axisStep = .2;
			}
			else if (range > 1.6 && range <= 1.8)
			{
				range = 1.8;
				m_axisStep = .2;
			}
			else if (range > 1.8 && range <= 2.0)
			{
				range = 2.0;
				m_axisStep = .2;
			}
			else if (range > 2.0 && range <= 2.5)
			{
				range = 2.5;
				m_axisStep = .25;
			}
			else if (range > 2.5 && range <= 4.0)
			{
				range = 4.0;
				m_axisStep = .5;
			}
			else if (range > 4.0 && range <= 5.0)
			{
				range = 5.0;
				m_axisStep = .5;
			}
			else if (range > 5.0 && range <= 6.0)
			{
				range = 6.0;
				m_axisStep = 1;
			}
			else if (range > 6.0 && range <= 8.0)
			{
				range = 8.0;
				m_axisStep = 1;
			}
			else if (range > 8.0 && range <= 10.0)
			{
				range = 10.0;
				m_axisStep = 2;
			}


			// An axis touching zero keeps zero as one end. Otherwise min is lowered and max is set
			// to min plus the span, with one extra step if the data still exceeds that. Example:
			// min 1.23 and max 2.43 give span 1.2 and step .2. Min becomes 1.1, and since 2.43 >
			// 2.3, max becomes 2.5.
			if (m_axisMin == 0)
			{
				m_axisMax = range;
			}
			else if (m_axisMax == 0)
			{
				m_axisMin = -range;
			}
			else
			{
				if (m_axisStep < 1)
				{
					m_axisMin = Math.Round(m_axisMin - .1, 1);
				}
				else
				{
					m_axisMin = Math.Round(m_axisMin - .5);
				}


				if (m_axisMax > m_axisMin + range)
				{
					m_axisMax = m_axisMin + range + m_axisStep;
				}
				else
				{
					m_axisMax = m_axisMin + range;
				}
			}
		}
		protected override void PaintCallback(ScaledGraphics e, RectangleF drawRect, int lowIncrementRow, int highIncrementRow, ref Rectangle displayRectangle)
		{
			// The chart occupies the bottom ChartHeight fraction of the field. With ChartHeight .8
			// and height 100, it starts 20 down and is 80 tall.
			RectangleF chartRect = new RectangleF(this.GraphicsRect.X, this.GraphicsRect.Y + (float)((1 - m_chartStyle.ChartHeight) * this.GraphicsRect.Height), this.GraphicsRect.Width, (float)(((double)GraphicsRect.Height * m_chartStyle.ChartHeight)));

			if (m_data.Count == 0)
			{
				return;
			}

			// Axes are drawn first because DrawAxes refreshes m_axisOffset, which DrawLines reads.
			if (NeedAxis())
			{
				this.DrawAxes(e, chartRect);
			}

			this.DrawLines(e, chartRect);
		}
		/// <summary>
		/// Builds a grid of ChartPoints indexed by [value column, element]. Each point holds a
		/// centre x, a y for the stack base (YHigh) and for the stack top (YLow), a width and the
		/// raw value. It then draws every element column by column according to its PlotType.
		/// </summary>
		private void DrawLines(ScaledGraphics e, RectangleF chartRect)
		{
			int valueCount = this.Table.ColumnCount - this.Table.RowLabelCount;
			int elementCount = this.m_data.Count;
			float y = chartRect.Height;

			// Rows beyond the style's ElementCount are not given their own element. Their values
			// are added into the last element below.
			if (elementCount > m_chartStyle.ElementCount)
			{
				elementCount = m_chartStyle.ElementCount;
			}

			float x;
			ChartPoint[,] points;
			bool zeroStart = this.m_chartStyle.ZeroStart;

			// ZeroStart adds a leading point column at value zero. It starts one value-column
			// width to the left of the first value.
			if (zeroStart)
			{
				x = m_axisOffset + chartRect.X - this.Section.Document.DocumentToPixel(this.GetData(this.Table.RowLabelCount, 0).Width);
				points = new ChartPoint[valueCount + 1, elementCount];
			}
			else
			{
				x = m_axisOffset + chartRect.X;
				points = new ChartPoint[valueCount, elementCount];
			}

			double pointValue = 0;
			double lastStack = 0;
			double stack = 0;

			for(int i = 0; i < valueCount; i++)
			{
				int col = i + this.Table.RowLabelCount;
				int element = 0;

				if (zeroStart && i == 0)
				{
					// Values map to pixels as Y + (max - v) / (max - min) * height. With max 5,
					// min 0 and height 100, v = 2 lands 60 below the top.
					float zeroY = (float)(chartRect.Y + ((m_axisMax - 0) / (m_axisMax - m_axisMin) * y));
					float zeroYHigh = (float)(chartRect.Y + ((m_axisMax - lastStack) / (m_axisMax - m_axisMin) * y));

					for(int j = 0; j < elementCount; j++)
					{
						points[0, j] = new ChartPoint(ScaleToFit * (x + this.Section.Document.DocumentToPixel(this.GetData(col, j).Width - this.GetData(col + 1, j).Width / 2)), zeroY, zeroYHigh, ScaleToFit * this.Section.Document.DocumentToPixel(this.GetData(col, j).Width), pointValue);
					}

					x += this.Section.Document.DocumentToPixel(this.GetData(col, 0).Width);
				}

				for(int j = 0; j < elementCount; j++)
				{
					if (m_chartStyle.PlotTotals || !IsTotal(j))
					{
						if (m_chartStyle.ChartElements[j].StackElement != null)
						{
							lastStack = stack;
						}
						else
						{
							lastStack = 0;
						}

						// The value is read from row j, the same row whose point is stored at
						// column j.
						pointValue = GetData(col, j).GetDoubleValue();

						if (Double.IsNaN(pointValue))
						{
							pointValue = 0;
						}

						// For the last drawn element, values from all extra rows are summed into
						// its point.
						if (j == elementCount - 1 && m_data.Count > elementCount)
						{
							for(element = j + 1; element < m_data.Count; element++)
							{
								double dd = GetData(col, element).GetDoubleValue();

								if(Double.IsNaN(dd))
								{
									dd = 0;
								}

								pointValue += dd;
							}
						}

						// The stack is kept in scaled axis units, while PointValue keeps the raw
						// value that pie slices use.
						stack = lastStack + pointValue / m_multiplier;

						float yHigh = (float)(chartRect.Y + ((m_axisMax - lastStack) / (m_axisMax - m_axisMin) * y));
						float yLow = (float)(chartRect.Y + ((m_axisMax - stack) / (m_axisMax - m_axisMin) * y));

						if (zeroStart)
						{
							points[i + 1, j] = new ChartPoint(ScaleToFit * (x + this.Section.Document.DocumentToPixel(this.GetData(col, j).Width / 2)), yHigh, yLow, ScaleToFit * this.Section.Document.DocumentToPixel(this.GetData(col, j).Width), pointValue);
						}
						else
						{
							points[i, j] = new ChartPoint(ScaleToFit * (x + this.Section.Document.DocumentToPixel(this.GetData(col, j).Width / 2)), yHigh, yLow, ScaleToFit * this.Section.Document.DocumentToPixel(this.GetData(col, j).Width), pointValue);
						}

						element++;
					}
				}

				// Columns advance by the width of that column's field in row 0.
				x += this.Section.Document.DocumentToPixel(this.GetData(col, 0).Width);
			}

			// Includes the leading zero point in the drawing loops.
			if (zeroStart)
			{
				valueCount++;
			}

			int pieCount = 0;

			for(int element = 0; element < elementCount; element++)
			{
				if (m_chartStyle.PlotTotals || !IsTotal(element))
				{
					ChartElement chartElement = m_chartStyle.ChartElements[element];
					double sum = 0;
					double pieLast = 0;

					// A pie's total is the sum over all of its point columns, and each slice is a
					// share of it.
					if (chartElement.PlotType == PlotType.Pie)
					{
						for(int i = 0; i < valueCount; i++)
						{
							sum += points[i, element].PointValue;
						}
					}

					for(int i = 0; i < valueCount; i++)
					{
						if (!Double.IsNaN(points[i, element].YHigh) && !Double.IsNaN(points[i, element].YLow))
						{
							switch (chartElement.PlotType)
							{
								case PlotType.None:
									break;
								case PlotType.Area:
									// An area segment needs the previous point, so the first
									// column draws nothing.
									if (i > 0)
									{
										chartElement.FillArea(e, chartRect, points[i - 1, element], points[i, element]);
									}
									break;
								case PlotType.Bar:
									chartElement.DrawBar(e, points[i, element], this.BarGroupCount);
									break;
								case PlotType.Cylinder:
									chartElement.DrawCylinder(e, points[i, element], this.BarGroupCount);
									break;
								case PlotType.Line:
									if (i == 0)
									{
										chartElement.DrawMarker(e, points[i, element]);
									}
									else
									{
										chartElement.DrawMarker(e, points[i, element]);
										chartElement.DrawLine(e, points[i - 1, element], points[i, element]);
									}
									break;
								case PlotType.Pie:
									int ppRow;
									int ppCol;
									// Pies are laid out in a grid over the whole field. pc is this
									// pie's 1-based position. With 5 pies the grid is 2 by 3, and
									// pie 5 lands at row 2, column 2.
									int ppc = PieCount();

									this.ComputePieGrid(ppc, out ppRow, out ppCol);

									float wd = this.GraphicsRect.Width / ppCol;
									float hd = this.GraphicsRect.Height / ppRow;

									int pc = pieCount + 1;
									int r = (int)Math.Ceiling((double)pc / ppCol);
									int c = pc - (r - 1) * ppCol;

									RectangleF pieRect = new RectangleF(this.GraphicsRect.Left + ((c - 1) * wd), this.GraphicsRect.Top + ((r - 1) * hd), wd, hd);

									if (chartElement.PieAttributes.ShowTitle)
									{
										DocField[] field = (DocField[])this.m_data[element];
										String text = field[this.Table.RowLabelCount - 1].FormattedText;

										SizeF measure = e.Graphics.MeasureString(text, field[this.m_table.RowLabelCount - 1].Style.FontDescriptor.Font);
										// The title is centred horizontally. Its vertical position
										// shifts with the pie's Aspect percentage.
										RectangleF titleRect = new RectangleF(pieRect.X + pieRect.Width / 2 - measure.Width / 2, pieRect.Y + (pieRect.Height / 2 - measure.Height) * (1 - chartElement.PieAttributes.Aspect / 100), measure.Width, measure.Height);
										Brush brush = new SolidBrush(field[this.m_table.RowLabelCount - 1].Style.ForegroundColor);
										e.DrawString(text, field[this.m_table.RowLabelCount - 1].Style.FontDescriptor, brush, titleRect);

										brush.Dispose();
									}

									// Slice colours cycle through ten indices, so column 12 uses
									// colour 2.
									int colorIndex = i;

									while (colorIndex >= 10)
									{
										colorIndex -= 10;
									}

									// Each slice is labelled with its column header and starts
									// where the previous slice ended.
									chartElement.DrawPie(e, points[i, element], pieLast, sum, pieRect, colorIndex, this.Table.HeaderCells[i + m_table.RowLabelCount, 0].FormattedText);
									pieLast += points[i, element].PointValue;
									break;
							}
						}
					}

					// Counts drawn pies so the next pie takes the next grid cell.
					if (chartElement.PlotType == PlotType.Pie)
					{
						pieCount++;
					}
				}
			}
		}


		/// <summary>
		/// Picks a near-square grid. For 7 pies, the floor and ceiling of the square root give 2 by
		/// 3. Since 6 &lt; 7, a row is added, giving 3 by 3.
		/// </summary>
		private void ComputePieGrid(int numPies, out int numRows, out int numCols)
		{
			numRows = (int)Math.Floor(Math.Sqrt(numPies));
			numCols = (int)Math.Ceiling(Math.Sqrt(numPies));

			if (numRows * numCols < numPies)
			{
				numRows += 1;
			}
		}

		/// <summary>
		/// Counts pie elements that have a matching row, skipping totals unless PlotTotals is set.
		/// </summary>
		private int PieCount()
		{
			int pieCount = 0;

			for(int element = 0; element < this.m_data.Count && element < m_chartStyle.ChartElements.Length; element++)
			{
				if (m_chartStyle.ChartElements[element].PlotType == PlotType.Pie)
				{
					if (m_chartStyle.PlotTotals || !this.IsTotal(element))
					{
						pieCount++;
					}
				}
			}

			return pieCount++;
		}

		/// <summary>
		/// Returns true if any element with a row is None, Bar, Cylinder or Line. Charts made only
		/// of area or pie elements get no axis.
		/// </summary>
		private bool NeedAxis()
		{
			for(int i = 0; i < m_data.Count && i < m_chartStyle.ChartElements.Length; i++)
			{
				if (m_chartStyle.ChartElements[i].PlotType == PlotType.None || m_chartStyle.ChartElements[i].PlotType == PlotType.Bar || m_chartStyle.ChartElements[i].PlotType == PlotType.Cylinder || m_chartStyle.ChartElements[i].PlotType == PlotType.Line)
				{
					return true;
				}
			}

			return false;
		}
		private void DrawAxes(ScaledGraphics e, RectangleF chartRect)
		{
			Pen p = new Pen(m_chartStyle.AxisColor, m_chartStyle.AxisWidth);
			Pen p1 = new Pen(m_chartStyle.ReferenceLineColor, 1);
			m_axisOffset = 0;

			// The axis sits after the row-label columns measured on row 0. When labels are
			// collapsed, only the width of the last label column counts.
			if (!m_table.CollapseRowLabels)
			{
				for(int i = 0; i < this.Table.RowLabelCount; i++)
				{
					this.m_axisOffset += this.Section.Document.DocumentToPixel(this.GetData(i, 0).Width);
				}
			}
			else
			{
				m_axisOffset = this.Section.Document.DocumentToPixel(this.GetData(this.Table.RowLabelCount - 1, 0).Width);
			}

			float y1 = m_axisOffset;

			// With ZeroStart, the axis moves half a value column left to line up with the extra
			// zero point.
			if (m_chartStyle.ZeroStart)
			{
				y1 = m_axisOffset - this.Section.Document.DocumentToPixel(this.GetData(this.Table.RowLabelCount, 0).Width / 2);
			}
			
			e.DrawLine(p, ScaleToFit * (chartRect.X + y1), chartRect.Y, ScaleToFit * (chartRect.X + y1), chartRect.Y + chartRect.Height);

			// Pixels per tick. With height 80, span 5 and step .5 there are 10 steps, so each is 8
			// pixels.
			float inc = chartRect.Height/ (float)((this.m_axisMax - this.m_axisMin) / m_axisStep);

			if (inc == 0)
			{
				return;
			}

			float yy = 0;

			float axisValue = (float)this.m_axisMax;

			Brush b = new SolidBrush(m_chartStyle.AxisColor);

			// Labels run downward from max. They stop half a tick above the bottom, so in the
			// example above ten labels are drawn, from max down to min plus one step.
			while (yy < chartRect.Height - inc / 2)
			{
				float x = chartRect.Width / 100;
				// The label shows the unscaled value, formatted with the style's AxisFormatString.
				String axisString = ((float)(axisValue * m_multiplier)).ToString(m_chartStyle.AxisFormatString);
				SizeF measure = e.Graphics.MeasureString(axisString, m_chartStyle.AxisFont.Font);
				FontDescriptor axisFont = DocFont.SetHeight(m_chartStyle.AxisFont, m_chartStyle.AxisFont.SizeInPoints * ScaleToFit);

				e.DrawString(axisString, axisFont, b, new PointF(ScaleToFit * (chartRect.X + y1 - measure.Width - x), chartRect.Y + yy - measure.Height / 2));
				e.DrawLine(p, ScaleToFit * (chartRect.X + y1 - x), chartRect.Y + yy, ScaleToFit * (chartRect.X + y1), chartRect.Y + yy);

				if (m_chartStyle.ReferenceLines)
				{
					e.DrawLine(p1, ScaleToFit * (chartRect.X + y1), chartRect.Y + yy, ScaleToFit * (chartRect.X + chartRect.Width), chartRect.Y + yy);
				}

				yy += inc;
				axisValue -= (float)m_axisStep;
			}

			b.Dispose();
			
			// Draws a zero line across the chart when zero lies inside the axis. With max 2, min
			// -2 and height 80, it is 40 pixels down.
			if (m_axisMin != 0)
			{
				float pos = (float)(chartRect.Height * m_axisMax / (m_axisMax - m_axisMin));

				if (!Single.IsNaN(pos))
				{
					e.DrawLine(p, chartRect.X + y1, chartRect.Y + pos, chartRect.X + chartRect.Width, chartRect.Y + pos);
				}
			}

			p.Dispose();
			p1.Dispose();
		}

		/// <summary>
		/// Draws the chart into a white bitmap sized from Width, Height and the table's ScaleToFit.
		/// The image is handed to WebUtils, and the markup it returns is written out. The axis
		/// fields used here come from an earlier Measure. The DocumentViewerPage app setting must
		/// be present or an exception is thrown.
		/// </summary>
		public override void RenderHtml(HtmlTextWriter writer, int lowIncrementRow, int highIncrementRow)
		{
			if (ConfigurationManager.AppSettings["DocumentViewerPage"] == null)
			{
				throw new Exception("Web.config must contain \"DocumentViewerPage\" section. But currently does not !");
			}

			ScaleToFit = base.m_table.ScaleToFit;

			Bitmap chartBitmap = new Bitmap(Section.Document.DocumentToPixel(Width * ScaleToFit), Section.Document.DocumentToPixel(Height * ScaleToFit));
			ScaledGraphics cg = new ScaledGraphics(Graphics.FromImage(chartBitmap), 1, 0, 0);
			cg.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, chartBitmap.Width, chartBitmap.Height));
			RectangleF chartRect = new RectangleF(0, (float)(1 - m_chartStyle.ChartHeight) * chartBitmap.Height, chartBitmap.Width, (float)(chartBitmap.Height * m_chartStyle.ChartHeight));

			if (NeedAxis())
			{
				this.DrawAxes(cg, chartRect);
			}

			if (m_data.Count > 0)
			{
				this.DrawLines(cg, chartRect);
			}

			// The ChartImageFormat setting is matched case-insensitively. A missing or unknown
			// value falls back to JPEG.
			String type = (ConfigurationManager.AppSettings["ChartImageFormat"] == null ? "jpg" : ConfigurationManager.AppSettings["ChartImageFormat"].ToString().ToLower());

			switch (type)
			{
				case "png":
					writer.Write(WebUtils.SavePngToSession(Section.Document, ConfigurationManager.AppSettings["DocumentViewerPage"].ToString(), chartBitmap, "Elralia Chart", 0, 0));
					break;	
				case "gif":
					writer.Write(WebUtils.SaveGifToSession(Section.Document, ConfigurationManager.AppSettings["DocumentViewerPage"].ToString(), chartBitmap, "Elralia Chart", 0, 0));
					break;	
				case "bmp":
					writer.Write(WebUtils.SaveBmpToSession(Section.Document, ConfigurationManager.AppSettings["DocumentViewerPage"].ToString(), chartBitmap, "Elralia Chart", 0, 0));
					break;	
				default:
					writer.Write(WebUtils.SaveJPEGToSession(Section.Document, ConfigurationManager.AppSettings["DocumentViewerPage"].ToString(), chartBitmap, "Elralia Chart", 0, 0));
					break;	
			}
		}		
	}
}
