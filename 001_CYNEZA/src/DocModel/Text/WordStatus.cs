/*
 * Enumerates internal word status values, fixed explicitly at 0, 1 and 2.
 */
namespace CYNEZA.DocModel.Text 
{
	using CYNEZA.Common.Utils;
	using CYNEZA.DocModel;
	using CYNEZA.DocModel.DocTable;

	#region Enumerated Types

	internal enum WordStatus
	{
		OK = 0,
		SpellingError = 1,
		Ignore = 2
	}
	#endregion
}
