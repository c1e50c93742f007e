/*
 * Describes a PeriodsToDate selection as a Set: it keeps a level expression and a level index next
 * to the base class's member expression, builds the MDX text from them, and marks the matching
 * nodes of the advanced selection tree diagram. Save and Load carry all three values as
 * attributes. The property setters call InvokeChange so listeners learn of edits, while Load sets
 * the fields directly and raises nothing.
 */
using System.Xml;

using CYNEZA.Olap.UI.AdvancedSelection;

namespace CYNEZA.Olap.AdvancedSelection
{
	/// <summary>
	/// Selection built on the MDX PeriodsToDate function: the members of the source member's level
	/// from the start of the ancestor period (the level LevelIndex steps up) to the source member.
	/// </summary>
	public class PeriodsToDate : Set
	{
		/// <summary>
		/// Holds the level expression text as given; Mdx inserts it unchanged.
		/// </summary>
		private string m_levelUniqueName;
		/// <summary>
		/// How many levels above the source member the period level lies; 1 is the parent's level.
		/// </summary>
		private int m_levelIndex = 1;

		#region Constructor
		public PeriodsToDate() {}

		public PeriodsToDate(string memberUniqueName, string levelExpression) : base(memberUniqueName)
		{
			// This form leaves LevelIndex at its default of 1.
			m_levelUniqueName = levelExpression;
		}

		public PeriodsToDate(string memberUniqueName, string levelExpression, int levelIndex) : base(memberUniqueName)
		{
			m_levelUniqueName = levelExpression;
			m_levelIndex = levelIndex;
		}
		#endregion

		#region Properties
		public string LevelExpression
		{
			get { return m_levelUniqueName; }
			set
			{
				m_levelUniqueName = value;
				// Raised on every assignment, even of an equal value, unlike LevelIndex, which
				// raises only on a real change.
				this.InvokeChange();
			}
		}

		public int LevelIndex
		{
			get { return m_levelIndex; }
			set
			{
				if (m_levelIndex != value)
				{
					m_levelIndex = value;
					this.InvokeChange();
				}
			}
		}

		public override string Caption
		{
			get { return "Periods To Date"; }
		}

		public override string Description
		{
			get { return "The members from the start of the chosen level's period up to the member."; }
		}

		/// <summary>
		/// For example level [Date].[Calendar].[Year] and member M give
		/// "PeriodsToDate([Date].[Calendar].[Year], M)".
		/// </summary>
		public override string Mdx
		{
			// Neither part is quoted or checked, so both must already be valid MDX text.
			get { return "PeriodsToDate(" + m_levelUniqueName + ", " + this.MemberExpression + ")"; }
		}
		#endregion

		#region Methods
		public override void ConfigureTreeControl(AdvancedSelectionTreeControl treeControl)
		{
			// ClearAll comes first so no states from an earlier configuration remain, then R2C9 is
			// marked as the source.
			treeControl.ClearAll();
			treeControl.R2C9.State = AdvancedSelectionNode.SelectionState.SourceSelected;
			// An index of 1 or less, including 0 and negative values, takes the first layout: R1C3
			// inherited with R2C7 and R2C8 selected. An index of 2 or more, for example 3, takes
			// the second: R0C1 inherited and R2C1 to R2C8 selected.
			if (m_levelIndex <= 1)
			{
				treeControl.R1C3.State = AdvancedSelectionNode.SelectionState.Inherited;
				treeControl.R2C7.State = AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C8.State = AdvancedSelectionNode.SelectionState.Selected;
			}
			else
			{
				treeControl.R0C1.State = AdvancedSelectionNode.SelectionState.Inherited;
				treeControl.R2C1.State = AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C2.State = AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C3.State = AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C4.State = AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C5.State = AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C6.State = AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C7.State = AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C8.State = AdvancedSelectionNode.SelectionState.Selected;
			}
		}

		public override XmlElement Save(XmlElement parent)
		{
			// Appended as the parent's last child, with the runtime type's full name as its
			// element name.
			XmlElement xeFunction = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(xeFunction, parent.LastChild);
			xeFunction.SetAttribute("levelExpression", m_levelUniqueName);
			xeFunction.SetAttribute("levelIndex", m_levelIndex.ToString());
			xeFunction.SetAttribute("memberExpression", this.MemberExpression);
			return xeFunction;
		}

		public override void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			// Attributes that are absent leave the current values, so a new instance loaded
			// without levelIndex keeps 1.
			foreach (XmlAttribute attribute in parent.Attributes)
			{
				switch (attribute.Name)
				{
					case "levelExpression":
						m_levelUniqueName = attribute.Value;
						break;
					case "levelIndex":
						// Text that is not a whole number makes int.Parse throw.
						m_levelIndex = int.Parse(attribute.Value);
						break;
					case "memberExpression":
						this.MemberExpression = attribute.Value;
						break;
				}
			}
		}
		#endregion
	}
}
