// Stand-in for the ADOMD COM library (Interop.ADOMD): the Cellset of an MDX query, with its axes,
// positions, members and cells. Open runs the MDX through an AdomdCommand of the AdomdClient
// stand-in, on the engine of the ADODB stand-in's connection (no COM).
using System;
using System.Collections;
using AC = Microsoft.AnalysisServices.AdomdClient;

namespace ADOMD
{
   public class Cellset
   {
      private AC.CellSet m_cellset;
      private object m_activeConnection;
      private string m_source;

      public int State { get { return m_cellset != null ? (int) ADODB.ObjectStateEnum.adStateOpen : (int) ADODB.ObjectStateEnum.adStateClosed; } }

      /// <summary>Runs the MDX on the connection (an ADODB connection or a connection string).</summary>
      public void Open(object DataSource, object ActiveConnection)
      {
         if (m_cellset != null) throw new InvalidOperationException("Operation is not allowed when the object is open.");
         if (DataSource != null) m_source = Convert.ToString(DataSource);
         if (ActiveConnection != null) m_activeConnection = ActiveConnection;
         AC.AdomdCommand command = new AC.AdomdCommand(m_source, Catalog.Adomd(m_activeConnection));
         m_cellset = command.ExecuteCellSet();
      }

      public void Close()
      {
         Check();
         m_cellset = null;
      }

      public Axes Axes
      {
         get
         {
            Check();
            Axes a = new Axes();
            for (int i = 0; i < m_cellset.Axes.Count; i++) a.m_items.Add(new Axis(m_cellset.Axes[i], m_cellset.OlapInfo.AxesInfo.Axes[i].Hierarchies.Count));
            return a;
         }
      }

      public Axis FilterAxis
      {
         get
         {
            Check();
            return new Axis(m_cellset.FilterAxis, m_cellset.OlapInfo.AxesInfo.FilterAxis == null ? 0 : m_cellset.OlapInfo.AxesInfo.FilterAxis.Hierarchies.Count);
         }
      }

      /// <summary>A cell by its position on each axis (column, row), or by its ordinal alone.</summary>
      public Cell this[params int[] Idx]
      {
         get
         {
            Check();
            // Only the first two indices are read, so this stub can reach cells of one- and
            // two-axis cellsets only. ADOMD's Item takes a position for every axis.
            return new Cell(Idx.Length == 1 ? m_cellset.Cells[Idx[0]] : m_cellset.Cells[Idx[0], Idx[1]]);
         }
      }

      private void Check()
      {
         if (m_cellset == null) throw new InvalidOperationException("Operation is not allowed when the object is closed.");
      }
   }

   public class CellsetClass : Cellset
   {
   }

   public class Axes : Collection<Axis>
   {
      internal Axes() : base(a => a.Name) { }
   }

   public class Axis
   {
      private AC.Axis m_axis;
      private int m_dimensionCount;

      internal Axis(AC.Axis axis, int dimensionCount) { m_axis = axis; m_dimensionCount = dimensionCount; }

      public string Name { get { return m_axis.Name; } }
      public int DimensionCount { get { return m_dimensionCount; } }

      public Positions Positions
      {
         get
         {
            Positions p = new Positions();
            if (m_axis != null)
               foreach (AC.Position x in m_axis.Positions) p.m_items.Add(new Position(x));
            return p;
         }
      }
   }

   public class Positions : Collection<Position>
   {
      internal Positions() : base() { }
   }

   public class Position
   {
      private AC.Position m_position;

      internal Position(AC.Position position) { m_position = position; }

      public Members Members { get { return new Members(m_position.Members); } }
   }

   public class Members : Collection<Member>
   {
      internal Members(AC.MemberCollection members) : base(m => m.Name, m => m.UniqueName)
      {
         foreach (AC.Member m in members) m_items.Add(new Member(m));
      }
   }

   public class Member
   {
      private AC.Member m_member;

      internal Member(AC.Member member) { m_member = member; }

      public string Name { get { return m_member.Name; } }
      public string UniqueName { get { return m_member.UniqueName; } }
      public string Caption { get { return m_member.Caption; } }
      public string LevelName { get { return m_member.LevelName; } }
      public int LevelDepth { get { return m_member.LevelDepth; } }
      public int ChildCount { get { return (int) m_member.ChildCount; } }
      public Members Children { get { return new Members(m_member.GetChildren()); } }
      public Member Parent { get { return m_member.Parent == null ? null : new Member(m_member.Parent); } }

      /// <summary>The member's properties (on a cellset member, the DIMENSION PROPERTIES asked for).</summary>
      public ADODB.Properties Properties
      {
         get
         {
            ADODB.Properties p = new ADODB.Properties();
            foreach (AC.Property x in m_member.Properties) p.Add(new ADODB.Property(x.Name, x.Value));
            return p;
         }
      }
   }

   public class Cell
   {
      private AC.Cell m_cell;

      internal Cell(AC.Cell cell) { m_cell = cell; }

      public object Value { get { return m_cell.Value; } }
      public string FormattedValue { get { return m_cell.FormattedValue; } }

      public ADODB.Properties Properties
      {
         get
         {
            ADODB.Properties p = new ADODB.Properties();
            foreach (AC.CellProperty x in m_cell.CellProperties) p.Add(new ADODB.Property(x.Name, x.Value));
            return p;
         }
      }
   }
}
