/*
 * Implements a RichTextBox-based MDX editor that reparses the text on every change, recolours it
 * when the parser reports that validation is complete, highlights the innermost token at the caret
 * and shows token messages as tooltips. Keystrokes are intercepted in WndProc and OnKeyPress.
 * Plain key codes drive keyword completion, Ctrl combinations open the metadata, member and
 * parameter popups, and those popups report back through ItemSelected and PassKey events. Undo and
 * redo keep full-text snapshots with caret and scroll position, recorded in OnTextChanged unless
 * an undo, redo or format change is under way. BeginUpdate and EndUpdate nest through a counter
 * and must be paired. Most members dereference the parser, so Parser should be assigned before the
 * text is edited.
 */
namespace CYNEZA.Olap.Mdx2 
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
    using CYNEZA.Common.Utils;

	internal class CodeEditBox: RichTextBox 
	{
		/// <summary>
		/// Overload that passes a raw pointer as lParam; GetScrollPos and SetScrollPos use it to
		/// hand the address of a POINT to the rich edit control.
		/// </summary>
		[DllImport("user32", CharSet=CharSet.Auto)]
		internal static extern int SendMessage(	IntPtr hwnd,
			int wMsg,
			int wParam,
			IntPtr lParam);

		/// <summary>
		/// Window and rich edit message numbers sent through SendMessage; the EM_ values are
		/// offsets from WM_USER, which C# resolves even though it is declared further down.
		/// </summary>
		private const int WM_SETREDRAW=0x000B;
		private const int EM_SETEVENTMASK=(WM_USER + 69);
		private const int EM_SETCHARFORMAT=(WM_USER + 68);
		private const int EM_GETCHARFORMAT=(WM_USER + 58);
		private const int SCF_SELECTION	    = 1;
		private const Int32 CFM_UNDERLINETYPE = 0x00800000;
		private const int WM_USER = 0x400;
        private const int EM_GETSCROLLPOS = 0x0400 + 221;
        private const int EM_SETSCROLLPOS = 0x0400 + 222;
        private const int WM_KEYDOWN = 0x100;
        private const int VK_CONTROL = 0x11;
        private const int VK_SHIFT = 0x10;
        /// <summary>
        /// Bit tested on the value returned by GetKeyState; that method returns -128 while the key
        /// is held, which has this bit set.
        /// </summary>
        private const short KS_KEYDOWN = 0x80;
        private const int WM_CHAR = 0x102;

        /// <summary>
        /// Shows the joined token messages while the mouse moves over the text; the long
        /// AutoPopDelay set in the constructor keeps the tip up while the pointer stays put.
        /// </summary>
        private ToolTip m_tooltip = new ToolTip();

        /// <summary>
        /// Nesting depth of BeginUpdate calls; only the transition from 0 to 1 and back to 0
        /// touches the window.
        /// </summary>
        private int		m_updating;
		/// <summary>
		/// Event mask saved by the outermost BeginUpdate and restored by the matching EndUpdate.
		/// </summary>
		private int		m_oldEventMask;

		private MdxParser	m_parser;
		private MdxEditControl	m_editControl;
		private MouseEventArgs	m_mouseArgs;

        /// <summary>
        /// Snapshot of the whole text with its caret and scroll position; undo and redo swap the
        /// control to one of these as a unit.
        /// </summary>
        private class UndoRedoInfo
        {
            public readonly POINT ScrollPos;
            public readonly int CursorLocation;
            public readonly string Text;
            public UndoRedoInfo(string text, POINT scrollPos, int cursorLoc)
            {
                this.Text = text;
                this.ScrollPos = scrollPos;
                this.CursorLocation = cursorLoc;
            }
        }

        /// <summary>
        /// Undo history with the newest snapshot at index 0, capped by LimitUndo, which drops
        /// entries from the old end.
        /// </summary>
        private ArrayList       m_UndoList = new ArrayList();
        /// <summary>
        /// Snapshots that Undo has moved away from; any recorded edit in OnTextChanged clears it.
        /// </summary>
        private Stack           m_RedoStack = new Stack();
        /// <summary>
        /// State after the last recorded edit; OnTextChanged pushes it onto the undo list before
        /// replacing it, so the list always holds the text as it was before each change.
        /// </summary>
        private UndoRedoInfo    m_LastInfo = new UndoRedoInfo("", new POINT(), 0);
        private int				m_MaxUndoRedoSteps = 50;
        /// <summary>
        /// Set while Undo or Redo assigns Text, so that the OnTextChanged it triggers does not
        /// record a new step or clear the redo stack.
        /// </summary>
        private bool			m_IsUndo;
        /// <summary>
        /// Set while the underline properties send format messages, so a text-changed notification
        /// raised then is not recorded as an undo step.
        /// </summary>
        private bool			m_suppressUndo;
        /// <summary>
        /// When true the completion list holds only entries that start with the word at the caret;
        /// when false it holds every entry.
        /// </summary>
        private bool			m_FilterAutoComplete = true;
        /// <summary>
        /// Word delimiters including '.', used by keyword and metadata completion, so each dotted
        /// part counts as its own word.
        /// </summary>
        private string			m_separators;
        /// <summary>
        /// Same delimiters without '.', used by member completion so that a dotted name stays one
        /// word.
        /// </summary>
        private string			m_separators2;
        /// <summary>
        /// Keywords between '*' marks, with a leading and trailing '*'; AutoCompleteWords strips
        /// the outer marks and splits on the rest.
        /// </summary>
        private string			m_selectwords;
        private string			m_otherkeywords;
        /// <summary>
        /// Lazily built completion cache keyed by name; each value is the name prefixed with a
        /// one-digit type code.
        /// </summary>
        private SortedList<string, string>	m_autocompleteWords;

        /// <summary>
        /// Set when CompleteWord has already written a full match, so WndProc drops the next
        /// WM_CHAR instead of inserting that character again.
        /// </summary>
        private bool			m_cancelChar;
		/// <summary>
		/// While true, OnTextChanged skips parsing; set around colouring and highlighting, which
		/// only change formatting.
		/// </summary>
		private bool			m_suppressParse;
		/// <summary>
		/// Chooses what a metadata popup selection does: true opens the member selection dialog for
		/// the chosen dimension, false inserts the item's name.
		/// </summary>
		private bool			m_showMembers;
		private bool			m_singleSelectOnly;
		private bool			m_mdxMode;
		private AutoCompleteForm	m_AutoCompleteForm = new AutoCompleteForm();
		/// <summary>
		/// Key code waiting to be appended to the current word by SetBestSelectedAutoCompleteItem;
		/// a space means none is pending.
		/// </summary>
		private char			m_keyChar = ' ';
		private MetadataCompleteForm	m_metadataCompleteForm = new MetadataCompleteForm();
		private ParameterEntryWindow	m_parameterWindow = new ParameterEntryWindow();

        private Color m_highlightColor = Color.FromArgb(210, 218, 255);

		internal CodeEditBox()
		{
			// Sets up double buffering, the keyword lists and the popup event handlers; AcceptsTab
			// lets Tab be typed into the text instead of moving focus.
			if (!this.DesignMode)
			{
				SetStyle(ControlStyles.AllPaintingInWmPaint |
					ControlStyles.DoubleBuffer,
					true);
				this.m_tooltip.ShowAlways = false;
                this.m_tooltip.AutoPopDelay = 1000000;
				m_selectwords = "*as*cell calculation*columns*empty*excludeempty*from*member*non*on*on columns*on rows*rows*select*set*where*with*";
				m_otherkeywords = "*and*false*is*null*or*true*asc*desc*basc*bdesc*post*case*when*then*else*end*";
				m_separators2 = " ,\r\n(+-*/='&";
				// The two separator sets differ only in '.', so m_separators is built from
				// m_separators2 to keep them in step.
				m_separators = m_separators2 + ".";
				this.AcceptsTab=true;
				this.m_AutoCompleteForm.ItemSelected += new EventHandler(this.AutoCompleteForm_ItemSelected);
				this.m_AutoCompleteForm.PassKey += new EventHandler(this.AutoCompleteForm_PassKey);
				this.m_metadataCompleteForm.ItemSelected += new EventHandler(this.m_metadataCompleteForm_ItemSelected);
				this.m_parameterWindow.ItemSelected += new EventHandler(this.m_parameterWindow_ItemSelected);
				this.m_parameterWindow.PassKey += new EventHandler(this.m_parameterWindow_PassKey);
			}
		}

		/// <summary>
		/// Receives keys typed while the parameter window has focus and applies them to the text:
		/// backspace removes the character left of the caret, and anything but Enter, Tab or Escape
		/// is inserted at the caret. Each change goes through Text, so it reparses and records an
		/// undo step; afterwards the window is refreshed for the function at the new caret or
		/// hidden if there is none.
		/// </summary>
		void m_parameterWindow_PassKey(object sender, EventArgs ea)
		{
			int ss = this.SelectionStart;
			KeyPressEventArgs e = (KeyPressEventArgs)ea;

			if (e.KeyChar == '\b' && this.Text.Length > 0)
			{
				// At the start of the text backspace has nothing to remove, so the text stays as
				// it is.
				if (this.SelectionStart > 0)
				{
					this.Text = this.Text.Remove(this.SelectionStart - 1, 1);
					this.SelectionStart = ss - 1;
				}
			}
			else if (e.KeyChar != '\r' && e.KeyChar != '\t' && e.KeyChar != '\x1b')
			{
				this.Text = this.Text.Insert(this.SelectionStart, e.KeyChar.ToString());
				this.SelectionStart = ss + 1;
			}

			if (!this.ParameterWindowSetParameter())
				this.m_parameterWindow.Hide();
		}

		/// <summary>
		/// Turns the action chosen in the parameter window into a popup: both member actions open
		/// the metadata list in member mode, METADATA opens it for names, and a null or other
		/// action does nothing.
		/// </summary>
		void m_parameterWindow_ItemSelected(object sender, EventArgs e)
		{
			if (m_parameterWindow.Action != null)
			{
				switch (m_parameterWindow.Action)
				{
					case "SINGLEMEMBER":
						this.m_showMembers = true;
						this.CompleteMeta();
						break;
					case "MULTIPLEMEMBERS":
						this.m_showMembers = true;
						this.CompleteMeta();
						break;
					case "METADATA":
						this.m_showMembers = false;
						this.CompleteMeta();
						break;
				}
			}
		}

		/// <summary>
		/// Comes straight from the parser, so Parser must already be set.
		/// </summary>
		public ArrayList Parameters
		{
			get
			{
				return this.m_parser.Parameters;
			}
		}

		internal bool SingleSelectOnly
		{
			get
			{
				return this.m_singleSelectOnly;
			}
			set
			{
				this.m_singleSelectOnly = value;
			}
		}

		internal bool MdxMode
		{
			get
			{
				return this.m_mdxMode;
			}
			set
			{
				this.m_mdxMode = value;
			}
		}

		internal MdxEditControl MdxEditControl
		{
			set
			{
				this.m_editControl = value;
			}
			get
			{
				return this.m_editControl;
			}
		}

		internal bool SuppressParse
		{
			get
			{
				return this.m_suppressParse;
			}
			set
			{
				this.m_suppressParse = value;
			}
		}

		internal MdxParser Parser
		{
			get
			{
				return this.m_parser;
			}
			// Moves the ValidateComplete subscription from the old parser to the new one, so a
			// swapped-out parser can no longer recolour this box, and shares the same parser with
			// the metadata popup.
			set
			{
                if (m_parser != null)
                {
                    this.m_parser.ValidateComplete -= m_parser_ValidateComplete;
                }
				this.m_metadataCompleteForm.Parser = m_parser = value;
				if( m_parser != null )
				{
					this.m_parser.ValidateComplete += m_parser_ValidateComplete;
				}
			}
		}

		void m_parser_ValidateComplete(object sender, EventArgs e)
		{
			this.m_parser_ValidateComplete();
		}
		// textBox's Thread may differ from MdxParser's Thread.
		private void m_parser_ValidateComplete()
		{
            if (this.InvokeRequired)
            {
                DoValidateCompleteCallback c = new DoValidateCompleteCallback(this.m_parser_ValidateComplete);
                this.Invoke(c);

            }
            else
            {
                m_suppressParse = true;
                BeginUpdate();
                m_parser.Colorize(this);
                EndUpdate();
                Refresh();
                m_suppressParse = false;
            }
        }

        private delegate void DoValidateCompleteCallback();

        /// <summary>
        /// Changing the flag drops the completion cache, because whether the SELECT keywords are
        /// included depends on it; assigning the current value keeps the cache.
        /// </summary>
        internal bool ParseSelect
		{
			get
			{
				return this.m_parser.ParseSelect;
			}
			set
			{
				if (m_parser.ParseSelect != value)
				{
					this.m_autocompleteWords = null;
					this.m_parser.ParseSelect = value;
				}
			}
		}

        internal Color HighlightColor
        {
            get
            {
                return m_highlightColor;
            }
            set
            {
                m_highlightColor = value;
            }
        }

		[DllImport("user32", CharSet=CharSet.Auto)]
		private static extern int SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

		[DllImport("user32", CharSet=CharSet.Auto)]
		private static extern int SendMessage(HandleRef hWnd, int msg, int wParam, ref CHARFORMAT2 lParam);

		/// <summary>
		/// The key state as user32's GetKeyState gives it (high-order bits set while the key is
		/// down), answered from Control.ModifierKeys, which Windows Forms keeps on every platform.
		/// </summary>
		internal static short GetKeyState(int nVirtKey)
		{
			// Only the Control and Shift codes are recognised; any other code maps to Keys.None
			// and reports 0, as if the key were up.
			Keys key = nVirtKey == VK_CONTROL ? Keys.Control : nVirtKey == VK_SHIFT ? Keys.Shift : Keys.None;
			return (short)(key != Keys.None && (Control.ModifierKeys & key) == key ? -128 : 0);
		}

        /// <summary>
        /// EM_GETSCROLLPOS fills the POINT through the pointer taken to the local variable, giving
        /// the scroll offset in pixels.
        /// </summary>
        private unsafe POINT GetScrollPos()
        {
            POINT p = new POINT();
            IntPtr ptr = new IntPtr(&p);
            SendMessage(this.Handle, EM_GETSCROLLPOS, 0, ptr);
            return p;
        }

        /// <summary>
        /// The pointer refers to the parameter's own copy, which stays valid for the whole
        /// synchronous SendMessage call.
        /// </summary>
        private unsafe void SetScrollPos(POINT point)
        {
            IntPtr ptr = new IntPtr(&point);
            SendMessage(this.Handle, EM_SETSCROLLPOS, 0, ptr);
        }

        /// <summary>
        /// The outermost call clears the rich edit event mask, keeping the value returned by
        /// EM_SETEVENTMASK, and stops redrawing; inner calls only bump the counter. Without a
        /// matching EndUpdate, redraw stays off.
        /// </summary>
        private void BeginUpdate()
		{
			this.m_updating++;
			if (this.m_updating > 1) 
			{
				return;
			}
			this.m_oldEventMask = SendMessage(new HandleRef(this, this.Handle), EM_SETEVENTMASK, 0, 0);
			SendMessage(new HandleRef(this, this.Handle), WM_SETREDRAW, 0, 0);
		}
		
		/// <summary>
		/// Only when the counter returns to zero are redraw and the saved event mask restored;
		/// callers that do not pair the calls leave the counter out of step.
		/// </summary>
		private void EndUpdate()
		{
			this.m_updating--;
			if (this.m_updating > 0) 
			{
				return;
			}
			SendMessage(new HandleRef(this, this.Handle), WM_SETREDRAW, 1, 0);
			SendMessage(new HandleRef(this, this.Handle), EM_SETEVENTMASK, 0, this.m_oldEventMask);
		}

		/// <summary>
		/// Reparses the new text with redraw held off, repaints, raises TextChanged, then records
		/// the undo step and, in MDX mode, passes the text to the investigator. Any exception from
		/// these steps is logged and swallowed, so a failure never reaches the caller that set
		/// Text.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
            try
            {
                BeginUpdate();
                try
                {
                    if (this.m_parser != null && !this.m_suppressParse)
                    {
                        m_parser.Parse(this.Text);
                    }
                }
                finally
                {
                    EndUpdate();
                }
                Refresh();
                base.OnTextChanged(e);
                // Recording pushes the previous snapshot, not the current one. Typing "a" then
                // "ab" from empty leaves the undo list as "a", "" with "ab" as the last state; one
                // Undo then brings back "a".
                if (!this.m_IsUndo && !this.m_suppressUndo)
                {
                    this.m_RedoStack.Clear();
                    this.m_UndoList.Insert(0, this.m_LastInfo);
                    LimitUndo();
                    this.m_LastInfo = new UndoRedoInfo(this.Text, GetScrollPos(), this.SelectionStart);
                }
                if (this.m_mdxMode)
                {
                    m_parser.Investigator.OverrideMdx = this.Text;
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(new Exception("CodeEditBox::OnTextChanged - " + ex.ToString()), CYNEZALogLevel.Error);
            }
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
		}
        /// <summary>
        /// Highlight moves the selection across the whole text, which can scroll the view, so the
        /// scroll position is saved first and put back before redraw resumes.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            POINT point = this.GetScrollPos();
            this.BeginUpdate();
            this.Highlight();
            this.SetScrollPos(point);
            this.EndUpdate();
            this.Refresh();
            base.OnMouseUp(e);
        }
		/// <summary>
		/// F12 opens a modal window listing the parser's token string.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.KeyCode == Keys.F12)
			{
				TokenWindow t = new TokenWindow();
				t.Tokens = this.m_parser.TokenString;
				t.ShowDialog();
			}
		}

		/// <summary>
		/// Read-only boxes skip all completion. '&amp;' is marked handled so it is not typed here;
		/// CompleteMember inserts it itself unless a member dialog replaces the reference.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (this.ReadOnly)
				return;
			
			base.OnKeyPress(e);

			if (e.KeyChar == '&')
			{
				e.Handled = true;
				this.CompleteMember(true, "&");
			}
			else if (e.KeyChar == '[')
			{
				// Typing '[' right after "]." or "].&" starts member selection on the reference
				// before it. For "[Time]." with the caret at 7, the two characters from 5 are "]."
				// and the member path runs; otherwise the '[' is typed and the metadata list
				// opens.
				if (this.SelectionStart > 3)
				{
					if (this.Text.Substring(this.SelectionStart - 2, 2) == "].")
					{
						e.Handled = true;
						this.CompleteMember(true, "[");
						return;
					}
					else if (this.Text.Substring(this.SelectionStart - 3, 3) == "].&")
					{
						e.Handled = true;
						this.CompleteMember(true, "[");
						return;
					}
				}
				this.CompleteMeta();
			}
			else if (e.KeyChar == '(')
			{
				if (!this.m_parameterWindow.Visible)
					this.m_parameterWindow.Visible = true;

				if (this.ParameterWindowSetParameter())
				{
					Point p = this.GetPositionFromCharIndex(this.SelectionStart);
					p.Y = p.Y + 16;
					this.m_parameterWindow.Owner = this.FindForm();
					this.m_parameterWindow.BringToFront();
					this.m_parameterWindow.Location = this.PointToScreen(p);
				}
				else
					this.m_parameterWindow.Hide();
			}
		}

		/// <summary>
		/// Shift or Control released alone does nothing, so modifiers do not trigger highlighting.
		/// For other keys, the innermost token is rehighlighted with the scroll position kept, then
		/// focus returns to the box.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (this.ReadOnly)
				return;

			if (e.KeyValue != VK_SHIFT && e.KeyValue != VK_CONTROL)
			{
                POINT point = this.GetScrollPos();
				BeginUpdate();
				base.OnKeyUp (e);
                Highlight();
				this.SetScrollPos(point);
				this.EndUpdate();
				this.Refresh();
				this.Focus();
			}
		}

		/// <summary>
		/// Joins the non-empty messages of every token at the character under the pointer, one per
		/// line, into the tooltip. The tip is only reset when its text changes, so moving within
		/// one token does not make it flicker; with no messages it is removed. Index 0 is skipped.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			this.m_mouseArgs = e;
			base.OnMouseMove (e);

			int i = this.GetCharIndexFromPosition(new Point(this.m_mouseArgs.X, this.m_mouseArgs.Y));
			if (i > 0)
			{
					string ts = "";
				
				List<MdxToken> tokens = this.m_parser.TokensAtPosition(i);
				for (int ii=0; ii<tokens.Count; ii++)
				{
					if (tokens[ii].Message != null && tokens[ii].Message.Length > 0)
					{
						if (ts.Length > 0)
							ts += "\n";

						ts += tokens[ii].Message;
					}
				}

				if (ts != "" && this.m_tooltip.GetToolTip(this) != ts)
				{
					this.m_tooltip.SetToolTip(this, ts);
                    m_tooltip.Show(ts, this);
				}
				else if (ts == "")
				{
					this.m_tooltip.RemoveAll();
					this.m_tooltip.Hide(this);
				}
			}
		}

		/// <summary>
		/// Clears the background and font of the whole text, then paints the last token returned
		/// for the caret position with the highlight colour, and restores the selection. The token
		/// is only painted when more than one token covers the position. Parsing is suppressed
		/// because only formatting changes.
		/// </summary>
		private void Highlight()
		{
			this.m_suppressParse = true;

			int pos = this.SelectionStart;
			int len = this.SelectionLength;
			this.SelectionStart = 0;
			this.SelectionLength = this.Text.Length;
			this.SelectionBackColor = SystemColors.Window;
			this.SelectionFont = this.Font;

			List<MdxToken> tokens = this.m_parser.TokensAtPosition(pos);
			if( tokens != null && tokens.Count > 1 )
			{
					MdxToken token = tokens[tokens.Count-1];
				this.SelectionStart = token.TokenStart;
				this.SelectionLength = token.TokenLength;
				this.SelectionBackColor = this.m_highlightColor;
			}

			this.SelectionStart = pos;
			this.SelectionLength = len;

			this.m_suppressParse = false;
		}


		private bool InComment
		{
			get
			{
				for (int ii=this.SelectionStart-1; ii >= 0; ii--)
				{
                        char ch = this.Text[ii];
					if (ch == '"')
					{
						bool b = true;
						while (ii > 0)
						{
							ii--;
							if (this.Text[ii] == '"')
								b = !b;
						}
						return b;
					}
					else if (ii < this.SelectionStart - 2)
					{
                            char ch2 = this.Text[ii + 1];
						if (ch == '/' && ch2 == '*')
							return true;
					}
				}
				return false;
			}
		}


		/// <summary>
		/// Reads the selection's character format; when the mask lacks the underline type, for
		/// example across mixed formatting, it reports None. The colour is kept in the high four
		/// bits of bUnderlineType and the style in the low four.
		/// </summary>
		public UnderlineColor SelectionUnderlineColor
		{
			get 
			{
					CHARFORMAT2 cfmt = new CHARFORMAT2();
				cfmt.cbSize = Marshal.SizeOf(cfmt);

				SendMessage(new HandleRef(this, this.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cfmt);
				if ((cfmt.dwMask & CFM_UNDERLINETYPE) == 0) 
				{
					return UnderlineColor.None;
				}
				byte ulType = (byte)(cfmt.bUnderlineType & 0xF0);
				return (UnderlineColor)ulType;
			}
			set 
			{
				this.m_suppressUndo = true;
				if (value == UnderlineColor.None)
				{
					this.SelectionUnderlineStyle = UnderlineStyle.None;
				}
				else
				{
					// When the selection has no underline style, the requested colour is replaced
					// by Black, so the byte written combines None with Black and no underline
					// appears.
					UnderlineStyle style = this.SelectionUnderlineStyle;
					if (style == UnderlineStyle.None)
					{
						value = UnderlineColor.Black;
					}

					CHARFORMAT2 cfmt = new CHARFORMAT2();
					cfmt.cbSize = Marshal.SizeOf(cfmt);
					cfmt.dwMask = CFM_UNDERLINETYPE;
					cfmt.bUnderlineType = (byte)((byte)style | (byte)value);
					SendMessage(new HandleRef(this, this.Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cfmt);
				}
				this.m_suppressUndo = false;
			}
		}

		internal UnderlineStyle SelectionUnderlineStyle
		{
			get 
			{
					CHARFORMAT2 cfmt = new CHARFORMAT2();
				cfmt.cbSize = Marshal.SizeOf(cfmt);

				SendMessage(new HandleRef(this, this.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cfmt);

				if ((cfmt.dwMask & CFM_UNDERLINETYPE) == 0) 
				{
					return UnderlineStyle.None;
				}
				byte ulType = (byte)(cfmt.bUnderlineType & 0x0F);
				return (UnderlineStyle)ulType;
			}
			// Combines the new style with the selection's current colour in one byte; clearing the
			// style also resets the colour to Black.
			set 
			{
				this.m_suppressUndo = true;

				UnderlineColor color = this.SelectionUnderlineColor;
				if (value == UnderlineStyle.None)
				{
					color = UnderlineColor.Black;
				}

					CHARFORMAT2 cfmt = new CHARFORMAT2();
				cfmt.cbSize = Marshal.SizeOf(cfmt);
				cfmt.dwMask = CFM_UNDERLINETYPE;
				cfmt.bUnderlineType = (byte)((byte)value | (byte)color);
				SendMessage(new HandleRef(this, this.Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cfmt);

				this.m_suppressUndo = false;
			}
		}

		public bool CanUndo
		{
			get
			{
				return (this.m_UndoList.Count > 0);
			}
		}


		public bool CanRedo
		{
			get
			{
				return (this.m_RedoStack.Count > 0);
			}
		}



		/// <summary>
		/// Trims from the far end, the oldest entries, until at most m_MaxUndoRedoSteps remain;
		/// with the default of 50, a 51st entry is removed.
		/// </summary>
		private void LimitUndo()
		{
			while (this.m_UndoList.Count > this.m_MaxUndoRedoSteps)
			{
				this.m_UndoList.RemoveAt(this.m_MaxUndoRedoSteps);
			}
		}



		/// <summary>
		/// Saves the present state on the redo stack, then restores the newest undo snapshot's
		/// text, caret and scroll position. The Text assignment still reparses, but m_IsUndo stops
		/// it from being recorded; the restored snapshot becomes the last state for the next edit.
		/// </summary>
		public void Undo()
		{
			if (!this.CanUndo)
			{
				return;
			}

			m_IsUndo = true;

			this.m_RedoStack.Push(new UndoRedoInfo(this.Text, this.GetScrollPos(), this.SelectionStart));
            UndoRedoInfo info = (UndoRedoInfo)this.m_UndoList[0];
			this.m_UndoList.RemoveAt(0);

			this.Text = info.Text;
			this.SelectionStart = info.CursorLocation;
			this.SetScrollPos(info.ScrollPos);
			this.m_LastInfo = info;

			m_IsUndo = false;
		}

 
		/// <summary>
		/// The mirror of Undo: the present state goes to the front of the undo list, trimmed to the
		/// cap, and the top redo snapshot is restored.
		/// </summary>
		public void Redo()
		{
			if (!this.CanRedo)
			{
				return;
			}

			m_IsUndo = true;

			this.m_UndoList.Insert(0, new UndoRedoInfo(this.Text, this.GetScrollPos(), this.SelectionStart));
			this.LimitUndo();
            UndoRedoInfo info = (UndoRedoInfo)this.m_RedoStack.Pop();

			this.Text = info.Text;
			this.SelectionStart = info.CursorLocation;
			this.SetScrollPos(info.ScrollPos);
			this.m_LastInfo = info;

			m_IsUndo = false;
		}


		/// <summary>
		/// Replaces the word at the caret with the chosen entry, then, when the event arguments are
		/// exactly ItemSelectedArgs, inserts the key that closed the list after it. If that key is
		/// '(', the parameter window opens for the function just completed.
		/// </summary>
		private void AutoCompleteForm_ItemSelected(object sender, EventArgs e)
		{
			AcceptAutoCompleteItem();

			if (e.GetType() == typeof(ItemSelectedArgs))
			{
				int ss = this.SelectionStart;
				this.Text = this.Text.Substring(0, ss) + ((ItemSelectedArgs)e).Key + this.Text.Substring(ss);
				this.SelectionStart = ss + 1;

				if (((ItemSelectedArgs)e).Key == '(')
				{
					if (!this.m_parameterWindow.Visible)
						this.m_parameterWindow.Visible = true;

					if (this.ParameterWindowSetParameter())
					{
						Point p = this.GetPositionFromCharIndex(this.SelectionStart);
						p.Y = p.Y + 16;
						this.m_parameterWindow.Owner = this.FindForm();
						this.m_parameterWindow.BringToFront();
						this.m_parameterWindow.Location = this.PointToScreen(p);
					}
					else
						this.m_parameterWindow.Hide();
				}
			}
		}

		/// <summary>
		/// In member mode, a chosen dimension opens its selection dialog, and the dialog's MDX,
		/// after formatting, replaces the selection. The dialog is single-select when
		/// SingleSelectOnly is set or the caret is at or after the first "WHERE" anywhere in the
		/// text, ignoring case; otherwise it is multi-select with distinct and hierarchize.
		/// Otherwise, and also when member mode finds no dimension, the item's name replaces the
		/// current word and any closing key is inserted after it.
		/// </summary>
		private void m_metadataCompleteForm_ItemSelected(object sender, EventArgs e)
		{
			if (this.m_showMembers)
			{
				Investigator inv = this.m_parser.Investigator;
				SelectionTree tree = inv.GetDimension(this.m_metadataCompleteForm.SelectedItem);
				if( tree != null )
				{
                    string t = this.Text.ToUpper();
					int i = t.IndexOf("WHERE");

                    bool singleSelect = this.m_singleSelectOnly;
                    if ((!singleSelect) && (i >= 0 && this.SelectionStart >= i))
                    {
                        // filtering, so we want single select.
                        singleSelect = true;
                    }
                    if (singleSelect)
                    {
                        tree.SingleSelect = true;
                        tree.Distinct = false;
                        tree.Hierarchize = false;
                    }
                    else
                    {
                        tree.SingleSelect = false;
                        tree.Distinct = true;
                        tree.Hierarchize = true;
                    }

					tree.ClearSelections();
					if (tree.ShowSelectionDialog(false) != DialogResult.Cancel)
					{
						string s = this.FormatExpression(tree.GetSelectionMDX(false, false, false));

						if (s != null && s.Length > 0)
							this.SelectedText = s;

						this.SelectionStart = this.SelectionStart + this.SelectionLength;
						this.SelectionLength = 0;
					}

					this.Focus();
					this.m_showMembers = false;
					return;
				}
			}

			this.AcceptMetadataCompleteItem();

			if (e.GetType() == typeof(ItemSelectedArgs))
			{
                int ss = this.SelectionStart;
				this.SelectionLength = 0;
				this.SelectedText = ((ItemSelectedArgs)e).Key.ToString();
				this.SelectionStart = this.SelectionStart + this.SelectionLength;
				this.SelectionLength = 0;
			}

			if (this.m_showMembers)
			{
				this.Focus();
				this.m_showMembers = false;
			}
		}

		private void AutoCompleteForm_PassKey(object sender, EventArgs ea)
		{
			int ss = this.SelectionStart;
			KeyPressEventArgs e = (KeyPressEventArgs)ea;

			if (e.KeyChar == '\b' && this.Text.Length > 0)
			{
				if (this.SelectionStart > 0)
				{
					this.Text = this.Text.Remove(this.SelectionStart - 1, 1);
					this.SelectionStart = ss - 1;
				}
			}
			else
			{
				this.Text = this.Text.Insert(this.SelectionStart, e.KeyChar.ToString());
				this.SelectionStart = ss + 1;
			}

			this.SetBestSelectedAutoCompleteItem();
		}

		/// <summary>
		/// Takes the word around the caret, bounded by m_separators, and compares its upper-case
		/// form with every completion entry without its type digit. Exactly one entry starting with
		/// the word replaces it and sets m_cancelChar; no match or several matches open the list
		/// instead. Inside a string or comment nothing happens. An empty word matches every entry,
		/// so the list opens.
		/// </summary>
		private void CompleteWord()
		{
			int wordStart = 0;

			if (this.SelectionStart > 0)
			{
				wordStart = this.Text.LastIndexOfAny(this.m_separators.ToCharArray(), System.Math.Min(this.SelectionStart - 1, this.Text.Length - 1)) + 1;
			}

			int wordEnd = this.Text.IndexOfAny(this.m_separators.ToCharArray(), this.SelectionStart);
			if (wordEnd == -1)
			{
				wordEnd = this.Text.Length;
			}
			string cs = this.Text.Substring(wordStart, System.Math.Max(wordEnd - wordStart, 0)).ToUpper();

			string match = null;

			SortedList<string, string> names = this.AutoCompleteWords;
			for (int ii=0; ii<names.Count; ii++)
			{
				string name = names.Values[ii];
					string s = name.Substring(1);

				if (s.ToUpper().StartsWith(cs))
				{
					if (match == null)
					{
						match = s;
					}
					else
					{
						match = null;
						break;
					}
				}
			}

			if (!this.InComment)
			{
				if (match == null)
				{
					this.ShowAutoComplete();
				}
				else
				{
					// Only a longer entry is written, so a word that is already complete stays as
					// it is. For "SEL", if SELECT were the only entry beginning with SEL, the
					// three letters become SELECT and the caret moves after it.
					if (cs != match.ToUpper() && match.Length > cs.Length)
					{
						this.m_cancelChar = true;
						this.SelectionStart = wordStart;
						this.SelectionLength = wordEnd - wordStart;
						this.SelectedText = match;
						this.SelectionStart = this.SelectionStart + this.SelectionLength;
						this.SelectionLength = 0;
					}
				}
			}
		}

		internal void CompleteMeta()
		{
			if (this.m_parser != null)
				this.ShowMetadataComplete();
		}

		internal void SelectMembers()
		{
			this.m_showMembers = true;
			this.CompleteMeta();
		}

		/// <summary>
		/// Offers the member dialog for the dimension or hierarchy token two characters left of the
		/// caret. When the caret is below 2, or the token is another kind, keyData is just typed. A
		/// known dimension has its selection flags saved, changed for the dialog and restored
		/// afterwards. An unknown name types keyData and opens the metadata list.
		/// </summary>
		internal void CompleteMember(bool singleSelect, string keyData)
		{
			if (this.SelectionStart < 2)
			{
				this.SelectedText = keyData;
				this.SelectionStart = this.SelectionStart + this.SelectionLength;
				this.SelectionLength = 0;
				return;
			}

			int wordStart = this.Text.LastIndexOfAny(this.m_separators2.ToCharArray(), System.Math.Min(this.SelectionStart - 1, this.Text.Length - 1)) + 1;

			int wordEnd = this.Text.IndexOfAny(this.m_separators2.ToCharArray(), this.SelectionStart);
			if (wordEnd == -1)
			{
				wordEnd = this.Text.Length;
			}
			string cs = this.Text.Substring(wordStart, System.Math.Max(wordEnd - wordStart, 0)).ToUpper();

			List<MdxToken> tokens = this.m_parser.TokensAtPosition(this.SelectionStart - 2);

			if (tokens[tokens.Count-1].ReturnType == ReturnType.Hierarchy || tokens[tokens.Count-1].ReturnType == ReturnType.Dimension)
			{
				Investigator inv = this.m_parser.Investigator;
				string temp = this.Text;

                string dimName = MdxToken.TokenValue(tokens[tokens.Count - 1], ref temp);

                SelectionTree tree = inv.GetDimension(dimName);
				if( tree != null )
				{
					bool oldDistinct = tree.Distinct;
					bool oldSingle = tree.SingleSelect;
					bool oldHier = tree.Hierarchize;

					tree.ClearSelections();
					tree.SingleSelect = singleSelect;

                    if (m_singleSelectOnly || singleSelect)
                    {
                        tree.SingleSelect = true;
                        tree.Distinct = false;
                        tree.Hierarchize = false;
                    }
                    else
                    {
                        tree.Distinct = true;
                        tree.Hierarchize = true;
                    }

					if (tree.ShowSelectionDialog(false) != DialogResult.Cancel)
					{
						// The replaced span is the token plus one more character, the dot after
						// it. For "[Time]." with the token at 0 and length 6, all seven characters
						// give way to the selection MDX.
						this.SelectionStart = tokens[tokens.Count-1].TokenStart;
						this.SelectionLength = tokens[tokens.Count-1].TokenLength + 1;
						this.SelectedText = tree.GetSelectionMDX(false, false, false);
						this.SelectionStart = this.SelectionStart + this.SelectionLength;
						this.SelectionLength = 0;
					}

					tree.Distinct = oldDistinct;
					tree.SingleSelect = oldSingle;
					tree.Hierarchize = oldHier;

					this.Focus();
				}
				else
				{
					this.SelectedText = keyData;
					this.SelectionStart = this.SelectionStart + this.SelectionLength;
					this.SelectionLength = 0;
					this.CompleteMeta();
				}
			}
			else
			{
				this.SelectedText = keyData;
				this.SelectionStart = this.SelectionStart + this.SelectionLength;
				this.SelectionLength = 0;
			}
		}

		/// <summary>
		/// Nothing opens when the parser has no investigator, since metadata comes from it.
		/// </summary>
		private void ShowMetadataComplete()
		{
			if (this.m_parser.Investigator != null)
			{
				this.SetMetadataCompleteLocation(true);
				this.SetMetadataCompleteLocation(true);
                m_metadataCompleteForm.Visible = true;
			}
		}


        /// <summary>
        /// Places the popup 15 pixels left of the caret and twice the font size plus 2 below it,
        /// with a fixed width of 252. It is moved right to the screen's left edge, moved left to
        /// fit the right edge, and above the caret if it would pass the bottom. For a caret at
        /// screen (100,200) with font size 10 the corner is (85,222). A false argument keeps the
        /// form's present X.
        /// </summary>
        private void SetMetadataCompleteLocation(bool moveHorizontly)
        {
            Point p = this.GetPositionFromCharIndex(this.SelectionStart);
            Screen s = Screen.FromPoint(p);
            Point midPoint = new Point(this.PointToScreen(p).X - 15, (int)(this.PointToScreen(p).Y + (this.Font.Size * 2) + 2));
            Rectangle r = new Rectangle(midPoint, this.m_metadataCompleteForm.Size);
            r.Width = 252;

            if (r.Left < s.Bounds.Left)
                r.X = s.Bounds.Left;
            if (r.Right > s.Bounds.Right)
                r.X = r.X - (r.Right - s.Bounds.Right);
            if (r.Bottom > s.Bounds.Bottom)
                r.Y = this.PointToScreen(p).Y - 2 - r.Height;
            if (!moveHorizontly)
                r.X = this.m_metadataCompleteForm.Left;

            this.m_metadataCompleteForm.Bounds = r;

        }
		/// <summary>
		/// Fills the list for the current word and shows it only when at least one entry matches,
		/// after sizing, placing and preselecting the best item.
		/// </summary>
		private void ShowAutoComplete()
		{
			this.SetAutoCompleteItems();
			if (this.m_AutoCompleteForm.Count > 0)
			{
				this.SetAutoCompleteSize();
				this.SetAutoCompleteLocation(true);
				this.SetBestSelectedAutoCompleteItem();
				this.m_AutoCompleteForm.Visible = true;
			}
		}

		/// <summary>
		/// Replaces the word at the caret, bounded by m_separators, with the selected name and puts
		/// the caret after it. For "SEL" with the caret at 3 and SELECT chosen, the span 0 to 3 is
		/// replaced. No selection hides the popup and returns false; any exception also returns
		/// false.
		/// </summary>
		private bool AcceptMetadataCompleteItem()
		{
			try
			{
				if (this.m_metadataCompleteForm.SelectedItem == null)
				{
					this.m_metadataCompleteForm.Visible = false;
					return false;
				}

				int wordStart = this.Text.LastIndexOfAny(this.m_separators.ToCharArray(), System.Math.Min(this.SelectionStart - 1, this.Text.Length - 1)) + 1;

				int wordEnd = this.Text.IndexOfAny(this.m_separators.ToCharArray(), this.SelectionStart);
				if (wordEnd == -1)
				{
					wordEnd = this.Text.Length;
				}
				this.SelectionStart = System.Math.Max(wordStart, 0);
				this.SelectionLength = System.Math.Max(0, wordEnd - wordStart);
				this.SelectedText = this.m_metadataCompleteForm.SelectedItem;
				this.SelectionStart = this.SelectionStart + this.SelectionLength;
				this.SelectionLength = 0;
				this.m_metadataCompleteForm.Visible = false;
				return true;
			}
			catch
			{
				return false;
			}
		}


		/// <summary>
		/// Works like AcceptMetadataCompleteItem, using the keyword list's selection instead.
		/// </summary>
		private bool AcceptAutoCompleteItem()
		{
			try
			{
				if (this.m_AutoCompleteForm.SelectedItem == null)
				{
					this.m_AutoCompleteForm.Visible = false;
					return false;
				}


				int wordStart = this.Text.LastIndexOfAny(this.m_separators.ToCharArray(), System.Math.Min(this.SelectionStart - 1, this.Text.Length - 1)) + 1;

				int wordEnd = this.Text.IndexOfAny(this.m_separators.ToCharArray(), this.SelectionStart);
				if (wordEnd == -1)
				{
					wordEnd = this.Text.Length;
				}
				this.SelectionStart = System.Math.Max(wordStart, 0);
				this.SelectionLength = System.Math.Max(0, wordEnd - wordStart);
				this.SelectedText = this.m_AutoCompleteForm.SelectedItem;
				this.SelectionStart = this.SelectionStart + this.SelectionLength;
				this.SelectionLength = 0;
				this.m_AutoCompleteForm.Visible = false;
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Built on first use from the other keywords (code 1), the SELECT keywords when
		/// ParseSelect is on (code 2), function names longer than one character (code 0), aliases
		/// in spreadsheet mode (code 7) and namespaces (code 8). The keyword strings are
		/// upper-cased, so "*and*false*" becomes AND and FALSE. SortedList.Add throws on a key that
		/// is already present, so each name may appear only once across all sources.
		/// </summary>
		private SortedList<string, string> AutoCompleteWords
		{
			get
			{
				if (this.m_autocompleteWords == null)
				{
					this.m_autocompleteWords = new SortedList<string, string>();

					string cs =	this.m_otherkeywords.Substring(1, this.m_otherkeywords.Length - 2).ToUpper();
					foreach (string s in cs.Split('*'))
					{
						this.m_autocompleteWords.Add(s, "1" + s);
					}

					if (this.m_parser.ParseSelect)
					{
						cs = this.m_selectwords.Substring(1, this.m_selectwords.Length - 2).ToUpper();
						foreach (string s in cs.Split('*'))
						{
							this.m_autocompleteWords.Add(s, "2" + s);
						}
					}

					for (int ii=0; ii<this.m_parser.FunctionSpecifications.Count; ii++)
					{
							FunctionSpecification fs = this.m_parser.FunctionSpecifications.Values[ii];
						if (fs.Name.Length > 1)
							this.m_autocompleteWords.Add(fs.Name, "0" + fs.Name);
					}

					if (this.m_parser.Alias == MdxParser.AliasMode.Spreadsheet)
					{
						for (int ii=0; ii<this.m_parser.AliasManager.AliasList.Count; ii++)
						{
								MdxAlias a = (MdxAlias)this.m_parser.AliasManager.AliasList[ii];
							this.m_autocompleteWords.Add(a.To, "7" + a.To);
						}
					}

					for (int ii=0; ii < this.m_parser.NameSpaces.Count; ii++)
					{
						this.m_autocompleteWords.Add((string)this.m_parser.NameSpaces[ii], "8" + (string)this.m_parser.NameSpaces[ii]);
					}
				}
				return this.m_autocompleteWords;
			}
		}

		/// <summary>
		/// Lists every cached entry whose name starts with the word at the caret, ignoring case,
		/// passing the leading digit as the entry's type. With filtering off, the empty prefix lets
		/// all entries through.
		/// </summary>
		private void SetAutoCompleteItems()
		{
			this.m_AutoCompleteForm.Clear();

			string cs = "";

			if (this.m_FilterAutoComplete)
			{
					int wordStart = 0;
				if (this.SelectionStart > 0)
				{
					wordStart = this.Text.LastIndexOfAny(this.m_separators.ToCharArray(), System.Math.Min(this.SelectionStart - 1, this.Text.Length - 1)) + 1;
				}

					int wordEnd = this.Text.IndexOfAny(this.m_separators.ToCharArray(), this.SelectionStart);
				if (wordEnd == -1)
				{
					wordEnd = this.Text.Length;
				}
				cs = this.Text.Substring(wordStart, wordEnd - wordStart).ToUpper();
			}

			SortedList<string, string> names = this.AutoCompleteWords;
			for (int ii=0; ii<names.Count; ii++)
			{
					string name = names.Values[ii];
				int nameType = int.Parse(name.Substring(0, 1));
					string s = name.Substring(1);

				if (s.ToUpper().StartsWith(cs))
				{
					this.m_AutoCompleteForm.Add(s, nameType);
				}
			}
		}

		/// <summary>
		/// Height is one item height per entry plus 20, counting at least one entry and capped at
		/// MaximumSize.Height; three items of height 16 give 68.
		/// </summary>
		private void SetAutoCompleteSize()
		{
			this.m_AutoCompleteForm.Height = System.Math.Min(System.Math.Max(this.m_AutoCompleteForm.Count, 1) * this.m_AutoCompleteForm.ItemHeight + 20, this.m_AutoCompleteForm.MaximumSize.Height);
		}

		private void SetAutoCompleteLocation(bool moveHorizontly)
		{
			Point p = this.GetPositionFromCharIndex(this.SelectionStart);
			Screen s = Screen.FromPoint(p);
			Point midPoint = new Point(this.PointToScreen(p).X - 15, (int)(this.PointToScreen(p).Y + (this.Font.Size * 2) + 2));

			Rectangle r = new Rectangle(midPoint, this.m_AutoCompleteForm.Size);
			r.Width = 252;

			if (r.Left < s.Bounds.Left)
				r.X = s.Bounds.Left;

			if (r.Right > s.Bounds.Right)
				r.X = r.X - (r.Right - s.Bounds.Right);

			if (r.Bottom > s.Bounds.Bottom)
				r.Y = this.PointToScreen(p).Y - 2 - r.Height;

			if (!moveHorizontly)
				r.X = this.m_AutoCompleteForm.Left;

			this.m_AutoCompleteForm.Bounds = r;

		}
		/// <summary>
		/// Builds the upper-case word at the caret and adds any pending m_keyChar, then clears it.
		/// A selected item that already starts with that prefix is kept; otherwise the form's best
		/// match is selected, and with no match the list is hidden.
		/// </summary>
		private void SetBestSelectedAutoCompleteItem()
		{
			int wordStart = 0;
			if (this.SelectionStart > 0)
			{
				wordStart = this.Text.LastIndexOfAny(this.m_separators.ToCharArray(), System.Math.Min(this.SelectionStart - 1, this.Text.Length - 1)) + 1;
			}

			int wordEnd = this.Text.IndexOfAny(this.m_separators.ToCharArray(), this.SelectionStart);
			if (wordEnd == -1)
			{
				wordEnd = this.Text.Length;
			}
			string cs = this.Text.Substring(wordStart, System.Math.Max(wordEnd - wordStart, 0)).ToUpper();

			if (this.m_keyChar != ' ')
			{
				cs = string.Concat(cs, this.m_keyChar);
				this.m_keyChar = ' ';
			}

			if (this.m_AutoCompleteForm.SelectedItem != null && this.m_AutoCompleteForm.SelectedItem.ToUpper().StartsWith(cs))
				return;

			string match = this.m_AutoCompleteForm.GetBestMatchingItem(cs);
			if (match != null)
			{
				this.m_AutoCompleteForm.SelectedIndex = this.m_AutoCompleteForm.IndexOf(match);
			}
			else
				this.m_AutoCompleteForm.Hide();
		}

		/// <summary>
		/// Read-only boxes pass every message straight to the base control. While the keyword list
		/// is visible, Space and Return accept the item, Escape closes the list, and Down and Up
		/// move the selection with wrap-around; these keys are swallowed. Other keys reach the base
		/// control.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
            if (this.ReadOnly)
            {
                base.WndProc(ref m);
                return;
            }

            if (m.Msg == WM_KEYDOWN)
			{
				if (this.m_AutoCompleteForm.Visible)
				{
					switch ((Keys)(int)m.WParam)
					{
						case Keys.Space:
                        case Keys.Return: 
							this.AcceptAutoCompleteItem();
							return;

						case Keys.Escape:
							this.m_AutoCompleteForm.Visible = false;
							return;

						case Keys.Down:
							if (this.m_AutoCompleteForm.Count > 0)
								this.m_AutoCompleteForm.SelectedIndex = (this.m_AutoCompleteForm.SelectedIndex + 1) % this.m_AutoCompleteForm.Count;
							return;

						case Keys.Up:
							if (this.m_AutoCompleteForm.Count > 0)
							{
								if (this.m_AutoCompleteForm.SelectedIndex < 1)
									this.m_AutoCompleteForm.SelectedIndex = this.m_AutoCompleteForm.Count- 1;
								else
									this.m_AutoCompleteForm.SelectedIndex--;
							}
							return;

						case Keys.Right:
						case Keys.Home:
						case Keys.End:
							break;

						default:
							break;
					}
				}
				else
				{
					if ((int)m.WParam == 0x70)
					{
						ParserHelpDialog phd = new ParserHelpDialog();
						phd.Show();
						return;
					}
					else if ((int)m.WParam == 0x71)
					{
						this.Text = this.FormatExpression(this.Text);
						return;
					}
					else if ((int)m.WParam == 0x51 && (GetKeyState(VK_CONTROL) & KS_KEYDOWN) != 0)
					{
						this.m_showMembers = true;
						this.CompleteMeta();
						return;
					}
					else if ((int)m.WParam == 0x57 && (GetKeyState(VK_CONTROL) & KS_KEYDOWN) != 0)
					{
						this.CompleteWord();
						return;
					}
					else if ((int)m.WParam == 0x50 && (GetKeyState(VK_CONTROL) & KS_KEYDOWN) != 0)
					{
						if (!this.m_parameterWindow.Visible)
							this.m_parameterWindow.Visible = true;

						if (this.ParameterWindowSetParameter())
						{
							Point p = this.GetPositionFromCharIndex(this.SelectionStart);
							p.Y = p.Y + 16;
							this.m_parameterWindow.Owner = this.FindForm();
							this.m_parameterWindow.BringToFront();
							this.m_parameterWindow.Location = this.PointToScreen(p);
						}
						else
							this.m_parameterWindow.Hide();
						return;
					}
					else if ((int)m.WParam == 0x4D && (GetKeyState(VK_CONTROL) & KS_KEYDOWN) != 0)
					{
						this.CompleteMeta();
						return;
					}
					else if ((int)m.WParam == 0x53 && (GetKeyState(VK_CONTROL) & KS_KEYDOWN) != 0)
					{
						this.m_showMembers = true;
						this.CompleteMeta();
						return;
					}
					else if ((int)m.WParam == 0x20 && (GetKeyState(VK_CONTROL) & KS_KEYDOWN) != 0)
					{
						return;
					}
					else if ((GetKeyState(VK_CONTROL) & KS_KEYDOWN) != 0)
					{
						base.WndProc(ref m);
						return;
					}
					else if ((int)m.WParam >= 0x41 && (int)m.WParam <= 0x5A)
					{
						this.DeleteSelection();

						if (!this.m_AutoCompleteForm.Visible)
						{
							this.m_keyChar = (char)(int)m.WParam;
							this.CompleteWord();
							return;
						}
						else
							this.SetBestSelectedAutoCompleteItem();
					}
				}
			}
			else if (m.Msg == WM_CHAR) 
			{
				// The character that follows a completed word is dropped once, because
				// CompleteWord has already written the full text.
				if (this.m_cancelChar)
				{
					this.m_cancelChar = false;
					return;
				}	
				// X11 gives Ctrl+Space as the character NUL, Windows as a space.
				else if (((int)m.WParam == (int)Keys.Space || (int)m.WParam == 0) && 
					(GetKeyState(VK_CONTROL) & KS_KEYDOWN) != 0)
				{
					this.CompleteWord();
					this.m_cancelChar = false;
					return;
				}	
				else if ((int)m.WParam == (int)Keys.Return && 
					this.m_AutoCompleteForm.Visible)
				{
					return;
				}

			}

            base.WndProc(ref m);
		}

		/// <summary>
		/// Finds the function call around the caret and tells the parameter window which argument
		/// the caret is in; returns false when there is none. At the end of the text, the last
		/// character that is not whitespace or a comma is used, so "Sum(a, " with the caret at 7
		/// looks at index 4. Of the tokens found, it uses the innermost function, the one enclosing
		/// it when the caret is before the innermost's end, or else the innermost token's parent.
		/// </summary>
		private bool ParameterWindowSetParameter()
		{
            MdxToken token = null;
            int index = 0;

            List<MdxToken> tokens = null;
			if (this.SelectionStart == this.Text.Length)
			{
			    int i = Text.TrimEnd(new char[] { ' ', '\t', '\r', '\n', ',' }).Length - 1;
			    tokens = this.m_parser.TokensAtPosition(i);
			}
			else
			    tokens = this.m_parser.TokensAtPosition(this.SelectionStart);

		    if ((tokens != null) && (tokens.Count > 1))
		    {
		        MdxToken last = tokens[tokens.Count - 1];
		        if (last.FunctionSpecification != null)
		        {
		            if (this.SelectionStart < last.TokenEnd && tokens[tokens.Count - 2].FunctionSpecification != null)
		                token = tokens[tokens.Count - 2];
		            else
		                token = last;
		        }
		        else if (last.Parent != null)
		        {
		            token = last.Parent;
		        }
		    }

		    if (token != null)
			{
				if (token.Children != null)
				{
					// Counts separator children up to and including the first child that starts
					// after the caret. With a child at 4, a separator at 5, a child at 7 and the
					// caret at 6, the index is 1.
					for (int ii=0; ii<token.Children.Count; ii++)
					{
						if (token.Children[ii].Type == MdxToken.TokenType.Separator)
						{
							index++;
						}
						if (this.SelectionStart < token.Children[ii].TokenStart)
						{
							break;
						}
					}
				}
				this.m_parameterWindow.SetParameter(token, index);
				return true;
			}
			return false;
		}

        /// <summary>
        /// Removes the selected text through a Text assignment, which reparses and records undo,
        /// then puts the caret back where the selection began. An empty selection leaves the text
        /// untouched.
        /// </summary>
        private void DeleteSelection()
        {
			if (this.SelectionLength > 0)
			{
				int i = this.SelectionStart;
				this.Text = this.Text.Substring(0, this.SelectionStart) + this.Text.Substring(this.SelectionStart + this.SelectionLength);
				this.SelectionLength = 0;
				this.SelectionStart = i;
			}
        }

        internal void FormatText()
        {
            Text = FormatExpression(Text);
        }
        /// <summary>
        /// Runs the parser's enhancement, applies aliases in spreadsheet mode, then has
        /// Investigator.FormatMdx lay out the result; the parser must be set.
        /// </summary>
        private string FormatExpression(string expression)
        {
            expression = m_parser.Enhance(expression);

            if (m_parser.Alias == MdxParser.AliasMode.Spreadsheet)
            {
                expression = m_parser.AliasManager.ApplyAliases(expression);
            }

            return Investigator.FormatMdx(expression);
        }
    }
}
