/*
 * Finds the Analysis Services cube whose own name, or one of whose perspective names, matches the
 * investigator's cube name, ignoring case. It then opens a modal dialog for a dimension of that
 * cube. The constructor fills m_cube, which AddMember reads.
 */
using System;
using Microsoft.AnalysisServices;
using System.Windows.Forms;

namespace CYNEZA.Olap.Modelling
{
    class DimensionManager
    {
        AdomdInvestigator m_investigator;
        Cube m_cube;
        internal DimensionManager(AdomdInvestigator investigator)
        {
            m_investigator = investigator;
            // The database is looked up by the catalog name taken from the server's connection
            // info.
            Database x = m_investigator.Server.Databases.GetByName(m_investigator.Server.ConnectionInfo.Catalog);
            m_cube = null;
            Perspective perspective = null;
            foreach (Cube c in x.Cubes)
            {
                // This break ends the outer loop after an inner perspective match. A cube's own
                // name is tested before its perspectives. If nothing matches, m_cube stays null.
                if (perspective != null) break;
                if (c.Name.ToLower()==m_investigator.Cube.ToLower())
                {
                    m_cube = c;
                    break;
                }
                foreach (Perspective p in c.Perspectives)
                {
                    if (p.Name.ToLower()==m_investigator.Cube.ToLower())
                    {
                        m_cube = c;
                        perspective = p;
                        break;
                    }
                }
            }
        }
        public bool AddMember(string dimensionUniqueName, string parentUniqueName, string predecessorUniqueName)
        {
            // Brackets are stripped to form the lookup key, e.g. "[Product]" becomes "Product".
            CubeDimension dim = m_cube.Dimensions[dimensionUniqueName.Replace("[", "").Replace("]", "")];
            AddDimensionMemberDialog dlg = new AddDimensionMemberDialog(dim);
            // ShowDialog blocks until the dialog closes. Its result is ignored, and true is
            // returned either way.
            dlg.ShowDialog();
            return true;
        }
    }
}
