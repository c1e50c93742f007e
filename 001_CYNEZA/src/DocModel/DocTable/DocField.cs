/*
 * Represents one cell of a DocTable. It holds the cell's raw data value, the text being edited,
 * and per-cell colour, font and format overrides taken from the data source's cell properties. The
 * Data setter and GetText turn the value into display text using the table's precision, scale,
 * format and indent settings, and ParseText converts edited text back into the value's current
 * type. Key and selection handlers feed keystrokes into m_text, re-parse it, and push changed
 * values to the table's data set on Return or on deselection. Measure, PaintCallback and
 * RenderHtml branch on the formatted text the same way: a "@KPI" prefix shows an indicator image,
 * the "iVBORw0" prefix is decoded as Base64 image data, and anything else is drawn as text.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Web;
using System.Web.UI;
using CYNEZA.License;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// Summary description for DocCell.
	/// </summary>
	public class DocField : DocText
	{
		//
		// Instance Members

		protected DocTable	m_table;

		/// <summary>
		/// The placeholder is a string, so until Data is assigned, ParseText treats typed input as
		/// text and stores it unchanged.
		/// </summary>
		private object		m_data = "DocField - Not Initialised";
		private int			m_columnOrdinal;
		private int			m_rowOrdinal;
        private bool		m_isBound;

        /// <summary>
        /// Starts at -1 and is passed to the chart only when m_chart is set.
        /// </summary>
        private int m_chartIndex = -1;
		private string		m_formatString;
		private string		m_formattedData;
		private int			m_level;
		private DocChart	m_chart;
		/// <summary>
		/// Set when a key press parses successfully and cleared once UpdateCell has sent the value
		/// to the data set, so only edited values are written back.
		/// </summary>
		private bool		m_valueChanged;
		private ProtectionLevel m_protectionLevel;
		private DocFieldType m_fieldType = DocFieldType.DataCell;
        
		/// <summary>
		/// Columns and rows this cell spans; BorderRight uses the column span to find the column
		/// after the cell's last spanned column.
		/// </summary>
		private short	m_xlColspan = 1;
		private short	m_xlRowspan = 1;
		/// <summary>
		/// Transparent means no override: PaintCallback fills a background, or uses an explicit
		/// text colour, only when these differ from Transparent. CopyDocField sets them from
		/// BACK_COLOR and FORE_COLOR.
		/// </summary>
		private Color	m_backgroundColor = Color.Transparent;
		private Color	m_foregroundColor = Color.Transparent;

		/// <summary>
		/// Cell properties from the data source, keyed by name. They are created lazily by Copy or
		/// CopyDocField and read for tooltips, hyperlinks and the expand/collapse UniqueName.
		/// </summary>
		private SortedList m_properties;
		/// <summary>
		/// Snapshot of m_text taken in ProcessCmdKey before the base class handles a command key.
		/// </summary>
		private string m_oldText;
		/// <summary>
		/// Font overrides from FONT_NAME, FONT_FLAGS and FONT_SIZE. Null, false and 0 mean the
		/// style's own setting is kept when painting.
		/// </summary>
		private string m_fontName;
		private bool m_bold;
		private bool m_italic;
		private float m_fontSize;

		/// <summary>
		/// The table must be non-null because its Section is read for the base constructor before
		/// anything else runs.
		/// </summary>
		public DocField(DocTable table) : base (table.Section)
		{
			// Instance Memebers

			m_table = table;
			
			ShareBorders = true;
			BlendOnSelect = true;

		}

		public override AllowDataEntry AllowDataEntry
		{
			// A table with data entry switched off overrides every cell, so the cell's own setting
			// applies only when the table allows some entry.
			get
			{
				if(Table.AllowDataEntry == AllowDataEntry.None)
					return AllowDataEntry.None;
				else
					return m_allowDataEntry;
			}
		}

        public short XlColspan
        {
            get { return m_xlColspan; }
            set { m_xlColspan = value; }
        }

        public short XlRowspan
        {
            get { return m_xlRowspan; }
            set { m_xlRowspan = value; }
        }

		public override Color BackgroundColor
		{
			// Writes go to OverrideBackgroundColor rather than to the base property, while reads
			// still come from the base getter.
			get
			{
				return base.BackgroundColor;
			}
			set
			{
				OverrideBackgroundColor = value;
			}
		}

		internal bool Bold
		{
			get {return m_bold;}
			set {m_bold = value;}
		}

		internal bool Italic
		{
			get {return m_italic;}
			set {m_italic = value;}
		}

		internal float FontSize
		{
			get {return m_fontSize;}
			set {m_fontSize = value;}
		}

		internal string FontName
		{
			get {return m_fontName;}
			set {m_fontName = value;}
		}

		public Border BorderTop
		{
			// In block-border mode a row starts a block when it is the first row or has
			// SpaceBefore > 0, and its cells take the style's block top border; otherwise the
			// plain top border is used.
			get
			{
				if(m_table.BlockBorders)
				{
					if(m_rowOrdinal == 0 || m_table.RowAttributes[m_rowOrdinal].SpaceBefore > 0)
						return Style.BlockBorderTop;
					else
						return Style.BorderTop;
				}
				else
					return Style.BorderTop;
			}
		}

		public Border BorderBottom
		{
			// The bottom edge closes a block at the last row or when the next row has SpaceBefore
			// > 0. For example, with row 3 spaced, row 2 gets a block bottom border. The
			// short-circuit keeps m_rowOrdinal + 1 in range on the last row.
			get
			{
				if(m_table.BlockBorders)
				{
					if(m_rowOrdinal == m_table.RowCount - 1 || m_table.RowAttributes[m_rowOrdinal + 1].SpaceBefore > 0)
						return Style.BlockBorderBottom;
					else
						return Style.BorderBottom;
				}
				else
					return Style.BorderBottom;
			}
		}

		public Border BorderLeft
		{
			// With row-label columns (RowLabelOrdinal > 0), ordinals up to RowLabelOrdinal map
			// onto ColumnAttributes at an offset. The column at RowLabelCount opens a block,
			// columns above RowLabelCount read index ordinal - RowLabelCount, and columns below it
			// read ordinal + RowLabelOrdinal. With RowLabelCount 2 and RowLabelOrdinal 4, column 3
			// reads attributes[1] and column 1 reads attributes[5]. Later columns use their own
			// ordinal, and with no row labels the first column also opens a block.
			get
			{
				if(m_table.BlockBorders)
				{
					if(m_table.RowLabelOrdinal > 0)
					{
						if(m_columnOrdinal <= m_table.RowLabelOrdinal)
						{
							if(m_columnOrdinal == m_table.RowLabelCount)
								return Style.BlockBorderLeft;
							else if (m_columnOrdinal > m_table.RowLabelCount && m_table.ColumnAttributes[m_columnOrdinal - m_table.RowLabelCount].SpaceBefore > 0)
							{
								return Style.BlockBorderLeft;
							}
							else
							{
								if(m_columnOrdinal < m_table.RowLabelCount && m_table.ColumnAttributes[m_columnOrdinal + m_table.RowLabelOrdinal].SpaceBefore > 0)
								{
									return Style.BlockBorderLeft;
								}
								else
									return Style.BorderLeft;
							}
						}
						else if(m_table.ColumnAttributes[m_columnOrdinal].SpaceBefore > 0)
						{
							return Style.BlockBorderLeft;
						}
						else
							return Style.BorderLeft;
					}
					else if(m_columnOrdinal == 0 || m_table.ColumnAttributes[m_columnOrdinal].SpaceBefore > 0)
					{
						return Style.BlockBorderLeft;
					}
					else
						return Style.BorderLeft;
				}
				else
					return Style.BorderLeft;
			}
		}

		public Border BorderRight
		{
			// Unlike the other three edges, the row-label branch is taken whether or not
			// BlockBorders is set. Lookups add XlColspan - 1 so the test is made against the
			// column just after the last spanned one: column 5 with XlColspan 2 reads
			// attributes[7]. The table's last column, or a following column with SpaceBefore > 0,
			// closes a block.
			get
			{
				if(m_table.RowLabelOrdinal > 0)
				{
					if(m_columnOrdinal <= m_table.RowLabelOrdinal)
					{
						if(m_columnOrdinal > m_table.RowLabelCount && m_columnOrdinal < m_table.RowLabelOrdinal && m_table.ColumnAttributes[m_columnOrdinal - m_table.RowLabelCount + 1 + XlColspan - 1].SpaceBefore > 0)
						{
							return Style.BlockBorderRight;
						}
						else if(m_columnOrdinal == m_table.RowLabelCount-1  && m_table.ColumnAttributes[m_table.RowLabelOrdinal+m_table.RowLabelCount-1 + XlColspan - 1].SpaceBefore > 0)
						{
							return Style.BlockBorderRight;
						}
						else
						{
							if (m_columnOrdinal < m_table.RowLabelCount && m_table.ColumnAttributes[m_columnOrdinal + m_table.RowLabelOrdinal + XlColspan - 1].SpaceBefore > 0)
							{
								return Style.BlockBorderRight;
							}
							else
								return Style.BorderRight;
						}
					} 
					else if(m_columnOrdinal == m_table.ColumnCount - 1 || m_table.ColumnAttributes[m_columnOrdinal + 1 + XlColspan - 1].SpaceBefore > 0)
					{
						return Style.BlockBorderRight;
					}
					else
						return Style.BorderRight;
				}
				else if(m_table.BlockBorders)
				{
					if(m_columnOrdinal == m_table.ColumnCount - 1 || m_table.ColumnAttributes[m_columnOrdinal + 1 + XlColspan - 1].SpaceBefore > 0)
					{
						return Style.BlockBorderRight;
					}
					else
						return Style.BorderRight;
				}
				else
					return Style.BorderRight;
			}
		}

		/// <summary>
		/// When a chart is set, Measure adds 5 to the width and both paint paths draw its legend
		/// marker using ChartIndex.
		/// </summary>
		public DocChart Chart { get { return m_chart; } set { m_chart = value; } }

        public int ChartIndex {get{return m_chartIndex;} set{m_chartIndex = value;}}

		public ProtectionLevel ProtectionLevel
		{
			// Setting the level also resets m_allowDataEntry: Protected disables entry, and Spread
			// and Unprotected allow data; a value with no case here keeps the previous permission.
			// FieldType writes the same field, so whichever of the two is set last decides.
			set
			{
				m_protectionLevel = value;
				switch(m_protectionLevel)
				{
					case ProtectionLevel.Protected:
						m_allowDataEntry = AllowDataEntry.None;
						break;
					case ProtectionLevel.Spread:
						m_allowDataEntry = AllowDataEntry.Data;
						break;
					case ProtectionLevel.Unprotected:
						m_allowDataEntry = AllowDataEntry.Data;
						break;

				}
			}
			get
			{
				return m_protectionLevel;
			}
		}

		public SortedList Properties { get { return m_properties; } set { m_properties = value; } }

        /// <summary>
        /// Saves the image into a memory stream in the given format and returns the bytes as
        /// Base64, the encoding that Base64ToImage, Measure and the paint paths read back.
        /// </summary>
        private string ImageToBase64(Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Convert Image to byte[]
                image.Save(ms, format);
                byte[] imageBytes = ms.ToArray();

                // Convert byte[] to Base64 String
                string base64String = Convert.ToBase64String(imageBytes);
                return base64String;
            }
        }

        /// <summary>
        /// The stream is not disposed because an Image made by Image.FromStream keeps reading its
        /// stream for the image's lifetime; the caller owns the returned image. Malformed text
        /// makes Convert.FromBase64String throw FormatException.
        /// </summary>
        public Image Base64ToImage(string base64String)
        {
            // Convert Base64 String to byte[]
            byte[] imageBytes = Convert.FromBase64String(base64String);
            MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);

            // Convert byte[] to Image
            ms.Write(imageBytes, 0, imageBytes.Length);
            Image image = Image.FromStream(ms, true);
            return image;
        }

		/// <summary>
		/// Shared by every cell. It is built once, on first access, from the KPIImageMap.xml
		/// resource embedded in the executing assembly, and later calls return the same list.
		/// </summary>
		static KPIImageList m_kpiImages = null;
		public static KPIImageList KPIImages
		{
			get
			{
				if(m_kpiImages == null)
				{
					// initialise the KPI Image list

					StreamReader sr = new StreamReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DocModel.KPIImages.KPIImageMap.xml"));
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(sr.ReadToEnd());
					m_kpiImages = new KPIImageList(doc);
				}

				return m_kpiImages;
			}
		}

		public object Data
		{
			get { return m_data; }
			set 
			{
				// Clearing m_parsedText and recomputing m_text keeps the edit text in step with
				// the new value. With DataEntryPrecision 2 the pattern is "#.00", so the double
				// 3.14159 becomes "3.14", and because '#' drops a zero integer part, 0.5 shows as
				// ".50". Int32 and other types ignore the precision, a formatting failure falls
				// back to ToString, and null data gives empty text.
				m_data = value;
				m_parsedText=null;
				if(m_data != null)
				{
					if(m_table.DataEntryPrecision > 0)
					{
						string pattern = "#.";
						for(int i = 0; i < m_table.DataEntryPrecision; ++i)
							pattern += "0";

						string type = m_data.GetType().ToString();
						try
						{
							switch(type)
							{								
								case "System.Single":
									m_text = ((float)m_data).ToString(pattern);
									break;
								case "System.Double":
									m_text = ((double)m_data).ToString(pattern);
									break;
								case "System.Decimal":
									m_text = ((decimal)m_data).ToString(pattern);
									break;
								case "System.Int32":
									m_text = m_data.ToString();
									break;
								default:
									m_text = m_data.ToString();
									break;
							}
						}
						catch(Exception)
						{
							m_text = m_data.ToString();
						}
					}
					else
					{
						m_text = m_data.ToString();
					}
				}
				else
					m_text = "";

                // Clearing m_modified means that assigning data does not itself count as a
                // modification.
                NeedMeasure = true;
				m_modified = false;

			}
		}
        public string FormattedData 
        {
            get { return m_formattedData;}
            set { m_formattedData = value; }
        }
  
        public override string FormattedText
        {
            // Only non-data cells whose text contains "fn{" go through the document parser; data
            // cells return GetText unchanged.
            get
            {
                // retrieve block formatted text 
                // default implementation only allows for ^Text^ style formatting
                string text = GetText();

                if (FieldType != DocFieldType.DataCell && text.IndexOf("fn{") >= 0)
                {
                    return Section.Document.Parser.ParseDocText(text);
                }

                return text;
            }
        
        }

		public override bool Selected
		{
			// Selecting a cell first deselects the table's previously selected cell, so through
			// this setter at most one cell per table is selected.
			set
			{
				if(value)
				{
					if(m_table.SelectedCell != null && (!m_table.SelectedCell.Equals(this)))
					{
						m_table.SelectedCell.Selected = false;
					}

					m_table.SelectedCell = this;
				}

				base.Selected = value;

				// Leaving an editable cell with a changed value writes m_data back through the
				// data set's UpdateCell and then reloads the table with UpdateData, under a wait
				// cursor.
				if(Selected && !value && AllowDataEntry != AllowDataEntry.None)
				{
					// reset values 
					if(m_valueChanged)
					{
						Cursor.Current = Cursors.WaitCursor;
						m_table.DataSet.UpdateCell(m_columnOrdinal, m_rowOrdinal, m_data);
						m_valueChanged = false;
						m_table.UpdateData();
						Cursor.Current = Cursors.Default;
						
					}
				}
				else if (value && AllowDataEntry != AllowDataEntry.None)
				{
					m_selectionStart = 0;
					m_selectionEnd = m_text.Length;				
				}

				// A change of selection state drops input focus, so the cursor block below runs
				// for a newly selected cell.
				if(value != m_selected)
					m_inputFocus = false;

				m_selected = value;

				// Without input focus, the cursor goes to the end and all text is selected: for
				// "123" the cursor is 3 and the selection is 0..3.
				if(value && !InputFocus)
				{
					m_cursorPos = Text.Length;
					m_selectionStart = 0;
					m_selectionEnd = m_cursorPos;
				}
			}
		}

		public DocFieldType FieldType
		{
			get
			{
				return m_fieldType;
			}
			set
			{
				// Setting the type resets data entry: data cells accept data and are single-line,
				// and every other type is read-only. ProtectionLevel writes the same permission,
				// so the later of the two wins.
				m_fieldType = value;
				if(m_fieldType == DocFieldType.DataCell)
				{
					m_allowDataEntry = AllowDataEntry.Data;
					Multiline = false;
				}
				else
					m_allowDataEntry = AllowDataEntry.None;
			}
		}

		public override String StyleName
		{
			get
			{
				return Style.Name;
			}

			set
			{
				// In both branches the index is looked up in the document's style list and then
				// used to pick from the table's list when it has one, so both lists must hold
				// styles in the same order.
				if(m_table.TableStyles != null)
					Style = m_table.TableStyles.GetByIndex(Section.Document.Styles.IndexOfKey(value));
				else
					Style = Section.Document.Styles.GetByIndex(Section.Document.Styles.IndexOfKey(value));

				NeedMeasure = true;
			}
		}

		public DocTable Table { get { return m_table; } }

		public override String Text
		{
			get
			{
				// While the cell is selected on screen, the raw edit buffer m_text is returned.
				// When printing, or when the document flag tested below is set, GetText's
				// formatted value is used instead.
				string ret;
				// This is a hackaround because we are both 
				// storing text in block and simply data in 
				// field - rationalising this would mean
				// managing two block-based classes (i.e ) 
				// and turning off the data-bound property in
				// a generic fashion 
                if (Selected && !Section.Document.Printing && !m_table.Section.Document.Obfuscate)
                    ret = m_text;
                else
                    ret = GetText();

				// With that flag set, data cells show every digit 1 to 9 as 0, so "1,234.5" reads
				// "0,000.0" while keeping its layout.
				if(m_table.Section.Document.Obfuscate && FieldType == DocFieldType.DataCell)
					ret = ret.Replace("1","0").Replace("2","0").Replace("3","0").Replace("4","0").Replace("5","0").Replace("6","0").Replace("7","0").Replace("8","0").Replace("9","0");

                return ret;
			}
			set
			{
                // Setting text marks the cell modified and parses it into m_data's current type;
                // invalid text makes ParseText throw.
                SetModified();
				ParseText(value);
			}
		}

		private string GetText()
		{
			// Editable selected cells return the edit buffer. Otherwise, a data cell with
			// DataScale 1 and no format string returns the source's FormattedData when present, or
			// else ToString. Doubles and decimals are divided by DataScale and formatted: 1500
			// with DataScale 1000 and format "0.0" gives "1.5". Strings become indented labels, or
			// scaled numbers for data cells that parse as numbers; other types use ToString. The
			// result is cached in m_parsedText.
			if(m_data == null)
				return "";

			if(Selected && AllowDataEntry != AllowDataEntry.None)
				return m_text;

			if(DataScale == 1 && m_fieldType == DocFieldType.DataCell && (FormatString == null || FormatString == ""))
			{
				if(m_formattedData != null)
					return m_formattedData;
				return m_data.ToString();
			}
			else if(m_data.GetType() == typeof(Double))
			{
				if(FormatString != "")
					m_parsedText = ((double)m_data / DataScale).ToString(FormatString);
				else
					m_parsedText = ((double)m_data / DataScale).ToString();
			}
			else if(m_data.GetType() == typeof(Decimal))
			{
				if(FormatString != "")
					m_parsedText = ((decimal)(m_data) / DataScale).ToString(FormatString);
				else
					m_parsedText = ((decimal)(m_data) / DataScale).ToString();
			}
			else if(m_data.GetType() == typeof(String))
			{
				// Label indentation repeats the table's indent string once per level: Level 2 with
				// Dot turns "Sales" into "..Sales".
				if(m_fieldType == DocFieldType.RowLabel || m_fieldType == DocFieldType.CollapsedLabel)
				{
					if(m_table.LevelIndent != LevelIndent.None)
					{
						// indent level by an amount defined by the table

						string ind="";
						switch(m_table.LevelIndent)
						{
							case LevelIndent.Dot:
								ind = ".";
								break;
							case LevelIndent.Space:
								ind = " ";
								break;
							case LevelIndent.DoubleSpace:
								ind = "  ";
								break;
						}

						string pre="";
						for(int i=0; i < m_level; ++i)
							pre = ind + pre;

						m_parsedText = pre + (String)m_data;
					}
					else
						m_parsedText = (String)m_data;					
				}
				else
				{
					double number;
					// Parsing uses the invariant culture with NumberStyles.Any, so "1,234.5" reads
					// as 1234.5 in any locale before it is scaled and formatted.
					if(m_fieldType == DocFieldType.DataCell && Double.TryParse((String)m_data, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out number ))
					{
						//	indicates that field is really numeric - ignore formatnumber
						m_parsedText = ((double)(number / DataScale)).ToString(FormatString);	
					}
					else
						m_parsedText=(String)m_data;						
				}
			}
			else
				m_parsedText = m_data.ToString();


		
			return m_parsedText;
		}


		/// <summary>
		/// The current type of m_data decides how text is parsed, so a cell keeps its type across
		/// edits. String data, or empty text of any type, stores the text unchanged, which turns
		/// the value into a string. DBNull values are parsed as Decimal. A failed parse leaves
		/// m_data unchanged and is rethrown as a plain Exception naming the text and the type.
		/// </summary>
		private string ParseText(string text)
		{
			m_parsedText = null;
			try
			{
				if(m_data.GetType() == typeof(String) || text == "")
                {
                    m_data = text;
                }   
				else if(m_data.GetType() == typeof(Single))
					m_data = Single.Parse(text);
				else if(m_data.GetType() == typeof(Double))
					m_data = Double.Parse(text);
				else if(m_data.GetType() == typeof(Decimal))
					m_data = Decimal.Parse(text);
				else if(m_data.GetType() == typeof(Int32))
					m_data = Int32.Parse(text);
				else if(m_data.GetType() == typeof(DBNull))
					m_data = Decimal.Parse(text);

				NeedMeasure = true;

				// The cursor is clamped because the re-derived text can be shorter than the edit
				// position.
				if(m_cursorPos > Text.Length)
					m_cursorPos = Text.Length;

				return m_data.ToString();
			}
			catch(Exception)
			{
				throw new Exception("The value '" + text + "' is not allowed for the specified data type of '" + m_data.GetType().ToString() + "'");
			}
		}
   
        public int Level
		{
			get { return m_level; }
			set { m_level = value; }
		}
		/// <summary>
		/// Assigning either ordinal marks the cell as bound; Load writes the fields directly and
		/// leaves IsBound unchanged.
		/// </summary>
		public int ColumnOrdinal
		{	
			get { return m_columnOrdinal; }
			set 
			{
				m_columnOrdinal = value;
				m_isBound = true;
			}
		}

		public int RowOrdinal
		{	
			get { return m_rowOrdinal; }
			set 
			{
				m_rowOrdinal = value;
				m_isBound = true;
			}
		}

		public override Color ForegroundColor
		{
			// When the table asks for it, negative values turn red ahead of any FORE_COLOR
			// override. Non-numeric data gives NaN or 0 from GetDoubleValue, so it is not counted
			// as negative.
			get
			{
				if(m_table.NegativeValuesRed && GetDoubleValue() < 0)
					return Color.Red;

				if (m_foregroundColor != Color.Transparent)
					return m_foregroundColor;

				return base.ForegroundColor;
			}
		}

		/// <summary>
		/// The low byte is red, the next byte green and the third blue, and the top byte is
		/// ignored: 0x00FF8040 gives red 64, green 128 and blue 255.
		/// </summary>
		private static Color ColorFromSQLColor(uint unsigned)
		{
			
			Int32 signed = (Int32)unsigned;
			int r = signed & 0xff;
			int g = (signed >> 0x8) & 0xff;
			int b = (signed >> 0x10) & 0xff;

			return Color.FromArgb(r, g, b);
		}

		// ======= unequivocal properties

		public string FormatString
		{
			// Setting a format string immediately recomputes m_text from GetText and marks the
			// cell modified. Reading falls back to the table's format string when the cell has
			// none.
			set { 
				m_formatString = value; 
				m_text = GetText();
				SetModified();
			}
			get { 
				if(m_formatString != null)
					return m_formatString;
       
				return m_table.GetFormatString();}
		}
		/// <summary>
		/// The scale comes from the table, so every cell of a table divides by the same factor.
		/// </summary>
		public int DataScale { get { return m_table.DataScale; } }
		public bool InError
		{
			get { return m_inError;}
			set {m_inError = value;}
		}
		public bool IsBound
		{
			get
			{
				return m_isBound;
			}
			set
			{
				m_isBound = value;
			}
		}

        public override void Measure(ScaledGraphics e, RectangleF bounds)
        {
            // KPI cells are sized as a 16-pixel square converted to millimetres, plus margins: at
            // 96 DPI that is about 4.23 each way.
            if(FormattedText.StartsWith("@KPI"))
            {
                // set a square cell

                Height = 25.4f * 16f / e.Graphics.DpiY + Style.TopMargin + Style.BottomMargin;
                Width = 25.4f * 16f / e.Graphics.DpiX + Style.LeftMargin + Style.RightMargin;
            }
            else if(FormattedText.StartsWith("iVBORw0"))
            {
                // Image cells take their pixel size. If that is wider than the column and the
                // column sizes to its widest string or header, the column is switched to
                // LargestCell so the image's width counts.
                Image img = Base64ToImage(FormattedText);
                Height = 25.4f * img.Height / e.Graphics.DpiY + Style.TopMargin + Style.BottomMargin;
                Width = 25.4f * img.Width / e.Graphics.DpiX + Style.LeftMargin + Style.RightMargin;

                if (Width > m_table.ColumnAttributes[m_columnOrdinal].Size &&
                    (m_table.ColumnAttributes[m_columnOrdinal].AutoSize == RowColumnSize.MinWidthString ||
                     m_table.ColumnAttributes[m_columnOrdinal].AutoSize == RowColumnSize.LargestHeader))
                {
                    m_table.ColumnAttributes[m_columnOrdinal].AutoSize = RowColumnSize.LargestCell;
                }
            }
            else if(
                (FieldType == DocFieldType.DataCell && m_fontName != null) ||
                (m_fontSize > 0 || m_formatString != null))
            {	
				// Cells with font or format overrides are measured directly with the style's font.
				// Label rows and zero-width bounds measure on one line; other cells wrap within
				// the current width less margins. Two graphics units are added to the width, and
				// HeightIncrements is reset to the single full height.
				SizeF stringSize;

				if(bounds.Width == 0 || m_table.RowAttributes[m_rowOrdinal].Label)
				{
					stringSize = e.Graphics.MeasureString(FormattedText, Style.FontDescriptor.Font);
				}
				else
				{
					stringSize = e.Graphics.MeasureString(FormattedText, Style.FontDescriptor.Font, (int)Section.Document.DToGX(e, Width - Style.LeftMargin - Style.RightMargin));
				}

				m_width = Section.Document.GToDY(e, stringSize.Width + 2) + Style.LeftMargin + Style.RightMargin;
				m_height = Section.Document.GToDX(e, stringSize.Height) + Style.TopMargin + Style.BottomMargin;

                if (HeightIncrements == null)
                    HeightIncrements = new ArrayList();
                else
                    HeightIncrements.Clear();
                HeightIncrements.Add(Height);
				
            }
            else
                base.Measure(e, bounds);

			// Cells with a chart get 5 extra units of width, whichever branch measured them.
			if(m_chart != null)
			{
				Width += 5;
			}
        }

        public override void Select(DocView viewer,  DocElementCollection selections, PointF point, bool shift, MouseButtons button, PaintInfo paintInfo)
		{
			// A click replaces the whole selection: the previous cell and every selected element
			// are deselected, then this cell and its table are added and marked selected.
			if(Table.SelectedCell != null)
				Table.SelectedCell.Selected = false;

			for(int i = 0; i < selections.Count; ++i)
				selections.GetByIndex(i).Selected = false;

			selections.Clear();

			// add cell to selection
			selections.Add(null, this);
			Selected = true;

			// add table to selection as well
			selections.Add(null, Table);
			Table.Selected = true;

			Table.SelectedCell = this;
		}

		public override XmlElement Save(XmlElement parent)
		{
			XmlElement child;

			// Only the two ordinals are added to the base element's attributes; Load reads the
			// same names back.
			child = base.Save(parent);

			child.SetAttribute("columnOrdinal", m_columnOrdinal.ToString());
			child.SetAttribute("rowOrdinal", m_rowOrdinal.ToString());
			

			return child;
		}

		public override void SetModified()
		{
			// Changes made while the table is initializing are not passed to the base SetModified.
			if(!m_table.IsInitializing)
				base.SetModified();
		}

		public void Copy(DocField source)
		{
			// Copies the base state, then this cell's fields through their setters, so the
			// ordinals mark the cell bound and Data re-derives the edit text. ProtectionLevel is
			// set after FieldType, so the source's protection decides data entry. Properties are
			// merged: matching keys take the source value, new keys are added, and keys found only
			// on this cell remain.
			base.Copy(source);
			this.ColumnOrdinal = source.ColumnOrdinal;
			this.RowOrdinal = source.RowOrdinal;
			this.Data = source.Data;
			this.Level = source.Level;
			this.FieldType = source.FieldType;
			this.ProtectionLevel = source.ProtectionLevel;
			this.InError = source.InError;
			this.XlColspan = source.XlColspan;
			this.XlRowspan = source.XlRowspan;

			if(source.Properties != null && source.Properties.Count > 0)
			{
				// if no props created yet - create now
				if(m_properties == null)
					m_properties = new SortedList();

				for(int i = 0; i < source.Properties.Count; ++i)
				{
					if(m_properties.ContainsKey(source.Properties.GetKey(i)))
						m_properties.SetByIndex(m_properties.IndexOfKey(source.Properties.GetKey(i)), source.Properties.GetByIndex(i));
					else
						m_properties.Add(source.Properties.GetKey(i), source.Properties.GetByIndex(i));
				}
			}

            NeedMeasure = true;
		}

		public void CopyDocField(DataField source)
		{
			// Takes the value, formatted value and level from a data-source field and merges its
			// properties as Copy does, also decoding known keys into overrides. source.Properties
			// must be non-null.
			Data = source.Data;
			FormattedData = source.FormattedValue;
			Level= source.Level;
			if(source.Properties.Count > 0)
			{
				// if no props created yet - create now
				if(m_properties == null)
					m_properties = new SortedList();

				for(int i = 0; i < source.Properties.Count; ++i)
				{
					if(m_properties.ContainsKey(source.Properties.GetKey(i)))
						m_properties.SetByIndex(m_properties.IndexOfKey(source.Properties.GetKey(i)), source.Properties.GetByIndex(i));
					else
						m_properties.Add(source.Properties.GetKey(i), source.Properties.GetByIndex(i));

					switch(source.Properties.GetKey(i).ToString())
					{
						case "BACK_COLOR":
							m_backgroundColor = ColorFromSQLColor((uint)source.Properties.GetByIndex(i));
							break;
						case "FORE_COLOR":
							m_foregroundColor = ColorFromSQLColor((uint)source.Properties.GetByIndex(i));
							break;
						case "FONT_FLAGS":
                            // Font flags map 1 to bold, 2 to italic and 3 to both. This code only
                            // ever switches them on, so a later 0 leaves earlier styling in place.
                            Int32 fontFlags = (Int32)source.Properties.GetByIndex(i);
                            if (fontFlags == 1 || fontFlags == 3)
                                m_bold = true;
                            if (fontFlags == 2 || fontFlags == 3)
                                m_italic = true;
							break;
						case "FONT_SIZE":
							m_fontSize = Single.Parse(source.Properties.GetByIndex(i).ToString());
							break;
						case "FONT_NAME":
							m_fontName = (string)source.Properties.GetByIndex(i); 
							break;
						case "FORMAT_STRING":
                            // The format string is written to the field, bypassing the setter, so
                            // m_text and the modified state are not touched here.
                            m_formatString = (string)source.Properties.GetByIndex(i);
							break;
						default:
							break;
					}
				}
			}

            NeedMeasure = true;
		}

		private string PropertyFromKey(string key)
		{
			// For keys with a dot after the first character, the dot, the character after it and
			// the last character are dropped: "[Product].[Colour]" becomes "Colour". Other keys
			// are returned as they are.
			int pos = key.LastIndexOf(".");
			if(pos > 0)
				return key.Substring(pos + 2, key.Length - pos - 3);
			else
				return key;
		}

		protected override void PaintCallback(ScaledGraphics e, RectangleF drawRect, int lowIncrementRow, int highIncrementRow, ref Rectangle displayRectangle)
		{
            // The alignment is saved and restored at the end because non-string data cells force
            // right alignment on Style itself while painting.
            HorizontalAlign a = Style.Align;
            if (m_data != null && m_data.GetType() != typeof(String) && FieldType == DocFieldType.DataCell)
            {
                Style.Align = HorizontalAlign.Right;
            }

            // KPI text has the form "@KPI:name:colour". The name is looked up upper-cased, a
            // missing or non-numeric colour becomes 0, and the image is resized to the draw
            // rectangle in graphics units.
            if (FormattedText.StartsWith("@KPI"))
            {
                string[] kpi = FormattedText.Split(':');


                Int32 colour = 0;

                if (kpi.Length > 0)
                    kpi[1].ToUpper();
                if (kpi.Length <= 2 || !Int32.TryParse(kpi[2], out colour))
                    colour = 0;
                    
                Image image = KPIImages.GetImage(kpi[1].ToUpper(), colour);

                Image.GetThumbnailImageAbort callback = ThumbnailCallback; 
                if (image != null)
                {
                    using (Image thumbnail = image.GetThumbnailImage((int)Section.Document.DToGX(e, drawRect.Width), (int)Section.Document.DToGX(e, drawRect.Height), callback, IntPtr.Zero))
                        e.DrawImage(thumbnail, new PointF(Section.Document.DToGX(e, drawRect.X), Section.Document.DToGY(e, drawRect.Y)));
                }
            }
            else if (FormattedText.StartsWith("iVBORw0"))
            {
                //using base 64 images
                byte[] bitmapData = Convert.FromBase64String(FormattedText);

                // Base64 image text is drawn at the image's pixel width and height at the
                // rectangle's top-left, not fitted to the cell.
                MemoryStream streamBitmap = new MemoryStream(bitmapData, 0, bitmapData.Length);
                streamBitmap.Write(bitmapData, 0, bitmapData.Length);
                Image image = Image.FromStream(streamBitmap, true);

                if (image != null)
                {
                    float xPos = 0;
                    e.DrawImage(image, Section.Document.DToGX(e, drawRect.X) + xPos, Section.Document.DToGY(e, drawRect.Y), image.Width, image.Height);
                    image.Dispose();
                }
            }
            else
            {
                // paint background color if any
                if(m_backgroundColor != Color.Transparent)
				{
					Brush brush = new SolidBrush(m_backgroundColor);
					e.FillRectangle(brush, Section.Document.DToG(e, drawRect));
					brush.Dispose();
				}

                string text = FormattedText;

			// The text area is the cell less its margins, converted to graphics units and scaled
			// by both the view scale and ScaleToFit.
			RectangleF rect = new RectangleF(
				drawRect.X + Style.LeftMargin, 
				drawRect.Y + Style.TopMargin, 
				Width - Style.LeftMargin - Style.RightMargin, 
				Height - Style.TopMargin - Style.BottomMargin);


			RectangleF grect = Section.Document.DToG(e, rect);
			grect.Width *= e.Scale * ScaleToFit;
			grect.Height *= e.Scale * ScaleToFit;

            // Font overrides from the cell properties are applied on top of the style's font
            // descriptor, and ScaleToFit scales the font to match the scaled rectangle.
            FontDescriptor fd = Style.FontDescriptor;
			if(m_fontName != null)
				fd.Family = m_fontName;

			if(m_fontSize > 0)
				fd.SizeInPoints = m_fontSize;

			if(m_bold)
				fd.Bold=true;

			if(m_italic)
				fd.Italic=true;

			if(ScaleToFit != 1.0f)
				fd.Scale=ScaleToFit;
			else
				fd.Scale=1.0f;
			

            // Tab stops every 16 units and ellipsis trimming apply to all text. Right alignment
            // also places the text at the bottom, Center centres it vertically, and anything else
            // is top-left.
            StringFormat format = new StringFormat();
            format.SetTabStops(16.0f, new float[] { 16.0f, 16.0f, 16.0f, 16.0f, 16.0f, 16.0f, 16.0f, 16.0f, 16.0f });
            format.Trimming = StringTrimming.EllipsisCharacter;
			switch(Style.Align)
			{
				case HorizontalAlign.Left:
					format.Alignment = StringAlignment.Near;
					format.LineAlignment = StringAlignment.Near;
					break;
				case HorizontalAlign.Right:
					format.Alignment= StringAlignment.Far;
					format.LineAlignment = StringAlignment.Far;
					break;
				case HorizontalAlign.Center:
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					break;
				default:
					format.Alignment = StringAlignment.Near;
					format.LineAlignment = StringAlignment.Near;
					break;
			}
		
			Brush rtbrush;
			// An explicit FORE_COLOR wins here; only without one does ForegroundColor apply, with
			// its red for negative values.
			if(m_foregroundColor != Color.Transparent)
				rtbrush = new SolidBrush(m_foregroundColor);
			else
				rtbrush = new SolidBrush(ForegroundColor);

			e.DrawString(text, fd, rtbrush, grect, format);
			format.Dispose();
			rtbrush.Dispose();

        }
            Style.Align = a;
            // The chart's legend marker is drawn after the alignment is restored, whatever kind of
            // content was painted.
            if(m_chart != null)
		{
			m_chart.DrawLegendMarker(e, GraphicsRect, m_chartIndex);
		}
	}
        /// <summary>
        /// Passed to GetThumbnailImage, which requires an abort callback; returning false never
        /// aborts.
        /// </summary>
        protected bool ThumbnailCallback()
        {
            return false;
        }
		public override void PaintSelection(ScaledGraphics e, int lowIncrementRow, int highIncrementRow)
		{
			base.PaintSelection (e, lowIncrementRow, highIncrementRow);

			// Editable cells at the Spread protection level get a small orange 2×2 marker 4 units
			// inside the top-left corner of the selection.
			if(AllowDataEntry != AllowDataEntry.None && m_protectionLevel == ProtectionLevel.Spread)
			{
				// indicator
				Pen pen = new Pen(Color.Orange, 2);
				e.DrawRectangle(pen, new RectangleF(GraphicsRect.X + 4, GraphicsRect.Y + 4, 2, 2));
				pen.Dispose();
				pen = null;
			}
		}

		public override void Load(XmlElement parent, String version, bool allowMessageBox)
		{
			base.Load(parent, version, allowMessageBox);

			// Attributes are applied straight to the fields, so IsBound is unchanged; all other
			// attributes are left to the base Load.
			foreach(XmlAttribute att in parent.Attributes)
			{
				switch(att.Name)
				{
					case "rowOrdinal":
						m_rowOrdinal = Int32.Parse(att.Value);
						break;
					case "columnOrdinal":
						m_columnOrdinal = Int32.Parse(att.Value);
						break;
				}
			}

            NeedMeasure = true;
		}

		public override void RenderHtml(System.Web.UI.HtmlTextWriter writer, int lowIncrementRow, int highIncrementRow)
		{
            // Collapsed labels keep their own ScaleToFit, and other cells take the table's.
            if (this.FieldType != DocFieldType.CollapsedLabel)
                this.ScaleToFit = m_table.ScaleToFit;


			// find the Tooltip text
			// This is held in the cell properties
			string hyperlink="";
			string tooltip="";
			// Outside clipboard mode, properties become the link and the tooltip. Keys are reduced
			// with PropertyFromKey and compared case-insensitively: the one matching the table's
			// Url supplies the hyperlink, UniqueName, member_name and member_key are skipped, and
			// every other property adds a "Name: value" line.
			if(!Section.Document.ClipboardMode && m_properties != null)
			{
				int tci = 0;
				for(int spi = 0; spi < m_properties.Count; ++spi)
				{
					string key=(string)m_properties.GetKey(spi);
					if (key.ToLower().Equals("uniquename")) continue;

					string prop=PropertyFromKey(key).ToLower();

					if(prop == m_table.Url.ToLower())
					{
						hyperlink = m_properties.GetByIndex(spi).ToString();
					}
					else if(prop != "member_name" && prop != "member_key")
					{
						if(tci > 0)
							tooltip += "\n";
						
						if(m_properties.GetByIndex(spi) != null && PropertyFromKey(key) != null)
							tooltip = tooltip + PropertyFromKey(key) + ": " + m_properties.GetByIndex(spi).ToString();
						++tci;
					}
				}
			}

			// Empty text writes nothing, not even the chart legend marker.
			String formattedText = FormattedText;
			// Always obtain a formatted text for this class - but catches with internal field
			if(FormattedText == null || formattedText.Length == 0)
			{
				return;
			}

			formattedText = FormattedText.Replace("\n", "<br>");
            // KPI cells become a centred img whose source comes from the image list; here the name
            // is passed as written, not upper-cased as in PaintCallback.
            if (formattedText.StartsWith("@KPI"))
            {
                // translate formatted text into image path 

                string[] kpi = FormattedText.Split(':');
                KPIImageList kpilist = KPIImages;
                Int32 colour = 0;
                if (kpi.Length <= 2 || !Int32.TryParse(kpi[2], out colour))
                    colour = 0;
                writer.Write("<div style=\"text-align: center\"><img alt=\"\" src=\"" + kpilist.GetImagePath(kpi[1], colour) + "\" /></div>");
            }
            else if (formattedText.StartsWith("iVBORw0"))
            {
                //using base 64 images
                byte[] bitmapData = Convert.FromBase64String(FormattedText);

                // Base64 images are resized to the cell's size times ScaleToFit, saved to a new
                // temporary file, and referenced by that file's path.
                MemoryStream streamBitmap = new MemoryStream(bitmapData, 0, bitmapData.Length);
                streamBitmap.Write(bitmapData, 0, bitmapData.Length);
                Image image = Image.FromStream(streamBitmap, true);
                Image.GetThumbnailImageAbort callback = ThumbnailCallback;

                ScaledGraphics hdc = new ScaledGraphics(Graphics.FromImage(image), 1f, 0f, 0f);
                image = image.GetThumbnailImage((int)(ScaleToFit * Section.Document.DToGX(hdc, Width)), (int)(ScaleToFit * Section.Document.DToGX(hdc, Height)), callback, IntPtr.Zero);
                if (image != null)
                {
                    string imagePath = Path.GetTempFileName();
                    image.Save(imagePath);
                    writer.Write("<div style=\"text-align: center\"><img alt=\"\" src=\"" + imagePath + "\" /></div>");
                }
            }
            else
            {
                // Text is HTML-encoded before any markup is added, so only the <br>, &nbsp; and
                // minus entities inserted here reach the page as markup.
                formattedText = HttpUtility.HtmlEncode(FormattedText).Replace("\n", "<br>");
                if (formattedText.Length > 0)
                {
                    // Determine whether formatted text has leading whitespace - this is removed by HTML,
					// so replace with &nbsp;s
					

					formattedText = formattedText.Replace("\r", "");
                    if (!Multiline)
					{					
						// Single-line text keeps every space as &nbsp; and shows '-' as a
						// typographic minus, so HTML neither collapses nor wraps it.
						formattedText = formattedText.Replace(" ", "&nbsp;").Replace("-", "&#8722;");
					}
					else if (formattedText.Length > 0)
					{
						int nl=0;
						// Multiline text keeps only its leading spaces, as &nbsp;; text made only
						// of spaces becomes a single &nbsp;.
						while(nl < formattedText.Length && formattedText[nl] == ' ') 
							++nl;

						if(nl > 0)
						{
							if(nl == formattedText.Length)
							{
								formattedText = "&nbsp;";							
							}
							else
							{
								formattedText = formattedText.TrimStart(' ');
                    
								for(int nli = 0; nli < nl; ++nli)
								{
									formattedText = "&nbsp;" + formattedText;
								}
							}
						}
					}
				}

                // When printing, the background colour description is appended after the text.
                if (this.BackgroundColorDesc != null && Section.Document.Printing)
                {
                    formattedText += BackgroundColorDesc;
                }
				if(!Section.Document.ClipboardMode && hyperlink.Length > 0)
				{
					// An empty linked cell gets a spacer image as tall as the cell, so the anchor
					// has content.
					if(formattedText == null || formattedText == String.Empty)
						formattedText = getEmptyHyperLinkCell();

                    // Links that are not JavaScript get a mac parameter computed by
                    // Crypto.createHash over their query string: "page?a=1" becomes
                    // "page?a=1&mac=" followed by the hash of "a=1".
                    if (hyperlink.ToUpper().IndexOf("JAVASCRIPT:") < 0)
                    {
                        if (hyperlink.IndexOf("?") >= 0)
                        {
                            if (hyperlink.IndexOf("?") < hyperlink.Length + 1)
                            {
                                String leftHandPart = hyperlink.Substring(0, hyperlink.IndexOf("?") + 1);
                                String rightHandPart = hyperlink.Substring(hyperlink.IndexOf("?") + 1);

                                rightHandPart = rightHandPart + "&mac=" + Crypto.createHash(rightHandPart);
                                hyperlink = leftHandPart + rightHandPart;
                            }
                        }
                        else
                        {
                            string newLinkWithMac = hyperlink;
                            string tmpStr = "";
                            // With no query string the hash is taken over an empty string and
                            // appended as the query string "?mac=...".
                            tmpStr = tmpStr + "?mac=" + Crypto.createHash(tmpStr);
                            newLinkWithMac = newLinkWithMac + tmpStr;
                            hyperlink = newLinkWithMac;
                        }
                    }

					// The link and tooltip are attribute-encoded. Data cells also carry the
					// style's CSS class name with its parentheses removed.
					if(FieldType == DocFieldType.DataCell)
					{
						writer.WriteLine("<a href='" + HttpUtility.HtmlAttributeEncode(hyperlink) + "' title='" + HttpUtility.HtmlAttributeEncode(tooltip) + "' class=\"" + Style.CSSClassName.Replace("(", "").Replace(")", "")+ "\">" + formattedText + "</a>");                        
					}
					else
					{
						writer.WriteLine("<a href='" + HttpUtility.HtmlAttributeEncode(hyperlink) + "' title='" + HttpUtility.HtmlAttributeEncode(tooltip) + "'>" + formattedText + "</a>");                       
					}
				}	
				else
                {
                    // The trailing &nbsp; keeps table cells from collapsing when the text is
                    // blank.
                    writer.Write(formattedText + "&nbsp;");			
				}
			}			
			// After the cell content, the chart writes its web legend marker for this cell's
			// ChartIndex.
			if(m_chart != null)
			{
				m_chart.DrawLegendMarkerWeb(writer, Section.Document, m_chartIndex);
			}
		}

		public override void OnDoubleClick(DocView viewer, EventArgs e)
		{
			// Double-clicking an expandable row label toggles it through the data set, passing the
			// UniqueName property or null, then reloads the table, clears the selection and marks
			// the document modified. It needs navigation enabled in the viewer and the cell's
			// properties loaded.
			if (FieldType == DocFieldType.RowLabel || FieldType == DocFieldType.CollapsedLabel)
			{
				// this is to detect an expansible label to toggle (Expand/Collapse)
				if (m_table.SupportsAction(DataSetAction.ToggleExpand, m_columnOrdinal, m_rowOrdinal) && viewer.AllowNavigation && m_properties != null)
				{
					string retStr = null;

					if (m_properties.ContainsKey("UniqueName"))
						retStr = (string)m_properties["UniqueName"];

					m_table.DataSet.DoAction(DataSetAction.ToggleExpand, ColumnOrdinal, RowOrdinal, retStr);
					Table.RefreshData();
					viewer.DeselectAll();
					Table.Section.Document.IsModified = true;
				}
			}
			else
				base.OnDoubleClick (viewer, e);
		}

		public override bool ProcessCmdKey(ref Message msg, Keys keyData, DocView viewer)
		{
			// The edit text is recorded before the base class applies the command key.
			m_oldText = m_text;
			return base.ProcessCmdKey (ref msg, keyData, viewer);
		}

		public override void OnKeyDown(KeyEventArgs e, DocView viewer)
		{
			base.OnKeyDown (e, viewer);

			Keys keyCode= e.KeyData;

			// Return commits a changed value the same way deselection does.
			if(keyCode == Keys.Return && m_valueChanged)
			{
				Cursor.Current = Cursors.WaitCursor;
				m_table.DataSet.UpdateCell(m_columnOrdinal, m_rowOrdinal, m_data);
				m_valueChanged = false;
				m_table.UpdateData();
				Cursor.Current = Cursors.Default;
			}
		
			SetModified();
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			// Read-only cells ignore key presses entirely.
			if(AllowDataEntry == AllowDataEntry.None) return;

			base.OnKeyPress (e);

			// Every other key re-parses the edit buffer. Success marks the value changed and
			// clears InError; failure sets InError and keeps the last parsed m_data. Escape does
			// not mark the cell modified.
			if(e.KeyChar != '\r')
			{
				try
				{
					ParseText(m_text);
					m_valueChanged = true;
					m_inError = false;
				}
				catch(Exception)
				{
					m_inError = true;
				}

				// set modified after checking field type
				if(e.KeyChar != (char)Keys.Escape)
					SetModified();
			}
		}

		public double GetDoubleValue () { return GetDoubleValue(false); }

		public double GetDoubleValue(bool returnNan)
		{
			double retVal;
			if(returnNan)
				retVal = double.NaN;
			else
				retVal = 0.0;

			if(m_data == null)
				return retVal;
			
			string type = m_data.GetType().ToString();			
			try
			{
				switch(type)
				{
					case "System.Single":
						retVal = (Single)((Single)m_data);
						break;
					case "System.Double":
						retVal = (Double)((Double)m_data);
						break;
					case "System.Decimal":
						retVal = Double.Parse(((Decimal)m_data).ToString());
						break;
					case "System.Int32":
						retVal = Double.Parse(m_data.ToString());
						break;
					case "System.DBNull":
						retVal = Double.NaN;
						break;
					case "System.String":
						retVal = Double.NaN;
							break;
					default:
						retVal = Convert.ToDouble(m_data.ToString());
						break;
				}
			}
			catch(Exception)
			{
				retVal = Double.NaN;
			}			
			
			return retVal;
		}

		public override void OnMouseMove(DocView viewer, MouseEventArgs e)
		{
			// Mouse movement is handed to the table together with this cell, and the result is not
			// used.
			if(m_table.HandleMouseMove(viewer, e, this))
			{}
		}

		private String getEmptyHyperLinkCell()
		{
			// The spacer's height is the cell's Height, written as pixels.
			return "<img src=\"pix.gif\" width=\"100%\" height=\"" + Height + "px\" border=\"0\">";
		}
	}
}
