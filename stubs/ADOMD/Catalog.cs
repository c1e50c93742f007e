// Stand-in for the ADOMD COM library (Interop.ADOMD, "Microsoft ActiveX Data Objects (Multi-dimensional)"):
// the Catalog of an ADODB connection and its cube metadata (CubeDef, Dimension, Hierarchy, Level), read
// from the AdomdClient stand-in's in-process engine (no COM).
using System;
using System.Collections;
using System.Collections.Generic;
using AC = Microsoft.AnalysisServices.AdomdClient;

namespace ADOMD
{
   public class Catalog
   {
      private object m_activeConnection;
      private ADODB.Connection m_connection;

      /// <summary>An ADODB connection, or a connection string from which one is opened.</summary>
      public object ActiveConnection
      {
         get { return m_activeConnection; }
         set
         {
            m_connection = Open(value);
            m_activeConnection = value;
         }
      }

      public CubeDefs CubeDefs { get { return new CubeDefs(Connection.Adomd.Cubes); } }

      internal static AC.AdomdConnection Adomd(object activeConnection)
      {
         return Open(activeConnection).Adomd;
      }

      private static ADODB.Connection Open(object activeConnection)
      {
         ADODB.Connection c = activeConnection as ADODB.Connection;
         if (c == null)
         {
            c = new ADODB.Connection();
            c.Open(Convert.ToString(activeConnection), null, null, 0);
         }
         return c;
      }

      private ADODB.Connection Connection
      {
         get
         {
            if (m_connection == null) throw new InvalidOperationException("The catalog has no active connection.");
            return m_connection;
         }
      }
   }

   public class CatalogClass : Catalog
   {
   }

   /// <summary>The base of the metadata collections: a count, an indexer by ordinal or by name, and foreach.</summary>
   public class Collection<T> : IEnumerable
   {
      internal List<T> m_items = new List<T>();
      private Func<T, string>[] m_names;

      internal Collection(params Func<T, string>[] names) { m_names = names; }

      /// <summary>Adds a wrapper for each item of an AdomdClient collection.</summary>
      internal Collection<T> Wrap<S>(IEnumerable items, Func<S, T> wrap)
      {
         foreach (S item in items) m_items.Add(wrap(item));
         return this;
      }

      public int Count { get { return m_items.Count; } }

      /// <summary>An item by ordinal, or by name or unique name (null when there is none of that name).</summary>
      public T this[object Index]
      {
         get
         {
            if (!(Index is string)) return m_items[Convert.ToInt32(Index)];
            foreach (T item in m_items)
               foreach (Func<T, string> name in m_names)
                  if (string.Equals(name(item), (string) Index, StringComparison.OrdinalIgnoreCase)) return item;
            return default(T);
         }
      }

      public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
   }

   public class CubeDefs : Collection<CubeDef>
   {
      internal CubeDefs(AC.CubeCollection cubes) : base(c => c.Name)
      {
         foreach (AC.CubeDef c in cubes) m_items.Add(new CubeDef(c));
      }
   }

   public class CubeDef
   {
      private AC.CubeDef m_cube;

      internal CubeDef(AC.CubeDef cube) { m_cube = cube; }

      public string Name { get { return m_cube.Name; } }

      public Collection<Dimension> Dimensions
      {
         get { return new Collection<Dimension>(d => d.Name, d => d.UniqueName).Wrap<AC.Dimension>(m_cube.Dimensions, x => new Dimension(x)); }
      }
   }

   public class Dimension
   {
      private AC.Dimension m_dimension;

      internal Dimension(AC.Dimension dimension) { m_dimension = dimension; }

      public string Name { get { return m_dimension.Name; } }
      public string UniqueName { get { return m_dimension.UniqueName; } }

      public Collection<Hierarchy> Hierarchies
      {
         get
         {
            return new Collection<Hierarchy>(h => h.Name, h => h.UniqueName)
               .Wrap<AC.Hierarchy>(m_dimension.Hierarchies, x => new Hierarchy(x))
               .Wrap<AC.Hierarchy>(m_dimension.AttributeHierarchies, x => new Hierarchy(x));
         }
      }
   }

   public class Hierarchy
   {
      private AC.Hierarchy m_hierarchy;

      internal Hierarchy(AC.Hierarchy hierarchy) { m_hierarchy = hierarchy; }

      public string Name { get { return m_hierarchy.Name; } }
      public string UniqueName { get { return m_hierarchy.UniqueName; } }

      public Collection<Level> Levels
      {
         get { return new Collection<Level>(l => l.Name, l => l.UniqueName).Wrap<AC.Level>(m_hierarchy.Levels, x => new Level(x)); }
      }
   }

   public class Level
   {
      private AC.Level m_level;

      internal Level(AC.Level level) { m_level = level; }

      public string Name { get { return m_level.Name; } }
      public string UniqueName { get { return m_level.UniqueName; } }
      public string Caption { get { return m_level.Caption; } }

      /// <summary>The level's member properties, by name.</summary>
      public ADODB.Properties Properties
      {
         get
         {
            ADODB.Properties p = new ADODB.Properties();
            foreach (AC.LevelProperty x in m_level.LevelProperties) p.Add(new ADODB.Property(x.Name, x.Caption));
            return p;
         }
      }
   }
}
