// Stand-in for the query engine of an Analysis Services server: evaluates the MDX of Parser.cs
// against a cube of Database.cs. Every cell is computed from the fact rows (the sum, count, min or
// max of the rows under the cell's members); calculated members, named sets and cell calculations
// come from the query's WITH clause and the cube's MDX script. A construct it does not know fails
// with an error naming it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.AnalysisServices.AdomdClient.Mdx
{
   internal sealed class MdxSet
   {
      internal List<Member[]> Tuples = new List<Member[]>();
      internal MdxSet() { }
      internal MdxSet(IEnumerable<Member[]> tuples) { Tuples.AddRange(tuples); }
      internal static MdxSet Of(IEnumerable<Member> members) { return new MdxSet(members.Select(m => new Member[] { m })); }
   }

   /// <summary>The formula of a member shown by VisualTotals: the sum of its visible parts.</summary>
   internal sealed class VisualNode : Node { internal List<Member> Parts = new List<Member>(); }

   internal sealed class CellCalc
   {
      internal CalcDef Def;
      internal MdxSet For;
      internal int SolveOrder;
   }

   internal sealed class Engine
   {
      private CubeDef m_cube;
      private IList<FactRow> m_facts;
      private List<Hierarchy> m_hiers;
      private int m_measureIndex;
      private Dictionary<string, Member> m_calc = new Dictionary<string, Member>(StringComparer.OrdinalIgnoreCase);
      private Dictionary<string, Node> m_setDefs = new Dictionary<string, Node>(StringComparer.OrdinalIgnoreCase);
      private Dictionary<string, MdxSet> m_sets = new Dictionary<string, MdxSet>(StringComparer.OrdinalIgnoreCase);
      private List<CellCalc> m_cellCalcs = new List<CellCalc>();
      private HashSet<CellCalc> m_active = new HashSet<CellCalc>();
      private Member[] m_base;
      private int m_depth, m_calcCount;

      internal Engine(CubeDef cube, IList<FactRow> facts) : this(cube, facts, true)
      {
         foreach (NamedSet s in cube.m_namedSets)
            m_setDefs[Names.Quote(s.m_name)] = Parser.ParseExpression(s.m_expression);
         foreach (CalcDef d in ScriptDefinitions(cube))
         {
            if (d.Kind == "MEMBER") Register(ScriptMember(d));
            else Define(d);
         }
      }

      // ---------------------------------------------------------------- MDX script of the cube

      private static List<CalcDef> ScriptDefinitions(CubeDef cube)
      {
         List<CalcDef> defs = new List<CalcDef>();
         foreach (string command in cube.m_script)
            foreach (Statement st in new Parser(command).Statements())
               if (st.Kind == "CREATE") defs.AddRange(st.With);
               else if (st.Kind != "CALCULATE") throw new MdxError("The MDX script statement " + st.Kind + " is not supported");
         return defs;
      }


      /// <summary>Rebuilds the cube's script members after the script changed: calculated members
      /// join the hierarchies (and calculated measures the measures) for every connection.</summary>
      internal static void ApplyScript(CubeDef cube)
      {
         List<CalcDef> defs = ScriptDefinitions(cube);
         foreach (Hierarchy h in cube.AllHierarchies())
            foreach (string key in h.m_byName.Where(p => p.Value.IsCalculated).Select(p => p.Key).ToList()) h.m_byName.Remove(key);
         cube.m_measures.m_items.RemoveAll(m => m.m_member.IsCalculated);
         Engine e = new Engine(cube, cube.m_facts, true);
         foreach (CalcDef d in defs)
         {
            if (d.Kind != "MEMBER") continue;
            Member m = e.CreateCalc(d);
            m.m_hierarchy.m_byName[m.m_uniqueName] = m;
            if (m.m_hierarchy == cube.m_measuresHierarchy)
            {
               Measure measure = new Measure { m_member = m, m_index = -1, m_folder = "", m_format = "" };
               measure.m_properties.Set("MEASUREGROUP_NAME", "");
               m.m_measure = measure;
               cube.m_measures.Add(measure);
            }
         }
      }

      /// <summary>An engine with no named sets or script calculations (ApplyScript builds those).</summary>
      private Engine(CubeDef cube, IList<FactRow> facts, bool bare)
      {
         m_cube = cube;
         m_facts = facts;
         m_hiers = cube.AllHierarchies().ToList();
         m_measureIndex = m_hiers.IndexOf(cube.m_measuresHierarchy);
         m_base = m_hiers.Select(h => h.m_default).ToArray();
      }

      private Member ScriptMember(CalcDef d)
      {
         Member m = CreateCalc(d);
         Member shared;
         return m.m_hierarchy.m_byName.TryGetValue(m.m_uniqueName, out shared) ? shared : m;
      }

      // ---------------------------------------------------------------- definitions

      private void Register(Member m)
      {
         m_calc[m.m_uniqueName] = m;
         string full = m.m_parent != null ? m.m_parent.m_uniqueName + "." + Names.Quote(m.m_name) : m.m_hierarchy.UniqueName + "." + Names.Quote(m.m_name);
         m_calc[full] = m;
      }

      internal void Define(CalcDef d)
      {
         if (d.Kind == "MEMBER") Register(CreateCalc(d));
         else if (d.Kind == "SET") { m_setDefs[d.Name.Canonical] = d.Formula; m_sets.Remove(d.Name.Canonical); }
         else
         {
            Node so, disabled;
            if (d.Props.TryGetValue("DISABLED", out disabled) && Bool(Eval(disabled, m_base), m_base)) return;
            CellCalc cc = new CellCalc { Def = d, For = ToSet(Eval(d.For, m_base)) };
            if (d.Props.TryGetValue("SOLVE_ORDER", out so)) cc.SolveOrder = (int) Num(Eval(so, m_base));
            m_cellCalcs.Add(cc);
         }
      }

      private Member CreateCalc(CalcDef d)
      {
         IdNode name = d.Name;
         Segment last = name.Segs[name.Segs.Count - 1];
         object prefix = m_cube.m_measuresHierarchy;
         if (name.Segs.Count > 1)
         {
            IdNode p = new IdNode();
            p.Segs.AddRange(name.Segs.Take(name.Segs.Count - 1));
            prefix = Resolve(p);
         }
         if (prefix is Dimension) prefix = DefaultHierarchy((Dimension) prefix);
         Member parent = prefix as Member;
         Hierarchy h = parent != null ? parent.m_hierarchy : prefix as Hierarchy;
         if (h == null) throw new MdxError("The calculated member " + name.Canonical + " must lie in a hierarchy or under a member");
         int depth = parent == null ? 0 : parent.m_depth + 1;
         Member m = new Member { m_hierarchy = h, m_parent = parent, m_depth = depth, m_type = MemberTypeEnum.Formula, m_name = last.Name, m_caption = last.Name };
         m.m_level = depth < h.m_levels.Count ? h.m_levels[depth] : null;
         m.m_uniqueName = name.Segs.Count > 1 ? name.Canonical : "[Measures]." + Names.Quote(last.Name);
         m.m_formula = d.Formula;
         m.m_calcProperties = d.Props;
         m.m_ordinal = 1 << 24 | m_calcCount++;
         Node so;
         if (d.Props.TryGetValue("SOLVE_ORDER", out so)) m.m_solveOrder = (int) Num(Eval(so, m_base));
         Node caption;
         if (d.Props.TryGetValue("CAPTION", out caption)) m.m_caption = Str(Eval(caption, m_base));
         m.m_properties.Set("EXPRESSION", d.Text);
         return m;
      }

      private static Hierarchy DefaultHierarchy(Dimension d) { return d.m_hierarchies.Count > 0 ? d.m_hierarchies[0] : d.m_attributeHierarchies[0]; }

      // ---------------------------------------------------------------- names

      private object Resolve(IdNode id)
      {
         string canon = id.Canonical;
         Member m;
         if (m_calc.TryGetValue(canon, out m)) return m;
         if (m_setDefs.ContainsKey(canon)) return NamedSet(canon);
         foreach (Hierarchy h in m_hiers)
            if (h.m_byName.TryGetValue(canon, out m)) return m;
         object found = Walk(id.Segs);
         if (found == null) throw new MdxError("The member, level, hierarchy or set " + canon + " was not found in the cube " + m_cube.m_name);
         return found;
      }

      private MdxSet NamedSet(string name)
      {
         MdxSet s;
         if (!m_sets.TryGetValue(name, out s))
         {
            m_sets[name] = new MdxSet();
            m_sets[name] = s = ToSet(Eval(m_setDefs[name], m_base));
         }
         return s;
      }

      private object Walk(List<Segment> segs)
      {
         object cur = null;
         int i = 0;
         Dimension dim = segs[0].Key ? null : m_cube.m_dimensions.Find(Names.Quote(segs[0].Name));
         if (dim != null)
         {
            i = 1;
            if (segs.Count == 1) return dim;
            Hierarchy h = dim.m_hierarchies.Find(dim.UniqueName + "." + Names.Quote(segs[1].Name)) ?? dim.m_attributeHierarchies.Find(dim.UniqueName + "." + Names.Quote(segs[1].Name));
            if (h != null && !segs[1].Key && dim.m_type != DimensionTypeEnum.Measure) { cur = h; i = 2; }
            else cur = DefaultHierarchy(dim);
         }
         else
         {
            cur = m_hiers.FirstOrDefault(h => !segs[0].Key && string.Equals(h.m_name, segs[0].Name, StringComparison.OrdinalIgnoreCase));
            if (cur != null) i = 1;
            else if (segs.Count == 1) cur = m_cube.m_measuresHierarchy;
            else return null;
         }
         for (; i < segs.Count; i++)
         {
            Segment s = segs[i];
            object next = null;
            if (cur is Hierarchy)
            {
               Hierarchy h = (Hierarchy) cur;
               if (!s.Key) next = h.m_levels.FirstOrDefault(l => string.Equals(l.m_name, s.Name, StringComparison.OrdinalIgnoreCase));
               if (next == null) next = Find(h.Roots, s) ?? (h.m_all != null ? Find(h.m_all.m_children, s) : null) ?? Find(h.m_byName.Values.Where(x => !x.IsCalculated).OrderBy(x => x.m_ordinal), s);
            }
            else if (cur is Level) next = Find(((Level) cur).m_members, s);
            else if (cur is Member)
            {
               Member p = (Member) cur;
               next = Find(p.m_children, s) ?? m_calc.Values.FirstOrDefault(c => c.m_parent == p && string.Equals(c.m_name, s.Name, StringComparison.OrdinalIgnoreCase));
            }
            if (next == null) return null;
            cur = next;
         }
         return cur;
      }

      private static Member Find(IEnumerable<Member> members, Segment s)
      {
         foreach (Member m in members)
            if (s.Key ? string.Equals(m.m_key, s.Name, StringComparison.OrdinalIgnoreCase) : string.Equals(m.m_name, s.Name, StringComparison.OrdinalIgnoreCase)) return m;
         return null;
      }

      // ---------------------------------------------------------------- contexts and cells

      internal Member[] Base { get { return m_base; } }
      internal List<Hierarchy> Hierarchies { get { return m_hiers; } }

      private int Index(Hierarchy h)
      {
         int i = m_hiers.IndexOf(h);
         if (i < 0) throw new MdxError("The hierarchy " + h.UniqueName + " is not in the cube " + m_cube.m_name);
         return i;
      }

      internal Member[] With(Member[] ctx, IEnumerable<Member> members)
      {
         Member[] c = (Member[]) ctx.Clone();
         foreach (Member m in members) c[Index(m.m_hierarchy)] = m;
         return c;
      }

      internal void SetBase(Member[] ctx) { m_base = ctx; }

      /// <summary>The value of a cell: the calculation of highest solve order among the context's
      /// calculated members and the cell calculations covering it, else the fact rows.</summary>
      internal object CellValue(Member[] ctx)
      {
         if (++m_depth > 256) { m_depth = 0; throw new MdxError("Infinite recursion detected while evaluating a calculation"); }
         try
         {
            Member best = null;
            int order = int.MinValue;
            foreach (Member m in ctx)
               if (m.IsCalculated && m.m_solveOrder > order) { best = m; order = m.m_solveOrder; }
            CellCalc bestCalc = null;
            foreach (CellCalc cc in m_cellCalcs)
               if (!m_active.Contains(cc) && cc.SolveOrder >= order && Covers(cc, ctx)) { bestCalc = cc; order = cc.SolveOrder; }
            if (bestCalc != null)
            {
               m_active.Add(bestCalc);
               try { return Scalar(Eval(bestCalc.Def.Formula, ctx), ctx); }
               finally { m_active.Remove(bestCalc); }
            }
            if (best != null)
            {
               VisualNode visual = best.m_formula as VisualNode;
               if (visual == null) return Scalar(Eval(best.m_formula, ctx), ctx);
               object sum = null;
               foreach (Member part in visual.Parts) sum = Add(sum, CellValue(With(ctx, new Member[] { part })));
               return sum;
            }
            return FactValue(ctx);
         }
         finally { m_depth--; }
      }

      private bool Covers(CellCalc cc, Member[] ctx)
      {
         bool covered = false;
         foreach (Member[] t in cc.For.Tuples)
            if (t.All(m => ctx[Index(m.m_hierarchy)] == m)) { covered = true; break; }
         Node condition;
         if (covered && cc.Def.Props.TryGetValue("CONDITION", out condition))
         {
            m_active.Add(cc);
            try { covered = Bool(Eval(condition, ctx), ctx); }
            finally { m_active.Remove(cc); }
         }
         return covered;
      }

      private object FactValue(Member[] ctx)
      {
         Measure measure = ctx[m_measureIndex] == null ? null : ctx[m_measureIndex].m_measure;
         if (measure == null || measure.m_index < 0) return null;
         int[] positions = m_cube.m_factHierarchies.Select(h => m_hiers.IndexOf(h)).ToArray();
         double sum = 0, min = double.MaxValue, max = double.MinValue;
         int count = 0;
         foreach (FactRow row in m_facts)
         {
            bool match = true;
            for (int k = 0; k < positions.Length && match; k++)
            {
               Member m = ctx[positions[k]];
               if (!m.IsAll && !row.Keys[k].IsUnder(m)) match = false;
            }
            double v = row.Values[measure.m_index];
            if (!match || double.IsNaN(v)) continue;
            sum += v; count++;
            min = Math.Min(min, v); max = Math.Max(max, v);
         }
         if (count == 0) return null;
         // Analysis Services also has aggregations such as DistinctCount, AverageOfChildren,
         // FirstChild and LastChild. Here only count, min and max are told apart, in any case of
         // letters. Any other aggregate name falls back to the sum of the matching non-empty rows.
         switch (measure.m_aggregate.ToLowerInvariant())
         {
            case "count": return (double) count;
            case "min": return min;
            case "max": return max;
            default: return sum;
         }
      }

      /// <summary>A cell property of the cell, taken from the calculations that decide it or the measure.</summary>
      internal object CellProperty(Member[] ctx, string name)
      {
         foreach (Member m in ctx.Where(x => x.IsCalculated && x.m_calcProperties != null).OrderByDescending(x => x.m_solveOrder))
         {
            Node n;
            if (m.m_calcProperties.TryGetValue(name, out n)) return Eval(n, ctx);
         }
         foreach (CellCalc cc in m_cellCalcs)
         {
            Node n;
            if (cc.Def.Props.TryGetValue(name, out n) && Covers(cc, ctx)) return Eval(n, ctx);
         }
         Measure measure = ctx[m_measureIndex] == null ? null : ctx[m_measureIndex].m_measure;
         if (name == "FORMAT_STRING" && measure != null) return measure.m_format;
         return null;
      }

      // ---------------------------------------------------------------- evaluation

      internal object Eval(Node n, Member[] ctx)
      {
         if (n is LitNode) { object v = ((LitNode) n).Value; return v is QuotedText ? v.ToString() : v; }
         if (n is IdNode) return Resolve((IdNode) n);
         if (n is EmptyNode) return null;
         if (n is SetNode)
         {
            MdxSet s = new MdxSet();
            foreach (Node item in ((SetNode) n).Items) s.Tuples.AddRange(ToSet(Eval(item, ctx)).Tuples);
            return s;
         }
         if (n is TupleNode)
         {
            List<object> items = ((TupleNode) n).Items.Select(item => Eval(item, ctx)).ToList();
            // Sets in a tuple (the grid's group-detail exclusions) give their crossjoin.
            if (items.Any(x => x is MdxSet && ((MdxSet) x).Tuples.Count != 1)) return CrossJoin(items.Select(ToSet).ToList());
            List<Member> t = new List<Member>();
            foreach (object x in items) t.AddRange(ToTuple(x));
            return t.ToArray();
         }
         if (n is UnNode)
         {
            UnNode u = (UnNode) n;
            object x = Eval(u.X, ctx);
            if (u.Op == "NOT") return !Bool(x, ctx);
            x = Scalar(x, ctx);
            return x == null ? null : (object) (-Num(x));
         }
         if (n is BinNode) return Binary((BinNode) n, ctx);
         if (n is CallNode) return Call((CallNode) n, ctx);
         throw new MdxError("Unsupported expression " + n.GetType().Name);
      }

      private object Binary(BinNode b, Member[] ctx)
      {
         if (b.Op == "AND") return Bool(Eval(b.L, ctx), ctx) && Bool(Eval(b.R, ctx), ctx);
         if (b.Op == "OR") return Bool(Eval(b.L, ctx), ctx) || Bool(Eval(b.R, ctx), ctx);
         object l = Eval(b.L, ctx), r = Eval(b.R, ctx);
         if (b.Op == ":") return Range(ToMember(l), ToMember(r));
         if (l is MdxSet || r is MdxSet)
         {
            MdxSet a = ToSet(l), c = ToSet(r);
            switch (b.Op)
            {
               case "*": return CrossJoin(new List<MdxSet> { a, c });
               case "+": return Distinct(new MdxSet(a.Tuples.Concat(c.Tuples)));
               case "-": return new MdxSet(a.Tuples.Where(t => !c.Tuples.Any(x => Same(x, t))));
            }
            throw new MdxError("The operator " + b.Op + " does not apply to sets");
         }
         l = Scalar(l, ctx);
         r = Scalar(r, ctx);
         switch (b.Op)
         {
            case "+":
               if (l is string || r is string) return Str(l) + Str(r);
               return Add(l, r);
            case "-": return l == null && r == null ? null : (object) (Num(l) - Num(r));
            case "*": return l == null || r == null ? null : (object) (Num(l) * Num(r));
            case "/": return l == null ? null : (object) (Num(l) / Num(r));
         }
         int cmp = Compare(l, r);
         switch (b.Op)
         {
            case "=": return cmp == 0;
            case "<>": return cmp != 0;
            case "<": return cmp < 0;
            case ">": return cmp > 0;
            case "<=": return cmp <= 0;
            case ">=": return cmp >= 0;
         }
         throw new MdxError("Unsupported operator " + b.Op);
      }

      private static object Add(object l, object r) { return l == null && r == null ? null : (object) (Num(l) + Num(r)); }

      private static int Compare(object l, object r)
      {
         if (l is DateTime || r is DateTime) return ToDate(l).CompareTo(ToDate(r));
         if (l is string && (r is string || r == null) || r is string && l == null) return string.Compare(Str(l), Str(r), StringComparison.OrdinalIgnoreCase);
         if (l is string || r is string)
         {
            double a, c;
            if (double.TryParse(Str(l), NumberStyles.Float, CultureInfo.InvariantCulture, out a) && double.TryParse(Str(r), NumberStyles.Float, CultureInfo.InvariantCulture, out c)) return a.CompareTo(c);
            return string.Compare(Str(l), Str(r), StringComparison.OrdinalIgnoreCase);
         }
         return Num(l).CompareTo(Num(r));
      }

      // ---------------------------------------------------------------- conversions

      internal static double Num(object v)
      {
         if (v == null) return 0;
         if (v is bool) return (bool) v ? 1 : 0;
         double d;
         if (v is string) return double.TryParse((string) v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : ((string) v).Length == 0 ? 0 : Fail("'" + v + "' is not a number");
         if (v is DateTime) return ((DateTime) v).ToOADate();
         if (v is double) return (double) v;
         if (v is IConvertible) return Convert.ToDouble(v, CultureInfo.InvariantCulture);
         throw new MdxError("A number was expected but the expression gives a " + Kind(v));
      }

      private static double Fail(string message) { throw new MdxError(message); }

      internal static string Str(object v)
      {
         if (v == null) return "";
         if (v is double) return ((double) v).ToString(CultureInfo.InvariantCulture);
         if (v is Member) return ((Member) v).m_uniqueName;
         return Convert.ToString(v, CultureInfo.InvariantCulture);
      }

      private static DateTime ToDate(object v)
      {
         if (v is DateTime) return (DateTime) v;
         if (v is double) return DateTime.FromOADate((double) v);
         DateTime d;
         if (DateTime.TryParse(Str(v), CultureInfo.InvariantCulture, DateTimeStyles.None, out d) || DateTime.TryParse(Str(v), out d)) return d;
         throw new MdxError("'" + Str(v) + "' is not a date");
      }

      private static string Kind(object v)
      {
         return v is MdxSet ? "set" : v is Member[] ? "tuple" : v is Member ? "member" : v is Level ? "level" : v is Hierarchy ? "hierarchy" : v is Dimension ? "dimension" : v == null ? "empty value" : v.GetType().Name;
      }

      /// <summary>A member, tuple or value as the value of its cell.</summary>
      internal object Scalar(object v, Member[] ctx)
      {
         if (v is Member) return CellValue(With(ctx, new Member[] { (Member) v }));
         if (v is Member[]) return CellValue(With(ctx, (Member[]) v));
         if (v is MdxSet || v is Level || v is Hierarchy || v is Dimension) throw new MdxError("A value was expected but the expression gives a " + Kind(v));
         return v;
      }

      private bool Bool(object v, Member[] ctx)
      {
         v = Scalar(v, ctx);
         if (v == null) return false;
         if (v is bool) return (bool) v;
         if (v is string) return ((string) v).Length > 0 && !((string) v).Equals("false", StringComparison.OrdinalIgnoreCase);
         return Num(v) != 0;
      }

      private Member ToMember(object v)
      {
         if (v is Member) return (Member) v;
         if (v is Member[] && ((Member[]) v).Length == 1) return ((Member[]) v)[0];
         if (v is MdxSet && ((MdxSet) v).Tuples.Count == 1 && ((MdxSet) v).Tuples[0].Length == 1) return ((MdxSet) v).Tuples[0][0];
         if (v is Hierarchy) return ((Hierarchy) v).m_default;
         if (v is Dimension) return DefaultHierarchy((Dimension) v).m_default;
         throw new MdxError("A member was expected but the expression gives a " + Kind(v));
      }

      private Member[] ToTuple(object v)
      {
         if (v is Member[]) return (Member[]) v;
         if (v is MdxSet && ((MdxSet) v).Tuples.Count == 1) return ((MdxSet) v).Tuples[0];
         return new Member[] { ToMember(v) };
      }

      internal MdxSet ToSet(object v)
      {
         if (v is MdxSet) return (MdxSet) v;
         if (v == null) return new MdxSet();
         if (v is Level) return MdxSet.Of(((Level) v).m_members);
         if (v is Hierarchy || v is Dimension) return MdxSet.Of(Members(v is Hierarchy ? (Hierarchy) v : DefaultHierarchy((Dimension) v), false));
         MdxSet s = new MdxSet();
         s.Tuples.Add(ToTuple(v));
         return s;
      }

      private Hierarchy ToHierarchy(object v)
      {
         if (v is Hierarchy) return (Hierarchy) v;
         if (v is Dimension) return DefaultHierarchy((Dimension) v);
         if (v is Level) return ((Level) v).m_hierarchy;
         return ToMember(v).m_hierarchy;
      }

      private static bool Same(Member[] a, Member[] b)
      {
         if (a.Length != b.Length) return false;
         for (int i = 0; i < a.Length; i++) if (!ReferenceEquals(a[i], b[i]) && a[i].m_uniqueName != b[i].m_uniqueName) return false;
         return true;
      }

      private static string Word(Node n) { IdNode id = n as IdNode; return id == null ? null : id.Word; }

      // ---------------------------------------------------------------- members and sets

      private IEnumerable<Member> Members(Hierarchy h, bool calculated)
      {
         IEnumerable<Member> all = h.m_levels.SelectMany(l => l.m_members);
         if (calculated) all = all.Concat(m_calc.Values.Concat(h.m_byName.Values).Where(c => c.IsCalculated && c.m_hierarchy == h).Distinct());
         return all.OrderBy(m => m.m_ordinal);
      }

      private List<Member> Level(Member m)
      {
         if (m.m_parent != null) return m.m_parent.m_children;
         if (m.m_level != null) return m.m_level.m_members;
         return new List<Member> { m };
      }

      private static List<Member> Path(Member m)
      {
         List<Member> path = new List<Member>();
         for (; m != null; m = m.m_parent) path.Insert(0, m);
         return path;
      }

      private MdxSet Range(Member a, Member b)
      {
         List<Member> level = a.m_level != null ? a.m_level.m_members : Level(a);
         int i = level.IndexOf(a), j = level.IndexOf(b);
         if (i < 0 || j < 0) throw new MdxError("The range " + a.m_uniqueName + ":" + b.m_uniqueName + " needs two members of one level");
         if (i > j) { int k = i; i = j; j = k; }
         return MdxSet.Of(level.Skip(i).Take(j - i + 1));
      }

      private Member Lag(Member m, int n)
      {
         List<Member> level = m.m_level != null && !m.IsCalculated ? m.m_level.m_members : Level(m);
         int i = level.IndexOf(m) - n;
         return i >= 0 && i < level.Count ? level[i] : null;
      }

      internal MdxSet CrossJoin(List<MdxSet> sets)
      {
         MdxSet r = new MdxSet();
         r.Tuples.Add(new Member[0]);
         foreach (MdxSet s in sets)
         {
            MdxSet next = new MdxSet();
            foreach (Member[] a in r.Tuples)
               foreach (Member[] b in s.Tuples) next.Tuples.Add(a.Concat(b).ToArray());
            r = next;
         }
         return r;
      }

      private static MdxSet Distinct(MdxSet s)
      {
         HashSet<string> seen = new HashSet<string>();
         return new MdxSet(s.Tuples.Where(t => seen.Add(string.Join(",", t.Select(m => m.m_uniqueName)))));
      }

      /// <summary>Compares two tuples by their members' places in their hierarchies (parents
      /// first, or after their descendants with post); siblings by the given order, if any, then by place.</summary>
      private static int HierarchyCompare(Member[] a, Member[] b, bool post, Comparison<Member[]> siblings = null)
      {
         for (int p = 0; p < Math.Min(a.Length, b.Length); p++)
         {
            if (a[p] == b[p]) continue;
            List<Member> pa = Path(a[p]), pb = Path(b[p]);
            for (int d = 0; ; d++)
            {
               if (d == pa.Count || d == pb.Count)
               {
                  if (pa.Count == pb.Count) break;
                  return (pa.Count < pb.Count) ^ post ? -1 : 1;
               }
               if (pa[d] == pb[d]) continue;
               int c = siblings == null ? 0 : siblings(a.Take(p).Concat(new Member[] { pa[d] }).ToArray(), a.Take(p).Concat(new Member[] { pb[d] }).ToArray());
               return c != 0 ? c : pa[d].m_ordinal.CompareTo(pb[d].m_ordinal);
            }
         }
         return 0;
      }

      private static MdxSet StableSort(MdxSet s, Comparison<Member[]> cmp)
      {
         List<KeyValuePair<int, Member[]>> items = s.Tuples.Select((t, i) => new KeyValuePair<int, Member[]>(i, t)).ToList();
         items.Sort((x, y) => { int c = cmp(x.Value, y.Value); return c != 0 ? c : x.Key.CompareTo(y.Key); });
         return new MdxSet(items.Select(x => x.Value));
      }

      private int ValueCompare(object a, object b)
      {
         if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
         return Compare(a, b);
      }

      private MdxSet Order(MdxSet s, Node expr, string flag, Member[] ctx)
      {
         bool desc = flag == "DESC" || flag == "BDESC";
         Dictionary<string, object> cache = new Dictionary<string, object>();
         Func<Member[], object> value = t =>
         {
            string key = string.Join(",", t.Select(m => m.m_uniqueName));
            object v;
            if (!cache.TryGetValue(key, out v)) cache[key] = v = Scalar(Eval(expr, With(ctx, t)), With(ctx, t));
            return v;
         };
         Comparison<Member[]> byValue = (x, y) => desc ? ValueCompare(value(y), value(x)) : ValueCompare(value(x), value(y));
         if (flag == "BASC" || flag == "BDESC") return StableSort(s, byValue);
         // Hierarchized order: siblings are sorted by their own values, parents stay before children.
         return StableSort(s, (x, y) => HierarchyCompare(x, y, false, byValue));
      }

      private MdxSet Top(MdxSet s, string fn, double n, Node expr, Member[] ctx)
      {
         bool top = fn.StartsWith("TOP");
         if (expr == null)
            return new MdxSet(top ? s.Tuples.Take((int) n) : s.Tuples.Skip(Math.Max(0, s.Tuples.Count - (int) n)));
         MdxSet sorted = Order(s, expr, top ? "BDESC" : "BASC", ctx);
         if (fn.EndsWith("COUNT")) return new MdxSet(sorted.Tuples.Take((int) n));
         List<double> values = sorted.Tuples.Select(t => Num(Scalar(Eval(expr, With(ctx, t)), With(ctx, t)))).ToList();
         double limit = fn.EndsWith("PERCENT") ? values.Sum() * n / 100 : n, total = 0;
         MdxSet r = new MdxSet();
         for (int i = 0; i < values.Count; i++)
         {
            if (total >= limit) break;
            r.Tuples.Add(sorted.Tuples[i]);
            total += values[i];
         }
         return r;
      }

      internal bool IsEmptyTuple(Member[] t, MdxSet other, Member[] ctx)
      {
         foreach (Member[] o in other.Tuples)
            if (CellValue(With(With(ctx, t), o)) != null) return false;
         return true;
      }

      private MdxSet Descendants(MdxSet s, object level, string flag)
      {
         MdxSet r = new MdxSet();
         foreach (Member[] t in s.Tuples)
         {
            Member m = t[t.Length - 1];
            int? target = null;
            if (level is Level) target = ((Level) level).m_number;
            else if (level != null) target = m.m_depth + (int) Num(level);
            string f = flag ?? (target == null ? "SELF_BEFORE_AFTER" : "SELF");
            List<Member> list = new List<Member>();
            Action<Member> visit = null;
            visit = x =>
            {
               int d = x.m_depth;
               bool leaf = x.m_children.Count == 0, take;
               if (target == null) take = f == "LEAVES" ? leaf : f.Contains("SELF") || x != m;
               else switch (f)
               {
                  case "SELF": take = d == target; break;
                  case "AFTER": take = d > target; break;
                  case "LEAVES": take = d == target || d < target && leaf; break;
                  default: throw new MdxError("Unknown Descendants flag " + f);
               }
               if (take) list.Add(x);
               if (target == null || d < target || f.Contains("AFTER")) foreach (Member c in x.m_children) visit(c);
            };
            visit(m);
            foreach (Member x in list) r.Tuples.Add(t.Take(t.Length - 1).Concat(new Member[] { x }).ToArray());
         }
         return r;
      }

      private MdxSet VisualTotals(MdxSet s, string pattern)
      {
         if (s.Tuples.Any(t => t.Length != 1)) throw new MdxError("VisualTotals over tuples of several hierarchies is not supported");
         List<Member> members = s.Tuples.Select(t => t[0]).ToList();
         Member[] result = members.ToArray();
         foreach (int i in Enumerable.Range(0, members.Count).OrderByDescending(i => members[i].m_depth))
         {
            Member m = members[i];
            List<int> parts = Enumerable.Range(0, members.Count).Where(j => j != i && members[j] != m && members[j].IsUnder(m)
               && !members.Any(k => k != m && k != members[j] && members[j].IsUnder(k) && k.IsUnder(m))).ToList();
            if (parts.Count == 0) continue;
            Member v = m.ForCellSet(m.m_properties);
            VisualNode node = new VisualNode();
            node.Parts.AddRange(parts.Select(j => result[j]).Distinct());
            v.m_formula = node;
            v.m_solveOrder = int.MinValue + 1;
            if (pattern != null) v.m_caption = pattern.Replace("*", m.m_caption);
            result[i] = v;
         }
         return MdxSet.Of(result);
      }

      private MdxSet ToggleDrillState(MdxSet s, MdxSet toggle)
      {
         List<Member[]> list = new List<Member[]>(s.Tuples);
         foreach (Member t in toggle.Tuples.Select(x => x[0]))
         {
            for (int i = 0; i < list.Count; i++)
            {
               int p = Array.FindIndex(list[i], m => m.m_hierarchy == t.m_hierarchy);
               if (p < 0 || list[i][p] != t) continue;
               Func<Member[], bool> under = x => x[p] != t && x[p].IsUnder(t) && Enumerable.Range(0, p).All(q => x[q] == list[i][q]);
               if (i + 1 < list.Count && under(list[i + 1]))
                  while (i + 1 < list.Count && under(list[i + 1])) list.RemoveAt(i + 1);
               else
               {
                  Member[] row = list[i];
                  list.InsertRange(i + 1, t.m_children.Select(c => { Member[] x = (Member[]) row.Clone(); x[p] = c; return x; }));
               }
               break;
            }
         }
         return new MdxSet(list);
      }

      private MdxSet AddCalculated(MdxSet s)
      {
         MdxSet r = new MdxSet(s.Tuples);
         foreach (Member[] t in s.Tuples.ToList())
         {
            if (t.Length != 1) continue;
            Member m = t[0];
            foreach (Member c in m_calc.Values.Concat(m.m_hierarchy.m_byName.Values).Where(c => c.IsCalculated && c.m_hierarchy == m.m_hierarchy && c.m_parent == m.m_parent && c.m_depth == m.m_depth).Distinct())
               if (!r.Tuples.Any(x => x.Length == 1 && x[0] == c)) r.Tuples.Add(new Member[] { c });
         }
         return r;
      }

      private Member Ancestor(Member m, object level)
      {
         int depth = level is Level ? ((Level) level).m_number : m.m_depth - (int) Num(level);
         while (m != null && m.m_depth > depth) m = m.m_parent;
         return m != null && m.m_depth == depth ? m : null;
      }

      /// <summary>The member at the same place under another ancestor (ParallelPeriod).</summary>
      private static Member Cousin(Member m, Member ancestor)
      {
         List<Member> path = Path(m);
         int start = path.FindIndex(x => x.m_depth == ancestor.m_depth);
         if (start < 0) return null;
         Member cur = ancestor;
         for (int d = start + 1; d < path.Count; d++)
         {
            int i = path[d - 1].m_children.IndexOf(path[d]);
            if (i < 0 || i >= cur.m_children.Count) return null;
            cur = cur.m_children[i];
         }
         return cur;
      }

      /// <summary>Sum and Aggregate of a set: the sum of the expression (by default the cell) over its
      /// tuples, empty values left out; Count: its size.</summary>
      private object Aggregate(string fn, CallNode c, Member[] ctx)
      {
         // MDX Count accepts an optional EXCLUDEEMPTY flag that leaves empty cells out. Here any
         // second argument is ignored, so the result is always the number of tuples, empty ones
         // included.
         MdxSet s = ToSet(Eval(c.Args[0], ctx));
         if (fn == "COUNT") return (double) s.Tuples.Count;
         // MDX Aggregate applies each measure's own aggregation, for example the maximum for a Max
         // measure. Here AGGREGATE and SUM both add the non-empty values, whatever the measure's
         // aggregate is.
         List<object> values = s.Tuples.Select(t => With(ctx, t)).Select(w => c.Args.Count > 1 ? Scalar(Eval(c.Args[1], w), w) : CellValue(w)).Where(v => v != null).ToList();
         return values.Count == 0 ? null : (object) values.Sum(v => Num(v));
      }

      // ---------------------------------------------------------------- functions

      private object Call(CallNode c, Member[] ctx)
      {
         string fn = c.Name.ToUpperInvariant();
         List<Node> a = c.Args;
         Func<int, object> arg = i => i < a.Count ? Eval(a[i], ctx) : null;
         Func<int, bool> has = i => i < a.Count && !(a[i] is EmptyNode);
         switch (fn)
         {
            // navigation on members, levels and hierarchies
            case "CHILDREN": { Member m = ToMember(arg(0)); return MdxSet.Of(m.m_children); }
            case "SIBLINGS": return MdxSet.Of(Level(ToMember(arg(0))).Where(x => !x.IsCalculated));
            case "PARENT": return ToMember(arg(0)).m_parent;
            case "LAG": return Lag(ToMember(arg(0)), (int) Num(arg(1)));
            case "DATAMEMBER": return ToMember(arg(0));
            case "LEVEL": { Member m = ToMember(arg(0)); return (object) m.m_level ?? m.m_hierarchy.m_levels[Math.Min(m.m_depth, m.m_hierarchy.m_levels.Count - 1)]; }
            case "MEMBERS":
            case "ALLMEMBERS":
            {
               object x = arg(0);
               if (x is Level && fn == "MEMBERS") return MdxSet.Of(((Level) x).m_members);
               if (x is Level) return MdxSet.Of(Members(((Level) x).m_hierarchy, true).Where(m => m.m_depth == ((Level) x).m_number));
               return MdxSet.Of(Members(ToHierarchy(x), fn == "ALLMEMBERS"));
            }
            case "CURRENTMEMBER": return ctx[Index(ToHierarchy(arg(0)))];
            case "DEFAULTMEMBER": return ToHierarchy(arg(0)).m_default;
            case "UNIQUENAME": return ToMember(arg(0)).m_uniqueName;
            case "PROPERTIES": return MemberProperty(ToMember(arg(0)), Str(arg(1)));
            case "ANCESTOR": return Ancestor(ToMember(arg(0)), arg(1));
            case "ASCENDANTS": { List<Member> p = Path(ToMember(arg(0))); p.Reverse(); return MdxSet.Of(p); }
            case "PARALLELPERIOD":
            {
               Member m = has(2) ? ToMember(arg(2)) : ctx[Index(((Level) arg(0)).m_hierarchy)];
               Member anc = Ancestor(m, arg(0));
               Member moved = anc == null ? null : Lag(anc, has(1) ? (int) Num(arg(1)) : 1);
               return moved == null ? null : Cousin(m, moved);
            }
            case "PERIODSTODATE":
            {
               Level l = (Level) arg(0);
               Member m = has(1) ? ToMember(arg(1)) : ctx[Index(l.m_hierarchy)];
               Member anc = Ancestor(m, l);
               if (anc == null) return new MdxSet();
               return new MdxSet(Descendants(ToSet(anc), m.m_level, "SELF").Tuples.TakeWhile(t => t[0] != m).Concat(new Member[][] { new Member[] { m } }));
            }
            case "DESCENDANTS":
               return Descendants(ToSet(arg(0)), has(1) && Word(a[1]) == null ? arg(1) : null, has(2) ? Word(a[2]) : has(1) ? Word(a[1]) : null);

            // sets
            case "CROSSJOIN": return CrossJoin(a.Select(x => ToSet(Eval(x, ctx))).ToList());
            case "NONEMPTYCROSSJOIN": { MdxSet s = CrossJoin(a.Select(x => ToSet(Eval(x, ctx))).ToList()); return new MdxSet(s.Tuples.Where(t => CellValue(With(ctx, t)) != null)); }
            case "EXCEPT": { MdxSet s = ToSet(arg(0)), x = ToSet(arg(1)); return new MdxSet(s.Tuples.Where(t => !x.Tuples.Any(e => Same(e, t)))); }
            case "DISTINCT": return Distinct(ToSet(arg(0)));
            case "HIERARCHIZE": { bool post = has(1) && Word(a[1]) == "POST"; return StableSort(ToSet(arg(0)), (x, y) => HierarchyCompare(x, y, post)); }
            case "HEAD": return new MdxSet(ToSet(arg(0)).Tuples.Take(has(1) ? (int) Num(arg(1)) : 1));
            case "TAIL": { MdxSet s = ToSet(arg(0)); int n = has(1) ? (int) Num(arg(1)) : 1; return new MdxSet(s.Tuples.Skip(Math.Max(0, s.Tuples.Count - n))); }
            case "SUBSET": { MdxSet s = ToSet(arg(0)); return new MdxSet(s.Tuples.Skip((int) Num(arg(1))).Take(has(2) ? (int) Num(arg(2)) : int.MaxValue)); }
            case "FILTER": { MdxSet s = ToSet(arg(0)); return new MdxSet(s.Tuples.Where(t => Bool(Eval(a[1], With(ctx, t)), With(ctx, t)))); }
            case "ORDER": return Order(ToSet(arg(0)), a[1], has(2) ? Word(a[2]) : "ASC", ctx);
            case "TOPCOUNT": case "BOTTOMCOUNT": case "TOPPERCENT": case "BOTTOMPERCENT": case "TOPSUM": case "BOTTOMSUM":
               return Top(ToSet(arg(0)), fn, Num(arg(1)), has(2) ? a[2] : null, ctx);
            case "NONEMPTY":
            {
               MdxSet s = ToSet(arg(0));
               MdxSet other = has(1) ? ToSet(arg(1)) : new MdxSet(new Member[][] { new Member[0] });
               return new MdxSet(s.Tuples.Where(t => !IsEmptyTuple(t, other, ctx)));
            }
            case "ADDCALCULATEDMEMBERS": return AddCalculated(ToSet(arg(0)));
            case "VISUALTOTALS": return VisualTotals(ToSet(arg(0)), has(1) ? Str(arg(1)) : null);
            case "TOGGLEDRILLSTATE": return ToggleDrillState(ToSet(arg(0)), ToSet(arg(1)));

            // values
            case "COUNT": case "AGGREGATE": case "SUM": return Aggregate(fn, c, ctx);
            case "IIF": return Bool(arg(0), ctx) ? arg(1) : arg(2);
            case "LEFT": { string s = Str(Scalar(arg(0), ctx)); return s.Substring(0, Math.Min(s.Length, (int) Num(arg(1)))); }
            case "RIGHT": { string s = Str(Scalar(arg(0), ctx)); int n = Math.Min(s.Length, (int) Num(arg(1))); return s.Substring(s.Length - n); }
            case "INSTR":
            {
               int start = a.Count > 2 ? (int) Num(arg(0)) : 1;
               string s = Str(Scalar(arg(a.Count > 2 ? 1 : 0), ctx)), f = Str(Scalar(arg(a.Count > 2 ? 2 : 1), ctx));
               return (double) (s.IndexOf(f, Math.Max(0, start - 1), StringComparison.OrdinalIgnoreCase) + 1);
            }
            case "CDATE": return ToDate(Scalar(arg(0), ctx));
            case "CDBL": { object v = Scalar(arg(0), ctx); return v == null ? 0.0 : Num(v); }
         }
         // Analysis Services supports many MDX functions that this switch lacks, among them
         // Generate, Intersect and Rank. Any function name not listed above fails here with
         // MdxError.
         throw new MdxError("The function " + c.Name + " is not supported by this server");
      }

      internal object MemberProperty(Member m, string name)
      {
         switch (name.ToUpperInvariant())
         {
            case "MEMBER_CAPTION": case "CAPTION": return m.m_caption;
            case "MEMBER_NAME": case "NAME": return m.m_name;
            case "MEMBER_UNIQUE_NAME": case "UNIQUE_NAME": return m.m_uniqueName;
            case "MEMBER_KEY": case "KEY": case "KEY0": case "MEMBER_VALUE": return m.m_key ?? m.m_name;
            case "LEVEL_NUMBER": return m.m_depth;
            case "LEVEL_UNIQUE_NAME": return m.LevelName;
            case "PARENT_UNIQUE_NAME": return m.m_parent == null ? "" : m.m_parent.m_uniqueName;
            case "CHILDREN_CARDINALITY": return (uint) m.m_children.Count;
            case "MEMBER_TYPE": return (int) m.m_type;
            case "DESCRIPTION": return m.Description;
         }
         Property p = m.m_properties.Find(name);
         if (p == null) throw new MdxError("The property " + name + " is not defined for the level of " + m.m_uniqueName);
         return p.Value;
      }
   }
}
