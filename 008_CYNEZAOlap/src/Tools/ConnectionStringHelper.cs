/*
 * Parses a connection string of name=value pairs into two parallel lists, one of lower-cased keys
 * and one of values, lets callers read and change entries by name, and rebuilds the string on
 * demand. Every change made through SetValue or Remove raises the Changed event. Two serialized
 * forms exist: one for connecting and one for saving, where the saved form masks credentials and
 * omits some entries. ShowConnectionDialog picks an editing dialog by provider and hands it the
 * current string.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace CYNEZA.Olap.Tools
{
	/// <summary>
	/// This helper class is used to manage connection strings
	/// A connection string is a N=V; ... list
	/// 
	/// It can be build as follows:
	///     ConnectionStringHelper cs = new ConnectionStringHelper(connectionString);
	///     cs.DataSource = "Server";
	/// 
	/// It also includes a ShowConnectionDialog that displays a connection dialog matching the provider,
	/// which allows users to select the server, database and user name.
	/// </summary>
	public class ConnectionStringHelper
	{
		#region Connection String Building

		/// <summary>
		/// Raised after every SetValue and every Remove call, even when Remove finds no matching
		/// key.
		/// </summary>
		internal event EventHandler Changed;
		protected  void InvokeChange() {
			if(Changed != null) {
				Changed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Kept index-aligned with m_values, so every insert or removal must touch both lists at
		/// the same position.
		/// </summary>
		protected ArrayList m_keys = new ArrayList();
		protected ArrayList m_values = new ArrayList();

		public ConnectionStringHelper(string connectionString)
		{
			if(connectionString != null){
				// Splits on ';', '?' and '&' so that the separators written by ConnectionString
				// can be read back.
				string[] parts = connectionString.Split(new char[] {';', '?', '&'});
				for(int i=0;i<parts.Length;i++){
					// Whitespace-only segments are skipped; an empty trim-character array trims
					// whitespace.
					if(parts[i].TrimStart(new char[]{}).TrimEnd(new char[]{}).Length > 0){
						string[] components = parts[i].Split(new char[] {'='});
						// Keys are lower-cased so that the lower-case names used by the properties
						// match. Duplicate keys are all kept.
						string key = components[0].TrimEnd(new char[]{}).TrimStart(new char[]{}).ToLower();
						// A segment with no '=' is stored with a null value, which makes Valid
						// return false.
						string val = null;
						if(components.Length > 1){
							val = components[1].TrimEnd(new char[]{}).TrimStart(new char[]{});
						}
						m_keys.Add(key);
						m_values.Add(val);
                    }
                }
            }
        }

		/// <summary>
		/// False if any stored key has a null or empty value, or if no data source entry exists.
		/// </summary>
		public bool Valid 
		{
			get
			{
				for(int i=0;i<m_keys.Count;i++){
					if(m_values[i] == null || ((string)m_values[i]) == ""){
						return false;
					}
				}
				if(DataSource == null){
					return false;
				}
				return true;
			}
		}

		[Category("Basic")]
		[Description("The name of the provider\n\nFor SQL Server 2005 Analysis Services this value is always MSOLAP.3")]
		public string Provider
		{
			get
			{
				return GetValue("provider");
			}
			set
			{
				SetValue("provider", value);
			}
		}

		[Category("Basic")]
		[Description("This property is used to set the name of the initial database (also known as the catalog) of a data source during connection.")]
		public string InitialCatalog
		{
			get 
			{
				return GetValue("initial catalog");
			}
			set
			{
				SetValue("initial catalog", value);
			}
		}

		[Category("Basic")]
		[Description("This property is used to set the name of the server computer or local cube file.")]
		public string DataSource
		{
			get 
			{
				return GetValue("data source");
			}
			set
			{
				SetValue("data source", value);
			}
		}

		internal string GetValue(string name) {

			// IndexOf returns the first match, so with duplicate keys only the earliest value is
			// seen.
			int x = m_keys.IndexOf(name);
			if(x >= 0){
				return (string)m_values[x];
			}
			return null;
		}

		internal void SetValue(string name, string value){
			// A blank user id or password is replaced by a row of asterisks rather than stored
			// empty.
			if(name == "user id" || name == "password"){
				if(value == null || value.Trim() == ""){
					value = "**********";
				}
			}

			int x = m_keys.IndexOf(name);
			if(x >= 0){
				m_values[x] = value;
			} else {
				// A new provider entry goes to the front, so it is written first when the string
				// is rebuilt.
				if(name == "provider"){
					m_keys.Insert(0, name);
					m_values.Insert(0, value);
				} else {
					m_keys.Add(name);
					m_values.Add(value);
				}
			}
			InvokeChange();
		}

		internal void Remove(string key)
		{
			int x = m_keys.IndexOf(key);
			if(x>= 0){
				m_keys.RemoveAt(x);
				m_values.RemoveAt(x);
			}
			// Raised even when no key was removed.
			InvokeChange();
		}

		[Browsable(false)]
		internal string ConnectionString
		{
			get
			{
				string ConnectionString = "";
				for(int i=0;i<m_keys.Count;i++){
					if(i>0){
						// SAP entries are joined with '?' before the client and '&' before the
						// user, password and language. Every other key is preceded by "; ". For
						// example, provider=MSOLAP.3 and data source=srv give "provider=MSOLAP.3;
						// data source=srv".
						if((string) m_keys[i] == "sap-client"){
							ConnectionString = ConnectionString + "?";
						} 
						else if((string) m_keys[i] == "sap-user"){
							ConnectionString = ConnectionString + "&";
						}
						else if((string) m_keys[i] == "sap-password"){
							ConnectionString = ConnectionString + "&";
						}
						else if((string) m_keys[i] == "sap-language"){
							ConnectionString = ConnectionString + "&";
						}
						else
						{
							ConnectionString = ConnectionString + "; ";
						}
					}
              
					// A key with a null value still gets its separator but no name=value text.
					if(m_values[i] != null){
						ConnectionString = ConnectionString + ((string)m_keys[i]) + "=" + ((string)m_values[i]);
					}

				}
				return ConnectionString;
			}

		}

		internal string SaveConnectionString
		{
			get
			{
				string ConnectionString = "";
				for(int i=0;i<m_keys.Count;i++){
					if(i>0){
						// Unlike ConnectionString, no separator is written before the SAP user,
						// password or language.
						if((string) m_keys[i] == "sap-client"){
							ConnectionString = ConnectionString + "?";
						} 
						else if((string) m_keys[i] == "sap-user"){
							ConnectionString = ConnectionString;
						}
						else if((string) m_keys[i] == "sap-password"){
							ConnectionString = ConnectionString;
						}
						else if((string) m_keys[i] == "sap-language"){
							ConnectionString = ConnectionString;
						}
						else
						{
							ConnectionString = ConnectionString + "; ";
						}
					}
              
					// The SAP user, password and language entries are left out entirely, and user
					// id and password are written as asterisks.
					if(m_values[i] != null
						&&(string) m_keys[i] != "sap-user"
						&&(string) m_keys[i] != "sap-password"
						&&(string) m_keys[i] != "sap-language"){
						if ((string)m_keys[i] == "user id" || (string)m_keys[i] == "password")
							ConnectionString = ConnectionString + ((string)m_keys[i]) + "=" + "**********";
						else
							ConnectionString = ConnectionString + ((string)m_keys[i]) + "=" + ((string)m_values[i]);
					}

				}
				return ConnectionString;
			}

		}

		#endregion

		#region Connection Dialog

		/// <summary>
		/// Use a connection dialog to edit the connection string
		/// 
		/// Note: a connection string helper object will be returned.  This object is the
		///       dialog's connection string helper when the dialog is confirmed, otherwise this object
		/// </summary>
		/// <returns>A connection string helper</returns>
		public ConnectionStringHelper ShowConnectionDialog() {

            // Provider names are matched case-insensitively by upper-casing. A missing provider
            // falls through to the generic dialog.
            string provider = "";
			if(Provider != null){
				provider = Provider.ToUpper();
			}
			switch(provider)
			{
				case "MSOLAP.3":
					// SQL Server 2005 Analysis Services 
					SQL2005ConnectionDialog dlgsql = new SQL2005ConnectionDialog(ConnectionString);
					// Each dialog is built from the current serialized string. Only an OK result
					// returns the dialog's helper; any other result returns this unchanged object.
					if(dlgsql.ShowDialog() == DialogResult.OK){
						return dlgsql.ConnectionStringHelper;
					}
					break;

				case "MSOLAP.4":
					// SQL Server 2008 Analysis Services 
					SQL2008ConnectionDialog dlgsql2008 = new SQL2008ConnectionDialog(ConnectionString);
					if(dlgsql2008.ShowDialog() == DialogResult.OK){
						return dlgsql2008.ConnectionStringHelper;
					}
					break;

				default:

					// All other providers just use the generic connection string
					// builder dialog

					ConnectionStringDialog dlg = new ConnectionStringDialog(ConnectionString);
					if(dlg.ShowDialog() == DialogResult.OK){
						return dlg.ConnectionStringHelper;
					}
					break;
			}

			return this;
		}
		#endregion
	}
}
