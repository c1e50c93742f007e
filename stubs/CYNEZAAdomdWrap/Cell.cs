// Stand-in for the in-house CYNEZAAdomdWrap assembly (not in this repo): a cell of an ADOMD cellset
// (the ADOMD stand-in over the AdomdClient stand-in's engine), read at a column and row.
namespace CYNEZAAdomdWrap
{
   public class Cell
   {
      private ADOMD.Cell m_cell;

      public Cell(ADOMD.Cellset cellset, int column, int row)
      {
         m_cell = cellset[column, row];
      }

      public object Value { get { return m_cell.Value; } }
      public string FormattedValue { get { return m_cell.FormattedValue; } }
   }
}
