using System;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Web.UI;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Xml;

namespace CYNEZA.DocModel.Text
{
	/// <summary>
	/// Rich-text element kept as a doubly linked list of Word tokens, wrapped into Line records by
	/// Measure. m_text holds the markup form; m_words is rebuilt from it on Load, on datasource
	/// load and whenever Selected changes.
	/// </summary>
	public class DocFormattedText : DocElement
	{
		private string m_text = "";
		private ArrayList m_lines = new ArrayList();
		private ArrayList m_tabStops = new ArrayList();
		private Word m_words  = null;
		private CursorLocation m_cursorPos = new CursorLocation();
		private CursorLocation m_selectionStart = new CursorLocation();
		private CursorLocation m_selectionEnd = new CursorLocation();
		private Word m_measureStart = null;
		private Word m_measureEnd = null;
		private bool m_doubleClick;
		private bool m_keyDownEventHandled;
		private UndoRedoManager m_undoManager;
		static private Brush m_errorUnderline;
		private string m_datasource;
		private string m_key;
		private Point m_caretLocation;
		private int m_caretHeight;
		bool m_useParameters = true;
		bool m_selectLine;
		public DocFormattedText(Section section):base(section)
		{
			if(m_errorUnderline == null)
			{
				// Builds a 4x3 tile with one red pixel per column in rows 0,1,2,1, so the tiled
				// brush draws a zigzag under misspelled words. It is static and built once, shared
				// by every instance.
				Bitmap bmp = new Bitmap(4,3);
				bmp.SetPixel(0,0,Color.Red);
				bmp.SetPixel(0,1,Color.Transparent);
				bmp.SetPixel(0,2,Color.Transparent);

				bmp.SetPixel(1,0,Color.Transparent);
				bmp.SetPixel(1,1,Color.Red);
				bmp.SetPixel(1,2,Color.Transparent);
			
				bmp.SetPixel(2,0,Color.Transparent);
				bmp.SetPixel(2,1,Color.Transparent);
				bmp.SetPixel(2,2,Color.Red);
			
				bmp.SetPixel(3,0,Color.Transparent);
				bmp.SetPixel(3,1,Color.Red);
				bmp.SetPixel(3,2,Color.Transparent);

				m_errorUnderline = new TextureBrush(bmp);
			}
			// Default tab stops in document units. MeasureLines moves a tab to the first stop at
			// or past the current x offset, and leaves the offset unchanged once it is past the
			// last stop (30).
			m_tabStops.Add(5.0f);
			m_tabStops.Add(10.0f);
			m_tabStops.Add(20.0f);
			m_tabStops.Add(30.0f);
			m_allowDataEntry = AllowDataEntry.None;
		}
		/// <summary>
		/// Data editing needs both a datasource and a key. Document editing is allowed only when
		/// neither is set, so a data-bound element is never edited as document content.
		/// </summary>
		public override AllowDataEntry AllowDataEntry
		{
			get 
			{
				if(Section.Document.AllowDataEdits && DataSourceDefined)
				{
					return AllowDataEntry.Data;
				}
				else if(Section.Document.AllowDocumentEdits && !DataSourceDefined)
				{
					return AllowDataEntry.Document;
				}
				else
				{
					return AllowDataEntry.None;
				}
			}
		}
		#region Private

		/// <summary>
		/// Clears everything out.
		/// </summary>
		private void Clear()
		{
			m_lines.Clear();
			m_words = null;
		}

		/// <summary>
		/// Loads the text from the datasource
		/// </summary>
		private void LoadText()
		{
			// Undo and redo restore the word list themselves, so a reload from the datasource here
			// would overwrite the restored state.
			if(Section.Document.IsUndoRedo) return;
			int index = Section.Document.DataSources.IndexOfKey(m_datasource);
			if(index >= 0)
			{
				IDataSource ds = Section.Document.DataSources.GetByIndex(index);
				string t;
			
				// Keyed per report only when parameters are in use and a report id exists.
				// Otherwise the text is read under the key alone and is shared.
				if(m_useParameters && Section.Document.ReportId != Guid.Empty)
				{
					t = ds.GetInfo("commentary",m_key, Section.Document.ReportId.ToString());
				}
				else
				{
					t = ds.GetInfo("commentary",m_key);
				}
				// A null or empty result leaves the current text and words as they are, so a
				// missing record does not blank the element.
				if(t != null && t.Length > 0)
				{
					Clear();
					m_text = t;
					// When selected, the raw markup is tokenized for editing. Otherwise it first
					// goes through the document parser for display, which matches what the
					// Selected setter does.
					if(Selected)
					{
						m_words = Tokenize(m_text);
					}
					else
					{
						m_words = Tokenize(Section.Document.Parser.ParseDocText(m_text));
					}
				}
			}
			else
			{
				// Reached when a datasource name is set but is not registered with the document.
				// The Datasource and Key setters can throw this.
				throw new Exception("The datasource '" + m_datasource + "' does not exist.");
			}
		}

		/// <summary>
		/// Returns true if both a data source and a key are defined.
		/// </summary>
		private bool DataSourceDefined
		{
			get { if(m_datasource != null && m_datasource.Length > 0 && m_key != null && m_key.Length > 0) return true; return false; }
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Writes back only data-bound text that has changed. Document-bound text is persisted
		/// through Save instead.
		/// </summary>
		public override void SaveData()
		{
			if(m_modified == true && DataSourceDefined == true)
			{
				SaveText();
				m_modified = false;
			}
		}
		/// <summary>
		/// Determines whether the character is a valid character for a word.
		/// </summary>
		/// <param name="c">c is character to test.</param>
		/// <returns>Returns true if it is.</returns>
		private bool IsWordCharacter(char c)
		{
			// Only ASCII letters count as word characters. Digits, accented letters and
			// punctuation each become their own one-character Word in Tokenize.
			if(c >= 'a' && c <= 'z') return true;
			if(c >= 'A' && c <= 'Z') return true;
			return false;
		}
		private bool IsNumberCharacter(char c)
		{
			if(c >= '0' && c <= '9') return true;
			return false;
		}
	
		/// <summary>
		/// Saves the text to the datasource
		/// </summary>
		private void SaveText()
		{
			if(Section.Document.IsUndoRedo) return;
			int index = Section.Document.DataSources.IndexOfKey(m_datasource);
			if(index >= 0)
			{
				IDataSource ds = Section.Document.DataSources.GetByIndex(index);
				// This mirrors the read rule in LoadText. Unparameterised text is stored with
				// Guid.Empty in place of the report id.
				if(m_useParameters && Section.Document.ReportId != Guid.Empty)
				{
					ds.SetInfo("commentary", new object[]{m_key,Section.Document.ReportId.ToString(), m_text});
				}
				else
				{
					ds.SetInfo("commentary", new object[]{m_key,Guid.Empty,m_text});
				}
			}
		}
		#endregion

		#region Properties
		[Editor(typeof(DataSourceStyleEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Data"), Description("The Datasource attribute indicates a relational provider for retrieving text.")]
		public string Datasource
		{
			get { return m_datasource; }
			set 
			{ 
				m_datasource = value;
				SetModified();
				// Both setters reload as soon as datasource and key are non-null, so setting the
				// second one of the pair triggers the load. An unknown datasource throws from
				// here.
				if(m_datasource != null && m_key != null)
				{
					LoadText();
				}
			}
		}
		
		[Category("Data"), Description("The Key provides a unique key for this text object within the document.")]
		public string Key
		{
			get { return m_key; }
			set 
			{ 
				m_key = value;
				SetModified();
				if(m_datasource != null && m_key != null)
				{
					LoadText();
				}
			}
		}		

		[Category("Data"), Description("When true indicates that the text in this element should be keyed by the document parameters otherwise the text will be shared.")]
		public bool UseParameters
		{
			get { return m_useParameters; }
			set { m_useParameters = value;}
		}		

		
		
		
		[Browsable(false)]
		public override Style SelectedStyle
		{
			get 
			{ 
				if(m_cursorPos != null && m_cursorPos.Word != null)
				{
					return m_cursorPos.Word.Style;
				}
				else
				{
					return base.SelectedStyle;
				}
			}
			set 
			{
				// Needs a cursor inside a word list. Without one, the style applies to the element
				// as a whole through the base class.
				if(m_words != null && m_cursorPos != null && m_cursorPos.Word != null)
				{
					// Restyles every word from the selection start word through the end word
					// inclusive, whole words only. The walk stops if the end word is never
					// reached.
					if(TextSelected())
					{
						Word w = m_selectionStart.Word;
						while(w != null && w.Equals(m_selectionEnd.Word) == false)
						{
							w.Style = value;
							w = w.Successor;
						}
						if(w != null)
						{
							w.Style = value;
						}
					}
					else if(m_cursorPos.Word.Text == "\n")
					{
						// Insert an empty word and style it.
						Word w = new Word("", value);
						if(m_cursorPos.Word.Successor != null)
						{
							w.Successor = m_cursorPos.Word.Successor;
							m_cursorPos.Word.Successor.Predecessor = w;
						}
						m_cursorPos.Word.Successor = w;
						w.Predecessor = m_cursorPos.Word;
						m_cursorPos.Word = w;
						m_cursorPos.Character = -1;
					}
					else
					{
						m_cursorPos.Word.Style = value;
					}
					SetModified();
					// Clearing m_measureStart forces the next Measure to redo all words and lines,
					// because a style change can alter every line's height.
					m_measureStart = null;
					NeedMeasure = true;
				}
				else
				{
					base.SelectedStyle = value;
				}
			}
		}

		[Browsable(false)]
		public override string Caption
		{
			get {
				string title = m_text;
				// The caption drops line breaks and is cut at 20 characters, for example a
				// 25-character text shows as its first 20 followed by "...".
				if(title.Replace("\n","").Length > 20)
				{
					return title.Replace("\n","").Substring(0,20) + "...";
				}
				else
				{
					return title.Replace("\n","");
				}}
		}

		[Browsable(false)]
		public override string Summary
		{
			get {
				string t = "";
				t += "Text:" + m_text;
				return t;
			}
		}

		public override void Measure(ScaledGraphics e, System.Drawing.RectangleF bounds)
		{
			// Measuring is skipped unless something set NeedMeasure. Edits, style changes and
			// printing set it.
			if(!NeedMeasure) return;
			if(!WidthFixed) Width = bounds.Width;
			
			// A zero-length word gives an empty element one line to measure, which keeps m_lines
			// non-empty for the index-0 and last-line reads below.
			if(m_words == null) 
			{
				m_words = new Word("", Style);
			}
			// Order matters. Word sizes must exist before wrapping into lines, and lines must
			// exist before alignment sets the final positions.
			MeasureWords(e, bounds);
			MeasureLines(e, bounds);
			if(m_measureStart != null)
			{
				MeasureLine2(e, m_measureStart.Line);
			}
			else
			{
				MeasureLine2(e, 0);
			}
			// Calc height of DocText from last line.
			Height = Section.Document.GToDY(e, ((Line)m_lines[m_lines.Count-1]).LineStart + ((Line)m_lines[m_lines.Count-1]).LineSpacing - ((Line)m_lines[0]).LineStart) + Style.TopMargin + Style.BottomMargin;
			// A trailing line break adds an extra empty line that has no Line record, so its
			// spacing is added here.
			if(((Line)m_lines[m_lines.Count-1]).EndWord.Text == "\n")
			{
				Height += Section.Document.GToDY(e, ((Line)m_lines[m_lines.Count-1]).LineSpacing);
			}
			if(HeightIncrements == null) 
			{
				HeightIncrements = new ArrayList();
			}
			else
			{
				HeightIncrements.Clear();
			}

			// Each entry is a cumulative height measured from the first line's top. For example,
			// lines starting at 0 and 14 with spacing 14 give entries 14 and 28. PaintCallback
			// uses these as scroll offsets per row.
			float lineheight = ((Line)m_lines[0]).LineStart;
			float lheight = 0.0f;
			for(int i = 0; i < m_lines.Count; i++)
			{
				Line l = (Line)m_lines[i];
				lheight = l.LineStart - lineheight + l.LineSpacing;
				HeightIncrements.Add(Section.Document.GToDX(e,lheight));
			}
			NeedMeasure = false;
			m_measureStart = null;
			m_measureStart = null;
		}

		/// <summary>
		/// Creates a linked list of individual words...
		/// </summary>
		/// <param name="text">A string containing html formatting tags.</param>
		private Word Tokenize(string text)
		{	
			Word w = null;
			Word current = null;
			Style s = Style;
			int index = 0;

			// Escaped entities are upper-cased so later tag parsing never sees a bare '<' from
			// text. Each keeps its ';' here, so ReadWord's "&NBSP;", "&LT;" and "&GT;" replacements
			// match these forms. Carriage returns are removed so only '\n' marks a break.
			text = text.Replace("&nbsp;","&NBSP;").Replace("&lt;","&LT;").Replace("&gt;","&GT;").Replace("\r","");
			// These flags record whether a DIV, SPAN or P is open. A closing block tag skips
			// following whitespace only when no other block is open, so spaces between inline runs
			// survive.
			bool divOpen = false;
			bool spanParagraph = false;
			bool paragraph = false;
			while(index < text.Length)
			{
				if(text[index] == '<')
				{
					string tagName = "";
					int tl = -1;
					SortedList attributes = ParseTag(ref text, ref index, ref tagName, ref tl);
					// Inline tags derive a style from the current one and closing tags return to
					// its parent, giving a style stack through ParentStyle. The closing list cases
					// read current.Style and need a word before them; the others use s until a word exists.
					switch(tagName.ToUpper())
					{
						case "BR":
							if(w == null)
							{
								w = current = new Word("\n",Style);
							}
							else
							{
								// The Word(text, previous) constructor is used throughout to
								// append after current. Its styling comes from that constructor,
								// and where a case needs it, the style is set on the next line.
								current = new Word("\n",current);
							}
							EatWhiteSpace(ref text, ref index);
							break;
						case "DIV":
							divOpen = true;
							break;
						case "/DIV":
							divOpen = false;
							if(w != null)
							{
								current = new Word("\n",current);
							}
							else
							{
								w = current = new Word("\n",Style);
							}
							// don't eat white space if we're in a paragraph
							if(!spanParagraph && !paragraph) EatWhiteSpace(ref text, ref index);
							break;
						case "EM":
							// The italic and underline checks read the last word's style, but the
							// bold check reads the pending style s. This changes how nested tags
							// behave.
							if((current != null ? current.Style : s).FontDescriptor.Italic == false)
							{
								s = Section.Document.Styles.GetStyle(s, "+italic");
							}
							break;
						case "/EM":
							s = (current != null ? current.Style : s).ParentStyle;
							if(s == null)
							{
								s = Style;
							}
							break;
						case "LI":
							EatWhiteSpace(ref text, ref index);
							break;
						case "/LI":
							if(w != null)
							{
								current = new Word("\n",current);
							}
							else
							{
								w = current = new Word("\n",Style);
							}
							EatWhiteSpace(ref text, ref index);
							break;
						case "P":
							paragraph = true;
							break;
						case "OL":
							// List tags switch to the document's "Numbered" or "Bulleted" style by
							// name, and those styles must exist for this lookup.
							s = Section.Document.Styles.GetByIndex(Section.Document.Styles.IndexOfKey("Numbered"));
							if(w != null)
							{
								current = new Word("\n",current);
							}
							else
							{
								w = current = new Word("\n",s);
							}
							EatWhiteSpace(ref text, ref index);
							break;
						case "/OL":
							s = current.Style.ParentStyle;
							if(s == null)
							{
								s = Style;
							}
							current.Style = s;
							EatWhiteSpace(ref text, ref index);
							break;
						case "/P":
							paragraph = false;
							if(w != null)
							{
								current = new Word("\n",current);
							}
							else
							{
								w = current = new Word("\n",Style);
							}
							// A closing paragraph emits two breaks, which leaves a blank line
							// between paragraphs.
							current = new Word("\n",current);
							if(!spanParagraph && !divOpen) EatWhiteSpace(ref text, ref index);
							break;
						case "U":
							if((current != null ? current.Style : s).FontDescriptor.Underline == false)
							{
								s = Section.Document.Styles.GetStyle(s, "+underline");
							}
							break;
						case "/U":
							s = (current != null ? current.Style : s).ParentStyle;
							if(s == null)
							{
								s = Style;
							}
							break;
						case "UL":
							s = Section.Document.Styles.GetByIndex(Section.Document.Styles.IndexOfKey("Bulleted"));
							if(w != null)
							{
								current = new Word("\n",current);
							}
							else
							{
								w = current = new Word("\n",s);
							}
							EatWhiteSpace(ref text, ref index);
							break;
						case "/UL":
							s = current.Style.ParentStyle;
							if(s == null)
							{
								s = Style;
							}
							current.Style = s;
							EatWhiteSpace(ref text, ref index);
							break;
						case "STRONG":
							if(s.FontDescriptor.Bold == false)
							{
								s = Section.Document.Styles.GetStyle(s, "+bold");
							}
							break;
						case "/STRONG":
							s = (current != null ? current.Style : s).ParentStyle;
							if(s == null)
							{
								s = Style;
							}
							break;
						case "SPAN":
							spanParagraph = true;
							if(attributes != null)
							{
								for(int i = 0; i < attributes.Count; i++)
								{
									string k = (string)attributes.GetKey(i);
									string v = (string)attributes.GetByIndex(i);
									switch(k)
									{
										case "FONT-SIZE":
											s = Section.Document.Styles.GetStyle(s, "font-size:" + v);
											break;
										case "CSSCLASS":
											// A class that is not found falls back to the
											// element's base style and discards any style set by
											// earlier attributes.
											s = Section.Document.Styles.GetByCssClassName(v);
											if(s == null) s = Style;
											break;
									}
								}
							}
							break;
						case "/SPAN":
							spanParagraph = false;
							s = (current != null ? current.Style : s).ParentStyle;
							if(s == null) s = Style;
							if(!divOpen && !paragraph) EatWhiteSpace(ref text, ref index);
							break;
						default:
							break;
					}
				}
				else if(text[index] == ' ')
				{
					if(w == null)
					{
						w = current = new Word(ReadWhite(ref text, ref index), s);
					}
					else
					{
						current = new Word(ReadWhite(ref text, ref index), current);
						current.Style = s;
					}
				}
				else if(IsWordCharacter(text[index]) == false && text[index] != '&')
				{
					if(w == null)
					{
						w = current = new Word(text[index].ToString(), s);
					}
					else
					{
						current = new Word(text[index].ToString(), current);
						current.Style = s;
					}
					index++;
				}
				else if(text[index] == '\n' || text[index] == '\r' || text[index] == '\t')
				{
					index++;
				}
				else
				{
					if(w == null)
					{
						w = current = new Word(ReadWord(ref text, ref index), s);
					}
					else
					{
						current = new Word(ReadWord(ref text, ref index), current);
						current.Style = s;
					}
				}
			}
			return w;
		}

		/// <summary>
		/// Rebuilds markup from the word list, either for the whole list or for startWord through
		/// endWord inclusive. A style change opens a tag and pushes the style. A return to the
		/// style one below the top closes the tag and pops it.
		/// </summary>
		private string UnTokenize(Word wordStream, Word startWord, Word endWord)
		{
			Word w = wordStream;
			if(startWord != null)
			{
				// startWord must be in wordStream, because the walk does not stop at the end of
				// the list.
				while(w.Equals(startWord) == false)
				{
					w = w.Successor;
				}
			}
			ArrayList styles = new ArrayList();
			styles.Add(Style);
			string ret = "";
			while(w != null)
			{
				if(w.Style.Equals((Style)styles[styles.Count-1]) == false)
				{
					if(styles.Count == 1 || w.Style.Equals((Style)styles[styles.Count-2]) == false)
					{
						if(w.Style.BulletStyle != null)
						{
							// A '@' in a bullet style marks a numbered list, the same rule
							// PaintCallback uses to put the item number in place of '@'.
							if(w.Style.BulletStyle.Contains("@"))
							{
								ret += "<OL>\r\n";
							}
							else
							{
								ret += "<UL>\r\n";
							}
						}
						else if(Style.IsEquivalent(w.Style, (Style)styles[styles.Count-1], "+bold"))
						{
							ret += "<STRONG>";
						}
						else if(Style.IsEquivalent(w.Style, (Style)styles[styles.Count-1], "+italic"))
						{
							ret += "<EM>";
						}
						else if(Style.IsEquivalent(w.Style, (Style)styles[styles.Count-1], "+underline"))
						{
							ret += "<U>";
						}
						else
						{
							ret += "<SPAN class=\"" + w.Style.CSSClassName + "\">";
						}
						styles.Add(w.Style);
					}
					else
					{
						if(w.Style.BulletStyle == null && ((Style)styles[styles.Count-1]).BulletStyle != null)
						{
							if(((Style)styles[styles.Count-1]).BulletStyle.Contains("@")) 
							{
								ret += "</OL>";
							}
							else
							{
								ret += "</UL>";
							}
							// After closing a list, the break that ended the last item is skipped
							// so it is not written a second time as <BR>.
							if(w.Successor != null && w.Text == "\n")
							{
								w = w.Successor;
							}
						}
						else if(Style.IsEquivalent(w.Style, (Style)styles[styles.Count-1], "-bold"))
						{
							ret += "</STRONG>";
						}
						else if(Style.IsEquivalent(w.Style, (Style)styles[styles.Count-1], "-italic"))
						{
							ret += "</EM>";
						}
						else if(Style.IsEquivalent(w.Style, (Style)styles[styles.Count-1], "-underline"))
						{
							ret += "</U>";
						}
						else
						{
							ret += "</SPAN>";
						}
						styles.RemoveAt(styles.Count-1);
					}
				}
				if(w.Text == "\n")
				{
					if(w.Style.BulletStyle != null)
					{
						ret += "</LI>\r\n";
					}
					else if(w.Successor != null && w.Style.BulletStyle == null && w.Successor.Style.BulletStyle != null)
					{
						ret += "\r\n";
					}
					else
					{
						ret += "<BR>\r\n";
					}
				}
				else
				{
					if(w.Style.BulletStyle != null && w.Predecessor != null && w.Predecessor.Text == "\n")
					{
						ret += "\t<LI>";
					}
					// Tabs are written as three escaped spaces, which ReadWord turns back into
					// "\t" on the next Tokenize.
					if(w.Text == "\t") ret += "&NBSP;&NBSP;&NBSP;";
					else ret += w.Text.Replace("<","&lt;").Replace(">","&gt;");
				}
				if(endWord != null && w.Equals(endWord))
				{
					w = null;
				}
				else
				{
					w = w.Successor;
				}
			}
			return ret;
		}

		/// <summary>
		/// Reads one tag starting at index, which points at '&lt;', and leaves index after its
		/// '&gt;'. It returns attributes only for SPAN with style or class, otherwise null. A
		/// missing '&gt;' anywhere after index throws.
		/// </summary>
		private SortedList ParseTag(ref string text, ref int index, ref string tagName, ref int tagLength)
		{
			// a bold test <strong>bold</strong> a italic test <em>italic</em> a underline test <u>underline</u> a span test <span style="color:red;">span</span>";
			int endTag = text.IndexOf('>',index);
			if(endTag < 0)
			{
				throw new Exception("Malformed html in FormattedText");
			}
			tagLength = endTag - index;
			index++;
			tagName = "";
			while(text[index] != ' ' && text[index] != '>')
			{
				tagName += text[index];
				index ++;
			}
			tagName = tagName.ToUpper();
			switch(tagName)
			{
				case "SPAN":
					string var = ReadTagWord(ref text, ref index);
					switch(var)
					{
						case "STYLE":
							EatWhiteSpace(ref text, ref index);
							if(text[index] != '=')
							{
								throw new Exception("Problem parsing SPAN tag in DocFormattedText");
							}
							index++;
							EatWhiteSpace(ref text, ref index);
							if(text[index] != '\'' && text[index] != '"')
							{
								throw new Exception("Problem parsing SPAN tag in DocFormattedText");
							}
							index++;
							bool quote = false;
							SortedList attributes = new SortedList();
							// The style value is read as key:value pairs separated by ';' up to
							// the closing quote. Keys and values are upper-cased, and a repeated
							// key throws from SortedList.Add.
							while(index < text.Length && quote == false)
							{
								EatWhiteSpace(ref text, ref index);
								string key = ReadTagWord(ref text, ref index);
								EatWhiteSpace(ref text, ref index);
								if(text[index] != ':')
								{
									throw new Exception("Problem parsing SPAN tag in DocFormattedText");
								}
								index++;
								EatWhiteSpace(ref text, ref index);
								string value = ReadTagWord(ref text, ref index);

								EatWhiteSpace(ref text, ref index);
								if(text[index] == '\'' || text[index] == '"')
								{
									quote = true;
								}
								else if(text[index] != ';')
								{
									throw new Exception("Problem parsing SPAN tag in DocFormattedText");
								}
								attributes.Add(key.ToUpper(),value.ToUpper());
								index++;
							}
							EatWhiteSpace(ref text, ref index);
							index ++;
							return attributes;
						case "CLASS":
							EatWhiteSpace(ref text, ref index);
							if(text[index] != '=')
							{
								throw new Exception("Problem parsing SPAN tag in DocFormattedText");
							}
							index++;
							EatWhiteSpace(ref text, ref index);
							string classValue = ReadTagWord(ref text, ref index);
							attributes = new SortedList();
							attributes.Add("CSSCLASS",classValue.ToUpper());
							// This assumes '>' comes straight after the class value. Any other
							// attribute after it would be read as text.
							index ++;
							return attributes;
						default:
							while(index < text.Length && text[index] != '>')
							{
								index++;
							}
							index++;
							break;
					}
					break;
				default:
					while(text[index] != '>')
					{
						index++;
					}
					index++;
					break;
			}
			return null;
		}

		private void EatWhiteSpace(ref string text, ref int index)
		{
			while(index < text.Length && (text[index] == ' ' || text[index] == '\n' || text[index] == '\r' || text[index] == '\t'))
			{
				index++;
			}
		}
		private string ReadTagWord(ref string text, ref int index)
		{
			string s = "";
			EatWhiteSpace(ref text, ref index);
			bool bInside = false;
			while(index < text.Length && ((text[index] != ' ' || bInside) && text[index] != '<' && text[index] != '>' && text[index] != ':' && text[index] != ';' && text[index] != '='))
			{
				if(text[index] == '\'' || text[index] == '"')
				{
					bInside = !bInside;
				}
				else
				{
					s += text[index];
				}
				index++;
			}
			return s.ToUpper();
		}
		private string ReadWord(ref string text, ref int index)
		{
			string s = "";
			// A word ends at whitespace, '<' or common punctuation. Those characters then become
			// their own one-character words.
			while(index < text.Length && (text[index] != ' ' && text[index] != '<' && text[index] != '\n' && 
				text[index] != '\r' && text[index] != '\t' && text[index] != '.' && (text[index] != ';' || s.LastIndexOf('&') > s.LastIndexOf(';')) &&
				text[index] != ':' && text[index] != '"' && text[index] != '\''))
			{
				s += text[index++];
			}
			return s.Replace("&NBSP;&NBSP;&NBSP;", "\t").Replace("&NBSP;"," ").Replace("&LT;","<").Replace("&GT;",">");
		}
		private string ReadWhite(ref string text, ref int index)
		{
			string s = "";
			while(index < text.Length && text[index] == ' ')
			{
				s += ' ';
				index++;
			}
			return s;
		}

		/// <summary>
		/// Computes each word's size from m_measureStart onward, or from the head when it is null.
		/// Positions are filled in later by MeasureLines and MeasureLine2.
		/// </summary>
		private void MeasureWords(ScaledGraphics e, System.Drawing.RectangleF bounds)
		{
			Word w;
			if(m_measureStart != null)
			{
				w = m_measureStart;
			}
			else
			{
				w = m_words;
			}
			RectangleF dB = Section.Document.DToG(e, bounds);
			while(w != null)
			{
				Font font = w.Style.FontDescriptor.Font;
				int ascent = font.FontFamily.GetCellDescent(FontStyle.Regular);
				int emHeight = font.FontFamily.GetEmHeight(FontStyle.Regular);
				int lineHeight = font.FontFamily.GetLineSpacing(FontStyle.Regular);
				// Descent and line spacing are the font's pixel height scaled by the family's
				// design metrics over em height. For example, a height of 20, descent 400 and em
				// 2048 give a descent of 20*400/2048, about 3.9.
				w.Descent = (float)font.GetHeight() * (float)ascent/emHeight;
				w.LineSpacing =  (float)font.GetHeight() * (float)lineHeight/emHeight;
				if(w.Text.IndexOfAny(new char[]{'\n', '\r', '\t'}) < 0)
				{
					CharacterRange[] charRanges = {new CharacterRange(0, w.Text.Length)};
					// Empty words get a 1-character range so there is still a region to read back.
					// Their height comes from measuring "I" and their width is fixed at 1.
					if(w.Text.Length <= 0) charRanges = new CharacterRange[]{new CharacterRange(0,1)};
					StringFormat strformat = new StringFormat();
					strformat.SetMeasurableCharacterRanges(charRanges);
					Region[] stringRegions = new Region[1];
					string t = w.Text;
					if(t.Length > 0)
					{
						// Spaces are measured as dots, because trailing spaces otherwise measure
						// with no width.
						t = t.Replace(" ",".");
						stringRegions = e.Graphics.MeasureCharacterRanges(t, font, dB, strformat);
						w.Dimensions = new RectangleF(0, 0, stringRegions[0].GetBounds(e.Graphics).Width, stringRegions[0].GetBounds(e.Graphics).Height);
					}
					else
					{
						stringRegions = e.Graphics.MeasureCharacterRanges("I", font, dB, strformat);
						w.Dimensions = new RectangleF(0, 0, 1, stringRegions[0].GetBounds(e.Graphics).Height);
					}
					strformat.Dispose();
				}
				else
				{
					// If the word ends in a special character, use the height of the previous word.
					if(w.Predecessor != null)
					{
						// Break and tab words get a near-zero width so they do not push wrapping,
						// and they borrow their neighbour's height so empty lines keep a sensible
						// height.
						w.Dimensions = new RectangleF(0,0,.001f, w.Predecessor.Dimensions.Height);
					}
					else
					{
						w.Dimensions = new RectangleF(0,0,.001f, (float)font.GetHeight() * (float)lineHeight/emHeight);
					}
				}
				w = w.Successor;
			}
		}

		/// <summary>
		/// Wraps words into Line records and gives each word an x and y. With an incremental start,
		/// lines from m_measureStart.Line on are dropped and rebuilt from the word after the last
		/// kept line's EndWord.
		/// </summary>
		private void MeasureLines(ScaledGraphics e, System.Drawing.RectangleF bounds)
		{
			Word w = m_words;
			int idx;
			if(m_measureStart != null && false == m_measureStart.Equals(m_words) && m_measureStart.Line >= 0)
			{
				w = m_measureStart;
				if(m_measureStart.Line == 0) 
				{
					m_lines.Clear();
					w = m_words;
				}
				else 
				{
					for(idx = m_lines.Count - 1; idx > m_measureStart.Line - 1; idx--)
					{
						m_lines.RemoveAt(idx);
					}
					if(m_lines.Count > 0)
					{
						w = ((Line)m_lines[m_lines.Count - 1]).EndWord.Successor;
					}
					else
					{
						w = m_words;
					}
				}
			}
			else
			{
				m_lines.Clear();
				w = m_words;
			}
			RectangleF dB = Section.Document.DToG(e, new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
			// First line is special!
			Line l = new Line(dB.Right);
			l.StartWord = w;
			if(m_lines.Count > 0)
			{
				l.LineStart = ((Line)m_lines[m_lines.Count - 1]).LineStart + ((Line)m_lines[m_lines.Count - 1]).LineSpacing;
				if(((Line)m_lines[m_lines.Count -1]).StartWord.Style.Equals(l.StartWord.Style) == false)
				{
					l.LineStart += Section.Document.DToGY(e, l.StartWord.Style.TopMargin);
				}
			}
			else
			{
				l.LineStart = dB.Top;
			}
			m_lines.Add(l);
			float xOffset;
			// A line that does not begin after a break is a wrapped continuation, so it starts at
			// the hanging indent. New paragraphs start at the left margin, and bullets start at
			// the hanging indent.
			if(w.Predecessor != null && w.Predecessor.Text != "\n")
			{
				xOffset = Section.Document.DToGX(e, w.Style.HangingIndent);
			}
			else if(w.Style.BulletStyle != null)
			{
				xOffset = Section.Document.DToGX(e, w.Style.HangingIndent);
			}
			else
			{
				xOffset = Section.Document.DToGX(e, w.Style.LeftMargin);
			}
			while(w != null)
			{
				if(w.LineSpacing > l.LineSpacing)
				{
					l.LineSpacing = w.LineSpacing;
				}
				if(w.Descent > l.BaselineHeight)
				{
					l.BaselineHeight = w.Descent;
				}
				w.Line = m_lines.Count - 1;
				// The 1-unit overlap matches the Width-1 advance below, so a word that exactly
				// fills the space still fits.
				if(xOffset + w.Dimensions.Width - 1 > dB.Width - Section.Document.DToGX(e, w.Style.RightMargin) && w.Equals(l.StartWord) == false)
				{
					// Roll this word to the next line...
					l.EndWord = w.Predecessor;
					Line l2 = new Line(dB.Right);
					l2.StartWord = w;
					// This keeps the old line index until the advance at the bottom of the loop
					// assigns the new one.
					w.Line = m_lines.Count - 1;
					l2.LineStart = l.LineStart + l.LineSpacing;
					l2.LineSpacing = w.LineSpacing;
					m_lines.Add(l2);
					if(m_lines.Count > 0 && ((Line)m_lines[m_lines.Count -1]).StartWord.Style.Equals(l2.StartWord.Style) == false)
					{
						l2.LineStart += Section.Document.DToGY(e, l2.StartWord.Style.TopMargin);
					}
					xOffset = Section.Document.DToGX(e, w.Style.HangingIndent);

					l = l2;
					// A space word that wraps to the start of a line gets zero width, so it adds
					// no indent there.
					if(w.Text.Replace(" ","").Length == 0)
					{
						w.Dimensions = new RectangleF(xOffset + dB.Left, l.LineStart, 0, w.Dimensions.Height);
					}
					else
					{
						w.Dimensions = new RectangleF(xOffset + dB.Left, l.LineStart, w.Dimensions.Width, w.Dimensions.Height);
					}
				}
				else if(w.Text == "\n")
				{
					l.EndWord = w;
					w.Dimensions = new RectangleF(xOffset + dB.Left, l.LineStart, w.Dimensions.Width, w.Dimensions.Height);
					// A break ends its line and starts the next one at the following word. The
					// word pointer is advanced here, so the common advance at the bottom is
					// skipped for "\n".
					w = w.Successor;
					if(w != null)
					{
						Line l2 = new Line(dB.Right);
						l2.StartWord = w;
						m_lines.Add(l2);
						w.Line = m_lines.Count - 1;
						l2.LineStart = l.LineStart + l.LineSpacing;
						if(m_lines.Count > 0 && ((Line)m_lines[m_lines.Count -1]).StartWord.Style.Equals(l2.StartWord.Style) == false)
						{
							l2.LineStart += Section.Document.DToGY(e, l2.StartWord.Style.TopMargin);
						}
						if(w.Text == "\t")
						{
							xOffset = Section.Document.DToGX(e, (float)m_tabStops[0]);
						}
						else if(w.Style.BulletStyle != null)
						{
							xOffset = Section.Document.DToGX(e, w.Style.HangingIndent);
						}
						else
						{
							xOffset = Section.Document.DToGX(e, w.Style.LeftMargin);
						}
						l = l2;
						l.LineSpacing = w.LineSpacing;
						l.BaselineHeight = w.Descent;
						w.Dimensions = new RectangleF(xOffset + dB.Left, l.LineStart, w.Dimensions.Width, w.Dimensions.Height);
					}
				}
				else if(w.Text == "\t")
				{
					idx = 0;
					// Finds the first tab stop at or past the current offset.
					while(idx < m_tabStops.Count && Section.Document.DToGX(e, (float)m_tabStops[idx]) < xOffset)
					{
						idx ++;
					}
					if(idx < m_tabStops.Count)
					{
						xOffset = Section.Document.DToGX(e, (float)m_tabStops[idx]);
					}
					w.Dimensions = new RectangleF(xOffset + dB.Left, l.LineStart, w.Dimensions.Width, w.Dimensions.Height);
				}
				else
				{
					w.Dimensions = new RectangleF(xOffset + dB.Left, l.LineStart, w.Dimensions.Width, w.Dimensions.Height);
				}
				if(w != null)
				{
					if(w.Dimensions.Width >= 1)
					{
						// Words advance the offset by width minus 1, which closes the measured
						// padding between adjacent glyph runs. Near-zero break and tab words do
						// not move it.
						xOffset += w.Dimensions.Width-1;
					}
					if(w.Successor == null)
					{
						l.EndWord = w;
					}
					if(w.Text != "\n")
					{
						w = w.Successor;
						if(w != null)
						{
							w.Line = m_lines.Count - 1;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Places the words of each line according to the alignment of the text.
		/// </summary>
		/// <param name="e"></param>
		private void MeasureLine2(ScaledGraphics e, int startLine)
		{
			// Runs from startLine to the end, so any line after an edit is realigned. Alignment
			// uses the style of each line's first word.
			for(int i = startLine; i < m_lines.Count; i++)
			{
				Line l = (Line)m_lines[i];
				Word w = l.StartWord;
				int wordCount = l.WordCount;
				int wordIdx = 0;
				while(w != null)
				{
					// Place the words according to the alignment of the text.
					PointF p = new PointF();
					switch(l.StartWord.Style.Align)
					{
						case HorizontalAlign.Center:
							// Slack is the space left between the end word's right edge and the
							// line's right margin. Centre adds half of it, right adds all of it,
							// and justify gives each word its index times slack over word count.
							// Justify skips the last line and lines ending in a break.
							p.X = w.Dimensions.X + (l.RightMargin - l.EndWord.Dimensions.X - l.EndWord.Dimensions.Width -1)/2.0f;
							break;
						case HorizontalAlign.Justify:
							if(l.EndWord.Text != "\n" && l.EndWord.Successor != null)
							{
								p.X = w.Dimensions.X + wordIdx*((l.RightMargin - l.EndWord.Dimensions.X - l.EndWord.Dimensions.Width -1)/(float)wordCount);
							}
							else
							{
								p.X = w.Dimensions.X;
							}
							break;
						case HorizontalAlign.Left:
							p.X = w.Dimensions.X;
							break;
						case HorizontalAlign.Right:
							p.X = w.Dimensions.X + (l.RightMargin - l.EndWord.Dimensions.X - l.EndWord.Dimensions.Width -1);
							break;
					}
					// Words sit on a shared baseline, which is the line bottom minus its largest
					// descent, so mixed font sizes line up.
					p.Y = l.LineStart + l.LineSpacing - l.BaselineHeight - (w.Dimensions.Height - w.Descent);
					w.Dimensions = new RectangleF(p, w.Dimensions.Size);
					if(w.Equals(l.EndWord))
					{
						w = null;
					}						
					else
					{
						w = w.Successor;
						wordIdx ++;
					}
				}
				
			}
		}
		#endregion

		#region Event Handlers
		public override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData, DocView viewer)
		{
			// Returning true while editing is disallowed marks the key as handled, so it does
			// nothing.
			if(AllowDataEntry == AllowDataEntry.None) return true;
			Style s = SelectedStyle;
			switch(keyData)
			{
				case Keys.Back:
					if(TextSelected()) DeleteSelectedText();
					else DeletePreviousCharacter();
					CombineWords();
					m_doubleClick = false;
					// Setting this makes the following OnKeyPress record an undo state instead of
					// inserting a character, so the edit is captured once.
					m_keyDownEventHandled = true;
					if(!s.Equals(SelectedStyle)) viewer.RaiseSelectedElementChanged(new EventArgs());
					return true;
				case Keys.Tab:
					SplitCursorWord("\t");
					// Tab is handled here, and OnKeyPress has a matching '\t' case. The undo
					// snapshot is a copy of the whole word list taken through the Word copy
					// constructor.
					m_undoManager.SetUndo(new Word(m_words));
					return true;
				case Keys.Return:
					if(TextSelected())
					{
						DeleteSelectedText();
						CombineWords();
					}
					m_doubleClick = false;
					m_keyDownEventHandled = false;
					if(!s.Equals(SelectedStyle)) viewer.RaiseSelectedElementChanged(new EventArgs());
					return true;
				case Keys.Delete:
					if(TextSelected()) DeleteSelectedText();
					else DeleteNextCharacter();
					CombineWords();
					m_doubleClick = false;
					m_keyDownEventHandled = true;
					if(!s.Equals(SelectedStyle)) viewer.RaiseSelectedElementChanged(new EventArgs());
					// Delete returns false while every other handled key returns true, so the
					// caller may process Delete further.
					return false;
				case Keys.Left:
					ResetSelection();
					DecrementCursorPos();
					m_doubleClick = false;
					m_keyDownEventHandled = true;
					if(!s.Equals(SelectedStyle)) viewer.RaiseSelectedElementChanged(new EventArgs());
					return true;
				case Keys.Up:
					ResetSelection();
					m_doubleClick = false;
					m_keyDownEventHandled = false;
					MoveCursorUp();
					if(!s.Equals(SelectedStyle)) viewer.RaiseSelectedElementChanged(new EventArgs());
					return true;
				case Keys.Down:
					ResetSelection();
					m_doubleClick = false;
					m_keyDownEventHandled = false;
					MoveCursorDown();
					if(!s.Equals(SelectedStyle)) viewer.RaiseSelectedElementChanged(new EventArgs());
					return true;
				case Keys.Right:
					ResetSelection();
					IncrementCursorPos();
					m_doubleClick = false;
					m_keyDownEventHandled = true;
					if(!s.Equals(SelectedStyle)) viewer.RaiseSelectedElementChanged(new EventArgs());
					return true;
				default:
					m_doubleClick = false;
					m_keyDownEventHandled = false;
					if(!s.Equals(SelectedStyle)) viewer.RaiseSelectedElementChanged(new EventArgs());
					return true;
			}
		}

		/// <summary>
		/// A selection is empty when both ends are the same word and character. Null ends count as
		/// no selection.
		/// </summary>
		internal bool TextSelected()
		{
			if(m_selectionStart != null && m_selectionEnd != null && m_selectionStart.Word != null && m_selectionEnd.Word != null)
			{
				if(m_selectionStart.Word.Equals(m_selectionEnd.Word))
				{
					if(m_selectionStart.Character == m_selectionEnd.Character)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				return true;
			}
			return false;
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			if(AllowDataEntry == AllowDataEntry.None) return;
			// Control characters 1 to 26 are skipped except Return (13). That also drops Backspace
			// (8) and Tab (9) here, since ProcessCmdKey handles those.
			if(e.KeyChar >= 1 && e.KeyChar <= 26 && e.KeyChar != '\r') return;
			if(m_keyDownEventHandled || e.KeyChar == '\b')
			{
				m_keyDownEventHandled = false;
				m_undoManager.SetUndo(new Word(m_words));
				return;
			}
			
			if(e.KeyChar == (char)Keys.Escape)
			{
				// Escape (27) restores the state from when editing began.
				UndoAll();
				return;
			}

			if(TextSelected()) DeleteSelectedText();
			// A missing cursor falls back to before the first word, which needs m_words to be
			// non-null.
			if(m_cursorPos.Word == null)
			{
				m_cursorPos.Word = m_words;
				m_cursorPos.Character = -1;
			}
			
			switch(e.KeyChar)
			{
				case '\r':
					SplitCursorWord(new string(new char[]{'\n'}));
					m_undoManager.SetUndo(new Word(m_words));
					break;
				case '\t':
					SplitCursorWord(new string(new char[]{'\t'}));
					m_undoManager.SetUndo(new Word(m_words));
					break;
				case ' ':
					SplitCursorWord(" ");
					m_undoManager.SetUndo(new Word(m_words));
					break;
				case '.':
					SplitCursorWord(".");
					m_undoManager.SetUndo(new Word(m_words));
					break;
				default:
					// Typing just after a whitespace or break word starts a new word rather than
					// extending it, so words never mix letters with whitespace.
					if(m_cursorPos.Word.Text == " " || m_cursorPos.Word.Text == "\n" || m_cursorPos.Word.Text == "\t")
					{
						if(m_cursorPos.Word.Successor == null)
						{
							Word w = new Word(new string(new char[]{e.KeyChar}),m_cursorPos.Word.Style);
							w.Line = m_cursorPos.Word.Line;
							m_cursorPos.Word.Successor = w;
							w.Predecessor = m_cursorPos.Word;
							m_cursorPos.Word = w;
						}
						else if(m_cursorPos.Character == m_cursorPos.Word.Text.Length-1)
						{
							if(m_cursorPos.Word.Successor.Text == "\n" || m_cursorPos.Word.Successor.Text == "\t")
							{
								Word w = new Word(new string(new char[]{e.KeyChar}),m_cursorPos.Word.Style);
								w.Predecessor = m_cursorPos.Word;
								w.Successor = m_cursorPos.Word.Successor;
								m_cursorPos.Word.Successor = w;
								w.Successor.Predecessor = w;
								m_cursorPos.Word = w;
								m_cursorPos.Character = 0;
							}
							else if(m_cursorPos.Word.Text == "\n" && m_cursorPos.Word.Equals(((Line)m_lines[m_cursorPos.Word.Line]).EndWord) && m_cursorPos.Word.Equals(((Line)m_lines[m_cursorPos.Word.Line]).StartWord))
							{
								Word w = new Word(new string(new char[]{e.KeyChar}));
								w.Successor = m_cursorPos.Word;
								w.Predecessor = m_cursorPos.Word.Predecessor;
								if(w.Predecessor != null) w.Predecessor.Successor = w;
								else m_words = w;
								m_cursorPos.Word.Predecessor = w;
								m_cursorPos.Word = w;
								if(w.Predecessor != null)
								{
									w.Style = w.Predecessor.Style;
								}
								else
								{
									w.Style = Style;
								}
								m_cursorPos.Character = 0;
							}
							else
							{
								m_cursorPos.Word.Successor.Text = e.KeyChar.ToString() + m_cursorPos.Word.Successor.Text;
								m_cursorPos.Word = m_cursorPos.Word.Successor;
								m_cursorPos.Character = 0;
							}
						}
						else
						{
							Word w = new Word(new string(new char[]{e.KeyChar}),m_cursorPos.Word.Style);
							w.Line = m_cursorPos.Word.Line;
							if(m_cursorPos.Word.Predecessor == null)
							{
								m_words = w;
							}
							else
							{
								w.Predecessor = m_cursorPos.Word.Predecessor;
								m_cursorPos.Word.Predecessor.Successor = w;
							}
							w.Successor = m_cursorPos.Word;
							m_cursorPos.Word = w;
							m_cursorPos.Character = 0;
						}
						// Typing at the start of a line after a break switches a style with a
						// RevertsTo name to that style. A bulleted item right after an empty
						// bullet line leaves the list: the extra break is removed and the style
						// reverts.
						if(m_cursorPos.Word.Style.RevertsTo != m_cursorPos.Word.Style.Name && m_cursorPos.Word.Style.BulletStyle == null)
						{
							// Revert this style.
							if(m_cursorPos.Word.Predecessor != null && m_cursorPos.Word.Predecessor.Text == "\n")
							{
								m_cursorPos.Word.Style = Section.Document.Styles.GetByIndex(Section.Document.Styles.IndexOfKey(m_cursorPos.Word.Style.RevertsTo));
							}
						}
						else
						{
							if(m_cursorPos.Word.Style.BulletStyle != null && m_cursorPos.Word.Predecessor != null && m_cursorPos.Word.Predecessor.Text == "\n" && m_cursorPos.Word.Predecessor.Predecessor != null && m_cursorPos.Word.Predecessor.Predecessor.Text == "\n")
							{
								Word w = m_cursorPos.Word.Predecessor;
								m_cursorPos.Word.Predecessor = m_cursorPos.Word.Predecessor.Predecessor;
								m_cursorPos.Word.Predecessor.Successor = m_cursorPos.Word;
								w.Predecessor = null;
								w.Successor = null;
								m_cursorPos.Word.Style = Section.Document.Styles.GetByIndex(Section.Document.Styles.IndexOfKey(m_cursorPos.Word.Style.RevertsTo));
							}
						}
					}
					else
					{
						// Character is the index of the character left of the caret, with -1
						// meaning before the first one. The new character goes at Character+1 and
						// the caret moves past it.
						m_cursorPos.Word.Text = m_cursorPos.Word.Text.Insert(m_cursorPos.Character+1, e.KeyChar.ToString());
						m_cursorPos.Character = m_cursorPos.Character + 1;
					}
					break;
			}
			// Remeasuring starts from the edited word only when an incremental start was already
			// pending. Otherwise it stays null, which means a full remeasure.
			if(m_measureStart != null) m_measureStart = m_cursorPos.Word;
			ResetSelection();
			SetModified();
		}

		private void ResetSelection()
		{
			m_selectionStart = m_selectionEnd = null;
			// Clamps the caret into its word, for example to 2 for a 3-character word.
			if(m_cursorPos.Character >= m_cursorPos.Word.Text.Length)
			{
				m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
			}
		}
		/// <summary>
		/// Inserts a one-character separator word at the caret, splitting the current word in two
		/// when the caret is inside it. The caret ends up before the word after the separator, or
		/// after the separator when it is last.
		/// </summary>
		private void SplitCursorWord(string split)
		{
			if(split == "\r") split = "\n";
			Word w = new Word(split, m_cursorPos.Word.Style);
			w.Line = m_cursorPos.Word.Line;
			if(m_cursorPos.Character < 0)
			{
				if(m_cursorPos.Word.Predecessor != null)
				{
					w.Predecessor = m_cursorPos.Word.Predecessor;
					m_cursorPos.Word.Predecessor.Successor = w;
				}
				else
				{
					m_words = w;
				}
				w.Successor = m_cursorPos.Word;
				m_cursorPos.Word.Predecessor = w;
			}
			else if(m_cursorPos.Character == m_cursorPos.Word.Text.Length-1)
			{
				if(m_cursorPos.Word.Successor != null)
				{
					w.Successor = m_cursorPos.Word.Successor;
					m_cursorPos.Word.Successor.Predecessor = w;
				}
				w.Predecessor = m_cursorPos.Word;
				m_cursorPos.Word.Successor = w;
			}
			else
			{
				Word w2 = new Word(m_cursorPos.Word.Text.Substring(m_cursorPos.Character+1), m_cursorPos.Word.Style);
				w2.Line = m_cursorPos.Word.Line;
				m_cursorPos.Word.Text = m_cursorPos.Word.Text.Substring(0,m_cursorPos.Character+1);
				if(m_cursorPos.Word.Successor != null)
				{
					w2.Successor = m_cursorPos.Word.Successor;
					m_cursorPos.Word.Successor.Predecessor = w2;
				}
				w.Successor = w2;
				w2.Predecessor = w;
				m_cursorPos.Word.Successor = w;
				w.Predecessor = m_cursorPos.Word;
			}
			if(w.Successor != null)
			{
				m_cursorPos.Word = w.Successor;
				m_cursorPos.Character = -1;
			}
			else
			{
				m_cursorPos.Word = w;
				m_cursorPos.Character = 0;
			}
		}

		/// <summary>
		/// Backspace. Caret Character &gt;= 0 removes that character, and an emptied word is
		/// unlinked. At -1 the previous word is shortened or removed instead. Removed words have
		/// their links nulled.
		/// </summary>
		private void DeletePreviousCharacter()
		{
			if(m_cursorPos.Word == null)
			{
				m_measureStart = m_measureEnd = null;
				NeedMeasure = true;
				return;
			}
			if(m_cursorPos.Character >= 0)
			{
				m_cursorPos.Word.Text = m_cursorPos.Word.Text.Remove(m_cursorPos.Character,1);
				if(m_cursorPos.Word.Text.Length == 0)
				{
					Word p = m_cursorPos.Word.Predecessor;
					Word s = m_cursorPos.Word.Successor;
					if(p == null)
					{
						if(s != null)
						{
							m_cursorPos.Word = m_words = s;
							m_cursorPos.Word.Predecessor = null;
						}
						m_cursorPos.Character = -1;
					}
					else
					{
						p.Successor = s;
						if(s != null)
						{
							s.Predecessor = p;
						}
						m_cursorPos.Word.Predecessor = null;
						m_cursorPos.Word.Successor = null;
						m_cursorPos.Word = p;
						m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
					}
				}
				else if(m_cursorPos.Character == 0 && m_cursorPos.Word.Predecessor != null)
				{
					// At index 0 of a line's first word, the caret stays before the word and does
					// not jump to the previous line.
					Line l = (Line)m_lines[m_cursorPos.Word.Line];
					if(l.StartWord != null && m_cursorPos.Word.Equals(l.StartWord))
					{
						m_cursorPos.Character = -1;
					}
					else
					{
						m_cursorPos.Word = m_cursorPos.Word.Predecessor;
						m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
					}
				}
				else
				{
					m_cursorPos.Character--;
				}
			}
			else
			{
				if(m_cursorPos.Word.Text == "")
				{
					if(m_cursorPos.Word.Successor != null)
					{
						m_cursorPos.Word.Successor.Predecessor = m_cursorPos.Word.Predecessor;
						if(m_cursorPos.Word.Predecessor != null)
						{
							m_cursorPos.Word.Predecessor.Successor = m_cursorPos.Word.Successor;
							Word w = m_cursorPos.Word;
							m_cursorPos.Word = m_cursorPos.Word.Predecessor;
							m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
							w.Predecessor = null;
							w.Successor = null;
						}
						else
						{
							m_words = m_cursorPos.Word.Successor;	// This was happening sometimes... leaving m_words dangling.
							m_cursorPos.Word.Successor = null;
							m_cursorPos.Word = m_words;
						}
					}
					else 
					{
						if(m_cursorPos.Word.Predecessor != null)
						{
							Word w = m_cursorPos.Word;
							m_cursorPos.Word = m_cursorPos.Word.Predecessor;
							m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
							w.Predecessor = null;
							m_cursorPos.Word.Successor = null;
						}
					}
				}
				else
				{
					if(m_cursorPos.Word.Predecessor != null)
					{
						if(m_cursorPos.Word.Predecessor.Text.Length == 1)
						{
							if(m_cursorPos.Word.Predecessor.Predecessor != null)
							{
								Word w = m_cursorPos.Word.Predecessor;
								m_cursorPos.Word.Predecessor = w.Predecessor;
								m_cursorPos.Word.Predecessor.Successor = m_cursorPos.Word;
								w.Predecessor = null;
								w.Successor = null;
								m_cursorPos.Word = m_cursorPos.Word.Predecessor;
								m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
							}
							else
							{
								m_cursorPos.Word.Predecessor.Successor = null;
								m_cursorPos.Word.Predecessor = null;
								m_words = m_cursorPos.Word;
							}
						}
						else
						{
							m_cursorPos.Word = m_cursorPos.Word.Predecessor;
							m_cursorPos.Word.Text = m_cursorPos.Word.Text.Substring(0,m_cursorPos.Word.Text.Length - 1);
							m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
						}
					}
				}
			}
			m_measureStart = m_measureEnd = m_cursorPos.Word;
			NeedMeasure = true;
			return;
		}

		private void DeleteNextCharacter()
		{
			if(m_cursorPos.Word == null)
			{
				m_measureStart = m_measureEnd = null;
				NeedMeasure = true;
				return;
			}
			// Deletes the character after the caret. When the caret is at the end of its word, the
			// first character of the next word is removed, and the word is unlinked if that
			// empties it.
			if(m_cursorPos.Character < m_cursorPos.Word.Text.Length - 1)
			{
				m_cursorPos.Word.Text = m_cursorPos.Word.Text.Remove(m_cursorPos.Character+1,1);
				if(m_cursorPos.Word.Text.Length == 0)
				{
					Word p = m_cursorPos.Word.Predecessor;
					Word s = m_cursorPos.Word.Successor;
					if(p != null)
					{
						p.Successor = s;
						if(s != null) s.Predecessor = p;
						m_cursorPos.Word.Predecessor = null;
						m_cursorPos.Word.Successor = null;
						m_cursorPos.Word = p;
						m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
					}
					else if(s != null)
					{
						m_cursorPos.Word = m_words = s;
						m_cursorPos.Word.Predecessor = null;
						m_cursorPos.Character = -1;
					}
				}
			}
			else if(m_cursorPos.Word.Successor != null)
			{
				m_cursorPos.Word.Successor.Text = m_cursorPos.Word.Successor.Text.Remove(0,1);
				if(m_cursorPos.Word.Successor.Text.Length == 0)
				{
					Word sp = m_cursorPos.Word.Successor;
					Word p = m_cursorPos.Word;
					Word s = m_cursorPos.Word.Successor.Successor;
					p.Successor = s;
					if(s != null)
					{
						s.Predecessor = p;
					}
					sp.Predecessor = null;
					sp.Successor = null;
				}
			}
			m_measureStart = m_measureEnd = m_cursorPos.Word;
			NeedMeasure = true;
		}

		/// <summary>
		/// Removes the text from the start position through the end position inclusive, where
		/// Character is the first selected index and -1 or 0 means the whole start word. The outer
		/// words are joined when neither end is whitespace or a break.
		/// </summary>
		internal void DeleteSelectedText()
		{
			if(m_selectionStart.Word.Equals(m_selectionEnd.Word))
			{
				string s;
				if(m_selectionStart.Character > 0)
				{
					s = m_selectionStart.Word.Text.Substring(0,m_selectionStart.Character);
				}
				else
				{
					s = "";
				}
				string e = m_selectionStart.Word.Text.Substring(m_selectionEnd.Character + 1);
				m_selectionStart.Word.Text = s + e;
			}
			else
			{
				Word cW;
				if (m_selectionStart.Character <= 0)
				{
					cW = m_selectionStart.Word;
					m_selectionStart.Word = m_selectionStart.Word.Predecessor;
				}
				else
				{
					m_selectionStart.Word.Text = m_selectionStart.Word.Text.Substring(0, m_selectionStart.Character);
					cW = m_selectionStart.Word.Successor;
				}
				if(m_selectionEnd.Character+1 >= m_selectionEnd.Word.Text.Length)
				{
					m_selectionEnd.Word = m_selectionEnd.Word.Successor;
				}
				else
				{
					m_selectionEnd.Word.Text = m_selectionEnd.Word.Text.Substring(m_selectionEnd.Character+1);
				}

				cW.Predecessor = null;
				if(m_selectionStart.Word == null)
				{
					m_words = m_selectionEnd.Word;
					if(m_selectionEnd.Word != null)
					{
						m_selectionEnd.Word.Predecessor.Successor = null;
						m_selectionEnd.Word.Predecessor = null;
					}
				}
				else
				{
					m_selectionStart.Word.Successor = m_selectionEnd.Word;
					if(m_selectionEnd.Word != null)
					{
						m_selectionEnd.Word.Predecessor.Successor = null;
						m_selectionEnd.Word.Predecessor = m_selectionStart.Word;
					}
				}
				// Breaks the links of the removed run so no word outside the list still points
				// into it.
				while(cW != null)
				{
					Word t = cW.Successor;
					cW.Successor = null;
					if(t != null && t.Successor != null)
					{
						t.Successor.Predecessor = null;
					}
					cW = t;
				}
				if(m_selectionStart.Word != null)
				{
					if(m_selectionStart.Word.Text != " " && m_selectionStart.Word.Text != "\n" && m_selectionStart.Word.Text != "\t" &&
						m_selectionEnd.Word != null && m_selectionEnd.Word.Text != " " && m_selectionEnd.Word.Text != "\n" && m_selectionEnd.Word.Text != "\t" )
					{
						m_selectionStart.Word.Text += m_selectionEnd.Word.Text;
						Word w = m_selectionEnd.Word;
						m_selectionEnd.Word.Predecessor = null;
						m_selectionStart.Word.Successor = m_selectionEnd.Word.Successor;
						if(m_selectionEnd.Word.Successor != null) m_selectionEnd.Word.Successor.Predecessor = m_selectionStart.Word; 
						w.Successor = null;
					}
					m_cursorPos.Word = m_selectionStart.Word;
					m_cursorPos.Character = m_selectionStart.Character;
					if(m_cursorPos.Character >= m_cursorPos.Word.Text.Length)
					{
						m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
					}
				}
				else
				{
					if(m_words == null) m_words = new Word("", Style);
					m_cursorPos.Word = m_words;
					m_cursorPos.Character = -1;
				}
			}
			// The caret goes on the start word when one remains, and remeasuring starts from
			// the caret.
			if(m_selectionStart.Word != null) m_cursorPos.Word = m_selectionStart.Word;
			m_measureStart = m_cursorPos.Word;
			m_selectionStart = m_selectionEnd = null;
			NeedMeasure = true;
		}

		/// <summary>
		/// Maps a view point back to a word and character. The point is unscaled with the graphics
		/// scale and offset, and the line is the first one whose vertical band holds it, or the
		/// last line if none does.
		/// </summary>
		private CursorLocation LocateCursor(ScaledGraphics e, Point point)
		{
			CursorLocation cl = new CursorLocation();
			point.X = (int)(point.X/e.Scale - e.XOff);
			point.Y = (int)(point.Y/e.Scale - e.YOff);
			Line l = (Line)m_lines[0];
			for(int i = 0; i < m_lines.Count; i++)
			{
				l = (Line)m_lines[i];
				if(point.Y >= l.LineStart && point.Y <= l.LineStart + l.LineSpacing)
				{
					break;
				}
			}
			// Below the last line, which ends in a break, the caret goes on that break.
			if(point.Y > l.LineStart + l.LineSpacing && l.EndWord.Text == "\n")
			{
				cl.Word = l.EndWord;
				cl.Character = 0;
			}
			else
			{
				Word w = l.StartWord;
				int i = -1;
				while(w.Equals(l.EndWord) == false)
				{
					if(point.X >= w.Dimensions.X && point.X <= w.Dimensions.Right)
					{
						for(i = 0; i < w.Text.Length; i++)
						{
							StringFormat sf = new StringFormat();
							CharacterRange[] cr = {new CharacterRange(0,i)};
							sf.SetMeasurableCharacterRanges(cr);
							Region[] rgn = new Region[1];
							rgn = e.Graphics.MeasureCharacterRanges(w.Text, w.Style.FontDescriptor.Font, w.Dimensions, sf);
							RectangleF bounds = rgn[0].GetBounds(e.Graphics);
							if(point.X <= bounds.Right)
							{
								cl.Word = w;
								// Character i-1 places the caret before the character whose right
								// edge first passes the point.
								cl.Character = i-1; 
								return cl;
							}
							sf.Dispose();
						}
					}
					else if(point.X < w.Dimensions.X)
					{
						if(w.Equals(l.StartWord))
						{
							cl.Word = w;
							cl.Character = -1;
						}
						else
						{
							cl.Word = w.Predecessor;
							cl.Character = w.Predecessor.Text.Length - 1;
						}
						return cl; 
					}
					w = w.Successor;
				}
				if(l.EndWord.Text == "\n" && l.EndWord.Predecessor != null && false == l.StartWord.Equals(l.EndWord))
				{
					cl.Word = l.EndWord.Predecessor;
					cl.Character = cl.Word.Text.Length - 1;
				}
				else
				{
					if(point.X >= l.EndWord.Dimensions.X && point.X <= l.EndWord.Dimensions.Right)
					{
						for(i = 0; i < l.EndWord.Text.Length; i++)
						{
							StringFormat sf = new StringFormat();
							CharacterRange[] cr = {new CharacterRange(0,i)};
							sf.SetMeasurableCharacterRanges(cr);
							Region[] rgn = new Region[1];
							rgn = e.Graphics.MeasureCharacterRanges(l.EndWord.Text, l.EndWord.Style.FontDescriptor.Font, l.EndWord.Dimensions, sf);
							RectangleF bounds = rgn[0].GetBounds(e.Graphics);
							if(point.X <= bounds.Right)
							{
								cl.Word = w;
								cl.Character = i-1; 
								return cl;
							}
							sf.Dispose();
						}
					}
					else
					{
						cl.Word = l.EndWord;
						cl.Character = l.EndWord.Text.Length - 1;
					}
				}
			}
			
			if(cl.Word == null)
			{
				cl.Word = l.EndWord;
				cl.Character = l.EndWord.Text.Length - 1;
			}
			return cl;
		}

		private void IncrementCursorPos()
		{
			if(m_cursorPos.Character >= m_cursorPos.Word.Text.Length-1)
			{
				if(m_cursorPos.Word.Successor != null)
				{
					m_cursorPos.Word = m_cursorPos.Word.Successor;
					// Moving right over a break goes to the start of the next word, so a line
					// break takes a single keypress.
					if(m_cursorPos.Word.Text == "\n" && m_cursorPos.Word.Successor != null)
					{
						m_cursorPos.Word = m_cursorPos.Word.Successor;
						m_cursorPos.Character = -1;
					}
					else if(m_cursorPos.Word.Predecessor.Text == "\n")
					{
						m_cursorPos.Character = -1;
					}
					else
					{
						m_cursorPos.Character = 0;
					}
				}
				else
				{
					m_cursorPos.Character = m_cursorPos.Word.Text.Length-1;
				}
			}
			else if(m_cursorPos.Word.Text == "\n" && m_cursorPos.Word.Successor != null)
			{
				m_cursorPos.Word = m_cursorPos.Word.Successor;
				m_cursorPos.Character = -1;
			}
			else
			{
				m_cursorPos.Character++;
			}
		}

		private void CombineWords()
		{
			// Merges the caret word with letter words next to it after a deletion, so "ab","
			// ","cd" becomes "abcd" once the space is removed. This assumes none of these words is
			// empty.
			if(m_cursorPos.Word != null && m_cursorPos.Word.Text.Length >= 1 && IsWordCharacter(m_cursorPos.Word.Text.ToCharArray()[0]) == false) return;
			if(m_cursorPos.Word.Predecessor != null && IsWordCharacter(m_cursorPos.Word.Predecessor.Text.ToCharArray()[0]))
			{
				Word w = m_cursorPos.Word;
				m_cursorPos.Word = m_cursorPos.Word.Predecessor;
				// The caret index moves by the length of the predecessor the word is merged into.
				m_cursorPos.Character = m_cursorPos.Character + m_cursorPos.Word.Text.Length;
				m_cursorPos.Word.Text = m_cursorPos.Word.Text + m_cursorPos.Word.Successor.Text;
				m_cursorPos.Word.Successor = m_cursorPos.Word.Successor.Successor;
				if(m_cursorPos.Word.Successor != null) m_cursorPos.Word.Successor.Predecessor = m_cursorPos.Word;
				w.Predecessor = null;
				w.Successor = null;
			}
			if(m_cursorPos.Word.Successor != null && IsWordCharacter(m_cursorPos.Word.Successor.Text.ToCharArray()[0]))
			{
				Word w = m_cursorPos.Word.Successor;
				m_cursorPos.Word.Text = m_cursorPos.Word.Text + m_cursorPos.Word.Successor.Text;
				m_cursorPos.Word.Successor = m_cursorPos.Word.Successor.Successor;
				if(m_cursorPos.Word.Successor != null) m_cursorPos.Word.Successor.Predecessor = m_cursorPos.Word;
				w.Predecessor = null;
				w.Successor = null;
			}
		}

		private void DecrementCursorPos()
		{
			if(m_cursorPos.Character > 0)
			{
				m_cursorPos.Character--;
			}
			else
			{
				if(m_cursorPos.Word.Predecessor == null)
				{
					m_cursorPos.Character = -1;
				}
				else if(m_cursorPos.Word.Predecessor.Text == "\n")
				{
					if(m_cursorPos.Character == 0)
					{
						m_cursorPos.Character = -1;
					}
					else
					{
						if(m_cursorPos.Word.Predecessor.Predecessor != null && m_cursorPos.Word.Predecessor.Predecessor.Text != "\n")
						{
							m_cursorPos.Word = m_cursorPos.Word.Predecessor.Predecessor;
							m_cursorPos.Character = m_cursorPos.Word.Text.Length - 1;
						}
						else
						{
							m_cursorPos.Word = m_cursorPos.Word.Predecessor;
							m_cursorPos.Character = -1;
						}
					}
				}
				else
				{
					m_cursorPos.Word = m_cursorPos.Word.Predecessor;
					m_cursorPos.Character = m_cursorPos.Word.Text.Length-1;
				}
			}
		}

		private void MoveCursorUp()
		{
			if(m_cursorPos != null && m_cursorPos.Word != null && m_cursorPos.Word.Line > 0)
			{
				// Up and down do not move the caret themselves. They fake a mouse click half a
				// caret height above the caret, or one and a half below it, and the next paint
				// locates the caret from that point.
				m_mouseDownLocation.X = m_mouseUpLocation.X = m_caretLocation.X;
				m_mouseDownLocation.Y = m_mouseUpLocation.Y = m_caretLocation.Y - m_caretHeight/2;
			}
		}

		private void MoveCursorDown()
		{
			if(m_cursorPos != null && m_cursorPos.Word != null && m_cursorPos.Word.Line < m_lines.Count - 1)
			{
				m_mouseDownLocation.X = m_mouseUpLocation.X = m_caretLocation.X;
				m_mouseDownLocation.Y = m_mouseUpLocation.Y = m_caretLocation.Y + m_caretHeight + m_caretHeight/2;
			}
		}

		#endregion
		#region Paint
		protected override void PaintCallback(ScaledGraphics e, RectangleF drawRect, int lowIncrementRow, int highIncrementRow, ref Rectangle displayRectangle)
		{
			Color pC = Style.ForegroundColor;
			Brush regularBrush = new SolidBrush(Style.ForegroundColor);
			Brush hilightBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
			Brush hilightTextBrush = new SolidBrush(Color.FromKnownColor(KnownColor.HighlightText));

			float offset = 0;
			if(lowIncrementRow >= 0)
			{
				// offset is the height of the rows above lowIncrementRow. Every y drawn in this
				// pass is shifted up by it.
				offset = (float)HeightIncrements[lowIncrementRow];
			}
			offset = Section.Document.DToGX(e, offset);

			// Mouse points are stored in element coordinates without the row offset, so it is
			// added back before locating the caret.
			m_mouseDownLocation.Y += (int)offset;
			m_mouseUpLocation.Y += (int)offset;
			if(Selected)
			{
				if(m_mouseUpLocation.X != 0 && m_mouseUpLocation.Y != 0 && InputFocus)
				{
					m_cursorPos = LocateCursor(e, m_mouseUpLocation);
					m_selectionStart = null;
					m_selectionEnd = null;

				}
				if((m_mouseDownLocation != m_mouseUpLocation || m_selectLine) && InputFocus)
				{
					m_selectionStart = LocateCursor(e, m_mouseDownLocation);
					m_selectionEnd = new CursorLocation(m_cursorPos);
					if(m_selectLine)
					{
						if(m_selectionStart.Word.Line == m_selectionEnd.Word.Line)
						{
							Line l = (Line)m_lines[m_selectionEnd.Word.Line];
							m_selectionEnd.Word = l.EndWord;
							m_selectionEnd.Character = l.EndWord.Text.Length - 1;
						}
						m_selectLine = false;
					}
					// Orders the two ends by screen position, then by character within one word,
					// so start always comes before end in the list.
					if((m_selectionEnd.Word.Dimensions.Y < m_selectionStart.Word.Dimensions.Y) ||
						(m_selectionEnd.Word.Dimensions.Y == m_selectionStart.Word.Dimensions.Y &&
						m_selectionEnd.Word.Dimensions.X < m_selectionStart.Word.Dimensions.X))
					{
						CursorLocation swap = new CursorLocation(m_selectionStart);
						m_selectionStart.Word = m_selectionEnd.Word;
						m_selectionStart.Character = m_selectionEnd.Character;
						m_selectionEnd.Word = swap.Word;
						m_selectionEnd.Character = swap.Character;
					}
					else if(m_selectionStart.Word.Equals(m_selectionEnd.Word) && m_selectionEnd.Character < m_selectionStart.Character)
					{
						int swap = m_selectionStart.Character;
						m_selectionStart.Character = m_selectionEnd.Character;
						m_selectionEnd.Character = swap;
					}
				}
				else if(m_doubleClick)
				{
					if(m_selectionStart == null) m_selectionStart = new CursorLocation();
					if(m_selectionEnd == null) m_selectionEnd = new CursorLocation();
					m_selectionStart.Word = m_cursorPos.Word;
					m_selectionStart.Character = 0;
					m_selectionEnd.Word = m_cursorPos.Word;
					m_selectionEnd.Character = m_cursorPos.Word.Text.Length - 1;
				}
			}

			bool processSelect = false;
			for(int i = lowIncrementRow + 1; i <= highIncrementRow; i++)
			{
				Line l = (Line)m_lines[i];
				Word w = l.StartWord;
				float wLeft = 0;
				if(w.Style.BulletStyle != null)
				{
					string bulletStyle = w.Style.BulletStyle;
					if(w.Style.BulletStyle.Contains("@"))
					{
						// Numbered lists replace the '@' with the item number.
						string styleName = w.Style.BulletStyle;
						int n = 1;
						// The item number is 1 plus the number of breaks in same-styled words
						// before this one. For example, the third item in a list has two earlier
						// breaks and gets 3.
						for(Word wS = w.Predecessor;wS != null && wS.Style.BulletStyle == styleName;wS = wS.Predecessor)
						{
							if(wS.Text == "\n")
							{
								n++;
							}
						}
						bulletStyle = bulletStyle.Replace("@", n.ToString());
					}
					e.DrawString(bulletStyle, w.Style.FontDescriptor, regularBrush, new PointF(Section.Document.DToGX(e, drawRect.X + w.Style.LeftMargin) , w.Dimensions.Location.Y - offset));
				}
				while(w != null)
				{
					if(w.Style.ForegroundColor != pC)
					{
						regularBrush.Dispose();
						regularBrush = new SolidBrush(w.Style.ForegroundColor);
						pC = w.Style.ForegroundColor;
					}
					if(m_selectionStart != null && w.Equals(m_selectionStart.Word))
					{
						processSelect = true;
					}
					if(processSelect == true)
					{
						// A partial word is measured character by character and drawn in three
						// layers: plain text, highlight box, then the selected part again in
						// highlight colours. A fully selected word is only boxed and redrawn.
						if(
							(w.Equals(m_selectionStart.Word) && m_selectionStart.Character != 0) ||
							(w.Equals(m_selectionEnd.Word) && m_selectionEnd.Character != m_selectionEnd.Word.Text.Length-1)
							)
						{
							int startChr = 0;
							int endChr = w.Text.Length-1;
							if(w.Equals(m_selectionStart.Word))
							{
								startChr = m_selectionStart.Character;
								if(startChr < 0) startChr = 0;
							}
							if(w.Equals(m_selectionEnd.Word))
							{
								endChr = m_selectionEnd.Character;
							}

							StringFormat sf = new StringFormat();
							CharacterRange[] cr = new CharacterRange[1];
							// Spaces and breaks are measured as "i" so they take up width.
							string s = w.Text.Replace(" ","i").Replace("\n","i");
							if(s != "")
							{
								cr[0] = new CharacterRange(0,1);
								sf.SetMeasurableCharacterRanges(cr);
								Region[] rgn = new Region[1];
								rgn = e.Graphics.MeasureCharacterRanges(s, w.Style.FontDescriptor.Font, new RectangleF(w.Dimensions.X,w.Dimensions.Y, w.Dimensions.Width + 200, w.Dimensions.Height + 200), sf);
								RectangleF beginEntire = rgn[0].GetBounds(e.Graphics);
								float xOff = beginEntire.X - w.Dimensions.X;

								cr[0] = new CharacterRange(startChr, endChr-startChr+1);
								sf.SetMeasurableCharacterRanges(cr);
								rgn = new Region[1];
								rgn = e.Graphics.MeasureCharacterRanges(s, w.Style.FontDescriptor.Font, new RectangleF(w.Dimensions.X,w.Dimensions.Y, w.Dimensions.Width + 200, w.Dimensions.Height + 200), sf);
								RectangleF bounds = rgn[0].GetBounds(e.Graphics);

								RectangleF r = new RectangleF(bounds.X, ((Line)m_lines[i]).LineStart, bounds.Width, ((Line)m_lines[i]).LineSpacing);
								r.Width += 2;
								r.Y -= offset;
								// Each box is clipped to start where the previous one ended, so
								// boxes do not overlap.
								if(wLeft > 0 && r.X != wLeft)
								{
									float t = wLeft - r.X;
									r.Width -= t;
									r.X += t;
								}
								if(w.Text != " " && w.Text != "\n" && w.Text != "\t" && w.Text != "\r")
								{
									e.DrawString(s, w.Style.FontDescriptor, regularBrush, new PointF(w.Dimensions.X, w.Dimensions.Y - offset));
									e.FillRectangle(hilightBrush, Rectangle.Round(r));
									s = w.Text.Replace(" ","i");
									s = s.Substring(startChr, endChr-startChr+1);
									e.DrawString(s, w.Style.FontDescriptor, hilightTextBrush, new PointF(bounds.X - xOff, w.Dimensions.Y - offset));
								}
								else
								{
									e.FillRectangle(hilightBrush, Rectangle.Round(r));
								}
								wLeft = r.Right;
								sf.Dispose();
							}
						}
						else
						{
							RectangleF r = new RectangleF(w.Dimensions.X+2, ((Line)m_lines[i]).LineStart, w.Dimensions.Width - 1, ((Line)m_lines[i]).LineSpacing);
							r.Width += 2;
							r.Y -= offset;
							if(wLeft > 0 && r.X != wLeft)
							{
								float t = wLeft - r.X;
								r.Width -= t;
								r.X += t;
							}
							e.FillRectangle(hilightBrush, Rectangle.Round(r));
							if(w.Text != " " && w.Text != "\n" && w.Text != "\t" && w.Text != "\r")
							{
								e.DrawString(w.Text, w.Style.FontDescriptor, hilightTextBrush, new PointF(w.Dimensions.Location.X, w.Dimensions.Y - offset));
							}
							wLeft = r.Right;
						}
					}
					else
					{
						if(!Section.Document.Printing && w.Status == WordStatus.SpellingError)
						{
							Pen p = new Pen(m_errorUnderline, 3);
							float y = w.Dimensions.Y + w.Dimensions.Height - w.Descent + 1;
							e.DrawLine(p, w.Dimensions.Location.X, y, w.Dimensions.X + w.Dimensions.Width, y);
							p.Dispose();
						}
						if(w.Text != " " && w.Text != "\n" && w.Text != "\t" && w.Text != "\r")
						{
							e.DrawString(w.Text, w.Style.FontDescriptor, regularBrush, new PointF(w.Dimensions.Location.X, w.Dimensions.Y - offset));
						}
					}
					if(processSelect && w.Equals(m_selectionEnd.Word))
					{
						processSelect = false;
					}
					if(w.Equals(l.EndWord))
					{
						w = null;
					}						
					else
					{
						w = w.Successor;
					}
				}
			}
			regularBrush.Dispose();
			hilightBrush.Dispose();
			hilightTextBrush.Dispose();
			if(!Section.Document.Printing && Section.Document.Viewer != null && InputFocus && AllowDataEntry != AllowDataEntry.None)
			{
				if(m_cursorPos.Word == null)
				{
					m_cursorPos.Word = m_words;
					m_cursorPos.Character = -1;
				}
				Color c = Color.Black;
				// The caret is drawn white while a selection exists, against the highlight.
				if(m_selectionEnd != null && m_selectionEnd.Word != null)
				{
					c = Color.White;
				}
				if(m_cursorPos.Character < 0)
				{
					e.DrawLine(new Pen(c), m_cursorPos.Word.Dimensions.X, m_cursorPos.Word.Dimensions.Y, m_cursorPos.Word.Dimensions.X, m_cursorPos.Word.Dimensions.Bottom);
				}
				else if(m_cursorPos.Character == m_cursorPos.Word.Text.Length-1)
				{
					// This check is to see if you are on an empty line...
					if(m_cursorPos.Word.Text == "\n" && m_cursorPos.Word.Successor == null)
					{
						Line l = (Line)m_lines[m_cursorPos.Word.Line];
						Word w = l.StartWord;
						e.DrawLine(new Pen(c), w.Dimensions.Left, w.Dimensions.Y  + l.LineSpacing - offset, w.Dimensions.Left, w.Dimensions.Bottom + l.LineSpacing - offset);
						// The stored caret is in view coordinates and MoveCursorUp and
						// MoveCursorDown use it. The other branches here store the top of the
						// caret word.
						m_caretLocation = new Point((int)e.XOff + (int)w.Dimensions.Left, (int)e.YOff + (int)(w.Dimensions.Y + l.LineSpacing));
						m_caretHeight = (int)m_cursorPos.Word.Dimensions.Height;
					}
					else
					{
						e.DrawLine(new Pen(c), m_cursorPos.Word.Dimensions.Right, m_cursorPos.Word.Dimensions.Y-offset, m_cursorPos.Word.Dimensions.Right, m_cursorPos.Word.Dimensions.Bottom-offset);
						m_caretLocation = new Point((int)e.XOff + (int)m_cursorPos.Word.Dimensions.Right, (int)e.YOff + (int)m_cursorPos.Word.Dimensions.Y);
						m_caretHeight = (int)m_cursorPos.Word.Dimensions.Height;
					}
				}
				else 
				{
					StringFormat sf = new StringFormat();
					CharacterRange[] cr = {new CharacterRange(0,m_cursorPos.Character + 1)};
					sf.SetMeasurableCharacterRanges(cr);
					Region[] rgn = new Region[1];
					string s = m_cursorPos.Word.Text.Replace(" ","i").Replace("\n","i");
					if(s != "")
					{
						RectangleF r = new RectangleF(m_cursorPos.Word.Dimensions.X, m_cursorPos.Word.Dimensions.Y, m_cursorPos.Word.Dimensions.Width + 10, m_cursorPos.Word.Dimensions.Height); 
						rgn = e.Graphics.MeasureCharacterRanges(s, m_cursorPos.Word.Style.FontDescriptor.Font, r, sf);
						RectangleF bounds = rgn[0].GetBounds(e.Graphics);
						e.DrawLine(new Pen(c), bounds.Right, m_cursorPos.Word.Dimensions.Y-offset, bounds.Right, m_cursorPos.Word.Dimensions.Bottom-offset);
						m_caretLocation = new Point((int)e.XOff + (int)bounds.Right, (int)e.YOff + (int)m_cursorPos.Word.Dimensions.Y);
						m_caretHeight = (int)m_cursorPos.Word.Dimensions.Height;
					}					
					sf.Dispose();
				}
			}
			// Printing uses another graphics scale, so the next screen paint must remeasure.
			if(Section.Document.Printing) NeedMeasure = true;
			// Mouse points are cleared after each paint so one click places the caret once. During
			// a drag they are kept so the selection can grow.
			if(m_dragging == false)
			{
				m_mouseDownLocation.X = m_mouseUpLocation.X = 0;
				m_mouseDownLocation.Y = m_mouseUpLocation.Y = 0;
			}
		}
		#endregion

		#region Methods

		public override void Select(DocView viewer, DocElementCollection selections, PointF point, bool shift, System.Windows.Forms.MouseButtons button, PaintInfo paintInfo)
		{
			base.Select(viewer, selections, point, shift, button, paintInfo);
		}

		public override bool Selected
		{
			get{return base.Selected; }
			set 
			{
				if(base.Selected != value)
				{
					base.Selected = value;
					if(value == false)
					{
						m_selectionStart = m_selectionEnd = null;
						// On deselect, the edited words are written back to markup and reparsed
						// for display, and undo history is dropped. On select, raw markup is
						// tokenized and the first undo state is recorded.
						m_text = UnTokenize(m_words, null, null);
						m_words = Tokenize(Section.Document.Parser.ParseDocText(m_text));
						if(m_undoManager != null)
						{
							m_undoManager.Clear();
							m_undoManager = null;
						}
					}
					else
					{
						m_words = Tokenize(m_text);
						m_undoManager = new UndoRedoManager();
						if(m_words != null)
						{
							m_undoManager.SetUndo(new Word(m_words));
						}
						else
						{
							m_undoManager.SetUndo(null);
						}
					}
					NeedMeasure = true;
				}
			}
		}
		#endregion
		#region Html Rendering
		public override void RenderHtml(HtmlTextWriter writer, int lowIncrementRow, int highIncrementRow)
		{
			writer.WriteLine(Section.Document.Parser.ParseDocText(m_text));
		}
		#endregion

		public override void SetModified()
		{
			m_modified = true;
			NeedMeasure = true;
			if(DataSourceDefined == true)
			{
				Section.Document.IsDataModified = true;
			}
			else
			{
				Section.Document.IsModified = true;
			}
			Section.Document.RaiseTextModified(new EventArgs());
		}

		#region Mouse Handling
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			InputFocus = true;
			m_doubleClick = false;
			m_selectionStart = m_selectionEnd = null;
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// A click within the left margin marks a whole-line selection, which the next paint
			// handles.
			if(e.X >= Location.X && e.X <= Location.X + Section.Document.DToGX(null, Style.LeftMargin))
			{
				m_selectLine = true;
			}
			else
			{
				m_selectLine = false;
			}
		}

		public override void OnMouseMove(DocView viewer, MouseEventArgs e)
		{
			base.OnMouseMove(viewer, e);
			if(e.Button == MouseButtons.Left)
			{
				m_mouseUpLocation.X = e.X;
				m_mouseUpLocation.Y = e.Y;
			}
			if(Selected)
			{
				System.Windows.Forms.Cursor.Current = Cursors.IBeam;
			}
			else
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}
		public override void OnDoubleClick(DocView viewer, EventArgs e)
		{
			base.OnDoubleClick(viewer, e);
			m_doubleClick = true;
		}
		#endregion
		#region Serialization
		public override void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			base.Load(parent, version, allowMessageBox);

			foreach(XmlAttribute attr in parent.Attributes)
			{
				switch(attr.Name)
				{
					case "text":
						m_text = attr.Value;
						break;
					case "dataSource":
						m_datasource = attr.Value;
						break;
					case "key":
						m_key = attr.Value;
						break;
					case "useParameters":
						m_useParameters = Boolean.Parse(attr.Value);
						break;
				}
			}
			if(m_datasource != null && m_key != null)
			{
				LoadText();
			}

			// Tokenizes for display after a possible datasource load, so datasource text replaces
			// the stored attribute text.
			m_words = Tokenize(Section.Document.Parser.ParseDocText(m_text));
			NeedMeasure = true;
		}

		public void SelectAll()
		{
			if(m_words != null)
			{
				if(m_selectionStart == null) m_selectionStart = new CursorLocation();
				if(m_selectionEnd == null) m_selectionEnd = new CursorLocation();
				m_selectionStart.Word = m_words;
				m_selectionStart.Character = -1;
				Word p = m_words;
				while(p.Successor != null)
				{
					p = p.Successor;
				}
				m_selectionEnd.Word = p;
				m_selectionEnd.Character = p.Text.Length - 1;
			}
		}
		public override XmlElement Save(XmlElement parent)
		{
			// Document text is persisted here, so it no longer counts as modified. Data-bound text
			// stays modified until SaveData.
			if(m_modified == true && DataSourceDefined == false)
			{
				m_modified = false;
			}
			XmlElement root = base.Save (parent);
			if(m_text != "") root.SetAttribute("text", m_text);
			if(m_datasource != null) root.SetAttribute("dataSource", m_datasource);
			if(m_key != null) root.SetAttribute("key", m_key);
			if(m_useParameters != true) root.SetAttribute("useParameters", m_useParameters.ToString());
			return root;
		}
		#endregion
		#region Copy and Paste
		public void PasteText(string text)
		{
			// Pasted text is plain text: its '<' characters are escaped, and its line breaks are
			// turned into <BR> so Tokenize makes break words from them.
			text = text.Replace("<","&lt;").Replace("\r","").Replace("\n","<BR>");
			Word w, l;
			w = l = Tokenize(text);
			while(l != null && l.Successor != null)
			{
				l = l.Successor;
			}

			if(w != null)
			{
				if(TextSelected())
				{
					DeleteSelectedText();
				}
				if(m_cursorPos.Word != null)
				{
					l.Successor = m_cursorPos.Word.Successor;
					if(l.Successor != null) l.Successor.Predecessor = l;
					m_cursorPos.Word.Successor = w;
					w.Predecessor = m_cursorPos.Word;
				}
				else
				{
					if(m_words != null)
					{
						l.Successor = m_words;
						m_words.Predecessor = l;
					}
					m_words = w;
				}
			}
			if(l != null)
			{
				m_cursorPos.Word = l;
				m_cursorPos.Character = l.Text.Length - 1;
			}
			SetModified();
		}
		public string CopyText()
		{
			if(m_cursorPos == null) return null;

			// With no selection, this copies from the caret word to the end word, which here is
			// the same word. The caret object itself becomes the selection ends.
			if(m_selectionStart == null) m_selectionStart = m_cursorPos;
			if(m_selectionEnd == null) m_selectionEnd = m_cursorPos;
			return UnTokenize(m_words, m_selectionStart.Word, m_selectionEnd.Word);
		}
		#endregion

		public string PlainText
		{
			get
			{
				bool bStart = false;
				bool bEnd = false;
				if(m_selectionStart == null)
				{
					m_selectionStart = m_cursorPos;
					bStart = true;
				}
				if(m_selectionEnd == null)
				{
					m_selectionEnd = m_cursorPos;
					bEnd = true;
				}
				// The start word's text is added once before the loop and again as its first pass.
				// The end word is never added.
				string s = m_selectionStart.Word.Text;
				for(Word p = m_selectionStart.Word; p != null && p != m_selectionEnd.Word; p = p.Successor)
				{
					s += p.Text;
				}
				if(bStart == true) m_selectionStart = null;
				if(bEnd == true) m_selectionEnd = null;
				return s;
			}
		}

		public override bool CanUndo
		{
			// Undo also needs an unsaved change, and Save or SaveData clears that.
			get{return m_modified && m_undoManager != null && m_undoManager.CanUndo;}
		}

		public override bool CanRedo
		{
			get{return m_undoManager != null && m_undoManager.CanRedo;}
		}
	
		public override void Undo()
		{
			if(m_modified && m_undoManager != null && m_undoManager.CanUndo)
			{
				m_words = (Word)m_undoManager.Undo();
				m_cursorPos.Word = m_words;
				m_cursorPos.Character = -1;
				NeedMeasure = true;
			}
		}
		public override void Redo()
		{
			m_words = (Word)m_undoManager.Redo();
			m_cursorPos.Word = m_words;
			m_cursorPos.Character = -1;
			NeedMeasure = true;
		}
		private void UndoAll()
		{
			if(m_undoManager.CanUndo)
			{
				// This restores the first snapshot and makes it the only undo state.
				m_words = (Word)m_undoManager.GetOriginalState();
				m_undoManager.Clear();
				m_undoManager.SetUndo(new Word(m_words));
				NeedMeasure = true;
			}

		}
	}
}
