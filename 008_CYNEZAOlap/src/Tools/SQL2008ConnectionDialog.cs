namespace CYNEZA.Olap.Tools
{
	/// <summary>
	/// Edits a SQL Server 2008 Analysis Services connection string through the typed properties of
	/// SQL2008ConnectionStringHelper, in the dialog of its 2005 twin.
	/// </summary>
	internal class SQL2008ConnectionDialog : SQL2005ConnectionDialog
	{
		/// <summary>
		/// A null or empty string starts a new connection string (see SQL2008ConnectionStringHelper).
		/// </summary>
		public SQL2008ConnectionDialog(string connectionString)
			: base(new SQL2008ConnectionStringHelper(connectionString), "SQL Server 2008 Analysis Services Connection")
		{
		}
	}
}
