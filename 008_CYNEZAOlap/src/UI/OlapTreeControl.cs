/*
 * Shows the members, levels and named sets of a SelectionTree as an owner-drawn Windows Forms
 * tree, and lets the user change their selection states with clicks, modifier keys, the space bar
 * and a context menu. Assigning the SelectionTree property builds the menu once, fills the tree
 * through Populate and refreshes it; members whose children are not loaded get a placeholder child
 * that OnBeforeExpand later replaces with the real children. OnMouseDown and OnKeyDown record the
 * pointer, the clicked node and the held keys, and OnClick reads them to pick a new state. It then
 * calls SetNodeSelectionState, which updates the SelectionTree and ends in SetSelect, which raises
 * ClickTrack and repaints. OnDrawNode paints every row itself and picks each icon from the model
 * state, and the context menu's sixteen entries are addressed by fixed position, so their order in
 * SetMenuItems is relied on elsewhere.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;
using TreeNode = System.Windows.Forms.TreeNode;
using Image = System.Drawing.Image;


using CYNEZA.Olap;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
	public class OlapTreeControl : System.Windows.Forms.TreeView
	{
		/// <summary>
		/// Designer container that owns m_treeImages, created in InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components;
	
		/// <summary>
		/// Icons used by both painting and the menu; Populate uses the numeric indices 3
		/// (ConeGreyGreyGrey16) and 11 (Folder16), while OnDrawNode looks images up by key, so keys
		/// and positions in InitializeComponent must stay paired.
		/// </summary>
		private System.Windows.Forms.ImageList m_treeImages;
		/// <summary>
		/// Model behind the tree; OnClick, ShowMenu, OnDrawNode and the menu handlers dereference
		/// it without a null check, so the SelectionTree property must be set before the user can
		/// interact.
		/// </summary>
		private SelectionTree m_selectionTree;
		/// <summary>
		/// Context menu filled by SetMenuItems; ShowMenu, the SelectionTree setter and the handlers
		/// all refer to its entries by position 0 to 15.
		/// </summary>
		private ContextMenuStrip m_popmenu = new ContextMenuStrip();
		/// <summary>
		/// Last pointer event from OnMouseDown or OnMouseMove (or synthesized by the space-bar
		/// handler); OnClick reads its Button and X, and ShowMenu uses its X and Y as the popup
		/// location.
		/// </summary>
		private System.Windows.Forms.MouseEventArgs m_mouseEventArgs;
		/// <summary>
		/// Set by OnBeforeExpand and OnBeforeCollapse and cleared by OnMouseDown, so OnClick can
		/// tell that the click only expanded or collapsed a node and must not change any selection.
		/// </summary>
		private bool m_expanding;
		/// <summary>
		/// Key state held when the click happens; set in OnKeyDown, cleared in OnKeyUp and at the
		/// end of OnClick, and used by OnClick to choose the Alt, Shift, Ctrl+Shift or Ctrl
		/// behaviour.
		/// </summary>
		private System.Windows.Forms.KeyEventArgs m_keyInfo;
		/// <summary>
		/// Passed through to the AdvancedSelection2 dialog opened from the Advanced menu entry.
		/// </summary>
		private bool m_showApply = true;
		/// <summary>
		/// When true the control hides itself on losing focus, which lets it act as a drop-down
		/// list.
		/// </summary>
		private bool m_combo;
		/// <summary>
		/// Row under the pointer, painted with the hover highlight by OnDrawNode; OnMouseMove and
		/// OnMouseLeave keep it current and invalidate only the affected rows.
		/// </summary>
		private System.Windows.Forms.TreeNode m_mouseOverNode;
		/// <summary>
		/// Top folder that holds the member nodes; Populate nests members under it, the filter-mode
		/// loop stops climbing at it, and the filter dialogs receive it.
		/// </summary>
		private System.Windows.Forms.TreeNode m_membersNode;
		/// <summary>
		/// Chooses the query-driven member list in Populate; changing it through the property
		/// rebuilds the tree.
		/// </summary>
		private bool m_useParameterFilter = false;
		/// <summary>
		/// Node that was selected before the latest mouse down; Shift-click uses it as the anchor
		/// of a range.
		/// </summary>
		private System.Windows.Forms.TreeNode m_lastSelectedNode;
		/// <summary>
		/// Pseudo-member whose Data is null and which toggles SelectAllMembers; created only in
		/// multi-select mode, and compared by reference in painting, clicking and the menu.
		/// </summary>
		private OlapTreeNode m_allNode = null;

		/// <summary>
		/// Raised through SetSelect(true) after a user action changed the selection, so a host can
		/// react to the new selection.
		/// </summary>
		public event EventHandler ClickTrack;


		

		public OlapTreeControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// OwnerDrawAll hands the whole row to OnDrawNode, which draws text, expand glyphs,
			// icons and overlays itself; the ImageList assignment gives nodes their image indices,
			// but the visible icons come from OnDrawNode.
			this.DrawMode = TreeViewDrawMode.OwnerDrawAll;
			this.ImageList = m_treeImages;

		}

		/// <summary>
		/// Builds the sixteen menu entries in a fixed order: 0 NotSelected, 1 Selected, 2
		/// PlusChildren, 3 PlusDescendants, 4 PlusLeaves, 5 Siblings, 6 Children, 7 Descendants, 8
		/// Leaves, 9 LevelMembers, 10 Advanced, 11 clear all, 12 separator, 13 new set, 14 edit
		/// set, 15 delete set. OnPopmenuSelect identifies entries 0 to 11 by comparing their Text
		/// with the same NLS.GetString values, so text, order and handler must be changed together.
		/// </summary>
		private void SetMenuItems()
		{
			// Clearing first keeps a second call from appending a duplicate set of entries and
			// shifting the positions other code depends on.
			m_popmenu.Items.Clear();
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(502), m_treeImages.Images["ConeGreyGreyGrey16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(492), m_treeImages.Images["ConeRedGreyGrey16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(493), m_treeImages.Images["ConeRedGreenGrey16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(494), m_treeImages.Images["ConeRedGreenBlue16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(495), m_treeImages.Images["ConeRedGreyBlue16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(496), m_treeImages.Images["ConeGreyHalfGreenGrey16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(497), m_treeImages.Images["ConeGreyGreenGrey16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(503), m_treeImages.Images["ConeGreyGreenBlue16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(498), m_treeImages.Images["ConeGreyGreyBlue16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(499), m_treeImages.Images["ConeSameLevel16"], new System.EventHandler(this.OnPopmenuSelect)));
			// The Advanced entry carries a "..." suffix, and OnPopmenuSelect compares against the
			// same suffixed text.
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(182) + "...", m_treeImages.Images["ConeAdvanced16"], new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(500), null, new System.EventHandler(this.OnPopmenuSelect)));
			m_popmenu.Items.Add(new ToolStripSeparator());
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(504) + "...", null, new System.EventHandler(this.OnNewSet)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(505) + "...", null, new System.EventHandler(this.OnEditSet)));
			m_popmenu.Items.Add(new ToolStripMenuItem(NLS.GetString(506) + "...", null, new System.EventHandler(this.OnDeleteSet)));

		}

		/// <summary>
		/// Only an actual change triggers RePopulate, so setting the same value again does not
		/// rebuild the tree or lose its expansion state.
		/// </summary>
		public bool UseParameterFilter
		{
			get
			{
				return this.m_useParameterFilter;
			}
			set
			{
				if(m_useParameterFilter != value)
				{
					m_useParameterFilter = value;
					this.RePopulate();
				}
			}
		}

		/// <summary>
		/// Stored only; read when the Advanced dialog is created in OnPopmenuSelect.
		/// </summary>
		public bool ShowApply
		{
			get
			{
				return m_showApply;
			}
			set
			{
				m_showApply = value;
			}
		}

		public SelectionTree SelectionTree
		{
			get
			{
				return m_selectionTree;
			}
			// Assigning a non-null tree builds the menu on first use, rebuilds the nodes and
			// repaints without raising ClickTrack, since loading a tree is not a user selection;
			// assigning null only clears the reference and leaves the existing nodes in place.
			set
			{
				m_selectionTree = value;
				if (m_selectionTree != null)
				{
                    // The count check builds the menu only once across repeated assignments.
                    if (m_popmenu.Items.Count == 0)
                    {
                        SetMenuItems();
                    }
					Populate();
                    SetSelect(false);

                    // For this data source type the PlusLeaves, Siblings, Leaves and Advanced
                    // entries (positions 4, 5, 8 and 10) are hidden; ShowMenu resets visibility
                    // and applies the same rule again each time the menu opens.
                    if (m_selectionTree.Investigator.DataSource.SourceType == DocModel.DataSourceType.cynezaXmlFile)
                    {
                        m_popmenu.Items[4].Visible = false;
                        m_popmenu.Items[5].Visible = false;
                        m_popmenu.Items[8].Visible = false;
                        m_popmenu.Items[10].Visible = false;                                            
                    }

				}
			}
		}


		/// <summary>
		/// Releases the context menu and the image list before the base class disposes the control
		/// itself.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			m_popmenu.Dispose();
			m_treeImages.Dispose();
			
			base.Dispose( disposing );
		}


		/// <summary>
		/// Read-only view of m_expanding for hosts that need to know whether the last click was an
		/// expand or collapse.
		/// </summary>
		public bool Expanding
		{
			get
			{
				return m_expanding;
			}
		}

		public bool Combo
		{
			get
			{
				return m_combo;
			}
			set
			{
				m_combo = value;
			}
		}

		/// <summary>
		/// Public entry point that rebuilds all nodes from the current SelectionTree.
		/// </summary>
		public void RePopulate()
		{
			this.Populate();
		}

		/// <summary>
		/// Discards every node and rebuilds the tree from the model; does nothing when no
		/// SelectionTree is set. In normal mode the top-level order is the members folder,
		/// parentless calculated members, the levels folder (multi-select with an axis) and the
		/// named-sets folder (multi-select), and the set handlers rely on the sets folder being the
		/// last top-level node.
		/// </summary>
		private void Populate()
		{
			if(m_selectionTree != null)
			{
				this.Nodes.Clear();

				// Filter mode applies only when a parameter definition with at least one filter
				// exists; otherwise the normal hierarchy below is built.
				if(m_useParameterFilter && m_selectionTree.ParameterDefinition != null && m_selectionTree.ParameterDefinition.FilterList.Count > 0)
				{
					m_membersNode = new TreeNode(NLS.GetString(409));
					m_membersNode.ImageIndex = m_membersNode.SelectedImageIndex = 11;
					
					this.Nodes.Add(m_membersNode);

					Investigator investigator = m_selectionTree.Investigator;

					// Asks for the filter members on rows with an empty column axis; Hierarchize
					// orders parents before their children, which the depth-based nesting in the
					// loop below relies on, and Distinct drops repeated members.
					string mdx = "SELECT {} ON COLUMNS, Distinct(Hierarchize(" 
						+ m_selectionTree.ParameterDefinition.FilterList.GetMdx(m_selectionTree)
						+ ")) ON ROWS FROM [" + investigator.Cube + "]";
					
					// Members are read only through the AdomdDataSource branch; for any other
					// source type the members folder stays without children.
					if (investigator.DataSource.GetType() == typeof(OdboDataSource))
					{
						OdboDataSource dataSource = (OdboDataSource) investigator.DataSource;
					}
					else if (investigator.DataSource.GetType() == typeof(AdomdDataSource))
					{
						AdomdDataSource dataSource = (AdomdDataSource) investigator.DataSource;
						try
						{

							// Runs the MDX on the source's open connection and reads the member
							// positions of the row axis (Axes[1]).
							Microsoft.AnalysisServices.AdomdClient.AdomdCommand g = new Microsoft.AnalysisServices.AdomdClient.AdomdCommand(mdx, dataSource.Connection);
							Microsoft.AnalysisServices.AdomdClient.CellSet set = (Microsoft.AnalysisServices.AdomdClient.CellSet)g.Execute();

							TreeNode currentNode = m_membersNode;
							TreeNode newNode = null;

							// Depth of the rows currently being attached; it starts at the depth
							// of the first row, so whatever level the query returns first becomes
							// the top level under the members folder.
							int l = 0;

							for(int r = 0; r < set.Axes[1].Positions.Count; r++)
							{

								if(r==0)
								{
									l = set.Axes[1].Positions[r].Members[0].LevelDepth;
								}
								int cl = set.Axes[1].Positions[r].Members[0].LevelDepth;
								string uniqueName = set.Axes[1].Positions[r].Members[0].UniqueName;
								string caption = set.Axes[1].Positions[r].Members[0].Caption;
								string parentUniqueName = null;

								if (set.Axes[1].Positions[r].Members[0].Parent != null)
								{
									parentUniqueName = set.Axes[1].Positions[r].Members[0].Parent.UniqueName;
								}

								// A deeper row nests under the node added just before it. Example:
								// row A at depth 1 is added to the folder; row A1 at depth 2 makes
								// A the current parent, so A1 becomes A's child. A jump of two
								// depths still nests only one level down.
								if(cl > l)
								{
									currentNode = newNode;
									l = cl;
								}

								// A shallower row climbs from the current parent until it reaches
								// the node whose unique name matches the row's parent, or falls
								// back to the members folder when the row has no parent or the
								// climb reaches the top. Example: after A1 (depth 2), row B (depth
								// 1) whose parent is absent goes straight back under the folder.
								if(cl < l)
								{
									bool done = false;

									while(!done)
									{
										if(parentUniqueName == null)
										{
											currentNode = m_membersNode;
											done = true;
										}
										else if(currentNode is OlapTreeNode && ((OlapTreeNode)currentNode).Data.UniqueName == parentUniqueName)
										{
											done = true;
										}
										else if (currentNode.Parent == null || currentNode.Parent.Equals(m_membersNode))
										{
											currentNode = m_membersNode;
											done = true;
										}
										else
										{
											currentNode = currentNode.Parent;
										}
									}
									l = cl;
								}

								// Links the new tree node to the model node with the same unique
								// name, so clicks and painting act on the SelectionTree's own
								// member.
								SelectionTreeNode sn = m_selectionTree.FindNode(uniqueName);

								newNode = new OlapTreeNode(caption, 3, 3, sn);
								// Keying the node by unique name lets collection lookups by key
								// find it.
								newNode.Name = uniqueName;

								currentNode.Nodes.Add(newNode);

							}
						}
						catch(Exception e)
						{
							// A failing query is only logged; any rows already added stay, and the
							// folder is still expanded below.
							CYNEZA.Common.Utils.Logger.LogError(e,CYNEZA.Common.Utils.CYNEZALogLevel.Error);
						}
							
					}

					m_membersNode.Expand();
					// Filter mode ends here, so neither the level nor the set folder is built in
					// it.
					return;
				}

				

				m_membersNode = new TreeNode(NLS.GetString(409));
				m_membersNode.ImageIndex = m_membersNode.SelectedImageIndex = 11;
				
				this.Nodes.Add(m_membersNode);

				// The All node exists only in multi-select mode; with single selection m_allNode
				// keeps its previous value, which is null unless an earlier Populate ran in
				// multi-select mode.
				if (!m_selectionTree.SingleSelect)
				{
					m_allNode = new OlapTreeNode(NLS.GetString(576), 3, 3, null);
                    m_allNode.Name = "AllMembers";
                    m_membersNode.Nodes.Add(m_allNode);
				}


				for(int l = 0; l < m_selectionTree.RootNodes.Count; l++)
				{
					SelectionTreeNode sn = m_selectionTree.RootNodes.GetByIndex(l);

					// Members with children are either built in full, when the model has already
					// loaded their children, or given a "Dummy" child whose Data is null. That
					// placeholder makes the expand glyph appear and lets the node expand, and
					// OnBeforeExpand recognises it by its null Data.
					if(sn.ChildCount > 0)
					{

						if (sn.ChildrenLoaded)
						{
							// Add returns the index of the new node, used to expand it;
							// sn.Expanded is read after AddChildNodes, which may have just set it.
							int n = m_membersNode.Nodes.Add(this.AddChildNodes(sn));

							if(sn.Expanded)
							{
								m_membersNode.Nodes[n].Expand();
							}
						}
						else
						{
							m_membersNode.Nodes.Add(new OlapTreeNode(sn.Caption, 3, 3, new OlapTreeNode[] {new OlapTreeNode("Dummy", 3, 3, null)}, sn));
						}
					}
					else
					{
						m_membersNode.Nodes.Add(new OlapTreeNode(sn.Caption, 3, 3, sn));
					}
				}


				// Calculated members without a parent go at the top level, after the members
				// folder and before the levels folder.
				for(int l = 0; l < m_selectionTree.CalculatedNodes.Count; l++)
				{
					SelectionTreeNode sn = m_selectionTree.CalculatedNodes.GetByIndex(l);

					if(sn.Parent == null)
					{
						this.Nodes.Add(new OlapTreeNode(sn.Caption, 3, 3, sn));
					}
				}

				// The levels folder needs an axis and multi-select mode, and it opens only when at
				// least one level is selected.
				if(m_selectionTree.Axis != null)
				{
					if(!m_selectionTree.SingleSelect)
					{
						TreeNode levelNode = new TreeNode(NLS.GetString(410));
						levelNode.ImageIndex = levelNode.SelectedImageIndex = 11;
						
						this.Nodes.Add(levelNode);

						bool expandThis = false;

						for(int l = 0; l < m_selectionTree.LevelNodes.Count; l++)
						{
							CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode sl = m_selectionTree.LevelNodes.GetByIndex(l);
							levelNode.Nodes.Add(new OlapTreeLevelNode(sl.Caption, sl));
							if(sl.Selected)
							{
								expandThis = true;
							}

						}

						if(expandThis)
						{
							levelNode.Expand();
						}
					}
				}

				// The sets folder is added last, and OnNewSet, OnEditSet and OnDeleteSet find it
				// as Nodes[Nodes.Count - 1]; it is created even with no named sets so new sets
				// have a parent.
				if(!m_selectionTree.SingleSelect)
				{
					TreeNode setNode = new TreeNode(NLS.GetString(408));
					setNode.ImageIndex = setNode.SelectedImageIndex = 11;

					this.Nodes.Add(setNode);

					if(m_selectionTree.NamedSets.Count > 0)
					{
						bool expandThis = false;

						for(int l = 0; l < m_selectionTree.NamedSets.Count; l++)
						{
							// Named sets are walked by position through Values; the folder opens
							// only when at least one set is selected.
							CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet sl = m_selectionTree.NamedSets.Values[l];
							setNode.Nodes.Add(new OlapTreeSetNode(sl.Name, sl));
							if(sl.Selected)
							{
								expandThis = true;
							}

						}

						if(expandThis)
						{
							setNode.Expand();
						}
					}
				}

				m_membersNode.Expand();
			}
		}
		/// <summary>
		/// Builds a tree node for a model member and recurses into children that are already
		/// loaded, giving unloaded ones a placeholder child. As a side effect it sets the model's
		/// Expanded flag on the parent whenever a child is not NotSelected or a child is itself
		/// expanded, so the path to any selection ends up open. Example: root R with a child in
		/// state PlusChildren sets R.Expanded, and Populate then expands R's node.
		/// </summary>
		private OlapTreeNode AddChildNodes(SelectionTreeNode parent)
		{

			OlapTreeNode treeNode = new OlapTreeNode(parent.Caption, 3, 3, parent);

			// When ChildCount is positive but Children is null, the member is returned with no
			// child nodes and so shows no expand glyph.
			if(parent.ChildCount > 0 && parent.Children != null)
			{
				for(int l = 0; l < parent.ChildCount; l++)
				{
					SelectionTreeNode sn = parent.Children.GetByIndex(l);

					if(sn.SelectionState != SelectionState.NotSelected)
					{
						parent.Expanded = true;
					}
					if(sn.ChildCount > 0)
					{
						if(sn.ChildrenLoaded)
						{
							int ll = treeNode.Nodes.Add(this.AddChildNodes(sn));
							
							if(sn.Expanded)
							{
								treeNode.Nodes[ll].Expand();
								parent.Expanded = true;
							}

						}
						else
						{
							treeNode.Nodes.Add(new OlapTreeNode(sn.Caption, 3, 3, new OlapTreeNode[] {new OlapTreeNode("Dummy", 3, 3, null)}, sn));
						}

						
					}
					else
					{
						treeNode.Nodes.Add(new OlapTreeNode(sn.Caption, 3, 3, sn));
					}
				}
			}
			return treeNode;
		}



		/// <summary>
		/// Designer-generated setup: loads the image strip from resources, assigns the key of each
		/// index (Folder16 at 11, the cone icons at 0 to 10 and so on), sets font and row height,
		/// and wires the KeyPress handler that drives space-bar selection.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OlapTreeControl));
            this.m_treeImages = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_treeImages
            // 
            this.m_treeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_treeImages.ImageStream")));
            this.m_treeImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_treeImages.Images.SetKeyName(0, "ConeGreyGreenGrey16");
            this.m_treeImages.Images.SetKeyName(1, "ConeGreyGreenBlue16");
            this.m_treeImages.Images.SetKeyName(2, "ConeGreyGreyBlue16");
            this.m_treeImages.Images.SetKeyName(3, "ConeGreyGreyGrey16");
            this.m_treeImages.Images.SetKeyName(4, "ConeRedGreenGrey16");
            this.m_treeImages.Images.SetKeyName(5, "ConeRedGreenBlue16");
            this.m_treeImages.Images.SetKeyName(6, "ConeRedGreyBlue16");
            this.m_treeImages.Images.SetKeyName(7, "ConeRedGreyGrey16");
            this.m_treeImages.Images.SetKeyName(8, "ConeGreyHalfGreenGrey16");
            this.m_treeImages.Images.SetKeyName(9, "ConeAdvanced16");
            this.m_treeImages.Images.SetKeyName(10, "ConeSameLevel16");
            this.m_treeImages.Images.SetKeyName(11, "Folder16");
            this.m_treeImages.Images.SetKeyName(12, "Level1");
            this.m_treeImages.Images.SetKeyName(13, "Level2");
            this.m_treeImages.Images.SetKeyName(14, "Level3");
            this.m_treeImages.Images.SetKeyName(15, "Level4");
            this.m_treeImages.Images.SetKeyName(16, "Level5");
            this.m_treeImages.Images.SetKeyName(17, "Level6");
            this.m_treeImages.Images.SetKeyName(18, "Level1_Selected");
            this.m_treeImages.Images.SetKeyName(19, "Level2_Selected");
            this.m_treeImages.Images.SetKeyName(20, "Level3_Selected");
            this.m_treeImages.Images.SetKeyName(21, "Level4_Selected");
            this.m_treeImages.Images.SetKeyName(22, "Level5_Selected");
            this.m_treeImages.Images.SetKeyName(23, "Level6_Selected");
            this.m_treeImages.Images.SetKeyName(24, "CollapseNode");
            this.m_treeImages.Images.SetKeyName(25, "ExpandNode");
            this.m_treeImages.Images.SetKeyName(26, "Exclude16");
            this.m_treeImages.Images.SetKeyName(27, "SelectedTick16");
            this.m_treeImages.Images.SetKeyName(28, "NamedSets");
            this.m_treeImages.Images.SetKeyName(29, "FilterSelection16");
            // 
            // OlapTreeControl
            // 
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ItemHeight = 18;
            this.LineColor = System.Drawing.Color.Black;
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OlapTreeControl_KeyPress);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Paints one complete row, because the control is OwnerDrawAll: optional hover highlight
		/// and drop arrow, the text, an expand or collapse glyph 34 pixels left of the text, a
		/// type-specific icon 17 pixels left of it, exclude and tick overlays on that icon, and a
		/// dotted focus rectangle for the selected node.
		/// </summary>
		protected override void OnDrawNode(System.Windows.Forms.DrawTreeNodeEventArgs e)
		{
			base.OnDrawNode(e);
			TreeNode node = e.Node;

			// Only the hovered row gets the rounded gradient from the control's back colour to
			// orange, which is why OnMouseMove invalidates old and new hover rows.
			if(m_mouseOverNode != null && node.Equals(m_mouseOverNode))
			{
				Pen pen = new Pen(Color.FromArgb(255, 171, 63));
				Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new RectangleF(0, node.Bounds.Y, this.ClientRectangle.Width -1, node.Bounds.Height + 3), this.BackColor, Color.FromArgb(255, 171, 63), 90);

				System.Drawing.Drawing2D.GraphicsPath path = DrawingUtils.GetRoundedRectangle(new RectangleF(0, node.Bounds.Y, this.ClientRectangle.Width -1, node.Bounds.Height - 1), 1.5f);
				e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				e.Graphics.FillPath(brush, path);
				e.Graphics.DrawPath(pen, path);
				path.Dispose();

				// The drop arrow appears only on selectable node types; it sits in the right 16
				// pixels that OnClick treats as a right click.
				if(node.GetType() == typeof(OlapTreeNode) || node.GetType() == typeof(OlapTreeLevelNode) || node.GetType() == typeof(OlapTreeSetNode))
					this.DrawSelect(new Rectangle(0, node.Bounds.Y, this.ClientRectangle.Width -1, node.Bounds.Height + 3), e.Graphics);
			}

			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.FormatFlags = StringFormatFlags.NoWrap;

			// Centers the text vertically. Example: with a row height of 18 and a font height
			// rounding up to 14 pixels, topOffset is floor((18 - 14) / 2) = 2.
			int fontSize = (int)Math.Ceiling(this.Font.GetHeight(e.Graphics.DpiY));
			int topOffset = (int)Math.Floor((node.Bounds.Height - fontSize) / 2.0);

			// The text box is widened by 40 pixels past the node's bounds; NoWrap and ellipsis
			// trimming keep longer captions to one line.
			Rectangle newBound = new Rectangle(new Point(node.Bounds.Location.X, node.Bounds.Location.Y + topOffset), new Size(node.Bounds.Width + 40, fontSize));
			e.Graphics.DrawString(node.Text, this.Font, new SolidBrush(System.Drawing.SystemColors.MenuText), newBound, format);

			// Any child counts, including the lazy-load placeholder, so unloaded members still
			// show an expand glyph.
			if (node.Nodes.Count > 0)
			{
				Image img;
				if(!node.IsExpanded)
				{
					img = m_treeImages.Images["ExpandNode"];
				}
				else
				{
					img = m_treeImages.Images["CollapseNode"];
				}

				e.Graphics.DrawImage(img, new Point(node.Bounds.X - 34, node.Bounds.Y + 1));
			}
 

			Image image = null;
			Image exclude = null;
			Image select = null;
			
			// Type tests use exact GetType comparisons, so a subclass of any of these node types
			// falls through and gets no icon.
			if(node.GetType() == typeof(TreeNode))
			{
				image = m_treeImages.Images["Folder16"];
			}
            else if(node.GetType() == typeof(FfTreeNode))
            {
                image = m_treeImages.Images["FilterSelection16"];
            }
			else if (node.GetType() == typeof(OlapTreeNode))
			{
				OlapTreeNode otn = (OlapTreeNode)node;

				// Only member data of exactly SelectionTreeNode or CalculatedMember type gets
				// state icons; the All node has null Data and skips this.
				if(otn.Data != null && (otn.Data.GetType() == typeof(CYNEZA.Olap.SelectionTreeNode) || otn.Data.GetType() == typeof(CYNEZA.Olap.InvestigatorInternals.CalculatedMember)))
				{
					SelectionTreeNode sn = otn.Data;

					if(sn.SelectionInclusion == SelectionInclusion.Exclude)
					{
						exclude = m_treeImages.Images["Exclude16"];
					}
					// With SelectAllMembers on, every member row shows the tick overlay, not only
					// the members selected individually.
					if(sn.Selected || this.m_selectionTree.SelectAllMembers)
					{
						select = m_treeImages.Images["SelectedTick16"];
					}

					// Each state maps to the same cone icon used by its menu entry in
					// SetMenuItems, so the row icon matches the entry ShowMenu checks.
					switch (sn.SelectionState)
					{
						case SelectionState.Advanced:                         

							image = m_treeImages.Images["ConeAdvanced16"];
							break;

						case SelectionState.Children:                         

							image = m_treeImages.Images["ConeGreyGreenGrey16"];
							break;

						case SelectionState.Descendants:                         

							image = m_treeImages.Images["ConeGreyGreenBlue16"];
							break;

						case SelectionState.Leaves:
						
							image = m_treeImages.Images["ConeGreyGreyBlue16"];
							break;

						case SelectionState.NotSelected:                         

							image = m_treeImages.Images["ConeGreyGreyGrey16"];
							break;

						case SelectionState.PlusChildren:                         

							image = m_treeImages.Images["ConeRedGreenGrey16"];
							break;

						case SelectionState.PlusDescendants:                         

							image = m_treeImages.Images["ConeRedGreenBlue16"];
							break;

						case SelectionState.PlusLeaves:

							image = m_treeImages.Images["ConeRedGreyBlue16"];
							break;

						case SelectionState.Selected:               

							image = m_treeImages.Images["ConeRedGreyGrey16"];
							break;

						case SelectionState.Siblings:                         

							image = m_treeImages.Images["ConeGreyHalfGreenGrey16"];
							break;
						
						case SelectionState.LevelMembers:                         

							image = m_treeImages.Images["ConeSameLevel16"];
							break;

					}
				}

				// The All node's icon follows SelectAllMembers alone: the Selected cone when it is
				// on, the NotSelected cone when it is off.
				if(node.Equals(m_allNode))
				{
					if(m_selectionTree.SelectAllMembers)
						image = m_treeImages.Images["ConeRedGreyGrey16"];
					else
						image = m_treeImages.Images["ConeGreyGreyGrey16"];

				}

			}
			else if (node.GetType() == typeof(OlapTreeLevelNode))
			{
				OlapTreeLevelNode otn = (OlapTreeLevelNode)node;

				if(otn.Data != null && otn.Data.GetType() == typeof(CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode))
				{
					CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode sn = otn.Data;

					if(sn.SelectionInclusion == SelectionInclusion.Exclude)
					{
						exclude = m_treeImages.Images["Exclude16"];
					}

					if(sn.Selected)	
					{
						select = m_treeImages.Images["SelectedTick16"];
					}


					// Level numbers 0 to 4 use icons Level1 to Level5; every other value,
					// including 5 and above, uses Level6.
					if(sn.Level == 0)
						image = m_treeImages.Images["Level1"];
					else if(sn.Level == 1)
						image = m_treeImages.Images["Level2"];
					else if(sn.Level == 2)
						image = m_treeImages.Images["Level3"];
					else if(sn.Level == 3)
						image = m_treeImages.Images["Level4"];
					else if(sn.Level == 4)
						image = m_treeImages.Images["Level5"];
					else
						image = m_treeImages.Images["Level6"];

				}
			}
			else if (node.GetType() == typeof(OlapTreeSetNode))
			{
				OlapTreeSetNode otn = (OlapTreeSetNode)node;

				if(otn.Data != null && otn.Data.GetType() == typeof(CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet))
				{
					CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet sn = otn.Data;

					if(sn.Selected)	
					{
						select = m_treeImages.Images["SelectedTick16"];
					}


					image = m_treeImages.Images["NamedSets"];

				}
			}


			// Base icon, exclude mark and tick share the same point and are drawn in that order,
			// so the overlays cover the icon.
			if(image != null)
			{
				e.Graphics.DrawImage(image, new Point(node.Bounds.X - 17, node.Bounds.Y + 1));
			}

			if(exclude != null)
			{
				e.Graphics.DrawImage(exclude, new Point(node.Bounds.X - 17, node.Bounds.Y + 1));
			}

			if(select != null)
			{
				e.Graphics.DrawImage(select, new Point(node.Bounds.X - 17, node.Bounds.Y + 1));
			}

			// The selected node gets a dotted rectangle across the full client width, inset by one
			// pixel on each side.
			if(e.Node.IsSelected)
			{
				Rectangle selectBounds = new Rectangle(1, node.Bounds.Y +1, this.ClientRectangle.Width-2, node.Bounds.Height - 2);

				Pen mypen = new Pen(System.Drawing.Color.Black, 1.0F);
				mypen.DashStyle =System.Drawing.Drawing2D.DashStyle.Dot;
				e.Graphics.DrawRectangle(mypen, selectBounds);
			}

		}

		/// <summary>
		/// Fills a small downward triangle near the right edge of the given bounds. Example: client
		/// width 200 gives bounds.Right 199, so the triangle runs from x 185 to 194 at Y + 6 with
		/// its tip at (190, Y + 10), inside the zone where OnClick treats clicks with X above 184
		/// as right clicks.
		/// </summary>
		private void DrawSelect(Rectangle bounds, Graphics g)
		{
			Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black); 

			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath(); 
			path.AddLine(bounds.Right -14, bounds.Y + 6, bounds.Right - 5, bounds.Y + 6);
			path.AddLine(bounds.Right - 5, bounds.Y + 6, bounds.Right - 9, bounds.Y + 10);
			path.AddLine(bounds.Right - 9, bounds.Y + 10, bounds.Right - 14, bounds.Y + 6);
			path.CloseAllFigures();

			g.FillPath(brush, path);
		
		}

		/// <summary>
		/// Marks the action as an expand so OnClick ignores the click, then replaces a placeholder
		/// child with real children. When the member has more children than the options threshold
		/// allows, the filter dialog is opened instead of listing them all.
		/// </summary>
		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
            m_expanding = true;

			base.OnBeforeExpand (e);
			
			if(e.Node.GetType() == typeof(OlapTreeNode))
			{
				OlapTreeNode otn = (OlapTreeNode)e.Node;
                // Only a node whose first child is a placeholder (an OlapTreeNode with null Data)
                // is loaded; already loaded nodes expand as they are.
                if (otn.Nodes[0].GetType() == typeof(OlapTreeNode))
                {
                    OlapTreeNode tn = (OlapTreeNode)otn.Nodes[0];					

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    if (tn.Data == null)
                    {
                        // The placeholder is removed before loading, so if loading throws the node
                        // is left with no children.
                        otn.Nodes.Clear();
                        try
                        {
                            int lastChildIndex = otn.Data.ChildCount - 1;

                            // Compares the last child index with the threshold. Example: with a
                            // threshold of 100, 101 children give index 100, which is not greater,
                            // so they are listed; 102 children open the dialog.
                            if (lastChildIndex > CYNEZA.Olap.UI.InvestigatorOptions.GetInstance().TreeExpandWarningThreshold)
                            {
                                DimensionFilterFind dkf = new DimensionFilterFind(m_selectionTree, otn, m_membersNode);
                                dkf.ShowDialog();
                                // Raises ClickTrack and repaints, since the dialog may have
                                // changed selections.
                                this.SetSelect();
                            }
                            else
                            {



                                SelectionTreeNodeCollection nodes = otn.Data.Children;

                                if (nodes != null)
                                {
                                    for (int l = 0; l < nodes.Count; l++)
                                    {
                                        SelectionTreeNode sn = nodes.GetByIndex(l);
                                        if (sn.ChildCount > 0)
                                        {
                                            // Each child with children of its own gets its own
                                            // placeholder, so loading continues one level per
                                            // expand.
                                            otn.Nodes.Add(new OlapTreeNode(sn.Caption, 3, 3, new OlapTreeNode[] { new OlapTreeNode("Dummy", 3, 3, null) }, sn));
                                        }
                                        else
                                        {
                                            otn.Nodes.Add(new OlapTreeNode(sn.Caption, 3, 3, sn));
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The cursor is restored here and again after the block, so it goes
                            // back to the default cursor on every path.
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                            CYNEZA.Common.Utils.Logger.LogError(ex, CYNEZA.Common.Utils.CYNEZALogLevel.Error);
                        }
                    }
				}
			}
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

		}

		/// <summary>
		/// A collapse sets the same flag as an expand, so clicking a collapse glyph does not also
		/// toggle the node's selection.
		/// </summary>
		protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
		{
			m_expanding = true;
			base.OnBeforeCollapse (e);
		}

		/// <summary>
		/// Remembers the previously selected node as the Shift anchor, stores the pointer event for
		/// OnClick and ShowMenu, selects the node under the pointer (null over empty space) and
		/// clears the expand flag so a later expand can set it again.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			m_lastSelectedNode = this.SelectedNode;
			m_mouseEventArgs = e;
			this.SelectedNode = this.GetNodeAt(e.X, e.Y);
			m_expanding = false;
		}

		/// <summary>
		/// Empty override; base.OnMouseUp is not called, so MouseUp handlers are not raised from
		/// here.
		/// </summary>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
		}


        /// <summary>
        /// Turns a click into a selection change. The cases run in order: a click that only
        /// expanded or collapsed, a filter node, a left click in single-select mode, a right click
        /// (or the arrow zone), clicks with Alt, Shift, Ctrl+Shift or Ctrl held, and a plain click.
        /// Each path that changes the model ends in SetSelect, except the All node toggle, which
        /// only repaints.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            if (m_expanding)
            {
                return;
            }

            if (this.SelectedNode != null)
            {
                // The button comes from the last stored pointer event, which OnMouseMove can also
                // overwrite before the click arrives.
                System.Windows.Forms.MouseButtons buttons = m_mouseEventArgs.Button;

                if (this.SelectedNode.GetType() == typeof(OlapTreeNode) || this.SelectedNode.GetType() == typeof(OlapTreeLevelNode) || this.SelectedNode.GetType() == typeof(OlapTreeSetNode))
                {
                    // A click in the right 16 pixels of a selectable row counts as a right click
                    // and opens the menu, matching the arrow DrawSelect paints there.
                    if (m_mouseEventArgs.X > this.ClientRectangle.Right - 16)
                    {
                        buttons = System.Windows.Forms.MouseButtons.Right;
                    }
                }

                // A filter node switches the model to single selection and opens the filter dialog
                // for its parent, which must be an OlapTreeNode for the cast to succeed.
                if (this.SelectedNode.GetType() == typeof(FfTreeNode))
                {
                    m_selectionTree.SingleSelect = true;
                    DimensionFilterFind dkf = new DimensionFilterFind(m_selectionTree, (OlapTreeNode)this.SelectedNode.Parent, m_membersNode);
                    dkf.ShowDialog();
                    this.SetSelect();
                    
                }
                else if (m_selectionTree.SingleSelect && buttons == System.Windows.Forms.MouseButtons.Left)
                {
                    if (this.SelectedNode.GetType() == typeof(OlapTreeNode))
                    {
                        SelectionTreeNode n = ((OlapTreeNode)this.SelectedNode).Data;

                        SelectionList currentSelections = m_selectionTree.GetSelections(false);
                        // The model is cleared only when the clicked member is not already the
                        // first selection, so a second click on the selected member toggles it
                        // off. Example: with A selected, clicking B clears A and selects B;
                        // clicking B again sets it to NotSelected.
                        if (currentSelections.Count == 0 || currentSelections.GetByIndex(0).UniqueName != n.UniqueName)
                        {
                            m_selectionTree.ClearSelections();

                            // In parameter-filter mode the top-level members of the first folder
                            // are also reset by hand; every child of that folder must be an
                            // OlapTreeNode, which filter mode guarantees because it adds no All
                            // node.
                            if (m_useParameterFilter)
                            {
                                for (int l = 0; l < this.Nodes[0].Nodes.Count; l++)
                                {
                                    SelectionTreeNode sn = ((OlapTreeNode)this.Nodes[0].Nodes[l]).Data;
                                    sn.SelectionState = SelectionState.NotSelected;
                                }

                            }

                        }

                        if (n.SelectionState == SelectionState.Selected)
                        {
                            SetNodeSelectionState(SelectionState.NotSelected, null);
                        }
                        else
                        {
                            SetNodeSelectionState(SelectionState.Selected, null);
                        }
                    }
                    else if (this.SelectedNode.GetType() == typeof(OlapTreeLevelNode))
                    {
                        // In single-select mode a level or set replaces every other selection and
                        // then flips its own flag.
                        m_selectionTree.ClearSelections();
                        CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode sn = ((OlapTreeLevelNode)this.SelectedNode).Data;						
                        m_selectionTree.Select(sn, !sn.Selected);
                        this.SetSelect();
                    }
                    else if (this.SelectedNode.GetType() == typeof(OlapTreeSetNode))
                    {
                        m_selectionTree.ClearSelections();
                        CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet sn = ((OlapTreeSetNode)this.SelectedNode).Data;						
                        m_selectionTree.Select(sn, !sn.Selected);
                        this.SetSelect();
                    }

                }
                else if (buttons == System.Windows.Forms.MouseButtons.Right)
                {
                    this.ShowMenu(this.SelectedNode);
                }
                else
                    if (m_keyInfo != null)
                    {
                        // Alt cycles a member through PlusDescendants include, PlusDescendants
                        // exclude and NotSelected; a member without children just becomes
                        // Selected. Example: a NotSelected parent goes to PlusDescendants include,
                        // then exclude, then back to NotSelected.
                        if (m_keyInfo.Alt)
                        {
                            if (this.SelectedNode.GetType() == typeof(OlapTreeNode) && !this.SelectedNode.Equals(m_allNode))
                            {
                                SelectionTreeNode n = ((OlapTreeNode)this.SelectedNode).Data;

                                if (n.SelectionState == SelectionState.PlusDescendants && n.SelectionInclusion == SelectionInclusion.Include)
                                {
                                    SetNodeSelectionState(SelectionState.PlusDescendants, null, SelectionInclusion.Exclude);
                                }
                                else if (n.SelectionState == SelectionState.PlusDescendants && n.SelectionInclusion == SelectionInclusion.Exclude)
                                {
                                    SetNodeSelectionState(SelectionState.NotSelected, null);
                                }
                                else if (n.ChildCount > 0)
                                {
                                    SetNodeSelectionState(SelectionState.PlusDescendants, null);
                                }
                                else
                                {
                                    SetNodeSelectionState(SelectionState.Selected, null);
                                }
                            }
                        }
                        else if (m_keyInfo.Shift && !m_keyInfo.Control)
                        {
                            if (this.SelectedNode.GetType() == typeof(OlapTreeNode))
                            {
                                SelectionTreeNode n = ((OlapTreeNode)this.SelectedNode).Data;

                                // A range needs an anchor on the same level with a different
                                // unique name; otherwise Shift-click does nothing.
                                if (m_lastSelectedNode != null &&
                                    m_lastSelectedNode.GetType() == typeof(OlapTreeNode) &&
                                    ((OlapTreeNode)m_lastSelectedNode).Data.UniqueName != n.UniqueName &&
                                    ((OlapTreeNode)m_lastSelectedNode).Data.Level == n.Level)
                                {
                                    TreeNode startNode = m_lastSelectedNode;
                                    TreeNode endNode = this.SelectedNode;
                                    TreeNode currentNode = startNode;

                                    SelectionState selState = SelectionState.Selected;

                                    if (((OlapTreeNode)endNode).Data.SelectionState == SelectionState.NotSelected)
                                    {
                                        selState = SelectionState.Selected;
                                    }
                                    else
                                    {
                                        selState = SelectionState.NotSelected;
                                    }


                                    // Walks down the visible nodes from the anchor; reaching null
                                    // means the clicked node lies above the anchor, so the two
                                    // ends are swapped and the walk always runs downward.
                                    while (currentNode != null && !currentNode.Equals(endNode))
                                    {
                                        currentNode = currentNode.NextVisibleNode;
                                    }

                                    if (currentNode == null)
                                    {
                                        endNode = m_lastSelectedNode;
                                        startNode = this.SelectedNode;
                                    }

                                    currentNode = startNode;

                                    // SetNodeSelectionState acts on SelectedNode, so the loop
                                    // moves the selection onto each matching node; each call
                                    // raises ClickTrack. Collapsed nodes of a shallower level are
                                    // expanded on the way so their members become visible to
                                    // NextVisibleNode. Example: anchor Jan, Shift-click Mar while
                                    // Mar is NotSelected, and Jan, Feb and Mar become Selected.
                                    while (currentNode != null)
                                    {

                                        if (currentNode.GetType() == typeof(OlapTreeNode) && ((OlapTreeNode)currentNode).Data.Level == n.Level)
                                        {
                                            this.SelectedNode = currentNode;
                                            SetNodeSelectionState(selState, null);


                                            // The walk stops at the end node, matched by unique
                                            // name.
                                            if (((OlapTreeNode)currentNode).Data.UniqueName == ((OlapTreeNode)endNode).Data.UniqueName)
                                            {
                                                break;
                                            }

                                        }
                                        else if (currentNode.GetType() == typeof(OlapTreeNode) && ((OlapTreeNode)currentNode).Data.Level < n.Level)
                                        {
                                            if (!currentNode.IsExpanded)
                                            {
                                                currentNode.Expand();
                                            }
                                        }
                                        currentNode = currentNode.NextVisibleNode;
                                    }

                                }

                            }
                        }
                        else if (m_keyInfo.Shift && m_keyInfo.Control)
                        {
                            if (this.SelectedNode.GetType() == typeof(OlapTreeNode))
                            {
                                SelectionTreeNode n = ((OlapTreeNode)this.SelectedNode).Data;

                                if (n.SelectionState == SelectionState.PlusChildren && n.SelectionInclusion == SelectionInclusion.Include)
                                {
                                    SetNodeSelectionState(SelectionState.PlusChildren, null, SelectionInclusion.Exclude);
                                }
                                else if (n.SelectionState == SelectionState.PlusChildren && n.SelectionInclusion == SelectionInclusion.Exclude)
                                {
                                    SetNodeSelectionState(SelectionState.NotSelected, null);
                                }
                                else if (n.ChildCount > 0)
                                {
                                    SetNodeSelectionState(SelectionState.PlusChildren, null);
                                }
                                else
                                {
                                    SetNodeSelectionState(SelectionState.Selected, null);
                                }

                            }
                        }
                        else if (m_keyInfo.Control)
                        {
                            if (this.SelectedNode.GetType() == typeof(OlapTreeNode) && !this.SelectedNode.Equals(m_allNode))
                            {
                                SelectionTreeNode n = ((OlapTreeNode)this.SelectedNode).Data;

                                if (n.SelectionState == SelectionState.Selected && n.SelectionInclusion == SelectionInclusion.Include)
                                {
                                    SetNodeSelectionState(SelectionState.Selected, null, SelectionInclusion.Exclude);
                                }
                                else if (n.SelectionState == SelectionState.Selected && n.SelectionInclusion == SelectionInclusion.Exclude)
                                {
                                    SetNodeSelectionState(SelectionState.NotSelected, null);
                                }
                                else
                                {
                                    SetNodeSelectionState(SelectionState.Selected, null);
                                }
                            }
                            else if (this.SelectedNode.GetType() == typeof(OlapTreeLevelNode))
                            {
                                CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode sn = ((OlapTreeLevelNode)this.SelectedNode).Data;
                                m_selectionTree.Select(sn, !sn.Selected);
                                this.SetSelect();
                            }
                            else if (this.SelectedNode.GetType() == typeof(OlapTreeSetNode))
                            {
                                CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet sn = ((OlapTreeSetNode)this.SelectedNode).Data;
                                m_selectionTree.Select(sn, !sn.Selected);
                                this.SetSelect();
                            }
                        }

                    }
                    else
                    {

                        // A plain click on the All node flips SelectAllMembers and only repaints;
                        // on a member, Selected becomes NotSelected and every other state becomes
                        // Selected. Example: a member in PlusChildren becomes plain Selected.
                        if (this.SelectedNode.GetType() == typeof(OlapTreeNode))
                        {
                            if (this.SelectedNode.Equals(m_allNode))
                            {
                                m_selectionTree.SelectAllMembers = !m_selectionTree.SelectAllMembers;
                                Invalidate();
                            }
                            else
                            {
                                SelectionTreeNode sn = ((OlapTreeNode)this.SelectedNode).Data;

                                if (sn.SelectionState == SelectionState.Selected)
                                {
                                    SetNodeSelectionState(SelectionState.NotSelected, null);
                                }
                                else
                                {
                                    SetNodeSelectionState(SelectionState.Selected, null);
                                }

                            }
                        }
                        else if (this.SelectedNode.GetType() == typeof(OlapTreeLevelNode))
                        {
                            CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode sn = ((OlapTreeLevelNode)this.SelectedNode).Data;
                            m_selectionTree.Select(sn, !sn.Selected);
                            this.SetSelect();
                        }
                        else if (this.SelectedNode.GetType() == typeof(OlapTreeSetNode))
                        {
                            CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet sn = ((OlapTreeSetNode)this.SelectedNode).Data;
                            m_selectionTree.Select(sn, !sn.Selected);
                            this.SetSelect();
                        }

                    }
            }
            else if (m_selectionTree.SingleSelect && this.SelectedNode != null)
            {

                if (this.SelectedNode.GetType() == typeof(OlapTreeNode))
                {
                    SelectionTreeNode n = ((OlapTreeNode)this.SelectedNode).Data;

                    if (n.SelectionState == SelectionState.Selected && n.SelectionInclusion == SelectionInclusion.Include)
                    {
                        SetNodeSelectionState(SelectionState.Selected, null, SelectionInclusion.Exclude);

                    }
                    else if (n.SelectionState == SelectionState.Selected && n.SelectionInclusion == SelectionInclusion.Exclude)
                    {

                        SetNodeSelectionState(SelectionState.NotSelected, null);

                    }
                    else
                    {
                        SetNodeSelectionState(SelectionState.Selected, null);

                    }

                }
                else if (this.SelectedNode.GetType() == typeof(OlapTreeLevelNode))
                {
                    CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode sn = ((OlapTreeLevelNode)this.SelectedNode).Data;
                    m_selectionTree.Select(sn, !sn.Selected);
                    this.SetSelect();
                }
                else if (this.SelectedNode.GetType() == typeof(OlapTreeSetNode))
                {
                    CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet sn = ((OlapTreeSetNode)this.SelectedNode).Data;
                    m_selectionTree.Select(sn, !sn.Selected);
                    this.SetSelect();
                }


            }

            // Resetting the key state makes a modifier apply to one click only; the next click
            // counts as plain unless a new KeyDown arrives.
            m_keyInfo = null;
        }

        /// <summary>
        /// Configures the fixed-position menu for the node under the pointer and shows it at the
        /// stored pointer location. Entries 0 to 11 are made visible and 12 to 15 hidden first;
        /// each branch then sets Enabled and Checked itself. Top-level folders other than the sets
        /// folder match no branch, so no menu opens for them.
        /// </summary>
        private void ShowMenu(System.Windows.Forms.TreeNode inputNode)
        {

			m_popmenu.Items[0].Visible = true;
			m_popmenu.Items[1].Visible = true;
			m_popmenu.Items[2].Visible = true;
			m_popmenu.Items[3].Visible = true;
			m_popmenu.Items[4].Visible = true;	
			m_popmenu.Items[5].Visible = true;	
			m_popmenu.Items[6].Visible = true;	
			m_popmenu.Items[7].Visible = true;	
			m_popmenu.Items[8].Visible = true;
			m_popmenu.Items[9].Visible = true;	
			m_popmenu.Items[10].Visible = true;	
			m_popmenu.Items[11].Visible = true;	
			m_popmenu.Items[12].Visible = false;	
			m_popmenu.Items[13].Visible = false;	
			m_popmenu.Items[14].Visible = false;	
			m_popmenu.Items[15].Visible = false;	

			// Visibility was just reset, so the source-type rule from the SelectionTree setter is
			// applied again here.
			if (m_selectionTree.Investigator.DataSource.SourceType == DocModel.DataSourceType.cynezaXmlFile)
			{
				m_popmenu.Items[4].Visible = false;
				m_popmenu.Items[5].Visible = false;
				m_popmenu.Items[8].Visible = false;
				m_popmenu.Items[10].Visible = false;
			}

			// On the slicer axis, or with no axis, single-select mode offers only entries 0 and 1;
			// the menu is not shown for the sets folder, and this path always returns before the
			// per-type branches.
			if(m_selectionTree.Axis == null 
				|| m_selectionTree.Axis.Axis == AxisOrientation.Slicer)
			{
				if(m_selectionTree.SingleSelect)
				{
					m_popmenu.Items[0].Enabled = true;
					m_popmenu.Items[1].Enabled = true;
					m_popmenu.Items[2].Visible = false;
					m_popmenu.Items[3].Visible = false;
					m_popmenu.Items[4].Visible = false;
					m_popmenu.Items[5].Visible = false;
					m_popmenu.Items[6].Visible = false;
					m_popmenu.Items[7].Visible = false;
					m_popmenu.Items[8].Visible = false;
					m_popmenu.Items[9].Visible = false;
					m_popmenu.Items[10].Visible = false;
					m_popmenu.Items[11].Visible = false;


					// Folders are recognised by their text, which equals the string Populate gave
					// the sets folder.
					if(inputNode.Text != NLS.GetString(408))
					{
						m_popmenu.Show(this, new System.Drawing.Point(m_mouseEventArgs.X, m_mouseEventArgs.Y));
					}

					return;
				}
			}


			if(inputNode.GetType() == typeof(OlapTreeNode))
			{

                // For the All node only entries 0, 1 and 11 remain visible; entries 0 and 1 are
                // what OnPopmenuSelect treats as switching SelectAllMembers off and toggling it.
                if (inputNode.Equals(m_allNode))
                {
                    m_popmenu.Items[0].Enabled = true;
                    m_popmenu.Items[1].Enabled = true;
                    m_popmenu.Items[2].Visible = false;
                    m_popmenu.Items[3].Visible = false;
                    m_popmenu.Items[4].Visible = false;
                    m_popmenu.Items[5].Visible = false;
                    m_popmenu.Items[6].Visible = false;
                    m_popmenu.Items[7].Visible = false;
                    m_popmenu.Items[8].Visible = false;
                    m_popmenu.Items[9].Visible = false;
                    m_popmenu.Items[10].Visible = false;                
                }
                else
                {
                    SelectionTreeNode sn = ((OlapTreeNode)inputNode).Data;

                    // A leaf member keeps NotSelected, Selected, Siblings, LevelMembers and
                    // Advanced available and disables every entry that needs children.
                    if (sn.ChildCount == 0)
                    {
                        m_popmenu.Items[0].Enabled = true;
                        m_popmenu.Items[1].Enabled = true;
                        m_popmenu.Items[2].Enabled = false;
                        m_popmenu.Items[3].Enabled = false;
                        m_popmenu.Items[4].Enabled = false;
                        m_popmenu.Items[5].Enabled = true;
                        m_popmenu.Items[6].Enabled = false;
                        m_popmenu.Items[7].Enabled = false;
                        m_popmenu.Items[8].Enabled = false;
                        m_popmenu.Items[9].Enabled = true;
                        m_popmenu.Items[10].Enabled = true;
                    }
                    else
                    {
                        m_popmenu.Items[0].Enabled = false;
                        m_popmenu.Items[1].Enabled = true;
                        m_popmenu.Items[2].Enabled = true;
                        m_popmenu.Items[3].Enabled = true;
                        m_popmenu.Items[4].Enabled = true;
                        m_popmenu.Items[5].Enabled = true;
                        m_popmenu.Items[6].Enabled = true;
                        m_popmenu.Items[7].Enabled = true;
                        m_popmenu.Items[8].Enabled = true;
                        m_popmenu.Items[9].Enabled = true;
                        m_popmenu.Items[10].Enabled = true;
                    }

                    // A member whose unique name ends in ".defaultmember", in any letter case,
                    // allows only entries 0 and 1, overriding the leaf and non-leaf settings
                    // above.
                    if (sn.UniqueName.ToLower().EndsWith(".defaultmember"))
                    {
                        m_popmenu.Items[0].Enabled = true;
                        m_popmenu.Items[1].Enabled = true;
                        m_popmenu.Items[2].Enabled = false;
                        m_popmenu.Items[3].Enabled = false;
                        m_popmenu.Items[4].Enabled = false;
                        m_popmenu.Items[5].Enabled = false;
                        m_popmenu.Items[6].Enabled = false;
                        m_popmenu.Items[7].Enabled = false;
                        m_popmenu.Items[8].Enabled = false;
                        m_popmenu.Items[9].Enabled = false;
                        m_popmenu.Items[10].Enabled = false;
                    }

                    // The reset entry is disabled for a member that is already NotSelected; the
                    // switch below enables it again for every other state, including for parents
                    // where it was disabled above.
                    if (sn.SelectionState == SelectionState.NotSelected)
                    {
                        m_popmenu.Items[0].Enabled = false;
                    }



                    ((ToolStripMenuItem)m_popmenu.Items[0]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[1]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[2]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[3]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[4]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[5]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[6]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[7]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[8]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[9]).Checked = false;
                    ((ToolStripMenuItem)m_popmenu.Items[10]).Checked = false;


                    // Checks the single entry that matches the current state, using the same
                    // position-to-state mapping as SetMenuItems. Example: a member in PlusLeaves
                    // gets entry 4 checked and entry 0 enabled so it can be reset.
                    switch (sn.SelectionState)
                    {
                        case SelectionState.NotSelected:
                            ((ToolStripMenuItem)m_popmenu.Items[0]).Checked = true;
                            break;

                        case SelectionState.Selected:
                            ((ToolStripMenuItem)m_popmenu.Items[1]).Checked = true;
                            m_popmenu.Items[0].Enabled = true;
                            break;

                        case SelectionState.PlusChildren:
                            m_popmenu.Items[0].Enabled = true;
                            ((ToolStripMenuItem)m_popmenu.Items[2]).Checked = true;
                            break;

                        case SelectionState.PlusDescendants:
                            ((ToolStripMenuItem)m_popmenu.Items[3]).Checked = true;
                            m_popmenu.Items[0].Enabled = true;
                            break;
                        case SelectionState.Children:
                            ((ToolStripMenuItem)m_popmenu.Items[6]).Checked = true;
                            m_popmenu.Items[0].Enabled = true;
                            break;
                        case SelectionState.Descendants:
                            ((ToolStripMenuItem)m_popmenu.Items[7]).Checked = true;
                            m_popmenu.Items[0].Enabled = true;
                            break;
                        case SelectionState.Leaves:
                            ((ToolStripMenuItem)m_popmenu.Items[8]).Checked = true;
                            m_popmenu.Items[0].Enabled = true;
                            break;
                        case SelectionState.PlusLeaves:
                            ((ToolStripMenuItem)m_popmenu.Items[4]).Checked = true;
                            m_popmenu.Items[0].Enabled = true;
                            break;
                        case SelectionState.Siblings:
                            ((ToolStripMenuItem)m_popmenu.Items[5]).Checked = true;
                            m_popmenu.Items[0].Enabled = true;
                            break;

                        case SelectionState.LevelMembers:
                            ((ToolStripMenuItem)m_popmenu.Items[9]).Checked = true;
                            m_popmenu.Items[0].Enabled = true;
                            break;
                        case SelectionState.Advanced:
                            ((ToolStripMenuItem)m_popmenu.Items[10]).Checked = true;
                            m_popmenu.Items[0].Enabled = true;
                            break;



                    }
                }

				m_popmenu.Show(this, new System.Drawing.Point(m_mouseEventArgs.X, m_mouseEventArgs.Y));

			}
			else if(inputNode.GetType() == typeof(OlapTreeLevelNode))
			{
				// A level only offers the opposite of its current flag, entry 0 when selected and
				// entry 1 when not, and checks the entry matching its state.
				CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode sn = ((OlapTreeLevelNode)inputNode).Data;

				if(sn.Selected)
				{
					m_popmenu.Items[0].Enabled = true;
					m_popmenu.Items[1].Enabled = false;
				}
				else
				{

					m_popmenu.Items[0].Enabled = false;
					m_popmenu.Items[1].Enabled = true;
				}
				m_popmenu.Items[2].Enabled = false;
				m_popmenu.Items[3].Enabled = false;
				m_popmenu.Items[4].Enabled = false;
				m_popmenu.Items[5].Enabled = false;
				m_popmenu.Items[6].Enabled = false;
				m_popmenu.Items[7].Enabled = false;
				m_popmenu.Items[8].Enabled = false;
				m_popmenu.Items[9].Enabled = false;
				m_popmenu.Items[10].Enabled = false;


				((ToolStripMenuItem)m_popmenu.Items[0]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[1]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[2]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[3]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[4]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[5]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[6]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[7]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[8]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[9]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[10]).Checked = false;

					
				if(sn.Selected)
					((ToolStripMenuItem)m_popmenu.Items[1]).Checked = true;
				else
					((ToolStripMenuItem)m_popmenu.Items[0]).Checked = true;

                m_popmenu.Show(this, new System.Drawing.Point(m_mouseEventArgs.X, m_mouseEventArgs.Y));
			}
			else if (inputNode.GetType() == typeof(OlapTreeSetNode))
			{
				// A set gets the same on/off entries as a level, plus the separator and the
				// new-set entry; edit and delete appear only for sets with QuerySet true, which
				// OnNewSet sets on every set it creates.
				CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet sn = ((OlapTreeSetNode)inputNode).Data;

				if(sn.Selected)
				{
					m_popmenu.Items[0].Enabled = true;
					m_popmenu.Items[1].Enabled = false;
				}
				else
				{

					m_popmenu.Items[0].Enabled = false;
					m_popmenu.Items[1].Enabled = true;
				}
				m_popmenu.Items[2].Enabled = false;
				m_popmenu.Items[3].Enabled = false;
				m_popmenu.Items[4].Enabled = false;
				m_popmenu.Items[5].Enabled = false;
				m_popmenu.Items[6].Enabled = false;
				m_popmenu.Items[7].Enabled = false;
				m_popmenu.Items[8].Enabled = false;
				m_popmenu.Items[9].Enabled = false;
				m_popmenu.Items[10].Enabled = false;
				m_popmenu.Items[12].Visible = true;
				// The chained assignment sets Enabled to true and then Visible to the same value.
				m_popmenu.Items[13].Visible = m_popmenu.Items[13].Enabled = true;

				if(sn.QuerySet)
				{
					m_popmenu.Items[14].Visible = m_popmenu.Items[14].Enabled = true;

					m_popmenu.Items[15].Visible = m_popmenu.Items[15].Enabled = true;
				}

				((ToolStripMenuItem)m_popmenu.Items[0]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[1]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[2]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[3]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[4]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[5]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[6]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[7]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[8]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[9]).Checked = false;
				((ToolStripMenuItem)m_popmenu.Items[10]).Checked = false;


				if(sn.Selected)
					((ToolStripMenuItem)m_popmenu.Items[1]).Checked = true;
				else
					((ToolStripMenuItem)m_popmenu.Items[0]).Checked = true;

                m_popmenu.Show(this, new System.Drawing.Point(m_mouseEventArgs.X, m_mouseEventArgs.Y));

			}

			else if(inputNode.Text == NLS.GetString(408))
			{

				m_popmenu.Items[0].Visible = false;
				m_popmenu.Items[1].Visible = false;
				m_popmenu.Items[2].Visible = false;
				m_popmenu.Items[3].Visible = false;
				m_popmenu.Items[4].Visible = false;	
				m_popmenu.Items[5].Visible = false;	
				m_popmenu.Items[6].Visible = false;	
				m_popmenu.Items[7].Visible = false;	
				m_popmenu.Items[8].Visible = false;
				m_popmenu.Items[9].Visible = false;	
				m_popmenu.Items[10].Visible = false;	
				m_popmenu.Items[11].Visible = false;	
				m_popmenu.Items[12].Visible = false;	
				m_popmenu.Items[13].Visible = true;	
				m_popmenu.Items[13].Enabled = true;	
				m_popmenu.Items[14].Visible = true;	
				m_popmenu.Items[14].Enabled = false;	
				m_popmenu.Items[15].Visible = true;	
				m_popmenu.Items[15].Enabled = false;	

				m_popmenu.Show(this, new Point(m_mouseEventArgs.X, m_mouseEventArgs.Y));		

			}
		}

		private void OnRenameParameter(object sender, EventArgs e)
		{
			
			CYNEZA.Olap.UI.RenameParameterDialog rpd = new RenameParameterDialog(m_selectionTree.ParameterDefinition.Caption);
			rpd.ShowDialog();

			m_selectionTree.ParameterDefinition.Caption = rpd.ParameterName;

			this.RePopulate();
		}

		/// <summary>
		/// Creates a query set through SetBuilderDialog. The model's selections are captured first
		/// and restored on OK, before the new set is registered under its UniqueName, selected and
		/// appended to the sets folder. On any other result the selections are not restored.
		/// </summary>
		private void OnNewSet(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			SelectionList lastSelections = this.m_selectionTree.GetSelections(false);

			CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet newSet = new CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet(m_selectionTree, null, null, null, null);
			newSet.QuerySet = true;

			SetBuilderDialog sbd = new SetBuilderDialog(newSet);

			if(sbd.ShowDialog() ==  DialogResult.OK)
			{
				m_selectionTree.SetSelections(lastSelections);

				m_selectionTree.NamedSets.Add(newSet.UniqueName, newSet);

				this.m_selectionTree.Select(newSet, true);

				// Depends on the sets folder being the last top-level node, which Populate ensures
				// in multi-select mode.
				TreeNode tmp = Nodes[Nodes.Count-1];

				tmp.Nodes.Add(new OlapTreeSetNode(newSet.Name, newSet));
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Edits the set behind SelectedNode, which must be an OlapTreeSetNode for the cast. An
		/// Abort result from the dialog removes the set from the model and its node from the sets
		/// folder; on every result the selections captured before the dialog are restored.
		/// </summary>
		private void OnEditSet(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			SelectionList lastSelections = this.m_selectionTree.GetSelections(false);

			CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet currentSet = ((OlapTreeSetNode)this.SelectedNode).Data;


			SetBuilderDialog sbd = new SetBuilderDialog(currentSet);

			if(sbd.ShowDialog() ==  DialogResult.Abort)
			{
				if(currentSet.SelectionTree.NamedSets.ContainsKey(currentSet.UniqueName))
				{
					currentSet.SelectionTree.Select(currentSet, false);
					currentSet.SelectionTree.NamedSets.Remove(currentSet.UniqueName);
				}


				TreeNode tmp = Nodes[Nodes.Count-1];
				tmp.Nodes.Remove(SelectedNode);
			}

			m_selectionTree.SetSelections(lastSelections);

			Cursor.Current = Cursors.Default;

		}

		/// <summary>
		/// Asks for a Yes/No confirmation, then unselects the set, removes it from the model if it
		/// is still registered and removes its node from the sets folder.
		/// </summary>
		private void OnDeleteSet(object sender, EventArgs e)
		{

			CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet currentSet = ((OlapTreeSetNode)this.SelectedNode).Data;


			if(MessageBox.Show(NLS.GetString(565), NLS.GetString(566), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				if(currentSet.SelectionTree.NamedSets.ContainsKey(currentSet.UniqueName))
				{
					currentSet.SelectionTree.Select(currentSet, false);
					currentSet.SelectionTree.NamedSets.Remove(currentSet.UniqueName);
				}

				TreeNode tmp = Nodes[Nodes.Count-1];
				tmp.Nodes.Remove(SelectedNode);
			}

		}

		/// <summary>
		/// Maps the chosen menu entry, identified by its text, to a selection state and applies it
		/// to SelectedNode; single-select mode first clears every existing selection. Example:
		/// entry 2 (text 493) on a member calls Select with PlusChildren. The reset entry on the
		/// All node clears SelectAllMembers and entry 1 toggles it, both without raising
		/// ClickTrack; Advanced applies only when its dialog returns OK.
		/// </summary>
		private void OnPopmenuSelect(object sender, EventArgs e)
		{
			if(m_selectionTree.SingleSelect)
			{
				m_selectionTree.ClearSelections();
			}
            

			ToolStripMenuItem mi = (ToolStripMenuItem)sender;

			SelectionState selState = SelectionState.NotSelected;

			if(mi.Text == NLS.GetString(502))
			{
				// In single-select mode the reset entry only clears the model and returns, without
				// repainting or raising ClickTrack.
				if(m_selectionTree.SingleSelect)
				{
					m_selectionTree.ClearSelections();
					return;
				}

                if (SelectedNode.Equals(m_allNode))
                {
                    m_selectionTree.SelectAllMembers = false;
                    Invalidate();
                    return;
                }

				selState  = SelectionState.NotSelected;
			}
			else if(mi.Text == NLS.GetString(492))
			{
                if (SelectedNode.Equals(m_allNode))
                {
                    m_selectionTree.SelectAllMembers = !m_selectionTree.SelectAllMembers;
                    Invalidate();
                    return;
                }
				selState  = SelectionState.Selected;
			}
			else if(mi.Text == NLS.GetString(493))
			{
				selState  = SelectionState.PlusChildren;
			}
			else if(mi.Text == NLS.GetString(494))
			{
				selState  = SelectionState.PlusDescendants;
			}
			else if(mi.Text == NLS.GetString(497))
			{
				selState  = SelectionState.Children;
			}
			else if(mi.Text == NLS.GetString(503))
			{
				selState  = SelectionState.Descendants;
			}
			else if(mi.Text == NLS.GetString(498))
			{
				selState  = SelectionState.Leaves;
			}
			else if(mi.Text == NLS.GetString(495))
			{
				selState  = SelectionState.PlusLeaves;
			}
			else if(mi.Text == NLS.GetString(496))
			{
				selState  = SelectionState.Siblings;
			}
			else if(mi.Text == NLS.GetString(499))
			{
				selState  = SelectionState.LevelMembers;
			}
			else if(mi.Text == NLS.GetString(182)+"...")
			{
				// The advanced dialog works on the member behind SelectedNode, so it needs an
				// OlapTreeNode there.
				SelectionTreeNode n = ((OlapTreeNode)this.SelectedNode).Data;

				AdvancedSelection2 asel = new AdvancedSelection2(n, m_showApply);


				if(asel.ShowDialog() ==  DialogResult.OK)				
				{
					this.SetNodeSelectionState(SelectionState.Advanced, asel.AdvancedSelection);
				}
				return;
			}
			else if(mi.Text == NLS.GetString(500))
			{
				// Clears every selection in the model and raises ClickTrack.
				m_selectionTree.ClearSelections();
				this.SetSelect();
				return;
			}
			else
			{
				// Entries outside the state list, such as the set commands, have their own
				// handlers, so they stop here.
				return;
			}


			this.SetNodeSelectionState(selState, null);

		}

		/// <summary>
		/// Applies a state to the model object behind SelectedNode, which must not be null. Members
		/// receive the full state plus any advanced definition; levels and sets are only on or off,
		/// so every state other than Selected turns them off. Ends with SetSelect, which raises
		/// ClickTrack and repaints.
		/// </summary>
		private void SetNodeSelectionState(SelectionState state, CYNEZA.Olap.AdvancedSelection.AdvancedSelectionDefinition advancedSelection)
		{

			if(this.SelectedNode.GetType() == typeof(OlapTreeNode))
			{
				SelectionTreeNode n = ((OlapTreeNode)this.SelectedNode).Data;
				m_selectionTree.Select(n, state, advancedSelection);
			}
			else if(this.SelectedNode.GetType() == typeof(OlapTreeLevelNode))
			{
				CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode sn = ((OlapTreeLevelNode)this.SelectedNode).Data;
				if(state == SelectionState.Selected)
				{
					m_selectionTree.Select(sn, true);
				}
				else
				{
					m_selectionTree.Select(sn, false);
				}

			}
			else if(this.SelectedNode.GetType() == typeof(OlapTreeSetNode))
			{
				CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet sn = ((OlapTreeSetNode)this.SelectedNode).Data;
				if(state == SelectionState.Selected)
				{
					m_selectionTree.Select(sn, true);
				}
				else
				{
					m_selectionTree.Select(sn, false);
				}

			}

			SetSelect();
		}
		/// <summary>
		/// Same dispatch as the two-argument overload, but members also receive the include or
		/// exclude flag; levels and sets ignore it.
		/// </summary>
		private void SetNodeSelectionState(SelectionState state, CYNEZA.Olap.AdvancedSelection.AdvancedSelectionDefinition advancedSelection, SelectionInclusion inclusion)
		{
			if(this.SelectedNode.GetType() == typeof(OlapTreeNode))
			{
				SelectionTreeNode n = ((OlapTreeNode)this.SelectedNode).Data;
				m_selectionTree.Select(n, state, advancedSelection, inclusion);
			}
			else if(this.SelectedNode.GetType() == typeof(OlapTreeLevelNode))
			{
				CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode sn = ((OlapTreeLevelNode)this.SelectedNode).Data;
				if(state == SelectionState.Selected)
				{
					m_selectionTree.Select(sn, true);
				}
				else
				{
					m_selectionTree.Select(sn, false);
				}

			}
			else if(this.SelectedNode.GetType() == typeof(OlapTreeSetNode))
			{
				CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet sn = ((OlapTreeSetNode)this.SelectedNode).Data;
				if(state == SelectionState.Selected)
				{
					m_selectionTree.Select(sn, true);
				}
				else
				{
					m_selectionTree.Select(sn, false);
				}

			}

			this.SetSelect();
		}

		/// <summary>
		/// Variant used after user actions: raises ClickTrack, then repaints.
		/// </summary>
		public void SetSelect()
		{
			SetSelect(true);
		}

		public void SetSelect(bool invokeClickTrack)
		{
			if (invokeClickTrack == true)
			{
				this.InvokeClickTrack(EventArgs.Empty);
			}

			// Refresh repaints at once, so icons reflect the model before control returns.
			this.Refresh();
		}

		protected override void OnAfterExpand(TreeViewEventArgs e)
		{
			base.OnAfterExpand (e);
			// Repaints newly shown children without reporting a selection change.
			this.SetSelect(false);
		}

		/// <summary>
		/// Raises ClickTrack with this control as sender; does nothing when no handler is attached.
		/// </summary>
		protected virtual void InvokeClickTrack(EventArgs e)
		{
			// Invokes the delegates.
			if (ClickTrack != null)
			{
				ClickTrack(this, e);
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			// OnDrawNode starts its hover gradient from BackColor, so the highlight also changes
			// colour while the control has focus.
			this.BackColor = System.Drawing.Color.OldLace;
			this.Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Invalidate();

			// In combo mode losing focus hides the tree, closing it like a drop-down.
			if(m_combo)
			{
				this.Hide();
			}
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown (e);
			// Stored so the next OnClick can tell which modifier keys were held.
			m_keyInfo = e;
		}

		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyUp (e);
			m_keyInfo = null;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// Repaints whenever the control becomes visible, without raising ClickTrack.
			if(this.Visible)
			{
				this.SetSelect(false);
			}
			base.OnVisibleChanged (e);
		}

		/// <summary>
		/// Removes the first top-level member node whose unique name equals key and returns true;
		/// returns false when none matches. Only top-level nodes are searched, which holds the
		/// parentless calculated members but not the members nested in the members folder.
		/// Returning right after the removal ends the enumeration as soon as the collection has
		/// changed.
		/// </summary>
		public bool RemoveNode(string key)
		{
						
			foreach(TreeNode tn in this.Nodes)
			{
				OlapTreeNode otn = tn as OlapTreeNode;
				if(otn == null || otn.Data == null)
				{
					continue;
				}
				SelectionTreeNode sn = otn.Data;
				if(sn.UniqueName == key)
				{
					this.Nodes.Remove(tn);
                    return true;
				}
			}
			return false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			
			// Moves also overwrite the stored pointer event, so OnClick's arrow-zone test and
			// ShowMenu's location use the latest position.
			m_mouseEventArgs = e;

			// Only the row leaving hover and the row entering it are invalidated. Example: moving
			// from a row at Y 18 to one at Y 36, with row height 18, repaints just those two
			// 18-pixel bands.
			TreeNode currentNode = this.GetNodeAt(e.X, e.Y);

			if(m_mouseOverNode == null)
			{
				m_mouseOverNode = currentNode;

				if(currentNode != null)
				{
					this.Invalidate(new Rectangle(this.ClientRectangle.Left, currentNode.Bounds.Y, this.ClientRectangle.Width, currentNode.Bounds.Height));
				}
			}
			else
			{
				if(!m_mouseOverNode.Equals(currentNode))
				{
					this.Invalidate(new Rectangle(this.ClientRectangle.Left, m_mouseOverNode.Bounds.Y, this.ClientRectangle.Width, m_mouseOverNode.Bounds.Height));
					m_mouseOverNode = currentNode;

					if(m_mouseOverNode != null)
					{
						this.Invalidate(new Rectangle(this.ClientRectangle.Left, currentNode.Bounds.Y, this.ClientRectangle.Width, currentNode.Bounds.Height));
					}
				}
			}


		}
		/// <summary>
		/// Clears the hover row and repaints it without the highlight once the pointer leaves the
		/// control.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			if(m_mouseOverNode != null)
			{
				this.Invalidate(new Rectangle(this.ClientRectangle.Left, m_mouseOverNode.Bounds.Y, this.ClientRectangle.Width, m_mouseOverNode.Bounds.Height));
				m_mouseOverNode = null;
			}
		}

        /// <summary>
        /// Space toggles selection in single-select mode: NotSelected becomes Selected, Selected
        /// becomes NotSelected, and other states are left as they are. In multi-select mode it
        /// opens the context menu instead.
        /// </summary>
        private void OlapTreeControl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                if (m_selectionTree.SingleSelect)
                {
                    if (SelectedNode != null && SelectedNode is OlapTreeNode)
                    {
                        if (((OlapTreeNode)SelectedNode).Data.SelectionState == SelectionState.NotSelected)
                        {
                            SetNodeSelectionState(SelectionState.Selected, null);
                        }
                        else if (((OlapTreeNode)SelectedNode).Data.SelectionState == SelectionState.Selected)
                        {
                            SetNodeSelectionState(SelectionState.NotSelected, null);
                        }

                        Invalidate();
                    }
                }
                else if (SelectedNode != null)
                {
                    // ShowMenu positions the popup from m_mouseEventArgs, so a pointer event is
                    // built half-way across the node and 4 pixels below it; its left button keeps
                    // a later OnClick from treating it as a right click.
                    m_mouseEventArgs = new MouseEventArgs(MouseButtons.Left, 1, SelectedNode.Bounds.X + SelectedNode.Bounds.Width / 2, SelectedNode.Bounds.Bottom + 4, 0);
                    ShowMenu(SelectedNode);
                }
            }
        }

	}
}
