/*
 * Event data that carries one character, set at construction and readable afterwards only through
 * Key.
 */
using System;

namespace CYNEZA.Olap.Mdx2
{
    internal class ItemSelectedArgs:EventArgs
    {
        private char m_key;

        internal ItemSelectedArgs(char key)
        {
            m_key = key;
        }

        internal char Key
        {
            get
            {
                return m_key;
            }
        }


    }
}
