/*
 * Resolves OLAP names to metadata entries through an ADOMD connection, filling the caches held by
 * MetadataManager. Initialize builds the structural map from the cube definition: dimensions,
 * hierarchies, levels, level properties and three synthetic children for each hierarchy.
 * GetMetadata first looks in the structural map, then in the member and calculated-member caches.
 * Only on a miss does it query the server's members schema rowset, then either caches the hit or
 * records the name as failed. All keys are uppercased, so lookups ignore case.
 */
using System;

using AdomdConnection = Microsoft.AnalysisServices.AdomdClient.AdomdConnection;
using Microsoft.AnalysisServices.AdomdClient;


namespace CYNEZA.Olap.Mdx2
{
    /// <summary>
    /// Summary description for AdomdMetadataManager.
    /// </summary>
    class AdomdMetadataManager : MetadataManager
    {
        /// <summary>
        /// Casts the investigator's data source, so this manager only works when that source is an
        /// AdomdDataSource; any other source makes the cast throw.
        /// </summary>
        private AdomdDataSource AdomdDataSource
        {
            get { return (AdomdDataSource)m_investigator.OlapDataSource; }
        }

        internal override MetadataElement GetMetadata(string uniqueName)
        {
            MetadataElement n = null;
            try
            {
                // Each cache is keyed by the uppercased name, so [Time] and [TIME] hit the same
                // entry; the structural map is checked first and wins over a member with the same
                // name.
                if (m_map.ContainsKey(uniqueName.ToUpper()))
                {
                    return m_map[uniqueName.ToUpper()];
                }
                else if (m_members.ContainsKey(uniqueName.ToUpper()))
                {
                    return m_members[uniqueName.ToUpper()];
                }
                else if (m_calculatedmembers.ContainsKey(uniqueName.ToUpper()))
                {
                    return m_calculatedmembers[uniqueName.ToUpper()];
                }
                else if (m_errors.Contains(uniqueName.ToUpper()))
                {
                    // A name that failed before returns null at once, with no further server
                    // query, until Initialize clears the list.
                    return (null);
                }
                else
                {
                    object[] restr;
                    System.Data.DataSet members;

                    // Client cubes and server sources expect the cube name and member name at
                    // different positions of the restriction array, and their result rows hold the
                    // unique name and caption in different columns, so each branch builds and
                    // reads its own layout.
                    if (m_investigator.DataSource.SourceType == CYNEZA.DocModel.DataSourceType.ClientCube)
                    {
                        restr = new object[] { null, m_investigator.Cube, null, null, null, null, uniqueName, null, null };
                        members = this.AdomdDataSource.Connection.GetSchemaDataSet(AdomdSchemaGuid.Members, restr);

                        System.Data.DataTable x = members.Tables[0];
                        if (members.Tables[0].Rows.Count > 0)
                        {
                            // The first matching row becomes a Member entry, cached under the
                            // unique name the server returns, uppercased, not under the requested
                            // text.
                            n = new MetadataElement(members.Tables[0].Rows[0].ItemArray.GetValue(8).ToString(), members.Tables[0].Rows[0].ItemArray.GetValue(11).ToString(), ReturnType.Member);
                                m_members[n.UniqueName.ToUpper()] = n;
                        }
                        else
                        {
                                // No row means no such member in this cube; recording the name
                                // lets later calls return null without a query.
                                m_errors.Add(uniqueName.ToUpper());
                        }
                    }
                    else
                    {
                        restr = new object[] { null, null, m_investigator.Cube, null, null, null, null, null, uniqueName };
                        members = this.AdomdDataSource.Connection.GetSchemaDataSet(AdomdSchemaGuid.Members, restr);

                        System.Data.DataTable x = members.Tables[0];
                        if (members.Tables[0].Rows.Count > 0)
                        {
                        n = new MetadataElement(members.Tables[0].Rows[0].ItemArray.GetValue(9).ToString(),
                                                    members.Tables[0].Rows[0].ItemArray.GetValue(12).ToString(),
                                                    ReturnType.Member);

                        m_members[n.UniqueName.ToUpper()] = n;
                        }
                        else
                        {
                            m_errors.Add(uniqueName.ToUpper());
                        }
                    }
                }
            }
            catch
            {
                // Any failure, including a connection error, marks the name as failed until the
                // next reinitialize.
                m_errors.Add(uniqueName.ToUpper());
            }
            return (n);
        }

        protected override void Initialize()
        {
            // Structural and calculated entries, the member cache and the error list are all
            // dropped on each reload, since they belong to the previous cube.
            m_map.Clear();
            m_calculatedmembers.Clear();
            m_members.Clear();
            m_errors.Clear();
            // With no cube or no dimensions the caches stay empty and the connection is not
            // touched.
            if (m_investigator == null || m_investigator.Cube == null || m_investigator.Cube.Length == 0 || m_investigator.DimensionCount == 0)
            {
                return;
            }

            // Metadata is refreshed before the cube lookup, so the definition reflects the
            // server's current state.
            this.AdomdDataSource.Connection.RefreshMetadata();
            this.AdomdDataSource.CubeDef = this.AdomdDataSource.Connection.Cubes[m_investigator.Cube];

            CubeDef cub = this.AdomdDataSource.CubeDef;
            if (cub == null)
            {
                // An unknown cube aborts the load after the caches were cleared, so every later
                // lookup falls through to server queries.
                throw new Exception("Invalid Cube '" + m_investigator.Cube +"' specified");
            }

            foreach (Dimension d in cub.Dimensions)
            {
                // Dimensions are added without a presence check, unlike the nested entries;
                // measure dimensions stop here and get no hierarchy, level or property entries.
                m_map.Add(d.UniqueName.ToUpper(), new MetadataElement(d.UniqueName, d.Caption, ReturnType.Dimension));
                if (d.DimensionType != DimensionTypeEnum.Measure)
                {
                    foreach (Hierarchy h in d.Hierarchies)
                    {
                        if (!m_map.ContainsKey(h.UniqueName.ToUpper()))
                        {
                            m_map.Add(h.UniqueName.ToUpper(), new MetadataElement(h.UniqueName, h.Caption, ReturnType.Hierarchy));
                        }

                        // The key is uppercased while the stored name keeps its casing, e.g.
                        // hierarchy [Time].[Year] yields key [TIME].[YEAR].[~AGGREGATE] with name
                        // [Time].[Year].[~Aggregate] and type Member; the other two synthetic
                        // entries are MemberOrSet.
                        if (!m_map.ContainsKey(h.UniqueName.ToUpper() + ".[PARAMETERNODE]"))
                        {
                            m_map.Add(h.UniqueName.ToUpper() + ".[PARAMETERNODE]", new MetadataElement(h.UniqueName + ".[ParameterNode]", h.Caption, ReturnType.MemberOrSet));
                        }

                        if (!m_map.ContainsKey(h.UniqueName.ToUpper() + ".[~PARAMETERVALUE]"))
                        {
                            m_map.Add(h.UniqueName.ToUpper() + ".[~PARAMETERVALUE]", new MetadataElement(h.UniqueName + ".[~ParameterValue]", h.Caption, ReturnType.MemberOrSet));
                        }

                        if (!m_map.ContainsKey(h.UniqueName.ToUpper() + ".[~AGGREGATE]"))
                        {
                            m_map.Add(h.UniqueName.ToUpper() + ".[~AGGREGATE]", new MetadataElement(h.UniqueName + ".[~Aggregate]", h.Caption, ReturnType.Member));
                        }

                        foreach (Level l in h.Levels)
                        {
                            if (!m_map.ContainsKey(l.UniqueName.ToUpper()))
                            {
                                m_map.Add(l.UniqueName.ToUpper(), new MetadataElement(l.UniqueName, l.Caption, ReturnType.Level));
                            }

                            foreach (LevelProperty p in l.LevelProperties)
                            {
                                // A property name is the level's unique name plus the bracketed
                                // property name, e.g. [Time].[Year].[Year].[Key], stored with an
                                // empty caption.
                                string property = l.UniqueName + ".[" + p.Name + "]";
                                // Property keys are checked for presence, as a level may be reached
                                // through more than one path.
                                if (!m_map.ContainsKey(property.ToUpper()))
                                {
                                    m_map.Add(property.ToUpper(), new MetadataElement(property, "", ReturnType.Property));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
