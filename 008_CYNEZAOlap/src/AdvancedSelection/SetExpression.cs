/*
 * Defines an abstract MDX set expression built around a member expression, with one concrete kind
 * that yields a member's ancestors. A set produces an MDX string and sets node states on an
 * advanced-selection tree control. It writes and reads its settings as attributes of an XML
 * element named after its runtime type. A subclass calls InvokeChange when a setting that alters
 * the set is modified, and listeners receive the set itself as sender.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CYNEZA.Olap.Tools;
using CYNEZA.Olap.UI.AdvancedSelection;

namespace CYNEZA.Olap.AdvancedSelection
{
    public abstract class Set
    {
        #region Fields

        public event EventHandler Change;

		/// <summary>
		/// Holds whatever the constructor or the MemberExpression setter is given, and Mdx pastes
		/// it verbatim into the generated text, so it must already be a valid member expression.
		/// </summary>
		private string m_memberUniqueName;

        #endregion

        #region Constructor

		public Set()
		{
		}

		public Set(string memberUniqueName)
		{
			m_memberUniqueName = memberUniqueName;
        }

        #endregion

        #region Properties

        public string MemberExpression
        {
            get { return m_memberUniqueName; }
            set { m_memberUniqueName = value; }
        }

        public abstract string Caption { get; }

        public abstract string Description { get; }

        public abstract string Mdx { get; }

        #endregion

        #region Methods

        public abstract void ConfigureTreeControl(AdvancedSelectionTreeControl treeControl);

        public abstract XmlElement Save(XmlElement parent);

        public abstract void Load(XmlElement parent, string version, bool allowMessageBox);

        /// <summary>
        /// Raises Change only when at least one handler is attached; the null check avoids a
        /// NullReferenceException when nobody has subscribed.
        /// </summary>
        protected void InvokeChange()
        {
            if (Change != null)
                Change(this, EventArgs.Empty);
        }

        #endregion

    }
    public class Ancestors : Set
    {
        #region Fields

        private string m_levelExpression;
        /// <summary>
        /// Zero selects Ascendants in Mdx; any other value is passed as the distance argument of
        /// Ancestor.
        /// </summary>
        private int m_levelIndex;

        #endregion

        #region Constructor

		public Ancestors()
		{
		}

		public Ancestors(string memberUniqueName)
			: base(memberUniqueName)
		{
		}

		public Ancestors(string memberUniqueName, string levelExpression, int levelIndex)
            : base( memberUniqueName )
		{
            this.m_levelExpression = levelExpression;
            this.m_levelIndex = levelIndex;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setting this does not raise Change, unlike LevelIndex.
        /// </summary>
        public string LevelExpression
        {
            get { return m_levelExpression; }
            set { m_levelExpression = value; }
        }

        public int LevelIndex
        {
            get { return m_levelIndex; }
            set
            {
                // Change fires only on an actual change, so assigning the same index twice
                // notifies once.
                if (m_levelIndex != value)
                {
                    m_levelIndex = value;
                    InvokeChange();
                }
            }
        }

        public override string Caption
        {
            get { return "Ancestors"; }
        }

        public override string Description
        {
            get { return NLS.GetString(543); }
        }

        public override string Mdx
        {
            get
            {
                // With MemberExpression [Time].[2005].[Q1] and index 0 this yields
                // Ascendants([Time].[2005].[Q1]); with index 2 it yields
                // Ancestor([Time].[2005].[Q1], 2).
                if (m_levelIndex == 0)
                {
                    return "Ascendants(" + MemberExpression + ")";
                }
                return "Ancestor(" + MemberExpression + ", " + m_levelIndex.ToString() + ")";
            }
        }

        #endregion

        #region Methods

        public override void ConfigureTreeControl(AdvancedSelectionTreeControl treeControl)
        {
            // ClearAll runs first so no node state from a previously shown set remains; the
            // branches then follow the same split as Mdx: index 0, index 1, and any other index.
            treeControl.ClearAll();
            if (m_levelIndex == 0)
            {
                treeControl.R2C5.State = AdvancedSelectionNode.SelectionState.SourceNotSelected;
                treeControl.R1C2.State = AdvancedSelectionNode.SelectionState.Selected;
                treeControl.R0C1.State = AdvancedSelectionNode.SelectionState.Selected;
            }
            else if( m_levelIndex == 1)
            {
                treeControl.R2C5.State = AdvancedSelectionNode.SelectionState.SourceNotSelected;
                treeControl.R1C2.State = AdvancedSelectionNode.SelectionState.Selected;
                treeControl.R0C1.State = AdvancedSelectionNode.SelectionState.NotSelected;
            }
            else
            {
                treeControl.R2C5.State = AdvancedSelectionNode.SelectionState.SourceNotSelected;
                treeControl.R1C2.State = AdvancedSelectionNode.SelectionState.Inherited;
                treeControl.R0C1.State = AdvancedSelectionNode.SelectionState.Selected;
            }
        }

        public override XmlElement Save(XmlElement parent)
        {
            XmlElement element = parent.OwnerDocument.CreateElement( this.GetType().ToString());
            parent.InsertAfter(element, parent.LastChild);
            // levelIndex is omitted when 0, and Load leaves m_levelIndex untouched when the
            // attribute is absent, so a fresh instance reloads it as 0.
            if (m_levelIndex != 0)
            {
				element.SetAttribute("levelIndex", m_levelIndex.ToString());
			}
			element.SetAttribute("levelExpression", m_levelExpression);
            element.SetAttribute("memberExpression", MemberExpression);
            return element;
        }

        public override void Load(XmlElement parent, string version, bool allowMessageBox)
        {
			// Unknown attributes are ignored, and a non-numeric levelIndex makes Int32.Parse throw
			// FormatException. Fields are written directly, so loading raises no Change.
			foreach (XmlAttribute attr in parent.Attributes)
			{
                switch (attr.Name)
                {
					case "levelIndex": m_levelIndex = Int32.Parse(attr.Value); break;
					case "levelExpression": m_levelExpression = attr.Value; break;
                    case "memberExpression": MemberExpression = attr.Value; break;
                }
            }
        }

        #endregion

	}

}
