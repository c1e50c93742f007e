// Stand-in for the ADO COM library (Interop.ADODB, "Microsoft ActiveX Data Objects"): a Connection to an
// OLAP provider, served by the AdomdClient stand-in's in-process engine (no COM). The connection string
// is the provider's (Provider=...; Data Source=...; Initial Catalog=...); OpenSchema gives the OLAP
// schema rowsets as Recordsets with the columns in their standard order.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Microsoft.AnalysisServices.AdomdClient;

namespace ADODB
{
   public enum ObjectStateEnum { adStateClosed = 0, adStateOpen = 1, adStateConnecting = 2, adStateExecuting = 4, adStateFetching = 8 }

   public enum SchemaEnum { adSchemaCubes = 32, adSchemaDimensions = 33, adSchemaHierarchies = 34, adSchemaLevels = 35, adSchemaMeasures = 36, adSchemaProperties = 37, adSchemaMembers = 38 }

   public class Connection
   {
      private string m_connectionString = "";
      private AdomdConnection m_connection;
      private AdomdTransaction m_transaction;

      public string ConnectionString
      {
         get { return m_connectionString; }
         set
         {
            if (State == (int) ObjectStateEnum.adStateOpen) throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
            m_connectionString = value ?? "";
         }
      }

      public int State { get { return m_connection != null && m_connection.State == ConnectionState.Open ? (int) ObjectStateEnum.adStateOpen : (int) ObjectStateEnum.adStateClosed; } }

      /// <summary>Opens the connection; a non-empty connection string replaces the one set before.</summary>
      public void Open(string ConnectionString, string UserID, string Password, int Options)
      {
         if (State == (int) ObjectStateEnum.adStateOpen) throw new InvalidOperationException("The connection is already open.");
         if (!string.IsNullOrEmpty(ConnectionString)) m_connectionString = ConnectionString;
         AdomdConnection c = new AdomdConnection(m_connectionString);
         c.Open();
         m_connection = c;
      }

      public void Close()
      {
         if (m_connection == null) throw new InvalidOperationException("The connection is not open.");
         m_connection.Close();
         m_connection = null;
         m_transaction = null;
      }

      internal AdomdConnection Adomd
      {
         get
         {
            if (State != (int) ObjectStateEnum.adStateOpen) throw new InvalidOperationException("The connection is not open.");
            return m_connection;
         }
      }

      public int BeginTrans()
      {
         m_transaction = Adomd.BeginTransaction();
         return 1;
      }

      public void CommitTrans()
      {
         if (m_transaction == null) throw new InvalidOperationException("No transaction is open.");
         m_transaction.Commit();
         m_transaction = null;
      }

      public void RollbackTrans()
      {
         if (m_transaction == null) throw new InvalidOperationException("No transaction is open.");
         m_transaction.Rollback();
         m_transaction = null;
      }

      /// <summary>Runs a statement on the provider (UPDATE CUBE, inside the open transaction if any).
      /// The result is a closed recordset: cellsets are read through the ADOMD stand-in.</summary>
      public Recordset Execute(string CommandText, out object RecordsAffected, int Options)
      {
         AdomdCommand command = new AdomdCommand(CommandText, Adomd);
         command.Execute();
         RecordsAffected = -1;
         return new Recordset(null);
      }

      /// <summary>An OLAP schema rowset. The restrictions are by position, as the provider documents
      /// them for each rowset (catalog, schema, cube, then the rowset's own names).</summary>
      public Recordset OpenSchema(SchemaEnum Schema, object Restrictions)
      {
         object[] r = Restrictions as object[] ?? new object[0];
         switch (Schema)
         {
            case SchemaEnum.adSchemaCubes:
               return Rowset(AdomdSchemaGuid.Cubes, r, 3);
            case SchemaEnum.adSchemaDimensions:
               return Rowset(AdomdSchemaGuid.Dimensions, r, 5);
            case SchemaEnum.adSchemaLevels:
               return Rowset(AdomdSchemaGuid.Levels, r, 7);
            case SchemaEnum.adSchemaMeasures:
               return Rowset(AdomdSchemaGuid.Measures, r, 5);
            case SchemaEnum.adSchemaHierarchies:
               return new Recordset(Filter(Hierarchies(r), r, 6));
            case SchemaEnum.adSchemaMembers:
            case SchemaEnum.adSchemaProperties:
               // The members rowset's restrictions do not follow its columns (TREE_OP and the
               // others), so the engine applies them itself.
               return new Recordset(Adomd.GetSchemaDataSet(Schema == SchemaEnum.adSchemaMembers ? AdomdSchemaGuid.Members : AdomdSchemaGuid.MemberProperties, r).Tables[0]);
         }
         throw new ArgumentException("The schema " + Schema + " is not supported by the provider.");
      }

      /// <summary>A rowset whose first restrictions are its first columns: the catalog, schema and
      /// cube go to the engine, the rest are matched here column by column.</summary>
      private Recordset Rowset(Guid schema, object[] r, int restrictionCount)
      {
         object[] head = new object[3];
         for (int i = 0; i < 3 && i < r.Length; i++) head[i] = r[i];
         return new Recordset(Filter(Adomd.GetSchemaDataSet(schema, head).Tables[0], r, restrictionCount));
      }

      private static DataTable Filter(DataTable t, object[] r, int restrictionCount)
      {
         for (int i = t.Rows.Count - 1; i >= 0; i--)
            for (int c = 0; c < restrictionCount && c < r.Length; c++)
               if (r[c] != null && !(r[c] is DBNull) && !string.Equals(Convert.ToString(r[c], CultureInfo.InvariantCulture), Convert.ToString(t.Rows[i][c], CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
               {
                  t.Rows.RemoveAt(i);
                  break;
               }
         return t;
      }

      /// <summary>MDSCHEMA_HIERARCHIES, from the cube's metadata: user hierarchies, then attribute hierarchies.</summary>
      private DataTable Hierarchies(object[] r)
      {
         DataTable t = new DataTable("MDSCHEMA_HIERARCHIES");
         foreach (string c in new string[] { "CATALOG_NAME", "SCHEMA_NAME", "CUBE_NAME", "DIMENSION_UNIQUE_NAME", "HIERARCHY_NAME", "HIERARCHY_UNIQUE_NAME", "HIERARCHY_GUID", "HIERARCHY_CAPTION", "DIMENSION_TYPE", "HIERARCHY_CARDINALITY", "DEFAULT_MEMBER", "ALL_MEMBER", "DESCRIPTION", "STRUCTURE", "IS_VIRTUAL", "IS_READWRITE", "DIMENSION_UNIQUE_SETTINGS", "DIMENSION_MASTER_UNIQUE_NAME", "DIMENSION_IS_VISIBLE", "HIERARCHY_ORDINAL", "DIMENSION_IS_SHARED", "HIERARCHY_IS_VISIBLE", "HIERARCHY_ORIGIN", "HIERARCHY_DISPLAY_FOLDER", "INSTANCE_SELECTION" })
            t.Columns.Add(c, typeof(object));
         string cubeName = r.Length > 2 && r[2] != null && !(r[2] is DBNull) ? Convert.ToString(r[2], CultureInfo.InvariantCulture) : null;
         foreach (CubeDef cube in Adomd.Cubes)
         {
            if (cubeName != null && !string.Equals(cubeName, cube.Name, StringComparison.OrdinalIgnoreCase)) continue;
            foreach (Dimension d in cube.Dimensions)
            {
               List<Hierarchy> hierarchies = new List<Hierarchy>();
               foreach (Hierarchy h in d.Hierarchies) hierarchies.Add(h);
               foreach (Hierarchy h in d.AttributeHierarchies) hierarchies.Add(h);
               for (int i = 0; i < hierarchies.Count; i++)
               {
                  Hierarchy h = hierarchies[i];
                  long cardinality = 0;
                  foreach (Level l in h.Levels) cardinality += l.MemberCount;
                  string all = null;
                  if (h.Levels.Count > 0)
                     foreach (Member m in h.Levels[0].GetMembers())
                        if (m.Type == MemberTypeEnum.All) all = m.UniqueName;
                  Microsoft.AnalysisServices.AdomdClient.Property instance = h.Properties.Find("INSTANCE_SELECTION");
                  Microsoft.AnalysisServices.AdomdClient.Property readWrite = d.Properties.Find("IS_READWRITE");
                  t.Rows.Add(Adomd.Database, null, cube.Name, d.UniqueName, h.Name, h.UniqueName, null, h.Caption, (short) d.DimensionType, (uint) cardinality,
                     h.DefaultMember, all, h.Description, (short) 0, false, readWrite == null ? false : readWrite.Value, 0, null, true, (uint) i, true, true,
                     (int) h.HierarchyOrigin, h.DisplayFolder, instance == null ? (object) (ushort) 0 : instance.Value);
               }
            }
         }
         return t;
      }
   }

   public class ConnectionClass : Connection
   {
   }
}
