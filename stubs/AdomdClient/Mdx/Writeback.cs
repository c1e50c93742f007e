// Stand-in for the writeback of an Analysis Services server: UPDATE CUBE spreads the new value of a
// cell over the leaf cells below it (USE_EQUAL_ALLOCATION, USE_EQUAL_INCREMENT,
// USE_WEIGHTED_ALLOCATION, USE_WEIGHTED_INCREMENT) and gives the difference as new fact rows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AnalysisServices.AdomdClient.Mdx
{
   internal sealed class Writeback
   {
      private Engine m_engine;
      private CubeDef m_cube;

      internal Writeback(Engine engine, CubeDef cube) { m_engine = engine; m_cube = cube; }

      internal List<FactRow> Update(Statement st)
      {
         List<FactRow> rows = new List<FactRow>();
         foreach (Assignment a in st.Sets)
         {
            object t = m_engine.Eval(a.Tuple, m_engine.Base);
            Member[] tuple = t is Member ? new Member[] { (Member) t } : t as Member[];
            if (tuple == null) throw new MdxError("UPDATE CUBE needs a tuple on the left of =");
            Member[] ctx = m_engine.With(m_engine.Base, tuple);
            Member calc = ctx.FirstOrDefault(m => m.IsCalculated);
            if (calc != null) throw new MdxError("The cell cannot be updated: " + calc.m_uniqueName + " is a calculated member");
            Measure measure = ctx.First(m => m.m_hierarchy == m_cube.m_measuresHierarchy).m_measure;
            if (measure.m_aggregate.ToLowerInvariant() != "sum") throw new MdxError("Only measures that sum can be updated (" + measure.UniqueName + ")");
            double value = Engine.Num(m_engine.Scalar(m_engine.Eval(a.Value, m_engine.Base), m_engine.Base));
            double total = Engine.Num(m_engine.CellValue(ctx));

            // The leaf cells: every combination of the leaves below the tuple's member of each fact hierarchy.
            List<Member[]> cells = new List<Member[]> { new Member[0] };
            foreach (Hierarchy h in m_cube.m_factHierarchies)
            {
               Member m = ctx[m_engine.Hierarchies.IndexOf(h)];
               List<Member> leaves = h.m_byKey.Values.Where(x => x.m_children.Count == 0 && x.IsUnder(m)).ToList();
               cells = cells.SelectMany(c => leaves.Select(l => c.Concat(new Member[] { l }).ToArray())).ToList();
            }
            string mode = a.Allocation ?? "USE_EQUAL_ALLOCATION";
            int n = cells.Count;
            foreach (Member[] cell in cells)
            {
               Member[] cellCtx = m_engine.With(ctx, cell);
               double current = Engine.Num(m_engine.CellValue(cellCtx));
               double weight = a.Weight != null ? Engine.Num(m_engine.Scalar(m_engine.Eval(a.Weight, cellCtx), cellCtx))
                  : total != 0 ? current / total : 1.0 / n;
               double target;
               switch (mode)
               {
                  case "USE_EQUAL_ALLOCATION": target = value / n; break;
                  case "USE_EQUAL_INCREMENT": target = current + (value - total) / n; break;
                  case "USE_WEIGHTED_ALLOCATION": target = value * weight; break;
                  case "USE_WEIGHTED_INCREMENT": target = current + (value - total) * weight; break;
                  default: throw new MdxError("Unknown allocation " + mode);
               }
               if (target == current) continue;
               FactRow row = new FactRow { Keys = cell, Values = Enumerable.Repeat(double.NaN, m_cube.m_measures.Count(x => x.m_index >= 0)).ToArray() };
               row.Values[measure.m_index] = target - current;
               rows.Add(row);
            }
         }
         return rows;
      }
   }
}
