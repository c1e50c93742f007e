/*
 * Declares enumerations for log levels and support logging, plus an interface for recording undo
 * state.
 */
namespace CYNEZA.Common.Utils
{
	using System.Windows.Forms;

	#region Enumerations

	public enum CYNEZALogLevel
	{
		DisplayOnly = 0,
		DisplayAndLog = 1,
		LogSilent = 2,
		LogOnly = 3,
		/// <summary>
		/// Implicit numbering continues after LogOnly, so Fatal is 4 and Low is 11.
		/// </summary>
		Fatal,
		Critical,
		Error,
		Warning,
		Inform,
		Debug,
		Trace,
		Low
	}

	public enum SupportLogging
	{
		SendSilent,
		SendNotify,
		None
	}

	#endregion

	

	
	public interface IUndoRedo
	{
		UndoInfo SetState(string action, object stateInfo);
	}
}
