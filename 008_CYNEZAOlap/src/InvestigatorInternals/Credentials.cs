/*
 * A mutable holder for a user name, a password and an optional client value, which CredentialCache
 * stores per data source and updates through the setters.
 */
namespace CYNEZA.Olap.InvestigatorInternals
{
    internal class Credentials
    {
        private string m_userName;
        private string m_password;
        private string m_client;

        /// <summary>
        /// Leaves Client null; the cache uses this overload when it is given no client value.
        /// </summary>
        internal Credentials(string userName, string password)
        {
            m_userName = userName;
            m_password = password;
        }

        internal Credentials(string client, string userName, string password)
        {
            m_client = client;
            m_userName = userName;
            m_password = password;
        }

        internal string Client
        {
            get { return m_client; }
            set { m_client = value;}
        }
        internal string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }
        internal string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }


    }
}
