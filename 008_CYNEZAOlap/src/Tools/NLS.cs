namespace CYNEZA.Olap.Tools
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Reflection;
	using CYNEZA.Common.Utils;

	/// <summary>
	/// The Investigator's own string table: loads one column of the pipe-separated embedded table
	/// CYNEZA.Olap.Tools.NLS.strings (first row names cultures, each later row is an ID, the English
	/// text, then one column per culture), in the manner of the document model's NLS.
	/// </summary>
	public class NLS
	{
		// Ids known by name (AdomdAxisLabelCell, MatrixCell). Their numbers are not in the code; these
		// are free ids of this table, but for the Add Attribute items, which OnAddAttribute tells apart
		// by the texts of 185, 381 and 522.
		public const int txtCmDrillDown = 601;
		public const int txtCmDrillUp = 602;
		public const int txtCmIsolate = 603;
		public const int txtCmExclude = 604;
		public const int txtCmExcludeGroup = 605;
		public const int txtCmExcludeGroupColumn = 606;
		public const int txtCmExcludeGroupRow = 607;
		public const int txtCmExcludeGroupDetail = 608;
		public const int txtCmExcludeGroupDetailAll = 609;
		public const int txtCmClearTupleExclusion = 610;
		public const int txtCmClearExclusionsColumn = 611;
		public const int txtCmClearExclusionsRow = 612;
		public const int txtCmSelectFields = 613;
		public const int txtCmInsertColumn = 614;
		public const int txtCmInsertRow = 615;
		public const int txtCmDeleteColumn = 616;
		public const int txtCmDeleteRow = 617;
		public const int txtCmRenameColumn = 618;
		public const int txtCmRenameRow = 619;
		public const int txtCmAttribute = 620;
		public const int txtAttributeCaption = 185;
		public const int txtAttributeUniqueName = 381;
		public const int txtAttributeLevelNumber = 522;
		public const int txtOlapProtectSSDataCell = 624;
		public const int txtOlapUnprotectSSDataCell = 625;
		public const int txtCreateServerCalculation = 626;
		public const int btnSaveToServer = 627;
		public const int msgExpandWarning01 = 628;
		public const int msgExpandWarning02 = 629;
		public const int msgExpandWarningTitle = 630;
		public const int str_CalculationError = 631;

		static private SortedDictionary<int, string> m_stringTable;
		static private SortedDictionary<string, string> m_stringTable2;
		static private CultureInfo m_cultureInfo;

		public static string Translate(string enUS)
		{
			if (m_stringTable == null)
			{
				Culture = CultureInfo.CurrentCulture;
			}
			// Any culture starting with "en" returns the input unchanged.
			if (Culture.Name.StartsWith("en"))
			{
				return enUS;
			}

			if (m_stringTable2.ContainsKey(enUS))
			{
				return m_stringTable2[enUS].Replace(@"\n","\n").Replace(@"\r","\r");
			}

			return enUS;
		}
		public static string GetString(int ID)
		{
			// Lazy load: the first lookup picks up the thread's current culture if none was set.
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
			// Unknown IDs come back as visible text such as "InvalidID(42)".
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

					StreamReader sr = new StreamReader( Assembly.GetExecutingAssembly().GetManifestResourceStream("CYNEZA.Olap.Tools.NLS.strings"));
					string[] loc = sr.ReadLine().Split(chars);				//get columns..
					for (int i = 1; i < loc.Length; i++)
					{
						if (loc[i] == value.Name)
						{
							index = i;
							break;
						}
					}
					if (index == -1)
					{
						// just match on the first two letters (i.e en) of the culture..
						for (int i = 1; i < loc.Length; i++)
						{
							// (the invariant culture has an empty name and takes the first column)
							if (value.Name.Length >= 2 && loc[i].Substring(0,2) == value.Name.Substring(0,2))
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
						m_stringTable.Add(int.Parse(parts[0]),parts[index]);
						// Several ids share one English text (e.g. the three axis banners); the
						// first row of a text is the one Translate uses.
						if (!m_stringTable2.ContainsKey(parts[1]))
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
