namespace CYNEZA.DocModel.DocTable 
{
	using System.Windows.Forms;
	using DocModel;
	using CYNEZA.DocModel;

	#region Enumerations

	/// <summary>
	/// Levels Enumeration
	/// </summary>
	public enum LevelIndent { None, Space, DoubleSpace, Dot }

	/// <summary>
	/// Enumeration which defines the style of OLAP navigation
	/// </summary>
	public enum NavigationStyle				
	{
		/// <summary>
		/// None is zero, so navigation is off when no style has been set.
		/// </summary>
		None,
		DrillOnly,
		All
	}
	#endregion
}
