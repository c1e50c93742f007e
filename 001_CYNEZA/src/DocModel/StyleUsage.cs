namespace CYNEZA.DocModel 
{
	using System;

	#region Enumerations

	/// <summary>
	/// Type of style
	/// </summary>
	public enum StyleUsage					
	{
		/// <summary>
		/// General is zero and is the usage of any style left unset.
		/// </summary>
		General,
		Special,
		Table,
		Text
	}
	#endregion
}
