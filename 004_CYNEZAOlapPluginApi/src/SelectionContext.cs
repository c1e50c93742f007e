/*
 * Records what the user selected: a single hierarchy, a member within a hierarchy, or a cell given
 * by parallel arrays of hierarchy and member unique names. Each constructor fixes the selection
 * kind. For a hierarchy selection the member names stay null.
 */
namespace CYNEZA.Olap.Plugin.Api
{
    public class SelectionContext
    {
        /// <summary>
        /// Index i in both arrays describes one coordinate of the selection.
        /// </summary>
        private string[] m_hierarchyUniqueNames;
        private string[] m_memberUniqueNames;

        private SelectionType m_selectionType;

        public SelectionContext(string hierarchyUniqueName)
        {
            m_selectionType = SelectionType.Hierarchy;
            m_hierarchyUniqueNames = new string[1];
            m_hierarchyUniqueNames[0] = hierarchyUniqueName;
        }

        public SelectionContext(string hierarchyUniqueName, string memberUniqueName)
        {
            m_selectionType = SelectionType.Member;
            m_hierarchyUniqueNames = new string[1];
            m_hierarchyUniqueNames[0] = hierarchyUniqueName;
            m_memberUniqueNames = new string[1];
            m_memberUniqueNames[0] = memberUniqueName;
        }

        /// <summary>
        /// For a cell at two coordinates, pass {H1, H2} and {M1, M2}, so that H1 pairs with M1 and
        /// H2 with M2.
        /// </summary>
        public SelectionContext(string[] hierarchyUniqueNames, string[] memberUniqueNames)
        {
            m_selectionType = SelectionType.Cell;
            if (hierarchyUniqueNames == null || memberUniqueNames == null)
                throw new System.Exception("null value passed to SelectionContext.");

            // Two empty arrays pass both checks.
            if (hierarchyUniqueNames.Length != memberUniqueNames.Length)
                throw new System.Exception("Selection lists have inconsistent lengths in SelectionContext");

            // The caller's arrays are stored by reference, so later changes to them show through
            // the properties.
            m_hierarchyUniqueNames = hierarchyUniqueNames;
            m_memberUniqueNames = memberUniqueNames;
        }

        public string[] HierarchyUniqueNames
        {
            get { return m_hierarchyUniqueNames; }
        }

        public string[] MemberUniqueNames
        {
            get { return m_memberUniqueNames; }
        }

        public enum SelectionType
        {
            Hierarchy,
            Member,
            Cell
        }
    }
}
