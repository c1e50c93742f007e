namespace CYNEZA.DocModel.Text
{
	/// <summary>
	/// A position in formatted text: a word and the character in it (-1 before its first).
	/// </summary>
	public class CursorLocation
	{
		private Word m_word;
		private int m_character = -1;

		public CursorLocation()
		{
		}

		public CursorLocation(CursorLocation copy)
		{
			m_word = copy.Word;
			m_character = copy.Character;
		}

		public Word Word
		{
			get {return m_word;}
			set {m_word = value;}
		}

		public int Character
		{
			get {return m_character;}
			set {m_character = value;}
		}
	}
}
