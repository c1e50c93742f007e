/*
 * Holds the name-to-metadata caches that derived managers fill, and keeps them tied to an
 * Investigator. Setting Investigator moves the CubeChanged subscription from the old investigator
 * to the new one. It runs the derived Initialize when a cube is already chosen, and each later
 * cube change runs it again. AddCalculatedMember adds calculated member names to their own cache.
 */
using System;
using System.Collections.Generic;
using Microsoft.AnalysisServices.AdomdClient;

namespace CYNEZA.Olap.Mdx2
{
    /// <summary>
    /// Summary description for MetadataMananger.
    /// </summary>
    abstract class MetadataManager
    {
        /// <summary>
        /// An immutable triple of unique name, caption and return type; ToString joins them with "
        /// : ", as in [Time] : Time : Dimension.
        /// </summary>
        internal class MetadataElement
        {
            private string m_uniqueName;
            private string m_caption;
            private ReturnType m_returnType;

            internal MetadataElement(string uniqueName, string caption, ReturnType returnType)
            {
                m_uniqueName = uniqueName;
                m_caption = caption;
                m_returnType = returnType;
            }

            internal string UniqueName
            {
                get { return m_uniqueName; }
            }

            internal string Caption
            {
                get { return m_caption; }
            }

            internal ReturnType ReturnType
            {
                get { return m_returnType; }
            }

            public override string ToString()
            {
                return (m_uniqueName + " : " + m_caption + " : " + m_returnType);
            }
        }

        /// <summary>
        /// Keys in all three lists are uppercased unique names, which lets lookups ignore case.
        /// </summary>
        protected SortedList<string, MetadataElement> m_map = new SortedList<string, MetadataElement>();
        protected SortedList<string, MetadataElement> m_members = new SortedList<string, MetadataElement>();
        protected SortedList<string, MetadataElement> m_calculatedmembers = new SortedList<string, MetadataElement>();

        /// <summary>
        /// Uppercased names that failed to resolve, kept so they are not queried again.
        /// </summary>
        protected List<string> m_errors = new List<string>();

        protected Investigator m_investigator;

        protected MetadataManager()
        {
        }

        internal abstract MetadataElement GetMetadata(string uniqueName);

        protected abstract void Initialize();

        internal Investigator Investigator
        {
            get { return (m_investigator); }
            set
            {
                if (m_investigator != null)
                {
                    m_investigator.CubeChanged -= new EventHandler(m_investigator_CubeChanged);
                }

                m_investigator = value;

                if (m_investigator != null)
                {
                    // Initialize runs before subscribing, and only for a non-empty cube name; a
                    // null or empty cube leaves the caches as they were.
                    if (m_investigator.Cube != null && m_investigator.Cube.Length > 0)
                    {
                        Initialize();
                    }

                    m_investigator.CubeChanged += new EventHandler(m_investigator_CubeChanged);
                }
            }
        }

        private void m_investigator_CubeChanged(object sender, System.EventArgs e)
        {
            Initialize();
        }


        internal SortedList<string, MetadataElement> Map
        {
            get { return (m_map); }
        }

        internal void AddCalculatedMember(string uniqueName)
        {
            if (!m_calculatedmembers.ContainsKey(uniqueName.ToUpper()))
            {
                // A name already present is ignored; the unique name also serves as the caption.
                m_calculatedmembers.Add(uniqueName.ToUpper(), new MetadataElement(uniqueName, uniqueName, ReturnType.Member));
            }
        }
    }
}
