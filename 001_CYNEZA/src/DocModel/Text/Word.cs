using System.Drawing;

namespace CYNEZA.DocModel.Text
{
	/// <summary>
	/// One token of formatted text (a word, a run of spaces, a punctuation character, or the
	/// special tokens "\n" and "\t") in the doubly linked list a DocFormattedText keeps, with its
	/// style and, once measured, its box on the line it was placed on.
	/// </summary>
	public class Word
	{
		private string m_text;
		private Style m_style;
		private Word m_predecessor;
		private Word m_successor;
		private RectangleF m_dimensions;
		private int m_line = -1;				// index of the line the word was placed on, -1 before measuring
		private float m_lineSpacing;
		private float m_descent;
		private WordStatus m_status = WordStatus.OK;

		public Word(string text)
		{
			m_text = text;
		}

		public Word(string text, Style style)
		{
			m_text = text;
			m_style = style;
		}

		/// <summary>
		/// A word with the style of the given word, linked in right after it. Tokenize passes
		/// null for a punctuation character before any word: the word then stands alone and the
		/// caller sets its style.
		/// </summary>
		public Word(string text, Word predecessor)
		{
			m_text = text;
			if (predecessor == null) return;
			m_style = predecessor.Style;
			m_successor = predecessor.Successor;
			if (m_successor != null)
				m_successor.Predecessor = this;
			m_predecessor = predecessor;
			predecessor.Successor = this;
		}

		/// <summary>
		/// A copy of the given word and of all the words after it (an undo snapshot).
		/// </summary>
		public Word(Word copy)
		{
			m_text = copy.Text;
			m_style = copy.Style;
			Word last = this;
			for (Word w = copy.Successor; w != null; w = w.Successor)
			{
				last = new Word(w.Text, last);
				last.Style = w.Style;
			}
		}

		public string Text
		{
			get {return m_text;}
			set {m_text = value;}
		}

		public Style Style
		{
			get {return m_style;}
			set {m_style = value;}
		}

		public Word Predecessor
		{
			get {return m_predecessor;}
			set {m_predecessor = value;}
		}

		public Word Successor
		{
			get {return m_successor;}
			set {m_successor = value;}
		}

		public RectangleF Dimensions
		{
			get {return m_dimensions;}
			set {m_dimensions = value;}
		}

		public int Line
		{
			get {return m_line;}
			set {m_line = value;}
		}

		public float LineSpacing
		{
			get {return m_lineSpacing;}
			set {m_lineSpacing = value;}
		}

		public float Descent
		{
			get {return m_descent;}
			set {m_descent = value;}
		}

		internal WordStatus Status
		{
			get {return m_status;}
		}
	}
}
