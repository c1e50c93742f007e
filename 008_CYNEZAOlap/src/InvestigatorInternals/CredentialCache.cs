/*
 * Stores a user name, a password and optionally a client value for each data source, in one static
 * sorted list shared by every caller. Each method parses the connection string with
 * ConnectionStringHelper and keys only on its DataSource, so connection strings that differ only
 * in other settings share one entry. Set creates an entry or overwrites the existing object in
 * place, Get returns that same object or null, and Clear removes it if present.
 */
using System.Collections.Generic;
using System.Net;

namespace CYNEZA.Olap.InvestigatorInternals
{
    internal class CredentialCache
    {
        /// <summary>
        /// Keyed by data source, each value is the one Credentials instance that GetCredentials
        /// hands out, so later in-place updates are visible through references obtained earlier.
        /// </summary>
        private static SortedList<string, Credentials> m_credentials = new SortedList<string, Credentials>();

        internal static Credentials GetCredentials(string connectionString)
        {
            Tools.ConnectionStringHelper hlpr = new CYNEZA.Olap.Tools.ConnectionStringHelper(connectionString);

            if (m_credentials.ContainsKey(hlpr.DataSource))
            {
                return m_credentials[hlpr.DataSource];
            }
            return null; 
        }
        internal static void ClearCredentials(string connectionString)
        {
            Tools.ConnectionStringHelper hlpr = new CYNEZA.Olap.Tools.ConnectionStringHelper(connectionString);

            if (m_credentials.ContainsKey(hlpr.DataSource))
                m_credentials.Remove(hlpr.DataSource);
        }

        internal static void SetCredentials(string connectionString, string userName, string password)
        {
            Tools.ConnectionStringHelper hlpr = new CYNEZA.Olap.Tools.ConnectionStringHelper(connectionString);

            if (m_credentials.ContainsKey(hlpr.DataSource))
            {
                // The existing instance is changed rather than replaced, which keeps objects
                // already returned by GetCredentials in sync; this overload leaves Client as it
                // was.
                m_credentials[hlpr.DataSource].UserName = userName;
                m_credentials[hlpr.DataSource].Password = password;
            }
            else
            {
                m_credentials.Add(hlpr.DataSource, new Credentials(userName, password));
            }
        }

        internal static void SetCredentials(string connectionString, string client, string userName, string password)
        {
            Tools.ConnectionStringHelper hlpr = new CYNEZA.Olap.Tools.ConnectionStringHelper(connectionString);

            if (m_credentials.ContainsKey(hlpr.DataSource))
            {
                m_credentials[hlpr.DataSource].Client = client;
                m_credentials[hlpr.DataSource].UserName = userName;
                m_credentials[hlpr.DataSource].Password = password;
            }
            else
            {
                m_credentials.Add(hlpr.DataSource, new Credentials(client, userName, password));
            }
        }
    }
}
