using System;
using System.Windows.Forms;

using CYNEZA.DocModel;

namespace CYNEZA.DocFunctions
{
    /// <summary>
    /// Represents a MemberProperty function that returns name for the member specified.
    /// </summary>
    public class MemberProperty : Function
    {
        /// <summary>
        /// Holds the document reference, not a copy. Data sources and parameters are read from it
        /// at the time Evaluate runs.
        /// </summary>
        private Document m_document = null;
        private String m_datasourceName = null;
        private String m_memberName;
        private String m_propertyName;
        private String m_cube;
        private bool m_useParameters = false;

        /// <summary>Create a MemberProperty function instance.</summary>
        public MemberProperty(Document document, String datasourceName, string cube, String memberName, String propertyName, bool useParameters)
        {
            m_cube = cube;
            m_document = document;
            m_datasourceName = datasourceName;
            m_memberName = memberName;
            m_propertyName = propertyName;
            m_useParameters = useParameters;
        }

        /// <summary>Evaluate the function.</summary>
        public override Object Evaluate()
        {
            // grab datasource specified
            int ndx = m_document.DataSources.IndexOfKey(m_datasourceName);
            // A missing data source gives a message string instead of an exception. That string is
            // a valid result for the String return type.
            if(ndx < 0)
                return "DataSource '" + m_datasourceName + "' was not found in the current section.";

            IDataSource ds = m_document.DataSources.GetByIndex(ndx);
            // The named cube, member and property are passed through unchanged. When useParameters
            // is set, the document's parameters go along as well.
            return ds.GetInfo("MemberProperty",m_cube,m_memberName,m_propertyName,m_useParameters,m_document.Parameters);
        }

        /// <summary> Returns the type of object the function returns.</summary>
        public override Type ReturnType()
        {
            // Evaluate may still return whatever object GetInfo returns.
            return typeof(System.String);           
        }
    }
}
