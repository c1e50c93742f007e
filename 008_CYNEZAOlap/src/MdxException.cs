using System;
using System.Resources;
using System.Reflection;

namespace CYNEZA.Olap
{
	/// <summary>
	/// Summary description for MdxException.
	/// </summary>
	public class MdxException : Exception
	{
		private string m_ID;
        private string m_message;

		public MdxException(string ID)
		{
			// Store the ID
			m_ID = ID;

			// Load the error message
            ResourceManager rm = new ResourceManager("CYNEZA.Olap.Resource", 
			this.GetType().Assembly);
			m_message = rm.GetString(ID);
		}

		public MdxException( string ID, string[] substitutes)
		{
			// Store the ID
			m_ID = ID;

			// Load the error message
			ResourceManager rm = new ResourceManager("CYNEZA.Olap.Resource", this.GetType().Assembly);
			m_message = rm.GetString(ID);

			// Do substitutions for %ns. That is %1s must be substituted with the
			// first element in the array substitutes; %2s with the second etc...
			for(int i=1; i<=substitutes.Length; i++)
			{
				// Replace is case-sensitive, so only upper-case markers such as %1S are filled. A
				// missing resource leaves m_message null, and Replace then throws.
				string searchFor = "%" + i.ToString() + "S";
				m_message = m_message.Replace(searchFor, substitutes[i-1]);
			}
		}
        public string ID
        {
            get
            {
                return m_ID;
            }
        }
        /// <summary>
        /// This overrides Exception.Message, so code reading Message through an
        /// Exception reference gets the loaded error message.
        /// </summary>
        public override string Message
        {
            get
            {
                return m_message;
            }
        }
        public override string ToString()
        {
            return m_message;
        }
	}
}
