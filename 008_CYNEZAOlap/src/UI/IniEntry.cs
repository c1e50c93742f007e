/*
 * Holds one section, key and value as mutable strings. The constructor stores them as given, and
 * each property reads or replaces its field with no checks.
 */
namespace CYNEZA.Olap.UI
{
	public class IniEntry
	{
		private string m_section;
		private string m_key;
		private string m_value;

		public IniEntry(string section, string key, string value)
		{
			m_key = key;
			m_section = section;
			m_value = value;
		}

		public string Key 
		{
			get 
			{
				return m_key;
			}
			set 
			{
				m_key = value;
			}
		}

		public string Section 
		{
			get 
			{
				return m_section;
			}
			set 
			{
				m_section = value;
			}
		}

		public string Value 
		{
			get 
			{
				return m_value;
			}
			set 
			{
				m_value = value;
			}
		}
	}
}
