/*
 * Resolves MDX unique names of an OLAP cube to metadata elements over an ADO/ADOMD connection.
 * Initialize fills a static map with the cube's dimensions, hierarchies, levels and level
 * properties. GetMetadata checks that map first, then members found earlier, then calculated
 * members, and only then queries the server's member schema rowset. It caches each hit in
 * m_members and each miss in m_errors, and every key is upper-cased, so lookups ignore case.
 */
using System;
using ADODB;
using System.Reflection;
using ADOMD;
using CYNEZA.Common.Utils;


namespace CYNEZA.Olap.Mdx2
{
    internal class OdboMetadataManager : MetadataManager
    {
        /// <summary>
        /// Casts the investigator's data source on every access, so this assumes the investigator
        /// is backed by an OdboDataSource.
        /// </summary>
        private OdboDataSource OdboDataSource { get { return (OdboDataSource)m_investigator.OlapDataSource; } }

        internal override MetadataManager.MetadataElement GetMetadata(string uniqueName)
        {
            MetadataManager.MetadataElement retval = null;
            // Upper-casing matches the keys stored by Initialize and by the caching below, so
            // "[Time].[Year]" and "[TIME].[YEAR]" reach the same entry.
            uniqueName = uniqueName.ToUpper();

            //First check lookup list
            if (m_map.ContainsKey(uniqueName)) { return m_map[uniqueName]; }

            //Then check dynamically found members
            if (m_members.ContainsKey(uniqueName)) { return m_members[uniqueName]; }

            //Then the calculated members collection
            if (m_calculatedmembers.ContainsKey(uniqueName)) { return m_calculatedmembers[uniqueName]; }

            //If a previous lookup failed then don't bother executing query
            if (m_errors.Contains(uniqueName)) { return null; }
            // The outer try turns any later failure, such as reading a recordset field, into a
            // cached miss and a null result.
            try
            {
                object sC1 = null;
                // Restriction array for the members schema rowset: the third slot limits rows to
                // the current cube and the ninth to the requested unique name, while null slots
                // leave those columns unrestricted.
                object[] args = new object[] { SchemaEnum.adSchemaMembers, new object[] { null, null, m_investigator.Cube, null, null, null, null, null, uniqueName } };

                try
                {
                    // OpenSchema is reached through reflection with the argument array above; a
                    // failure is logged at low level and recorded, so the same name is not queried
                    // again.
                    sC1 = ((((ConnectionClass)(OdboDataSource.Connection)).GetType().InvokeMember("OpenSchema", BindingFlags.InvokeMethod, null, ((ConnectionClass)(OdboDataSource.Connection)), args)));
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, CYNEZALogLevel.Low);
                    m_errors.Add(uniqueName);
                    return retval;
                }

                Recordset recordset1 = ((Recordset)(sC1));

                // An empty rowset means the server knows no such member, so the name is cached as
                // a miss and null is returned.
                if (recordset1.EOF)
                {
                    recordset1.Close();
                    recordset1 = null;
                    m_errors.Add(uniqueName);
                    return retval;
                }

                // Only the first row is read: field 9 becomes the element's unique name, and field
                // 12 fills the second slot, which the static entries fill with a name or caption.
                retval = new MetadataManager.MetadataElement(((string)(((Recordset)(recordset1)).Fields[9].Value)), ((string)(((Recordset)(recordset1)).Fields[12].Value)), ReturnType.Member);
                // Keyed by the server's unique name and by the requested one, since the two can
                // differ.
                m_members[retval.UniqueName.ToUpper()] = retval;
                m_members[uniqueName] = retval;
                recordset1.Close();
                recordset1 = null;

                // sC1 and recordset1 are the same COM object; releasing it until its count reaches
                // zero frees it now rather than at garbage collection.
                do { } while (System.Runtime.InteropServices.Marshal.IsComObject(sC1) && (System.Runtime.InteropServices.Marshal.ReleaseComObject(sC1) > 0));

            }
            catch
            {
                // Any other failure also marks the name as a miss, so later calls return null
                // without a query.
                m_errors.Add(uniqueName);
                //Ignore
            }

            // Null on every failure path; a found element also stays in m_members for later calls.
            return retval;
        }

        /// <summary>
        /// Rebuilds the static lists from scratch; dynamically found members and recorded failures
        /// are cleared too, since they belong to the previous cube.
        /// </summary>
        protected override void Initialize()
        {
            m_map.Clear();
            m_calculatedmembers.Clear();
            m_members.Clear();
            m_errors.Clear();
            // With no cube or no dimensions the static map stays empty, so every lookup falls
            // through to the server query.
            if (m_investigator == null || m_investigator.Cube == null || m_investigator.Cube.Length == 0 || m_investigator.DimensionCount == 0) { return; }

            ADOMD.Catalog pCatalog = new ADOMD.CatalogClass();
            pCatalog.ActiveConnection = OdboDataSource.Connection;
            CubeDef pCubeDef = pCatalog.CubeDefs[m_investigator.Cube];
            // An unknown cube name ends initialization with an exception rather than leaving an
            // empty map.
            if (pCubeDef == null) { throw new Exception("Invalid Cube '" + m_investigator.Cube + "' specified"); }

            foreach (Dimension pDim in pCubeDef.Dimensions)
            {
                m_map.Add(pDim.UniqueName.ToUpper(), new MetadataManager.MetadataElement(pDim.UniqueName, pDim.Name, ReturnType.Dimension));
                // The Measures dimension gets only its own entry; its hierarchies and levels are
                // not listed.
                if (pDim.Name != "Measures")
                {
                    foreach (Hierarchy pHierarchy in pDim.Hierarchies)
                    {
                        // A hierarchy whose unique name equals the dimension's gets no entry of
                        // its own, because its key would repeat the one added for the dimension;
                        // its levels are still listed.
                        if (pHierarchy.UniqueName == pDim.UniqueName)
                        {
                            foreach (Level pLevel in pHierarchy.Levels)
                            {
                                m_map.Add(pLevel.UniqueName.ToUpper(), new MetadataManager.MetadataElement(pLevel.UniqueName, pLevel.Caption, ReturnType.Level));

                                foreach (ADODB.Property pProperty in pLevel.Properties)
                                {
                                    // A property key appends the property name to the level's
                                    // unique name, so level "[Store].[City]" with property "Size"
                                    // gives "[Store].[City].[Size]"; its second value is empty.
                                    string name = pLevel.UniqueName + ".[" + pProperty.Name + "]";
                                    m_map.Add(name.ToUpper(), new MetadataManager.MetadataElement(name, "", ReturnType.Property));
                                }
                            }
                        }
                        else
                        {
                            // Every other hierarchy gets its own Hierarchy entry before its levels
                            // and their properties are added.
                            m_map.Add(pHierarchy.UniqueName.ToUpper(), new MetadataManager.MetadataElement(pHierarchy.UniqueName, pHierarchy.Name, ReturnType.Hierarchy));
                            foreach (Level pLevel in pHierarchy.Levels)
                            {
                                m_map.Add(pLevel.UniqueName.ToUpper(), new MetadataManager.MetadataElement(pLevel.UniqueName, pLevel.Caption, ReturnType.Level));

                                foreach (ADODB.Property pProperty in pLevel.Properties)
                                {
                                    string name = pLevel.UniqueName + ".[" + pProperty.Name + "]";
                                    m_map.Add(name.ToUpper(), new MetadataManager.MetadataElement(name, "", ReturnType.Property));
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
