// Stand-in for the connection, command and transaction of ADOMD.NET
// (Microsoft.AnalysisServices.AdomdClient): the connection opens a database of the stand-in's files
// (Data Source: this machine or a folder; Initial Catalog: the database), commands run on the
// in-process engine, transactions hold written-back cells until Commit, and GetSchemaDataSet gives
// the schema rowsets with the standard columns in their standard order.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Microsoft.AnalysisServices.AdomdClient.Mdx;

namespace Microsoft.AnalysisServices.AdomdClient
{
   public class AdomdException : Exception
   {
      public AdomdException(string message) : base(message) { }
      public AdomdException(string message, Exception inner) : base(message, inner) { }
   }

   public class AdomdConnectionException : AdomdException
   {
      public AdomdConnectionException(string message) : base(message) { }
   }

   public class AdomdErrorResponseException : AdomdException
   {
      public AdomdErrorResponseException(string message) : base(message) { }
      public AdomdErrorResponseException(string message, Exception inner) : base(message, inner) { }
   }

   public class AdomdCacheExpiredException : AdomdException
   {
      public AdomdCacheExpiredException(string message) : base(message) { }
   }

   public static class AdomdSchemaGuid
   {
      public static readonly Guid Catalogs = new Guid("c8b52211-5cf3-11ce-ade5-00aa0044773d");
      public static readonly Guid Cubes = new Guid("c8b522d8-5cf3-11ce-ade5-00aa0044773d");
      public static readonly Guid Dimensions = new Guid("c8b522d9-5cf3-11ce-ade5-00aa0044773d");
      public static readonly Guid Levels = new Guid("c8b522db-5cf3-11ce-ade5-00aa0044773d");
      public static readonly Guid Measures = new Guid("c8b522dc-5cf3-11ce-ade5-00aa0044773d");
      public static readonly Guid MemberProperties = new Guid("c8b522dd-5cf3-11ce-ade5-00aa0044773d");
      public static readonly Guid Members = new Guid("c8b522de-5cf3-11ce-ade5-00aa0044773d");
      public static readonly Guid MeasureGroups = new Guid("e1625ebf-fa96-42fd-bea6-db90adafd96b");
      public static readonly Guid MeasureGroupDimensions = new Guid("a07ccd33-8148-11d0-87bb-00c04fc33942");
   }

   public sealed class AdomdConnection : IDisposable
   {
      private string m_connectionString = "";
      private ConnectionState m_state = ConnectionState.Closed;
      private Database m_database;
      private string m_folder;
      private CultureInfo m_culture = CultureInfo.CurrentCulture;
      internal AdomdTransaction m_transaction;


      public AdomdConnection() { }
      public AdomdConnection(string connectionString) { m_connectionString = connectionString ?? ""; }

      public string ConnectionString
      {
         get { return m_connectionString; }
         set
         {
            if (m_state == ConnectionState.Open) throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
            m_connectionString = value ?? "";
         }
      }

      public ConnectionState State { get { return m_state; } }
      public string Database { get { return m_database == null ? null : m_database.m_name; } }

      internal static DbConnectionStringBuilder Parse(string connectionString)
      {
         DbConnectionStringBuilder b = new DbConnectionStringBuilder();
         b.ConnectionString = connectionString;
         return b;
      }

      internal static string Value(DbConnectionStringBuilder b, params string[] keys)
      {
         foreach (string k in keys)
            if (b.ContainsKey(k)) return Convert.ToString(b[k]);
         return null;
      }

      public void Open()
      {
         if (m_state == ConnectionState.Open) throw new InvalidOperationException("The connection is already open.");
         DbConnectionStringBuilder b = Parse(m_connectionString);
         string dataSource = Value(b, "Data Source", "DataSource", "Location");
         m_folder = AdomdClient.Database.Folder(dataSource);
         if (m_folder == null)
            throw new AdomdConnectionException("A connection cannot be made. Ensure that the server '" + dataSource + "' is running.");
         string catalog = Value(b, "Initial Catalog", "Catalog", "Database");
         if (catalog != null && catalog.Trim().Length == 0) catalog = null;
         m_database = AdomdClient.Database.Find(m_folder, catalog);
         if (m_database == null)
            throw new AdomdErrorResponseException(catalog == null ? "There are no databases on the server '" + dataSource + "'."
               : "Either the user does not have access to the '" + catalog + "' database, or the database does not exist.");
         string lcid = Value(b, "Locale Identifier", "LocaleIdentifier");
         if (lcid != null) m_culture = new CultureInfo(int.Parse(lcid.Trim()));
         m_state = ConnectionState.Open;
      }

      public void Close()
      {
         if (m_transaction != null) m_transaction.Rollback();
         m_state = ConnectionState.Closed;
         m_database = null;
      }

      public void Dispose() { Close(); }

      /// <summary>
      /// This stub only checks that the connection is open and reloads nothing. ADOMD.NET's
      /// RefreshMetadata refreshes the connection's cached metadata.
      /// </summary>
      public void RefreshMetadata() { Check(); }

      private void Check()
      {
         if (m_state != ConnectionState.Open) throw new InvalidOperationException("The connection is not open.");
      }

      internal CultureInfo Culture { get { return m_culture; } }

      public CubeCollection Cubes { get { Check(); return m_database.m_cubes; } }

      public AdomdCommand CreateCommand() { return new AdomdCommand { Connection = this }; }

      public AdomdTransaction BeginTransaction()
      {
         Check();
         if (m_transaction != null) throw new InvalidOperationException("A transaction is already open on this connection.");
         m_transaction = new AdomdTransaction(this);
         return m_transaction;
      }

      /// <summary>The fact rows this connection sees: the cube's plus those written back in its open transaction.</summary>
      internal IList<FactRow> Facts(CubeDef cube)
      {
         List<FactRow> rows, pending;
         lock (cube.m_facts) rows = cube.m_facts.ToList();
         if (m_transaction != null && m_transaction.m_pending.TryGetValue(cube, out pending)) rows.AddRange(pending);
         return rows;
      }

      internal CubeDef Cube(string name)
      {
         Check();
         CubeDef cube = m_database.m_cubes.Find(Names.Strip(name));
         if (cube == null) throw new AdomdErrorResponseException("The cube '" + Names.Strip(name) + "' cannot be found.");
         return cube;
      }

      // ---------------------------------------------------------------- schema rowsets

      public DataSet GetSchemaDataSet(Guid schema, object[] restrictions)
      {
         Check();
         object[] r = restrictions ?? new object[0];
         Func<int, string> rs = i => i < r.Length && r[i] != null && !(r[i] is DBNull) ? Convert.ToString(r[i], CultureInfo.InvariantCulture) : null;
         Func<string, string, bool> ok = (want, have) => want == null || string.Equals(want, have, StringComparison.OrdinalIgnoreCase);
         DataTable t;
         string catalog = m_database.m_name;
         // Cubes are filtered by CUBE_NAME (index 2) only. The CATALOG_NAME restriction (index 0)
         // is read only for the catalogs rowset, so every other rowset lists the open database
         // whatever catalog is asked for.
         IEnumerable<CubeDef> cubes = m_database.m_cubes.Where(c => ok(rs(2), c.m_name));
         if (schema == AdomdSchemaGuid.Catalogs)
         {
            t = Table("DBSCHEMA_CATALOGS", "CATALOG_NAME", "DESCRIPTION", "ROLES", "DATE_MODIFIED");
            foreach (string name in AdomdClient.Database.List(m_folder))
               if (ok(rs(0), name)) t.Rows.Add(name, "", "", DBNull.Value);
         }
         else if (schema == AdomdSchemaGuid.Cubes)
         {
            t = Table("MDSCHEMA_CUBES", "CATALOG_NAME", "SCHEMA_NAME", "CUBE_NAME", "CUBE_TYPE", "CUBE_GUID", "CREATED_ON", "LAST_SCHEMA_UPDATE", "SCHEMA_UPDATED_BY", "LAST_DATA_UPDATE", "DATA_UPDATED_BY", "DESCRIPTION", "IS_DRILLTHROUGH_ENABLED", "IS_LINKABLE", "IS_WRITE_ENABLED", "IS_SQL_ENABLED", "CUBE_CAPTION");
            // Every cube row here has CUBE_TYPE "CUBE" and false drillthrough, linkable and SQL
            // flags. Analysis Services also lists each dimension as a cube of type DIMENSION.
            foreach (CubeDef c in cubes)
               t.Rows.Add(catalog, null, c.m_name, "CUBE", null, null, c.LastProcessed, null, c.LastProcessed, null, c.m_description, false, false, c.m_properties["IS_WRITE_ENABLED"].Value, false, c.m_caption);
         }
         else if (schema == AdomdSchemaGuid.Dimensions)
         {
            t = Table("MDSCHEMA_DIMENSIONS", "CATALOG_NAME", "SCHEMA_NAME", "CUBE_NAME", "DIMENSION_NAME", "DIMENSION_UNIQUE_NAME", "DIMENSION_GUID", "DIMENSION_CAPTION", "DIMENSION_ORDINAL", "DIMENSION_TYPE", "DIMENSION_CARDINALITY", "DEFAULT_HIERARCHY", "DESCRIPTION", "IS_VIRTUAL", "IS_READWRITE", "DIMENSION_UNIQUE_SETTINGS", "DIMENSION_MASTER_UNIQUE_NAME", "DIMENSION_IS_VISIBLE");
            foreach (CubeDef c in cubes)
               for (int i = 0; i < c.m_dimensions.Count; i++)
               {
                  Dimension d = c.m_dimensions[i];
                  // DIMENSION_CARDINALITY is always 0 and IS_VIRTUAL always false in this stub.
                  // Analysis Services reports an estimated member count for each dimension.
                  if (ok(rs(3), d.UniqueName))
                     t.Rows.Add(catalog, null, c.m_name, d.m_name, d.UniqueName, null, d.m_caption, i, (short) d.m_type, 0, d.m_properties["DEFAULT_HIERARCHY"].Value, d.m_description, false, d.m_properties["IS_READWRITE"].Value, 0, null, true);
               }
         }
         else if (schema == AdomdSchemaGuid.Levels)
         {
            t = Table("MDSCHEMA_LEVELS", "CATALOG_NAME", "SCHEMA_NAME", "CUBE_NAME", "DIMENSION_UNIQUE_NAME", "HIERARCHY_UNIQUE_NAME", "LEVEL_NAME", "LEVEL_UNIQUE_NAME", "LEVEL_GUID", "LEVEL_CAPTION", "LEVEL_NUMBER", "LEVEL_CARDINALITY", "LEVEL_TYPE", "DESCRIPTION", "CUSTOM_ROLLUP_SETTINGS", "LEVEL_UNIQUE_SETTINGS", "LEVEL_IS_VISIBLE", "LEVEL_ORDERING_PROPERTY", "LEVEL_DBTYPE", "LEVEL_MASTER_UNIQUE_NAME", "LEVEL_NAME_SQL_COLUMN_NAME", "LEVEL_KEY_SQL_COLUMN_NAME", "LEVEL_UNIQUE_NAME_SQL_COLUMN_NAME", "LEVEL_ATTRIBUTE_HIERARCHY_NAME", "LEVEL_KEY_CARDINALITY", "LEVEL_ORIGIN");
            foreach (CubeDef c in cubes)
               foreach (Hierarchy h in c.AllHierarchies())
                  if (ok(rs(3), h.m_dimension.UniqueName) && ok(rs(4), h.UniqueName))
                     foreach (Level l in h.m_levels)
                        if (ok(rs(5), l.UniqueName))
                           t.Rows.Add(catalog, null, c.m_name, h.m_dimension.UniqueName, h.UniqueName, l.m_name, l.UniqueName, null, l.m_caption, (uint) l.m_number, (uint) l.m_members.Count, l.m_isAll ? 1 : 0, l.m_description, 0, 0, true, null, 3, null, null, null, null, l.m_name, (short) 1, (short) 0);
         }
         else if (schema == AdomdSchemaGuid.MemberProperties)
         {
            t = Table("MDSCHEMA_PROPERTIES", "CATALOG_NAME", "SCHEMA_NAME", "CUBE_NAME", "DIMENSION_UNIQUE_NAME", "HIERARCHY_UNIQUE_NAME", "LEVEL_UNIQUE_NAME", "MEMBER_UNIQUE_NAME", "PROPERTY_TYPE", "PROPERTY_NAME", "PROPERTY_CAPTION", "DATA_TYPE", "CHARACTER_MAXIMUM_LENGTH", "CHARACTER_OCTET_LENGTH", "NUMERIC_PRECISION", "NUMERIC_SCALE", "DESCRIPTION", "PROPERTY_CONTENT_TYPE", "SQL_COLUMN_NAME", "LANGUAGE", "PROPERTY_ORIGIN", "PROPERTY_ATTRIBUTE_HIERARCHY_NAME", "PROPERTY_CARDINALITY", "MIME_TYPE", "PROPERTY_IS_VISIBLE");
            foreach (CubeDef c in cubes)
               foreach (Hierarchy h in c.AllHierarchies())
                  if (ok(rs(3), h.m_dimension.UniqueName) && ok(rs(4), h.UniqueName))
                     foreach (Level l in h.m_levels)
                        if (ok(rs(5), l.UniqueName))
                           foreach (LevelProperty p in l.m_levelProperties)
                              if (ok(rs(7), p.m_name))
                                 t.Rows.Add(catalog, null, c.m_name, h.m_dimension.UniqueName, h.UniqueName, l.UniqueName, null, (short) 1, p.m_name, p.m_caption, (ushort) 130, 0u, 0u, (ushort) 0, (short) 0, "", (short) 0, null, 0u, (short) 1, p.m_name, "MANY", null, true);
         }
         else if (schema == AdomdSchemaGuid.Members)
            t = Members(cubes, r, rs, ok, catalog);
         else if (schema == AdomdSchemaGuid.Measures)
         {
            t = Table("MDSCHEMA_MEASURES", "CATALOG_NAME", "SCHEMA_NAME", "CUBE_NAME", "MEASURE_NAME", "MEASURE_UNIQUE_NAME", "MEASURE_CAPTION", "MEASURE_GUID", "MEASURE_AGGREGATOR", "DATA_TYPE", "NUMERIC_PRECISION", "NUMERIC_SCALE", "MEASURE_UNITS", "DESCRIPTION", "EXPRESSION", "MEASURE_IS_VISIBLE", "LEVELS_LIST", "MEASURE_NAME_SQL_COLUMN_NAME", "MEASURE_UNQUALIFIED_CAPTION", "MEASUREGROUP_NAME", "MEASURE_DISPLAY_FOLDER", "DEFAULT_FORMAT_STRING");
            foreach (CubeDef c in cubes)
               foreach (Measure m in c.m_measures)
                  if (ok(rs(3), m.Name) && ok(rs(4), m.UniqueName))
                     t.Rows.Add(catalog, null, c.m_name, m.Name, m.UniqueName, m.Caption, null, m.m_member.IsCalculated ? 127 : 1, (ushort) 5, (short) 16, (short) -1, null, m.Description, m.m_member.IsCalculated ? m.m_member.m_properties["EXPRESSION"].Value : null, true, null, m.Name, m.Caption, m.m_properties["MEASUREGROUP_NAME"].Value, m.m_folder, m.m_format);
         }
         else if (schema == AdomdSchemaGuid.MeasureGroups)
         {
            t = Table("MDSCHEMA_MEASUREGROUPS", "CATALOG_NAME", "SCHEMA_NAME", "CUBE_NAME", "MEASUREGROUP_NAME", "DESCRIPTION", "IS_WRITE_ENABLED", "MEASUREGROUP_CAPTION");
            foreach (CubeDef c in cubes)
               foreach (MeasureGroup g in c.m_groups)
                  if (ok(rs(3), g.Name))
                     t.Rows.Add(catalog, null, c.m_name, g.Name, g.Description, c.m_properties["IS_WRITE_ENABLED"].Value, g.Caption);
         }
         else if (schema == AdomdSchemaGuid.MeasureGroupDimensions)
         {
            t = Table("MDSCHEMA_MEASUREGROUP_DIMENSIONS", "CATALOG_NAME", "SCHEMA_NAME", "CUBE_NAME", "MEASUREGROUP_NAME", "MEASUREGROUP_CARDINALITY", "DIMENSION_UNIQUE_NAME", "DIMENSION_CARDINALITY", "DIMENSION_IS_VISIBLE", "DIMENSION_IS_FACT_DIMENSION", "DIMENSION_PATH", "DIMENSION_GRANULARITY");
            foreach (CubeDef c in cubes)
               foreach (MeasureGroup g in c.m_groups)
                  if (ok(rs(3), g.Name))
                     foreach (Dimension d in g.Dimensions)
                        if (ok(rs(4), d.UniqueName))
                        {
                           Hierarchy h = d.m_hierarchies.Count > 0 ? d.m_hierarchies[0] : d.m_attributeHierarchies[0];
                           t.Rows.Add(catalog, null, c.m_name, g.Name, "MANY", d.UniqueName, "MANY", true, false, null, h.m_levels[h.m_levels.Count - 1].UniqueName);
                        }
         }
         else throw new AdomdErrorResponseException("The schema rowset " + schema + " is not supported by this server.");
         DataSet ds = new DataSet();
         ds.Tables.Add(t);
         return ds;
      }

      private static DataTable Table(string name, params string[] columns)
      {
         DataTable t = new DataTable(name);
         foreach (string c in columns) t.Columns.Add(c, typeof(object));
         return t;
      }

      /// <summary>MDSCHEMA_MEMBERS with the TREE_OP restriction (1 children, 8 self); the level's
      /// member properties follow the standard columns.</summary>
      private DataTable Members(IEnumerable<CubeDef> cubes, object[] r, Func<int, string> rs, Func<string, string, bool> ok, string catalog)
      {
         DataTable t = Table("MDSCHEMA_MEMBERS", "CATALOG_NAME", "SCHEMA_NAME", "CUBE_NAME", "DIMENSION_UNIQUE_NAME", "HIERARCHY_UNIQUE_NAME", "LEVEL_UNIQUE_NAME", "LEVEL_NUMBER", "MEMBER_ORDINAL", "MEMBER_NAME", "MEMBER_UNIQUE_NAME", "MEMBER_TYPE", "MEMBER_GUID", "MEMBER_CAPTION", "CHILDREN_CARDINALITY", "PARENT_LEVEL", "PARENT_UNIQUE_NAME", "PARENT_COUNT", "DESCRIPTION", "EXPRESSION", "MEMBER_KEY", "IS_PLACEHOLDERMEMBER", "IS_DATAMEMBER", "SCOPE");
         int treeOp = rs(11) == null ? 0 : int.Parse(rs(11));
         foreach (CubeDef c in cubes)
         {
            IEnumerable<Member> members = c.AllHierarchies().Where(h => ok(rs(3), h.m_dimension.UniqueName) && ok(rs(4), h.UniqueName))
               .SelectMany(h => h.m_byName.Values).OrderBy(m => m.m_hierarchy.m_dimension == c.m_dimensions[0] ? 0 : 1).ThenBy(m => m.m_ordinal);
            if (rs(8) != null)
            {
               Member self = members.FirstOrDefault(m => string.Equals(m.m_uniqueName, rs(8), StringComparison.OrdinalIgnoreCase));
               List<Member> found = new List<Member>();
               if (self != null)
               {
                  // Only the children (1) and self (8) bits act, and a TREE_OP of 0 gives self.
                  // The siblings, parent, descendants and ancestors bits that Analysis Services
                  // also takes return no rows in this stub. For example, TREE_OP 2 leaves found
                  // empty.
                  if (treeOp == 0 || (treeOp & 8) != 0) found.Add(self);
                  if ((treeOp & 1) != 0) found.AddRange(self.m_children);
               }
               members = found;
            }
            foreach (Member m in members)
            {
               if (!ok(rs(5), m.LevelName) || rs(6) != null && int.Parse(rs(6)) != m.m_depth || !ok(rs(7), m.m_name) || !ok(rs(9), m.m_caption) || rs(10) != null && int.Parse(rs(10)) != (int) m.m_type) continue;
               if (m.m_level != null)
                  foreach (LevelProperty p in m.m_level.m_levelProperties)
                     if (!t.Columns.Contains(p.m_name)) t.Columns.Add(p.m_name, typeof(object));
               DataRow row = t.NewRow();
               row.ItemArray = new object[] { catalog, null, c.m_name, m.m_hierarchy.m_dimension.UniqueName, m.m_hierarchy.UniqueName, m.LevelName, (uint) m.m_depth, (uint) m.m_ordinal, m.m_name, m.m_uniqueName, (int) m.m_type, null, m.m_caption, (uint) m.m_children.Count, m.m_parent == null ? (object) DBNull.Value : (uint) m.m_parent.m_depth, m.m_parent == null ? (object) DBNull.Value : m.m_parent.m_uniqueName, (uint) (m.m_parent == null ? 0 : 1), m.Description, m.IsCalculated ? m.m_properties["EXPRESSION"].Value : null, m.m_key ?? m.m_name, false, false, 1 };
               foreach (Property p in m.m_properties)
                  if (t.Columns.Contains(p.Name) && t.Columns.IndexOf(p.Name) > 22) row[p.Name] = p.Value;
               t.Rows.Add(row);
            }
         }
         return t;
      }
   }

   public sealed class AdomdCommand : IDisposable
   {
      private AdomdConnection m_connection;
      private string m_text;

      public AdomdCommand() { }
      public AdomdCommand(string commandText, AdomdConnection connection) { m_text = commandText; m_connection = connection; }

      public AdomdConnection Connection { get { return m_connection; } set { m_connection = value; } }
      public string CommandText { get { return m_text; } set { m_text = value; } }
      public void Dispose() { }

      /// <summary>Runs the command: a SELECT gives a CellSet; UPDATE CUBE writes back and gives null.</summary>
      public object Execute()
      {
         if (m_connection == null || m_connection.State != ConnectionState.Open) throw new InvalidOperationException("The command has no open connection.");
         if (string.IsNullOrEmpty(m_text)) throw new InvalidOperationException("The command text is empty.");
         try
         {
            List<Statement> statements = new Parser(m_text).Statements();
            if (statements.Count != 1) throw new MdxError("A command must hold exactly one statement");
            Statement st = statements[0];
            CubeDef cube = m_connection.Cube(st.Cube);
            if (st.Kind == "SELECT")
               return new CellSet(new Engine(cube, m_connection.Facts(cube)), st, m_connection.Culture);
            if (st.Kind == "UPDATE")
            {
               List<FactRow> rows = new Writeback(new Engine(cube, m_connection.Facts(cube)), cube).Update(st);
               if (m_connection.m_transaction != null) m_connection.m_transaction.Add(cube, rows);
               else lock (cube.m_facts) cube.m_facts.AddRange(rows);
               return null;
            }
            throw new MdxError("The statement " + st.Kind + " cannot be run as a command");
         }
         catch (Exception e)
         {
            if (e is AdomdException) throw;
            throw new AdomdErrorResponseException("Query (" + m_text.Length + "): " + e.Message, e);
         }
      }

      public CellSet ExecuteCellSet()
      {
         CellSet cs = Execute() as CellSet;
         if (cs == null) throw new AdomdErrorResponseException("The command does not return a cell set.");
         return cs;
      }

   }

   public sealed class AdomdTransaction
   {
      private AdomdConnection m_connection;
      internal Dictionary<CubeDef, List<FactRow>> m_pending = new Dictionary<CubeDef, List<FactRow>>();

      internal AdomdTransaction(AdomdConnection connection) { m_connection = connection; }


      internal void Add(CubeDef cube, List<FactRow> rows)
      {
         if (!m_pending.ContainsKey(cube)) m_pending[cube] = new List<FactRow>();
         m_pending[cube].AddRange(rows);
      }

      /// <summary>Keeps the written-back cells in the cube for every connection of the process.</summary>
      public void Commit()
      {
         foreach (KeyValuePair<CubeDef, List<FactRow>> p in m_pending)
            lock (p.Key.m_facts) p.Key.m_facts.AddRange(p.Value);
         End();
      }

      public void Rollback() { End(); }


      private void End()
      {
         if (m_connection.m_transaction != this) throw new InvalidOperationException("The transaction has already ended.");
         m_pending.Clear();
         m_connection.m_transaction = null;
      }
   }
}
