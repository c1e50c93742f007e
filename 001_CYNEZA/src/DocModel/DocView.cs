/*
 * A scrollable, double-buffered WinForms panel that paints a Document's current section as a
 * scaled sheet of paper and routes mouse, keyboard and menu input to the selected document
 * element. Selection lives in m_selections, whose last entry is the selected element: mouse-down
 * asks the section to update it, and the key, double-click and menu handlers then act on that
 * element. Save, SaveAs and DoClose write the document as XML, choosing or converting its type
 * from the file extension or the dialog filter. Undo and redo reload whole-document XML snapshots
 * unless the selected element handles them itself. Cut, Copy and Paste move elements as XML rooted
 * by their full type name, or as plain text. The context menu is rebuilt on each right click from
 * the actions the selected table cell supports.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using CYNEZA.DocModel.Text;

using CYNEZA.Common;
using CYNEZA.Common.Utils;


namespace CYNEZA.DocModel
{
	/// <summary>
	/// Summary description for DocView.
	/// </summary>
	public class DocView : Panel, IScaleableViewer
	{
		#region Fields

		/// <summary>
		/// Gap in pixels between the control edge and the painted paper. ScaleFactor and OnPaint
		/// add it on both sides of the scroll size. The constructor sets it to 20.
		/// </summary>
		int						m_margin;
		Document				m_document;
		/// <summary>
		/// Zoom factor applied to the paper size and to all drawing through ScaledGraphics.
		/// ScaleFactor replaces values of zero or less with 1.
		/// </summary>
		float					m_scale = 1;
		/// <summary>
		/// Modifier states copied from the last key down and key up. OnMouseDown passes m_shift to
		/// the section's hit test, and OnKeyPress reads it to detect Shift+Tab.
		/// </summary>
		bool					m_shift;
		bool					m_alt;
		bool					m_ctrl;
		/// <summary>
		/// Selected elements keyed by their type name. The last entry is SelectedElement, and
		/// DeselectAll clears each entry's Selected flag before emptying the collection.
		/// </summary>
		DocElementCollection	m_selections = new DocElementCollection();
		/// <summary>
		/// Holds whole-document XML snapshots. SetUndo and InitUndo push them, and Undo and Redo
		/// reload the document from the snapshot the manager returns.
		/// </summary>
		UndoRedoManager			m_undoRedoManager = new UndoRedoManager();
		string					m_fileName;
		/// <summary>
		/// Menu items built once in the constructor and reused by every strip BuildContextMenu
		/// creates. Six of them share DocumentNavigate_Click, which tells them apart by reference.
		/// </summary>
		ToolStripMenuItem		m_select;
		ToolStripMenuItem		m_toggleExpand;
		ToolStripMenuItem		m_isolate;
		ToolStripMenuItem		m_drillUp;
		ToolStripMenuItem		m_drillDown;
		ToolStripMenuItem		m_insertCalculatedMember;
		/// <summary>
		/// The add and remove dimension items get no click handler of their own. Their drop-down
		/// children are rebuilt for each menu and call AddDimension_Click or RemoveDimension_Click.
		/// </summary>
		ToolStripMenuItem		m_addDimension;
		ToolStripMenuItem		m_removeDimension;
		ToolStripMenuItem		m_substituteText;
		ToolStripMenuItem		m_hide;
		ToolStripMenuItem		m_rcProperties;
		ToolStripMenuItem		m_memberProperties;
		/// <summary>
		/// Gates the table navigation entries in the context menu, and the dimension and
		/// substitute-text handlers.
		/// </summary>
		bool					m_allowNavigation;
		ToolTip					m_tooltip = new ToolTip();
		MouseEventArgs			m_mouseArgs;
		private ImageList		m_imageList;
		private System.ComponentModel.IContainer components;

		#endregion Fields

		#region Events
		/// <summary>
		/// Raised with SelectedElement as the sender, after clicks, deselection and programmatic
		/// selection.
		/// </summary>
		public event EventHandler SelectedElementChanged;
		#endregion Events

		#region Constructor/Destructor

		/// <summary>
		/// Initializes the DocView class.
		/// </summary>
		public DocView()
		{
			// This must run first because it creates m_imageList, whose keyed images the menu
			// items below take.
			InitializeComponent();
			this.AutoScroll = true;
			m_margin = 20;
			// These three styles together make the panel paint itself off-screen in one pass. This
			// keeps the frequent Refresh calls from mouse moves free of flicker.
			this.SetStyle( ControlStyles.UserPaint, true );
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.DoubleBuffer, true );
			this.BackColor = Color.FromName("AppWorkspace");
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			// Captions come from the NLS string table by number. Three captions get a trailing
			// ellipsis.
			m_select = new ToolStripMenuItem(NLS.GetString(1) + "...");
			m_select.Click += new EventHandler(DocumentNavigate_Click);
			m_toggleExpand = new ToolStripMenuItem(NLS.GetString(2));
			m_toggleExpand.Click += new EventHandler(DocumentNavigate_Click);
			m_isolate = new ToolStripMenuItem(NLS.GetString(3));
			m_isolate.Click += new EventHandler(DocumentNavigate_Click);
			m_isolate.Image = m_imageList.Images["Isolate"];
			m_drillUp = new ToolStripMenuItem(NLS.GetString(4));
			m_drillUp.Click += new EventHandler(DocumentNavigate_Click);
			m_drillUp.Image = m_imageList.Images["DrillUp"];
			m_drillDown = new ToolStripMenuItem(NLS.GetString(5));
			m_drillDown.Click += new EventHandler(DocumentNavigate_Click);
			m_drillDown.Image = m_imageList.Images["DrillDown"];
			m_insertCalculatedMember = new ToolStripMenuItem(NLS.GetString(6));
			m_insertCalculatedMember.Click += new EventHandler(DocumentNavigate_Click);
			// No Click handler here: BuildContextMenu fills these items with child entries that
			// carry the handlers.
			m_addDimension = new ToolStripMenuItem(NLS.GetString(7));
			m_removeDimension = new ToolStripMenuItem(NLS.GetString(8));
			m_substituteText = new ToolStripMenuItem(NLS.GetString(9));
			m_substituteText.Click += new EventHandler(SubstituteText_Click);
			m_hide = new ToolStripMenuItem(NLS.GetString(10));
			m_hide.Click += new EventHandler(Hide_Click);
			m_rcProperties = new ToolStripMenuItem(NLS.GetString(11) + "...");
			m_rcProperties.Click += new EventHandler(RCProperties_Click);
			m_memberProperties = new ToolStripMenuItem(NLS.GetString(12) + "...");
			m_memberProperties.Click += new EventHandler(MemberProperties_Click);
		}

		#endregion Constructor/Destructor

		#region Public Properties

		public Document Document
		{
			get
			{ 
				return m_document; 
			}
			set
			{ 
				// The old document is unhooked before the new one is attached. Otherwise it would
				// keep invalidating this view through NeedRedraw and keep this view as its Viewer.
				if (m_document != null)
				{
					m_document.NeedRedraw -= new EventHandler(OnDocumentNeedRedraw);
					m_document.Viewer = null;
				}

				m_document = value; 

				if (m_document != null)
				{
					// The document's NeedRedraw is routed to Invalidate, so changes made inside
					// the model schedule a repaint of this view.
					m_document.NeedRedraw += new EventHandler(OnDocumentNeedRedraw);
					m_document.Viewer = this;
				}
			}
		}

		internal bool Shift
		{
			get { return m_shift; }
		}

		internal bool Alt
		{
			get { return m_alt; }
		}

		internal bool Ctrl
		{
			get { return m_ctrl; }
		}

		public bool AllowNavigation
		{
			get { return m_allowNavigation; }
			set { m_allowNavigation = value; }
		}

		public ToolTip ToolTip
		{
			get { return m_tooltip; }
		}

		public int Margin
		{
			get { return m_margin; }
			set { m_margin = value; }
		}

		public DocElement SelectedElement
		{
			// The most recently added selection is the selected one, at index Count - 1. An empty
			// collection passes -1 to GetByIndex.
			get {return m_selections.GetByIndex(m_selections.Count - 1);}
		}

		public DocElementCollection Selections
		{
			get {return m_selections;}
		}

		public string FileName
		{
			get {return m_fileName;}
			set
			{
				m_fileName = value;

				// Derives the document name: each of the five extensions is removed wherever it
				// occurs, then everything up to the last backslash. Example: "C:\docs\sales.iga"
				// becomes "C:\docs\sales" and then "sales". This writes m_document.Name, so a
				// Document must be set before a non-null FileName.
				if (m_fileName != null)
				{
					string temp = m_fileName;
					temp = temp.Replace(".iga", "");
					temp = temp.Replace(".igs", "");
					temp = temp.Replace(".igt", "");
					temp = temp.Replace(".igp", "");
					temp = temp.Replace(".igq", "");
					int i = temp.LastIndexOf("\\");
					// Only a backslash after the first character cuts the path. A name that begins
					// with one keeps it.
					if (i > 0)
					{
						temp = temp.Substring(i + 1);
					}
				
					m_document.Name = temp;
				}
			}
		}

		public float ScaleFactor
		{
			get {return m_scale;}
			set 
			{
				// Every zoom change clears the selection, which raises SelectedElementChanged.
				DeselectAll();
				
				m_scale = value;
				// Example: setting 0 or -0.5 leaves the scale at 1.
				if( m_scale <= 0 )
				{
					m_scale = 1;
				}

				if (m_document != null)
				{
					// The scroll area is the scaled paper plus the margin on both sides. A paper
					// width of 800 at scale 1.5 with margin 20 gives 800 * 1.5 + 40 = 1240.
					// OnPaint recomputes this size in device units on the next paint.
					int width = (int)(Document.Section.Paper.Width * m_scale + 2 * m_margin);
					int height = (int)(Document.Section.Paper.Height * m_scale + 2 * m_margin);

					AutoScrollMinSize = new Size( width, height );
				}

				// Refresh repaints at once, so the new scale and scroll size show immediately.
				this.Refresh();
			}
		}

		#endregion Public Properties

		#region Overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			try 
			{
				base.OnPaint (e);

				if (Document != null && Document.Section != null)
				{
					int margin = m_margin;
					int x = this.DisplayRectangle.X;
					int y = this.DisplayRectangle.Y;
					// The drawing origin is the margin plus the DisplayRectangle origin. That
					// origin is negative when scrolled, so element drawing moves with the scroll
					// position.
					ScaledGraphics graphics = new ScaledGraphics(e.Graphics, m_scale, margin + x, m_margin + y);

					// Layout is measured lazily, only when the section flags it, and before the
					// page size is read below.
					if (Document.Section.NeedMeasure)
					{
						Document.Measure (graphics);
					}

					// The paper size is converted from document units to device units with the
					// document's factors for this Graphics. The scroll size is then set from these
					// converted sizes.
					int width = (int)(m_document.DToGX(e.Graphics) * Document.Section.Paper.Width);
					int height = (int)(m_document.DToGY(e.Graphics) * Document.Section.Paper.Height);

					AutoScrollMinSize = new Size( (int)(width * m_scale + 2 * m_margin), (int)(height * m_scale + 2 * m_margin) );
					// When the client area is wider than the page plus margins, the page is
					// centred horizontally. Example: client width 1000 and page width 600 at scale
					// 1 give margin (1000 - 600) / 2 = 200. XOff is updated too, so elements line
					// up with the drawn sheet. The vertical margin stays m_margin.
					if (this.ClientRectangle.Width > width * m_scale + 2 * m_margin)
					{
                        graphics.XOff = margin = (int)((ClientRectangle.Width - width * m_scale) / 2);
					}

					// The sheet is filled with the Window system colour and outlined in black. Two
					// lines offset by 1 and 2 pixels along the right and bottom edges form a drop
					// shadow. The pen and brush are disposed afterwards.
					Pen pen = new Pen(Color.Black);
					Brush brush = new SolidBrush(Color.FromKnownColor(KnownColor.Window));
					e.Graphics.FillRectangle(brush, margin + x, m_margin + y, width * m_scale, height * m_scale);
					e.Graphics.DrawRectangle(pen, margin + x, m_margin + y, width * m_scale, height * m_scale);
					e.Graphics.DrawLine(pen, (width * m_scale) + margin + x+ 1f, m_margin + 1 + y, (width * m_scale) + margin + x + 1f, (height * m_scale) + m_margin + y+ 1f);
					e.Graphics.DrawLine(pen, margin + x + 1f, (height * m_scale) + m_margin + y + 1f, (width * m_scale) + margin + x + 1f, (height * m_scale) + m_margin + y + 1f);
					e.Graphics.DrawLine(pen, (width * m_scale) + margin + x + 2f, m_margin + y + 1, (width * m_scale) + margin + x + 2f, (height * m_scale) + m_margin + y + 1f);
					e.Graphics.DrawLine(pen, margin + x + 1f, (height * m_scale) + m_margin + y + 2f, (width * m_scale) + margin + x + 1f, (height * m_scale) + m_margin + y + 2f);
					pen.Dispose();
					pen = null;
					brush.Dispose();
					brush = null;

					// The rectangle passed to the document starts at the scroll offset, made
					// positive, and has the size of the clip area. It is passed by ref to Paint.
					Rectangle rectangle = new Rectangle(-this.DisplayRectangle.X, -this.DisplayRectangle.Y, e.ClipRectangle.Width, e.ClipRectangle.Height);
					m_document.Paint(graphics, ref rectangle);
				}
			}
			catch (Exception exc)
			{
				// Paint errors are logged and shown rather than thrown out of the paint message.
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		protected override void OnResize(EventArgs eventargs)
		{
			try 
			{
				base.OnResize (eventargs);
				// A full repaint is needed on resize because the centring margin in OnPaint
				// depends on the client width.
				this.Refresh();
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			try 
			{
				base.OnScroll (se);
				// An explicit repaint happens only when the scroll thumb is released. Other scroll
				// steps rely on the base panel's handling.
				if (se.Type == ScrollEventType.ThumbPosition)
				{
					this.Refresh();
				}
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			try
			{
				// Focus is taken so that the key handlers below receive the keys that follow the
				// click.
				Focus();
				if (Document.Section != null)
				{
					// The section updates m_selections from the click point in control
					// coordinates, the stored Shift state and the mouse button. The handler
					// assumes Document is set.
					Document.Section.Select(this, m_selections, new PointF(e.X, e.Y), m_shift, e.Button);

					if (SelectedElement != null)
					{
						// The mouse down is forwarded to whichever element is selected after the
						// hit test.
						SelectedElement.OnMouseDown(e);
					}
				}
				else
				{
					DeselectAll();
				}

				if (e.Button == MouseButtons.Right)
				{
					// The strip is rebuilt and assigned before the base handler runs, so the
					// control's context menu reflects the cell just clicked.
					BuildContextMenu();
				}

				base.OnMouseDown (e);
				this.Refresh();
				// The event is raised on every click, whether or not the selection changed.
				RaiseSelectedElementChanged(new EventArgs());
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			try
			{
				// Mouse up is only forwarded to the selected element; no repaint follows here.
				if (Document.Section != null && SelectedElement != null)
				{
					SelectedElement.OnMouseUp(e);
				}
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		public void DeselectAll()
		{
			try 
			{
				// Every selected element's Selected flag is cleared first, so none keeps drawing
				// as selected once the collection is emptied.
				for (int i = 0; i < m_selections.Count; i++)
				{
					DocElement element = m_selections.GetByIndex(i);
					element.Selected = false;
				}

				m_selections.Clear();
				RaiseSelectedElementChanged(new EventArgs());
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}

		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			try 
			{
				base.OnMouseMove (e);

				if (Document != null && Document.Section != null)
				{
					// Every move within a shown section is stored, forwarded to the document and
					// followed by a full repaint.
					m_mouseArgs = e;

					if (m_document != null)
					{
						m_document.OnMouseMove(this, e);
					}

					this.Refresh();
				}
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		#endregion Overrides

		#region Methods

		/// <summary>
		/// The EventHandler signature lets this and PreviousPage be wired directly to button or
		/// menu clicks. Each moves the document's page and repaints.
		/// </summary>
		public void NextPage(object sender, EventArgs e)
		{
			Document.NextPage();
			this.Refresh();
		}

		public void PreviousPage(object sender, EventArgs e)
		{
			Document.PreviousPage();
			this.Refresh();
		}

		#endregion Methods

		#region Protected Event Methods

		/// <summary>
		/// Virtual so that subclasses can change how selection changes are announced. Subscribers
		/// receive SelectedElement as the sender.
		/// </summary>
		virtual public void RaiseSelectedElementChanged(EventArgs e)
		{
			// Invokes the delegates.
			if (SelectedElementChanged != null) 
				SelectedElementChanged(SelectedElement, e);
		}

		/// <summary>
		/// Returns false if the user cancels the dialog. A failed file write is shown to the
		/// user, returns false and leaves IsModified set.
		/// </summary>
		public bool Save()
		{
			// Any selection is cleared before the document is serialized.
			this.DeselectAll();

			// The dialog is shown only when the view has no file name yet. The 1-based filter
			// index is chosen from the document type, so the dialog opens on the matching
			// extension.
			if (this.FileName == null)
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.FileName = Document.Name;
				if (Document.DocumentType == DocumentType.Query)
				{
					saveFileDialog.Filter = @"Elralia Query (*.igq)|*.igq";
					saveFileDialog.FilterIndex = 1;
				}
				else
				{
					saveFileDialog.Filter = @"Active Document (*.iga)|*.iga|Snapshot Document (*.igs)|*.igs|Template Document (*.igt)|*.igt|Parameterized Document (*.igp)|*.igp";

					switch (Document.DocumentType)
					{
						case DocumentType.Active: saveFileDialog.FilterIndex = 1; break;
						case DocumentType.Snapshot: saveFileDialog.FilterIndex = 2; break;
						case DocumentType.Template: saveFileDialog.FilterIndex = 3; break;
						case DocumentType.ParameterDriven: saveFileDialog.FilterIndex = 4; break;
					}
				}

				DialogResult dialogResult = saveFileDialog.ShowDialog();

				// A No result returns true without writing anything.
				if (dialogResult == DialogResult.No)
				{
					return true;
				}

				if (dialogResult == DialogResult.Cancel)
				{
					return false;
				}
				
				// The FileName setter also renames the document from the chosen path.
				this.FileName = saveFileDialog.FileName;
			}

			Cursor.Current = Cursors.WaitCursor;
			XmlDocument xmlDocument = new System.Xml.XmlDocument();
			// Serialization runs outside the try, so errors from Document.Save reach the caller.
			// Only the write to disk is caught here.
			Document.Save(xmlDocument);

			try
			{
				xmlDocument.Save(this.FileName);
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.LogSilent);
				MessageBox.Show(NLS.GetString(17, exc.Message), NLS.GetString(18), MessageBoxButtons.OK, MessageBoxIcon.Error);
				Cursor.Current = Cursors.Default;
				return false;
			}

			// IsModified is cleared only after the write succeeded.
			Document.IsModified = false;
			Cursor.Current = Cursors.Default;

			return true;
		}

		public bool SaveAs(string fileName)
		{
			try
			{
				this.DeselectAll();

				this.FileName = fileName;

				// The target type comes from a case-insensitive substring test on the extensions,
				// in the listed order; the first match wins. A name with none of them throws, and
				// the catch below logs it and returns false.
				DocumentType documentType = DocumentType.Active;
				if (fileName.ToLower().Contains(".iga")) { documentType = DocumentType.Active; }
				else if (fileName.ToLower().Contains(".igp")) { documentType = DocumentType.ParameterDriven; }
				else if (fileName.ToLower().Contains(".igs")) { documentType = DocumentType.Snapshot; }
				else if (fileName.ToLower().Contains(".igt")) { documentType = DocumentType.Template; }
				else if (fileName.ToLower().Contains(".igq")) { documentType = DocumentType.Template; }
				else throw new Exception("Attempt to save a document with an invalid file extension. The filename should end with (.iga|.igp|.igs|.igt)");

				// Content conversions, by current type: Active converts to a Snapshot or Template
				// target. Snapshot converts only to Template. Template and Query keep their type.
				// ParameterDriven is relabelled for an Active target and converted for Snapshot or
				// Template. Example: an Active document saved as "q1.igs" calls ConvertToSnapshot
				// and becomes a Snapshot.
				switch (this.Document.DocumentType)
				{
					case DocumentType.Active: 
					{
						if (documentType == DocumentType.Snapshot)
						{
							this.Document.ConvertToSnapshot();
							this.Document.DocumentType = DocumentType.Snapshot;
						}
						else if (documentType == DocumentType.Template)
						{
							this.Document.ConvertToTemplate();
							this.Document.DocumentType = DocumentType.Template;
						}

						break;
					}

					case DocumentType.Snapshot: 
					{
						if (documentType == DocumentType.Template)
						{
							this.Document.ConvertToTemplate();
							this.Document.DocumentType = DocumentType.Template;
						}

						break;
					}

					case DocumentType.Template: 
					{
						this.Document.DocumentType = DocumentType.Template;
						break;
					}

					case DocumentType.ParameterDriven:
					{
						if (documentType == DocumentType.Active)
						{
							this.Document.DocumentType = DocumentType.Active;
						}

						if (documentType == DocumentType.Snapshot)
						{
							this.Document.ConvertToSnapshot();
							this.Document.DocumentType = DocumentType.Snapshot;
						}
						else if (documentType == DocumentType.Template)
						{
							this.Document.ConvertToTemplate();
							this.Document.DocumentType = DocumentType.Template;
						}

						break;
					}

					case DocumentType.Query: 
					{
						this.Document.DocumentType = DocumentType.Query;
						break;
					}
				}

				// The document is written only after any conversion, and IsModified is cleared
				// after a successful write.
				Cursor.Current = Cursors.WaitCursor;
				XmlDocument xmlDocument = new System.Xml.XmlDocument();
				Document.Save(xmlDocument);
				xmlDocument.Save(this.FileName);

				Document.IsModified = false;
				Cursor.Current = Cursors.Default;

				return true;
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
				return false;
			}
		}

		public bool SaveAs()
		{
			try
			{
				this.DeselectAll();

				SaveFileDialog saveFileDialog = new SaveFileDialog();

				// Each type's filter lists only the targets its conversion below can reach. The
				// suggested name is the document name with its current extension removed.
				switch (Document.DocumentType)
				{
					case DocumentType.Active: 
					{
						saveFileDialog.FilterIndex = 1;
						saveFileDialog.Filter = @"Active Document (*.iga)|*.iga|Snapshot Document (*.igs)|*.igs|Template Document (*.igt)|*.igt";
						saveFileDialog.FileName = Document.Name.Replace(".iga", "");
						break;
					}

					case DocumentType.Snapshot: 
					{
						saveFileDialog.FilterIndex = 0;
						saveFileDialog.Filter = @"Snapshot Document (*.igs)|*.igs|Template Document (*.igt)|*.igt";
						saveFileDialog.FileName = Document.Name.Replace(".igs", "");
						break;
					}

					case DocumentType.Template: 
					{
						saveFileDialog.FilterIndex = 3;
						saveFileDialog.Filter = @"Template Document (*.igt)|*.igt";
						saveFileDialog.FileName = Document.Name.Replace(".igt", "");
						break;
					}

					case DocumentType.ParameterDriven:
					{
						saveFileDialog.FilterIndex = 0;
						saveFileDialog.Filter = @"Parameterized Document (*.igp)|*.igp|Active Document (*.iga)|*.iga|Snapshot Document (*.igs)|*.igs|Template Document (*.igt)|*.igt";
						saveFileDialog.FileName = Document.Name.Replace(".igp", "");
						break;
					}

					case DocumentType.Query: 
					{
						saveFileDialog.FilterIndex = 1;
						saveFileDialog.Filter = @"Elralia Query (*.igq)|*.igq";
						saveFileDialog.FileName = Document.Name.Replace(".igq", "");
						break;
					}
				}

				DialogResult dialogResult = saveFileDialog.ShowDialog();

				// Only Cancel aborts; any other dialog result goes on to save.
				if (dialogResult == DialogResult.Cancel)
				{
					return false;
				}
				
				this.FileName = saveFileDialog.FileName;

				// After the dialog, FilterIndex is the 1-based position of the chosen entry in
				// this type's filter string. For Active, 2 means Snapshot and 3 means Template.
				// For Snapshot, 2 means Template. For ParameterDriven, 2 relabels the document as
				// Active, 3 converts to Snapshot and 4 to Template.
				switch (this.Document.DocumentType)
				{
					case DocumentType.Active: 
					{
						if (saveFileDialog.FilterIndex == 2)
						{
							this.Document.ConvertToSnapshot();
							this.Document.DocumentType = DocumentType.Snapshot;
						}
						else if (saveFileDialog.FilterIndex == 3)
						{
							this.Document.ConvertToTemplate();
							this.Document.DocumentType = DocumentType.Template;
						}

						break;
					}

					case DocumentType.Snapshot: 
					{
						if (saveFileDialog.FilterIndex == 2)
						{
							this.Document.ConvertToTemplate();
							this.Document.DocumentType = DocumentType.Template;
						}

						break;
					}

					case DocumentType.Template: 
					{
						this.Document.DocumentType = DocumentType.Template;
						break;
					}

					case DocumentType.ParameterDriven:
					{
						if (saveFileDialog.FilterIndex == 2)
						{
							this.Document.DocumentType = DocumentType.Active;
						}

						if (saveFileDialog.FilterIndex == 3)
						{
							this.Document.ConvertToSnapshot();
							this.Document.DocumentType = DocumentType.Snapshot;
						}
						else if (saveFileDialog.FilterIndex == 4)
						{
							this.Document.ConvertToTemplate();
							this.Document.DocumentType = DocumentType.Template;
						}

						break;
					}

					case DocumentType.Query: 
					{
						this.Document.DocumentType = DocumentType.Query;
						break;
					}
				}

				Cursor.Current = Cursors.WaitCursor;
				XmlDocument xmlDocument = new System.Xml.XmlDocument();
				Document.Save(xmlDocument);
				xmlDocument.Save(this.FileName);

				Document.IsModified = false;
				Cursor.Current = Cursors.Default;

				return true;
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
				return false;
			}
		}

		public void Select(DocElement element)
		{
			try 
			{
				if (element != null)
				{
					// The element is appended under its type name, so it becomes SelectedElement.
					// Earlier selections are left in place.
					m_selections.Add(element.GetType().ToString(), element);
					element.Selected = true;
					RaiseSelectedElementChanged(new EventArgs());
				}
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		public bool DoClose()
		{
			try 
			{
				this.DeselectAll();

				// Unsaved data is offered first and separately: Yes calls SaveData and No discards
				// it, with no way to cancel here.
				if (Document.IsDataModified)
				{
					DialogResult result = MessageBox.Show("This document contains unsaved data would you like to save these changes now?", "Save Data", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (result == DialogResult.Yes)
					{
						Document.SaveData();
					}
				}

				// The return value tells the caller whether closing may go ahead. Yes gives Save's
				// result, which is false if its dialog is cancelled or the write fails. No gives
				// true and Cancel gives false.
				if (Document.IsModified)
				{
					DialogResult result = MessageBox.Show("Do you want to save the changes to " + Document.Name + "?", "Save", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

					if (result == DialogResult.Yes)
					{
						return Save();
					}

					if (result == DialogResult.No)
					{
						return true;
					}

					return false;
				}

				return true;
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
				return false;
			}
		}

		#endregion Methods

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// The modifier state is recorded before the element sees the key, so the element can
			// read Shift, Alt and Ctrl through this view.
			m_shift = e.Shift;
			m_alt = e.Alt;
			m_ctrl = e.Control;

			if (SelectedElement != null)
			{
				SelectedElement.OnKeyDown(e, this);
			}

			base.OnKeyDown (e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (SelectedElement != null)
			{
				// The selected element gets the first chance at command keys.
				bool handled = SelectedElement.ProcessCmdKey(ref msg, keyData, this);

				if (!handled)
				{
					// If the element does not take the key and the first selection is a
					// LayoutTable, the key is offered to that table too. Its result is not used.
					if (m_selections.GetByIndex(0).GetType() == typeof(DocTable.LayoutTable))
					{
						m_selections.GetByIndex(0).ProcessCmdKey(ref msg, keyData, this);
					}

					this.Invalidate();
				}
				else
				{
					// Handled navigation and Delete keys schedule a repaint, since they may have
					// moved the caret or removed content.
					switch (keyData)
					{
						case Keys.Left:
						case Keys.Right:
						case Keys.Up:
						case Keys.Down:
						case Keys.Delete:
						{
							this.Invalidate();
							break;
						}
					}
				}

				// A handled key returns the base result. An unhandled key returns false, so normal
				// key processing continues to OnKeyDown and OnKeyPress.
				if (handled) return base.ProcessCmdKey(ref msg, keyData); else return handled;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			try 
			{
				// Shift+Tab moves the selection to the selected element's Successor, or to the
				// section body when nothing is selected. Other selections are dropped. If there is
				// no successor, the selection ends up empty.
				if (m_shift && e.KeyChar == '\t' )
				{
					if (SelectedElement != null)
					{
						DocElement element = SelectedElement;
						element.Selected = false;
						m_selections.Clear();
						if (element.Successor != null)
						{
							m_selections.Add(element.Successor.GetType().ToString(), element.Successor);
						}
					}
					else
					{
						m_selections.Clear();
						m_selections.Add(Document.Section.Body.GetType().ToString(), Document.Section.Body);
					}
					
					if (SelectedElement != null)
					{
						SelectedElement.Selected = true;
					}
				}
				else if (SelectedElement != null)
				{
					// Any other character goes to the selected element, which handles typing.
					SelectedElement.OnKeyPress(e);
				}

				Invalidate();
				base.OnKeyPress(e);
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			try 
			{
				base.OnKeyUp(e);

				if (SelectedElement != null)
				{
					SelectedElement.OnKeyUp(e, this);
				}

				// Modifiers are refreshed after the element's handler, so the element still sees
				// the state from key down.
				m_shift = e.Shift;
				m_alt = e.Alt;
				m_ctrl = e.Control;
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocView));
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// m_imageList
			// 
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageList.Images.SetKeyName(0, "DrillDown");
			this.m_imageList.Images.SetKeyName(1, "DrillUp");
			this.m_imageList.Images.SetKeyName(2, "Isolate");
			// 
			// DocView
			// 
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ResumeLayout(false);

		}
		#endregion

		private void OnDocumentNeedRedraw(object sender, EventArgs e)
		{
			// Only invalidates, so several redraw requests in a row are merged into one paint.
			this.Invalidate();
		}

		#region Undo/Redo stuff

		public bool CanUndo
		{
			get
			{
				// The selected element's own undo takes precedence. Document-level undo is offered
				// only while the document or its data is modified and the manager holds a
				// snapshot.
				if (this.SelectedElement != null && SelectedElement.CanUndo)
				{
					return true;
				}
				else if (m_document == null)
				{
					return false;
				}                
				else
				{
					return (m_document.IsModified || m_document.IsDataModified) && m_undoRedoManager.CanUndo;
				}
			}
		}

		public bool CanRedo
		{
			get
			{ 
				// Redo needs no modified check: the element's redo, or any snapshot the manager
				// can redo.
				if (this.SelectedElement != null && SelectedElement.CanRedo)
				{
					return true;
				}
				else
				{
					return  m_undoRedoManager.CanRedo;
				}
			}
		}

		public void SetUndo()
		{
			if (m_document == null)
			{
				return;
			}

			// A snapshot is taken only when the document has unsaved layout or data changes. With
			// m_document null this returns without a snapshot.
			if (this.m_document.IsModified || this.m_document.IsDataModified)
			{
				XmlDocument xmlDocument = new XmlDocument();
				m_document.Save(xmlDocument, true);
				m_undoRedoManager.SetUndo(xmlDocument);
			}
		}

		/// <summary>
		/// Pushes a snapshot unconditionally, as a baseline. Unlike SetUndo it requires m_document
		/// to be set.
		/// </summary>
		public void InitUndo()
		{
			XmlDocument xmlDocument = new XmlDocument();
			m_document.Save(xmlDocument, true);
			m_undoRedoManager.SetUndo(xmlDocument);
		}

		/// <summary>
		/// Text elements, and formatted text elements while they have input focus, return their
		/// deleted selected text. Other elements are serialized under a root named by their full
		/// type name, which Paste matches, and then removed from the section.
		/// </summary>
		public object Cut()
		{
			try 
			{
				if (Selections.Count > 0)
				{
					DocElement docElement = SelectedElement;

					// The type test is exact, so subclasses of DocText go to the XML branch below.
					if (typeof(DocText) == docElement.GetType())
					{
						DocText textElement = (DocText)docElement;
						return textElement.DeleteSelectedText();
					}
					else if (typeof(DocFormattedText) == docElement.GetType() && ((DocFormattedText)docElement).InputFocus)
					{
						DocFormattedText formattedText = (DocFormattedText)docElement;
						// With no text selected, nothing is removed and null is returned.
						if (!formattedText.TextSelected()) return null;
						string text = formattedText.CopyText();
						formattedText.DeleteSelectedText();
						return text;
					}
					else
					{
						XmlDocument xmlDocument = new XmlDocument();
						// The declaration comes first, then a root named by the full type name,
						// which Paste switches on. The element is deleted only after it is
						// serialized, so the returned XML still holds it.
						XmlDeclaration xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");
						xmlDocument.InsertAfter(xmldecl, xmlDocument.LastChild);
						XmlElement xmlElement = xmlDocument.CreateElement(docElement.GetType().ToString());
						xmlDocument.InsertAfter(docElement.Save(xmlElement), xmlDocument.LastChild);
						this.Document.Section.DeleteElement(docElement);

						return xmlDocument;
					}
				}

				return null;
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
				return null;
			}
		}

		public object Copy()
		{
			try 
			{
				if (Selections.Count > 0)
				{
					DocElement docElement = SelectedElement;

					if (typeof(DocText) == SelectedElement.GetType())
					{
						DocText docText = (DocText)SelectedElement;
						// With input focus, only the text is copied as a string. Otherwise the
						// whole element is copied as XML in the same shape as Cut, but it stays in
						// the document.
						if (docText.InputFocus)
						{
							return docText.CopyText();
						}
						else
						{
							XmlDocument xmlDocument = new XmlDocument();
							XmlDeclaration xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");
							xmlDocument.InsertAfter(xmldecl, xmlDocument.LastChild);
							XmlElement xmlElement = xmlDocument.CreateElement(docElement.GetType().ToString());
							xmlDocument.InsertAfter(docElement.Save(xmlElement), xmlDocument.LastChild);
							return xmlDocument;
						}
					}
					else if (typeof(DocFormattedText) == SelectedElement.GetType())
					{
						DocFormattedText docFormattedText = (DocFormattedText)SelectedElement;
						if (docFormattedText.InputFocus)
						{
							return docFormattedText.CopyText();
						}
						else
						{
							XmlDocument xmlDocument = new XmlDocument();
							XmlDeclaration xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");
							xmlDocument.InsertAfter(xmldecl, xmlDocument.LastChild);
							XmlElement xmlElement = xmlDocument.CreateElement(docElement.GetType().ToString());
							xmlDocument.InsertAfter(docElement.Save(xmlElement), xmlDocument.LastChild);
							return xmlDocument;
						}
					}
					else
					{
						// Every other element type is copied whole as XML rooted by its full type
						// name, and stays in the document.
						XmlDocument xmlDocument = new XmlDocument();
						XmlDeclaration xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");
						xmlDocument.InsertAfter(xmldecl, xmlDocument.LastChild);
						XmlElement xmlElement = xmlDocument.CreateElement(docElement.GetType().ToString());
						xmlDocument.InsertAfter(docElement.Save(xmlElement), xmlDocument.LastChild);
						return xmlDocument;
					}
				}

				return null;
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
				return null;
			}
		}

		/// <param name="pasteItem"></param>
		public void Paste(object pasteItem)
		{
			try
			{
				DocElement docElement = null;
				
				// Accepts either a clipboard DataObject or the XmlDocument that Cut or Copy
				// returns. Anything else fails the cast, and the catch logs it.
				if (pasteItem.GetType() == typeof(DataObject))
				{
					DataObject dataObject = (DataObject)pasteItem;
					string[] formats = dataObject.GetFormats();

					// 
					// Search possible formats
					// 

					int formatIndex = -1;
					for (int i = 0; i < formats.Length; i++)
					{
						// A text format is found by the name "System.String" or "Text". Text wins
						// over XML when both are present.
						if (formats[i] == typeof(string).ToString() || formats[i] == "Text")
						{
							formatIndex = i;
							break;
						}
					}


					// 
					// Transform doc model data to doc elements
					// 

					if (formatIndex >= 0)
					{
						// Text goes into a selected text element directly. Otherwise it is wrapped
						// in a new DocText and inserted as an element. These text paths leave
						// docElement null, so the insert step below is skipped.
						if (SelectedElement != null && SelectedElement.GetType() == typeof(DocText))
						{
							DocText docText = (DocText)SelectedElement;
							docText.PasteText((string)dataObject.GetData(DataFormats.Text));
						}
						else if (SelectedElement != null && SelectedElement.GetType() == typeof(DocFormattedText))
						{
							DocFormattedText docFormattedText = (DocFormattedText)SelectedElement;
							docFormattedText.PasteText((string)dataObject.GetData(DataFormats.Text));
						}
						else
						{
							DocText docText = new DocText(this.Document.Section);
							docText.Text = (string)dataObject.GetData(DataFormats.Text);
							bool before = false;

							if (SelectedElement != null)
							{
								// When something is selected, the dialog asks whether to insert
								// before or after it. With no selection the element is added with
								// a null anchor and before false.
								InsertElementDialog insertElementDialog = new InsertElementDialog();
								insertElementDialog.ShowDialog();
								before = insertElementDialog.Before;
							}

							if (SelectedElement != null)
							{
								this.Document.InsertElement(docText, SelectedElement, before);
							}
							else
							{
								this.Document.InsertElement(docText, null, before);
							}
						}
					}
					else if (formats[0] == "System.Xml.XmlDocument")
					{
						XmlDocument xmlDocument = (XmlDocument)dataObject.GetData(formats[0]);
						if (xmlDocument.DocumentElement != null)
						{
							// Only these four root names are rebuilt. Any other root leaves
							// docElement null and inserts nothing.
							switch(xmlDocument.DocumentElement.Name)
							{
								case "CYNEZA.DocModel.DocTable.LayoutTable": 
								{
									DocTable.LayoutTable layoutTable = new DocTable.LayoutTable(this.Document.Section);
									layoutTable.Load(xmlDocument.DocumentElement, this.Document.Version, true);
									docElement = layoutTable;
									break;
								}

								case "CYNEZA.DocModel.DocTable.DocTable": 
								{
									DocTable.DocTable docTable = new DocTable.DocTable(this.Document.Section);
									docTable.Load(xmlDocument.DocumentElement, this.Document.Version, true);
									docElement = docTable;
									break;
								}

								case "CYNEZA.DocModel.DocText": 
								{
									DocText docText = new DocText(this.Document.Section);
									docText.Load(xmlDocument.DocumentElement, this.Document.Version, true);
									docElement = docText;
									break;
								}

								case "CYNEZA.DocModel.DocImage": 
								{
									DocImage docImage = new DocImage(this.Document.Section);
									docImage.Load(xmlDocument.DocumentElement, this.Document.Version, true);
									docElement = docImage;
									break;
								}
							}
						}
					}
				}
				else
				{
					XmlDocument xmlDocument = (XmlDocument)pasteItem;
					if (xmlDocument.DocumentElement != null)
					{
						switch(xmlDocument.DocumentElement.Name)
						{
							case "CYNEZA.DocModel.DocTable.LayoutTable": 
							{
								DocTable.LayoutTable layoutTable = new DocTable.LayoutTable(this.Document.Section);
								layoutTable.Load(xmlDocument.DocumentElement, this.Document.Version, true);
								docElement = layoutTable;
								break;
							}

							case "CYNEZA.DocModel.DocTable.DocTable": 
							{
								DocTable.DocTable docTable = new DocTable.DocTable(this.Document.Section);
								docTable.Load(xmlDocument.DocumentElement, this.Document.Version, true);
								docElement = docTable;
								break;
							}

							case "CYNEZA.DocModel.DocText": 
							{
								DocText docText = new DocText(this.Document.Section);
								docText.Load(xmlDocument.DocumentElement, this.Document.Version, true);
								docElement = docText;
								break;
							}

							case "CYNEZA.DocModel.DocImage": 
							{
								DocImage docImage = new DocImage(this.Document.Section);
								docImage.Load(xmlDocument.DocumentElement, this.Document.Version, true);
								docElement = docImage;
								break;
							}
						}
					}
				}

				// 
				// Insert element
				// 

				if (docElement != null)
				{
					bool before = false;
					if (SelectedElement != null)
					{
						InsertElementDialog insertElementDialog = new InsertElementDialog();
						insertElementDialog.ShowDialog();
						before = insertElementDialog.Before;
					}

					if (SelectedElement != null)
					{
						this.Document.InsertElement(docElement, SelectedElement, before);
					}
					else
					{
						this.Document.InsertElement(docElement, null, before);
					}
				}

				// The document is marked modified even when nothing was inserted.
				this.Document.IsModified = true;
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, CYNEZALogLevel.DisplayAndLog);
			}
		}

		public void ClearUndo()
		{
			m_undoRedoManager.Clear();
		}

		public void Undo()
		{
			// The selected element's own undo is used first. Otherwise the document-level snapshot
			// is used.
			if (SelectedElement != null && SelectedElement.CanUndo)
			{
				SelectedElement.Undo();
			}
			else
			{
				// The selection is emptied first, and the whole document is then reloaded from the
				// snapshot the manager returns.
				m_selections.Clear();
				XmlDocument xmlDocument = (XmlDocument)m_undoRedoManager.Undo();
				m_document.Load(xmlDocument, true, true);
				return;
			}
		}

		public void Redo()
		{
			if (SelectedElement != null && SelectedElement.CanRedo)
			{
				SelectedElement.Redo();
			}
			else
			{
				// Same order as Undo: the selection is emptied, then the document is reloaded from
				// the redo snapshot.
				m_selections.Clear();
				XmlDocument xmlDocument = (XmlDocument)m_undoRedoManager.Redo();
				m_document.Load(xmlDocument, true, true);
			}
		}

		#endregion

		public ContextMenuStrip BuildContextMenu()
		{
			// The reused items leave the previous strip first: under Mono an item still listed there paints blank in the new one.
			if (ContextMenuStrip != null) ContextMenuStrip.Items.Clear();
			ContextMenuStrip menu = new ContextMenuStrip();

			// Every selection is checked, but only a DocTable with navigation allowed and a
			// selected label or dead cell adds items.
			for (int i = 0; i < m_selections.Count; i++)
			{
				DocElement element = m_selections.GetByIndex(i);

				if (element != null && m_allowNavigation && element.GetType() == typeof(DocTable.DocTable))
				{
					DocTable.DocTable table = (DocTable.DocTable)element;
					DocTable.DocField cell = table.SelectedCell;
					if (cell != null)
					{
						if (cell.FieldType == DocTable.DocFieldType.ColumnLabel || cell.FieldType == DocTable.DocFieldType.RowLabel || cell.FieldType == DocTable.DocFieldType.CollapsedLabel || cell.FieldType == DocTable.DocFieldType.DeadCell)
						{
							// The add and remove dimension submenus appear only for label cells,
							// and only when the table supports AddDimensionRow at that cell.
							if (table.SupportsAction(DocTable.DataSetAction.AddDimensionRow, cell.ColumnOrdinal, cell.RowOrdinal))
							{
								if (cell.FieldType == DocTable.DocFieldType.ColumnLabel || cell.FieldType == DocTable.DocFieldType.RowLabel || cell.FieldType == DocTable.DocFieldType.CollapsedLabel)
								{
									object[] allDims = table.DataSet.GetInfo("AddDimension", cell.FieldType.ToString());
									
									m_addDimension.DropDownItems.Clear();
									SortedList groupCount = new SortedList();

									// Counting pass: a caption's group is its text before the
									// first '(', trimmed. Consecutive runs of the same group are
									// counted. Example: "Time (Year)", "Time (Month)", "Geo" gives
									// Time 2 and Geo 1.
									string firstOfGroup = "";
									int count = 0;
									for (int j = 0; j < allDims.Length; j++)
									{
										string group = (string)allDims[j];
										if (group.IndexOf('(') >= 0)
										{
											group = group.Substring(0, group.IndexOf('(')).Trim();
										}

										if (j == 0)
											firstOfGroup = group;

										if (firstOfGroup != group)
										{
											if (!groupCount.ContainsKey(firstOfGroup))
												groupCount.Add(firstOfGroup, count);

											firstOfGroup = group;
											count = 0;
										}

										count++;
									}

									// The last run is added only when its group is not already
									// counted, so only the first run of a repeated group is kept.
									if (allDims.Length > 0 && !groupCount.ContainsKey(firstOfGroup))
										groupCount.Add(firstOfGroup, count);

									ToolStripMenuItem parentItem = null;
									for (int j = 0; j < allDims.Length; j++)
									{
										string caption = (string)allDims[j];
										string group = (string)allDims[j];
										if (group.IndexOf('(') >= 0)
										{
											group = group.Substring(0, group.IndexOf('(')).Trim();
										}

										// Building pass: a group of one becomes a direct item, and
										// larger groups nest under a parent item titled with the
										// group name. A new parent starts whenever the group text
										// changes. The example above yields a "Time" parent with
										// two children and a top-level "Geo". The full caption is
										// later passed to the action.
										int groupSize = (int)groupCount[group];
										if (groupSize == 1)
										{
											ToolStripMenuItem menuItem = new ToolStripMenuItem(caption, null, new EventHandler(AddDimension_Click));
											m_addDimension.DropDownItems.Add(menuItem);
										}
										else 
										{
											if (parentItem == null || parentItem.Text != group)
											{
												parentItem = new ToolStripMenuItem(group);
												m_addDimension.DropDownItems.Add(parentItem);
											}

											ToolStripMenuItem menuItem = new ToolStripMenuItem(caption, null, new EventHandler(AddDimension_Click));
											parentItem.DropDownItems.Add(menuItem);
										}
									}

									menu.Items.Add(this.m_addDimension);


									// Same two passes for removable dimensions, reusing groupCount
									// after clearing it.
									allDims = table.DataSet.GetInfo("RemoveDimension", cell.FieldType.ToString());
									
									m_removeDimension.DropDownItems.Clear();
									groupCount.Clear();

									firstOfGroup = "";
									count = 0;
									for (int j = 0; j < allDims.Length; j++)
									{
										string group = (string)allDims[j];
										if (group.IndexOf('(') >= 0)
										{
											group = group.Substring(0, group.IndexOf('(')).Trim();
										}

										if (j == 0)
											firstOfGroup = group;

										if (firstOfGroup != group)
										{
											if (!groupCount.ContainsKey(firstOfGroup))
												groupCount.Add(firstOfGroup, count);

											firstOfGroup = group;
											count = 0;
										}

										count++;
									}

									if (allDims.Length > 0 && !groupCount.ContainsKey(firstOfGroup))
										groupCount.Add(firstOfGroup, count);

									parentItem = null;
									for (int j = 0; j < allDims.Length; j++)
									{
										string caption = (string)allDims[j];
										string group = (string)allDims[j];
										if (group.IndexOf('(') >= 0)
										{
											group = group.Substring(0, group.IndexOf('(')).Trim();
										}

										int groupSize = (int)groupCount[group];
										if (groupSize == 1)
										{
											ToolStripMenuItem menuItem = new ToolStripMenuItem(caption, null, new EventHandler(RemoveDimension_Click));
											m_removeDimension.DropDownItems.Add(menuItem);
										}
										else 
										{
											if (parentItem == null || parentItem.Text != group)
											{
												parentItem = new ToolStripMenuItem(group);
												m_removeDimension.DropDownItems.Add(parentItem);
											}

											ToolStripMenuItem menuItem = new ToolStripMenuItem(caption, null, new EventHandler(RemoveDimension_Click));
											parentItem.DropDownItems.Add(menuItem);
										}
									}

									menu.Items.Add(this.m_removeDimension);
									
									menu.Items.Add(new ToolStripSeparator());
								}
							}

							if (table.SupportsAction(DocTable.DataSetAction.SelectMember, cell.ColumnOrdinal, cell.RowOrdinal))
							{
								menu.Items.Add(m_select);								
							}

							if (table.SupportsAction(DocTable.DataSetAction.ToggleExpand, cell.ColumnOrdinal, cell.RowOrdinal))
							{
								// Add returns the item's index. It is used to grey the item out
								// when the data set reports the action disabled, so the item stays
								// visible.
								int count = menu.Items.Add(m_toggleExpand);
								menu.Items[count].Enabled = table.DataSet.ActionEnabled(DocTable.DataSetAction.ToggleExpand, cell.ColumnOrdinal, cell.RowOrdinal);
							}
							
							if (table.SupportsAction(DocTable.DataSetAction.Isolate, cell.ColumnOrdinal, cell.RowOrdinal))
							{
								menu.Items.Add(m_isolate);								
							}

							if (table.SupportsAction(DocTable.DataSetAction.DrillUp, cell.ColumnOrdinal, cell.RowOrdinal))
							{
								menu.Items.Add(m_drillUp);								
							}

							if (table.SupportsAction(DocTable.DataSetAction.DrillDown, cell.ColumnOrdinal, cell.RowOrdinal))
							{
								menu.Items.Add(m_drillDown);								
							}

							if (table.SupportsAction(DocTable.DataSetAction.SubstituteText, cell.ColumnOrdinal, cell.RowOrdinal))
							{
								// A separator is added only when items are already above it.
								if (menu.Items.Count > 0)
								{
									menu.Items.Add(new ToolStripSeparator());
								}
								menu.Items.Add(m_substituteText);								
							}

							// Hide, row or column properties and member properties appear for
							// every cell type except collapsed labels. Captions switch between
							// their column and row variants, and member properties are left out
							// for dead cells.
							if (cell.FieldType != DocTable.DocFieldType.CollapsedLabel)
							{
								if (menu.Items.Count > 0)
								{
									menu.Items.Add(new ToolStripSeparator());
								}
								menu.Items.Add(m_hide);
								if (cell.FieldType == DocTable.DocFieldType.ColumnLabel)
									m_hide.Text = NLS.GetString(13);
								else
									m_hide.Text = NLS.GetString(14);

								menu.Items.Add(m_rcProperties);
								if (cell.FieldType == DocTable.DocFieldType.ColumnLabel || cell.FieldType == DocTable.DocFieldType.DeadCell)
									m_rcProperties.Text = NLS.GetString(15) + "...";
								else
									m_rcProperties.Text = NLS.GetString(16) + "...";

								if (cell.FieldType != DocTable.DocFieldType.DeadCell)
									menu.Items.Add(m_memberProperties);
							}
						}
					}
				}
			}

			// The strip is assigned to the control so WinForms shows it on right click. It is also
			// returned to the caller.
			ContextMenuStrip = menu;
			return menu;
		}

		private void AddDimension_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
			// The clicked item's full caption is the parameter the data set receives.
			string param = menuItem.Text;

			if (SelectedElement != null && m_allowNavigation && SelectedElement.GetType() == typeof(DocTable.DocTable))
			{
				DocTable.DocTable docTable = (DocTable.DocTable)SelectedElement;
				DocTable.DocField docField = docTable.SelectedCell;
				if (docField != null)
				{
					// Column labels map to AddDimensionColumn and row labels to AddDimensionRow.
					// Other cell types change nothing but still refresh.
					if (docField.FieldType == DocTable.DocFieldType.ColumnLabel)
					{
						docTable.DataSet.DoAction(DocTable.DataSetAction.AddDimensionColumn, docField.ColumnOrdinal, docField.RowOrdinal, param);
					}
					else if (docField.FieldType == DocTable.DocFieldType.RowLabel)
					{
						docTable.DataSet.DoAction(DocTable.DataSetAction.AddDimensionRow, docField.ColumnOrdinal, docField.RowOrdinal, param);
					}

					docTable.RefreshData();
					this.Refresh();
				}
			}
			Cursor.Current = Cursors.Default;
		}

		private void RemoveDimension_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
			string param = menuItem.Text;

			if (SelectedElement != null && m_allowNavigation && SelectedElement.GetType() == typeof(DocTable.DocTable))
			{
				DocTable.DocTable docTable = (DocTable.DocTable)SelectedElement;
				DocTable.DocField docField = docTable.SelectedCell;
				if (docField != null)
				{
					// Same mapping for removal: column labels go to RemoveDimensionColumn and row
					// labels to RemoveDimensionRow.
					if (docField.FieldType == DocTable.DocFieldType.ColumnLabel)
					{
						docTable.DataSet.DoAction(DocTable.DataSetAction.RemoveDimensionColumn, docField.ColumnOrdinal, docField.RowOrdinal, param);
					}
					else if (docField.FieldType == DocTable.DocFieldType.RowLabel)
					{
						docTable.DataSet.DoAction(DocTable.DataSetAction.RemoveDimensionRow, docField.ColumnOrdinal, docField.RowOrdinal, param);
					}

					docTable.RefreshData();
					this.Refresh();
				}
			}
			Cursor.Current = Cursors.Default;
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// The element handles the double click, and the view repaints whatever it changed.
			if (SelectedElement != null)
			{
				SelectedElement.OnDoubleClick (this, e);
			}

			this.Refresh();

			base.OnDoubleClick (e);
			Cursor.Current = Cursors.Default;
		}

		private void SubstituteText_Click(object sender, EventArgs e)
		{
			if (SelectedElement != null && m_allowNavigation && SelectedElement.GetType() == typeof(DocTable.DocTable))
			{
				DocTable.DocTable docTable = (DocTable.DocTable)SelectedElement;
				DocTable.DocField docField = docTable.SelectedCell;
				if (docField != null)
				{
					string uniqueName = null;
					// The cell's "UniqueName" property is passed when present, otherwise null.
					if (docField.Properties.ContainsKey("UniqueName"))
					{
						uniqueName = (string)docField.Properties["UniqueName"];
					}
					docTable.DataSet.DoAction(DocTable.DataSetAction.SubstituteText, docField.ColumnOrdinal, docField.RowOrdinal, uniqueName);
					docTable.RefreshData();
					this.Refresh();
				}
			}
		}

		/// <summary>
		/// Takes an undo snapshot, then marks the column or row hidden in the stored format info,
		/// which is keyed "C" or "R" plus the ordinal.
		/// </summary>
		private void Hide_Click(object sender, EventArgs e)
		{
			if (SelectedElement.GetType() == typeof(DocTable.DocTable))
			{
				SetUndo();
				DocTable.DocTable docTable = (DocTable.DocTable)SelectedElement;
				// The cell's position in the table, as the properties dialogs and the paint loop
				// use it: a chart row or header copies come before the data rows.
				int column = 0, row = 0;
				// Scans the whole grid for the selected cell. The last match wins, and without a
				// match both indices stay 0.
				for (int i = 0; i < docTable.Cells.GetLength(0); i++)
					for (int j = 0; j < docTable.Cells.GetLength(1); j++)
						if (docTable.Cells[i, j] == docTable.SelectedCell)
						{
							column = i;
							row = j;
						}
				// Column labels hide their column; every other cell type hides its row.
				if (docTable.SelectedCell.FieldType == DocTable.DocFieldType.ColumnLabel)
				{
					// Both the live attribute and the stored format entry are set, and the entry
					// is created if missing. Example: column 3 gives key "C3".
					docTable.ColumnAttributes[column].AutoSize = DocTable.RowColumnSize.Hidden;
					
					string key = "C" + column.ToString();
					DocTable.RowColumnFormatInfo rci;

					if (docTable.RowColumnProperties.ContainsKey(key))
					{
						rci = (DocTable.RowColumnFormatInfo)docTable.RowColumnProperties.GetByIndex(docTable.RowColumnProperties.IndexOfKey(key));

					}
					else
					{
						rci = new DocTable.RowColumnFormatInfo(key);
						docTable.RowColumnProperties.Add(key, rci);
					}

					rci.AutoSize = DocTable.RowColumnSize.Hidden;
				}
				else
				{
					// The row path mirrors the column one: row 5 gives key "R5", and both the live
					// row attribute and its stored entry are set to Hidden.
					docTable.RowAttributes[row].AutoSize = DocTable.RowColumnSize.Hidden;
					
					string key = "R" + row.ToString();
					DocTable.RowColumnFormatInfo rci;

					if (docTable.RowColumnProperties.ContainsKey(key))
					{
						rci = (DocTable.RowColumnFormatInfo)docTable.RowColumnProperties.GetByIndex(docTable.RowColumnProperties.IndexOfKey(key));
					}
					else
					{
						rci = new DocTable.RowColumnFormatInfo(key);
						docTable.RowColumnProperties.Add(key, rci);
					}

					rci.AutoSize = DocTable.RowColumnSize.Hidden;
				}

				docTable.RefreshData();
				this.Refresh();
			}
		}

		private void RCProperties_Click(object sender, EventArgs e)
		{
			if (SelectedElement.GetType() == typeof(DocTable.DocTable))
			{
				// The snapshot is taken before the dialog opens, so undo returns to the state
				// before its edits. Like every SetUndo call, it only records when the document is
				// already modified.
				SetUndo();
				DocTable.DocTable docTable = (DocTable.DocTable)SelectedElement;

				// Column labels and dead cells open the column dialog; other cells open the row
				// dialog.
				if (docTable.SelectedCell.FieldType == DocTable.DocFieldType.ColumnLabel || docTable.SelectedCell.FieldType == DocTable.DocFieldType.DeadCell)
				{
					docTable.ShowColumnProperties();
					docTable.RefreshData();
				}
				else
				{
					docTable.ShowRowProperties();
					docTable.RefreshData();
				}
				this.Refresh();
			}
		}

		private void MemberProperties_Click(object sender, EventArgs e)
		{
			if (SelectedElement.GetType() == typeof(DocTable.DocTable))
			{
				// Snapshot first, then the member dialog, then a data refresh so the table shows
				// the edits.
				SetUndo();
				DocTable.DocTable docTable = (DocTable.DocTable)SelectedElement;
				docTable.ShowMemberProperties();
				docTable.RefreshData();
				this.Refresh();
			}
		}

		private void DocumentNavigate_Click(object sender, EventArgs e)
		{
			if (SelectedElement.GetType() == typeof(DocTable.DocTable))
			{
				SetUndo();
				DocTable.DocTable docTable = (DocTable.DocTable)SelectedElement;

				// The sender is compared by reference against the reused menu items to pick the
				// table action.
				if (sender.Equals(m_select))
				{
					docTable.SelectMembers();
				}
				else if (sender.Equals(this.m_toggleExpand))
				{
					docTable.ToggleExpand();
				}
				else if (sender.Equals(m_isolate))
				{
					docTable.Isolate();
				}
				else if (sender.Equals(m_drillUp))
				{
					docTable.DrillUp();
				}
				else if (sender.Equals(m_drillDown))
				{
					docTable.DrillDown();
				}
				else if (sender.Equals(m_insertCalculatedMember))
				{
					docTable.InsertComputedMember(false);
					this.DeselectAll();
				}

				this.Refresh();
			}
		}
	}
}
