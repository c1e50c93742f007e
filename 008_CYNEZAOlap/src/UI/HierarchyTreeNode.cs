/*
 * Defines the nodes of a Windows Forms tree. Each node carries display text, a unique name used as
 * its lookup key, a node kind, an optional SelectionTree and a mouse-over flag, and it can search
 * its subtree by unique name; an empty node type serves as a separator.
 */
using System.Windows.Forms;
using Microsoft.AnalysisServices.AdomdClient;

namespace CYNEZA.Olap.UI
{
	internal class HierarchyTreeNode : TreeNode
	{
		internal enum HierarchyNodeType : short
		{
			DimensionFolder,
			UserHierarchy,
			AttributeHierarchy,
			AttributeHierarchyFolder,
			DisplayFolder,
			MeasureGroup,
			Measure,
			KPIFolder,
			KPIValue,
			KPIGoal,
			KPIStatus,
			KPITrend
		};
		
		private bool m_mouseOver;
		private string m_uniqueName;
		private SelectionTree m_tree;
		/// <summary>
		/// The default is MeasureGroup, but both constructors overwrite it.
		/// </summary>
		private HierarchyNodeType m_nodeType = HierarchyNodeType.MeasureGroup;
		
		internal HierarchyTreeNode(string text, string uniqueName, HierarchyNodeType nodeType)
		{
			Text = text;
			m_uniqueName = uniqueName;
			m_nodeType = nodeType;
		}

		/// <summary>
		/// Only this constructor sets the tree; for nodes built with the other one, SelectionTree
		/// returns null.
		/// </summary>
		internal HierarchyTreeNode(string text, string uniqueName, HierarchyNodeType nodeType, SelectionTree tree)
		{
			Text = text;
			m_uniqueName = uniqueName;
			m_nodeType = nodeType;
			m_tree = tree;
		}

		internal SelectionTree SelectionTree
		{
			get
			{
				return m_tree;
			}
		}

		internal string UniqueName
		{
			get
			{
				return m_uniqueName;
			}
			set
			{
				m_uniqueName = value;
			}
		}
		
		internal HierarchyNodeType NodeType
		{
			get
			{
				return m_nodeType;
			}
		}
		
		internal bool MouseOver
		{
			get
			{
				return m_mouseOver;
			}
			set
			{
				m_mouseOver = value;
			}
		}
		
		/// <summary>
		/// Depth-first, pre-order search of descendants only, not this node itself. It returns the
		/// first match or null, and it skips any child whose exact type isn't HierarchyTreeNode,
		/// together with that child's subtree.
		/// </summary>
		internal HierarchyTreeNode FindNode(string uniqueName)
		{
			HierarchyTreeNode result;
			foreach (TreeNode n in Nodes)
			{
				if (n.GetType() == typeof(HierarchyTreeNode))
				{
					HierarchyTreeNode hn = (HierarchyTreeNode)n;
					if (hn.UniqueName == uniqueName)
					{
						result = hn;
						return result;
					}
					HierarchyTreeNode foundNode = hn.FindNode(uniqueName);
					if (foundNode != null)
					{
						result = foundNode;
						return result;
					}
				}
			}

			return null;
		}

	}

	/// <summary>
	/// A node with no data of its own; FindNode passes over it.
	/// </summary>
	internal class HierarchySeparatorNode : TreeNode
	{
		internal HierarchySeparatorNode()
		{
		}
	}
}
