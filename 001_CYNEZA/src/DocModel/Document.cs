using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// A report document: its sections (one of them current, with its current page), styles and
	/// data sources. Lengths are in millimetres; the D/G conversions map them to the units of a
	/// Graphics. Saved as XML (.iga active, .igs snapshot, .igt template, .igp parameterised,
	/// .igq query) under element names that are runtime type names.
	/// </summary>
	public class Document
	{
		#region private data
		private static string m_defaultVersion = "1,0,0,4";	// file format version written by Save
		private static IDataSourceCollection m_serverDataSources = new IDataSourceCollection();
		private static string m_kpiImagePath;

		private string m_name = "Document 1";
		private DocumentType m_documentType = DocumentType.Active;
		private string m_version = m_defaultVersion;		// version of the loaded file
		private SectionCollection m_sections = new SectionCollection();
		private int m_sectionNumber = 0;					// 1-based, 0 while there is no section
		private StyleCollection m_styles = Style.GetStandardStyles();
		private IDataSourceCollection m_dataSources;
		private SortedList m_parameters = new SortedList();
		private ArrayList m_errorCollection = new ArrayList();
		private CultureInfo m_cultureInfo = new CultureInfo("en-US");
		private CYNEZA.DocFunctions.Parser m_parser;
		private DateTime m_createDate = DateTime.Now;
		private Guid m_reportId = Guid.Empty;
		private int m_documentId;
		private string m_uniqueName;
		private string m_tempPath;
		private bool m_isModified;
		private bool m_isDataModified;
		private bool m_isUndoRedo;
		private bool m_printing;
		private bool m_paperResize;
		private bool m_clipboardMode;
		private bool m_obfuscate;
		private int m_queryCount;
		private HTMLTableLayout m_htmlTableLayout = HTMLTableLayout.Auto;
		private ProgressManager m_progressManager;
		private DocView m_viewer;

		public event EventHandler Modified;			// the document was changed
		public event EventHandler NeedRedraw;		// the viewer must repaint (page moved, text to reparse)
		public event EventHandler TextModified;		// the text of an element was typed into
		#endregion

		public Document()
		{
			m_dataSources = new IDataSourceCollection(this);
			m_parser = new CYNEZA.DocFunctions.Parser(this);
		}

		#region static members

		public static string DefaultVersion
		{
			get { return m_defaultVersion; }
		}

		/// <summary>
		/// Data sources of the server process, shared by every document.
		/// </summary>
		public static IDataSourceCollection ServerDataSources
		{
			get { return m_serverDataSources; }
		}

		/// <summary>
		/// Folder of the KPI images; when null, the registry value ImagePath is used.
		/// </summary>
		public static string KpiImagePath
		{
			get { return m_kpiImagePath; }
			set { m_kpiImagePath = value; }
		}

		/// <summary>
		/// A value of the product's key in HKLM (32-bit view first), or null.
		/// </summary>
		public static string GetRegistryValue(string name)
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\seldaTix Limited\\Elralia Author");
			if (key == null)
				key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\seldaTix Limited\\Elralia Author");
			if (key == null)
				return null;
			return (string)key.GetValue(name);
		}

		/// <summary>
		/// The factor that turns a length in one unit into the other; units that are no length
		/// (percent, none) convert 1:1.
		/// </summary>
		public static float ConvertUnitOfMeasure(UnitOfMeasure from, UnitOfMeasure to)
		{
			if (from == UnitOfMeasure.Inch && to == UnitOfMeasure.Millimeter)
				return 25.4f;
			if (from == UnitOfMeasure.Millimeter && to == UnitOfMeasure.Inch)
				return 1 / 25.4f;
			return 1f;
		}

		public static string HexFromColor(Color color)
		{
			return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}

		public static string UrlEncode(string text)
		{
			return System.Web.HttpUtility.UrlEncode(text);
		}

		/// <summary>
		/// Puts each clause of an MDX statement (WITH, MEMBER, SET, SELECT, the axes, FROM, WHERE)
		/// on a line of its own; text in strings and brackets is left alone.
		/// </summary>
		public static string FormatMDX(string mdx)
		{
			if (mdx == null)
				return "";
			string[] clauses = new string[] { "WITH", "MEMBER", "SET", "SELECT", "FROM", "WHERE" };
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			bool inString = false;
			int bracket = 0;
			for (int i = 0; i < mdx.Length; i++)
			{
				char c = mdx[i];
				if (c == '"' || c == '\'')
					inString = !inString;
				else if (c == '[' && !inString)
					bracket++;
				else if (c == ']' && !inString)
					bracket--;
				else if (!inString && bracket == 0 && (i == 0 || !Char.IsLetterOrDigit(mdx[i - 1])))
				{
					foreach (string clause in clauses)
					{
						if (String.Compare(mdx, i, clause, 0, clause.Length, true) == 0 &&
							(i + clause.Length == mdx.Length || !Char.IsLetterOrDigit(mdx[i + clause.Length])))
						{
							while (result.Length > 0 && result[result.Length - 1] == ' ')
								result.Length--;
							if (result.Length > 0)
								result.Append("\n");
							break;
						}
					}
				}
				result.Append(c);
			}
			return result.ToString().Trim();
		}

		#endregion

		#region properties

		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public DocumentType DocumentType
		{
			get { return m_documentType; }
			set { m_documentType = value; }
		}

		/// <summary>
		/// Setting it true tells the listeners (Modified) that the document changed, and the
		/// viewer (NeedRedraw) that it must repaint to show the change.
		/// </summary>
		public bool IsModified
		{
			get { return m_isModified; }
			set
			{
				m_isModified = value;
				if (value && Modified != null)
					Modified(this, new EventArgs());
				if (value)
					RaiseNeedRedraw();
			}
		}

		/// <summary>
		/// Data typed into the document that is not yet written back to its data sources.
		/// </summary>
		public bool IsDataModified
		{
			get { return m_isDataModified; }
			set { m_isDataModified = value; }
		}

		/// <summary>
		/// True while an undo/redo snapshot is saved or loaded: elements then neither read nor
		/// write their data sources.
		/// </summary>
		public bool IsUndoRedo
		{
			get { return m_isUndoRedo; }
		}

		/// <summary>
		/// True while PrintPage runs: screen-only output (selections, mouse-over) is left out.
		/// </summary>
		public bool Printing
		{
			get { return m_printing; }
		}

		/// <summary>
		/// When set, a section's paper grows to fit its content instead of paging it.
		/// </summary>
		public bool PaperResize
		{
			get { return m_paperResize; }
			set { m_paperResize = value; }
		}

		/// <summary>
		/// A template has no data and a snapshot is frozen, so only the other types take data
		/// edits; a snapshot takes no edits at all.
		/// </summary>
		public bool AllowDataEdits
		{
			get { return m_documentType != DocumentType.Snapshot && m_documentType != DocumentType.Template; }
		}

		public bool AllowDocumentEdits
		{
			get { return m_documentType != DocumentType.Snapshot; }
		}

		/// <summary>
		/// Rendering for the clipboard or an export: no hyperlinks or cell properties.
		/// </summary>
		public bool ClipboardMode
		{
			get { return m_clipboardMode; }
			set { m_clipboardMode = value; }
		}

		/// <summary>
		/// Numbers are shown with every digit as 0 (for screenshots of confidential figures).
		/// </summary>
		public bool Obfuscate
		{
			get { return m_obfuscate; }
			set { m_obfuscate = value; }
		}

		/// <summary>
		/// The fixed culture numbers are written to and read from the XML with.
		/// </summary>
		public CultureInfo CultureInfo
		{
			get { return m_cultureInfo; }
		}

		public string Version
		{
			get { return m_version; }
		}

		public IDataSourceCollection DataSources
		{
			get { return m_dataSources; }
		}

		public StyleCollection Styles
		{
			get { return m_styles; }
			set { m_styles = value; }
		}

		public SectionCollection Sections
		{
			get { return m_sections; }
		}

		public int SectionCount
		{
			get { return m_sections.Count; }
		}

		/// <summary>
		/// The current section, null while there is none.
		/// </summary>
		public Section Section
		{
			get
			{
				if (m_sectionNumber < 1 || m_sectionNumber > m_sections.Count)
					return null;
				return m_sections.GetByIndex(m_sectionNumber - 1);
			}
		}

		/// <summary>
		/// 1-based number of the current section; values outside the sections are clamped.
		/// </summary>
		public int SectionNumber
		{
			get { return m_sectionNumber; }
			set
			{
				m_sectionNumber = Math.Max(Math.Min(value, m_sections.Count), m_sections.Count > 0 ? 1 : 0);
				RaiseNeedRedraw();
			}
		}

		/// <summary>
		/// The current page counted through the whole document. Setting it makes the section that
		/// holds the page current; a number past the end goes to the last page.
		/// </summary>
		public int PageNo
		{
			get
			{
				if (Section == null)
					return 0;
				return PriorPageCount(Section) + Section.PageNo;
			}
			set
			{
				int prior = 0;
				for (int i = 0; i < m_sections.Count; i++)
				{
					Section section = m_sections.GetByIndex(i);
					if (value <= prior + section.Pages.Count || i == m_sections.Count - 1)
					{
						m_sectionNumber = i + 1;
						section.PageNo = value - prior;
						break;
					}
					prior += section.Pages.Count;
				}
				RaiseNeedRedraw();
			}
		}

		/// <summary>
		/// Pages of all sections, as far as they are measured.
		/// </summary>
		public int PageCount
		{
			get
			{
				int count = 0;
				for (int i = 0; i < m_sections.Count; i++)
					count += m_sections.GetByIndex(i).Pages.Count;
				return count;
			}
		}

		/// <summary>
		/// True on the last page of the last section.
		/// </summary>
		public bool LastPage
		{
			get { return m_sectionNumber == m_sections.Count && Section != null && Section.LastPage; }
		}

		public CYNEZA.DocFunctions.Parser Parser
		{
			get { return m_parser; }
		}

		/// <summary>
		/// Report parameters (name to value) handed to data sources by the document functions.
		/// </summary>
		public SortedList Parameters
		{
			get { return m_parameters; }
		}

		/// <summary>
		/// Id of the report in the report library; Guid.Empty while it is not stored there.
		/// </summary>
		public Guid ReportId
		{
			get { return m_reportId; }
		}

		/// <summary>
		/// Id of the document on a server, 0 for none (saved with the document).
		/// </summary>
		public int DocumentId
		{
			get { return m_documentId; }
		}

		public string UniqueName
		{
			get { return m_uniqueName; }
		}

		public DateTime CreateDate
		{
			get { return m_createDate; }
		}

		public ProgressManager ProgressManager
		{
			get { return m_progressManager; }
			set { m_progressManager = value; }
		}

		/// <summary>
		/// Errors collected from the data sets while loading or refreshing.
		/// </summary>
		public ArrayList ErrorCollection
		{
			get { return m_errorCollection; }
		}

		public DocView Viewer
		{
			get { return m_viewer; }
			set { m_viewer = value; }
		}

		/// <summary>
		/// Working folder of a server or batch run, set by its host; null in a desktop session.
		/// </summary>
		public string TempPath
		{
			get { return m_tempPath; }
			set { m_tempPath = value; }
		}

		public HTMLTableLayout HTMLTableLayoutStyle
		{
			get { return m_htmlTableLayout; }
		}

		/// <summary>
		/// Number of query tables (DocTables) in the document.
		/// </summary>
		public int QueryCount
		{
			get { return m_queryCount; }
			set { m_queryCount = value; }
		}

		/// <summary>
		/// ReparseText makes every section measure again, so fn{} text is expanded anew.
		/// </summary>
		public RedrawRequest RedrawRequired
		{
			set
			{
				if (value == RedrawRequest.ReparseText)
				{
					for (int i = 0; i < m_sections.Count; i++)
						m_sections.GetByIndex(i).NeedMeasure = true;
				}
				if (value != RedrawRequest.None)
					RaiseNeedRedraw();
			}
		}

		#endregion

		#region sections and pages

		public void AddSection(Section section)
		{
			m_sections.Add(section, section);
			if (m_sectionNumber == 0)
				m_sectionNumber = 1;
			IsModified = true;
		}

		public void DeleteSection(Section section)
		{
			int index = m_sections.IndexOf(section);
			if (index < 0)
				return;
			m_sections.RemoveAt(index);
			if (m_sectionNumber > m_sections.Count || index + 1 == m_sectionNumber)
				m_sectionNumber = m_sections.Count > 0 ? 1 : 0;
			else if (index + 1 < m_sectionNumber)
				m_sectionNumber--;
			IsModified = true;
			RaiseNeedRedraw();
		}

		/// <summary>
		/// Swaps the section with the one before it (up) or after it.
		/// </summary>
		public void MoveSection(Section section, bool up)
		{
			int index = m_sections.IndexOf(section);
			int other = up ? index - 1 : index + 1;
			if (index < 0 || other < 0 || other >= m_sections.Count)
				return;
			bool current = (index + 1 == m_sectionNumber);
			m_sections.RemoveAt(index);
			m_sections.InsertAt(section, section, other);
			if (current)
				m_sectionNumber = other + 1;
			else if (other + 1 == m_sectionNumber)
				m_sectionNumber = index + 1;
			IsModified = true;
		}

		public void NextSection()
		{
			if (m_sectionNumber < m_sections.Count)
				m_sectionNumber++;
		}

		public void NextPage()
		{
			if (Section == null)
				return;
			if (Section.PageNo < Section.Pages.Count)
				Section.PageNo = Section.PageNo + 1;
			else if (m_sectionNumber < m_sections.Count)
			{
				m_sectionNumber++;
				Section.PageNo = 1;
			}
			RaiseNeedRedraw();
		}

		public void PreviousPage()
		{
			if (Section == null)
				return;
			if (Section.PageNo > 1)
				Section.PageNo = Section.PageNo - 1;
			else if (m_sectionNumber > 1)
			{
				m_sectionNumber--;
				Section.PageNo = Section.Pages.Count;
			}
			RaiseNeedRedraw();
		}

		/// <summary>
		/// The number of pages of the sections before the given one.
		/// </summary>
		public int PriorPageCount(Section section)
		{
			int count = 0;
			for (int i = 0; i < m_sections.Count && !m_sections.GetByIndex(i).Equals(section); i++)
				count += m_sections.GetByIndex(i).Pages.Count;
			return count;
		}

		/// <summary>
		/// Inserts the element into the current section, before or after the target (or at the
		/// start or end of the body when there is no target).
		/// </summary>
		public void InsertElement(DocElement newElement, DocElement target, bool before)
		{
			Section.InsertElement(newElement, target, before);
			IsModified = true;
		}

		public bool DataSourceInUse(IDataSource dataSource)
		{
			for (int i = 0; i < m_sections.Count; i++)
			{
				if (m_sections.GetByIndex(i).DataSourceInUse(dataSource))
					return true;
			}
			return false;
		}

		public void SaveData()
		{
			for (int i = 0; i < m_sections.Count; i++)
				m_sections.GetByIndex(i).SaveData();
			m_isDataModified = false;
		}

		public void RefreshData()
		{
			for (int i = 0; i < m_sections.Count; i++)
				m_sections.GetByIndex(i).RefreshData();
			RaiseNeedRedraw();
		}

		/// <summary>
		/// Freezes the texts of each section with that section current and the pages of the
		/// sections before it counted, so the page functions keep the section and page they read.
		/// </summary>
		public void ConvertToSnapshot()
		{
			Measure(true);
			int current = m_sectionNumber;
			for (int i = 0; i < m_sections.Count; i++)
			{
				m_sectionNumber = i + 1;
				m_sections.GetByIndex(i).ConvertToSnapshot();
			}
			m_sectionNumber = current;
		}

		public void ConvertToTemplate()
		{
			for (int i = 0; i < m_sections.Count; i++)
				m_sections.GetByIndex(i).ConvertToTemplate();
		}

		#endregion

		#region measure, paint and print

		/// <summary>
		/// Paginates every section, measured on a screen-like graphics.
		/// </summary>
		public void Measure()
		{
			Measure(false);
		}

		private void Measure(bool onlyUnmeasured)
		{
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics graphics = Graphics.FromImage(bmp))
				MeasureSections(m_sections.Count, new ScaledGraphics(graphics, 1, 0, 0), onlyUnmeasured);
		}

		/// <summary>
		/// Measures the first count sections (or those of them that need it), each made current
		/// while it is measured so that the page functions of its texts read that section; the
		/// current section is put back after.
		/// </summary>
		private void MeasureSections(int count, ScaledGraphics g, bool onlyUnmeasured)
		{
			int current = m_sectionNumber;
			for (int i = 0; i < count; i++)
			{
				if (onlyUnmeasured && !m_sections.GetByIndex(i).NeedMeasure)
					continue;
				m_sectionNumber = i + 1;
				m_sections.GetByIndex(i).Measure(g);
			}
			m_sectionNumber = current;
		}

		/// <summary>
		/// Measures the current section on the graphics of its view, after the sections before it
		/// that need it, since its page numbers count their pages.
		/// </summary>
		public void Measure(ScaledGraphics g)
		{
			MeasureSections(m_sectionNumber - 1, g, true);
			Section.Measure(g);
		}

		/// <summary>
		/// Paints the current page of the current section.
		/// </summary>
		public void Paint(ScaledGraphics e, ref Rectangle displayRectangle)
		{
			if (Section != null)
				Section.Paint(e, ref displayRectangle);
		}

		/// <summary>
		/// The print loop: each call prints the current page and moves on to the next page, and
		/// to the first page of the next section, until the last page is printed. A section is
		/// measured for the printer when its first page is printed.
		/// </summary>
		public void PrintPage(object sender, PrintPageEventArgs e)
		{
			m_printing = true;
			try
			{
				ScaledGraphics g = new ScaledGraphics(e.Graphics, 1, 0, 0);
				g.TrueBounds = new PrinterBounds(e);
				Section section = Section;
				if (section.PageNo <= 1)
				{
					section.Measure(g, true);
					section.PageNo = 1;
				}

				Rectangle displayRectangle = new Rectangle(0, 0, e.PageBounds.Width, e.PageBounds.Height);
				section.Paint(g, ref displayRectangle);

				if (section.PageNo < section.Pages.Count)
				{
					section.PageNo = section.PageNo + 1;
					e.HasMorePages = true;
				}
				else if (m_sectionNumber < m_sections.Count)
				{
					m_sectionNumber++;
					Section.PageNo = 1;
					e.HasMorePages = true;
				}
				else
					e.HasMorePages = false;
			}
			finally
			{
				m_printing = false;
			}
			// The next screen paint measures for the screen again.
			if (!e.HasMorePages)
			{
				for (int i = 0; i < m_sections.Count; i++)
					m_sections.GetByIndex(i).NeedMeasure = true;
			}
		}

		/// <summary>
		/// Passes the mouse to the element of the current page under it.
		/// </summary>
		public void OnMouseMove(DocView viewer, MouseEventArgs e)
		{
			if (Section == null)
				return;
			HitInfo hitInfo = Section.HitTest(new PointF(e.X, e.Y));
			if (hitInfo != null && hitInfo.Element != null)
				hitInfo.Element.OnMouseMove(viewer, e);
		}

		public void RaiseTextModified(EventArgs e)
		{
			if (TextModified != null)
				TextModified(this, e);
		}

		private void RaiseNeedRedraw()
		{
			if (NeedRedraw != null)
				NeedRedraw(this, new EventArgs());
		}

		#endregion

		#region unit conversion

		/// <summary>
		/// Units of the graphics per millimetre. A printer's Display unit is 1/100 inch, a
		/// screen's or a bitmap's a pixel. Without a graphics (a mouse position) it is the
		/// screen's pixels.
		/// </summary>
		private float UnitsPerMillimetre(Graphics g, bool horizontal)
		{
			if (g == null)
			{
				using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
					return (horizontal ? screen.DpiX : screen.DpiY) / 25.4f;
			}
			switch (g.PageUnit)
			{
				case GraphicsUnit.Millimeter: return 1f;
				case GraphicsUnit.Inch: return 1 / 25.4f;
				case GraphicsUnit.Point: return 72 / 25.4f;
				case GraphicsUnit.Document: return 300 / 25.4f;
				case GraphicsUnit.Display:
					if (m_printing)
						return 100 / 25.4f;
					break;
			}
			return (horizontal ? g.DpiX : g.DpiY) / 25.4f;
		}

		public float DToGX(Graphics g)
		{
			return UnitsPerMillimetre(g, true);
		}

		public float DToGY(Graphics g)
		{
			return UnitsPerMillimetre(g, false);
		}

		public float DToGX(ScaledGraphics e, float x)
		{
			return x * UnitsPerMillimetre(e == null ? null : e.Graphics, true);
		}

		public float DToGY(ScaledGraphics e, float y)
		{
			return y * UnitsPerMillimetre(e == null ? null : e.Graphics, false);
		}

		public RectangleF DToG(ScaledGraphics e, RectangleF r)
		{
			return new RectangleF(DToGX(e, r.X), DToGY(e, r.Y), DToGX(e, r.Width), DToGY(e, r.Height));
		}

		public float GToDX(ScaledGraphics e, float x)
		{
			return x / UnitsPerMillimetre(e.Graphics, true);
		}

		public float GToDY(ScaledGraphics e, float y)
		{
			return y / UnitsPerMillimetre(e.Graphics, false);
		}

		public SizeF GToD(ScaledGraphics e, SizeF size)
		{
			return new SizeF(GToDX(e, size.Width), GToDY(e, size.Height));
		}

		/// <summary>
		/// Millimetres in whole pixels of a 96 dpi page (HTML output).
		/// </summary>
		public int DocumentToPixel(float value)
		{
			return (int)Math.Round(value * 96 / 25.4f);
		}

		#endregion

		#region elements and data

		/// <summary>
		/// Recreates an element from its XML element name, which is its full type name; the type
		/// is looked up in the loaded assemblies and built with the section as its argument.
		/// </summary>
		public DocElement CreateInstance(Section section, string typeName)
		{
			Type type = FindType(typeName);
			if (type == null || !type.IsSubclassOf(typeof(DocElement)))
				throw new Exception("The document element '" + typeName + "' is unknown.");
			return (DocElement)Activator.CreateInstance(type, new object[] { section });
		}

		private static Type FindType(string typeName)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(typeName);
				if (type != null)
					return type;
			}
			return null;
		}

		/// <summary>
		/// Recreates the data set saved in the element (its first child, named by type).
		/// </summary>
		public virtual IDataSet LoadDataSet(XmlElement element, string version, bool allowMessageBox)
		{
			XmlElement node = (XmlElement)element.FirstChild;
			Type type = FindType(node.Name);
			if (type == null || type.GetInterface(typeof(IDataSet).FullName) == null)
				return null;
			IDataSet dataSet = (IDataSet)Activator.CreateInstance(type);
			dataSet.Load(node, version, allowMessageBox);
			return dataSet;
		}

		/// <summary>
		/// Recreates the data source saved in the element, which is named by its type.
		/// </summary>
		public virtual IDataSource LoadDataSource(XmlElement element, string version, bool allowMessageBox)
		{
			Type type = FindType(element.Name);
			if (type == null || type.GetInterface(typeof(IDataSource).FullName) == null)
				return null;
			IDataSource dataSource = (IDataSource)Activator.CreateInstance(type);
			dataSource.Load(element, version, allowMessageBox);
			return dataSource;
		}

		/// <summary>
		/// Lets the user pick one of the document's data sources (select mode). A plain document
		/// makes no new data sources, so outside select mode there is nothing to show; a document
		/// that can connect to sources overrides this.
		/// </summary>
		public virtual IDataSource ShowDatasourceDialog(bool selectMode)
		{
			if (!selectMode)
				return null;
			return PickDataSource(m_dataSources, true, true);
		}

		/// <summary>
		/// Lets the user pick one of the server data sources, offering the OLAP ones when
		/// filterOlap is set and the relational ones when filterRelational is set.
		/// </summary>
		public virtual IDataSource EnumerateDatasources(bool filterOlap, bool filterRelational)
		{
			return PickDataSource(m_serverDataSources, filterOlap, filterRelational);
		}

		private static IDataSource PickDataSource(IDataSourceCollection dataSources, bool olap, bool relational)
		{
			ListBox listBox = new ListBox();
			listBox.Dock = DockStyle.Fill;
			for (int i = 0; i < dataSources.Count; i++)
			{
				IDataSource dataSource = dataSources.GetByIndex(i);
				bool isRelational = dataSource.SourceType == DataSourceType.SqlOleDb || dataSource.SourceType == DataSourceType.SqlClient;
				if ((isRelational && relational) || (!isRelational && dataSource.SourceType != DataSourceType.Unknown && olap))
					listBox.Items.Add(dataSource.Name);
			}

			Form form = new Form();
			Button ok = new Button();
			ok.Text = "OK";
			ok.Dock = DockStyle.Bottom;
			ok.DialogResult = DialogResult.OK;
			form.Text = "Data Sources";
			form.StartPosition = FormStartPosition.CenterParent;
			form.Controls.Add(listBox);
			form.Controls.Add(ok);
			form.AcceptButton = ok;
			if (form.ShowDialog() != DialogResult.OK || listBox.SelectedItem == null)
				return null;
			return dataSources.GetByIndex(dataSources.IndexOfKey(listBox.SelectedItem));
		}

		#endregion

		#region save and load

		public void Save(XmlDocument xmlDoc)
		{
			Save(xmlDoc, false);
		}

		/// <summary>
		/// Writes the document as the root element of xmlDoc: its attributes, styles, data sources
		/// and sections.
		/// </summary>
		public virtual void Save(XmlDocument xmlDoc, bool isUndoRedo)
		{
			m_isUndoRedo = isUndoRedo;
			try
			{
				xmlDoc.RemoveAll();
				XmlElement root = xmlDoc.CreateElement(this.GetType().ToString());
				xmlDoc.AppendChild(root);

				root.SetAttribute("documentVersion", m_defaultVersion);
				root.SetAttribute("name", m_name);
				root.SetAttribute("documentType", m_documentType.ToString());
				root.SetAttribute("createDate", m_createDate.ToString("s", m_cultureInfo));
				if (m_reportId != Guid.Empty)
					root.SetAttribute("reportId", m_reportId.ToString());
				if (m_documentId != 0)
					root.SetAttribute("documentId", m_documentId.ToString());
				if (m_uniqueName != null)
					root.SetAttribute("uniqueName", m_uniqueName);
				if (m_paperResize)
					root.SetAttribute("paperResize", m_paperResize.ToString());
				if (m_htmlTableLayout != HTMLTableLayout.Auto)
					root.SetAttribute("htmlTableLayout", m_htmlTableLayout.ToString());
				root.SetAttribute("sectionNumber", m_sectionNumber.ToString());

				XmlElement styles = xmlDoc.CreateElement("styles");
				root.AppendChild(styles);
				for (int i = 0; i < m_styles.Count; i++)
					m_styles.GetByIndex(i).Save(styles);

				m_dataSources.Save(root);

				XmlElement sections = xmlDoc.CreateElement("sections");
				root.AppendChild(sections);
				for (int i = 0; i < m_sections.Count; i++)
					m_sections.GetByIndex(i).Save(sections);
			}
			finally
			{
				m_isUndoRedo = false;
			}
		}

		public bool Load(XmlDocument xmlDoc, bool allowMessageBox, bool isUndo)
		{
			return Load(xmlDoc.DocumentElement, allowMessageBox, isUndo, false);
		}

		/// <summary>
		/// Replaces the document with the one saved in root. With preload only the document's own
		/// attributes are read. Returns whether the file has the current format version.
		/// </summary>
		public virtual bool Load(XmlElement root, bool allowMessageBox, bool isUndo, bool preload)
		{
			m_isUndoRedo = isUndo;
			try
			{
				int sectionNumber = 1;
				m_version = root.HasAttribute("documentVersion") ? root.GetAttribute("documentVersion") : m_defaultVersion;
				foreach (XmlAttribute attribute in root.Attributes)
				{
					switch (attribute.Name)
					{
						case "name": m_name = attribute.Value; break;
						case "documentType": m_documentType = (DocumentType)Enum.Parse(typeof(DocumentType), attribute.Value); break;
						case "createDate": m_createDate = DateTime.Parse(attribute.Value, m_cultureInfo); break;
						case "reportId": m_reportId = new Guid(attribute.Value); break;
						case "documentId": m_documentId = int.Parse(attribute.Value); break;
						case "uniqueName": m_uniqueName = attribute.Value; break;
						case "paperResize": m_paperResize = bool.Parse(attribute.Value); break;
						case "htmlTableLayout": m_htmlTableLayout = (HTMLTableLayout)Enum.Parse(typeof(HTMLTableLayout), attribute.Value); break;
						case "sectionNumber": sectionNumber = int.Parse(attribute.Value); break;
					}
				}
				DocumentVersion fileVersion = new DocumentVersion(m_version);
				DocumentVersion currentVersion = new DocumentVersion(m_defaultVersion);
				bool versionMatch = !fileVersion.LessThan(currentVersion) && !fileVersion.GreaterThan(currentVersion);
				if (preload)
					return versionMatch;

				// Styles come first and data sources next, since elements look both up as they
				// load.
				foreach (XmlElement element in root.ChildNodes)
				{
					if (element.Name == "styles")
					{
						StyleCollection styles = new StyleCollection();
						foreach (XmlElement styleElement in element.ChildNodes)
						{
							Style style = new Style();
							style.Load(styleElement, m_version);
							styles.Add(style.Name, style);
						}
						for (int i = 0; i < styles.Count; i++)
						{
							Style style = styles.GetByIndex(i);
							if (style.ParentName != null && styles.ContainsKey(style.ParentName))
								style.ParentStyle = styles.GetByIndex(styles.IndexOfKey(style.ParentName));
						}
						m_styles = styles;
					}
				}
				foreach (XmlElement element in root.ChildNodes)
				{
					if (element.Name == typeof(IDataSourceCollection).ToString())
					{
						m_dataSources.Clear();
						m_dataSources.Load(element, m_version, allowMessageBox);
					}
				}

				m_sections.Clear();
				m_sectionNumber = 0;
				m_queryCount = 0;
				// The errors of the document loaded before are not this one's (an undo keeps them).
				if (!isUndo)
					m_errorCollection.Clear();
				foreach (XmlElement element in root.ChildNodes)
				{
					if (element.Name == "sections")
					{
						foreach (XmlElement sectionElement in element.ChildNodes)
						{
							Section section = new Section(this);
							m_sections.Add(section, section);
							// Current while it loads, as the page functions of its texts read it.
							m_sectionNumber = m_sections.Count;
							section.Load(sectionElement, m_version, allowMessageBox);
						}
					}
				}
				for (int i = 0; i < m_sections.Count; i++)
				{
					for (DocElement element = m_sections.GetByIndex(i).Body; element != null; element = element.Successor)
					{
						if (element is CYNEZA.DocModel.DocTable.DocTable)
							m_queryCount++;
					}
				}
				m_sectionNumber = m_sections.Count > 0 ? Math.Max(1, Math.Min(sectionNumber, m_sections.Count)) : 0;

				m_isModified = false;
				m_isDataModified = false;
				RaiseNeedRedraw();
				return versionMatch;
			}
			finally
			{
				m_isUndoRedo = false;
			}
		}

		/// <summary>
		/// Loads a document file (.iga, .igs, .igt, .igp or .igq); the name becomes the file name
		/// without folder and extension.
		/// </summary>
		public void Open(string fileName)
		{
			string extension = System.IO.Path.GetExtension(fileName).ToLower();
			if (extension != ".iga" && extension != ".igs" && extension != ".igt" && extension != ".igp" && extension != ".igq")
				throw new Exception("Invalid file extension! The file name should end with .iga, .igs, .igt, .igp or .igq");

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(fileName);
			Load(xmlDoc, true, false);
			m_name = System.IO.Path.GetFileNameWithoutExtension(fileName);
		}

		#endregion
	}
}
