/*
 * Wraps one optional Set and moves it to and from XML. Save adds a child element named after the
 * runtime type and lets the Set write itself inside it. Load reads that element's first child,
 * picks one of five Set subclasses by its full type name, and has it load itself. Mdx passes the
 * Set's expression through, or an empty string when there is none.
 */
using System.Xml;

namespace CYNEZA.Olap.AdvancedSelection
{
    public class AdvancedSelectionDefinition
    {
        /// <summary>
        /// Null until assigned or loaded, which is why Mdx and Save both check it first.
        /// </summary>
        Set m_set;

        public AdvancedSelectionDefinition()
        {
        }

        public Set Set
        {
            get
            {
                return m_set;
            }

            set
            {
                m_set = value;
            }
        }

        public AdvancedSelectionDefinition Clone()
        {
            AdvancedSelectionDefinition _clone = new AdvancedSelectionDefinition();
            return _clone;
        }

        /// <summary>
        /// With no Set this yields an empty string rather than null.
        /// </summary>
        public string Mdx
        {
            get
            {
                if (m_set != null)
                {
                    return m_set.Mdx;
                }
                else
                {
                    return "";
                }
            }
        }

        public XmlElement Save(XmlElement parent)
        {
            // GetType().ToString() gives the full type name, so a plain instance writes an element
            // named "CYNEZA.Olap.AdvancedSelection.AdvancedSelectionDefinition", and a subclass
            // would write its own name.
            XmlElement myElem = parent.OwnerDocument.CreateElement(this.GetType().ToString());
            // This appends the element as the parent's last child; when the parent is empty,
            // LastChild is null and XmlNode.InsertAfter puts the element at the start.
            parent.InsertAfter(myElem, parent.LastChild);

            if (this.Set != null)
            {
                // With no Set the element is written empty, and Load reads it back with no Set.
                this.Set.Save(myElem);
            }

            return myElem;
        }

        public void Load(XmlElement parent, string version, bool allowMessageBox)
        {
            string elemName;
            // Only the first child is read, and it must be an element named with the full type
            // name written by the matching Set's Save; an unknown name, or no child at all, leaves
            // the current Set unchanged.
            if (parent.FirstChild == null)
                return;
            // For a non-element first child such as text, Name is "#text", which matches no case.
            elemName = parent.FirstChild.Name;

            switch (elemName)
            {
                case "CYNEZA.Olap.AdvancedSelection.Ancestors":
                    Ancestors _ancestors = new Ancestors();
                    _ancestors.Load((XmlElement)parent.FirstChild, version, allowMessageBox);
                    // The field is replaced only after the child's Load returns, so an exception
                    // there keeps the previous Set.
                    m_set = _ancestors;
                    break;
                case "CYNEZA.Olap.AdvancedSelection.Descendants":
                    Descendants _descendants = new Descendants();
                    _descendants.Load((XmlElement)parent.FirstChild, version, allowMessageBox);
                    m_set = _descendants;
                    break;
                case "CYNEZA.Olap.AdvancedSelection.ParallelPeriod":
                    ParallelPeriod _parallelPeriod = new ParallelPeriod();
                    _parallelPeriod.Load((XmlElement)parent.FirstChild, version, allowMessageBox);
                    m_set = _parallelPeriod;
                    break;
                case "CYNEZA.Olap.AdvancedSelection.PeriodsToDate":
                    PeriodsToDate _periodsToDate = new PeriodsToDate();
                    _periodsToDate.Load((XmlElement)parent.FirstChild, version, allowMessageBox);
                    m_set = _periodsToDate;
                    break;
                case "CYNEZA.Olap.AdvancedSelection.Lag":
                    Lag _lag = new Lag();
                    _lag.Load((XmlElement)parent.FirstChild, version, allowMessageBox);
                    m_set = _lag;
                    break;
            }
        }
    }
}
