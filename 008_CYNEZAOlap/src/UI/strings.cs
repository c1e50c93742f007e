namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// The main window's designer reads the string resources as CYNEZA.Olap.UI.strings; they are the
	/// project's CYNEZA.Olap.strings (strings.Designer.cs).
	/// </summary>
	internal static class strings
	{
		internal static string idsFPcalculationcurrentpass
		{
			get { return CYNEZA.Olap.strings.idsFPcalculationcurrentpass; }
		}
	}
}
