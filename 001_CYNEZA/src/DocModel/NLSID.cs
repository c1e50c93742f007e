namespace CYNEZA.DocModel
{
	/// <summary>
	/// Ids of the string table (NLS) known by name.
	/// </summary>
	public class NLSID
	{
		public const int GenericTable_StyleLabel = 35;
	}
}
