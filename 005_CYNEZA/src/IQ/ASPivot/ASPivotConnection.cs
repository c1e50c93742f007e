/*
 * Wraps an ADOMD.NET connection as a Reporting Services data extension connection. Credentials set
 * through the properties are joined to the connection string only when Open runs. For a SAP URL
 * they go as URL query parameters, and otherwise as key/value pairs. A flag makes repeated Open or
 * Close calls do nothing. SetConfiguration sets Licensed from CustomerName and LicenseKey elements
 * in the extension's configuration XML, or from registry values when no configuration is given.
 * CreateCommand passes this object to ASPivotCommand, and GetASPivotConnection exposes the wrapped
 * connection within the assembly.
 */
namespace CYNEZA.IQ.ASPivot
{
	using System;
	using System.Data.SqlClient;
	using System.Xml;
	
	using CYNEZA.License;
	
	using Microsoft.AnalysisServices.AdomdClient;
	using Microsoft.ReportingServices.DataProcessing;
	using Microsoft.ReportingServices.Interfaces;
	using Microsoft.Win32;

	public class ASPivotConnection : IDbConnectionExtension
	{
		private string m_conn;
		public ASPivotConnection()
		{
		}

		public ASPivotConnection(string conn)
		{
			m_conn = conn;
		}

        private string m_impersonate = null;
		public string Impersonate
		{
            set
            {
                m_impersonate = value;
            }
		}

        /// <summary>
        /// Defaults to true, so non-SAP connections get SSPI unless this is cleared before Open.
        /// </summary>
        private bool m_integratedSecurity = true;
        public bool IntegratedSecurity
        {
            get
            {
                return m_integratedSecurity;
            }

            set
            {
                m_integratedSecurity = value;
            }
        }

        private string m_password = null;
		public string Password
		{
            set
            {
                m_password = value;
            }
		}

        private string m_userName = null;

		public string UserName
		{
			set
			{
				m_userName = value;
			}
		}

		private bool m_licensed = false;
		public bool Licensed
		{
			get
			{
				return m_licensed;
			}
		}

		#region IDbConnection Members

		string IDbConnection.ConnectionString
		{
			get
			{
				return m_conn;
			}
			set
			{
				m_conn = value;
			}
		}

		int IDbConnection.ConnectionTimeout
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Created with the object but given its connection string only inside Open, so State
		/// reports the wrapped connection's own state.
		/// </summary>
		private AdomdConnection m_AdoMdConn = new AdomdConnection();

		public System.Data.ConnectionState State
		{
			get
			{
				return m_AdoMdConn.State;
			}
		}

		IDbTransaction IDbConnection.BeginTransaction()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Set only after a successful Open. If Open throws, the flag stays false and a later Open
		/// retries with the current property values.
		/// </summary>
		private bool m_connectionOpened = false;

		void IDbConnection.Open()
		{
			if (!m_connectionOpened)
			{
                string connectionString = m_conn;
                // The "/sap/" test ignores case. User and password are escaped and joined with
                // '&', so the stored URL must already carry a query part. IntegratedSecurity plays
                // no part on this path. A null connection string throws at ToLower.
                if (connectionString.ToLower().Contains("/sap/"))
                {
                    // SAP
                    if (m_userName != null)
                    {
                        connectionString = connectionString + "&sap-user=" + Uri.EscapeDataString(m_userName);
                    }
                    if (m_password != null)
                    {
                        connectionString = connectionString + "&sap-password=" + Uri.EscapeDataString(m_password);
                    }
                }
                else
                {
                    // SSPI is added as plain text. AppendKeyValuePair then adds "User Name" and
                    // "Password", quoting values that need it, so a ';' in a password cannot split
                    // the string.
                    if (m_integratedSecurity)
                    {
                        connectionString = connectionString + "; Integrated Security=SSPI";
                    }
                    System.Text.StringBuilder builder = new System.Text.StringBuilder(connectionString);
                    if (m_userName != null)
                    {
                        System.Data.Common.DbConnectionStringBuilder.AppendKeyValuePair(builder, "User Name", m_userName);
                    }
                    if (m_password != null)
                    {
                        System.Data.Common.DbConnectionStringBuilder.AppendKeyValuePair(builder, "Password", m_password);
                    }
                    connectionString = builder.ToString();
                }
                m_AdoMdConn.ConnectionString = connectionString;
                m_AdoMdConn.Open();
                m_connectionOpened = true;
			}
		}

		/// <summary>
		/// The flag is cleared even when nothing was open, so Close can be called any number of
		/// times.
		/// </summary>
		void IDbConnection.Close()
		{
			if(m_connectionOpened)
				m_AdoMdConn.Close();

			m_connectionOpened = false;
		}

		IDbCommand IDbConnection.CreateCommand()
		{
			return new ASPivotCommand(this);
		}

		#endregion

		#region IExtension Members
		string m_locName = "IQ - Analysis Services Pivoted Data";
		string IExtension.LocalizedName
		{
			get
			{
				return m_locName;
			}
		}

		/// <summary>
		/// Element names are compared case-insensitively, and each value is the element's first
		/// child text. An empty element has no first child, and the exception is swallowed by the
		/// catch, leaving Licensed false. Configuration keys are checked against product index 13.
		/// </summary>
		void IExtension.SetConfiguration(string configuration)
		{
			string custname=null, key=null;
			if(configuration != null && configuration.Length > 0)
			{
				//license info may be included in the configuration info for the RS extension
				//All I'm interested in is CustomerName and LicenseKey!
				try
                {
					XmlDocument cnfg = new XmlDocument();
					cnfg.LoadXml(configuration);
					XmlElement docElem = cnfg.DocumentElement;
					foreach(XmlNode node in docElem)
					{
						if(node.Name.ToLower() == "customername")
                        {
							custname = node.FirstChild.Value;
                        }
						else if(node.Name.ToLower() == "licensekey")
                        {
							key = node.FirstChild.Value;
                        }
					}
					if(custname != null && key != null)
                    {
                        // Calls License.Key.ValidateKey() which checks the key and sets the licence to valid if it is.
                        m_licensed = Key.ValidateKey(custname, key, 13);
                    }
				} catch {}
			} else {
                // Try to load a the full licence from the registry!
                RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\seldaTix Limited\\Elralia Olap Controls");
                // The Wow6432Node path is tried when the plain path is missing, in the same way as
                // Key.OpenProductKey.
                if (rk == null) {
                    // Not found, try the WoW64 version of the registry.
                    rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\seldaTix Limited\\Elralia Olap Controls");
                }
                if (rk != null && rk.GetValue("CustomerName") != null && rk.GetValue("CustomerName") != null) {
                    custname = (string)rk.GetValue("CustomerName");
                    if (rk.GetValue("LicenseKey") != null) {
                        key = (string)rk.GetValue("LicenseKey");
                    }
                }
                if (!m_licensed) {
                    // Try to load the trial licence from the registry.
                    RegistryKey rk2 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\seldaTix Limited\\Elralia Query", true);
                    if (rk2 == null) {
                        // Not found, try the WoW64 version of the registry.
                        rk2 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\seldaTix Limited\\Elralia Query", true);
                    }
                    if (rk2 != null) {
                        // When CustomerName is present, only a stored LicenseKey can license,
                        // checked with product index 6. The evaluation date is consulted only when
                        // CustomerName is absent.
                        if (rk2.GetValue("CustomerName") != null) {
                            custname = (string)rk2.GetValue("CustomerName");
                            if (rk2.GetValue("LicenseKey") != null) {
                                key = (string)rk2.GetValue("LicenseKey");
                                m_licensed = Key.ValidateKey(custname, key, 6);
                            }
                        }
                        else {
                            // Check for the 30 day eval key in the Query registry.
                            if (rk2.GetValue("ID") != null) {
                                // ID holds a date from Key.EncodeDate. Licensed becomes true while
                                // now is within 30 days of it, measured from midnight of that
                                // date.
                                string encodedDate = (string)rk2.GetValue("ID");
                                DateTime expiryDate = Key.DecodeDate(encodedDate);
                                if ((expiryDate + new TimeSpan(30, 0, 0, 0)) > DateTime.Now) {
                                    m_licensed = true;
                                }
                            }
                        }
                    }
                }


			}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposes the wrapped connection. The open flag is not reset.
		/// </summary>
		void IDisposable.Dispose()
		{
			m_AdoMdConn.Dispose();
		}

		#endregion
		internal AdomdConnection GetASPivotConnection
		{
			get
			{
				return m_AdoMdConn;
			}
		}

	}

}
