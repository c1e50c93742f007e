/*
 * Holds one cell calculation, meaning its target tuple, caption, formula and MDX options, and
 * tracks whether it is new, changed or deleted so callers know what must be written back. The
 * setters call SetModified, which moves only a stored, unchanged calculation to modified; callers
 * use SetNotModified after storing it and SetDeleted to remove it. CalculationMdx turns the fields
 * into a CELL CALCULATION clause, and Save and Load write and read them as attributes of one XML
 * element. A rename keeps the earlier caption in OldName until SetNotModified clears it.
 */
using System;
using System.Xml;

namespace CYNEZA.Olap.InvestigatorInternals
{
	/// <summary>
	/// A calculation over a cell region, named by its tuple (the unique name, for example
	/// "([Date].[Calendar].&amp;[2024], [Measures].[Sales Amount])"). Query calculations are
	/// written into the WITH clause; server ones into the cube script (MdxScriptManager).
	/// The pass numbers are -1 when unset.
	/// </summary>
	public class CellCalculation : ICalculatedMemberUI
	{
		private string m_uniqueName;
		private string m_caption;
		/// <summary>
		/// The caption from before the first rename since the last store; null when there was no
		/// rename or the calculation is new.
		/// </summary>
		private string m_oldName;
		/// <summary>
		/// Empty until set; CalculationMdx gives nothing for an empty formula unless ErrorFlag is
		/// set.
		/// </summary>
		private string m_formula = "";
		private string m_condition = "";
		private string m_description = "";
		private bool m_disabled = false;
		/// <summary>
		/// Makes CalculationMdx emit the string "#Error" in place of the formula; unlike the other
		/// setters, its setter doesn't mark the calculation modified.
		/// </summary>
		private bool m_errorFlag = false;
		/// <summary>
		/// -1 means unset; CalculationMdx writes SOLVE_ORDER only when it is above 0, while Save
		/// keeps any value other than -1.
		/// </summary>
		private int m_solveOrder = -1;
		private int m_calculationPassNumber = -1;
		private int m_calculationPassDepth = -1;
		/// <summary>
		/// Starts as New; Load sets ExistingUnmodified.
		/// </summary>
		private ModificationState m_modificationState = ModificationState.New;

		public CellCalculation(string uniqueName)
		{
			m_uniqueName = uniqueName;
		}

		public string UniqueName
		{
			get { return m_uniqueName; }
		}

		/// <summary>
		/// Renaming keeps the first stored caption as OldName, so the script entry can still be
		/// found under it.
		/// </summary>
		public string Caption
		{
			get { return m_caption; }
			set
			{
				if (value != m_caption)
				{
					// An old name is kept only once, only for a non-empty caption and only when
					// the state is not New, because a new calculation has nothing stored under its
					// earlier caption. For example, a stored caption A renamed to B and then to C
					// leaves OldName as A.
					if (m_oldName == null && m_caption != null && m_caption.Length > 0 && m_modificationState != ModificationState.New)
						m_oldName = m_caption;
					m_caption = value;
					SetModified();
				}
			}
		}

		public string OldName
		{
			get { return m_oldName; }
		}

		public string Formula
		{
			get { return m_formula; }
			set
			{
				if (value != m_formula)
				{
					m_formula = value;
					SetModified();
				}
			}
		}

		public string Condition
		{
			get { return m_condition; }
			// Unlike Caption and Formula, this and the following setters mark the calculation
			// modified even when the value is unchanged.
			set { m_condition = value; SetModified(); }
		}

		public string Description
		{
			get { return m_description; }
			set { m_description = value; SetModified(); }
		}

		public bool Disabled
		{
			get { return m_disabled; }
			set { m_disabled = value; SetModified(); }
		}

		public bool ErrorFlag
		{
			get { return m_errorFlag; }
			set { m_errorFlag = value; }
		}

		public int SolveOrder
		{
			get { return m_solveOrder; }
			set { m_solveOrder = value; SetModified(); }
		}

		public int CalculationPassNumber
		{
			get { return m_calculationPassNumber; }
			set { m_calculationPassNumber = value; SetModified(); }
		}

		public int CalculationPassDepth
		{
			get { return m_calculationPassDepth; }
			set { m_calculationPassDepth = value; SetModified(); }
		}

		public ModificationState ModificationState
		{
			get { return m_modificationState; }
			set { m_modificationState = value; }
		}

		public bool IsModified
		{
			// Any state other than ExistingUnmodified and Unknown counts as modified, so New and
			// both deleted states count as well.
			get { return m_modificationState != ModificationState.ExistingUnmodified && m_modificationState != ModificationState.Unknown; }
		}

		public bool IsDeleted
		{
			get { return m_modificationState == ModificationState.Deleted || m_modificationState == ModificationState.NewDeleted; }
		}

		/// <summary>
		/// Same rules as SelectionTreeNode: only a stored, unchanged calculation becomes modified.
		/// </summary>
		private void SetModified()
		{
			// New, deleted and Unknown states are left as they are, so editing a new calculation
			// keeps it New.
			if (m_modificationState == ModificationState.ExistingUnmodified)
				m_modificationState = ModificationState.ExistingModified;
		}

		public void SetNotModified()
		{
			// Called once the calculation is stored: New and ExistingModified become
			// ExistingUnmodified, deleted states stay, and OldName is cleared because the stored
			// name is now the caption.
			if (m_modificationState == ModificationState.ExistingModified || m_modificationState == ModificationState.New)
				m_modificationState = ModificationState.ExistingUnmodified;
			m_oldName = null;
		}

		public void SetDeleted()
		{
			// A new calculation was never stored, so it becomes NewDeleted; any other state
			// becomes Deleted.
			if (m_modificationState == ModificationState.New)
				m_modificationState = ModificationState.NewDeleted;
			else
				m_modificationState = ModificationState.Deleted;
		}

		/// <summary>
		/// The query-scoped definition, for example
		/// "CELL CALCULATION [B3] FOR '(...)' AS '[Measures].[X] * 2', SOLVE_ORDER = 1". Empty for a
		/// deleted calculation or one with no formula yet.
		/// </summary>
		public string CalculationMdx
		{
			get
			{
				// ErrorFlag lets an empty formula through, since the formula is replaced by the
				// error string below.
				if (IsDeleted || m_uniqueName == null || ((m_formula == null || m_formula.Length == 0) && !m_errorFlag))
					return "";
				// Without a caption, the tuple becomes the name: "([A].&[1], [B])" gives
				// "(_A_.&_1__ _B_)".
				string name = (m_caption != null && m_caption.Length > 0) ? m_caption
					: m_uniqueName.Replace("[", "_").Replace("]", "_").Replace(",", "_");
				// The tuple goes inside single quotes as it is, while the formula and condition
				// double their quotes below, so O'Brien becomes O''Brien.
				string mdx = "CELL CALCULATION [" + name + "] FOR '" + m_uniqueName + "' AS ";
				if (m_errorFlag)
					mdx += "'\"#Error\"'";
				else
					mdx += "'" + m_formula.Replace("'", "''") + "'";
				if (m_condition != null && m_condition.Length > 0)
					mdx += ", CONDITION = '" + m_condition.Replace("'", "''") + "'";
				if (m_disabled)
					mdx += ", DISABLED = TRUE";
				if (m_solveOrder > 0)
					mdx += ", SOLVE_ORDER = " + m_solveOrder.ToString();
				// Zero is written for the pass number and depth, unlike solve order, which needs
				// at least 1.
				if (m_calculationPassNumber >= 0)
					mdx += ", CALCULATION_PASS_NUMBER = " + m_calculationPassNumber.ToString();
				if (m_calculationPassDepth >= 0)
					mdx += ", CALCULATION_PASS_DEPTH = " + m_calculationPassDepth.ToString();
				return mdx;
			}
		}

		public XmlElement Save(XmlElement parent)
		{
			// The element is named after the full type name, so renaming or moving the class
			// changes the saved element name.
			XmlElement element = parent.OwnerDocument.CreateElement(GetType().ToString());
			// Appends the element as the last child of parent.
			parent.InsertAfter(element, parent.LastChild);
			element.SetAttribute("uniqueName", m_uniqueName);
			// The caption is written whenever it is not null, and the formula is always written,
			// even when empty.
			if (m_caption != null)
				element.SetAttribute("caption", m_caption);
			element.SetAttribute("formula", m_formula);
			if (m_condition != null && m_condition.Length > 0)
				element.SetAttribute("condition", m_condition);
			if (m_description != null && m_description.Length > 0)
				element.SetAttribute("description", m_description);
			if (m_disabled)
				element.SetAttribute("disabled", m_disabled.ToString());
			if (m_solveOrder != -1)
				element.SetAttribute("solveOrder", m_solveOrder.ToString());
			if (m_calculationPassNumber != -1)
				element.SetAttribute("calculationPassNumber", m_calculationPassNumber.ToString());
			if (m_calculationPassDepth != -1)
				element.SetAttribute("calculationPassDepth", m_calculationPassDepth.ToString());
			return element;
		}

		/// <summary>
		/// Fields are set directly, and the loaded calculation counts as stored and unchanged.
		/// </summary>
		public void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			// Unknown attributes are skipped; a malformed number or boolean makes Parse throw
			// FormatException.
			foreach (XmlAttribute attr in parent.Attributes)
			{
				switch (attr.Name)
				{
					case "uniqueName": m_uniqueName = attr.Value; break;
					case "caption": m_caption = attr.Value; break;
					case "formula": m_formula = attr.Value; break;
					case "condition": m_condition = attr.Value; break;
					case "description": m_description = attr.Value; break;
					case "disabled": m_disabled = bool.Parse(attr.Value); break;
					case "solveOrder": m_solveOrder = int.Parse(attr.Value); break;
					case "calculationPassNumber": m_calculationPassNumber = int.Parse(attr.Value); break;
					case "calculationPassDepth": m_calculationPassDepth = int.Parse(attr.Value); break;
				}
			}
			// Set after the fields, because they are assigned directly and never pass through
			// SetModified.
			m_modificationState = ModificationState.ExistingUnmodified;
		}
	}
}
