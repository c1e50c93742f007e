namespace CYNEZA.Olap
{
    /// <summary>
    /// A parameter passed to Investigator.
    /// </summary>
    public class InvestigatorParameter
    {
        /// <summary>
        /// Data source, cube and hierarchy are fixed at construction and make up Key. The selection
        /// lists can be replaced later without changing the key.
        /// </summary>
        private string m_dataSource;
        private string m_cubeName;
        private string m_hierarchyUniqueName;
        private SelectionList m_currentSelection;
        private SelectionList m_initialSelection;
        private SelectionList m_filterList;
        private string m_caption;

        /// <summary>
        /// Construct a paramter from simple fields
        /// </summary>
        /// <param name="dataSource">Datasource name.</param>
        /// <param name="cubeName">Cube name.</param>
        /// <param name="hierarchyUniqueName">The unique name of the hierarchy.</param>
        /// <param name="caption">A friendly user description of the paramter.</param>
        /// <param name="currentSelection">The current value of the parameter.</param>
        /// <param name="initialSelection">The initial value of the parameter</param>
        /// <param name="filterList">A filtered who set of members to choose from.</param>
        public InvestigatorParameter(string dataSource, string cubeName, string hierarchyUniqueName, string caption, SelectionList currentSelection, SelectionList initialSelection, SelectionList filterList)
        {
            m_dataSource = dataSource;
            m_cubeName = cubeName;
            m_hierarchyUniqueName = hierarchyUniqueName;
            m_currentSelection = currentSelection;
            m_initialSelection = initialSelection;
            m_filterList = filterList;
            m_caption = caption;
        }

        /// <summary>
        /// Construct a parameter from a parameterDefinition class
        /// </summary>
        /// <param name="dataSource">Datasource name.</param>
        /// <param name="cubeName">Cube name.</param>
        /// <param name="hierarchyUniqueName">The unique name of the hierarchy.</param>
        /// <param name="caption">A friendly user description of the paramter.</param>
        /// <param name="definition">The parameter definition.</param>
        public InvestigatorParameter(string dataSource, string cubeName, string hierarchyUniqueName, string caption, ParameterDefinition definition)
        {
            // definition must not be null. Its three lists are read once, here, and the caption
            // comes from the argument, not from the definition.
            m_dataSource = dataSource;
            m_cubeName = cubeName;
            m_hierarchyUniqueName = hierarchyUniqueName;
            m_currentSelection = definition.CurrentSelection;
            m_initialSelection = definition.InitialSelection;
            m_filterList = definition.FilterList;
            m_caption = caption;
        }

        /// <summary>
        /// Gets the user description of the parameter
        /// </summary>
        public string Caption
        {
            get { return m_caption; }
        }

        /// <summary>
        /// Gets a key for the parameter.
        /// </summary>
        public string Key
        {
            // Caption and selections are not part of the key, so two parameters on the same
            // hierarchy share it.
            get { return ParameterKey(m_dataSource, m_cubeName, m_hierarchyUniqueName); }
        }

        /// <summary>
        /// Creates a calculated key
        /// </summary>
        /// <param name="datasource">An olap datasource invstigator is connected to.</param>
        /// <param name="cubeName">A cube in the datasource</param>
        /// <param name="hierarchyUniqueName">A hierachy in the cube.</param>
        /// <returns>The unique key of the paramter.</returns>
        public static string ParameterKey(string datasource, string cubeName, string hierarchyUniqueName)
        {
            // Null parts become empty text. For example, ("Sales", "Budget", "[Time].[Year]")
            // gives "Sales|Budget|[Time].[Year]". Parts containing "|" can collide: ("a|b", "c",
            // "d") and ("a", "b|c", "d") both give "a|b|c|d".
            return datasource + "|" + cubeName + "|" + hierarchyUniqueName;
        }

        /// <summary>
        /// Gets the OLAP data source used.
        /// </summary>
        public string DataSource
        {
            get { return m_dataSource; }
        }

        /// <summary>
        /// Gets the OLAP cube name.
        /// </summary>
        public string CubeName
        {
            get { return m_cubeName; }
        }

        /// <summary>
        /// Gets the OLAP hierarchy.
        /// </summary>
        public string HierarchyUniqueName
        {
            get { return m_hierarchyUniqueName; }
        }

        /// <summary>
        /// Get or set the current selection list.
        /// </summary>
        public SelectionList CurrentSelection
        {
            get { return m_currentSelection; }
            set { m_currentSelection = value; }
        }

        /// <summary>
        /// get or set the Initial selection list.
        /// </summary>
        public SelectionList InitialSelection
        {
            get { return m_initialSelection; }
            set { m_initialSelection = value; }
        }

        /// <summary>
        /// Get or set the filter selection list.
        /// </summary>
        public SelectionList FilterList
        {
            get { return m_filterList; }
            set { m_filterList = value; }
        }

    }
}
