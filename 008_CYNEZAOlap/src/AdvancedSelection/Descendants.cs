/*
 * Builds an MDX Descendants set around a member expression: a distance of 0 selects the member's
 * leaves, and any other value selects members that many levels below it. Changing Distance through
 * its property raises InvokeChange, but the constructor and Load assign the field directly and
 * raise nothing. ConfigureTreeControl redraws the selection diagram for the current distance. Save
 * and Load round-trip the distance and member expression as XML attributes, and a distance of 0 is
 * stored by leaving the attribute out.
 */
using System.Xml;

using Microsoft.AnalysisServices.AdomdClient;

using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.AdvancedSelection
{
	//////////////////////
	//
	// Descendants
	//
	//////////////////////
	/// <summary>
	/// Summary description for Descendants.
	/// </summary>
	public class Descendants : Set
	{
		//	CONSTRUCTORS
		public Descendants() // nothing here
		{

		}
		public Descendants(string memberUniqueName) : base(memberUniqueName)
		{

		}

		/// <summary>
		/// Stores the distance without raising a change notification, because the object is still
		/// being built.
		/// </summary>
		public Descendants(string memberUniqueName, int distance) : base(memberUniqueName)
		{
			m_distance = distance;
		}

		//	CLASS/INSTANCE IMPLEMENTATION
		int m_distance;
		public int Distance
		{
			get
			{
				return m_distance;
			}
			set
			{
				// A notification is raised only when the value really differs, so setting the same
				// distance again is silent.
				if(m_distance != value)
				{
					m_distance = value;
					InvokeChange();
				}
			}
		}
		public override string Caption
		{
			get
			{
				return "Descendants";
			}
		}
		public override string Description
		{
			get
			{
				return NLS.GetString(544);
			}
		}
		public override string Mdx
		{
			get
			{
				// With a distance of 0 the result is "Descendants(expr,, LEAVES)"; with 2 it is
				// "Descendants(expr, 2)". Any other value, negatives included, is written into the
				// string unchanged.
				if(m_distance == 0) return "Descendants("+this.MemberExpression+",, LEAVES)";
				else return "Descendants("+this.MemberExpression+", "+m_distance.ToString()+")";
			}
		}

		public override void	ConfigureTreeControl(CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionTreeControl treeControl)
		{
			// Clearing first keeps node states from an earlier distance from showing through. A
			// distance of 0 marks rows 2 and 3, a distance of 1 marks row 2 only, and any other
			// value marks row 3 with R2C5 shown as inherited.
			treeControl.ClearAll();
			if(m_distance == 0)
			{
				treeControl.R1C2.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.SourceNotSelected;
				treeControl.R2C4.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C5.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C6.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R3C4.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R3C5.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R3C6.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
			}
			else if(m_distance == 1)
			{
				treeControl.R1C2.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.SourceNotSelected;
				treeControl.R2C4.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C5.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R2C6.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
			}
			else
			{
				treeControl.R1C2.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.SourceNotSelected;
				treeControl.R2C5.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Inherited;
				treeControl.R3C4.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R3C5.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
				treeControl.R3C6.State = CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionNode.SelectionState.Selected;
			}
		}


		/// <summary>
		/// Save its own parameters and everything necessary to rebuild it from scratch as an element in the XML parent
		/// and return that element.
		/// </summary>
		/// <param name="parent">The element that is to contain this object.</param>
		/// <returns>The Element, or null.</returns>
		public override XmlElement Save(XmlElement parent)
		{
			// The element is named after the runtime type's full name.
			XmlElement node = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			// Inserting after LastChild appends the element as the parent's last child, so saved
			// sets keep their order.
			parent.InsertAfter(node, parent.LastChild);

			//distance
			if(m_distance != 0)
				node.SetAttribute("distance", m_distance.ToString());

			//memberExpression
			node.SetAttribute("memberExpression", MemberExpression);

			// The distance attribute is left out when it is 0. A later Load then leaves m_distance
			// at its current value, which is 0 on a new instance.
			return node;
		}

		/// <summary>
		/// Load its necessary parameters from the file, abort if anything could be wrong.
		/// </summary>
		public override void Load(System.Xml.XmlElement parent, string version, bool allowMessageBox)
		{
			// Attributes other than these two are ignored, and a missing attribute leaves its
			// field unchanged.
			foreach(XmlAttribute att in parent.Attributes)
				switch(att.Name)
				{
					case "distance":
						// int.Parse throws a FormatException on non-numeric text. The field is set
						// directly, so loading raises no change notification.
						m_distance = int.Parse(att.Value);
						break;
					case "memberExpression":
						MemberExpression = att.Value;
						break;
				}
		}
	}
}
