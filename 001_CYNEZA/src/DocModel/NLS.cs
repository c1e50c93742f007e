/*
 * Static lookup of localized text from an embedded pipe-separated resource, whose first line names
 * the language columns and whose later lines hold an integer ID followed by one text per column.
 * Setting Culture picks a column and rebuilds two tables: one keyed by ID for GetString, and one
 * keyed by the first text column for Translate. Either lookup loads the current culture on first
 * use. Literal \n and \r sequences in stored text become real line breaks.
 */
namespace CYNEZA.DocModel
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Reflection;
	using CYNEZA.Common.Utils;

	public class NLS
	{
		static private SortedDictionary<int, string> m_stringTable;
		static private SortedDictionary<string, string> m_stringTable2;
		static private CultureInfo m_cultureInfo;
		static bool m_testCulture = false;

		public static string Translate(string enUS)
		{
			if (m_stringTable2 == null)
			{
				Culture = CultureInfo.CurrentCulture;
			}

			// Under any English culture the input comes back as is, with no table lookup.
			if (Culture.Name.StartsWith("en"))
			{
				return enUS;
			}

			if (m_stringTable2 != null && m_stringTable2.ContainsKey(enUS))
			{
				return m_stringTable2[enUS].Replace(@"\n","\n").Replace(@"\r","\r");
			}

			return enUS;
		}
		public static string GetString(int ID)
		{
			if (m_stringTable == null)
			{
				Culture = CultureInfo.CurrentCulture;
			}

			if (m_stringTable != null)
			{
				if (m_stringTable.ContainsKey(ID))
				{
					return m_stringTable[ID].Replace(@"\n","\n").Replace(@"\r","\r");
				}
			}
			// Unknown IDs, or tables that never loaded, give a visible placeholder such as
			// InvalidID(42).
			return "InvalidID(" + ID.ToString() + ")";
		}
		public static string GetString(int ID, string replace1)
		{
			return GetString(ID).Replace("%1",replace1);
		}
		public static string GetString(int ID, string replace1, string replace2)
		{
			return GetString(ID).Replace("%1",replace1).Replace("%2", replace2);
		}
		static public CultureInfo Culture
		{
			get
			{
				return m_cultureInfo;
			}
			set
			{
				try
				{
					char[] chars = new char[1] {'|'};
					int index = -1;
					if ( (m_cultureInfo != null) && (m_cultureInfo.Name == value.Name) )
						// this culture is set we don't need to reload
						return;
					m_cultureInfo = value;

                    StreamReader sr = new StreamReader( Assembly.GetExecutingAssembly().GetManifestResourceStream("DocModel.DocModel.strings"));
					string[] loc = sr.ReadLine().Split(chars);				//get columns..
					for (int i = 1; i < loc.Length; i++)
					{
						string local = loc[i];
						if (m_testCulture)
						{
							// In test mode an xx_ prefix on a column name is ignored, so a column
							// named xx_fr-FR matches culture fr-FR.
							local = local.Replace("xx_", "");
						}
						if (loc[i] == value.Name ||(local == value.Name))
						{
							index = i;
							break;
						}
					}
					// For example, culture de-AT with no de-AT column takes the first column whose
					// name starts with de.
					if (index == -1)
					{
						// just match on the first two letters (i.e en) of the culture..
						for (int i = 1; i < loc.Length; i++)
						{
							if (loc[i].Substring(0,2) == value.Name.Substring(0,2))
							{
								index = i;
								break;
							}
						}
					}
					
					if (index == -1)	// default to the first one..
						index = 1;

					string line = sr.ReadLine();	
					m_stringTable = new SortedDictionary<int, string>();
					m_stringTable2 = new SortedDictionary<string, string>();

					while (null != line)
					{
						string[] parts = line.Split(chars);
						// A repeated ID or a repeated first-column text makes Add throw
						// ArgumentException, which the FileNotFoundException handler below does
						// not catch.
						m_stringTable.Add(int.Parse(parts[0]),parts[index]);
						m_stringTable2.Add(parts[1],parts[index]);
						line = sr.ReadLine();
					}
				}
				catch(FileNotFoundException ex)
				{
					Logger.LogError(ex, CYNEZALogLevel.DisplayAndLog);
				}
			}
		}
	}
}
