// Stand-in for an Analysis Services server's store: loads the stand-in's own database files (one
// XML file per database: cubes, dimensions, hierarchies, levels, members, measures, named sets, the
// MDX script and fact rows) and keeps them for the process, shared by every connection and by the
// AMO stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Microsoft.AnalysisServices.AdomdClient
{
   internal static class Names
   {
      internal static string Quote(string name) { return "[" + name.Replace("]", "]]") + "]"; }
      internal static string Strip(string name)
      {
         if (name == null) return null;
         name = name.Trim();
         return name.StartsWith("[") && name.EndsWith("]") && name.IndexOf("].[") < 0 ? name.Substring(1, name.Length - 2).Replace("]]", "]") : name;
      }
   }

   /// <summary>One fact row: a member per fact hierarchy and a value per measure (NaN when empty).</summary>
   internal sealed class FactRow
   {
      internal Member[] Keys;
      internal double[] Values;
   }

   internal sealed class Database
   {
      private static Dictionary<string, Database> s_loaded = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);

      internal string m_name, m_description, m_path;
      internal DateTime m_loaded;
      internal CubeCollection m_cubes = new CubeCollection();

      /// <summary>The folder of databases named by a Data Source: this machine means the Databases
      /// folder beside this assembly; anything else must be an existing folder. Null when there is none.</summary>
      internal static string Folder(string dataSource)
      {
         // ADOMD.NET would open a connection to the Analysis Services instance named by Data
         // Source. Here that name only picks a local folder of XML files, and the only names
         // treated as this machine are the six spellings tested on these lines.
         string ds = (dataSource ?? "").Trim();
         if (ds == "" || ds == "." || ds.Equals("localhost", StringComparison.OrdinalIgnoreCase) || ds.Equals("(local)", StringComparison.OrdinalIgnoreCase)
            || ds.Equals("127.0.0.1") || ds.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
         {
            // Beside this assembly where it was loaded from (CodeBase, not a shadow copy), else beside the application.
            string folder = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Database).Assembly.CodeBase).LocalPath), "Databases");
            if (!Directory.Exists(folder)) folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Databases");
            return Directory.Exists(folder) ? folder : null;
         }
         return Directory.Exists(ds) ? Path.GetFullPath(ds) : null;
      }

      internal static List<string> List(string folder)
      {
         List<string> names = new List<string>();
         foreach (string file in Directory.GetFiles(folder, "*.xml"))
            names.Add(Open(file).m_name);
         names.Sort(StringComparer.OrdinalIgnoreCase);
         return names;
      }

      /// <summary>The database of that name in the folder, or null.</summary>
      internal static Database Find(string folder, string name)
      {
         foreach (string file in Directory.GetFiles(folder, "*.xml"))
         {
            Database db = Open(file);
            if (name == null || string.Equals(db.m_name, name, StringComparison.OrdinalIgnoreCase)) return db;
         }
         return null;
      }

      private static Database Open(string file)
      {
         lock (s_loaded)
         {
            Database db;
            if (!s_loaded.TryGetValue(file, out db))
            {
               db = Load(file);
               s_loaded[file] = db;
            }
            return db;
         }
      }

      private static string Attr(XmlElement e, string name, string fallback)
      {
         return e.HasAttribute(name) ? e.GetAttribute(name) : fallback;
      }

      private static Database Load(string file)
      {
         XmlDocument doc = new XmlDocument();
         doc.Load(file);
         XmlElement root = doc.DocumentElement;
         Database db = new Database();
         db.m_path = file;
         db.m_loaded = File.GetLastWriteTime(file);
         db.m_name = Attr(root, "name", Path.GetFileNameWithoutExtension(file));
         db.m_description = Attr(root, "description", "");
         foreach (XmlElement ce in root.SelectNodes("Cube"))
            db.m_cubes.Add(LoadCube(db, ce));
         return db;
      }

      private static CubeDef LoadCube(Database db, XmlElement ce)
      {
         CubeDef cube = new CubeDef();
         cube.m_database = db;
         cube.m_name = ce.GetAttribute("name");
         cube.m_caption = Attr(ce, "caption", cube.m_name);
         cube.m_description = Attr(ce, "description", "");
         cube.m_properties.Set("CUBE_NAME", cube.m_name);
         cube.m_properties.Set("BASE_CUBE_NAME", cube.m_name);
         cube.m_properties.Set("IS_WRITE_ENABLED", Attr(ce, "writeEnabled", "false") == "true");

         // The measures dimension comes first, as on a server.
         Dimension md = new Dimension { m_cube = cube, m_name = "Measures", m_caption = "Measures", m_description = "", m_type = DimensionTypeEnum.Measure };
         Hierarchy mh = NewHierarchy(md, "Measures", "Measures", HierarchyOrigin.UserHierarchy);
         md.m_hierarchies.Add(mh);
         Level ml = new Level { m_hierarchy = mh, m_name = "MeasuresLevel", m_caption = "MeasuresLevel", m_description = "" };
         mh.m_levels.Add(ml);
         ml.m_properties.Set("LEVEL_UNIQUE_NAME", ml.UniqueName);
         ml.m_properties.Set("LEVEL_IS_VISIBLE", true);
         cube.m_measuresHierarchy = mh;
         SetDimensionProperties(md, mh, false);
         cube.m_dimensions.Add(md);

         foreach (XmlElement de in ce.SelectNodes("Dimension"))
         {
            Dimension dim = new Dimension { m_cube = cube, m_name = de.GetAttribute("name") };
            dim.m_caption = Attr(de, "caption", dim.m_name);
            dim.m_description = Attr(de, "description", "");
            dim.m_type = (DimensionTypeEnum) Enum.Parse(typeof(DimensionTypeEnum), Attr(de, "type", "Other"), true);
            foreach (XmlElement he in de.SelectNodes("Hierarchy"))
            {
               bool attribute = Attr(he, "attribute", "false") == "true";
               Hierarchy h = LoadHierarchy(dim, he, attribute ? HierarchyOrigin.AttributeHierarchy : HierarchyOrigin.UserHierarchy);
               (attribute ? dim.m_attributeHierarchies : dim.m_hierarchies).Add(h);
            }
            Hierarchy first = dim.m_hierarchies.Count > 0 ? dim.m_hierarchies[0] : dim.m_attributeHierarchies[0];
            SetDimensionProperties(dim, first, Attr(de, "readWrite", "false") == "true");
            cube.m_dimensions.Add(dim);
         }

         foreach (XmlElement ge in ce.SelectNodes("MeasureGroup"))
         {
            MeasureGroup g = new MeasureGroup { Name = ge.GetAttribute("name") };
            g.Caption = Attr(ge, "caption", g.Name);
            g.Description = Attr(ge, "description", "");
            foreach (string dn in Attr(ge, "dimensions", "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
               g.Dimensions.Add(cube.m_dimensions.Find(dn.Trim()));
            if (g.Dimensions.Count == 0)
               for (int i = 1; i < cube.m_dimensions.Count; i++) g.Dimensions.Add(cube.m_dimensions[i]);
            cube.m_groups.Add(g);
            foreach (XmlElement me in ge.SelectNodes("Measure"))
            {
               Member m = new Member { m_hierarchy = mh, m_level = ml, m_type = MemberTypeEnum.Measure, m_name = me.GetAttribute("name") };
               m.m_uniqueName = "[Measures]." + Names.Quote(m.m_name);
               m.m_caption = Attr(me, "caption", m.m_name);
               m.m_description = Attr(me, "description", "");
               Measure measure = new Measure { m_member = m, m_group = g, m_index = cube.m_measures.Count };
               measure.m_folder = Attr(me, "folder", "");
               measure.m_format = Attr(me, "format", "");
               measure.m_aggregate = Attr(me, "aggregate", "Sum");
               measure.m_properties.Set("MEASUREGROUP_NAME", g.Name);
               measure.m_properties.Set("MEASURE_AGGREGATOR", measure.m_aggregate);
               measure.m_properties.Set("DEFAULT_FORMAT_STRING", measure.m_format);
               m.m_measure = measure;
               AddMember(mh, ml, m);
               cube.m_measures.Add(measure);
            }
         }
         mh.m_default = ml.m_members.Count > 0 ? ml.m_members[0] : null;

         foreach (XmlElement se in ce.SelectNodes("NamedSet"))
            cube.m_namedSets.Add(new NamedSet { m_name = se.GetAttribute("name"), m_description = Attr(se, "description", ""), m_expression = se.GetAttribute("expression") });

         XmlElement script = (XmlElement) ce.SelectSingleNode("MdxScript");
         cube.m_script.Add(script == null ? "CALCULATE;" : script.InnerText.Trim());

         XmlElement facts = (XmlElement) ce.SelectSingleNode("Facts");
         if (facts != null)
         {
            string[] columns = facts.GetAttribute("columns").Split(';');
            int[] measureOf = new int[columns.Length];
            for (int c = 0; c < columns.Length; c++)
            {
               measureOf[c] = -1;
               Measure measure = cube.m_measures.Find("[Measures]." + Names.Quote(columns[c].Trim()));
               if (measure != null) { measureOf[c] = measure.m_index; continue; }
               string[] parts = columns[c].Trim().Split('.');
               Dimension d = cube.m_dimensions.Find(Names.Quote(parts[0]));
               Hierarchy h = d == null ? null : (d.m_hierarchies.Find(d.UniqueName + "." + Names.Quote(parts[parts.Length - 1])) ?? d.m_attributeHierarchies.Find(d.UniqueName + "." + Names.Quote(parts[parts.Length - 1])));
               if (h == null) throw new FormatException("Fact column '" + columns[c] + "' names no measure or hierarchy of cube " + cube.m_name);
               cube.m_factHierarchies.Add(h);
            }
            foreach (string line in facts.InnerText.Split('\n'))
            {
               if (line.Trim().Length == 0) continue;
               string[] cells = line.Trim().Split(';');
               FactRow row = new FactRow { Keys = new Member[cube.m_factHierarchies.Count], Values = new double[cube.m_measures.Count] };
               for (int i = 0; i < row.Values.Length; i++) row.Values[i] = double.NaN;
               int k = 0;
               for (int c = 0; c < columns.Length && c < cells.Length; c++)
               {
                  string cell = cells[c].Trim();
                  if (measureOf[c] >= 0)
                     row.Values[measureOf[c]] = cell.Length == 0 ? double.NaN : double.Parse(cell, CultureInfo.InvariantCulture);
                  else
                  {
                     Hierarchy h = cube.m_factHierarchies[k];
                     if (!h.m_byKey.TryGetValue(cell, out row.Keys[k])) throw new FormatException("Fact row '" + line.Trim() + "': no member with key " + cell + " in " + h.UniqueName);
                     k++;
                  }
               }
               cube.m_facts.Add(row);
            }
         }
         Mdx.Engine.ApplyScript(cube);
         return cube;
      }

      private static void SetDimensionProperties(Dimension dim, Hierarchy first, bool readWrite)
      {
         dim.m_properties.Set("DIMENSION_UNIQUE_NAME", dim.UniqueName);
         dim.m_properties.Set("IS_READWRITE", readWrite);
         dim.m_properties.Set("DEFAULT_HIERARCHY", first.UniqueName);
      }

      private static Hierarchy NewHierarchy(Dimension dim, string name, string caption, HierarchyOrigin origin)
      {
         Hierarchy h = new Hierarchy { m_dimension = dim, m_name = name, m_caption = caption, m_description = "", m_folder = "", m_origin = origin };
         h.m_properties.Set("HIERARCHY_UNIQUE_NAME", h.UniqueName);
         h.m_properties.Set("INSTANCE_SELECTION", (ushort) 0);
         return h;
      }

      private static Hierarchy LoadHierarchy(Dimension dim, XmlElement he, HierarchyOrigin origin)
      {
         string name = he.GetAttribute("name");
         Hierarchy h = NewHierarchy(dim, name, Attr(he, "caption", name), origin);
         h.m_description = Attr(he, "description", "");
         h.m_folder = Attr(he, "folder", "");
         h.m_properties.Set("INSTANCE_SELECTION", ushort.Parse(Attr(he, "instanceSelection", "0")));
         if (Attr(he, "all", "") != "")
         {
            Level allLevel = new Level { m_hierarchy = h, m_name = "(All)", m_caption = "(All)", m_description = "", m_isAll = true };
            h.m_levels.Add(allLevel);
            Member all = new Member { m_hierarchy = h, m_level = allLevel, m_type = MemberTypeEnum.All, m_name = he.GetAttribute("all") };
            all.m_caption = all.m_name;
            all.m_uniqueName = h.UniqueName + "." + Names.Quote(all.m_name);
            AddMember(h, allLevel, all);
            h.m_all = all;
         }
         foreach (XmlElement le in he.SelectNodes("Level"))
         {
            Level l = new Level { m_hierarchy = h, m_name = le.GetAttribute("name"), m_number = h.m_levels.Count };
            l.m_caption = Attr(le, "caption", l.m_name);
            l.m_description = Attr(le, "description", "");
            foreach (XmlElement pe in le.SelectNodes("Property"))
               l.m_levelProperties.Add(new LevelProperty { m_level = l, m_name = pe.GetAttribute("name"), m_caption = Attr(pe, "caption", pe.GetAttribute("name")) });
            h.m_levels.Add(l);
         }
         foreach (Level l in h.m_levels)
         {
            l.m_properties.Set("LEVEL_UNIQUE_NAME", l.UniqueName);
            l.m_properties.Set("LEVEL_IS_VISIBLE", true);
         }
         LoadMembers(h, he, h.m_all, h.m_all == null ? 0 : 1);
         h.m_default = h.m_all ?? (h.Roots.Count > 0 ? h.Roots[0] : null);
         return h;
      }

      private static void LoadMembers(Hierarchy h, XmlElement parentElement, Member parent, int depth)
      {
         foreach (XmlElement me in parentElement.SelectNodes("Member"))
         {
            if (depth >= h.m_levels.Count) throw new FormatException("Member '" + me.GetAttribute("key") + "' lies below the last level of " + h.UniqueName);
            Level l = h.m_levels[depth];
            Member m = new Member { m_hierarchy = h, m_level = l, m_parent = parent, m_type = MemberTypeEnum.Regular, m_key = me.GetAttribute("key") };
            m.m_name = Attr(me, "name", Attr(me, "caption", m.m_key));
            m.m_caption = Attr(me, "caption", m.m_name);
            m.m_description = Attr(me, "description", "");
            m.m_uniqueName = l.UniqueName + ".&" + Names.Quote(m.m_key);
            foreach (LevelProperty p in l.m_levelProperties)
               m.m_properties.Set(p.m_name, Attr(me, p.m_name, ""));
            if (parent != null) parent.m_children.Add(m);
            AddMember(h, l, m);
            if (!h.m_byKey.ContainsKey(m.m_key)) h.m_byKey[m.m_key] = m;
            LoadMembers(h, me, m, depth + 1);
         }
      }

      internal static void AddMember(Hierarchy h, Level l, Member m)
      {
         m.m_depth = l.m_number;
         m.m_ordinal = h.m_byName.Count;
         l.m_members.Add(m);
         h.m_byName[m.m_uniqueName] = m;
      }
   }
}
