namespace CYNEZA.DocModel.DocTable 
{
	using System;
	using System.Windows.Forms;
	using System.Collections;
	using System.Data;
	using DocModel;
	using CYNEZA.DocModel;

	#region Enumerations

	/// <summary>
	/// None is last, so an unset BarGradient is TopToBottom, not None. These members have no
	/// explicit numbers, so reordering them changes any stored value.
	/// </summary>
	public enum BarGradient									
	{
		TopToBottom,
		LeftToRight,
		TopLeftToBottomRight,
		TopRightToBottomLeft,
		None
	}	

	/// <summary>
	///Specifies the appearance of the chart 
	/// </summary>
	public enum ChartAppearance		
	{
		Flat,
		ThreeDimensional
	}

	/// <summary>
	/// Specifies when column headers are be displayed.
	/// </summary>
	public enum ColumnHeaders						
	{
		/// <summary>
		/// TableStart is zero and is the value of an unset ColumnHeaders.
		/// </summary>
		TableStart,
		PageBreak,
		Group,
		None
	}
		
	/// <summary>
	/// Specifies when comments are displayed.
	/// </summary> 
	public enum CommentStyle						
	{
		Never,
		GroupAlways,
		GroupConditional,
		Tooltip
	}

	public enum DataSetAction
	{
		SelectMember,
		ToggleExpand,
		DrillDown, 
		DrillUp, 
		InsertComputedMember, 
		AddDimensionRow, 
		RemoveDimensionRow, 
		AddDimensionColumn, 
		RemoveDimensionColumn, 
		SubstituteText, 
		Isolate,
		AdvancedSelection,
		Calculated,
		Collapse,
		Collapse2,
		Drill,
		Expand,
		Swap,
		SwapOnColumns,
		SwapOnRows,
		SwapOnSlicer
	}

	public enum DocFieldType	{	ColumnLabel, RowLabel, DataCell, DeadCell, CollapsedLabel }

	public enum DocTableDisplayStyle			{	Table, ChartAndTable, Chart }
		
	/// <summary>
	/// Sets the default behaviour when no data is returned.
	/// </summary>
	public enum NoDataBehaviours					
	{
		/// <summary>
		/// DisplayNoDataTable is zero, so it applies when no behaviour has been chosen.
		/// </summary>
		DisplayNoDataTable,
		DisplayMessage,
		DisplayNothing
	}

	public enum PieLegendStyle						{ None, RadialLines }

	/// <summary>
	/// Specifies the appearance of the chart 
	/// </summary>
	public enum PlotAppearance		
	{
		Flat,
		ThreeDimensional
	}

	/// <summary>
	/// Specifies the type of shape symbol that is drawn at each X Y data point on the chart.
	/// </summary>
	public enum PlotShape
	{
		/// <summary>
		/// None is last, so an unset PlotShape draws a Cross.
		/// </summary>
		Cross,
		Square,
		Triangle,
		Circle,
		Diamond,
		None
	}

	/// <summary>
	///Specifies the type of chart plot 
	/// </summary>
	public enum PlotType			
	{
		/// <summary>
		/// None is last, so an unset PlotType is Area rather than no plot.
		/// </summary>
		Area,
		Bar,
		Cylinder,
		Line,
		Pie,
		None
	}

	/// <summary>
	/// Specifies the level of data protection for a cell
	/// </summary>
	public enum ProtectionLevel	
	{
		/// <summary>
		/// Protected cells will not accept user input, nor will they move when another proceding cell is spread.
		/// </summary>
		Protected,
		/// <summary>
		/// Cells are spread are the Cell Text is appended to the End of existing cell text, 
		/// with a tab character inserted between them.
		/// </summary>
		Spread,
		/// <summary>
		/// Unprotected cells will accept user input
		/// </summary>
		Unprotected,
		Unknown
		}

	/// <summary>
	/// Specifies the RowColumnSize of a DocTable.
	/// </summary>
	public enum RowColumnSize							
	{  
		/// <summary>
		/// Row Height/Column Width are set by the caller, document builder or the user. 
		/// The value passed must specified as a representation of Unit Of measure being used.
		/// </summary>
		Fixed, 

		/// <summary>
		/// Row Height/Column Width are at least large enough to display the largest header.
		/// </summary>
		LargestHeader, 

		/// <summary>
		/// Row Height/Column Width are at least large enough to display the largest cell
		/// </summary>
		LargestCell,

		/// <summary>
		/// Row Height/Column Width are at least large enough to display the largest of 
		/// any label, chart or Cell Text.
		/// </summary>
		LargestAny, 

		/// <summary>
		/// Row Height/Column Width are at least wide enough to display the Min Width/Height string
		/// </summary>
		MinWidthString,	
		
		/// <summary>
		/// Row Height/Column Width are specified as a percentage of the parent document element.
		/// </summary>
		Percent, 

		/// <summary>
		/// Row Height/Column Width are hidden and cannot be viewed or edited by the user.
		/// </summary>
		Hidden, 

		/// <summary>
		/// Row Height/Column Width are ignored by any build document algorithm.
		/// </summary>
		Ignore,

		/// <summary>
		/// Row Height/Column Width not yet been set.
		/// </summary>
		NotSet
	}

	/// <summary>
	/// Specifies the type of traffic light style.
	/// </summary>
	public enum TrafficLightStyle
	{
		None,
		DocumentStyle,
		RAG,
		GAR,
		Tone
	}
	#endregion

	#region DataSet

	/// <summary>
	/// A data set is serialized with the document through IDocSerialize. Its results form a grid
	/// addressed by column first, then row.
	/// </summary>
	public interface IDataSet : IDocSerialize
	{
		event EventHandler Change;
		event EventHandler Executed;

		IDataSource			DataSource							{ get; set; }
		
		bool				SupportsEdits						{ get; }
		bool				HasLinks							{ get; }
		ArrayList			ErrorCollection						{ get; }
		int					ColumnLabelCount					{ get; }
		int					RowLabelCount						{ get; }
		int					RowCount							{ get; }
		int					ColumnCount							{ get; }
		bool				Valid								{ get; }
		bool				NoData								{ get; }
		ProgressManager		ProgressManager						{ get; set; }
		string				Caption								{ get; set; }
		string				DebugQueryInfo						{ get; }
		string				Summary								{ get; }
		RowColumnAttributes	LabelColumnAttributes				{ get; }
		RowColumnAttributes	DataColumnAttributes				{ get; }

		void				GetParameters(SortedList parameters);
		void				SetParameters(SortedList parameters);
		/// <summary>
		/// Column comes before row here and in UpdateCell and GetProtectionLevel. Swapping the
		/// arguments addresses a different cell.
		/// </summary>
		DataField			GetData(int column, int row);
		void				UpdateCell(int column, int row, object value);
		ProtectionLevel		GetProtectionLevel(int column, int Row);

		/// <summary>
		/// One overload is given the table the query belongs to; the other is not.
		/// </summary>
		DialogResult		ShowQueryDialog(QueryMode mode, DocTable table);
		DialogResult		ShowQueryDialog(QueryMode mode);

		/// <summary>
		/// DoAction, SupportsAction and ActionEnabled all take the same action and column and row
		/// ordinals, so they can be checked and run against one cell.
		/// </summary>
		void				DoAction(DataSetAction action, int ColumnOrdinal, int RowOrdinal, object data);
		bool				SupportsAction(DataSetAction action, int ColumnOrdinal, int RowOrdinal);
		bool				ActionEnabled(DataSetAction action, int ColumnOrdinal, int RowOrdinal);
		
		void				Execute();
		object[]			GetInfo(string request, params object[] parms);
		void				Fill();
	
	}

    /// <summary>
    /// Embedded is zero and is the value of an unset QueryMode.
    /// </summary>
    public enum QueryMode
	{
        Embedded,
		/// <summary>
		/// In investigation mode the user wishes to inspect the cell to obtain the information request specification, for investigation
		/// and debugging purposes, typically in a database query situtation. The user is not necessarily a database developer.
		/// </summary>
        Investigate,
        StandAlone,
        ADOMD,
        CellsQuery,
        Query,
        QueryExisting,
        ShowDialogLeaveOpen,
        View,
        CONFIGURE
        }
		
	#endregion
}
