/*
 * Builds a sorted set of named table spacing presets when the collection is constructed, so
 * callers can look up a TableLayout by its key. Each preset starts from TableLayout's own defaults
 * and overrides only some spacing properties; anything it does not set keeps that default.
 * SortedList.Add throws on a repeated key, so each name added here must be unique.
 */
namespace CYNEZA.Olap.UI
{
    public class LayoutCollection:System.Collections.Generic.SortedList<string, TableLayout>
    {
        public LayoutCollection()
            : base()
        {
            // This preset changes nothing, so it holds exactly what TableLayout's constructor
            // sets.
            TableLayout default1=new TableLayout();
            this.Add("TableLayout1",default1);

            // This preset adds 2.0 after the totals row and sets the space after the titles column
            // and before the totals column to zero.
            TableLayout layout3 = new TableLayout();
            layout3.SpaceAfterTotalsRow = 2.0f;
            layout3.SpaceAfterTitlesColumn = 0.0f;
            layout3.SpaceBeforeTotalsColumn = 0.0f;
            this.Add("TableLayout3",layout3);    

            TableLayout layout4 = new TableLayout();
            layout4.SpaceBeforeTotalsRow = 2.0f;
            layout4.SpaceAfterTotalsRow = 2.0f;
            layout4.SpaceAfterTitlesColumn = 0.0f;
            layout4.SpaceBeforeTotalsColumn = 0.0f;
            this.Add("TableLayout4", layout4);      

            TableLayout layout5 = new TableLayout();
            layout5.SpaceBeforeTotalsRow = 0.0f;
            layout5.SpaceAfterTotalsRow = 0.0f;
            layout5.SpaceAfterTitlesColumn = 2.0f;
            layout5.SpaceBeforeTotalsColumn = 2.0f;
            this.Add("TableLayout5", layout5);  
   
            TableLayout layout6 = new TableLayout();
            layout6.SpaceBeforeTotalsRow = 0.0f;
            layout6.SpaceAfterTotalsRow = 2.0f;
            layout6.SpaceAfterTitlesColumn = 2.0f;
            layout6.SpaceBeforeTotalsColumn = 2.0f;
            this.Add("TableLayout6", layout6);        
        
            // Row and column spacing are set as matching pairs, 2.0 after the titles, before the
            // totals and after the totals.
            TableLayout layout7 = new TableLayout();
            layout7.SpaceAfterTitlesRow = 2.0f;
            layout7.SpaceBeforeTotalsRow = 2.0f;
            layout7.SpaceAfterTotalsRow = 2.0f;

            layout7.SpaceAfterTitlesColumn = 2.0f;
            layout7.SpaceBeforeTotalsColumn = 2.0f;
            layout7.SpaceAfterTotalsColumn = 2.0f;

            this.Add("TableLayout7", layout7);      

            TableLayout layout8 = new TableLayout();
            layout8.SpaceAfterTitlesRow = 2.0f;
            layout8.SpaceBeforeTotalsRow = 2.0f;
            layout8.SpaceAfterTotalsRow = 2.0f;

            layout8.SpaceAfterTitlesColumn = 2.0f;
            layout8.SpaceAfterTotalsColumn = 2.0f;
            layout8.SpaceBeforeTotalsColumn = 2.0f;

            // Only this preset sets spacing between detail rows and columns, at 1.0, half of its
            // other gaps.
            layout8.SpaceBetweenDetailRow = 1.0f;
            layout8.SpaceBetweenDetailColumns = 1.0f;
            this.Add("TableLayout8", layout8);   
        }
    }
   


}
