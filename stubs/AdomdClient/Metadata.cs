// Stand-in for the metadata object model of ADOMD.NET (Microsoft.AnalysisServices.AdomdClient):
// CubeDef, Dimension, Hierarchy, Level, Member, Measure, NamedSet and their collections, filled
// from the stand-in's database files (Database.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.AnalysisServices.AdomdClient
{
   public enum DimensionTypeEnum { Unknown = 0, Time = 1, Measure = 2, Other = 3, Quantitative = 5, Accounts = 6, Customers = 7, Products = 8, Scenario = 9, Utility = 10, Currency = 11, Rates = 12, Channel = 13, Promotion = 14, Organization = 15, BillOfMaterials = 16, Geography = 17 }
   public enum MemberTypeEnum { Unknown = 0, Regular = 1, All = 2, Measure = 3, Formula = 4 }
   public enum HierarchyOrigin { UserHierarchy = 1, AttributeHierarchy = 2 }
   public enum CubeType { Cube = 1, Archived = 3 }

   public sealed class Property
   {
      private string m_name;
      private object m_value;
      internal Property(string name, object value) { m_name = name; m_value = value; }
      public string Name { get { return m_name; } }
      public object Value { get { return m_value; } }
   }

   /// <summary>Base of the named collections: index by position or by name / unique name.</summary>
   public class OlapCollection<T> : IEnumerable<T>
   {
      internal List<T> m_items = new List<T>();
      internal Func<T, string> m_name, m_uniqueName;
      internal OlapCollection(Func<T, string> name, Func<T, string> uniqueName = null) { m_name = name; m_uniqueName = uniqueName ?? name; }
      public int Count { get { return m_items.Count; } }
      public T this[int index] { get { return m_items[index]; } }
      public T this[string name]
      {
         get
         {
            T item = Find(name);
            if (item == null) throw new ArgumentException("The object '" + name + "' was not found in the collection.");
            return item;
         }
      }
      public T Find(string name)
      {
         foreach (T item in m_items)
         {
            if (string.Equals(m_name(item), name, StringComparison.OrdinalIgnoreCase) || string.Equals(m_uniqueName(item), name, StringComparison.OrdinalIgnoreCase)) return item;
         }
         return default(T);
      }
      internal void Add(T item) { m_items.Add(item); }
      public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
      IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
   }

   /// <summary>Properties by name: a missing name gives null, as the callers test.</summary>
   public sealed class PropertyCollection : IEnumerable
   {
      private List<Property> m_items = new List<Property>();
      public int Count { get { return m_items.Count; } }
      public Property this[int index] { get { return m_items[index]; } }
      public Property this[string name] { get { return Find(name); } }
      public Property Find(string name)
      {
         foreach (Property p in m_items)
            if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
         return null;
      }
      internal void Set(string name, object value)
      {
         for (int i = 0; i < m_items.Count; i++)
            if (string.Equals(m_items[i].Name, name, StringComparison.OrdinalIgnoreCase)) { m_items[i] = new Property(name, value); return; }
         m_items.Add(new Property(name, value));
      }
      public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
   }

   /// <summary>A member's properties as MemberProperty objects (the DIMENSION PROPERTIES of a cell set member).</summary>
   public sealed class MemberPropertyCollection : IEnumerable
   {
      private List<MemberProperty> m_items = new List<MemberProperty>();
      internal MemberPropertyCollection(PropertyCollection properties)
      {
         foreach (Property p in properties) m_items.Add(new MemberProperty(p.Name, p.Value));
      }
      public int Count { get { return m_items.Count; } }
      public MemberProperty this[int index] { get { return m_items[index]; } }
      public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
   }

   public sealed class MemberProperty
   {
      private string m_name;
      private object m_value;
      internal MemberProperty(string name, object value) { m_name = name; m_value = value; }
      public string Name { get { return m_name; } }
      public object Value { get { return m_value; } }
   }

   public sealed class CubeCollection : OlapCollection<CubeDef> { internal CubeCollection() : base(c => c.Name) {} }
   public sealed class DimensionCollection : OlapCollection<Dimension> { internal DimensionCollection() : base(d => d.Name, d => d.UniqueName) {} }
   public sealed class HierarchyCollection : OlapCollection<Hierarchy> { internal HierarchyCollection() : base(h => h.Name, h => h.UniqueName) {} }
   public sealed class LevelCollection : OlapCollection<Level> { internal LevelCollection() : base(l => l.Name, l => l.UniqueName) {} }
   public sealed class MemberCollection : OlapCollection<Member> { internal MemberCollection() : base(m => m.Name, m => m.UniqueName) {} internal MemberCollection(IEnumerable<Member> items) : this() { m_items.AddRange(items); } }
   public sealed class MeasureCollection : OlapCollection<Measure> { internal MeasureCollection() : base(m => m.Name, m => m.UniqueName) {} }
   public sealed class NamedSetCollection : OlapCollection<NamedSet> { internal NamedSetCollection() : base(s => s.Name) {} }
   public sealed class LevelPropertyCollection : OlapCollection<LevelProperty> { internal LevelPropertyCollection() : base(p => p.Name) {} }

   public sealed class CubeDef
   {
      internal Database m_database;
      internal string m_name, m_caption, m_description;
      internal DimensionCollection m_dimensions = new DimensionCollection();
      internal MeasureCollection m_measures = new MeasureCollection();
      internal NamedSetCollection m_namedSets = new NamedSetCollection();
      internal PropertyCollection m_properties = new PropertyCollection();
      internal List<MeasureGroup> m_groups = new List<MeasureGroup>();
      /// <summary>The hierarchies the fact rows give keys for, in column order.</summary>
      internal List<Hierarchy> m_factHierarchies = new List<Hierarchy>();
      internal List<FactRow> m_facts = new List<FactRow>();
      /// <summary>The MDX script: its CREATE statements give the cube's server calculations.</summary>
      internal List<string> m_script = new List<string>();
      internal Hierarchy m_measuresHierarchy;

      public string Name { get { return m_name; } }
      public string Caption { get { return m_caption; } }
      public string Description { get { return m_description; } }
      public DateTime LastProcessed { get { return m_database.m_loaded; } }
      public CubeType Type { get { return CubeType.Cube; } }
      public DimensionCollection Dimensions { get { return m_dimensions; } }
      public MeasureCollection Measures { get { return m_measures; } }
      public NamedSetCollection NamedSets { get { return m_namedSets; } }
      public PropertyCollection Properties { get { return m_properties; } }

      internal IEnumerable<Hierarchy> AllHierarchies()
      {
         foreach (Dimension d in m_dimensions)
         {
            foreach (Hierarchy h in d.m_hierarchies) yield return h;
            foreach (Hierarchy h in d.m_attributeHierarchies) yield return h;
         }
      }
   }

   internal sealed class MeasureGroup
   {
      internal string Name, Caption, Description;
      internal List<Dimension> Dimensions = new List<Dimension>();
   }

   public sealed class Dimension
   {
      internal CubeDef m_cube;
      internal string m_name, m_caption, m_description;
      internal DimensionTypeEnum m_type;
      internal HierarchyCollection m_hierarchies = new HierarchyCollection();
      internal HierarchyCollection m_attributeHierarchies = new HierarchyCollection();
      internal PropertyCollection m_properties = new PropertyCollection();

      public string Name { get { return m_name; } }
      public string UniqueName { get { return Names.Quote(m_name); } }
      public string Caption { get { return m_caption; } }
      public string Description { get { return m_description; } }
      public DimensionTypeEnum DimensionType { get { return m_type; } }
      public HierarchyCollection Hierarchies { get { return m_hierarchies; } }
      public HierarchyCollection AttributeHierarchies { get { return m_attributeHierarchies; } }
      public PropertyCollection Properties { get { return m_properties; } }
   }

   public sealed class Hierarchy
   {
      internal Dimension m_dimension;
      internal string m_name, m_caption, m_description, m_folder;
      internal HierarchyOrigin m_origin;
      internal LevelCollection m_levels = new LevelCollection();
      internal PropertyCollection m_properties = new PropertyCollection();
      internal Member m_all, m_default;
      /// <summary>Every member by normalised unique name, and leaf members by key for the fact rows.</summary>
      internal Dictionary<string, Member> m_byName = new Dictionary<string, Member>(StringComparer.OrdinalIgnoreCase);
      internal Dictionary<string, Member> m_byKey = new Dictionary<string, Member>(StringComparer.OrdinalIgnoreCase);

      public string Name { get { return m_name; } }
      public string UniqueName { get { return m_dimension.m_type == DimensionTypeEnum.Measure ? "[Measures]" : m_dimension.UniqueName + "." + Names.Quote(m_name); } }
      public string Caption { get { return m_caption; } }
      public string Description { get { return m_description; } }
      public string DisplayFolder { get { return m_folder; } }
      public string DefaultMember { get { return m_default == null ? null : m_default.UniqueName; } }
      public HierarchyOrigin HierarchyOrigin { get { return m_origin; } }
      public LevelCollection Levels { get { return m_levels; } }
      public Dimension ParentDimension { get { return m_dimension; } }
      public PropertyCollection Properties { get { return m_properties; } }

      /// <summary>The members of the top level (the All member, or the first level's members).</summary>
      internal List<Member> Roots { get { return m_levels[0].m_members; } }
   }

   public sealed class Level
   {
      internal Hierarchy m_hierarchy;
      internal string m_name, m_caption, m_description;
      internal int m_number;
      internal bool m_isAll;
      internal List<Member> m_members = new List<Member>();
      internal LevelPropertyCollection m_levelProperties = new LevelPropertyCollection();
      internal PropertyCollection m_properties = new PropertyCollection();

      public string Name { get { return m_name; } }
      public string UniqueName { get { return m_hierarchy.m_dimension.m_type == DimensionTypeEnum.Measure ? "[Measures].[MeasuresLevel]" : m_hierarchy.UniqueName + "." + Names.Quote(m_name); } }
      public string Caption { get { return m_caption; } }
      public string Description { get { return m_description; } }
      public int LevelNumber { get { return m_number; } }
      public LevelPropertyCollection LevelProperties { get { return m_levelProperties; } }
      public PropertyCollection Properties { get { return m_properties; } }
      public long MemberCount { get { return m_members.Count; } }
      public MemberCollection GetMembers() { return new MemberCollection(m_members); }
   }

   public sealed class LevelProperty
   {
      internal Level m_level;
      internal string m_name, m_caption;
      public string Name { get { return m_name; } }
      public string Caption { get { return m_caption; } }
   }

   public sealed class Member
   {
      internal Hierarchy m_hierarchy;
      internal Level m_level;
      internal int m_depth;
      internal string m_key, m_name, m_uniqueName, m_caption, m_description;
      internal Member m_parent;
      internal List<Member> m_children = new List<Member>();
      internal MemberTypeEnum m_type;
      internal PropertyCollection m_properties = new PropertyCollection();
      /// <summary>Set on calculated members: formula, solve order and the other definition properties.</summary>
      internal Mdx.Node m_formula;
      internal int m_solveOrder;
      internal Dictionary<string, Mdx.Node> m_calcProperties;
      internal Measure m_measure;
      internal int m_ordinal;

      public string Name { get { return m_name; } }
      public string UniqueName { get { return m_uniqueName; } }
      public string Caption { get { return m_caption; } }
      public string Description { get { return m_description ?? ""; } }
      public string LevelName { get { return m_level != null ? m_level.UniqueName : m_hierarchy.UniqueName + ".[Level " + m_depth + "]"; } }
      public int LevelDepth { get { return m_depth; } }
      public long ChildCount { get { return m_children.Count; } }
      public Member Parent { get { return m_parent; } }
      public MemberTypeEnum Type { get { return m_type; } }
      public PropertyCollection Properties { get { return m_properties; } }
      public MemberPropertyCollection MemberProperties { get { return new MemberPropertyCollection(m_properties); } }
      public MemberCollection GetChildren() { return new MemberCollection(m_children); }
      public override string ToString() { return m_uniqueName; }

      internal bool IsCalculated { get { return m_formula != null; } }
      internal bool IsAll { get { return m_type == MemberTypeEnum.All; } }

      /// <summary>True when this member is other or one of its ancestors.</summary>
      internal bool IsUnder(Member other)
      {
         for (Member m = this; m != null; m = m.m_parent) if (m == other) return true;
         return false;
      }

      /// <summary>A copy for a cell set position, carrying the DIMENSION PROPERTIES the query asked for.</summary>
      internal Member ForCellSet(PropertyCollection properties)
      {
         Member copy = (Member) MemberwiseClone();
         copy.m_properties = properties;
         return copy;
      }
   }

   public sealed class Measure
   {
      internal Member m_member;
      internal MeasureGroup m_group;
      internal string m_folder, m_format, m_aggregate;
      internal int m_index;
      internal PropertyCollection m_properties = new PropertyCollection();
      public string Name { get { return m_member.m_name; } }
      public string UniqueName { get { return m_member.m_uniqueName; } }
      public string Caption { get { return m_member.m_caption; } }
      public string Description { get { return m_member.Description; } }
      public string DisplayFolder { get { return m_folder; } }
      public PropertyCollection Properties { get { return m_properties; } }
   }

   public sealed class NamedSet
   {
      internal string m_name, m_description, m_expression;
      public string Name { get { return m_name; } }
      public string Description { get { return m_description; } }
      public string Expression { get { return m_expression; } }
   }
}
