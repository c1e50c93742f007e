using System.Xml;
using System.Windows.Forms;

using CYNEZA.Olap.UI.AdvancedSelection;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.AdvancedSelection 
{
	#region ParallelPeriod
	/// <summary>
	/// Selection built on the MDX ParallelPeriod function, optionally joined to the source member
	/// as a list or as a range.
	/// </summary>
	public class ParallelPeriod : Set
	{
		/// <summary>
		/// Defaults to 1, the single previous period at the chosen level.
		/// </summary>
		private int m_offset = 1;
		private string m_levelUniqueName;
		private int m_levelIndex;
		private bool m_includeSourceMember;
		private bool m_includeSet;

		#region Constructor
		public ParallelPeriod() {}

		/// <summary>
		/// Creates a new instance of the ParallelPeriod class.
		/// </summary>
		/// <param name="memberUniqueName">A string that represents the MDX syntax for a member of set.</param>
		/// <param name="levelExpression">A string that represents the MDX syntax for hierarchy level to use in the parallel period exceptation.</param>
		/// <param name="offset">The offset value. A negative value goes forwards, positive goes backwards.</param>
		/// <param name="includeSourceMember">A flag value specifying whether to include the source member in the set expression.</param>
		///  <param name="includeSet">A flag value specifying whether to include the set in the set expression.</param>
		public ParallelPeriod(string memberUniqueName, string levelExpression, int offset, bool includeSourceMember, bool includeSet) : base(memberUniqueName)
		{
			m_levelUniqueName = levelExpression;
			m_offset = offset;
			m_includeSourceMember = includeSourceMember;
			m_includeSet = includeSet;
		}

		/// <summary>
		/// Creates a new instance of the ParallelPeriod class.
		/// </summary>
		/// <param name="memberUniqueName">A string that represents the MDX syntax for a member of set.</param>
		/// <param name="levelExpression">A string that represents the MDX syntax for hierarchy level to use in the parallel period exceptation.</param>
		public ParallelPeriod(string memberUniqueName, string levelExpression) : base(memberUniqueName)
		{
			m_levelUniqueName = levelExpression;
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// The offset for the for set expression. A negative value goes forwards, positive goes backwards.
		/// </summary>
		public int Offset
		{
			get { return m_offset; }
			set
			{
				m_offset = value;
				this.InvokeChange();
			}
		}
		
		public string LevelExpression
		{
			get { return m_levelUniqueName; }
			// Unlike the other setters this does not call InvokeChange, so listeners are not told
			// about a level change.
			set { m_levelUniqueName = value; }
		}

		public int LevelIndex
		{
			get { return m_levelIndex; }
			set 
			{	
				// Change is raised only when the index really differs, so reassigning the same
				// index causes no refresh.
				if (m_levelIndex != value)
				{
					m_levelIndex = value; 
					this.InvokeChange();
				}
			}
		}

		/// <summary>
		/// Indicates whether the source member is included in the set.
		/// </summary>
		public bool IncludeSourceMember
		{
			get { return m_includeSourceMember; }
			set 
			{ 
				m_includeSourceMember = value;
				this.InvokeChange();
			}
		}

		/// <summary>
		/// Indicates whether offset set is included in the select expression.
		/// </summary>
		public bool IncludeSet
		{
			get { return m_includeSet; }
			set 
			{ 
				m_includeSet = value;
				this.InvokeChange();
			}
		}

		/// <summary>
		/// A string that represents the action performed by this advanced selection function.
		/// </summary>
		public override string Caption
		{
			get { return "Parallel Period"; }
		}

		/// <summary>
		/// A string that describes the action performed by this advanced selection function.
		/// </summary>
		public override string Description
		{
			get { return NLS.GetString(545); }
		}

		/// <summary>
		/// A string that represents the MDX syntax for a member of the hierarchy.
		/// </summary>
		public override string Mdx
		{
			get 
			{ 
				// Example: level [Time].[Year], offset 1 and member M give
				// "ParallelPeriod([Time].[Year], 1, M)".
				string memberExpression = "ParallelPeriod(" + this.LevelExpression + ", " + m_offset.ToString() + ", " + this.MemberExpression + ")";

				// Source member without the set appends it as a list item: "ParallelPeriod(...),
				// M".
				if (m_includeSourceMember && !m_includeSet)
				{
					memberExpression += ", " + this.MemberExpression; 
				}
				else if (m_includeSourceMember && m_includeSet)
				{
					memberExpression += ":" + this.MemberExpression; 
				}

				// IncludeSet has no effect unless IncludeSourceMember is also true.
				return memberExpression;  
			}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Redraws the selection tree from scratch, so earlier node states never leak into the new
		/// picture.
		/// </summary>
		public override void ConfigureTreeControl(AdvancedSelectionTreeControl treeControl)
		{
			treeControl.ClearAll();

			if (m_includeSourceMember)
			{
				treeControl.R2C9.State = AdvancedSelectionNode.SelectionState.SourceSelected;
				if (m_includeSet)
				{
					// Only offsets above 1 fill the three extra nodes; the two nodes nearest the
					// source are filled for any offset when the set is included.
					if (m_offset > 1)
					{
						treeControl.R2C4.State = AdvancedSelectionNode.SelectionState.Selected;
						treeControl.R2C5.State = AdvancedSelectionNode.SelectionState.Selected;
						treeControl.R2C6.State = AdvancedSelectionNode.SelectionState.Selected;
					}

					treeControl.R2C7.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C8.State = AdvancedSelectionNode.SelectionState.Selected;
				}
			}
			else
			{
				treeControl.R2C9.State = AdvancedSelectionNode.SelectionState.SourceNotSelected;
			}

			// Offset 1 and every other offset, negative ones included, draw two fixed shapes; the
			// tree does not scale with the offset.
			if (m_offset == 1)
			{
				treeControl.R0C1.State = AdvancedSelectionNode.SelectionState.Inherited;
				treeControl.R1C3.State = AdvancedSelectionNode.SelectionState.Inherited;
				treeControl.R1C2.State = AdvancedSelectionNode.SelectionState.Inherited;
				treeControl.R2C6.State = AdvancedSelectionNode.SelectionState.Selected;
			}
			else
			{
				treeControl.R0C1.State = AdvancedSelectionNode.SelectionState.Inherited;
				treeControl.R1C3.State = AdvancedSelectionNode.SelectionState.Inherited;
				treeControl.R1C1.State = AdvancedSelectionNode.SelectionState.Inherited;
				treeControl.R2C3.State = AdvancedSelectionNode.SelectionState.Selected;
			}
		}
		
		public override XmlElement Save(XmlElement parent) 
		{
			XmlElement xeFunction = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(xeFunction, parent.LastChild);

			// Offset 1 matches the field default and is omitted, so it round trips through Load
			// unchanged.
			if (m_offset != 1)
			{
				xeFunction.SetAttribute("offset", m_offset.ToString());
			}

			xeFunction.SetAttribute("levelExpression", m_levelUniqueName);
			xeFunction.SetAttribute("memberExpression", this.MemberExpression);

			// False flags are omitted; Load relies on the fields starting false.
			if (m_includeSourceMember) 
			{ 
				xeFunction.SetAttribute("includeSourceMember", m_includeSourceMember.ToString()); 
			}

			if (m_includeSet) 
			{ 
				xeFunction.SetAttribute("includeSet", m_includeSet.ToString()); 
			}

			return xeFunction;
		}

		/// <summary>
		/// Unknown attributes are ignored; a malformed offset or flag value makes int.Parse or
		/// bool.Parse throw. Fields are set directly, so no change event is raised while loading.
		/// </summary>
		public override void Load(XmlElement parent, string version, bool allowMessageBox) 
		{
			foreach (XmlAttribute attribute in parent.Attributes) 
			{
				switch(attribute.Name) 
				{
					case "offset":
						m_offset = int.Parse(attribute.Value);
						break;

					case "levelExpression":
						m_levelUniqueName = attribute.Value;
						break;

					case "memberExpression":
						this.MemberExpression =  attribute.Value;
						break;

					case "includeSourceMember":
						m_includeSourceMember = bool.Parse(attribute.Value);
						break;

					case "includeSet":
						m_includeSet = bool.Parse(attribute.Value);
						break;
				}
			}
		}
		#endregion
	}
	#endregion

	#region Lag
	/// <summary>
	/// Selection built on the MDX Lag function of a member, optionally joined to the source member
	/// as a list or as a range.
	/// </summary>
	public class Lag : Set
	{
		private int m_offset = 1;
		private bool m_includeSourceMember;
		private bool m_includeSet;

		#region Constructor
		public Lag() {}

		/// <summary>
		/// Creates a new instance of the Lag class.
		/// </summary>
		/// <param name="memberUniqueName">A string that represents the MDX syntax for a member of set.</param>
		/// <param name="offset">The offset value. A negative value goes forwards, positive goes backwards.</param>
		public Lag(string memberUniqueName, int offset) : base(memberUniqueName)
		{
			m_offset = offset;
		}

		/// <summary>
		/// Creates a new instance of the Lag class.
		/// </summary>
		/// <param name="memberUniqueName">A string that represents the MDX syntax for a member of set.</param>
		/// <param name="offset">The offset value. A negative value goes forwards, positive goes backwards.</param>
		/// <param name="includeSourceMember">A flag value specifying whether to include the source member in the set expression.</param>
		///  <param name="includeSet">A flag value specifying whether to include the set in the set expression.</param>
		public Lag(string memberUniqueName, int offset, bool includeSourceMember, bool includeSet) : base(memberUniqueName)
		{
			m_offset = offset;
			m_includeSourceMember = includeSourceMember;
			m_includeSet = includeSet;
		}
		#endregion

		#region Properties

		/// <summary>
		/// The offset for the for set expression. A negative value goes forwards, positive goes backwards.
		/// </summary>
		public int Offset 
		{
			get { return m_offset; }
			set
			{
				m_offset = value;
				this.InvokeChange();
			}
		}
		
		/// <summary>
		/// Indicates whether the source member is included in the set.
		/// </summary>
		public bool IncludeSourceMember
		{
			get { return m_includeSourceMember; }
			set 
			{ 
				m_includeSourceMember = value;
				this.InvokeChange();
			}
		}

		/// <summary>
		/// Indicates whether offset set is included in the select expression.
		/// </summary>
		public bool IncludeSet
		{
			get { return m_includeSet; }
			set 
			{ 
				m_includeSet = value;
				this.InvokeChange();
			}
		}

		/// <summary>
		/// A string that represents the action performed by this advanced selection function.
		/// </summary>
		public override string Caption
		{
			get { return "Lag"; }
		}

		/// <summary>
		/// A string that describes the action performed by this advanced selection function.
		/// </summary>
		public override string Description
		{
			get { return NLS.GetString(559); }
		}

		/// <summary>
		/// A string that represents the MDX syntax for a member of the hierarchy.
		/// </summary>
		public override string Mdx
		{
			get 
			{ 
				// Example: member M with offset 2 gives "M.Lag(2)"; with both flags "M.Lag(2):M".
				string memberExpression = this.MemberExpression + ".Lag(" + m_offset.ToString() + ")";

				if (m_includeSourceMember && !m_includeSet)
				{
					memberExpression += ", " + this.MemberExpression; 
				}
				else if (m_includeSourceMember && m_includeSet)
				{
					memberExpression += ":" + this.MemberExpression; 
				}

				return memberExpression;  
			}
		}
		#endregion
		
		#region Methods
		public override void ConfigureTreeControl(AdvancedSelectionTreeControl treeControl)
		{
			treeControl.ClearAll();

			if (m_includeSourceMember)
			{
				treeControl.R2C5.State = AdvancedSelectionNode.SelectionState.SourceSelected;
			}
			else
			{
				treeControl.R2C5.State = AdvancedSelectionNode.SelectionState.SourceNotSelected;
			}

			// Each branch returns at once. Offsets beyond ±4 are drawn the same as ±4, because the
			// tree has only four nodes on each side of the source node R2C5.
			if (m_offset == 1)
			{
				treeControl.R2C4.State = AdvancedSelectionNode.SelectionState.Selected;
				return;
			}
			else if (m_offset == 2)
			{
				treeControl.R2C3.State = AdvancedSelectionNode.SelectionState.Selected;
				if (m_includeSet)
				{
					treeControl.R2C4.State = AdvancedSelectionNode.SelectionState.Selected;
				}

				return;
			}
			else if (m_offset == 3)
			{
				treeControl.R2C2.State = AdvancedSelectionNode.SelectionState.Selected;
				if (m_includeSet)
				{
					treeControl.R2C4.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C3.State = AdvancedSelectionNode.SelectionState.Selected;
				}

				return;
			}
			else if (m_offset == 4)
			{
				treeControl.R2C1.State = AdvancedSelectionNode.SelectionState.Selected;
				if (m_includeSet)
				{
					treeControl.R2C4.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C3.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C2.State = AdvancedSelectionNode.SelectionState.Selected;
				}

				return;
			}
			else if (m_offset > 4)
			{
				treeControl.R2C1.State = AdvancedSelectionNode.SelectionState.Selected;
				if (m_includeSet)
				{
					treeControl.R2C4.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C3.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C2.State = AdvancedSelectionNode.SelectionState.Selected;
				}

				return;
			}
			else if (m_offset == 0)
			{
				treeControl.R2C5.State = AdvancedSelectionNode.SelectionState.SourceSelected;
				return;
			}
			else if (m_offset == -1)
			{
				treeControl.R2C6.State = AdvancedSelectionNode.SelectionState.Selected;
				return;
			}
			else if (m_offset == -2)
			{
				treeControl.R2C7.State = AdvancedSelectionNode.SelectionState.Selected;
				if (m_includeSet)
				{
					treeControl.R2C6.State = AdvancedSelectionNode.SelectionState.Selected;
				}

				return;
			}
			else if (m_offset == -3)
			{
				treeControl.R2C8.State = AdvancedSelectionNode.SelectionState.Selected;
				if (m_includeSet)
				{
					treeControl.R2C6.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C7.State = AdvancedSelectionNode.SelectionState.Selected;
				}

				return;
			}
			else if (m_offset == -4)
			{
				treeControl.R2C9.State = AdvancedSelectionNode.SelectionState.Selected;
				if (m_includeSet)
				{
					treeControl.R2C6.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C7.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C8.State = AdvancedSelectionNode.SelectionState.Selected;
				}

				return;
			}
			else if (m_offset < -4)
			{
				treeControl.R2C9.State = AdvancedSelectionNode.SelectionState.Selected;
				if (m_includeSet)
				{
					treeControl.R2C6.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C7.State = AdvancedSelectionNode.SelectionState.Selected;
					treeControl.R2C8.State = AdvancedSelectionNode.SelectionState.Selected;
				}

				return;
			}
		}
		
		public override XmlElement Save(XmlElement parent) 
		{
			XmlElement xeFunction = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(xeFunction, parent.LastChild);

			// Offset 1 matches the field default and is omitted, so it round trips through Load
			// unchanged.
			if (m_offset != 1)
			{
				xeFunction.SetAttribute("offset", m_offset.ToString());
			}

			xeFunction.SetAttribute("memberExpression", this.MemberExpression);

			if (m_includeSourceMember) 
			{ 
				xeFunction.SetAttribute("includeSourceMember", m_includeSourceMember.ToString()); 
			}

			if (m_includeSet) 
			{ 
				xeFunction.SetAttribute("includeSet", m_includeSet.ToString()); 
			}

			return xeFunction;
		}

		public override void Load(XmlElement parent, string version, bool allowMessageBox) 
		{
			foreach (XmlAttribute attribute in parent.Attributes) 
			{
				switch(attribute.Name) 
				{
					case "offset":
						m_offset = int.Parse(attribute.Value);
						break;

					case "memberExpression":
						this.MemberExpression =  attribute.Value;
						break;

					case "includeSourceMember":
						m_includeSourceMember = bool.Parse(attribute.Value);
						break;

					case "includeSet":
						m_includeSet = bool.Parse(attribute.Value);
						break;
				}
			}
		}
		#endregion
	}
	#endregion
}
