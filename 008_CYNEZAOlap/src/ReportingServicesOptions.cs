/*
 * Holds four on/off settings for report output and stores them as attributes on an XML element.
 * Save writes an attribute only when its flag is not at its default, except that pivotResults is
 * also written whenever includeIsTotalFlags is true. Load reads back only the attributes it finds,
 * so a missing attribute leaves the field as it already is.
 */
using System.Xml;

namespace CYNEZA.Olap
{
	public class ReportingServicesOptions
    {
        private bool    m_includeHierarchyNamesInFieldNames;
        private bool    m_indentCaptions;
		private bool	m_includeIsTotalFlags;
		/// <summary>
		/// This is the only flag that defaults to true. A fresh instance therefore pivots unless
		/// Load finds pivotResults="False".
		/// </summary>
		private bool	m_pivotResults = true;

        public ReportingServicesOptions()
        {
        }

        public bool IncludeHierarchyNamesInFieldNames
        {
            get
            {
                return m_includeHierarchyNamesInFieldNames;
            }
            set
            {
                m_includeHierarchyNamesInFieldNames = value;
            }
        }

        public bool IndentCaptions
        {
            get
            {
                return m_indentCaptions;
            }
            set
            {
                m_indentCaptions = value;
            }
        }

		public bool IncludeIsTotalFlags
		{
			get
			{
				return m_includeIsTotalFlags;
			}
			set
			{
				m_includeIsTotalFlags = value;
			}
		}

		public bool PivotResults
		{
			get
			{
				return m_pivotResults;
			}
			set
			{
				m_pivotResults = value;
			}
		}

		public void Save(XmlElement parent)
		{
			// Each flag is written only when it is true. An element saved with everything off has
			// no attributes, and loading it into a fresh instance gives back the same defaults.
			if(m_includeHierarchyNamesInFieldNames == true)
				parent.SetAttribute("includeHierarchyNamesInFieldNames", m_includeHierarchyNamesInFieldNames.ToString());
			if(m_indentCaptions == true)
				parent.SetAttribute("indentCaptions", m_indentCaptions.ToString());
			if(m_includeIsTotalFlags == true)
				parent.SetAttribute("includeIsTotalFlags", m_includeIsTotalFlags.ToString());
			// pivotResults is written when includeIsTotalFlags is true or when it differs
			// from its default.
			if(m_includeIsTotalFlags == true || m_pivotResults == false)
				parent.SetAttribute("pivotResults", m_pivotResults.ToString());
		}

		/// <summary>
		/// bool.Parse accepts the "True"/"False" text that Save produces from bool.ToString,
		/// ignoring case. Any other value throws FormatException partway through, and the fields
		/// already read stay changed.
		/// </summary>
		public void Load(XmlElement parent)
		{
			if(parent.HasAttribute("includeHierarchyNamesInFieldNames"))
				m_includeHierarchyNamesInFieldNames = bool.Parse(parent.GetAttribute("includeHierarchyNamesInFieldNames"));
			if(parent.HasAttribute("indentCaptions"))
				m_indentCaptions = bool.Parse(parent.GetAttribute("indentCaptions"));
			if(parent.HasAttribute("includeIsTotalFlags"))
				m_includeIsTotalFlags = bool.Parse(parent.GetAttribute("includeIsTotalFlags"));
			if(parent.HasAttribute("pivotResults"))
				m_pivotResults = bool.Parse(parent.GetAttribute("pivotResults"));
		}
    }
}
