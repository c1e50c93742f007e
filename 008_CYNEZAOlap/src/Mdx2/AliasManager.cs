/*
 * Keeps a two-way table of aliases between MDX expressions and short spreadsheet-style labels, and
 * rewrites text with it. AddAlias stores each alias in an ordered list and in two SortedLists, one
 * keyed by MDX text (From) and one by label (To). Automatic aliases are rebuilt lazily: setting
 * the investigator, its Executed event or a Clear marks the table stale, and the next lookup or
 * rewrite calls GenerateMap. GenerateMap drops the Automatic aliases and derives new ones from the
 * investigator's cell set for data cells, header cells and axis dimensions. ApplyAliases turns MDX
 * into labels, while RemoveAliases and MapToken go from labels back to MDX.
 */
using System;
using System.Collections;
using Microsoft.AnalysisServices.AdomdClient;
using CYNEZA.Olap.UI;

namespace CYNEZA.Olap.Mdx2
{
	public class AliasManager  
	{
		/// <summary>
		/// Supplies the cell set and axis layout to GenerateMap; it is set only through
		/// Investigator, so the Executed handler moves with it.
		/// </summary>
		private Investigator m_investigator = null;
		/// <summary>
		/// Holds every alias in insertion order, duplicates included; ApplyAliases walks this list.
		/// </summary>
		private ArrayList m_aliasList = new ArrayList();
		/// <summary>
		/// Maps MDX text to its alias, and the first alias added for a key wins; GetAliasByMdx and
		/// ContainsFromKey read it.
		/// </summary>
		private SortedList m_fromList = new SortedList();
		/// <summary>
		/// Maps a label to its alias, and the first alias added for a key wins; RemoveAliases walks
		/// it in descending key order.
		/// </summary>
		private SortedList m_toList = new SortedList();

		/// <summary>
		/// True when the automatic aliases may be out of date; it starts true so the first lookup
		/// builds them.
		/// </summary>
		private bool m_needGenerate = true;

		internal AliasManager() 
		{
		}

		internal Investigator Investigator
		{
			get { return this.m_investigator; }
			set 
			{
				// Unhooks the old investigator so its later executions no longer mark this table
				// stale.
				if (m_investigator != null)
				{
					m_investigator.Executed -= new EventHandler(this.m_investigator_Executed);
				}
				this.m_investigator = value; 
				if (m_investigator != null)
				{
					m_investigator.Executed += new EventHandler(this.m_investigator_Executed);
				}
				// A new source means the automatic aliases belong to the old cell set.
				this.m_needGenerate = true;
			}
		}

		private void m_investigator_Executed(object sender, EventArgs e)
		{
			// Each execution yields a new cell set, so the next lookup must rebuild the map.
			this.m_needGenerate = true;
		}

		/// <summary>
		/// The first alias added for a given From or To owns that key in the lookup lists; later
		/// duplicates stay in m_aliasList only, so ApplyAliases still applies them.
		/// </summary>
		internal void AddAlias(string from, string to, AliasType type, ReturnType returnType)
		{
			MdxAlias alias = new MdxAlias(from, to, type, returnType);
			m_aliasList.Add(alias);
			// ContainsKey is checked first because SortedList.Add throws on a duplicate key.
			if (!m_fromList.ContainsKey(from))
			{
				m_fromList.Add(alias.From, alias);
			}
			if (!m_toList.ContainsKey(to))
			{
				m_toList.Add(alias.To, alias);
			}
		}

		/// <summary>
		/// Like the overload above, this one checks From and To separately before adding to each
		/// lookup list.
		/// </summary>
		internal void AddAlias(string from, string to, AliasType type, ReturnType returnType, string caption)
		{
			MdxAlias alias = new MdxAlias(from, to, type, returnType, caption);
			m_aliasList.Add(alias);
			if (!m_fromList.ContainsKey(from))
			{
				m_fromList.Add(alias.From, alias);
			}
			if (!m_toList.ContainsKey(to))
			{
				m_toList.Add(alias.To, alias);
			}
		}

		internal System.Collections.ArrayList AliasList
		{
			get 
			{
				// Returns the live list, not a copy, so changes made by callers affect
				// ApplyAliases.
				return m_aliasList;
			}
		}
		
		/// <summary>
		/// Clear all the aliases.
		/// </summary>
		public void Clear()
		{
			// Manual aliases are removed too; the stale flag lets the next lookup rebuild only the
			// automatic ones.
			m_aliasList.Clear();
			m_fromList.Clear();
			m_toList.Clear();
			this.m_needGenerate = true;
		}
		
		/// <summary>
		/// Clear all aliases of a particular type.
		/// </summary>
		/// <param name="type"></param>
		public void Clear(AliasType type)
		{
			// Walks backward so RemoveAt does not shift entries that have not been visited yet.
			for (int i = m_aliasList.Count - 1; i >= 0; i--)
			{
				MdxAlias alias = (MdxAlias)m_aliasList[i];
				if (alias == null || alias.AliasType == type)
				{
					// Removes the lookup entry under this key whatever alias holds it, so an alias
					// of another type that shares the key loses its lookup entry.
					m_fromList.Remove(alias.From);
					m_toList.Remove(alias.To);
					m_aliasList.RemoveAt(i);
				}	
			}
			// When this runs from GenerateMap, the flag is reset to false at the end of that
			// method.
			m_needGenerate = true;
		}

		internal MdxAlias GetAliasByMdx(string mdxexpression)
		{
			if (this.m_needGenerate) 
			{
				this.GenerateMap();
			}
			// Looks up an exact key on the MDX text and returns null when no alias has it.
			if (this.m_fromList.ContainsKey(mdxexpression))
			{
				return ((MdxAlias)this.m_fromList[mdxexpression]);
			}
			return null;
		}

		internal void MapToken(MdxToken token, ref string expression)
		{
			if (this.m_needGenerate) 
			{
				this.GenerateMap();
			}
			string tokenValue = MdxToken.TokenValue(token, ref expression);

			// Matches the token's text against labels as it stands, without the upper-casing that
			// ContainsToKey applies.
			if (m_toList.ContainsKey(tokenValue))
			{
				MdxAlias alias = (MdxAlias)m_toList[tokenValue];
				// A label token is rewritten to carry its MDX expression and is retyped as an MDX
				// expression.
				token.Alias = alias.From;
				token.ReturnType = alias.ReturnType;
				token.Message = alias.ReturnType + " - " + alias.From;
				token.Type = MdxToken.TokenType.MdxExpression;
			}
		}

		internal string ApplyAliases(string text)
		{
			if (m_needGenerate) 
			{
				this.GenerateMap();
			}
			// Null text gives an empty string, but only after the map has been rebuilt.
			if (text == null)
			{
				return "";
			}
			// Aliases are applied in insertion order, so after GenerateMap the data-cell tuples
			// are replaced before the dimension and header aliases. Text produced by one
			// replacement can be matched by a later alias.
			for (int i = 0; i < m_aliasList.Count; i++)
			{
				MdxAlias alias = (MdxAlias)m_aliasList[i];
				text = this.Replace(text, alias.From, alias.To);
			}
			return text;
		}

		private string Replace(string text, string from, string to)
		{
			// Searches without regard to case. A match is replaced only when its left side is the
			// start or an opening character and its right side is the end or a closing character.
			// Example: text A1+A10, from A1, to X gives X+A10 with index 2; the hit at 2 is
			// followed by 1, so it fails; index 3 finds nothing, and the result is X+A10.
			int index = text.ToLower().IndexOf(from.ToLower());
			while (index >= 0)
			{
				bool safe = false;
				bool endSafe = false;
				if (index == 0)
				{
					safe = true;
				}
				else
				{
					string validchars = " (+-*/^{><=,";
					if (validchars.Contains(text[index - 1].ToString()))
					{
						safe = true;
					}
				}
				if (index + from.Length == text.Length)
				{
					endSafe = true;
				}
				else
				{
					string validchars = " )+-*/^}><=,";
					if (validchars.Contains(text[index + from.Length].ToString()))
					{
						endSafe = true;
					}
				}
				if (safe && endSafe)
				{
					text =  text.Substring(0, index) + to + text.Substring(index + from.Length);
					// Skips past the inserted text plus one, so the replacement is not searched
					// again.
					index += to.Length + 1;
				}
				else
				{
					index ++;
				}
				// Once index reaches the last character, the search stops.
				if (index < text.Length - 1)
				{
					index = text.ToLower().IndexOf(from.ToLower(), index);
				}
				else
				{
					index = -1;
				}
			}
			return text;
		}

		internal string RemoveAliases(string text)
		{
			if (m_needGenerate) 
			{
				this.GenerateMap();
			}
			// Descending key order handles a label such as A10 before its prefix A1, because a
			// string sorts after any prefix of itself.
			for (int i = m_toList.Count - 1; i >= 0; i--)
			{
				MdxAlias alias = (MdxAlias)m_toList.GetByIndex(i);   
				// ReplaceActive turns each label back into its MDX expression.
				text = new MdxString(text).ReplaceActive(alias.To, alias.From);
			}
			return text;
		}

		internal bool ContainsToKey(string sKey)
		{
			if (m_needGenerate) 
			{
				this.GenerateMap();
			}
			// Upper-cases the key, so this finds a label only when it is stored in that upper-case
			// form.
			return m_toList.ContainsKey(sKey.ToUpper());
		}

		internal bool ContainsFromKey(string sKey)
		{
			if (m_needGenerate) 
			{
				this.GenerateMap();
			}
			// Unlike ContainsToKey, this does not change the case of the MDX key.
			return m_fromList.ContainsKey(sKey);
		}

		internal MdxAlias GetByToKey(string sKey)
		{
			// Does not rebuild the map. Call ContainsToKey first: IndexOfKey gives -1 for a
			// missing key, and GetByIndex then throws ArgumentOutOfRangeException.
			return (MdxAlias)m_toList.GetByIndex(m_toList.IndexOfKey(sKey.ToUpper()));
		}

		internal MdxAlias GetByFromKey(string sKey)
		{
			// Has the same precondition as GetByToKey, checked here with ContainsFromKey.
			return (MdxAlias)m_fromList.GetByIndex(m_fromList.IndexOfKey(sKey));
		}

		internal string GetMdxExpression(string spreadsheetExpression)
		{
			// Null or empty input gives null; the map is not rebuilt here, so the result reflects
			// the last generation.
			if (spreadsheetExpression == null || spreadsheetExpression.Length == 0)
			{
				return null;
			}
			if (m_toList.ContainsKey(spreadsheetExpression.ToUpper()))
			{
				return ((MdxAlias)m_toList.GetByIndex(m_toList.IndexOfKey(spreadsheetExpression.ToUpper()))).From;  
			}
			return null;
		}

		private void GenerateMap()
		{
			// Returning early leaves m_needGenerate true, so the next lookup tries again.
			if (m_investigator == null)
			{
				return;
			}
			// Tests the exact type, so a subclass of either investigator falls through both
			// branches and only clears the stale flag.
			if (m_investigator.GetType() == typeof(AdomdInvestigator))
			{
				Microsoft.AnalysisServices.AdomdClient.CellSet cellset = ((AdomdInvestigator)m_investigator).CellSet;
				if (cellset == null)
				{
					return;
				}
				this.Clear(AliasType.Automatic);

				// rowDims counts the members per row position and offsets data column labels;
				// columnDims does the same for data rows. Example: two row dimensions and column
				// page 1 of size 10 give column i = 3 the label index 2 + 3 + 10 = 15.
				int rowDims = 0;
				if (cellset.Axes[1].Positions.Count > 0)
				{
					rowDims = cellset.Axes[1].Positions[0].Members.Count;
				}
				int columnDims = 0;
				if (cellset.Axes[0].Positions.Count > 0)
				{
					columnDims = cellset.Axes[0].Positions[0].Members.Count;
				}
				if (cellset.Cells.Count > 0)
				{
					for (int i = 0; i < cellset.Axes[0].Positions.Count; i++)
					{
						string sLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Column, rowDims + i + m_investigator.PageNumberColumn * m_investigator.PageSizeColumn);
						for (int j = 0; j < cellset.Axes[1].Positions.Count; j++)
						{
							string rLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Row, columnDims + j + m_investigator.PageNumberRow * m_investigator.PageSizeRow);
							string cell = sLabel + rLabel;
							// Joins the column members and then the row members by unique name,
							// for example ([A].[x], [B].[y]) with one member on each axis.
							string mdx = "(";
							for (int k = 0; k < cellset.Axes[0].Positions[i].Members.Count; k++)
							{
								if (k > 0)
								{
									mdx += ", ";
								}
								mdx += cellset.Axes[0].Positions[i].Members[k].UniqueName;
							}
							for (int k = 0; k < cellset.Axes[1].Positions[j].Members.Count; k++)
							{
								mdx += ", ";
								mdx += cellset.Axes[1].Positions[j].Members[k].UniqueName;
							}
							mdx += ")";
							this.AddAlias(mdx, cell, AliasType.Automatic, ReturnType.Tuple);
						}
					}
				}
				// Each row-axis dimension i gets column label i plus $, mapped to its hierarchy's
				// CurrentMember; column-axis dimensions get row labels in the same way.
				for (int i = 0; i < m_investigator.RowAxis.DimensionCount; i ++)
				{
					string sLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Column, i) + "$";
					string mdx = m_investigator.RowAxis.GetDimensionByIndex(i).HierarchyUniqueName + ".CurrentMember";
					this.AddAlias(mdx, sLabel, AliasType.Automatic, ReturnType.Dimension);
				}
				for (int i = 0; i < m_investigator.ColumnAxis.DimensionCount; i ++)
				{
					string rLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Row, i) + "$";
					string mdx = m_investigator.ColumnAxis.GetDimensionByIndex(i).HierarchyUniqueName + ".CurrentMember";
					this.AddAlias(mdx, rLabel, AliasType.Automatic, ReturnType.Dimension);
				}
				
				for (int i = 0; i < cellset.Axes[0].Positions.Count; i++)
				{
					// Header labels carry the page offset, as the data cell labels above do.
					string cLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Column, rowDims + i + m_investigator.PageNumberColumn * m_investigator.PageSizeColumn);
					// The member count of position 0 is used for every position i on this axis.
					if (cellset.Axes[0].Positions[0].Members.Count > 0)
					{
						string mdx = "(";
						for (int k = 0; k < cellset.Axes[0].Positions[0].Members.Count; k++)
						{
							if (k > 0)
							{
								mdx += ", ";
							}
							mdx += cellset.Axes[0].Positions[i].Members[k].UniqueName;
						}
						mdx += ")";
						this.AddAlias(mdx, cLabel + "$", AliasType.Automatic, ReturnType.Tuple);
					}

					// Header row j above this column holds member j; its unique name maps to that
					// cell, with the member caption. When one member appears in several header
					// cells, the From lookup keeps only the first cell.
					for (int j = 0; j < cellset.Axes[0].Positions[0].Members.Count; j++)
					{
						string rLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Row, j);
						string cell = cLabel + rLabel;
						string mdx = cellset.Axes[0].Positions[i].Members[j].UniqueName;
						string ss = cellset.Axes[0].Positions[i].Members[j].Caption;
						this.AddAlias(mdx, cell, AliasType.Automatic, ReturnType.Dimension, ss);
					}
				}

				for (int i = 0; i < cellset.Axes[1].Positions.Count; i++)
				{
					string rLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Row, columnDims + i + m_investigator.PageNumberRow * m_investigator.PageSizeRow);
					// A row header gets a tuple alias when it has at least one member, as on the
					// column side above.
					if (cellset.Axes[1].Positions[0].Members.Count > 0)
					{
						string mdx = "(";
						for (int k = 0; k < cellset.Axes[1].Positions[0].Members.Count; k++)
						{
							if (k > 0)
							{
								mdx += ", ";
							}
							mdx += cellset.Axes[1].Positions[i].Members[k].UniqueName;
						}
						mdx += ")";
						this.AddAlias(mdx, rLabel + "$", AliasType.Automatic, ReturnType.Tuple);
					}

					// Header column j to the left of this row holds member j, with no page offset
					// on the column side.
					for (int j = 0; j < cellset.Axes[1].Positions[0].Members.Count; j++)
					{
						string cLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Column, j);
						string cell = cLabel + rLabel;
						string mdx = cellset.Axes[1].Positions[i].Members[j].UniqueName;
						string ss = cellset.Axes[1].Positions[i].Members[j].Caption;

						this.AddAlias(mdx, cell, AliasType.Automatic, ReturnType.Dimension,ss);
					}
				}
			}
			else if (m_investigator.GetType() == typeof(OdboInvestigator))
			{
				// Builds the same kinds of aliases as the ADOMD.NET branch, from an ADOMD cell
				// set.
				ADOMD.CellsetClass cellset = ((OdboInvestigator)m_investigator).CellSet;
				if (cellset == null)
				{
					return;
				}
				this.Clear(AliasType.Automatic);

				int rowDims = 0;
				if (cellset.Axes[1].Positions.Count > 0)
				{
					rowDims = cellset.Axes[1].Positions[0].Members.Count;
				}
				int columnDims = 0;
				if (cellset.Axes[0].Positions.Count > 0)
				{
					columnDims = cellset.Axes[0].Positions[0].Members.Count;
				}
				// This branch needs both axes non-empty, where the ADOMD.NET branch checks the
				// cell count.
				if (cellset.Axes[0].Positions.Count > 0 && cellset.Axes[1].Positions.Count > 0)
				{
					for (int i = 0; i < cellset.Axes[0].Positions.Count; i++)
					{
						string sLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Column, rowDims + i + m_investigator.PageNumberColumn * m_investigator.PageSizeColumn);
						for (int j = 0; j < cellset.Axes[1].Positions.Count; j++)
						{
							string rLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Row, columnDims + j + m_investigator.PageNumberRow * m_investigator.PageSizeRow);
							string cell = sLabel + rLabel;
							string mdx = "(";
							for (int k = 0; k < cellset.Axes[0].Positions[i].Members.Count; k++)
							{
								if (k > 0)
								{
									mdx += ", ";
								}
								mdx += cellset.Axes[0].Positions[i].Members[k].UniqueName;
							}
							for (int k = 0; k < cellset.Axes[1].Positions[j].Members.Count; k++)
							{
								mdx += ", ";
								mdx += cellset.Axes[1].Positions[j].Members[k].UniqueName;
							}
							mdx += ")";
							this.AddAlias(mdx, cell, AliasType.Automatic, ReturnType.Tuple);
						}
					}
				}
				for (int i = 0; i < m_investigator.RowAxis.DimensionCount; i ++)
				{
					string sLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Column, i) + "$";
					string mdx = m_investigator.RowAxis.GetDimensionByIndex(i).HierarchyUniqueName + ".CurrentMember";
					this.AddAlias(mdx, sLabel, AliasType.Automatic, ReturnType.Dimension);
				}
				for (int i = 0; i < m_investigator.ColumnAxis.DimensionCount; i ++)
				{
					string rLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Row, i) + "$";
					string mdx = m_investigator.ColumnAxis.GetDimensionByIndex(i).HierarchyUniqueName + ".CurrentMember";
					this.AddAlias(mdx, rLabel, AliasType.Automatic, ReturnType.Dimension);
				}
				
				for (int i = 0; i < cellset.Axes[0].Positions.Count; i++)
				{
					string cLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Column, rowDims + i + m_investigator.PageNumberColumn * m_investigator.PageSizeColumn);
					string mdx;
				
					// Unlike the ADOMD.NET branch, this adds the header tuple even when the
					// positions have no members, which gives ().
					mdx = "(";
					for (int k = 0; k < cellset.Axes[0].Positions[0].Members.Count; k++)
					{
						if (k > 0)
						{
							mdx += ", ";
						}
						mdx += cellset.Axes[0].Positions[i].Members[k].UniqueName;
					}
					mdx += ")";
					this.AddAlias(mdx, cLabel + "$", AliasType.Automatic, ReturnType.Tuple);
					for (int j = 0; j < cellset.Axes[0].Positions[0].Members.Count; j++)
					{
						string rLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Row, j );
						string cell = cLabel + rLabel;
						mdx = cellset.Axes[0].Positions[i].Members[j].UniqueName;
						string ss = cellset.Axes[0].Positions[i].Members[j].Caption;
						this.AddAlias(mdx, cell, AliasType.Automatic, ReturnType.Dimension, ss);
					}
				}

				for (int i = 0; i < cellset.Axes[1].Positions.Count; i++)
				{
					string rLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Row, columnDims + i + m_investigator.PageNumberRow * m_investigator.PageSizeRow);
					string mdx = "(";
					for (int k = 0; k < cellset.Axes[1].Positions[0].Members.Count; k++)
					{
						if (k > 0)
						{
							mdx += ", ";
						}
						mdx += cellset.Axes[1].Positions[i].Members[k].UniqueName;
					}
					mdx += ")";
					this.AddAlias(mdx, rLabel + "$", AliasType.Automatic, ReturnType.Tuple);
					for (int j = 0; j < cellset.Axes[1].Positions[0].Members.Count; j++)
					{
						string cLabel = CYNEZA.Olap.UI.OlapGridControl.Label(AxisOrientation.Column, j );
						string cell = cLabel + rLabel;

						mdx = cellset.Axes[1].Positions[i].Members[j].UniqueName;
						string ss = cellset.Axes[1].Positions[i].Members[j].Caption;
						this.AddAlias(mdx, cell, AliasType.Automatic, ReturnType.Dimension,ss);
					}
				} 
			}
			// Set last, after Clear(AliasType.Automatic) has set it to true, so the rebuilt map
			// counts as current.
			this.m_needGenerate = false;
		}

	}
	
	/// <summary>
	/// Pairs an MDX expression (From) with its label (To), plus the alias kind, return type and an
	/// optional caption; nothing changes after construction.
	/// </summary>
	internal class MdxAlias
	{
		private string m_from;
		private string m_to;
		private AliasType m_type;
		/// <summary>
		/// Stays null unless the five-argument constructor was used; GenerateMap passes member
		/// captions for header cells.
		/// </summary>
		private string m_caption;
		/// <summary>
		/// Both constructors overwrite this default.
		/// </summary>
		private ReturnType m_returnType = ReturnType.Uninitialized;

		public MdxAlias(string from, string to, AliasType type, ReturnType returnType)
		{
			m_from = from;
			m_to = to;
			m_type = type;
			m_returnType = returnType;
		}

		public MdxAlias(string from, string to, AliasType type, ReturnType returnType, string caption)
		{
			m_from = from;
			m_to = to;
			m_type = type;
			m_returnType = returnType;
			m_caption = caption;
		}

		public string From 
		{ 
			get { return m_from; } 
		}

		public string To 
		{ 
			get { return m_to; } 
		}

		public AliasType AliasType
		{
			get { return m_type; }
		}

		public ReturnType ReturnType
		{
			get { return m_returnType; }
		}

		public string Caption
		{
			get
			{
				return m_caption;
			}
		}

		public override string ToString()
		{
			// Gives FROM: 'from' and then a tab and TO: 'to'.
			return "FROM: '" + m_from + "' \tTO: '" + m_to + "'";
		}
	}
}
