/*
 * Presents the laid-out table of an Olap QueryDocument to Reporting Services as records, with
 * per-cell formatting given through field properties. The constructor measures the document
 * section once when it asks for it. Read then walks the table rows. A row with SpaceBefore is
 * returned twice: first as a spacer record and then as the real row. Fields are named "Column n",
 * and GetOrdinal reads n back from that name. GetPropertyValue turns each cell's style into
 * strings with units such as "in", "pt" and hex colours.
 */
using System;
using Microsoft.ReportingServices.DataProcessing;

namespace CYNEZA.IQ.ASPivot
{
	internal class QueryDocumentDataReader : IDataReader, IDataReaderFieldProperties
	{
		internal QueryDocumentDataReader(Olap.QueryDocument document, bool licensed)
		{
			this.m_document = document;
			this.m_licensed = licensed;
			// Measuring needs a Graphics object, so a 1x1 bitmap is created for it. The bitmap is
			// disposed after Measure runs.
			if (m_document.Section.NeedMeasure)
			{
				System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(1,1);
				DocModel.ScaledGraphics g = new DocModel.ScaledGraphics(System.Drawing.Graphics.FromImage(bmp), 1, 0, 0);
				m_document.Section.Measure(g);
				bmp.Dispose();
			}
		}

		Olap.QueryDocument m_document;
		bool m_licensed;
		/// <summary>
		/// Stays at -1 until the first Read. While it does, GetValue returns null and GetFieldType
		/// reports string.
		/// </summary>
		int m_currentRow = -1;
		/// <summary>
		/// True while the current record is the spacer before m_currentRow. The row index itself is
		/// not advanced for a spacer.
		/// </summary>
		bool m_spaceRow = false;

		#region IDataReader Members

		/// <summary>
		/// Example with two rows where row 1 has SpaceBefore: the first Read gives row 0. The
		/// second gives row 1 with m_spaceRow set, the third clears the flag and gives row 1 again,
		/// and the fourth returns false. An empty table returns false at once, since -1 is not
		/// below -1.
		/// </summary>
		bool IDataReader.Read()
		{
			if (m_spaceRow || m_currentRow < m_document.Table.RowCount -1 )
			{
				if (m_spaceRow)
				{
					m_spaceRow = false;
					return true;
				}
				m_currentRow++;
				if (m_document.Table.RowAttributes[m_currentRow].SpaceBefore > 0)
					m_spaceRow = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// "Column " is seven characters, which GetOrdinal relies on when it skips them.
		/// </summary>
		string IDataReader.GetName(int fieldIndex)
		{
			return "Column "+fieldIndex.ToString();
		}

		Type IDataReader.GetFieldType(int fieldIndex)
		{
			// Cells are indexed [column, row]. Spacer records and the state before the first Read
			// report string, matching the null that GetValue returns for them.
			if (m_spaceRow || m_currentRow < 0 || m_document.Table.Cells[fieldIndex, m_currentRow].Data == null)
				return typeof(string);
			return m_document.Table.Cells[fieldIndex, m_currentRow].Data.GetType();
		}

		object IDataReader.GetValue(int fieldIndex)
		{
			if (m_spaceRow || m_currentRow < 0)
				return null;
			if (m_document.Table.Cells[fieldIndex, m_currentRow].Data == null)
				return null;

			return m_document.Table.Cells[fieldIndex, m_currentRow].Data;
		}

		int IDataReader.GetOrdinal(string fieldName)
		{
			try
			{
				// "Column 12" gives 12. A shorter name or non-numeric text throws inside the try
				// and yields -1.
				return Int32.Parse(fieldName.Substring(7));
			}
			catch
			{
				return -1;
			}
		}

		int IDataReader.FieldCount
		{
			get
			{
				return m_document.Table.ColumnCount;
			}
		}

		#endregion

		#region IDataReaderFieldProperties Members

		int IDataReaderFieldProperties.GetPropertyCount(int fieldIndex)
		{
			// 21 matches the names 0 to 20 in GetPropertyName, and the same index is used in
			// GetPropertyValue.
			return 21;
		}

		string IDataReaderFieldProperties.GetPropertyName(int fieldIndex, int propertyIndex)
		{
			switch (propertyIndex)
			{
				case 0: return "FormattedValue";
				case 1: return "RowHeight";
				case 2: return "BackgroundColor";
				case 3: return "Color";
				case 4: return "FontStyle";
				case 5: return "FontFamily";
				case 6: return "FontSize";
				case 7: return "FontWeight";
				case 8: return "BorderLeftColor";
				case 9: return "BorderLeftStyle";
				case 10: return "BorderLeftWidth";
				case 11: return "BorderRightColor";
				case 12: return "BorderRightStyle";
				case 13: return "BorderRightWidth";
				case 14: return "BorderTopColor";
				case 15: return "BorderTopStyle";
				case 16: return "BorderTopWidth";
				case 17: return "BorderBottomColor";
				case 18: return "BorderBottomStyle";
				case 19: return "BorderBottomWidth";
				case 20: return "TextAlign"; 
			}
			// An index outside 0 to 20 gets a marker string instead of an exception.
			return "Should not happen!";
		}

		object IDataReaderFieldProperties.GetPropertyValue(int fieldIndex, int propertyIndex)
		{
			switch (propertyIndex)
			{
				case 0: 
				{
					// Spacer records give a placeholder text rather than cell text.
					if (m_spaceRow)
						return "*******";
					return m_document.Table.Cells[fieldIndex, m_currentRow].FormattedText;
				}
				case 1: 
				{
					if (m_spaceRow)
					{
						// Sizes are divided by 25.4 and given in inches with the invariant
						// culture, so 12.7 becomes "0.5in". A spacer's height comes from
						// SpaceBefore, and a real row's height comes from Size.
						float spaceheight = (float)(m_document.Table.RowAttributes[m_currentRow].SpaceBefore / 25.4);
						return spaceheight.ToString(System.Globalization.CultureInfo.InvariantCulture)+"in";
					}

					float height =(float)((m_document.Table.RowAttributes[m_currentRow].Size) / 25.4);
					return height.ToString(System.Globalization.CultureInfo.InvariantCulture)+"in";
				}
				case 2: 
				{
					// Spacer records are white in both background and text colour.
					if (m_spaceRow)
						return "#ffffff";
					return DocModel.Document.HexFromColor(m_document.Table.Cells[fieldIndex, m_currentRow].BackgroundColor);
				}
				case 3: 
				{
					if (m_spaceRow)
						return "#ffffff";
					return DocModel.Document.HexFromColor(m_document.Table.Cells[fieldIndex, m_currentRow].ForegroundColor);
				}
				case 4: 
				{
					// Font style, family, weight, the left and right colours and all widths read
					// the real row's cell, even for spacer records.
					if (m_document.Table.Cells[fieldIndex, m_currentRow].Style.FontDescriptor.Italic)
						return "Italic";
					else
						return "Normal";
				}
				case 5: return m_document.Table.Cells[fieldIndex, m_currentRow].Style.FontDescriptor.Family;
				case 6: 
				{
					if (m_spaceRow)
						return "1pt";
					else
						return m_document.Table.Cells[fieldIndex, m_currentRow].Style.FontDescriptor.SizeInPoints.ToString(System.Globalization.CultureInfo.InvariantCulture)+"pt";
				}
				case 7: 
				{
					if (m_document.Table.Cells[fieldIndex, m_currentRow].Style.FontDescriptor.Bold)
						return "Bold";
					else
						return "Normal";
				}
				case 8: return DocModel.Document.HexFromColor(m_document.Table.Cells[fieldIndex, m_currentRow].Style.BorderLeft.Color);
				case 9: 
				{
					// Spacers draw no side borders.
					if (m_spaceRow)
						return "None";
					else
						return m_document.Table.Cells[fieldIndex, m_currentRow].BorderLeft.Style.ToString();
				}
				case 10: return m_document.Table.Cells[fieldIndex, m_currentRow].BorderLeft.Width.ToString()+"pt";
				case 11: return DocModel.Document.HexFromColor(m_document.Table.Cells[fieldIndex, m_currentRow].BorderRight.Color);
				case 12: 
				{
					if (m_spaceRow)
						return "None";
					else
						return m_document.Table.Cells[fieldIndex, m_currentRow].BorderRight.Style.ToString();
				}
				case 13: return m_document.Table.Cells[fieldIndex, m_currentRow].BorderRight.Width.ToString()+"pt";
				case 14: return DocModel.Document.HexFromColor(m_document.Table.Cells[fieldIndex, m_currentRow].BorderTop.Color);
				case 15: 
				{
					// A spacer's top border repeats the previous row's bottom style, and the first
					// row's spacer has none.
					if (m_spaceRow)
					{
						if (m_currentRow > 0)
							return m_document.Table.Cells[fieldIndex, m_currentRow - 1].BorderBottom.Style.ToString();
						else
							return "None";
					}
					else
						return m_document.Table.Cells[fieldIndex, m_currentRow].BorderTop.Style.ToString();
				}
				case 16: return m_document.Table.Cells[fieldIndex, m_currentRow].BorderTop.Width.ToString()+"pt";
				case 17: 
				{
					// A spacer's bottom border takes the real row's top border, so the line sits
					// on the spacer's lower edge.
					if (m_spaceRow)
						return DocModel.Document.HexFromColor(m_document.Table.Cells[fieldIndex, m_currentRow].BorderTop.Color);
					else
						return DocModel.Document.HexFromColor(m_document.Table.Cells[fieldIndex, m_currentRow].BorderBottom.Color);
				}
				case 18: 
				{
					if (m_spaceRow)
						return m_document.Table.Cells[fieldIndex, m_currentRow].BorderTop.Style.ToString();
					else
						return m_document.Table.Cells[fieldIndex, m_currentRow].BorderBottom.Style.ToString();
				}
				case 19: 
				{
					if (m_spaceRow)
						return m_document.Table.Cells[fieldIndex, m_currentRow].BorderTop.Width.ToString()+"pt";
					else
						return m_document.Table.Cells[fieldIndex, m_currentRow].BorderBottom.Width.ToString()+"pt";
				}
				case 20: 
				{
					// Empty and non-string cells are right-aligned. Only string cells use the
					// style's alignment.
					if (m_document.Table.Cells[fieldIndex, m_currentRow].Data == null ||
						m_document.Table.Cells[fieldIndex, m_currentRow].Data.GetType() != typeof(string))
						return DocModel.HorizontalAlign.Right.ToString();
					else
						return m_document.Table.Cells[fieldIndex, m_currentRow].Style.Align.ToString();
				}
			}
			return "Should not happen!";
		}

		#endregion

		void IDisposable.Dispose()
		{
		}

		/// <summary>
		/// Dots and slashes become underscores, then spaces, brackets and parentheses are removed.
		/// "[Measures].[Sales (2)]" becomes "[Measures]_[Sales (2)]" and then "Measures_Sales2".
		/// </summary>
		private string RemoveIllegalCharacters(string strIn) 
		{
			strIn = System.Text.RegularExpressions.Regex.Replace(strIn, @"[\.\/]", "_");
			strIn = System.Text.RegularExpressions.Regex.Replace(strIn, @"[\ \[\(\)\]]", "");
			return strIn;
		}
	}
}
