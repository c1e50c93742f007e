using System;

namespace CYNEZA.Olap.Tools 
{
	/// <summary>
	/// Typed view of an Analysis Services connection string for the property grid; the keys are the
	/// lowercase names the provider reads.
	/// </summary>
	public class SQL2005ConnectionStringHelper : ConnectionStringHelper 
	{
		#region Members
		public enum SecurityProvider
		{
			NotSpecified,
			SSPI
		}
		#endregion

		#region Constructor
		/// <summary>
		/// A new empty string is given the provider MSOLAP.3 and integrated security, while an
		/// existing string is kept exactly as given.
		/// </summary>
		public SQL2005ConnectionStringHelper(string connectionString) : base(connectionString)
		{
			if ((connectionString == null) || (connectionString.Length == 0))
			{
				Provider = "MSOLAP.3";
				if (!m_keys.Contains("integrated security"))
				{
					this.IntegratedSecurity = SecurityProvider.SSPI;
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Controls the frequency (in milliseconds) of client/server synchronization
		/// The default is 10,000 milliseconds (10 seconds). When this property is set to a NULL value or 0 (zero), 
		/// automatic synchronization is turned off.Use any negative value to remove this attribute from the 
		/// connection string.
		/// </summary>
		[
			System.ComponentModel.Description("Controls the frequency (in milliseconds) of client/server synchronization\n\nThe default is 10,000 milliseconds (10 seconds). When this property is set to a NULL value or 0 (zero), automatic synchronization is turned off.Use any negative value to remove this attribute from the connection string."),
			System.ComponentModel.Category("Connection")
		]
		public int AutoSynchPeriod
		{
			// Here -1 means the key is absent, and a negative value written back removes the
			// key.
			get { return m_keys.Contains("auto synch period")? int.Parse(GetValue("auto synch period")): -1; }
			set 
			{
				if (value < 0)
				{
					this.Remove("auto synch period");
				}
				else
				{
					SetValue("auto synch period", value.ToString());
				}
			}
		}

		/// <summary>
		/// This property determines the amount of time (in seconds) that will elapse 
		/// before an unsuccessful connection times out and returns an error.
		/// </summary>
		[
			System.ComponentModel.Description("This property determines the amount of time (in seconds) that will elapse before an unsuccessful connection times out and returns an error."),
			System.ComponentModel.Category("Connection")
		]
		public int ConnectTimeout
		{
			get { return m_keys.Contains("connect timeout")? int.Parse(GetValue("connect timeout")): -1; }
			set { SetValue("connect timeout", value.ToString());}
		}

		/// <summary>
		/// This property determines the formation of member unique names.
		/// </summary>
		[
			System.ComponentModel.Description("This property determines the formation of member unique names."),
			System.ComponentModel.Category("Connection")
		]
		public int MdxCompatibility
		{
			// A missing key reads as 0; setting 0 removes the key, so the provider default
			// applies.
			get { return m_keys.Contains("mdx compatibility")? int.Parse(GetValue("mdx compatibility")): 0; }
			set 
			{
				// Only 0, 1 and 2 are accepted; anything else throws before the string changes.
				if ((value < 0) || (value > 2))
				{
					throw new Exception("Value must be between 0 and 2");
				}
				
				if (value == 0)
				{
					this.Remove("mdx compatibility");
				}
				else
				{
					SetValue("mdx compatibility", value.ToString());
				}
			}
		}

		[
			System.ComponentModel.Category("Special"),
			System.ComponentModel.Description("Indicates whether Integrated security should be used.")
		]
		public string Driver
		{
			get { return GetValue("driver"); }
			set 
			{ 
				// Only an empty value or ODBO in any letter case passes; a null value throws
				// NullReferenceException from ToLower.
				if ((value.ToLower() != "") && (value.ToLower() != "odbo"))
				{
					throw new ArgumentException("Value must be ODBO");
				}

				SetValue("driver", value.ToString());
			}
		}

		[
			System.ComponentModel.Category("Security"),
			System.ComponentModel.Description("Indicates whether Integrated security should be used.")
		]
		public SecurityProvider IntegratedSecurity
		{
			// The stored text must match an enum name, in any letter case, or Enum.Parse throws.
			get {	return m_keys.Contains("integrated security")? (SecurityProvider) Enum.Parse(typeof(SecurityProvider), GetValue("integrated security"), true) : SecurityProvider.NotSpecified; }
			set 
			{
				// Choosing SSPI removes the user id and password keys, so stored credentials do
				// not stay beside integrated security.
				if (value == SecurityProvider.SSPI)
				{
					if (m_keys.Contains("user id"))
					{
						Remove("user id");
					}

					if (m_keys.Contains("password"))
					{
						Remove("password");
					}
				}

				// NotSpecified removes the key and does not write the word, so reading it back
				// gives NotSpecified again.
				if (value == SecurityProvider.NotSpecified)
				{
					this.Remove("integrated security");
				}
				else
				{
					SetValue("integrated security", value.ToString());
				}
			}
		}

		/// <summary>
		/// This property specifies a valid user name that will be recognized by the user's computer, 
		/// such as a valid domain logon or local logon.
		/// </summary>
		[
			System.ComponentModel.Category("Security"),
			System.ComponentModel.Description("This property specifies a valid user name that will be recognized by the user's computer, such as a valid domain logon or local logon.")
		]
		public string UserID
		{
			get { return GetValue("user id"); }
			set { SetValue("user id", value); }
		}

		/// <summary>
		/// This property specifies a valid domain logon password.
		/// </summary>
		[
			System.ComponentModel.Category("Security"),
			System.ComponentModel.PasswordPropertyText(true),
			System.ComponentModel.Description("This property specifies a valid domain logon password.")
		]
		public string Password
		{
			get { return GetValue("password"); }
			set { SetValue("password", value); }
		}
		#endregion
	}
}
