/*
 * Exception carrying the DocTable whose data overflowed, so a handler can read it from Table.
 */
using System;
namespace CYNEZA.DocModel.DocTable
{
    public class DataOverflowException : Exception
    {
        private DocTable m_table;

        public DataOverflowException(DocTable table)
        {
            m_table = table;
        }

        public DocTable Table
        {
            get { return m_table; }
        }
    }

}
