// Stand-in for AMO (Microsoft.AnalysisServices): Server, Database, Cube, Perspective, MdxScript and
// Command, CubeDimension / CubeAttribute and the data source view, over the databases that the
// AdomdClient stand-in serves in-process. A script saved with MdxScript.Update is the cube's script
// for every connection of the process from then on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Xml;
using Adomd = Microsoft.AnalysisServices.AdomdClient;

namespace Microsoft.AnalysisServices
{
   public class AmoException : Exception
   {
      public AmoException(string message) : base(message) { }
      public AmoException(string message, Exception inner) : base(message, inner) { }
   }

   public enum AttributeUsage { Regular = 0, Key = 1, Parent = 2 }

   /// <summary>Base of the named collections of the model.</summary>
   public class ModelCollection<T> : IEnumerable<T> where T : class
   {
      internal List<T> m_items = new List<T>();
      private Func<T, string> m_name;
      internal ModelCollection(Func<T, string> name) { m_name = name; }
      public int Count { get { return m_items.Count; } }
      public T this[int index] { get { return m_items[index]; } }
      public T this[string name] { get { T item = Find(name); if (item == null) throw new AmoException("The object '" + name + "' was not found."); return item; } }
      public T Find(string name) { return m_items.FirstOrDefault(i => string.Equals(m_name(i), name, StringComparison.OrdinalIgnoreCase)); }
      public T GetByName(string name) { return this[name]; }
      public bool Contains(string name) { return Find(name) != null; }
      public virtual T Add(T item) { m_items.Add(item); return item; }
      public void RemoveAt(int index) { m_items.RemoveAt(index); }
      public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
      IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
   }

   public sealed class ConnectionInfo
   {
      internal string m_catalog;
      public string Catalog { get { return m_catalog; } }
   }

   public sealed class XmlaResultCollection : ModelCollection<object>
   {
      internal XmlaResultCollection() : base(o => o.ToString()) { }
   }

   public sealed class Server : IDisposable
   {
      private ConnectionInfo m_info;
      private DatabaseCollection m_databases;

      public ConnectionInfo ConnectionInfo { get { return m_info; } }

      public void Connect(string connectionString)
      {
         DbConnectionStringBuilder b = Adomd.AdomdConnection.Parse(connectionString);
         string dataSource = Adomd.AdomdConnection.Value(b, "Data Source", "DataSource", "Location");
         string folder = Adomd.Database.Folder(dataSource);
         if (folder == null)
            throw new AmoException("A connection cannot be made. Ensure that the server '" + dataSource + "' is running.");
         m_info = new ConnectionInfo { m_catalog = Adomd.AdomdConnection.Value(b, "Initial Catalog", "Catalog", "Database") };
         m_databases = new DatabaseCollection();
         foreach (string name in Adomd.Database.List(folder))
            m_databases.Add(new Database(Adomd.Database.Find(folder, name)));
      }

      public void Disconnect() { m_info = null; m_databases = null; }
      public void Dispose() { Disconnect(); }

      public DatabaseCollection Databases
      {
         get
         {
            if (m_info == null) throw new AmoException("The server is not connected.");
            return m_databases;
         }
      }

      /// <summary>Runs an XMLA command. The in-process server keeps no cache, so ClearCache only checks its object.</summary>
      public XmlaResultCollection Execute(string command)
      {
         if (m_info == null) throw new AmoException("The server is not connected.");
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(command);
         // Only ClearCache is accepted here, and any other root element throws AmoException,
         // unlike AMO, which sends any XMLA command to the server; each DatabaseID is checked
         // against the database names.
         if (doc.DocumentElement.LocalName != "ClearCache") throw new AmoException("The XMLA command " + doc.DocumentElement.LocalName + " is not supported by this server.");
         foreach (XmlNode n in doc.GetElementsByTagName("DatabaseID", doc.DocumentElement.NamespaceURI))
            if (!m_databases.Contains(n.InnerText)) throw new AmoException("The database '" + n.InnerText + "' does not exist.");
         return new XmlaResultCollection();
      }
   }

   public sealed class DatabaseCollection : ModelCollection<Database> { internal DatabaseCollection() : base(d => d.Name) { } }
   public sealed class CubeCollection : ModelCollection<Cube> { internal CubeCollection() : base(c => c.Name) { } }
   public sealed class PerspectiveCollection : ModelCollection<Perspective> { internal PerspectiveCollection() : base(p => p.Name) { } }
   public sealed class CubeDimensionCollection : ModelCollection<CubeDimension> { internal CubeDimensionCollection() : base(d => d.Name) { } }
   public sealed class CubeAttributeCollection : ModelCollection<CubeAttribute> { internal CubeAttributeCollection() : base(a => a.Attribute.Name) { } }
   public sealed class DataSourceViewCollection : ModelCollection<DataSourceView> { internal DataSourceViewCollection() : base(v => v.Name) { } }
   public sealed class DataItemCollection : ModelCollection<DataItem> { internal DataItemCollection() : base(i => i.Source.ToString()) { } }

   public sealed class Database
   {
      internal Adomd.Database m_db;
      private CubeCollection m_cubes = new CubeCollection();
      private DataSourceViewCollection m_views = new DataSourceViewCollection();

      internal Database(Adomd.Database db)
      {
         m_db = db;
         // The data source view: a table per dimension with a column per attribute (level or member property).
         DataSet schema = new DataSet(db.m_name);
         foreach (Adomd.CubeDef c in db.m_cubes)
            foreach (Adomd.Dimension d in c.Dimensions.Skip(1))
               if (!schema.Tables.Contains(d.Name)) schema.Tables.Add(CubeDimension.Table(d));
         m_views.Add(new DataSourceView { m_name = db.m_name, m_schema = schema });
         foreach (Adomd.CubeDef c in db.m_cubes) m_cubes.Add(new Cube(this, c));
      }

      public string Name { get { return m_db.m_name; } }
      public CubeCollection Cubes { get { return m_cubes; } }
      public DataSourceViewCollection DataSourceViews { get { return m_views; } }
   }

   public sealed class DataSourceView
   {
      internal string m_name;
      internal DataSet m_schema;
      public string Name { get { return m_name; } }
      public DataSet Schema { get { return m_schema; } }
   }

   public sealed class Cube
   {
      internal Adomd.CubeDef m_cube;
      /// <summary>
      /// Nothing ever adds to this collection in this stub, so Perspectives is always empty, unlike
      /// AMO, which lists the perspectives the cube defines.
      /// </summary>
      private PerspectiveCollection m_perspectives = new PerspectiveCollection();
      private CubeDimensionCollection m_dimensions = new CubeDimensionCollection();
      private MdxScriptCollection m_scripts;

      internal Cube(Database database, Adomd.CubeDef cube)
      {
         m_cube = cube;
         foreach (Adomd.Dimension d in cube.Dimensions.Skip(1)) m_dimensions.Add(new CubeDimension(database, d));
         m_scripts = new MdxScriptCollection(this);
         MdxScript script = new MdxScript("MdxScript", "MdxScript") { DefaultScript = true };
         foreach (string text in cube.m_script) script.Commands.Add(new Command(text));
         m_scripts.Add(script);
      }

      public string Name { get { return m_cube.Name; } }
      public PerspectiveCollection Perspectives { get { return m_perspectives; } }
      public CubeDimensionCollection Dimensions { get { return m_dimensions; } }
      public MdxScriptCollection MdxScripts { get { return m_scripts; } }
      public MdxScript DefaultMdxScript { get { return m_scripts.FirstOrDefault(s => s.DefaultScript); } }
   }

   public sealed class Perspective
   {
      internal string m_name;
      public string Name { get { return m_name; } }
   }

   public sealed class MdxScriptCollection : ModelCollection<MdxScript>
   {
      private Cube m_cube;
      internal MdxScriptCollection(Cube cube) : base(s => s.Name) { m_cube = cube; }
      public override MdxScript Add(MdxScript script) { script.m_cube = m_cube; return base.Add(script); }
   }

   public sealed class MdxScript
   {
      internal Cube m_cube;
      private string m_name;
      private CommandCollection m_commands = new CommandCollection();

      /// <summary>
      /// The id argument is ignored in this stub, unlike AMO, where it sets the script's ID.
      /// </summary>
      public MdxScript(string name, string id) { m_name = name; }

      public string Name { get { return m_name; } }
      public bool DefaultScript { get; set; }
      public CommandCollection Commands { get { return m_commands; } }

      /// <summary>Saves the script on the server: its calculations replace the cube's, or the
      /// old script stays when the new one does not parse.</summary>
      public void Update()
      {
         Adomd.CubeDef cube = m_cube.m_cube;
         List<string> old = new List<string>(cube.m_script);
         cube.m_script.Clear();
         cube.m_script.AddRange(m_commands.Select(c => c.Text ?? ""));
         try { Adomd.Mdx.Engine.ApplyScript(cube); }
         catch (Exception e)
         {
            cube.m_script.Clear();
            cube.m_script.AddRange(old);
            Adomd.Mdx.Engine.ApplyScript(cube);
            throw new AmoException("The MDX script of cube " + cube.Name + " has an error: " + e.Message, e);
         }
      }
   }

   public sealed class CommandCollection : ModelCollection<Command> { internal CommandCollection() : base(c => c.Text) { } }

   public sealed class Command
   {
      public Command() { }
      public Command(string text) { Text = text; }
      public string Text { get; set; }
   }

   public sealed class Dimension
   {
      internal string m_name;
      internal DataSourceView m_dataSourceView;
      public string Name { get { return m_name; } }
      public DataSourceView DataSourceView { get { return m_dataSourceView; } }
   }

   public sealed class CubeDimension
   {
      private Dimension m_dimension;
      private CubeAttributeCollection m_attributes = new CubeAttributeCollection();

      internal CubeDimension(Database database, Adomd.Dimension d)
      {
         m_dimension = new Dimension { m_name = d.Name, m_dataSourceView = database.DataSourceViews[0] };
         DataTable table = database.DataSourceViews[0].Schema.Tables[d.Name];
         foreach (DataColumn c in table.Columns)
         {
            DimensionAttribute a = new DimensionAttribute { m_name = c.ColumnName, m_usage = c.Ordinal == table.Columns.Count - 1 - (int) c.ExtendedProperties["properties"] ? AttributeUsage.Key : AttributeUsage.Regular };
            a.m_keyColumns.Add(new DataItem { m_source = new ColumnBinding(table.TableName, c.ColumnName), m_type = (OleDbType) c.ExtendedProperties["type"], m_size = c.MaxLength });
            m_attributes.Add(new CubeAttribute { m_attribute = a });
         }
      }

      /// <summary>The dimension's table: a column per level of its first hierarchy, then one per
      /// member property, typed from the members' values.</summary>
      internal static DataTable Table(Adomd.Dimension d)
      {
         DataTable t = new DataTable(d.Name);
         Adomd.Hierarchy h = d.Hierarchies.Count > 0 ? d.Hierarchies[0] : d.AttributeHierarchies[0];
         List<Adomd.Level> levels = h.Levels.Where(l => !l.m_isAll).ToList();
         int properties = 0;
         foreach (Adomd.Level l in levels)
            AddColumn(t, l.Name, l.m_members.Select(m => m.m_key));
         foreach (Adomd.Level l in levels)
            foreach (Adomd.LevelProperty p in l.LevelProperties)
            {
               AddColumn(t, p.Name, l.m_members.Select(m => Convert.ToString(m.Properties[p.Name].Value)));
               properties++;
            }
         foreach (DataColumn c in t.Columns) c.ExtendedProperties["properties"] = properties;
         return t;
      }

      private static void AddColumn(DataTable t, string name, IEnumerable<string> values)
      {
         List<string> v = values.Where(x => !string.IsNullOrEmpty(x)).ToList();
         long l;
         double d;
         bool integer = v.Count > 0 && v.All(x => long.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out l));
         bool number = v.Count > 0 && v.All(x => double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out d));
         DataColumn c = t.Columns.Add(name, integer ? typeof(int) : number ? typeof(double) : typeof(string));
         if (c.DataType == typeof(string)) c.MaxLength = Math.Max(50, v.Select(x => x.Length).DefaultIfEmpty(0).Max());
         c.ExtendedProperties["type"] = integer ? OleDbType.Integer : number ? OleDbType.Double : OleDbType.WChar;
         c.AllowDBNull = v.Count < values.Count();
      }

      public string Name { get { return m_dimension.Name; } }
      public Dimension Dimension { get { return m_dimension; } }
      public CubeAttributeCollection Attributes { get { return m_attributes; } }
   }

   public sealed class CubeAttribute
   {
      internal DimensionAttribute m_attribute;
      public DimensionAttribute Attribute { get { return m_attribute; } }
   }

   public sealed class DimensionAttribute
   {
      internal string m_name;
      internal AttributeUsage m_usage;
      internal DataItemCollection m_keyColumns = new DataItemCollection();
      public string Name { get { return m_name; } }
      public AttributeUsage Usage { get { return m_usage; } }
      public DataItemCollection KeyColumns { get { return m_keyColumns; } }
   }

   public sealed class DataItem
   {
      internal ColumnBinding m_source;
      internal OleDbType m_type;
      internal int m_size;
      public ColumnBinding Source { get { return m_source; } }
      public OleDbType DataType { get { return m_type; } }
      public int DataSize { get { return m_size; } }
   }

   public sealed class ColumnBinding
   {
      private string m_table, m_column;
      public ColumnBinding(string tableID, string columnID) { m_table = tableID; m_column = columnID; }
      public override string ToString() { return m_table + "." + m_column; }
   }
}
