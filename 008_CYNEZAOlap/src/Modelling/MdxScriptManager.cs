using System;
using System.IO;
using Microsoft.AnalysisServices;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Common.Utils;

namespace CYNEZA.Olap.Modelling
{
	/// <summary>
	/// Reads, edits and saves the MDX script of a cube.
	/// </summary>
	public class MdxScriptManager
	{
		/// <summary>
		/// Supplies the server connection, the cube name, the dimensions and the collections of
		/// server calculations.
		/// </summary>
		private AdomdInvestigator m_investigator;
		/// <summary>
		/// Holds the whole script text. Edits are spliced into this string and written back to the
		/// server in one piece.
		/// </summary>
		private string m_mdxScript = "";
		/// <summary>
		/// Set when the last attempt to write the script to the server failed.
		/// </summary>
		private bool m_commitFailed = false;

		public MdxScriptManager(AdomdInvestigator investigator)
		{
			m_investigator = investigator;
			// The script is parsed as soon as the manager is built, so server members and cells
			// exist before any edit.
			ReadScript();
		}

		private void ReadScript()
		{
			try
			{
				// The database is chosen by the catalog of the current connection.
				Database db = m_investigator.Server.Databases.GetByName(m_investigator.Server.ConnectionInfo.Catalog);
				Cube cube = null;
				Perspective perspective = null;
				foreach (Cube c in db.Cubes)
				{
					if (perspective != null)
						break;

					// Names are compared without case. A perspective name resolves to its parent
					// cube, because the script belongs to the cube.
					if (c.Name.ToLower() == m_investigator.Cube.ToLower())
					{						
						cube = c;
						break;
					}
					else
					{
						foreach (Perspective p in c.Perspectives)
						{
							if (p.Name.ToLower() == m_investigator.Cube.ToLower())
							{
								cube = c;
								perspective = p;
								break;
							}
						}
					}
				}

				// A cube with no default script starts from a script that holds only the CALCULATE
				// command, with its explanatory comment.
				if (cube.DefaultMdxScript == null)
				{
					m_mdxScript =
						 "/*" + "\n" +
						 "   The CALCULATE command controls the aggregation of leaf cells in the cube." + "\n" +
						 "   If the CALCULATE command is deleted or modified, the data within the cube is affected." + "\n" +
						 "   You should edit this command only if you manually specify how the cube is aggregated." + "\n" +
						 "*/" + "\n" +
						 "CALCULATE;" + "\n" + "\n";
				}
				else
				{
					m_mdxScript = "";
					// Commands are joined with a blank line between them, so the script is handled
					// as one text.
					for (int i=0; i<cube.DefaultMdxScript.Commands.Count; i++)
					{
						if (i > 0)
							m_mdxScript += "\n" + "\n";
						
						m_mdxScript += cube.DefaultMdxScript.Commands[i].Text;
					}
				}

				int start = 0;

				// Parse the calculated members
				int end;
				// Each match is cut off at the next ';', with the ';' left out. The search then
				// resumes from that ';'. If there is no ';', the text runs to one character before
				// the end.
				while ((start = m_mdxScript.ToLower().IndexOf("create member", start)) > 0)
				{
					end = m_mdxScript.IndexOf(';', start);
					if (end < 0)
					{
						end = m_mdxScript.Length-1;
					}
					ParseCalculatedMember(m_mdxScript.Substring(start, end - start));
					start = end;
				}

				start = 0;

				// Parse the cell calculations
				while ((start = m_mdxScript.ToLower().IndexOf("create cell calculation", start)) > 0)
				{
					end = m_mdxScript.IndexOf(';', start);
					if (end < 0)
					{
						end = m_mdxScript.Length-1;
					}
					ParseCellCalculation(m_mdxScript.Substring(start, end - start));
					start = end;
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Error);
			}
		}

		/// <summary>
		/// Restore calculations on server and deletes calculations that have not yet
		/// been saved.
		/// </summary>
		internal void RollBack()
		{
			for (int d=0; d<m_investigator.DimensionCount; d++)
			{
				SelectionTree dim = m_investigator.GetDimension(d);
				while (dim.ServerCalculatedNodes.Count > 0)
				{
					// Always removes the first entry until the collection is empty, so removal
					// never skips items while the collection shrinks.
					dim.RemoveServerCalculatedMember((CalculatedMember)dim.ServerCalculatedNodes.GetByIndex(0));
				}
			}

			while (m_investigator.ServerCalculatedCells.Count > 0)
			{
				m_investigator.RemoveServerCalculatedCell(m_investigator.ServerCalculatedCells.GetByIndex(0));
			}

			// Rereading the script rebuilds the server calculations from the text, so edits that
			// were never committed are dropped.
			ReadScript();
			m_investigator.InvokeChange(EventArgs.Empty);
		}

		private void ParseCalculatedMember(string mdx)
		{
			mdx = mdx.Replace("\n", " ").Replace("\r", "").Replace("\t", " ");
			// 12 is the length of "currentcube.". In "create member currentcube.[M].[X] as 1", the
			// unique name is "[M].[X]".
			int i = mdx.ToLower().IndexOf("currentcube.") + 12;
			int a = mdx.ToLower().IndexOf(" as ");
			string uniqueName = mdx.Substring(i, a - i).Trim();
			// 4 skips " as ". The property parsers then remove their own parts from theRest, so
			// what is left is the formula.
			string theRest = mdx.Substring(a+4);

			// Absent properties come back as -1, or as "" for strings. BuildScript reads the same
			// values as "leave out".
			int visible = ParseInteger("VISIBLE", ref theRest);
			string format = ParseQuotedString("FORMAT_STRING", ref theRest);
			string fontName = ParseQuotedString("FONT_NAME", ref theRest);
			string nonEmptyBehavior = ParseUnquotedString("NON_EMPTY_BEHAVIOR", ref theRest);
			float fontSize = ParseFloat("FONT_SIZE", ref theRest);
			int fontFlags = ParseInteger("FONT_FLAGS", ref theRest);
			int backColor = ParseInteger("BACK_COLOR", ref theRest);
			int foreColor = ParseInteger("FORE_COLOR", ref theRest);
			int solveOrder = ParseInteger("SOLVE_ORDER", ref theRest);

			for (int i2=0; i2<m_investigator.DimensionCount; i2++)
			{
				SelectionTree dim = m_investigator.GetDimension(i2);
				// The member is attached to the first dimension whose hierarchy unique name
				// appears in the text. If that dimension has no matching node, no member is
				// created.
				if (mdx.ToLower().IndexOf(dim.HierarchyUniqueName.ToLower())>=0)
				{
					SelectionTreeNode node = dim.FindNode(uniqueName);
					if (node == null)
						break;

					CalculatedMember member = new CalculatedMember(dim, node.Parent, node.Caption, theRest, CalculatedMember.CalculationLocation.Server);
					member.Visible = visible;
					member.Format = format;
					member.FontName = fontName;
					member.FontSize = fontSize;
					member.FontFlags = fontFlags;
					member.ForegroundColor = foreColor;
					member.BackgroundColor = backColor;
					member.NonEmptyBehavior = nonEmptyBehavior;
					member.SolveOrder = solveOrder;
					member.ModificationState = ModificationState.ExistingUnmodified;
					
					dim.ServerCalculatedNodes.Add(uniqueName, member);
					
					m_investigator.InvokeCalculatedMemberAdded(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(member));

					// Done
					break;
				}
			}
		}

		private void ParseCellCalculation(string mdx)
		{
			// Newlines and tabs become spaces, and double spaces are reduced, so the keyword
			// searches below can rely on single spaces.
			mdx = mdx.Replace("\n", " ").Replace("\r", "").Replace("\t", " ").Replace("  ", " ");
			int start = mdx.ToLower().IndexOf("currentcube.") + 12;
			int end = mdx.ToLower().IndexOf(" for '(");
			// The caption is the text between "currentcube." and " for '(", without its brackets.
			string caption = mdx.Substring(start, end-start).Trim(new char[] {' ', '[', ']'});
			start = mdx.ToLower().IndexOf(")' as ");
			string uniqueName = mdx.Substring(end+4, start-end-2).Trim(new char[] {' ', '\''});
			string theRest = mdx.Substring(start+6);
			CellCalculation member = new CellCalculation(uniqueName);
			member.Caption = caption;
			member.Condition = ParseQuotedString("CONDITION", ref theRest);
			// Only the exact uppercase text "TRUE" sets the calculation to disabled.
			if (ParseUnquotedString("DISABLED", ref theRest) == "TRUE")
				member.Disabled = true;
			else
				member.Disabled = false;
			member.Description = ParseQuotedString("DESCRIPTION", ref theRest); 
			member.CalculationPassNumber = ParseInteger("CALCULATION_PASS_NUMBER", ref theRest);
			member.CalculationPassDepth = ParseInteger("CALCULATION_PASS_DEPTH", ref theRest);
			member.SolveOrder = ParseInteger("SOLVE_ORDER", ref theRest);
			member.Formula = theRest;
			member.ModificationState = ModificationState.ExistingUnmodified;

			m_investigator.ServerCalculatedCells.Add(member.UniqueName, member);
		}

		private string ParseQuotedString(string attributeName, ref string expression)
		{
			// The last occurrence of the attribute name is used. Names are matched without case.
			int start = expression.ToLower().LastIndexOf(attributeName.ToLower());
			if (start < 0)
				return "";
			// The start walks back to the comma before the attribute, so the removal also takes
			// the leading comma.
			int end = start + attributeName.Length;			
			// Go back to a comma
			for (; start >=0; start--)
				if (expression[start] == ',')
					break;
			// Go forward until we're pointing at the first char after the '='
			while (end < expression.Length && (expression[end] == ' ' || expression[end]=='='))
				end++;
			//skip the opening '"'
			string name = "";
			// This skips the opening quote. The value then runs up to the next matching quote.
			char quote = end < expression.Length ? expression[end] : '"';
			end++;
			// Look for a '"'
			for (; end < expression.Length && expression[end] != quote; end++)
				name += expression[end];
			// Look for a comma or a semicolin
			for (; end < expression.Length && (expression[end] != ','&&expression[end]!=';'); end++)
			{}
			// The cut ends before the next ',' or ';'. If no comma was found before the attribute,
			// start is -1 and nothing is removed.
			if (start > 0 && end <= expression.Length)
				expression = expression.Remove(start, end-start);
			return name;
		}

		private int ParseInteger(string attributeName, ref string expression)
		{
			int start = expression.ToLower().LastIndexOf(attributeName.ToLower());
			if (start < 0)
				return -1;
			int end = start + attributeName.Length;			
			// Go back to a comma
			for (; start >=0; start--)
				if (expression[start] == ',')
					break;
			// Go forward until we're pointing at the first char after the '='
			while (end < expression.Length && (expression[end] == ' ' || expression[end]=='='))
				end++;
			string theInt = "";
			// Only digits are collected, so a minus sign is never read. A value with no digits
			// gives -1.
			for (; end < expression.Length && "0123456789".IndexOf(expression[end])>=0; end++)
				theInt += expression[end];
			// Look for a comma or a semicolin
			bool comment = false;
			for (; end < expression.Length && ((expression[end] != ','||comment)&&expression[end]!=';'); end++)
			{
				if (end < expression.Length -2 && expression.Substring(end, 2) == "/*")
					comment = true;
				if (comment && end < expression.Length -2 && expression.Substring(end, 2) == "*/")
					comment = false;
			}
			if (start > 0 && end <= expression.Length)
				expression = expression.Remove(start, end-start);
			int i=-1;
			if (Int32.TryParse(theInt, out i))
				return i;
			else
				return -1;
		}

		private float ParseFloat(string attributeName, ref string expression)
		{
			int start = expression.ToLower().LastIndexOf(attributeName.ToLower());
			if (start < 0)
				return -1;
			int end = start + attributeName.Length;			
			// Go back to a comma
			for (; start >=0; start--)
				if (expression[start] == ',')
					break;
			// Go forward until we're pointing at the first char after the '='
			while (end < expression.Length && (expression[end] == ' ' || expression[end]=='='))
				end++;
			string theFloat = "";
			// Digits and '.' are collected. float.TryParse reads the text with the current
			// culture's number format.
			for (; end < expression.Length && "0123456789.".IndexOf(expression[end])>=0; end++)
				theFloat += expression[end];
			// Look for a comma or a semicolin
			bool comment = false;
			for (; end < expression.Length && ((expression[end] != ','||comment)&&expression[end]!=';'); end++)
			{
				if (end < expression.Length -2 && expression.Substring(end, 2) == "/*")
					comment = true;
				if (comment && end < expression.Length -2 && expression.Substring(end, 2) == "*/")
					comment = false;
			}
			if (start > 0 && end <= expression.Length)
				expression = expression.Remove(start, end-start);
			float i=-1;
			if (float.TryParse(theFloat, out i))
				return i;
			else
				return -1.0f;
		}

		private string ParseUnquotedString(string attributeName, ref string expression)
		{
			int start = expression.ToLower().LastIndexOf(attributeName.ToLower());
			if (start < 0)
				return "";
			int end = start + attributeName.Length;			
			// Go back to a comma
			for (; start >=0; start--)
				if (expression[start] == ',')
					break;
			// Go forward until we're pointing at the first char after the '='
			while (end < expression.Length && (expression[end] == ' ' || expression[end]=='='))
				end++;
			// The value stops at a comma or at '/', so a trailing comment is not taken into the
			// value.
			string name = "";
			// Read up to a comma or a '/'
			for (; end < expression.Length && expression[end] != ','; end++)
				if (expression[end] == '/')
					break;
				else
					name += expression[end];
			// Look for a comma or a semicolin
			for (; end < expression.Length && (expression[end] != ','&&expression[end]!=';'); end++)
			{}
			if (start > 0 && end <= expression.Length)
				expression = expression.Remove(start, end-start);
			return name;
		}

		public void Clear()
		{
			// Pending edits are offered for saving before the local copies are discarded.
			if (NeedSave)
				SaveAll();

			for (int i=0; i<m_investigator.DimensionCount; i++)
			{
				SelectionTree dim = m_investigator.GetDimension(i);
				while (dim.ServerCalculatedNodes.Count > 0)
				{
					dim.RemoveServerCalculatedMember((CalculatedMember)dim.ServerCalculatedNodes.GetByIndex(0));
				}
			}

			while (m_investigator.ServerCalculatedCells.Count > 0)
			{
				m_investigator.RemoveServerCalculatedCell(m_investigator.ServerCalculatedCells.GetByIndex(0));
			}
		}

		private void UpdateScript(CalculatedMember cm)
		{
			// See if we need to update an existing script
			int pos;
			// A renamed member is found under its old name, so the old definition is replaced and
			// not duplicated.
			if (cm.OldUniqueName != null)
				 pos = m_mdxScript.ToLower().IndexOf("create member currentcube." + cm.OldUniqueName.ToLower());
			else
				pos = m_mdxScript.ToLower().IndexOf("create member currentcube." + cm.UniqueName.ToLower());

			// Found script to update
			if (pos>0)
			{
				// Find end of script
				int end = m_mdxScript.IndexOf(';', pos);
				// The replaced span runs from "CREATE MEMBER" up to and including the ';'. The new
				// text supplies its own ';'.
				if (end<0)
					end = m_mdxScript.Length-1;
				// Create new script
				string theScript = m_mdxScript.Substring(0, pos);
				theScript += BuildScript(cm);
				if (end < m_mdxScript.Length)
					theScript += m_mdxScript.Substring(end+1);
				// Remove the old one and add the new one
				m_mdxScript = theScript;
				return;
			}

			// A member with no existing definition is appended after a blank line.
			m_mdxScript += "\n" + "\n";
			m_mdxScript += BuildScript(cm);
		}

		private void UpdateScript(CellCalculation cc)
		{
			// See if we need to update an existing script
			int pos;
			// Cell calculations are found by caption, or by their old name when renamed.
			if (cc.OldName != null)
				 pos = m_mdxScript.ToLower().IndexOf("create cell calculation currentcube.[" + cc.OldName.ToLower() + "]");
			else
				pos = m_mdxScript.ToLower().IndexOf("create cell calculation currentcube.[" + cc.Caption.ToLower() + "]");

			// Found script to update
			if (pos>0)
			{
				// Find end of script
				int end = m_mdxScript.IndexOf(';', pos);
				if (end<0)
					end = m_mdxScript.Length-1;
				// Create new script
				string theScript = m_mdxScript.Substring(0, pos);
				theScript += BuildScript(cc);
				if (end < m_mdxScript.Length)
					theScript += m_mdxScript.Substring(end+1);
				// Remove the old one and add the new one
				m_mdxScript = theScript;
				return;
			}

			m_mdxScript += "\n" + "\n";
			m_mdxScript += BuildScript(cc);
		}

		/// <summary>Constructs a script for a calculated member</summary>
		/// <param name="cm">The member to contruct a script for</param>
		private string BuildScript(CalculatedMember cm)
		{
			// A deleted member builds empty text, so UpdateScript removes its definition from the
			// script.
			if (cm.IsDeleted)
				return "";
			// Start with the header
			string theScript = "CREATE MEMBER CURRENTCUBE." + cm.UniqueName + "\n" + " AS ";
			// Add the expression
			if (cm.Formula == null || cm.Formula.Length == 0)
				theScript += "\"\"";
			else
				theScript += cm.Formula;
			// Format
			if (cm.Format != null && cm.Format.Length >0)
			{
				theScript += ", FORMAT_STRING = \"" + cm.Format + "\"";
			}
			// Back color
			if (cm.BackgroundColor >= 0)
			{
				theScript += ", BACK_COLOR = " + cm.BackgroundColor.ToString();
			}
			// Fore color
			if (cm.ForegroundColor >= 0)
			{
				theScript += ", FORE_COLOR = " + cm.ForegroundColor.ToString();
			}
			// Font name
			if (cm.FontName.Length > 0)
			{
				theScript += ", FONT_NAME = \"" + cm.FontName + "\"";
			}
			// Font size
			if (cm.FontSize > 0)
			{
				theScript += ", FONT_SIZE = " + cm.FontSize.ToString();
			}
			// Font flags
			if (cm.FontFlags >= 0)
			{
				theScript += ", FONT_FLAGS = " + cm.FontFlags.ToString();
			}
			// Non empty behaviour
			if (cm.NonEmptyBehavior.Length > 0)
			{
				theScript += ", NON_EMPTY_BEHAVIOR = " + cm.NonEmptyBehavior;
			}
			// Visible
			if (cm.Visible >= 0)
			{
				theScript += "," + "\n" + "VISIBLE = " +
					cm.Visible.ToString();
			}
			// Solve order
			if (cm.SolveOrder >= 0)
			{
				theScript += ", SOLVE_ORDER = " + cm.SolveOrder.ToString();
			}
			// Suffix the expression with ';'
			theScript += ";";
			return theScript;
		}

		/// <summary>Constructs a script for a calculated cell</summary>
		/// <param name="cc">The cell to contruct a script for</param>
		private string BuildScript(CellCalculation cc)
		{
			if (cc.IsDeleted)
				return "";
			string theScript = "CREATE CELL CALCULATION CURRENTCUBE.[" + cc.Caption + "]" + "\n" + " FOR '" + cc.UniqueName + "'" + "\n" + " AS ";
			// Add the expression
			if (cc.Formula == null || cc.Formula.Length == 0)
				theScript += "\"\"";
			else
				theScript += cc.Formula;
			// Condition
			if (cc.Condition != null && cc.Condition.Length > 0)
			{
				theScript += ", CONDITION = '" + cc.Condition + "'";
			}
			// Disabled
			if (cc.Disabled)
				theScript += ", DISABLED = TRUE";
			else
				theScript += ", DISABLED = FALSE";

			// Description
			if (cc.Description != null && cc.Description.Length > 0)
			{
				theScript += ", DESCRIPTION = '" + cc.Description + "'";
			}
			// Calculation pass number
			if (cc.CalculationPassNumber >= 0)
			{
				theScript += ", CALCULATION_PASS_NUMBER = " + cc.CalculationPassNumber.ToString();
			}
			// Calculation pass depth
			if (cc.CalculationPassDepth >= 0)
			{
				theScript += ", CALCULATION_PASS_DEPTH = " + cc.CalculationPassDepth.ToString();
			}

			// Solve order
			if (cc.SolveOrder > 0)
			{
				theScript += ", SOLVE_ORDER = " + cc.SolveOrder.ToString();
			}

			// Suffix the expression with ';'
			theScript += ";";
			return theScript;
		}

		/// <summary>Saves the calculated member definitions to the server.</summary>
		private void CommitScript()
		{
			Database db;
			Cube cube = null;
			string mdx;

			try
			{
				db = m_investigator.Server.Databases.GetByName(m_investigator.Server.ConnectionInfo.Catalog);
				foreach (Cube c in db.Cubes)
				{
					if (c.Name.ToLower() == m_investigator.Cube.ToLower())
					{
						cube = c;
						break;
					}
					// A perspective name resolves to its parent cube, as in ReadScript.
					foreach (Perspective p in c.Perspectives)
						if (p.Name.ToLower() == m_investigator.Cube.ToLower())
							cube = c;
					if (cube != null)
						break;
				}

				// See if we're looking at a local or database mdx script
				if (cube.DefaultMdxScript != null)
				{
					mdx = cube.DefaultMdxScript.Commands[0].Text;

					// Save a backup of the script in the Personal folder first
					mdx = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal).ToString();
					// The backup name is the cube name followed by yyMMdd_hhmmss. "hh" is a
					// 12-hour clock.
					mdx += "\\" + cube.Name + System.DateTime.Now.ToString("yyMMdd") + "_" + System.DateTime.Now.ToString("hhmmss") + ".mdxscript";
					using (StreamWriter file = new StreamWriter(mdx))
					{
						file.Write(cube.DefaultMdxScript.Commands[0].Text);
						file.Flush();
						file.Close();
					}
				}
				else
				{
					// A cube without a script gets a new default script holding a single command,
					// which the script is written into below.
					cube.MdxScripts.Add(new MdxScript("DefaultMdxScript", "DefaultMdxScript"));
					cube.MdxScripts[0].DefaultScript = true;
					cube.MdxScripts[0].Commands.Add(new Command());
				}

				// The whole script replaces command 0. The other commands are already joined into it, so they are removed.
				while (cube.DefaultMdxScript.Commands.Count > 1)
					cube.DefaultMdxScript.Commands.RemoveAt(1);
				cube.DefaultMdxScript.Commands[0].Text = m_mdxScript;
				cube.DefaultMdxScript.Update();

				// Now clear the cache
				m_investigator.Server.Execute(
					"<ClearCache xmlns=\"http://schemas.microsoft.com/analysisservices/2003/engine\">" + 
					"<Object><DatabaseID>" + System.Security.SecurityElement.Escape(db.Name) + "</DatabaseID></Object></ClearCache>");
			}
			catch (Exception ex)
			{
				m_commitFailed = true;
				Logger.LogError(ex, CYNEZALogLevel.Error);
			}
		}

		/// <summary>Returns true when there are calculated members to be saved.</summary>
		public bool NeedSave
		{
			get
			{
				for (int i=0; i<m_investigator.DimensionCount; i++)
				{
					SelectionTree dim = m_investigator.GetDimension(i);
					for (int j=0; j<dim.ServerCalculatedNodes.Count; j++)
					{
						CalculatedMember cm = (CalculatedMember)dim.ServerCalculatedNodes.GetByIndex(j);
						if (cm.IsModified)
							return true;
					}
				}

				for (int j=0; j<m_investigator.ServerCalculatedCells.Count; j++)
				{
					CellCalculation cc = m_investigator.ServerCalculatedCells.GetByIndex(j);
					if (cc.IsModified)
						return true;
				}

				return false;
			}
		}

		/// <summary>Save all calculated members and updates the script</summary>
		public Action SaveAll()
		{
			// The default is CancelThis, so nothing is committed unless a dialog returns a save
			// choice.
			Action save = Action.CancelThis;
			bool updated = false;
			// The script before this save's splices, put back when the commit fails.
			string script = m_mdxScript;
			// Loop over the script
			for (int i=0; i<m_investigator.DimensionCount; i++)
			{
				SelectionTree dim = m_investigator.GetDimension(i);
				for (int j=0; j<dim.ServerCalculatedNodes.Count; j++)
				{
					CalculatedMember cm = (CalculatedMember)dim.ServerCalculatedNodes.GetByIndex(j);
					// The user is asked once per modified member until SaveAll or CancelAll is
					// chosen. That choice then applies to everything after it.
					if (cm.IsModified && save != Action.SaveAll && save != Action.CancelAll)
					{
						SaveServerCalculationDialog d = new SaveServerCalculationDialog(cm.Caption);
						d.ShowDialog();
						save = d.SaveAction;
					}
					if (cm.IsModified)
					{
						if (save == Action.SaveAll || save == Action.SaveThis)
						{
							UpdateScript(cm);
							updated = true;
						}
					}
				}
			}

			// Loop over the cell calculations
			for (int j=0; j<m_investigator.ServerCalculatedCells.Count; j++)
			{
				CellCalculation cc = m_investigator.ServerCalculatedCells.GetByIndex(j);
				if (save == Action.CancelAll)
					continue;
				if (cc.IsModified && save != Action.SaveAll)
				{
					{
						SaveServerCalculationDialog d = new SaveServerCalculationDialog(cc.Caption);
						d.ShowDialog();
						save = d.SaveAction;
					}
				}
				// The last answer still applies here. After SaveThis, later cells are written even
				// if they were not asked about.
				if (save == Action.SaveAll || save == Action.SaveThis)
				{
					UpdateScript(cc);
					updated = true;
				}
			}

			// The script is committed when any answer given was a save choice.
			m_commitFailed = false;
			if (updated)
				CommitScript();
			// A failed commit keeps the modified flags and the script as it was, so the edits
			// (renamed ones too, still found by their old names) can be saved again.
			if (m_commitFailed)
			{
				m_mdxScript = script;
				return save;
			}

			m_investigator.InvokeScriptSaved();

			// Now loop the script and make sure all the members are not flagged as modified
			for (int i=0; i<m_investigator.DimensionCount; i++)
			{
				SelectionTree dim = m_investigator.GetDimension(i);
				for (int j=0; j<dim.ServerCalculatedNodes.Count; j++)
				{
					CalculatedMember cm = (CalculatedMember)dim.ServerCalculatedNodes.GetByIndex(j);
					cm.SetNotModified();
				}
			}

			for (int j=0; j<m_investigator.ServerCalculatedCells.Count; j++)
			{
				CellCalculation cc = m_investigator.ServerCalculatedCells.GetByIndex(j);
				cc.SetNotModified();
			}

			return save;
		}

		public enum Action
		{
			SaveThis,
			SaveAll,
			CancelThis,
			CancelAll
		}
	}
}
