namespace CYNEZA.DocModel.Text
{
	/// <summary>
	/// One wrapped line of a DocFormattedText: its first and last word, where it starts, its
	/// height (the largest line spacing of its words), its baseline (their largest descent) and
	/// the right edge words are aligned to.
	/// </summary>
	public class Line
	{
		private Word m_startWord;
		private Word m_endWord;
		private float m_lineStart;
		private float m_lineSpacing;
		private float m_baselineHeight;
		private float m_rightMargin;

		public Line(float rightMargin)
		{
			m_rightMargin = rightMargin;
		}

		public Word StartWord
		{
			get {return m_startWord;}
			set {m_startWord = value;}
		}

		public Word EndWord
		{
			get {return m_endWord;}
			set {m_endWord = value;}
		}

		public float LineStart
		{
			get {return m_lineStart;}
			set {m_lineStart = value;}
		}

		public float LineSpacing
		{
			get {return m_lineSpacing;}
			set {m_lineSpacing = value;}
		}

		public float BaselineHeight
		{
			get {return m_baselineHeight;}
			set {m_baselineHeight = value;}
		}

		public float RightMargin
		{
			get {return m_rightMargin;}
		}

		/// <summary>
		/// The gaps between the words of the line (words less one), over which justified text
		/// spreads its slack.
		/// </summary>
		public int WordCount
		{
			get
			{
				int count = 0;
				for (Word w = m_startWord; w != null && !w.Equals(m_endWord); w = w.Successor)
					count++;
				return count;
			}
		}
	}
}
