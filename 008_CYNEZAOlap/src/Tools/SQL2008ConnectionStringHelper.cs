/*
 * Exposes named connection-string keys as typed properties with property-grid attributes, and maps
 * special values to removal of a key. A key that is absent reads as -1, 0 or NotSpecified
 * depending on the property, and setting some sentinel values removes the key instead of storing
 * it.
 */
using System;

namespace CYNEZA.Olap.Tools
{
	public class SQL2008ConnectionStringHelper : ConnectionStringHelper
	{
		/// <summary>
		/// Defaults are applied only for a null or empty string: the provider is set, and SSPI is
		/// chosen unless an integrated security key already exists. A non-empty string is kept
		/// exactly as parsed by the base class.
		/// </summary>
		public SQL2008ConnectionStringHelper(string connectionString) : base(connectionString)
		{
			if(connectionString == null || connectionString.Length == 0)
			{
				Provider = "MSOLAP.4";

				if (!m_keys.Contains("integrated security"))
				{
					IntegratedSecurity = SecurityProvider.SSPI;
				}
			}
		}

		#region Connection Properties
		[System.ComponentModel.Category("Connection")]
		[System.ComponentModel.Description("Controls the frequency (in milliseconds) of client/server synchronization\n\nThe default is 10,000 milliseconds (10 seconds). When this property is set to a NULL value or 0 (zero), automatic synchronization is turned off.Use any negative value to remove this attribute from the connection string.")]
		public int AutoSynchPeriod
		{
			get
			{
				if(!m_keys.Contains("auto synch period"))
					return -1;

				return Int32.Parse(GetValue("auto synch period"));
			}
			set
			{
				// A negative value removes the key, but zero is stored as "0". Reading returns -1
				// whenever the key is absent, and Int32.Parse throws if the stored text is not a
				// number.
				if(value < 0)
					Remove("auto synch period");
				else
					SetValue("auto synch period", value.ToString());
			}
		}

		[System.ComponentModel.Description("This property determines the amount of time (in seconds) that will elapse before an unsuccessful connection times out and returns an error.")]
		[System.ComponentModel.Category("Connection")]
		public int ConnectTimeout
		{
			get
			{
				if(!m_keys.Contains("connect timeout"))
					return -1;

				return Int32.Parse(GetValue("connect timeout"));
			}
			set
			{
				// Every value is stored, including negative ones; the -1 returned for an absent
				// key is never written back.
				SetValue("connect timeout", value.ToString());
			}
		}

		[System.ComponentModel.Description("This property determines the formation of member unique names.")]
		[System.ComponentModel.Category("Connection")]
		public int MdxCompatibility
		{
			get
			{
				if(!m_keys.Contains("mdx compatibility"))
					return 0;

				return Int32.Parse(GetValue("mdx compatibility"));
			}
			set
			{
				// Only 0, 1 and 2 are accepted. Storing 0 removes the key, so reading an absent
				// key and reading a stored 0 both give 0.
				if(value < 0 || value > 2)
					throw new System.Exception("Value must be between 0 and 2");

				if(value == 0)
					Remove("mdx compatibility");
				else
					SetValue("mdx compatibility", value.ToString());
			}
		}
		#endregion

		[System.ComponentModel.Description("Indicates whether Integrated security should be used.")]
		[System.ComponentModel.Category("Special")]
		public string Driver
		{
			get
			{
				return GetValue("driver");
			}
			set
			{
				// The check ignores case, so "ODBO" and "odbo" both pass, as does an empty string.
				if(value.ToLower() != "" && value.ToLower() != "odbo")
					throw new System.ArgumentException("Value must be ODBO");
				else
					SetValue("driver", value.ToString());
			}
		}

		#region Security Properties

		[System.ComponentModel.Description("Indicates whether Integrated security should be used.")]
		[System.ComponentModel.Category("Security")]
		public SecurityProvider IntegratedSecurity
		{
			get
			{
				if(m_keys.Contains("integrated security"))
					return (SecurityProvider)Enum.Parse(typeof(SecurityProvider), GetValue("integrated security"), true);
				else
					return SecurityProvider.NotSpecified;
			}
			set
			{
				// Choosing SSPI removes any stored user id and password, so the string does not
				// carry both kinds of credentials.
				if(value == SecurityProvider.SSPI)
				{
					if(m_keys.Contains("user id"))
						Remove("user id");

					if(m_keys.Contains("password"))
						Remove("password");
				}

				// NotSpecified removes the key, which matches the getter's result when the key is
				// absent.
				if(value == SecurityProvider.NotSpecified)
					Remove("integrated security");
				else
					SetValue("integrated security", value.ToString());
			}
		}

		[System.ComponentModel.Description("This property specifies a valid user name that will be recognized by the user's computer, such as a valid domain logon or local logon.")]
		[System.ComponentModel.Category("Security")]
		public string UserID
		{
			get
			{
				return GetValue("user id");
			}
			set
			{
				SetValue("user id", value);
			}
		}

		[System.ComponentModel.Description("This property specifies a valid domain logon password.")]
		[System.ComponentModel.Category("Security")]
		[System.ComponentModel.PasswordPropertyText(true)]
		public string Password
		{
			get
			{
				return GetValue("password");
			}
			set
			{
				SetValue("password", value);
			}
		}
		#endregion

		public enum SecurityProvider
		{
			NotSpecified, SSPI
		}
	}
}
