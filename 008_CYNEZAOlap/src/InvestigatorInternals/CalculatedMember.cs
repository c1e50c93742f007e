/*
 * Represents a calculated member as a node in a selection tree, tracking its formula, formatting
 * and font attributes and its new, modified or deleted state. The formula, formatting and font
 * setters act only when the value differs, then call SetModified and notify the tree's
 * Investigator, so SelectionTree and its Investigator must exist before they run. The unique name
 * is the parent's unique name (or the tree's hierarchy name) plus the bracketed caption, and the
 * first caption is kept so the member can still be addressed by it after a rename. CalculationMdx
 * emits a CELL CALCULATION clause for changed server members and a MEMBER clause otherwise, and
 * Save and Load round-trip the main fields through XML attributes.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using AdomdClient = Microsoft.AnalysisServices.AdomdClient;
using CYNEZAInvestigatorObjects = CYNEZA.Olap.Investigator;
using CYNEZA.Olap;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.InvestigatorInternals
{
	public class CalculatedMember : SelectionTreeNode, ICalculatedMemberUI
	{
        #region Fields

        /// <summary>
        /// A Server location selects the CELL CALCULATION branch of CalculationMdx for existing
        /// members and keeps the formula constructor from adding the node to its parent.
        /// </summary>
        public enum CalculationLocation
        {
            Query,
            Server
        }

        /// <summary>
        /// The editor that last edited the formula: the free-text calculation control or the
        /// function builders.
        /// </summary>
        public enum EditorEnum
        {
            Custom,
            Function
        }

		private int m_solveOrder;
		private string m_format = "";
		private bool m_errorFlag;
		private string m_formula;
		private string m_oldName;
		private bool m_hasFormula;
		/// <summary>
		/// These display settings start at -1, so a setter given -1 on a fresh member sees no
		/// change and raises no notification.
		/// </summary>
		private int m_visible = -1;
        private CalculationLocation m_location;
        private int m_foregroundColor = -1;
        private int m_backgroundColor = -1;
        private float m_fontSize = -1;
        private int m_fontFlags = -1;
        private string m_fontName = "";
        private string m_nonEmptyBehavior = "";
        /// <summary>
        /// These flags start true and only change when a caller sets them.
        /// </summary>
        private bool m_supportsSolveOrderAttribute = true;
        private bool m_supportsFormatAttribute = true;
        private bool m_supportsNonEmptyBehaviorAttribute = true;

        private EditorEnum m_editor;

        #endregion

        #region Constructor

        public CalculatedMember (SelectionTree menu, SelectionTreeNode parent, string caption)
			: base( menu, parent, caption, caption )
		{
			// SetUniqueName runs before Formula and records the caption as the old name. Formula =
			// "" differs from the initial null, so even a blank member calls SetModified and
			// raises one modified notification here; the state is then forced back to New.
			SetUniqueName();
			Formula = "";
			if( parent != null )
			{
				parent.AddChild(this);
			}
			this.m_modificationState = CYNEZA.Olap.ModificationState.New;
            this.ImageIndex = 0;
        }

		public CalculatedMember (SelectionTree menu, SelectionTreeNode parent, string caption, string formula, CalculationLocation location)
			: base( menu, parent, caption, caption )
		{
			SetUniqueName();
			this.Formula = formula;
            this.m_location = location;
            // Server members still build their unique name from the parent but are not added to
            // its children. ImageIndex is 1 here and 0 in the other parent-based constructors.
            if ((parent != null) && (location != CalculationLocation.Server))
			{
				parent.AddChild(this);
			}
            this.m_modificationState = CYNEZA.Olap.ModificationState.New;
            this.ImageIndex = 1;
        }

		public CalculatedMember (SelectionTree menu, SelectionTreeNode parent, string caption, string link, string target)
			: base( menu, parent, caption, caption, link, target )
		{
			SetUniqueName();
			if( parent != null )
			{
				parent.AddChild(this);
			}
            this.m_modificationState = CYNEZA.Olap.ModificationState.New;
            this.ImageIndex = 0;
        }

		public CalculatedMember (SelectionTree menu, SelectionTreeNode parent, string caption, int childCount)
			: base( menu, parent, caption, caption, childCount )
		{
			SetUniqueName();
			if( parent != null )
			{
				parent.AddChild(this);
			}
            this.m_modificationState = CYNEZA.Olap.ModificationState.New;
            this.ImageIndex = 0;
        }

		public CalculatedMember (SelectionTree menu, AdomdClient.Member member)
			: base( menu, member )
		{
			SetUniqueName();
			// This is the only place m_hasFormula is set, so HasFormula is true only for members
			// built from a server member of type Formula.
			if( member.Type == AdomdClient.MemberTypeEnum.Formula )
			{
				m_hasFormula = true;
			}
            this.m_modificationState = CYNEZA.Olap.ModificationState.New;
        }

		#endregion

        #region Properties

        /// <summary>
        /// Reads and writes the inherited m_modificationState directly, with no notification.
        /// </summary>
        public ModificationState State
        {
            get { return this.m_modificationState; }
            set { this.m_modificationState = value; }
        }

		public override SelectionTreeNode Parent
		{
			set
			{
				// The base parent is set first so SetUniqueName builds the name from the new
				// parent; m_oldName keeps its first value.
				base.Parent = value;
				SetUniqueName();
			}
		}

		public string Formula
		{
			get	{ return m_formula;	}
			set	
            {
                // A changed value marks the node modified and notifies the investigator; assigning
                // the same string does neither.
                if (value != m_formula)
                {
                    m_formula = value;	
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
			}
		}

        public EditorEnum Editor
        {
            get { return m_editor; }
            set { m_editor = value; }
        }

		public bool HasFormula
		{
			get	{ return m_hasFormula; }
		}

        public CalculationLocation Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

		public bool IsModified
		{
			get
			{
				// Every listed state except ExistingUnmodified counts as modified, the deleted
				// states included; a state not listed falls through to false.
				switch (m_modificationState)
				{
					case CYNEZA.Olap.ModificationState.New:
						return true;
					case CYNEZA.Olap.ModificationState.ExistingUnmodified:
						return false;
					case CYNEZA.Olap.ModificationState.ExistingModified:
						return true;
					case CYNEZA.Olap.ModificationState.Deleted:
						return true;
					case CYNEZA.Olap.ModificationState.NewDeleted:
						return true;
				}
				return false;
			}
		}

		public bool IsDeleted
		{
			get
			{
				// True only for Deleted and NewDeleted.
				switch (m_modificationState)
				{
					case CYNEZA.Olap.ModificationState.New:
						return false;
					case CYNEZA.Olap.ModificationState.ExistingUnmodified:
						return false;
					case CYNEZA.Olap.ModificationState.ExistingModified:
						return false;
					case CYNEZA.Olap.ModificationState.Deleted:
						return true;
					case CYNEZA.Olap.ModificationState.NewDeleted:
						return true;
				}
				return false;
			}
		}

        public bool SupportsSolveOrderAttribute
        {
            get { return m_supportsSolveOrderAttribute; }
            set { this.m_supportsSolveOrderAttribute = value; }

        }
        public bool SupportsFormatAttribute
        {
            get { return m_supportsFormatAttribute; }
            set { this.m_supportsFormatAttribute = value; }
        }

        public bool SupportsNonEmptyBehaviorAttribute
        {
            get { return m_supportsNonEmptyBehaviorAttribute; }
            set { this.m_supportsNonEmptyBehaviorAttribute = value; }
        }

        public int Visible
        {
            get { return m_visible; }
            set
            {
                if (value != m_visible)
                {
                    m_visible = value;
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
            }
        }

        public string FontName
        {
            get { return m_fontName; }
            set
            {
                if (m_fontName != value)
                {
                    m_fontName = value;
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
            }
        }

        public float FontSize
        {
            get { return m_fontSize; }
            set
            {
                if (m_fontSize != value)
                {
                    m_fontSize = value;
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
            }
        }

        public int FontFlags
        {
            get { return m_fontFlags; }
            set
            {
                if (m_fontFlags != value)
                {
                    m_fontFlags = value;
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
            }
        }

        public int ForegroundColor
        {
            get { return m_foregroundColor; }
            set
            {
                if (m_foregroundColor != value)
                {
                    m_foregroundColor = value;
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
            }
        }

        public int BackgroundColor
        {
            get { return m_backgroundColor; }
            set
            {
                if (m_backgroundColor != value)
                {
                    m_backgroundColor = value;
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
            }
		}

        public string NonEmptyBehavior
        {
            get { return m_nonEmptyBehavior; }
            set
            {
                if (m_nonEmptyBehavior != value)
                {
                    m_nonEmptyBehavior = value;
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
            }
        }
        
        public string OldUniqueName
		{
			get
			{
				// The name comes from the first caption recorded, placed under the current parent.
				// With parent [Measures], first caption Profit and current caption Margin, this
				// returns [Measures].[Profit].
				if (m_oldName == null)
				{
					return null;
				}
				if (Parent != null)
				{
					return Parent.UniqueName + ".[" + m_oldName + "]";
				}
				else
				{
				    return this.SelectionTree.HierarchyUniqueName + ".[" + m_oldName + "]";
				}
            }
		}

        public bool ErrorFlag
        {
            get { return m_errorFlag; }
            set { m_errorFlag = value; }
        }
        
        public override string Caption
        {
			set
			{
				// A change from a null or empty caption is treated as first naming: the unique
				// name is set and the node marked modified, with no tree rename and no
				// notification from this setter.
				if (value != base.Caption)
				{
					bool isNew = false;
					if (base.Caption == null || base.Caption.Length == 0)
					{
						isNew = true;
					}
					// The old name is kept once set, so a second rename still points back to the
					// first caption.
					if (m_oldName == null && !isNew)
					{
						m_oldName = Caption;
					}
					base.Caption = value;
                    if (!isNew)
                    {
                        // This is read before SetUniqueName: base.Caption already holds the new
                        // value, but UniqueName still reflects the old caption until it is
                        // rebuilt.
                        string oldName = UniqueName;
          				SetUniqueName();
						// For an unmodified server member, SetModified is called before
						// RenameCalculatedMember runs; every rename calls it again afterwards.
						if (Location == CalculationLocation.Server && State == CYNEZA.Olap.ModificationState.ExistingUnmodified)
						{
							SetModified();
						}
						this.SelectionTree.RenameCalculatedMember(oldName, Caption);
						SetModified();
                        this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                    }
					else
					{
						SetUniqueName();
						SetModified();
					}
				}
			}
		}

        public override string UniqueName
        {
        	get
			{
				// A modified existing server member keeps reporting the name built from its first
				// caption, so CalculationMdx and renames address that name rather than the current
				// caption.
				if (Location == CalculationLocation.Server && State == CYNEZA.Olap.ModificationState.ExistingModified)
				{
					return OldUniqueName;
				}
				else
				{
					return base.UniqueName; 
				}
			}
			set
			{
				// Every assignment notifies the investigator, even when the value is unchanged.
				base.UniqueName = value;                
                this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
            }
		}

		/// <summary>
		/// Assigning UniqueName goes through the overriding setter, so each call also raises a
		/// modified notification. The current caption is recorded as the old name only when none is
		/// held yet.
		/// </summary>
		private void SetUniqueName()
		{
			if (Parent != null)
			{
				UniqueName = Parent.UniqueName + ".[" + Caption + "]";
			}
			else
			{
				// With no parent, hierarchy [Measures] and caption Margin, this gives
				// [Measures].[Margin].
				UniqueName = this.SelectionTree.HierarchyUniqueName + ".[" + Caption + "]";
			}
			if (m_oldName == null)
			{
				m_oldName = Caption;
			}
		}

        public int SolveOrder
        {
            get	{return m_solveOrder;}
            set 
            {
                if (m_solveOrder != value)
                {
                    m_solveOrder = value;
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
            }
        }

        public string Format
        {
            get { return m_format; }
            set
            {
                if (m_format != value)
                {
                    m_format = value;
                    SetModified();
                    this.SelectionTree.Investigator.InvokeCalculatedMemberModified(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
                }
            }
        }

        public string CalculationMdx
        {
            get
            {
                string str = "";
                // A missing unique name is built on demand before any text is produced.
                if (UniqueName == null)
                {
                    SetUniqueName();
                }
                // The CELL CALCULATION branch applies only to server members whose state is
                // neither the enum's default value nor NewDeleted. Inside it, only modified,
                // non-deleted members with a non-empty formula produce text, so the others yield
                // an empty string.
                if (m_location == CalculationLocation.Server && ModificationState != default(CYNEZA.Olap.ModificationState) && ModificationState != CYNEZA.Olap.ModificationState.NewDeleted)
                {
                    if (IsModified && !IsDeleted)
                    {
                        if (m_formula != null && m_formula.Length > 0)
                        {
                            // The calculation name is the unique name with brackets and commas
                            // turned into underscores. For example, [Measures].[Margin] gives CELL
                            // CALCULATION [_Measures_._Margin_] FOR '[Measures].[Margin]' AS,
                            // followed by the formula.
                            str = str + "CELL CALCULATION [" + UniqueName.Replace("[", "_").Replace("]", "_").Replace(",", "_") + "] FOR '" + UniqueName + "' AS ";
                            if (m_errorFlag)
                            {
                                str += "'\"#Error\"'";
                            }
                            else
                            {
                                if (m_formula.Length > 0)
                                {
                                    // The formula is appended without added quotes in this branch,
                                    // unlike the MEMBER branch below.
                                    str += m_formula;
                                }
                                else
                                {
                                    str += "'\"\"'";
                                }
                                // In both branches, solve order is emitted only when positive;
                                // zero and negative values are omitted.
                                if (m_solveOrder > 0)
                                {
                                    str += ", SOLVE_ORDER=" + m_solveOrder.ToString();
                                }
                                if (m_format != null && m_format.Length > 0)
                                {
                                    str += ", FORMAT_STRING='" + m_format + "'";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Used for query members and for server members in the default or NewDeleted
                    // state. Formula A+B with solve order 2 and format #,##0 gives MEMBER
                    // [Measures].[X] AS 'A+B', SOLVE_ORDER = 2 , FORMAT_STRING = '#,##0' with the
                    // trailing space.
                    str = "MEMBER " + UniqueName + " AS ";
                    // With the error flag set, the formula is replaced by an #Error string
                    // literal, or by 0 where string calculated members are not supported.
                    if (m_errorFlag)
                    {
                        if (SelectionTree.Investigator.SupportsStringCalculatedMembers)
                        {
                            str += "'\"#Error\"'";
                        }
                        else
                        {
                            str += "0";
                        }
                    }
                    else if (this.SelectionTree.Investigator.DataSource.SourceType == CYNEZA.DocModel.DataSourceType.Excel97)
                    {
                        if (Formula == null || Formula == "")
                        {
                            str += "\"\"";
                        }
                        else
                        {
                            str += Formula;
                        }
                    }
                    else
                    {
                        // Only an empty string takes this path; a null formula falls to the else
                        // branch and is wrapped as ''.
                        if (Formula == "")
                        {
                            if (SelectionTree.Investigator.SupportsStringCalculatedMembers)
                            {
                                str += "'\"\"'";
                            }
                            else
                            {
                                str += "'0'";
                            }
                        }
                        else
                        {
                            str += "'" + Formula + "'";
                        }
                    }
                    // NON_EMPTY_BEHAVIOR is appended unquoted, exactly as stored.
                    if (m_nonEmptyBehavior != null && m_nonEmptyBehavior.Length > 0)
                    {
                        str += ", NON_EMPTY_BEHAVIOR = " + m_nonEmptyBehavior;
                    }
                    if (m_solveOrder > 0)
                    {
                        str += ", SOLVE_ORDER = " + m_solveOrder.ToString() + " ";
                    }
                    if (m_format != "")
                    {
                        str += ", FORMAT_STRING = '" + m_format + "' ";
                    }
                }
                return str;
            }
        }
        
        #endregion

		#region Methods

		public override void SetDeleted ()
        {
            // The base marks the node deleted first; the investigator is then told the member was
            // removed.
            base.SetDeleted();
            this.SelectionTree.Investigator.InvokeCalculatedMemberRemoved(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs(this));
        }

        public XmlElement Save(XmlElement parent)
        {
            XmlElement calculatedMembersListNode = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(calculatedMembersListNode, parent.LastChild);
            // Format and solveOrder are written only when set; Load leaves the fields unchanged
            // when those attributes are absent, so they reload as their initial values.
            if (m_format != null && m_format.Length > 0)
            {
                calculatedMembersListNode.SetAttribute("format", Format);
            }
            calculatedMembersListNode.SetAttribute("formula", Formula);
            if (m_solveOrder != 0)
			  calculatedMembersListNode.SetAttribute("solveOrder", SolveOrder.ToString());
				calculatedMembersListNode.SetAttribute("caption", Caption);
			calculatedMembersListNode.SetAttribute("uniqueName", UniqueName);
			// Saving resets the state to ExistingUnmodified unless the investigator's
			// SuppressSetUndo is set, so IsModified afterwards reads false.
			if (!SelectionTree.Investigator.SuppressSetUndo)
			{
				m_modificationState = CYNEZA.Olap.ModificationState.ExistingUnmodified;
			}
            return calculatedMembersListNode;
        } 

		public void Load(XmlElement parent, string version, bool allowMessageBox)
        {
            // Format and solveOrder are written straight to their fields without notification, and
            // a non-numeric solveOrder makes int.Parse throw. Formula, caption and uniqueName go
            // through the public setters and raise the same notifications as an edit. In Save's
            // order, the state reset after formula can be followed by a Caption setter that calls
            // SetModified when the caption differs. UniqueName comes last and overrides the name
            // the Caption setter rebuilt.
            foreach (XmlAttribute attr in parent.Attributes)
            {
                switch (attr.Name)
                {
                    case "format": m_format = attr.Value; break;
                    case "solveOrder": m_solveOrder = int.Parse(attr.Value); break;
					case "formula": Formula = attr.Value; m_modificationState = CYNEZA.Olap.ModificationState.ExistingUnmodified; break;
					case "caption": Caption = attr.Value; break;
					case "uniqueName": UniqueName = attr.Value; break;
				}
            }
        }
		#endregion
    }
}
