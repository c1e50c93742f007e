/*
 * Represents one member of an OLAP hierarchy inside a selection tree. Each node holds its unique
 * name and caption, a parent link, children that load on demand, a selection state with an
 * include/exclude marker, and an edit state. Children are fetched through the tree's data source
 * the first time they are read, and only when ChildCount is nonzero. Selected works out whether
 * the node is effectively chosen by walking up its ancestors through InheritsSelection. The node
 * renders itself and its expanded subtree as HTML table rows, turns its state into an MDX set
 * expression, collects selected descendants into a SelectionList, and adds or removes itself on
 * its tree's axis.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using ADODB;

using AdomdClient = Microsoft.AnalysisServices.AdomdClient;
using CYNEZA.Olap.AdvancedSelection;

namespace CYNEZA.Olap
{
	public class SelectionTreeNode
	{
		/// <summary>
		/// Shared by all nodes and filled with images the first time the ImageList property is
		/// read.
		/// </summary>
		private static ImageList m_imageList = new ImageList();

		private SelectionTree					m_selectionTree;
		private string							m_uniqueName;
		private string							m_caption;
		private string							m_description;
		private SelectionTreeNode				m_parent;
		private SelectionTreeNodeCollection		m_children;
		private SelectionInclusion				m_selectionInclusion;
		private AdvancedSelectionDefinition		m_advancedSelectionDefinition;
		private string							m_levelUniqueName;
		private bool							m_expanded;
		private string							m_folderImage;
		private string							m_link;
		private string							m_target;
		private int								m_level;
		private string							m_name;
		/// <summary>
		/// Either the count reported by the source or the number of calls to AddChild. While it is
		/// zero, Children returns null without trying to load.
		/// </summary>
		private int								m_childCount;
		private SortedList						m_properties;
		private bool							m_childrenLoaded;
		private AdomdClient.Member				m_member;
		private SelectionState					m_selectionState = SelectionState.NotSelected;
		protected ModificationState				m_modificationState;
		private string							m_imagesFolder = "images";
		/// <summary>
		/// -1 means no image has been chosen.
		/// </summary>
		private int								m_imageIndex = -1;
		private object							m_tag;

		/// <summary>
		/// The constructors only store the values passed in; none of them adds the node to its
		/// parent's children, which is left to AddChild. Every node starts as ExistingUnmodified.
		/// </summary>
		public SelectionTreeNode(SelectionTree menu, SelectionTreeNode parent, string name, string caption)
		{
			m_selectionTree = menu;
			m_parent = parent;
			m_uniqueName = name;
			m_caption = caption;
			m_modificationState = ModificationState.ExistingUnmodified;
		}

		public SelectionTreeNode(SelectionTree menu, SelectionTreeNode parent, string name, string caption, string link, string target, int childCount)
		{
			m_selectionTree = menu;
			m_parent = parent;
			m_uniqueName = name;
			m_caption = caption;
			m_link = link;
			m_target = target;
			m_childCount = childCount;
			m_modificationState = ModificationState.ExistingUnmodified;
		}

		public SelectionTreeNode(SelectionTree menu, SelectionTreeNode parent, string name, string caption, string link, string target)
		{
			m_selectionTree = menu;
			m_parent = parent;
			m_uniqueName = name;
			m_caption = caption;
			m_link = link;
			m_target = target;
			m_modificationState = ModificationState.ExistingUnmodified;
		}

		public SelectionTreeNode(SelectionTree menu, SelectionTreeNode parent, string name, string caption, int childCount)
		{
			m_selectionTree = menu;
			m_parent = parent;
			m_uniqueName = name;
			m_caption = caption;
			m_childCount = childCount;
			m_modificationState = ModificationState.ExistingUnmodified;
		}

		/// <summary>
		/// The parent is found by looking up the member's parent unique name in the tree, so that
		/// parent should already be in the tree. The Member property is not set here.
		/// </summary>
		public SelectionTreeNode(SelectionTree menu, AdomdClient.Member member)
		{
			m_selectionTree = menu;
			if(member.Parent != null)
				m_parent = m_selectionTree.FindNode(member.Parent.UniqueName);
			m_imagesFolder = m_selectionTree.ImagesFolder;
			m_uniqueName = member.UniqueName;
			m_caption = member.Caption;
			m_childCount = (int)member.ChildCount;
			m_level = member.LevelDepth;
			m_name = member.Name;
			m_modificationState = ModificationState.ExistingUnmodified;
		}

		public AdomdClient.Member Member
		{
			get
			{
				return m_member;
			}
			set
			{
				m_member = value;
			}
		}

		public virtual string UniqueName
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

		/// <summary>
		/// The list is created on first read, so this property never returns null.
		/// </summary>
		public SortedList Properties
		{
			get
			{
				if(m_properties == null)
					m_properties = new SortedList();
				return m_properties;
			}
		}

		public virtual string Caption
		{
			get
			{
				return m_caption;
			}
			set
			{
				m_caption = value;
			}
		}

		public virtual string Description
		{
			get
			{
				return m_description;
			}
			set
			{
				m_description = value;
			}
		}

		public virtual SelectionTreeNode Parent
		{
			get
			{
				return m_parent;
			}
			set
			{
				m_parent = value;
			}
		}

		public SelectionInclusion SelectionInclusion
		{
			get
			{
				return m_selectionInclusion;
			}
			set
			{
				m_selectionInclusion = value;
			}
		}

		public string ImagesFolder
		{
			get
			{
				return m_imagesFolder;
			}
			set
			{
				m_imagesFolder = value;
			}
		}

		public AdvancedSelectionDefinition AdvancedSelection
		{
			get
			{
				return m_advancedSelectionDefinition;
			}
			set
			{
				m_advancedSelectionDefinition = value;
			}
		}

		public string LevelUniqueName
		{
			get
			{
				return m_levelUniqueName;
			}
			set
			{
				m_levelUniqueName = value;
			}
		}

		/// <summary>
		/// Takes the text after the last "].[" and strips the brackets. For example,
		/// "[Date].[Calendar].[Month]" gives "Month". A name without "].[" is returned unchanged.
		/// </summary>
		public string LevelCaption
		{
			get
			{
				if(m_levelUniqueName != null)
				{
					int pos = m_levelUniqueName.LastIndexOf("].[");
					if(pos >= 0)
						return m_levelUniqueName.Substring(pos+3).Replace("[", "").Replace("]", "");
					else
						return m_levelUniqueName;
				}
				else
					return null;
			}
		}

		public ModificationState ModificationState
		{
			get
			{
				return m_modificationState;
			}
			set
			{
				m_modificationState = value;
			}
		}

		/// <summary>
		/// Only ExistingUnmodified moves to ExistingModified; every other state is kept. The change
		/// notification is raised in all cases.
		/// </summary>
		public void SetModified()
		{
			switch(m_modificationState)
			{
				case ModificationState.ExistingUnmodified:
					m_modificationState = ModificationState.ExistingModified;
					break;
				case ModificationState.New:
					break;
				case ModificationState.ExistingModified:
					break;
				case ModificationState.Deleted:
					break;
				case ModificationState.NewDeleted:
					break;
			}
			SelectionTree.Investigator.InvokeChange(EventArgs.Empty);
		}

		/// <summary>
		/// Both New and ExistingModified become ExistingUnmodified, and the two deleted states stay
		/// as they are.
		/// </summary>
		public void SetNotModified()
		{
			switch(m_modificationState)
			{
				case ModificationState.ExistingModified:
					m_modificationState = ModificationState.ExistingUnmodified;
					break;
				case ModificationState.ExistingUnmodified:
				case ModificationState.Deleted:
				case ModificationState.NewDeleted:
					break;
				case ModificationState.New:
					m_modificationState = ModificationState.ExistingUnmodified;
					break;
			}
		}

		/// <summary>
		/// A node that was New becomes NewDeleted. Any other state, including one already deleted,
		/// becomes Deleted.
		/// </summary>
		public virtual void SetDeleted()
		{
			if(m_modificationState == ModificationState.New)
				m_modificationState = ModificationState.NewDeleted;
			else
				m_modificationState = ModificationState.Deleted;
		}

		#region Image related Operations
		static public ImageList ImageList
		{
			get
			{
				// The two embedded images are added in order, at indexes 0 and 1, the first time
				// the list is read while it is empty.
				if(m_imageList.Images.Count == 0)
				{
					System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
					m_imageList.Images.Add(Image.FromStream(a.GetManifestResourceStream("CYNEZA.Olap.Images.CalculatedMember.png")));
					m_imageList.Images.Add(Image.FromStream(a.GetManifestResourceStream("CYNEZA.Olap.Images.ServerCalculatedMember.png")));
				}
				return m_imageList;
			}
		}

		public int ImageIndex
		{
			get
			{
				return m_imageIndex;
			}
			set
			{
				// A value above the last image index throws. Reading ImageList here loads the
				// images first, so the count is already 2.
				if(value > ImageList.Images.Count-1)
				{
					throw new Exception("SelectionTreeNode::ImageIndex - the specified index is outside the bounds of the image list.");
				}
				m_imageIndex = value;
			}
		}
		#endregion

		public object Tag
		{
			get
			{
				return m_tag;
			}
			set
			{
				m_tag = value;
			}
		}

		public SelectionTreeNodeCollection Children
		{
			get
			{
				// A node with no children returns null without asking the data source.
				if(m_childCount == 0)
				{
					return null;
				}
				else
				{
					if(m_children == null)
					{
						// LoadChildren is expected to fill m_children, for example through
						// AddChild. If m_children is still null afterwards, the count is set to 0
						// so that later reads return null without asking again.
						m_selectionTree.Investigator.OlapDataSource.LoadChildren(this);
					}
					if(m_children == null)
						m_childCount = 0;

					// The node is marked as loaded even when the load produced no children.
					m_childrenLoaded = true;
					return m_children;
				}
			}
		}

		public bool ChildrenLoaded
		{
			get
			{
				return m_childrenLoaded;
			}
			set
			{
				m_childrenLoaded = value;
			}
		}

		public SelectionTree SelectionTree
		{
			get
			{
				return m_selectionTree;
			}
		}

		public SelectionState SelectionState
		{
			get
			{
				return m_selectionState;
			}
			set
			{
				// In single-select mode every selection in the tree is cleared before the new
				// state is stored.
				if(m_selectionTree.SingleSelect == true)
				{
					m_selectionTree.ClearSelections();
					m_selectionState = value;
				}
				else
				{
					// This translates the image click function to the toggling of exclusion
					// for a given member selection.
					if(value != SelectionState.NotSelected && value == SelectionState)
					{
						if(m_selectionInclusion == SelectionInclusion.Default && Parent != null && Parent.Selected)
							m_selectionInclusion = SelectionInclusion.Exclude;
						else
							m_selectionInclusion = SelectionInclusion.Include;
					}
					else
						m_selectionInclusion = SelectionInclusion.Include;
					m_selectionState = value;
				}
			}
		}

		#region Axis Functions

		/// <summary>
		/// If the tree is not yet on an axis, a measure hierarchy goes onto the column axis and any
		/// other hierarchy onto the row axis. The node is then appended to that dimension's list in
		/// the axis's selected tuple, and the list is written back with SetList.
		/// </summary>
		public void Show()
        {
            if (m_selectionTree.Axis == null)
            {
                if (m_selectionTree.DimensionType == AdomdClient.DimensionTypeEnum.Measure)
                    m_selectionTree.Investigator.ColumnAxis.AddDimension(m_selectionTree);
                else
                    m_selectionTree.Investigator.RowAxis.AddDimension(m_selectionTree);
            }
            int dimensionIndex = m_selectionTree.Axis.IndexOfDimension(m_selectionTree);
            SelectionList list = m_selectionTree.Axis.SelectedTuple.GetList(dimensionIndex);
            // A list whose first item is a ".defaultmember" entry is cleared, so that this node
            // takes its place instead of joining it.
            if(list.GetByIndex(0).UniqueName.ToLower().IndexOf(".defaultmember") > 0)
                list.Clear();
            list.Add(new SelectionListItem(m_selectionTree.HierarchyUniqueName, UniqueName, Caption, CYNEZA.Olap.SelectionState.Selected, null));
            m_selectionTree.Axis.SelectedTuple.SetList(list, dimensionIndex);
		}

		/// <summary>
		/// The tree must already be on an axis. If removing this node leaves the list empty, the
		/// whole tree is removed from the axis instead of storing an empty list.
		/// </summary>
		public void Hide()
		{
			int dimensionIndex = m_selectionTree.Axis.IndexOfDimension(m_selectionTree);
			SelectionList list = m_selectionTree.Axis.SelectedTuple.GetList(dimensionIndex);
			if(list.Contains(UniqueName))
				list.RemoveMember(UniqueName);
			if(list.Count == 0)
				m_selectionTree.Axis.RemoveDimension(m_selectionTree);
			else
				m_selectionTree.Axis.SelectedTuple.SetList(list, dimensionIndex);
		}
		#endregion

		public bool Selected
		{
			// Only the node's own direct-selection states count here, and then only when it is not
			// excluded. Children, Descendants, Leaves and Advanced on the node itself do not make
			// it selected.
			get
			{
				// If this entry is selected then it is selected! :)
				if(SelectionState == SelectionState.Selected ||
					SelectionState == SelectionState.PlusChildren ||
					SelectionState == SelectionState.PlusDescendants ||
					SelectionState == SelectionState.PlusLeaves ||
					SelectionState == SelectionState.Siblings ||
					SelectionState == SelectionState.LevelMembers)
				{
					if(m_selectionInclusion == SelectionInclusion.Exclude)
						return(false);
					return(true);
				}

				// It is not, now lets see if it inherits its selection from a parent.
				if(Parent != null)
				{
					// A positive result means an ancestor's state covers this node. A negative
					// result means an ancestor selects leaves, so the node counts only when it has
					// no children.
					int result = Parent.InheritsSelection(true);
					if(result > 0)
						return(true);
					if(result < 0)
					{
						// a leaves selection only selects childless members.
						if(ChildCount == 0)
							return(true);
					}
				}

				return(false);
			}
		}
		/// <summary>
		/// Returns 1 if this node's state selects the descendant that asked, -1 if it selects only
		/// leaves, and 0 if it selects nothing. firstChild is true only for the direct parent, so
		/// Children states reach one level down, while Descendants and Leaves reach any depth. For
		/// example, if a grandparent has Children and the parent is NotSelected, the grandparent is
		/// asked with false and its state is passed over.
		/// </summary>
		private int InheritsSelection(bool firstChild)
		{
			if(SelectionState == SelectionState.Descendants || SelectionState == SelectionState.PlusDescendants)
			{
				// An excluded ancestor ends the walk with 0, and ancestors above it are not
				// consulted.
				if(m_selectionInclusion == SelectionInclusion.Exclude)
					return(0);
				return(1);
			}

			if((SelectionState == SelectionState.Children || SelectionState == SelectionState.PlusChildren) && firstChild)
			{
				if(m_selectionInclusion == SelectionInclusion.Exclude)
					return(0);
				return(1);
			}

			if(SelectionState == SelectionState.Leaves || SelectionState == SelectionState.PlusLeaves)
			{
				if(m_selectionInclusion == SelectionInclusion.Exclude)
					return(0);
				return(-1);
			}
			if(Parent == null)
				return(0);

			return(Parent.InheritsSelection(false));
		}

		public bool Expanded
		{
			get
			{
				return(m_expanded);
			}
			set
			{
				m_expanded = value;
			}
		}

		/// <summary>
		/// count ends as the largest Level among the descendants inside expanded nodes; it is only
		/// ever raised. The caller gives it a starting value, and m_children must be loaded when
		/// Expanded is true.
		/// </summary>
		public void CountVisible(ref int count)
		{
			if(Expanded)
			{
				for(int i = 0; i < m_children.Count; i++)
				{
					if(m_children.GetByIndex(i).Level > count)
						count = m_children.GetByIndex(i).Level;

					if(m_children.GetByIndex(i).Expanded)
						m_children.GetByIndex(i).CountVisible(ref count);
				}
			}
		}

		/// <summary>
		/// Depth is counted along the parent chain on every call: a root is 0 and its child is 1.
		/// The m_level field from the constructor is not used here.
		/// </summary>
		public int Level
		{
			get
			{
				if(m_parent == null)
					return(0);

				return(m_parent.Level+1);
			}
		}

		public string FolderImage
		{
			get
			{
				// An unset image falls back to the tree's FolderImage.
				if(m_folderImage == null)
				{
					return(m_selectionTree.FolderImage);
				}
				else
				{
					return(m_folderImage);
				}
			}
			set
			{
				m_folderImage = value;
			}
		}

        public string Link
        {
            get
            {
                return (m_link);
            }
            set
            {
                m_link = value;
            }
        }

        public string Target
        {
            get
            {
                return (m_target);
            }
            set
            {
                m_target = value;
            }
        }

        public int ChildCount
        {
            get
            {
                return (m_childCount);
            }
            set
            {
                m_childCount = value;
            }
        }

        public void AddChild(SelectionTreeNode child)
        {
            // The first child creates the collection and resets the count to 0. From then on the
            // count reflects the children added, not the value reported by the source.
            if (m_children == null)
            {
                m_children = new SelectionTreeNodeCollection();
                m_childCount = 0;
            }
            m_children.Add(child.UniqueName, child);
            m_childrenLoaded = true;
            m_childCount++;
        }

        /// <summary>
        /// Depth-first search through the descendants only; this node itself is not compared.
        /// Reading c.Children can load a child's children from the data source. m_children must not
        /// be null.
        /// </summary>
        public SelectionTreeNode Find(string name)
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                SelectionTreeNode c = m_children.GetByIndex(i);

                if (c.UniqueName == name)
                {
                    return (c);
                }
                else
                {
                    if (c.Children != null)
                    {
                        SelectionTreeNode n = c.Find(name);
                        if (n != null)
                            return (n);
                    }
                }
            }
            return (null);
        }

		#region HTML rendering
        /// <summary>
        /// Writes one table row: a blank cell for each depth level as indentation, then the
        /// expander, then optional folder and state images, then the caption. It then recurses into
        /// loaded children if the node is expanded. Unique names are URL-encoded in menuid
        /// attributes and script arguments, and captions are HTML-encoded.
        /// </summary>
        public void RenderHtml(System.Web.UI.HtmlTextWriter writer)
        {
            writer.Write("<tr>\n");
            int level = this.Level;
            int l;

            for (l = 0; l < level; l++)
            {
                writer.Write("    <td>&nbsp;</td>\n");
            }

            // Reading Children here can trigger loading from the data source.
            if (Children != null)
            {
                if (Expanded == true)
                {
                    writer.Write("    <td style=\"cursor:hand\" onClick='" + m_selectionTree.ScriptName + "_Expand(\"" + HttpUtility.UrlEncode(UniqueName) + "\")'><img src=\"" + m_imagesFolder + "/minus.gif\"></td>\n");
                    if (m_selectionTree.UseFolderImage != SelectionTree.FolderImages.None)
                    {
                        writer.Write("    <td width=\"16px\" style=\"cursor:hand\" " + addClick() + "><img menuid=\"" + HttpUtility.UrlEncode(UniqueName) + "\" src=\"" + FolderImage + "\"></td>\n");
                    }
                }
                else
                {
                    writer.Write("    <td style=\"cursor:hand\" onClick='" + m_selectionTree.ScriptName + "_Expand(\"" + HttpUtility.UrlEncode(UniqueName) + "\")'><img src=\"" + m_imagesFolder + "/plus.gif\"></td>\n");
                    if (m_selectionTree.UseFolderImage != SelectionTree.FolderImages.None)
                    {
                        writer.Write("    <td width=\"16px\"><img menuid=\"" + HttpUtility.UrlEncode(UniqueName) + "\" src=\"" + FolderImage + "\"></td>\n");
                    }
                }
            }
            else
            {
                // A node without children gets a blank cell where the expander would go, so its
                // columns line up with the other rows.
                writer.Write("    <td>&nbsp;</td>\n");

                if (m_selectionTree.UseFolderImage == SelectionTree.FolderImages.All)
                {
                    writer.Write("    <td>" + addHyperlink() + "<img menuid=\"" + HttpUtility.UrlEncode(UniqueName) + "\" src=\"" + FolderImage + "\" border=\"0\">" + addHyperlinkClose() + "</td>\n");
                }
                else if (m_selectionTree.UseFolderImage != SelectionTree.FolderImages.None)
                {
                    writer.Write("    <td menuid=\"" + HttpUtility.UrlEncode(UniqueName) + "\">&nbsp;</td>\n");
                }
            }

            if (m_selectionTree.UseSelectionImage)
            {
                string stateImage = null;

                switch (this.SelectionState)
                {
                    case SelectionState.NotSelected:
                        stateImage = m_imagesFolder + "/NotSelected.gif";
                        break;
                    case SelectionState.Children:
                        stateImage = m_imagesFolder + "/Children.gif";
                        break;
                    case SelectionState.Descendants:
                        stateImage = m_imagesFolder + "/Descendants.gif";
                        break;
                    case SelectionState.PlusChildren:
                        stateImage = m_imagesFolder + "/PlusChildren.gif";
                        break;
                    case SelectionState.PlusDescendants:
                        stateImage = m_imagesFolder + "/PlusDescendants.gif";
                        break;
                    case SelectionState.Leaves:
                        stateImage = m_imagesFolder + "/Leaves.gif";
                        break;
                    case SelectionState.PlusLeaves:
                        stateImage = m_imagesFolder + "/PlusLeaves.gif";
                        break;
                    case SelectionState.Siblings:
                        stateImage = m_imagesFolder + "/Siblings.gif";
                        break;
                    case SelectionState.LevelMembers:
                        stateImage = m_imagesFolder + "/LevelMembers.gif";
                        break;
                    case SelectionState.Selected:
                        stateImage = m_imagesFolder + "/Selected.gif";
                        break;
                    case SelectionState.Advanced:
                        stateImage = m_imagesFolder + "/Advanced.gif";
                        break;
                }
                // In single-select mode, the state-image cell gets a click handler that selects
                // this node.
                if (m_selectionTree.SingleSelect)
                    writer.Write("    <td menuid=\"" + HttpUtility.UrlEncode(UniqueName) + "\" style=\"cursor:hand\" onClick='" + m_selectionTree.ScriptName + "CYNEZA_SelectFromImage(\"Selected\")'>" + addHyperlink() + "<img menuid=\"" + HttpUtility.UrlEncode(UniqueName) + "\" src=\"" + stateImage + "\">" + addHyperlinkClose() + "</td>\n");
                else
                    writer.Write("    <td>" + addHyperlink() + "<img menuid=\"" + HttpUtility.UrlEncode(UniqueName) + "\" src=\"" + stateImage + "\">" + addHyperlinkClose() + "</td>\n");
            }

            // Each row has one indent cell per level, so the label spans the remaining columns.
            // For example, with LevelLoaded 3, a node at level 1 gets colspan 3 and a node at
            // level 3 gets colspan 1.
            int visibleSelectionLevel = m_selectionTree.LevelLoaded - level + 1;
            if (Selected)
                writer.Write("    <td menuid=\"" + HttpUtility.UrlEncode(UniqueName) + "\" colspan=\"" + visibleSelectionLevel.ToString() + "\" class=\"CYNEZASelectionTreeLabelSelected\"><nobr>&nbsp;");
            else
                writer.Write("    <td menuid=\"" + HttpUtility.UrlEncode(UniqueName) + "\" colspan=\"" + visibleSelectionLevel.ToString() + "\" class=\"CYNEZASelectionTreeLabel\"><nobr>&nbsp;");
            writer.Write(addHyperlink() + HttpUtility.HtmlEncode(Caption) + addHyperlinkClose());
            writer.Write("</nobr></td>\n");
            writer.Write("</tr>\n");

            // The loop uses m_children directly, so rendering never triggers a load; only children
            // already loaded are drawn.
            if (Expanded && m_children != null)
            {
                for (l = 0; l < m_children.Count; l++)
                {
                    m_children.GetByIndex(l).RenderHtml(writer);
                }
            }
        }

        /// <summary>
        /// The anchor opens only when Link is non-empty, and target is added only when Target is
        /// non-empty. addHyperlinkClose uses the same test so that the tags pair up.
        /// </summary>
        private string addHyperlink()
        {
            string retVal = "";
            if (Link != "" && Link != null)
            {
                retVal = retVal + "<a href=\"" + HttpUtility.HtmlEncode(Link) + "\" ";
                if (Target != "" && Target != null)
                {
                    retVal = retVal + "target=\"" + HttpUtility.HtmlEncode(Target) + "\"";
                }
                retVal += " class=\"CYNEZATreeMenuNode\">";
            }
            return (retVal);
        }

        private string addHyperlinkClose()
        {
            string retVal = "";
            if (Link != "" && Link != null)
            {
                retVal = "</a>";
            }
            return (retVal);
        }

        /// <summary>
        /// Used only on the folder image of an expanded node. It applies whenever m_link is
        /// non-null, including an empty string. Link and Target are first encoded as JavaScript
        /// strings and then HTML-encoded, because they sit inside an attribute.
        /// </summary>
        private string addClick()
        {
            string retVal = "";
            if (m_link != null)
            {
                retVal = "style=\"cursor:hand\" onClick='" + m_selectionTree.ScriptName;
                retVal = retVal + "_Link(\"" + HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(Link)) + "\", \"" + HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(Target)) + "\")'";
                retVal = retVal + " onMouseOver=\"window.status='" + HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(Link)) + "'\" ";
            }
            return (retVal);
        }
		#endregion

        /// <summary>
        /// Appends an item marked Selected for each effectively selected descendant, with its level
        /// and include/exclude marker; the node itself is never added. Children are loaded if
        /// needed. When expandAbove is true, a child's descendants are added before the child; when
        /// it is false, the child comes first.
        /// </summary>
        public void GetSelections(SelectionList retVal, bool expandAbove)
        {
            if (Children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    SelectionTreeNode child = m_children.GetByIndex(i);
                    if (expandAbove)
                        child.GetSelections(retVal, expandAbove);

                    if (child.Selected)
                    {
                        retVal.Add(new SelectionListItem(child.SelectionTree.HierarchyUniqueName, child.UniqueName, child.Caption, child.Level,
                                                         CYNEZA.Olap.SelectionState.Selected, null, SelectionListItem.SelectionListItemType.Member, child.SelectionInclusion));
                    }

                    if (!expandAbove)
                        child.GetSelections(retVal, expandAbove);
                }
            }
        }

		public SelectionTreeNode Clone()
		{
			return null;
		}

        public string Mdx
        {
            get
            {
                // Maps the state to MDX set text built from UniqueName. For example, PlusChildren
                // on "[Geo].[All]" gives "[Geo].[All], [Geo].[All].Children". NotSelected gives
                // null.
                switch (SelectionState)
                {
                    case SelectionState.Children:
                        {
                            return UniqueName + ".Children";
                        }
                    case SelectionState.Descendants:
                        {
                            // AFTER returns the members below the node's own level and leaves out
                            // the node itself.
                            return "Descendants(" + UniqueName + ", " + UniqueName + ".Level, AFTER)";
                        }
                    case SelectionState.Leaves:
                        {
                            return "Descendants(" + UniqueName + ",,LEAVES)";
                        }
                    case SelectionState.NotSelected:
                        {
                            return null;
                        }
                    case SelectionState.PlusChildren:
                        {
                            return UniqueName + ", " + UniqueName + ".Children";
                        }
                    case SelectionState.PlusDescendants:
                        {
                            return UniqueName + ", Descendants(" + UniqueName + ", " + UniqueName + ".Level, AFTER)";
                        }
                    case SelectionState.PlusLeaves:
                        {
                            return UniqueName + ", Descendants(" + UniqueName + ",,LEAVES)";
                        }
                    case SelectionState.Siblings:
                        {
                            return UniqueName + ".Siblings";
                        }
					case SelectionState.LevelMembers:
						{
							return UniqueName + ".Level.Members";
						}
                    case SelectionState.Selected:
                        {
                            return UniqueName;
                        }
                    case SelectionState.Advanced:
                        {
                            // Advanced uses the Mdx text of the attached
                            // AdvancedSelectionDefinition, so AdvancedSelection must be set for
                            // this state.
                            return AdvancedSelection.Mdx;
                        }
                }
                return null;
            }
        }


	}
}
