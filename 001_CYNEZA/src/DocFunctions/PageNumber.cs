/*
 * A document function that returns the owning document's current page number as a string.
 */
using System;
using System.Xml.Serialization;
using CYNEZA.DocModel;

namespace CYNEZA.DocFunctions
{
    public class PageNumber : Function
    {
        Section m_section;

        public PageNumber(Section section)
        {
            m_section = section;
        }

        public override object Evaluate()
        {
            // The page number is read fresh on every call, so it follows the page counter at
            // evaluation time.
            return m_section.Document.PageNo.ToString();
        }

        public override Type ReturnType()
        {
            return typeof(string);
        }
    }
}
