using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Data;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using CYNEZA.DocModel.Text;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// A document element used to display text.
	/// </summary>
	[Description("Allows plain text to be displayed in a document.")]
    public class DocText : DocElement
	{
		/// <summary>
		/// Caret, selection, key and double-click state are static, so every DocText instance
		/// shares one editing state; only the currently edited element should rely on these values.
		/// </summary>
		protected static int m_cursorPos = 0;
		protected static int m_selectionStart = 0;
		protected static int m_selectionEnd = 0;
		protected static bool m_keyDownEventHandled = false;
		protected static bool m_doubleClick = false;
		/// <summary>
		/// One brush is shared across all instances and is replaced in PaintCallback whenever the
		/// foreground color differs, so elements with different colors swap it on each paint.
		/// </summary>
		static SolidBrush m_textBrush = new SolidBrush(Color.Black);

		protected string m_parsedText=null;
		protected static PointF m_caretLocation;
		protected static float m_caretHeight;
		protected bool m_inError = false;
		UndoRedoManager m_undoManager = null;
		string m_datasource = null;
		string m_key = null;

		// Default values for init properties.
		private bool m_multiline = true;
		protected string m_text = "";
		private bool m_useParameters = true;

		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="section"></param>
		public DocText(Section section)
			: base(section)
		{
		}

		/// <summary>
		/// Datasource property.
		/// </summary>
		[Description("The Datasource attribute indicates a relational provider for retrieving text.")]
		[Editor(typeof(DataSourceStyleEditor), typeof(UITypeEditor))]
		[Category("Data")]
		public string Datasource
		{
			get { return m_datasource; }
			set
			{
				m_datasource = value;
				SetModified();
				if (m_datasource != null && m_key != null)
					LoadText();
			}
		}
		/// <summary>
		/// The Key and Datasource properties are used together to specify
		/// where the DocText should look for data. If they are null then no
		/// attempt is made to consult an external data source for the text,
		/// and this.Text is treated as a regular non-read-only string.
		/// If either has a value the other must too.
		/// </summary>
		[Description("The Key provides a unique key for this text object within the document.")]
		[Category("Data")]
		public string Key
		{
			get { return m_key; }
			set
			{
				m_key = value;
				SetModified();
				if (m_datasource != null && m_key != null)
					LoadText();
			}
		}
		/// <summary>
		/// This overridden allowDataEntry property ensures that DocText
		/// elements which are connected to a data source component are
		/// editable as data, while unconnected elements are editable as
		/// part of the document, according to the document wide settings.
		/// </summary>
		public override AllowDataEntry AllowDataEntry
		{
			get
			{
				if ((this.Section.Document.AllowDataEdits)&& (DataSourceDefined))
					return AllowDataEntry.Data;
				else if ((this.Section.Document.AllowDocumentEdits) && (DataSourceDefined == false))                    
                    return AllowDataEntry.Document;
                else
				    return AllowDataEntry.None;
			}
		}
		/// <summary>
		/// Parameters property.
		/// When true text is indicated it should be keyed by the document
		/// parameters. When false text is table based and shared.
		/// </summary>
		[Description("When true indicates that the text in this element should be keyed by the document parameters otherwise the text will be shared.")]
		[Category("Data")]
		public bool UseParameters
		{
			get { return m_useParameters; }
			set { m_useParameters = value; }
		}
		/// <summary>
		/// Multiline property.
		/// </summary>
		[Category("Behaviour")]
		[Description("Indicates whether the text should be wrapped onto multiple lines.")]
		public bool Multiline
		{
			get { return m_multiline; }
			set
			{
				if (value != m_multiline)
				{
					m_multiline = value;
					SetModified();
				}
			}
		}
		/// <summary>
		/// Text property.
		/// </summary>
		[Description("The text to be displayed by the element.")]
		[Category("Data")]
		public virtual string Text
		{
			get { return m_text;}
			 set
			{
				if (value != m_text)
				{
					m_text = value;
					SetModified();
				}
			}
		}
		/// <summary>
		/// ForegroundColor property, exposed to allow elements to use
		/// it as a way of changing the display color.
		/// </summary>
		[Browsable(false)]
		public virtual Color ForegroundColor
		{
			get
			{
				if (m_inError)
				{
					return Style.ForegroundColorError;
				}
				else
				{
					return Style.ForegroundColor;
				}
			}
		}
		/// <summary>
		/// Paste text.
		/// </summary>
		/// <param name="text">Text to be pasted.</param>
		public void PasteText(string text)
		{
			// Remove carriage return characters because if included they will cause
			// /r/r at the end of the string - don't know why...
			text=text.Replace("\r", "");
			// Empty text takes the pasted string as it is. A selection covering all of the text is
			// replaced, and a selection start past the end appends to the existing text.
			if (m_text == null || m_text.Length==0)
			{
				// If there is no existing text then we can just paste it.
				m_text=text;
				m_selectionStart=m_text.Length;
			}
			else if (m_selectionStart == 0 && m_selectionEnd >= m_text.Length)
			{
				// If the text is selected from the beginning to the end
				// then we can also just paste it.
				m_text = text;
				m_cursorPos = m_selectionEnd = m_selectionStart = m_text.Length;
			}
			else if (m_selectionStart >Text.Length)
			{
				m_text = m_text + text;
				m_selectionStart = m_text.Length;
			}
			else
			{
				// A selected part of the text is replaced: it is removed and the caret put at its
				// start.
				if (m_selectionStart < m_selectionEnd && m_selectionEnd <= m_text.Length)
				{
					m_text = m_text.Remove(m_selectionStart, m_selectionEnd - m_selectionStart);
					m_cursorPos = m_selectionEnd = m_selectionStart;
				}
				// If we have a caret then paste into initial text then
				// use a substring from the caret to the end to get
				// remaining text.
	
				string beginingText = m_text.Substring(0,m_cursorPos);
				string endText;
				// If the caret is not after the end of the text
				// then just make an end string equal to "".
				// This will be the case, for example, when pasting
				// into an editable text where you just click into the
				// text then paste without typing any text.
				if (m_selectionEnd < m_text.Length)
				{
					endText=m_text.Substring(m_cursorPos);
				}
				else
				{
					endText="";
				}
				m_text = beginingText + text + endText;
				int newPos=beginingText.Length+text.Length;
				m_cursorPos=newPos;
                m_selectionEnd=newPos;
                m_selectionStart=newPos;
			}
			ResetMouseLocation();
			NeedMeasure = true;
		}

		/// <summary>
		/// Alters the foreground color of the style assiciated with the text element
		/// </summary>
		[Browsable(true)]
		[Description("Sets the Foreground Color for the style associated with the text element. Note: This will affect all other elements which inherit the same style")]
		[Category("Appearance")]
		public Color StyleForegroundColor
		{
			get { return Style.ForegroundColor; }
			set { Style.ForegroundColor = value; }
		}
		/// <summary>
		/// Alters the font of the specified style.
		/// </summary>
		[Description("Sets the Font associated with the text element. Note: This will affect all other elements which inherit the same style")]
		[Category("Appearance")]
		[Browsable(true)]
		public Font StyleFont
		{
			get { return Style.FontDescriptor.Font; }
			set { Style.FontDescriptor.Font = value; }
		}
		/// <summary>
		/// Controls the interaction with the cursor.
		/// </summary>
		[Browsable(false)]
		public override bool Selected
		{
			set
			{
				if (this.Section.Document.AllowDocumentEdits || AllowDataEntry != AllowDataEntry.None)
				{
					base.Selected = value;
					if (value == true)
					{
						m_undoManager = new UndoRedoManager();
						m_undoManager.SetUndo(m_text);
                    }
					else
					{
						if (m_undoManager != null)
						{
							m_undoManager.Clear();
							m_undoManager = null;
						}
						m_parsedText = null;
					}
					// Selecting the element without input focus selects all of its text and puts
					// the caret at the end.
					if (value == true && InputFocus == false)
					{
						m_cursorPos = Text.Length;
						m_selectionStart = 0;
						m_selectionEnd = m_cursorPos;
					}

				}
				else
					base.Selected = false;
			}
		}
		/// <summary>
		/// Indicates whether an undo operation is available.
		/// </summary>
		public override bool CanUndo
		{
			// Undo also requires m_modified, so after Save or SaveData clears that flag no undo is
			// offered.
			get { return m_modified && m_undoManager != null && m_undoManager.CanUndo; }
		}
		/// <summary>
		/// Indicates whether a redo operation is available.
		/// </summary>
		public override bool CanRedo
		{
			get { return m_undoManager != null && m_undoManager.CanRedo; }
		}
		/// <summary>
		/// Implements an Undo operation. Remove any added characters.
		/// </summary>
		public override void Undo()
		{
			if (m_modified && (m_undoManager != null && m_undoManager.CanUndo))
			{
				m_text = (string)m_undoManager.Undo();
			}
			// The caret goes back to 0 even when there is nothing to undo.
			m_cursorPos = 0;
		}
		/// <summary>
		/// Implements a redo operation.
		/// </summary>
		public override void Redo()
		{
			if (m_undoManager != null && m_undoManager.CanRedo)
			{
				m_text = (string)m_undoManager.Redo();
			}
		}
		private void UndoAll()
		{
			// Esc restores the text as it was when the element was selected, starts a new undo
			// history from that text, and clears the modified flag.
			if (m_undoManager.CanUndo)
			{
				m_text = (string)m_undoManager.GetOriginalState();
				m_undoManager.Clear();
				m_undoManager.SetUndo(m_text);
				int textLength = m_text.Length;
				m_selectionStart = textLength;
				m_cursorPos = textLength;
				m_selectionEnd = textLength;
				m_modified = false;
			}
		}
		/// <summary>
		/// FormattedText property.
		/// Text with any added specials fields substituted by suitable
		/// formatted text values. Used for display purposes.
		/// </summary>
		[Browsable(false)]
		public virtual string FormattedText
		{
			get
			{
				// While editing on screen the raw text is shown so that the caret indices match
				// the text. When printing, or when the element is not selected, the parsed text is
				// shown.
				if (Selected == true && Section.Document.Printing == false)
				{
					// When editing we don't want to change the text.
					return m_text;
				}
				else
				{
					return Section.Document.Parser.ParseDocText(Text);
				}
			}
		}
		/// <summary>
		/// Caption.
		/// Returns a string value suitable for the caption of the ToolBox entry
		/// for this object.
		/// </summary>
		[Browsable(false)]
		public override string Caption
		{
			get
			{
				string tempText = FormattedText;
				// A caption is capped at 20 characters with newlines removed, so a 25 character
				// text shows its first 20 characters followed by "...".
				if (tempText.Replace("\n", "").Length > 20)
				{
					return(tempText.Replace("\n", "").Substring(0,20)+"...");
				}
				else
				{
					return(tempText.Replace("\n", ""));
				}
			}
		}
		/// <summary>
		/// Summary set all paint relevant values in a text string.
		/// </summary>
		[Browsable(false)]
		public override string Summary
		{
			get
			{
				string summary="";
				summary=summary+"Text:"+m_text;
				return summary;
			}
		}
		// Calculate the height/width of the text element
		// by actual measure of the lengths of the strings
		// involved.
		public override void Measure(ScaledGraphics e, RectangleF bounds)
		{
			// No measurement required - return immediately.
			if (NeedMeasure==false) return;

			if (WidthFixed==false)
			{
				if (bounds.Width > 0)
					Width = bounds.Width;
			}
			if (HeightFixed==false)
			{
				if (Multiline == true)
				{
                    // Measuring this way is for multi-line text
                    SizeF graphicsSize;

					// By trial and error it seems that if the text ends
					// with a \n at the end, resulting in a empty third line
					// the height measurement is not correct. I lose my second
					// line of data.
					// There the code below replaces a \n at the end of the
					// text to be measured with a string with a space at the
					// end.
					string tempText = FormattedText;
					// A trailing newline gets a space appended so that the final empty line is
					// counted in the height.
					if (tempText.LastIndexOf("\n")==tempText.Length-1)
					{
						tempText=tempText+" ";
					}

					// This is meant to set the height of the text object
					// to a single character height for empty strings.
					if (Text == null || Text == "")
                        graphicsSize = e.Graphics.MeasureString("A", Style.FontDescriptor.Font, 3000);
					else
						graphicsSize = e.Graphics.MeasureString(tempText,
							Style.FontDescriptor.Font,
							(int)Section.Document.DToGX(e, Width - Style.LeftMargin - Style.RightMargin));

                    //If the rotation is set to true we need to adjust the height and 
                    //the width accordingly
                    if (Style.RotateText == true)
                    {
                        m_width = Section.Document.GToDX(e, graphicsSize.Height) +
                            Style.TopMargin + Style.BottomMargin;

                        m_height = Section.Document.GToDY(e, graphicsSize.Width) +
                            Style.LeftMargin + Style.RightMargin;
                        
                        if (HeightIncrements == null)
                            HeightIncrements = new ArrayList();
                        else
                            HeightIncrements.Clear();
                        
                        HeightIncrements.Add(Height);

                    }
                    else
                    {
                        m_height = Section.Document.GToDY(e, graphicsSize.Height) +
                            Style.TopMargin + Style.BottomMargin;

                        if (WidthFixed == false)
                        m_width = Section.Document.GToDX(e, graphicsSize.Width) +
                            Style.LeftMargin + Style.RightMargin;
                        ///////////////////////////////////////////////////////
                        // Re-measure height data.
                        if (HeightIncrements == null)
                            HeightIncrements = new ArrayList();
                        else
                            HeightIncrements.Clear();
                        // The loop records the top offset of each text line by measuring one, two,
                        // three lines of "A" and so on until the element height is reached. The
                        // height itself is the final entry.
                        float h = Style.TopMargin;
                        string s = "A";
                        while (h < Height)
                        {
                            HeightIncrements.Add(h);
                            graphicsSize = e.Graphics.MeasureString(s, Style.FontDescriptor.Font, 3000);
                            h = Section.Document.GToDY(e, graphicsSize.Height) + Style.TopMargin;
                            s += "\nA";
                        }
                        HeightIncrements.Add(Height);
                    }
				}
				else
				{
					HeightIncrements = null;

                    if (Style.RotateText == true)
                    {
                        // Measure using upward rotation
                        SizeF graphicsSize;

                        if (Text == null || Text == "")
                            graphicsSize = e.Graphics.MeasureString("A", Style.FontDescriptor.Font, 3000);
                        else
                            graphicsSize = e.Graphics.MeasureString(FormattedText,
                            Style.FontDescriptor.Font, (int)Section.Document.DToGX(e, Width - Style.LeftMargin - Style.RightMargin));


                        m_width = Section.Document.GToDY(e, graphicsSize.Height) +
                            Style.TopMargin + Style.BottomMargin;

                        m_height = Section.Document.GToDX(e, graphicsSize.Width) +
                            Style.LeftMargin + Style.RightMargin;

                        if (HeightIncrements == null)
                            HeightIncrements = new ArrayList();
                        else
                            HeightIncrements.Clear();

                        HeightIncrements.Add(Height);
                    }
                    else
                    {
                        SizeF graphicsSize;
                        // A zero bounds width means the element is sized to a single unwrapped
                        // line. With a real width, only the height of one line is set and longer
                        // text is clipped.
                        if (bounds.Width == 0)
                        {
                            // If there is no bounds supplied 
                            // this basically means that the text element will be measured
                            // as one line of text.
                            // It's assumed also that defaults must be applied where null or ""
                            // are supplied.
                            
                            if (Text == null || Text == "")
                                graphicsSize = e.Graphics.MeasureString("A", Style.FontDescriptor.Font, 3000);
                            else
                                graphicsSize = e.Graphics.MeasureString(FormattedText, 
                                Style.FontDescriptor.Font,3000);

                            m_width = Style.LeftMargin + Section.Document.GToDX(e, graphicsSize.Width) +
                                Style.RightMargin;

                            m_height = Style.TopMargin + Section.Document.GToDY(e, graphicsSize.Height) +
                                Style.BottomMargin;
                        }
                        else
                        {
                            // This means that the height is a single line height because
                            // the text object will be clipped if larger than one line.
                            // Only defaults need to be applied.
                            graphicsSize = e.Graphics.MeasureString("A", Style.FontDescriptor.Font, 3000);

                            m_height = Style.TopMargin + Section.Document.GToDY(e, graphicsSize.Height) +
                                Style.BottomMargin;
                        }
                    }
                 }
			}
			NeedMeasure = false;
		}

		// Paint the text to the printer using suitable
		// scaling.
		protected override void PaintCallback(ScaledGraphics e, RectangleF drawRect, 
			int lowIncrementRow, int highIncrementRow, ref Rectangle displayRectangle)
		{
			// Paint text.
			string text=FormattedText;
			if (m_textBrush.Color != ForegroundColor)
			{
				m_textBrush.Dispose();
				m_textBrush = new SolidBrush(ForegroundColor);
			}
            
            // These values are in document coordinates - will increment in the section
            // for each increment. Will have to be converted to points at this stage for all
            // printing.
			RectangleF rtfTextInterior= new RectangleF(
				drawRect.X + Style.LeftMargin,
				drawRect.Y + Style.TopMargin,
				Width - Style.LeftMargin - Style.RightMargin,
				Height - Style.TopMargin - Style.BottomMargin);
            // Convert from document (DPI specific) coordinates to inches and
            // then to points.
            RectangleF rtfTextInterior1 = Section.Document.DToG(e, rtfTextInterior);
            
			// The interior is scaled by the view scale and ScaleToFit together, so the drawing
			// size follows the zoom level.
			rtfTextInterior1.Width = rtfTextInterior1.Width * e.Scale * ScaleToFit;
            rtfTextInterior1.Height = rtfTextInterior1.Height * e.Scale * ScaleToFit;

			// Font
			FontDescriptor fd =Style.FontDescriptor;
			if (ScaleToFit != 1) 
				{fd.Scale = ScaleToFit;}
			else
				{fd.Scale =1;}
        

			// String format - controls white space display
			// and trimming of lines so that they don't get split.
			StringFormat f =new StringFormat();
            // Tab stops are 16 units wide; the first one sits at 16 and each of the nine entries
            // adds 16.
            f.SetTabStops(16, new float[] { 16, 16, 16, 16, 16, 16, 16, 16, 16 });
			f.Trimming = StringTrimming.EllipsisCharacter;
			switch (Style.Align)
			{
				case HorizontalAlign.Left:
					f.Alignment=StringAlignment.Near;
                    f.LineAlignment = StringAlignment.Near;
					break;
				// Each alignment choice sets the vertical line alignment to match the horizontal
				// one, so right aligned text also sits at the bottom and centered text in the
				// middle.
				case HorizontalAlign.Right:
					f.Alignment=StringAlignment.Far;
                    f.LineAlignment = StringAlignment.Far;
					break;
				case HorizontalAlign.Center:
					f.Alignment=StringAlignment.Center;
                    f.LineAlignment = StringAlignment.Center;
					break;
				default:
					f.Alignment=StringAlignment.Near;
                    f.LineAlignment = StringAlignment.Near;
					break;
			}

            if (Style.RotateText == true)
            {
                // Rotated text is anchored at the horizontal center of the bottom edge of the
                // interior and drawn upward.
                e.DrawString(text, fd, m_textBrush, new PointF(rtfTextInterior1.Left + rtfTextInterior1.Width / 2, rtfTextInterior1.Bottom), f, -90);
            }
            else
            {
                e.DrawString(text, fd, m_textBrush, rtfTextInterior1, f);
            }


			//////////
			if (Selected==true && Section.Document.Printing==false && AllowDataEntry != AllowDataEntry.None)
			{
				// Paint selection rectangle and cursor
				// if caret is within text.
				// Editing occurs at paint time to get
				// multi-line text into the string builder
				// and to store this in the text location.
				string st = text;
				// A one character placeholder gives the caret a glyph to measure against when the
				// text is empty.
				if (text.Length == 0)
				{
					text = "I";
				}
				else if(m_cursorPos>text.Length)
				{
					m_cursorPos=text.Length;
				}
				// Find a space and insert a bit more text to make sure that
				// the end position of the string measure lays within the rectangle.
				if (m_cursorPos > 0 && text[m_cursorPos - 1] == ' ')
				{
					text = text.Insert(m_cursorPos -1 ,".");    
				}

                // Locate cursor based on relative mouse down
                // position.
                if (m_mouseDownLocation.X != 0 && m_mouseDownLocation.Y != 0 && InputFocus == true && m_keyDownEventHandled == false)
                {
                    m_selectionStart = LocateCursor(st, m_mouseDownLocation, 
                        e, rtfTextInterior1, f, fd.Font);
                }
                // Locate cursor based on relative mouse up
                // position.
                if (m_mouseUpLocation.X != 0 && m_mouseUpLocation.Y != 0 && InputFocus == true && m_keyDownEventHandled == false)
                {
                    m_cursorPos =  LocateCursor(st, m_mouseUpLocation, 
                        e, rtfTextInterior1, f, fd.Font);
                }
                // Reset mouse location.
                ResetMouseLocation();

				// Handle a double click.
				if (m_selectionStart >= 0 && m_selectionStart < text.Length && m_doubleClick == true)
				{
					// Handle a double click which indicates a word selection.
					// Move start point to last punctuation.
					for (int i = m_selectionStart; i >= 0; i--)
					{
						if (IsPunctuation(text[i]))
						{
							break;
						}
						m_selectionStart = i;
					}
					for (int i = m_selectionEnd; i <= text.Length; i++)
					{
						m_cursorPos = m_selectionEnd = i;
                        if (i == text.Length || IsPunctuation(text[i]))
                        {  
							break;
						}
					}
				}
				else
				{
					m_selectionEnd = m_cursorPos;
				}

				// If the caret is predominantly horizontal but there is some possibility
				// of the string extending down - two line case - then the bounding box
				// has to cover the two lines. It's OK to extend it up and down to cover
				// both lines, but the start is still the pos start char.
				// Use post D2G conversion format for printing at normal sizes...
				CharacterRange[] characterRanges;
				// Slot 0 always holds the caret character. Slot 1 holds the whole selection and is
				// only present when the selection is not empty.
				if (m_selectionEnd > m_selectionStart)
				{
					characterRanges = new CharacterRange[2];
					characterRanges[1] = new CharacterRange(m_selectionStart, 
						m_selectionEnd - m_selectionStart);
				}
				else
				{
					characterRanges = new CharacterRange[1];
				}
				bool newLine=false;
				// Calc position of char range of curr char in draw rect for
				// caret paint.
				int current=0;
				if (m_cursorPos > 0)
				{
					current = m_cursorPos-1;
					// Show caret at end of last line if char before caret
					// is a carriage return...but later need to detect this.
					if (text[current] == '\n' && current < text.Length -1)
					{
						newLine=true;
						characterRanges[0] = new CharacterRange(current+1, 1);
					}
					else
					{
						characterRanges[0] = new CharacterRange(current, 1);
					}
				}
				else
				{
					characterRanges[0] = new CharacterRange(0, 1);
				}

				// Scale representation of graphics coords.
                rtfTextInterior1.X = e.XOff + rtfTextInterior1.X * e.Scale;
                rtfTextInterior1.Y = e.YOff + rtfTextInterior1.Y * e.Scale;

				f.SetMeasurableCharacterRanges(characterRanges);
				Region[] charRegions = new Region[characterRanges.Length];
				FontDescriptor fd2=new FontDescriptor(fd);
                charRegions = e.Graphics.MeasureCharacterRanges(text, fd2.Font, rtfTextInterior1, f);


				// Derive caret values.
				if (m_cursorPos == 0)
				{
					m_caretLocation.X=charRegions[0].GetBounds(e.Graphics).X;
				}
				else if (newLine==true)
				{
					m_caretLocation.X=charRegions[0].GetBounds(e.Graphics).Left;
				}
				else
				{
					m_caretLocation.X=charRegions[0].GetBounds(e.Graphics).Right;
				}
				m_caretLocation.Y=charRegions[0].GetBounds(e.Graphics).Y;
				m_caretHeight = charRegions[0].GetBounds(e.Graphics).Height;

				// Get regions and mark selection of text
				// contained within them.
				if (m_selectionStart < m_selectionEnd)
				{
					Brush selectionBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
					Brush textBrush = new SolidBrush(Color.FromKnownColor(KnownColor.HighlightText));
					// Each selected character is measured separately so that a selection spanning
					// several lines is highlighted line by line. The second loop then redraws
					// those characters in the highlight text color.
					for (int i = m_selectionStart; i < m_selectionEnd; i++)
					{
						characterRanges = new CharacterRange[1];
						if (i>0)
						{
							characterRanges[0] = new CharacterRange(i, 1);
						}
						else
						{
							characterRanges[0] = new CharacterRange(0, 1);
						}
						f.SetMeasurableCharacterRanges(characterRanges);
						charRegions = new Region[characterRanges.Length];
						string textTemp = text.Substring(i,1);
						charRegions = e.Graphics.MeasureCharacterRanges(text, fd2.Font, rtfTextInterior1, f);
						RectangleF highlight = charRegions[0].GetBounds(e.Graphics);
						e.Graphics.FillRectangle(selectionBrush,Rectangle.Round(highlight));
					}

					for (int i = m_selectionStart; i < m_selectionEnd; i++)
					{
						characterRanges = new CharacterRange[1];
						if (i>0)
						{
							characterRanges[0] = new CharacterRange(i, 1);
						}
						else
						{
							characterRanges[0] = new CharacterRange(0, 1);
						}
						f.SetMeasurableCharacterRanges(characterRanges);
						charRegions = new Region[characterRanges.Length];
						string textTemp = text.Substring(i,1);
						charRegions = e.Graphics.MeasureCharacterRanges(text, fd2.Font, rtfTextInterior1, f);
						RectangleF highlight = charRegions[0].GetBounds(e.Graphics);
						e.Graphics.DrawString(textTemp, fd2.Font, textBrush,
							highlight.X, highlight.Y);
					}
					selectionBrush.Dispose();
					textBrush.Dispose();
				}
			}
			f.Dispose();
			
			// Clean up variables.
			if (m_keyDownEventHandled == true)
			{
				// This case indicates a key down event was stimulated
				// therefore we reset the caret and mouse locations.
				m_keyDownEventHandled = false;
				ResetMouseLocation();
            }
        }


        /// <summary>
        /// Load text from the specified datasource.
        /// </summary>
        private void LoadText()
		{
			// While a copy of the document is being made for undo or redo, the data source is
			// neither read nor written.
			if (Section.Document.IsUndoRedo==true)
			{
				// Don't load text if we are getting a copy of the doc
				// so we can implement a save/undo.
				return;
			}
			int dataIndex = Section.Document.DataSources.IndexOfKey(m_datasource);
			if (dataIndex >= 0)
			{
                IDataSource dataSource = Section.Document.DataSources.GetByIndex(dataIndex);
                string temp;
                // Text keyed by parameters uses the report id as a third key. When there is no
                // report id, or parameters are off, the shared text stored under the key alone is
                // read.
                if (m_useParameters && Section.Document.ReportId != System.Guid.Empty)
                {
                    temp= dataSource.GetInfo(
                        "commentary",
                        m_key,Section.Document.ReportId.ToString());
                }
                else
                {
                    temp=dataSource.GetInfo(
                        "commentary",
                        m_key);
                }
				// An empty result from the data source leaves the current text unchanged.
				if (temp != null && temp.Length > 0)
				{
					m_text = temp;
				}
			}
			else
			{
				// When the named data source does not exist, an error message replaces the text.
				m_text = "The data source '" + m_datasource + "' does not exist.";
			}
		}
		/// <summary>
		/// Indicates that this element can update it's data source.
		/// </summary>
		private bool DataSourceDefined
		{
			get
			{
				if (Datasource != null && Datasource.Length > 0 &&
					Key != null && Key.Length > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Push data back to data source.
		/// </summary>
		public override void SaveData()
		{
			if (m_modified == true && DataSourceDefined==true)
			{
				SaveText();
				m_modified = false;
			}
		}


        /// <summary>
        /// Update text in the data source.
        /// </summary>
        private void SaveText()
		{

			if (Section.Document.IsUndoRedo==true)
			{
				// Don't save text if we are getting a copy of the doc
				// so we can implement a save/undo.
				return;
			}
			int dataIndex = Section.Document.DataSources.IndexOfKey(m_datasource);
			if (dataIndex >= 0)
			{
				IDataSource dataSource = Section.Document.DataSources.GetByIndex(dataIndex);
                if (m_useParameters && Section.Document.ReportId != System.Guid.Empty)
                {
                    dataSource.SetInfo(
                        "commentary",
                        m_key,Section.Document.ReportId.ToString(),
                        m_text);
                }
                else
                {
                    // Shared text is written under an empty Guid string, although it is read back
                    // without a third key.
                    dataSource.SetInfo(
                        "commentary",
                        m_key,System.Guid.Empty.ToString(),
                        m_text);
                }

			}
		}
		/// <summary>
		/// Clear mouse down and up values - ensures cursor won't
		/// get reset when it shouldn't, i.e. while typing.
		/// </summary>
		private void ResetMouseLocation()
		{
			m_mouseDownLocation.X = m_mouseDownLocation.Y =
				m_mouseUpLocation.X = m_mouseUpLocation.Y=0;
		}
		/// <summary>
		/// Check whether a character is a standard punctuation character
		/// </summary>
		/// <param name="c">Character to check</param>
		/// <returns>Whether the character is punctuation or not</returns>
		bool IsPunctuation(char c)
		{
			switch (c)
			{
				case '\'':
				case '"':
				case ',':
				case '!':
				case '.':
				case ':':
				case ';':
				case '?':
				case ' ':
				case '\n':
				case '\t':
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// Returns the text of the selected text.
		/// </summary>
		[Browsable(false)]
		public string SelectedText
		{
			get
			{
				string text=FormattedText;
				// A selection outside the text returns nothing here.
				if (m_selectionStart < 0 || m_selectionEnd < 0 ||
					m_selectionStart>text.Length || m_selectionEnd > text.Length)
				{
					return("");
				}
				return(text.Substring(m_selectionStart,m_selectionEnd - m_selectionStart));
			}
		}
        /// <summary>
        /// Copy text.
        /// </summary>
        /// <returns>Text to be copied.</returns>
        public string CopyText()
        {
            // This is basically to ensure that carriage return chars are added correctly.
            string text = FormattedText;
            //We only want to copy the text if there is a selected set of text, or effectively
            //we only want to copy text if the user has highlighted a portion of the string
            if (m_selectionStart == m_selectionEnd || m_selectionStart < 0 || m_selectionEnd < 0 ||
                 m_selectionStart > text.Length || m_selectionEnd > text.Length)
            {
                return (text.Replace("\n","\r\n"));
            }

            return (text.Substring(m_selectionStart, m_selectionEnd - m_selectionStart).Replace("\n","\r\n"));
        }

        /// <summary>
        /// Logic to locate cursor position in terms of string character
        /// position based on mouse position located in the middle
        /// of a string by accessing the graphics object.
        /// The search is driven by the higher/lower results returned from
        /// the locate helper.
        /// </summary>
        /// <param name="text">Section text lines</param>
        /// <param name="p">Mouse location</param>
        /// <param name="e">Graphics to use</param>
        /// <param name="r">Bounding rectangle for text</param>
        /// <param name="format">String format to use</param>
        /// <param name="font"></param>
        private int LocateCursor(string text, Point p, ScaledGraphics e, 
            RectangleF r, StringFormat format, Font font)
        {
            int cursorPosition = text.Length;
            r.X = e.XOff + (r.X * e.Scale);
            r.Y = e.YOff + (r.Y * e.Scale);
            CharacterRange[] characterRanges = new CharacterRange[1];
			Font fontScaled = 
                new Font(font.FontFamily,
				font.SizeInPoints * e.Scale,
				font.Style,
				font.Unit);
			// The search starts at the middle character and halves the step each time the probe
			// misses, so a 100 character text is probed at 50, then 25 or 75, and so on.
			int increment=text.Length/2;
			int charIdx = increment;
			int fixedCount=0;
			TextLocate last=TextLocate.Higher;
			// An empty or one character text gives a start index of 0, so the loop never runs and
			// position 0 is returned.
			while (charIdx > 0)
			{
				characterRanges[0] = new CharacterRange(charIdx, 1);
				format.SetMeasurableCharacterRanges(characterRanges);
				Region[] charRegions = new Region[characterRanges.Length];
				charRegions = e.Graphics.MeasureCharacterRanges(text, fontScaled, r, format);
				RectangleF locationRect = charRegions[0].GetBounds(e.Graphics);
                TextLocate locate = LocateHelper(locationRect, p);
				if (locate == TextLocate.Hit)
				{
					// A hit in the right half of a character puts the caret after it, and a hit in
					// the left half puts it before it.
					if (p.X > (locationRect.Left + locationRect.Width/2))
                    {
						cursorPosition=charIdx+1;
                    }
					else
					{
						cursorPosition=charIdx;
					}
					fontScaled.Dispose();
					return(cursorPosition);
				}
				else
				{
					// Control increment
					if (increment * increment > 1)
					{
						increment /= 2;
					}
					else
					{
						increment =1;
						fixedCount++;
					}
					// When done control for indeces
					if ((increment > 0 && (locate == TextLocate.Lower)) ||
						(increment < 0 && locate == TextLocate.Higher))
					{
						// At step 1 the search stops when the direction flips between Higher and
						// Lower, because the point then lies between two adjacent characters.
						if (increment * increment == 1 && fixedCount > 0 && last != locate)
						{
							return(charIdx);
						}
						increment = -increment;
					}
					// set index
					charIdx+=increment;
				}
				if (charIdx >= text.Length)
				{
					return(text.Length);
				}
				// Newline characters have no measurable glyph, so the probe steps back onto a
				// visible character and returns 0 if it reaches the start.
				while (text[charIdx] == '\n')
				{
					if (charIdx == 0) 
						return(0);
					charIdx--;
				}
				// This caps the single-step walk so that a point that never registers as a hit
				// cannot loop forever.
				if (fixedCount > 100)
				{
					return(charIdx);
				}
				last = locate;
			}
			fontScaled.Dispose();
			return(charIdx);
		}
		/// <summary>
		/// LocateHelper
		/// </summary>
		/// <param name="region"></param>
		/// <param name="p"></param>
		/// <returns>Whether the point is higher, lower or within the region</returns>
		private TextLocate LocateHelper(RectangleF region, Point p)
		{
			// The result tells the search which way to move. Lower means the point lies before the
			// region, above it or to its left on the same line. Higher means it lies after the
			// region.
			if (p.Y < region.Y)
				return(TextLocate.Lower);
			if (p.Y > region.Bottom)
				return(TextLocate.Higher);
			if (p.X < region.Left && 
				p.Y >= region.Top && p.Y <= region.Bottom)
				return(TextLocate.Lower);
			if (p.X > region.Right && 
				p.Y >= region.Top && p.Y <= region.Bottom)
				return(TextLocate.Higher);
			return(TextLocate.Hit);
		}

        public override void OnMouseMove(DocView viewer, MouseEventArgs e)
        {
            base.OnMouseMove(viewer, e);
            // Select based on mouse up - after user drags
            // mouse up to real location.
            if (e.Button == MouseButtons.Left)
            {
                m_mouseUpLocation.X = e.X;
                m_mouseUpLocation.Y = e.Y;
            }
            if (Selected == true)
            {
                Cursor.Current = Cursors.IBeam;
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Paint the caret when the element is selected and editable.
        /// </summary>
        /// <param name="e">Graphics</param>
        /// <param name="lowIncrementRow"></param>
        /// <param name="highIncrementRow"></param>
        public override void PaintSelection(ScaledGraphics e, int lowIncrementRow, int highIncrementRow)
        {
            base.PaintSelection(e, lowIncrementRow, highIncrementRow);

            if (Selected == true && AllowDataEntry != AllowDataEntry.None)
            {
                Pen p = new Pen(Color.Black, 1);
                e.Graphics.DrawLine(p, m_caretLocation.X, m_caretLocation.Y, 
                    m_caretLocation.X, m_caretLocation.Y + m_caretHeight);
                p.Dispose();
                p = null;
            }
        }

        /// <summary>
        /// Indicate that this text object has been modified so that
        /// it's data sources can be refreshed.
        /// </summary>
        public override void SetModified()
        {
            m_modified = true;
            m_parsedText = null;
            NeedMeasure = true;
            // Edits to text connected to a data source mark the document's data as modified. Other
            // edits mark the document itself as modified.
            if (DataSourceDefined == true)
                Section.Document.IsDataModified = true;
            else
                Section.Document.IsModified = true;
            Section.Document.RaiseTextModified(new EventArgs());
        }
		/// <summary>
		/// Do any selection processing needed.
		/// </summary>
		/// <param name="viewer"></param>
		/// <param name="selections"></param>
		/// <param name="point"></param>
		/// <param name="shift"></param>
		/// <param name="button"></param>
		/// <param name="paintInfo"></param>
		public override void Select(DocView viewer, DocElementCollection selections, 
			PointF point, bool shift, MouseButtons button, PaintInfo paintInfo)
		{
			
			base.Select (viewer, selections, point, shift, button, paintInfo);
		}
		/// <summary>
		/// Processes key events.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <param name="viewer"></param>
		/// <returns></returns>
		public override bool ProcessCmdKey(ref Message msg, Keys keyData, DocView viewer)
		{
			if (AllowDataEntry != AllowDataEntry.None)
			{
				// Used by html processing.
				if (m_text.IndexOf("`")>=0)
				{
					m_text=m_text.Replace("`","\n");
					m_cursorPos--;
				}
				m_keyDownEventHandled = false;
				if (m_text==null)
				{
					return(true);
				}
				switch (keyData)
				{
					case Keys.Back:
						// Backspace
						if (m_cursorPos > 0)
						{
							m_selectionStart=m_cursorPos-1;
							m_selectionEnd=m_cursorPos;
							DeleteSelectedText();
							m_selectionStart = m_selectionEnd = m_cursorPos;
							SetModified();
						}
						m_doubleClick=false;
						m_keyDownEventHandled = true;
						return(true);
					case Keys.Tab:
						// Tab
						m_doubleClick=false;
						return(false);
					case Keys.Return:
						// End of line.
						if (m_multiline == true)
						{
							m_text=m_text.Insert(m_cursorPos, "\n");
							m_cursorPos ++;
						}
						m_selectionStart = m_selectionEnd = m_cursorPos;
						m_keyDownEventHandled = true;
						SetModified();
						m_doubleClick=false;
						return(true);
					case Keys.Delete:
						if (m_selectionStart == m_selectionEnd)
						{
							// Delete char at caret position.
							if (m_cursorPos < m_text.Length)
							{
								string begin = m_text.Substring(0, m_cursorPos);
								string end;
								if (m_selectionEnd < m_text.Length)
								{
									end = m_text.Substring(m_cursorPos + 1);	
								}
								else
								{
									end="";
								}
								m_text=begin+end;
							}
						}
						else
						{
							DeleteSelectedText();
						}
						m_keyDownEventHandled = true;
						SetModified();
						m_doubleClick=false;
						return(false);
					case Keys.Left:
						if (m_cursorPos > 0)
						{
							m_cursorPos --;
						}
						m_selectionStart = m_selectionEnd = m_cursorPos;
						m_keyDownEventHandled = true;
						ResetMouseLocation();
						m_doubleClick=false;
						return(true);
					case Keys.Up:
						// Up and Down create a synthetic mouse position half a line above, or one
						// and a half lines below, the caret top. The next paint then locates the
						// caret through LocateCursor.
						m_mouseUpLocation.X = m_mouseDownLocation.X = (int) m_caretLocation.X;
						m_mouseUpLocation.Y = m_mouseDownLocation.Y = (int) (m_caretLocation.Y - m_caretHeight*0.5);
						m_keyDownEventHandled = false;
						m_doubleClick=false;
						return(true); // Up moves back one cursor element.
					case Keys.Down:
						m_mouseUpLocation.X = m_mouseDownLocation.X = (int) m_caretLocation.X;
						m_mouseUpLocation.Y = m_mouseDownLocation.Y = (int) (m_caretLocation.Y + m_caretHeight*1.5);
						m_keyDownEventHandled = false;
						m_doubleClick=false;
						return(true); // Down moved to next cursor element.
					case Keys.Right:
						if (m_cursorPos < m_text.Length)
						{
							m_cursorPos ++;
						}
						m_selectionStart = m_selectionEnd = m_cursorPos;
						m_keyDownEventHandled = true;
						ResetMouseLocation();
						m_doubleClick=false;
						return(true);
					default:
						m_doubleClick=false;
						return(true);
				}
			}
			else
			{
				return(true);
			}
		}
		/// <summary>
		/// Delete the selected text.
		/// </summary>
		public string DeleteSelectedText()
        {
            string prefix = m_text.Substring(0, m_selectionStart);
			string suffix;
			string deleteString;
			// A selection that reaches the end of the text deletes everything from the start of
			// the selection onward.
			if (m_selectionEnd < m_text.Length)
			{
				// Handle deletion of a word case. If the end of a selection of more than one char
				// is before a space char then move it right accross so that all
				// chars including the space are deleted.
				if (m_selectionEnd - m_selectionStart > 1 && m_selectionEnd < m_text.Length-1 && m_text[m_selectionEnd] == ' ')
				{
					m_selectionEnd++;
				}
				deleteString = m_text.Substring(m_selectionStart, 
					m_selectionEnd - m_selectionStart);
				suffix = m_text.Substring(m_selectionEnd);
			}
			else
			{
				deleteString = m_text.Substring(m_selectionStart);
				suffix="";
			}
			m_text=prefix+suffix;
			m_selectionEnd = m_cursorPos = m_selectionStart;
            ResetMouseLocation();
            return(deleteString);
        }
		/// <summary>
		/// Handle key events.
		/// We should not get any key events for things like tab or return key,
		/// the key down event will have been handled in this case.
		/// </summary>
		/// <param name="e"></param>
		public override void OnKeyPress(KeyPressEventArgs e)
		{
			// Allow only printable characters to be generated.
			if (AllowDataEntry == AllowDataEntry.None) return;
			// Control characters from 0x01 to 0x1A are ignored because the keys that matter, such
			// as return and backspace, are handled in ProcessCmdKey. The one exception is return
			// itself, which gets past this check but is then never inserted below.
			if (e.KeyChar >= 0x01 && e.KeyChar <= 0x1A && e.KeyChar != '\r') 
				return;
			// A key already handled by ProcessCmdKey only records the current text for undo, so
			// the change is not applied twice.
			if (m_keyDownEventHandled == true || e.KeyChar == '\b')
			{
				// If the key has been handled then we want the current text in
				// the undo buffer.
				m_keyDownEventHandled = false;
				m_undoManager.SetUndo(m_text);
				return;
			}
			else if(e.KeyChar == '\x1b')
			{
				// Esc key - undo everything return to basic text from caption.
				UndoAll();
				return;
			}

			// handle edit cases.
			// If we have selected text then delete then insert,
			// else just insert...
			if (m_selectionStart < m_selectionEnd)
			{
				DeleteSelectedText();
			}

			if (m_cursorPos <= m_text.Length)
			{
				if (e.KeyChar != '\r')
				{
					m_text = m_text.Insert(m_cursorPos, new string(e.KeyChar,1));
					m_cursorPos ++;
				}
			}
			else
			{
				MessageBox.Show("Attempt to insert text outside of text bounds. Cursor pos=" + m_cursorPos, "Debug Error");
			}
			ResetMouseLocation();
			m_selectionStart = m_selectionEnd = m_cursorPos;
			m_undoManager.SetUndo(m_text);
			SetModified();
		}
		/// <summary>
		/// Copy operation.
		/// </summary>
		/// <param name="source">Object to copy</param>
		public void Copy(DocText source)
		{
			base.Copy (source);
			Multiline = source.Multiline;
			m_text = source.Text;
			SetModified();

		}
		
		/// <summary>
		/// Set all text contents to be selected - don't ever call this is html mode!!
		/// </summary>
		public void SelectAll()
		{
			m_selectionStart = 0;
			m_cursorPos = m_selectionEnd = FormattedText.Length;
		}

        public override XmlElement Save(XmlElement parent)
        {
            // Clear modified flag before save if there is no data source so
            // that the saved state does not indicate that the edits need to
            // be saved to the data source e.g. Modified = true and
            // data source == null. If data source != null then write through
            // will have occurred when the text changed.
            if (m_modified == true && DataSourceDefined == false)
                m_modified = false;
            XmlElement dataText = base.Save(parent);
            if (m_multiline == false)
            {
                dataText.SetAttribute("multiline", m_multiline.ToString());
            }
            // Default values are left out of the XML: multiline true, empty text, null data source
            // and key, and useParameters true. Load keeps the field defaults when an attribute is
            // absent.
            if (m_text != "")
            {
                dataText.SetAttribute("text", Text);
            }
            if (m_datasource != null)
            {
                dataText.SetAttribute("dataSource", m_datasource);
            }
            if (m_key != null)
            {
                dataText.SetAttribute("key", m_key);
            }
            if (m_useParameters == false)
            {
                dataText.SetAttribute("useParameters", m_useParameters.ToString());
            }
            m_modified = false;
            return dataText;
        }

        public override void Load(XmlElement parent, string version, bool allowMessageBox)
        {
            base.Load(parent, version, allowMessageBox);
            foreach (XmlAttribute attr in parent.Attributes)
            {
                switch (attr.Name)
                {
                    case "multiline":
                        m_multiline = bool.Parse(attr.Value);
                        break;
                    case "text":
                        // Carriage returns are stripped on load so that the text keeps the \n-only
                        // line endings used throughout editing.
                        m_text = attr.Value.Replace("\r", "");
                        break;
                    case "dataSource":
                        m_datasource = attr.Value;
                        break;
                    case "key":
                        m_key = attr.Value;
                        break;
                    case "useParameters":
                        m_useParameters = bool.Parse(attr.Value);
                        break;
                }
            }
            // Text from the data source overrides the text attribute, but only when the source
            // returns something that is not empty.
            if (m_datasource != null && m_key != null)
                LoadText();
            NeedMeasure = true;
        }
        /// <summary>
        /// Display dialog box to edit the text assoicated with the style.
        /// 
        /// Clicking OK applies the edited text and the chosen style; the
        /// element is marked as modified in either case.
        /// 
        /// If data entry is allowed on the element this method does nothing.
        /// </summary>
        public void ShowDialog()
        {
            // The dialog opens only when in-place data entry is not allowed.
            if (AllowDataEntry != AllowDataEntry.None) return;
            DocTextDialog dialog = new DocTextDialog();
            dialog.Document = Section.Document;
            dialog.Style = Style;
            dialog.DialogText = m_text.Replace("\n", "\r\n");
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_text = dialog.DialogText.Replace("\r", "");
                StyleName = dialog.Style.Name;
            }
            SetModified();
        }

        /// <summary>
        /// RenderHtml - provide html for the docText object
        /// using a span overlaid on a parent div according
        /// to the style info in the associated style.
        /// 
        /// This method is responsible for the substitution of html
        /// special chars for \n chars as required due to the collections
        /// inclusion of carriage returns in normal text.
        /// </summary>
        /// <param name="writer"></param>
        public override void RenderHtml(HtmlTextWriter writer, int lowIncrementRow, int highIncrementRow)
        {
        	writer.WriteLine(Style.GetSpan(ScaleToFit, ""));
        	string text;
        	// The text is HTML-encoded before the <br> tags are added, so the tags are not
        	// escaped.
        	text = HttpUtility.HtmlEncode(FormattedText).Replace("\n", "<br>");
        	if (m_multiline == false)
        	{
        		// Single-line text uses non-breaking spaces and a minus entity instead of hyphens,
        		// so the browser does not wrap it.
        		text = text.Replace(" ", "&nbsp;");
        		text = text.Replace("-", "&#8722;");
            }
            // An empty span still gets a non-breaking space so that it keeps its height.
            if (text == String.Empty)
        		text = "&nbsp;";

        	writer.WriteLine(text);
        	writer.WriteLine("</span>");
        }
        /// <summary>
        /// Respond to mouse down event. Set initial mouse cursor
        /// position.
        /// </summary>
        /// <param name="e"></param>
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            InputFocus = true;
            m_doubleClick = false;
        }
        /// <summary>
        /// Respond to a double click in the text element.
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="e"></param>
        public override void OnDoubleClick(DocView viewer, System.EventArgs e)
        {
            base.OnDoubleClick(viewer, e);
            m_doubleClick = true;
        }
    }
}
