// Stand-in for the cell set of ADOMD.NET (Microsoft.AnalysisServices.AdomdClient): CellSet, axes,
// positions, cells with their properties and OlapInfo, built by running a SELECT on the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AnalysisServices.AdomdClient.Mdx;

namespace Microsoft.AnalysisServices.AdomdClient
{
   public sealed class CellSet
   {
      internal AxisCollection m_axes = new AxisCollection();
      internal Axis m_filterAxis;
      internal CellCollection m_cells;
      internal OlapInfo m_info = new OlapInfo();

      public AxisCollection Axes { get { return m_axes; } }
      public Axis FilterAxis { get { return m_filterAxis; } }
      public CellCollection Cells { get { return m_cells; } }
      public OlapInfo OlapInfo { get { return m_info; } }
      public Cell this[int index] { get { return m_cells[index]; } }
      public Cell this[int index1, int index2] { get { return m_cells[index1, index2]; } }

      private static readonly string[] s_defaultCellProps = { "VALUE", "FORMATTED_VALUE" };

      /// <summary>Runs a SELECT: the slicer, then each axis (NON EMPTY against the other axes), then every cell.</summary>
      internal CellSet(Engine engine, Statement st, CultureInfo culture)
      {
         foreach (CalcDef d in st.With) engine.Define(d);
         Member[] slicer = engine.Base;
         List<Member> where = new List<Member>();
         if (st.Where != null)
         {
            MdxSet ws = engine.ToSet(engine.Eval(st.Where, slicer));
            if (ws.Tuples.Count > 1)
            {
               // This stub rejects a WHERE set whose tuples hold more than one member or span more
               // than one hierarchy. Analysis Services accepts such a slicer and aggregates the
               // cells over it.
               if (ws.Tuples.Any(t => t.Length != 1 || t[0].m_hierarchy != ws.Tuples[0][0].m_hierarchy))
                  throw new MdxError("A WHERE set of several tuples over several hierarchies is not supported");
               Member agg = ws.Tuples[0][0].ForCellSet(new PropertyCollection());
               agg.m_formula = new VisualNode();
               ((VisualNode) agg.m_formula).Parts.AddRange(ws.Tuples.Select(t => t[0]));
               agg.m_uniqueName = agg.m_hierarchy.UniqueName + ".[Aggregate]";
               agg.m_caption = agg.m_name = "Aggregate";
               where.Add(agg);
            }
            else if (ws.Tuples.Count == 1) where.AddRange(ws.Tuples[0]);
            slicer = engine.With(slicer, where);
            engine.SetBase(slicer);
         }

         List<AxisDef> defs = st.Axes.OrderBy(x => x.Ordinal).ToList();
         for (int i = 0; i < defs.Count; i++)
            if (defs[i].Ordinal != i) throw new MdxError("The axes of the query must be consecutive from COLUMNS on");
         List<MdxSet> sets = defs.Select(d => engine.ToSet(engine.Eval(d.Set, slicer))).ToList();
         List<MdxSet> kept = new List<MdxSet>();
         for (int i = 0; i < sets.Count; i++)
         {
            if (!defs[i].NonEmpty) { kept.Add(sets[i]); continue; }
            MdxSet cross = engine.CrossJoin(sets.Where((s, j) => j != i).ToList());
            kept.Add(new MdxSet(sets[i].Tuples.Where(t => !engine.IsEmptyTuple(t, cross, slicer))));
         }

         for (int i = 0; i < kept.Count; i++)
         {
            Axis axis = new Axis { m_name = "Axis" + i };
            List<Hierarchy> hiers = kept[i].Tuples.Count > 0 ? kept[i].Tuples[0].Select(m => m.m_hierarchy).ToList() : new List<Hierarchy>();
            foreach (Member[] t in kept[i].Tuples)
            {
               Position p = new Position { m_ordinal = axis.m_positions.Count };
               foreach (Member m in t) p.m_members.Add(m.ForCellSet(DimensionProperties(engine, m, defs[i].DimProps)));
               axis.m_positions.Add(p);
            }
            m_axes.Add(axis);
            m_info.m_axesInfo.m_axes.Add(new OlapInfoAxis(hiers));
         }

         // The slicer axis holds one position: the slicer members, or the defaults of the hierarchies on no axis.
         List<Hierarchy> used = kept.SelectMany(s => s.Tuples.Count > 0 ? s.Tuples[0].Select(m => m.m_hierarchy) : Enumerable.Empty<Hierarchy>()).ToList();
         List<Member> filter = where.Count > 0 ? where : engine.Hierarchies.Where(h => !used.Contains(h)).Select(h => slicer[engine.Hierarchies.IndexOf(h)]).ToList();
         m_filterAxis = new Axis { m_name = "SlicerAxis" };
         Position fp = new Position();
         foreach (Member m in filter) fp.m_members.Add(m.ForCellSet(new PropertyCollection()));
         m_filterAxis.m_positions.Add(fp);
         m_info.m_axesInfo.m_filterAxis = new OlapInfoAxis(filter.Select(m => m.m_hierarchy).ToList());

         // The cell ordinal always comes first, as a server sends it with every cell.
         List<string> props = new List<string> { "CELL_ORDINAL" };
         props.AddRange((st.CellProps ?? s_defaultCellProps.ToList()).Where(p => p != "CELL_ORDINAL"));
         int count = kept.Aggregate(1, (n, s) => n * s.Tuples.Count);
         m_cells = new CellCollection { m_width = kept.Count > 0 ? kept[0].Tuples.Count : 1 };
         for (int ordinal = 0; ordinal < count; ordinal++)
         {
            Member[] ctx = slicer;
            int rest = ordinal;
            for (int i = 0; i < kept.Count; i++)
            {
               ctx = engine.With(ctx, kept[i].Tuples[rest % kept[i].Tuples.Count]);
               rest /= kept[i].Tuples.Count;
            }
            m_cells.m_cells.Add(MakeCell(engine, ctx, ordinal, props, culture));
         }
      }

      private static PropertyCollection DimensionProperties(Engine engine, Member m, List<IdNode> names)
      {
         PropertyCollection pc = new PropertyCollection();
         foreach (IdNode id in names)
         {
            string name = id.Segs[id.Segs.Count - 1].Name;
            if (id.Segs.Count == 1)
            {
               // An intrinsic property, or a property of whichever level has it: other members get none.
               try { pc.Set(name, engine.MemberProperty(m, name)); }
               catch (MdxError) { }
               continue;
            }
            // A level's property: only the members of that level have a value.
            string level = string.Join(".", id.Segs.Take(id.Segs.Count - 1).Select(s => s.ToString()));
            bool own = m.m_level != null && string.Equals(m.m_level.UniqueName, level, StringComparison.OrdinalIgnoreCase);
            if (own || m.m_hierarchy.m_levels.Any(l => string.Equals(l.UniqueName, level, StringComparison.OrdinalIgnoreCase)))
               pc.Set(id.Canonical, own && m.m_properties.Find(name) != null ? m.m_properties.Find(name).Value : "");
         }
         return pc;
      }

      private static Cell MakeCell(Engine engine, Member[] ctx, int ordinal, List<string> props, CultureInfo culture)
      {
         Cell cell = new Cell();
         try
         {
            cell.m_value = engine.CellValue(ctx);
            object format = engine.CellProperty(ctx, "FORMAT_STRING");
            cell.m_formatted = Format(cell.m_value, format == null ? "" : Engine.Str(format), culture);
            foreach (string p in props)
            {
               object v;
               switch (p)
               {
                  case "VALUE": v = cell.m_value; break;
                  case "FORMATTED_VALUE": v = cell.m_formatted; break;
                  case "CELL_ORDINAL": v = (uint) ordinal; break;
                  case "FORMAT_STRING": v = format == null ? null : Engine.Str(format); break;
                  case "UPDATEABLE": v = Updateable(ctx); break;
                  case "LANGUAGE": v = (uint) culture.LCID; break;
                  case "BACK_COLOR": case "FORE_COLOR": v = Convert<uint>(engine.CellProperty(ctx, p)); break;
                  case "FONT_FLAGS": v = Convert<int>(engine.CellProperty(ctx, p)); break;
                  case "FONT_SIZE": v = Convert<float>(engine.CellProperty(ctx, p)); break;
                  case "FONT_NAME": { object f = engine.CellProperty(ctx, p); v = f == null ? null : Engine.Str(f); break; }
                  // This stub always gives ACTION_TYPE as 0. Analysis Services gives a bitmask of
                  // the kinds of actions that apply to the cell.
                  case "ACTION_TYPE": v = (uint) 0; break;
                  default: throw new MdxError("Unknown cell property " + p);
               }
               cell.m_properties.m_items.Add(new CellProperty { m_name = p, m_value = v });
            }
         }
         catch (Exception e)
         {
            cell.m_error = e.Message;
         }
         return cell;
      }

      private static object Convert<T>(object v)
      {
         if (v == null) return null;
         return System.Convert.ChangeType(Engine.Num(v), typeof(T), CultureInfo.InvariantCulture);
      }

      /// <summary>UPDATEABLE: enabled (1) for cells of a write-enabled cube over regular members only,
      /// else the not-enabled code for a formula or a cube that cannot be written.</summary>
      private static object Updateable(Member[] ctx)
      {
         if (ctx.Any(m => m.IsCalculated)) return 0x10000001u;
         CubeDef cube = ctx[0].m_hierarchy.m_dimension.m_cube;
         Property p = cube.m_properties["IS_WRITE_ENABLED"];
         return p != null && (bool) p.Value ? 1u : 0x10000007u;
      }

      internal static string Format(object value, string format, CultureInfo culture)
      {
         if (value == null) return "";
         // Only a double is formatted with its FORMAT_STRING. A value of any other type is
         // converted with the culture alone and its format string is ignored, whereas Analysis
         // Services applies format strings to integer values too.
         if (!(value is double)) return System.Convert.ToString(value, culture);
         double d = (double) value;
         if (double.IsInfinity(d) || double.IsNaN(d)) return double.IsNaN(d) ? "-1.#IND" : d > 0 ? "1.#INF" : "-1.#INF";
         switch (format.ToLowerInvariant())
         {
            case "": case "general number": case "standard number": return d.ToString(culture);
            case "currency": return d.ToString("C", culture);
            case "percent": return d.ToString("0.00%", culture);
            case "standard": return d.ToString("N2", culture);
            case "fixed": return d.ToString("F2", culture);
            case "scientific": return d.ToString("0.00E+00", culture);
         }
         return d.ToString(format, culture);
      }
   }

   public sealed class AxisCollection : IEnumerable
   {
      internal List<Axis> m_items = new List<Axis>();
      public int Count { get { return m_items.Count; } }
      public Axis this[int index]
      {
         get
         {
            if (index < 0 || index >= m_items.Count) throw new ArgumentOutOfRangeException("index", "The cell set has no axis " + index);
            return m_items[index];
         }
      }
      internal void Add(Axis a) { m_items.Add(a); }
      public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
   }

   public sealed class Axis
   {
      internal string m_name;
      internal PositionCollection m_positions = new PositionCollection();
      public string Name { get { return m_name; } }
      public PositionCollection Positions { get { return m_positions; } }
   }

   public sealed class PositionCollection : IEnumerable
   {
      internal List<Position> m_items = new List<Position>();
      public int Count { get { return m_items.Count; } }
      public Position this[int index] { get { return m_items[index]; } }
      internal void Add(Position p) { m_items.Add(p); }
      public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
   }

   public sealed class Position
   {
      internal int m_ordinal;
      internal MemberCollection m_members = new MemberCollection();
      public int Ordinal { get { return m_ordinal; } }
      public MemberCollection Members { get { return m_members; } }
   }

   public sealed class CellCollection : IEnumerable
   {
      internal List<Cell> m_cells = new List<Cell>();
      internal int m_width;
      public int Count { get { return m_cells.Count; } }
      public Cell this[int index] { get { return m_cells[index]; } }
      public Cell this[int index1, int index2] { get { return m_cells[index1 + index2 * m_width]; } }
      public IEnumerator GetEnumerator() { return m_cells.GetEnumerator(); }
   }

   public sealed class Cell
   {
      internal object m_value;
      internal string m_formatted, m_error;
      internal CellPropertyCollection m_properties = new CellPropertyCollection();
      /// <summary>A cell whose calculation failed throws its error when read, as on a server.</summary>
      public object Value { get { Check(); return m_value; } }
      public string FormattedValue { get { Check(); return m_formatted; } }
      public CellPropertyCollection CellProperties { get { Check(); return m_properties; } }
      private void Check() { if (m_error != null) throw new AdomdErrorResponseException(m_error); }
   }

   public sealed class CellPropertyCollection : IEnumerable
   {
      internal List<CellProperty> m_items = new List<CellProperty>();
      public int Count { get { return m_items.Count; } }
      public CellProperty this[int index] { get { return m_items[index]; } }
      public CellProperty Find(string name) { return m_items.FirstOrDefault(p => string.Equals(p.m_name, name, StringComparison.OrdinalIgnoreCase)); }
      public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
   }

   public sealed class CellProperty
   {
      internal string m_name;
      internal object m_value;
      public string Name { get { return m_name; } }
      public object Value { get { return m_value; } }
   }

   public sealed class OlapInfo
   {
      internal AxesInfo m_axesInfo = new AxesInfo();
      public AxesInfo AxesInfo { get { return m_axesInfo; } }
   }

   public sealed class AxesInfo
   {
      internal OlapInfoAxisCollection m_axes = new OlapInfoAxisCollection();
      internal OlapInfoAxis m_filterAxis;
      public OlapInfoAxisCollection Axes { get { return m_axes; } }
      public OlapInfoAxis FilterAxis { get { return m_filterAxis; } }
   }

   public sealed class OlapInfoAxisCollection : IEnumerable
   {
      internal List<OlapInfoAxis> m_items = new List<OlapInfoAxis>();
      public int Count { get { return m_items.Count; } }
      public OlapInfoAxis this[int index] { get { return m_items[index]; } }
      internal void Add(OlapInfoAxis a) { m_items.Add(a); }
      public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
   }

   public sealed class OlapInfoAxis
   {
      internal OlapInfoHierarchyCollection m_hierarchies = new OlapInfoHierarchyCollection();
      internal OlapInfoAxis(List<Hierarchy> hierarchies)
      {
         foreach (Hierarchy h in hierarchies) m_hierarchies.m_items.Add(new OlapInfoHierarchy { m_name = h.UniqueName });
      }
      public OlapInfoHierarchyCollection Hierarchies { get { return m_hierarchies; } }
   }

   public sealed class OlapInfoHierarchyCollection : IEnumerable
   {
      internal List<OlapInfoHierarchy> m_items = new List<OlapInfoHierarchy>();
      public int Count { get { return m_items.Count; } }
      public OlapInfoHierarchy this[int index] { get { return m_items[index]; } }
      public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
   }

   public sealed class OlapInfoHierarchy
   {
      internal string m_name;
      public string Name { get { return m_name; } }
   }
}
