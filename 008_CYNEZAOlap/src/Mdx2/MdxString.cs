using System;
using System.Text;

namespace CYNEZA.Olap.Mdx2
{
	/// <summary>
	/// MDX text whose active part, everything outside "quoted strings" and /* */ or -- comments,
	/// can be edited while the passive part is kept as written.
	/// </summary>
	internal class MdxString
	{
		private string m_text;

		internal MdxString(string text)
		{
			m_text = text;
		}

		/// <summary>
		/// Replaces every occurrence of from in the active text with to. An unterminated string or
		/// comment runs to the end of the text.
		/// </summary>
		internal string ReplaceActive(string from, string to)
		{
			if (m_text == null || from == null || from.Length == 0)
				return m_text;
			StringBuilder result = new StringBuilder();
			int i = 0;
			while (i < m_text.Length)
			{
				int end = -1;
				if (m_text[i] == '"')
				{
					end = m_text.IndexOf('"', i + 1);
				}
				else if (string.CompareOrdinal(m_text, i, "/*", 0, 2) == 0)
				{
					end = m_text.IndexOf("*/", i + 2);
					if (end >= 0)
						end++;
				}
				else if (string.CompareOrdinal(m_text, i, "--", 0, 2) == 0)
				{
					end = m_text.IndexOf('\n', i + 2);
				}
				else if (string.CompareOrdinal(m_text, i, from, 0, from.Length) == 0)
				{
					result.Append(to);
					i += from.Length;
					continue;
				}
				else
				{
					result.Append(m_text[i]);
					i++;
					continue;
				}
				// A passive section is copied whole, up to and including its closing mark.
				if (end < 0)
					end = m_text.Length - 1;
				result.Append(m_text, i, end - i + 1);
				i = end + 1;
			}
			m_text = result.ToString();
			return m_text;
		}

		public override string ToString()
		{
			return m_text;
		}
	}
}
