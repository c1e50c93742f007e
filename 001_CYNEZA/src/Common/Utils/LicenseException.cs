using System;

namespace CYNEZA.Common.Utils
{
	/// <summary>
	/// Raised on licensing errors.
	/// </summary>
	public class LicenseException:Exception
	{
		/// <summary>
		/// The message goes to the base constructor, so Exception.Message returns it.
		/// </summary>
		public LicenseException(string message):base(message)
		{
		}
	}
}
