/*
 * Implements IInvestigatorPlugin as a small sample. The constructor builds the one menu group, and
 * the state properties and SetInvestigator only store what they are given. OnMenuItemClicked
 * reports that stored state in a message box. Every item is enabled and visible, the other menu
 * lists are empty, and calculation edits do nothing.
 */
using System;
using System.Collections.Generic;
using MessageBox = System.Windows.Forms.MessageBox;
using CYNEZA.Olap.Plugin.Api;

namespace CYNEZA.Olap.Plugin.Example
{
	/// <summary>
	/// A plug-in with one ribbon menu group on the Home tab holding one item, which shows what the
	/// Investigator has passed to the plug-in: whether a cube is open and the selection context.
	/// </summary>
	public class ExamplePlugin : IInvestigatorPlugin
	{
		public event EventHandler Change;

		/// <summary>
		/// Filled once in the constructor; RibbonMenuGroups returns this same list on every read.
		/// </summary>
		private List<RibbonMenuGroup> m_ribbonMenuGroups = new List<RibbonMenuGroup>();
		private object m_investigator;
		private bool m_investigatorExists;
		private bool m_cubeExists;
		private bool m_calcBarFocus;
		private SelectionContext m_selectionContext;

		public ExamplePlugin()
		{
			RibbonMenuGroup group = new RibbonMenuGroup(this, "ExamplePluginGroup", MenuTab.Home, "Example plug-in");
			group.Items.Add(new MenuItem(this, "ExamplePluginShowContext", "Show context", null));
			m_ribbonMenuGroups.Add(group);
		}

		public List<RibbonMenuGroup> RibbonMenuGroups { get { return m_ribbonMenuGroups; } }
		/// <summary>
		/// These four return a new empty list on each read, so items added to a result are not
		/// kept.
		/// </summary>
		public List<MenuItem> FieldListHierarchyItems { get { return new List<MenuItem>(); } }
		public List<MenuItem> FieldListMeasureItems { get { return new List<MenuItem>(); } }
		public List<MenuItem> GridContextMenuItems { get { return new List<MenuItem>(); } }
		public List<MenuItem> CellContextMenuItems { get { return new List<MenuItem>(); } }
		/// <summary>
		/// A fixed GUID, the same on every call.
		/// </summary>
		public Guid ID { get { return new Guid("6f1e2a0c-5b7d-4e8a-9c3f-2d4b6a8e0f11"); } }
		public bool InvestigatorExists { get { return m_investigatorExists; } set { m_investigatorExists = value; } }
		public bool CubeExists { get { return m_cubeExists; } set { m_cubeExists = value; } }
		public bool CalcBarFocus { get { return m_calcBarFocus; } set { m_calcBarFocus = value; } }
		public SelectionContext SelectionContext { get { return m_selectionContext; } set { m_selectionContext = value; } }

		public void SetInvestigator(object investigator)
		{
			m_investigator = investigator;
		}

		public void OnMenuItemClicked(MenuItem sender)
		{
			// Member names come before hierarchy names; for example member names "[A].[x]" and
			// "[A].[y]" show as "[A].[x], [A].[y]", and with no context the text is "none".
			string selection = "none";
			if (m_selectionContext != null)
				selection = string.Join(", ", m_selectionContext.MemberUniqueNames != null
					? m_selectionContext.MemberUniqueNames : m_selectionContext.HierarchyUniqueNames);
			// Booleans print as True or False, for example "Cube open: False" when no cube is
			// open.
			MessageBox.Show("Menu item " + sender.ID + "\nInvestigator: " + m_investigatorExists
				+ "\nCube open: " + m_cubeExists + "\nSelection: " + selection, "Example plug-in");
		}

		public bool GetEnabled(MenuItem item)
		{
			return true;
		}

		public bool GetVisible(MenuItem item)
		{
			return true;
		}

		public void OnEditCalculation(string memberUniqueName)
		{
		}
	}
}
