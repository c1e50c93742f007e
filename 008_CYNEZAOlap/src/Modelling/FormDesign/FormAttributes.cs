/*
 * Holds a form's modeling permissions and its password protection, and saves both as XML. The two
 * interact: while the form is protected, every permission setter and ClearPassword throw, so
 * callers must Unprotect with the right password before changing them. The Allow getters return
 * fixed defaults whenever EnableModeling is false and consult the stored values only once modeling
 * is enabled. Save writes only values that differ from their defaults, plus a protectedMembers
 * child list, and Load reads them back onto the existing state. Changing ModelingActive makes the
 * investigator refresh its cellset.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using ADODB;

namespace CYNEZA.Olap.Modelling.FormDesign
{
    internal class FormAttributes
    {
        #region private variables

        /// <summary>
        /// Used only by the ModelingActive setter, to refresh the cellset.
        /// </summary>
        private Investigator m_investigator;
        /// <summary>
        /// Holds the Encrypt output of the password, never the plain text; null means no password.
        /// Load copies the saved text in unchanged, because Save wrote the encoded form.
        /// </summary>
        private string      m_password = null;
        /// <summary>
        /// While true, every Allow setter, EnableModeling and ClearPassword throw. EditModeOnStart
        /// and ModelingActive stay writable.
        /// </summary>
        private bool        m_protected = false;
        private bool        m_modelingActive = false;
        private bool        m_enableModeling = false;
        /// <summary>
        /// Stays null while empty: it is created on the first add and reset to null when the last
        /// member is removed. Save writes the list only when it is non-null.
        /// </summary>
        private ArrayList   m_protectedMembers = null;
        private bool        m_editModeOnStart = false;

        /// <summary>
        /// The stored defaults are true. Save writes the ones it persists only when they are false,
        /// and the getters ignore them while modeling is disabled.
        /// </summary>
        private bool        m_allowQueryCalculatedMembers = true;
        private bool        m_allowDataEntry = true;
        private bool        m_allowScriptUpdate = true;
        private bool        m_allowDimensionUpdate = true;
        private bool        m_allowNavigationRows = true;
        private bool        m_allowNavigationColumns = true;
        private bool        m_allowAddRemoveDimensions = true;

        #endregion


        #region constructor

        internal FormAttributes(Investigator investigator)
        {
            m_investigator = investigator;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Any non-null stored value counts as a password, whether Protect or Load set it.
        /// </summary>
        internal bool HasPassword
        {
            get
            {
                if(m_password == null)
                    return false;

                return true;

            }
        }

        /// <summary>
        /// Throws while the form is protected, so a password can only be cleared after Unprotect
        /// succeeds.
        /// </summary>
        internal void ClearPassword()
        {
            if (m_protected)
                throw (new Exception("Attempt to clear password when form is protected."));

            m_password = null;
        }

        #endregion


        #region private methods

        /// <summary>
        /// Turns each character into its code in uppercase hex, with no padding or separator, and
        /// joins them. For example, "Ab" gives 41 and 62, so the result is "4162". A null text
        /// throws NullReferenceException.
        /// </summary>
        private string Encrypt(string text)
        {
            string en = "";

            foreach(char c in text.ToCharArray())
            {
                en += ((int)c).ToString("X");
            }

            return en;
        }

        /// <summary>
        /// Compares encoded forms. It returns false whenever no password is stored, because Encrypt
        /// never returns null.
        /// </summary>
        internal bool CheckPassword(string text)
        {
            if (Encrypt(text) == m_password)
                return true;

            return false;
        }

        /// <summary>
        /// Turns protection on only when a password already exists. Otherwise it throws and leaves
        /// the form unprotected.
        /// </summary>
        internal void Protect()
        {
            if(m_password == null)
                throw(new Exception("FormAttributes::Protect() called when no password has been specified."));

            m_protected = true;
        }

        /// <summary>
        /// A null or empty password keeps any existing password and still sets protection. If no
        /// password is stored, the form becomes protected but Unprotect will accept any input.
        /// </summary>
        internal void Protect(string password)
        {
            if(password != null && password.Length > 0)
                m_password = Encrypt(password);
            m_protected = true;
        }

        /// <summary>
        /// Creates the list on first use and ignores duplicates. Names match by ordinary string
        /// equality, so case matters.
        /// </summary>
        internal void AddProtectedMember(string memberName)
        {
            if(m_protectedMembers == null)
                m_protectedMembers = new ArrayList();

            if(!m_protectedMembers.Contains(memberName))
                m_protectedMembers.Add(memberName);
        }

        /// <summary>
        /// Names not in the list are ignored. Removing the last one returns the list to null.
        /// </summary>
        internal void RemoveProtectedMember(string memberName)
        {
            if(m_protectedMembers == null)
                return;

            if(m_protectedMembers.Contains(memberName))
                m_protectedMembers.Remove(memberName);

            if(m_protectedMembers.Count == 0)
                m_protectedMembers = null;
        }


        /// <summary>
        /// A null list means no member is protected.
        /// </summary>
        internal bool IsMemberProtected(string memberName)
        {
            if(m_protectedMembers == null)
                return false;

            if(m_protectedMembers.Contains(memberName))
                return true;

            return false;
        }

        /// <summary>
        /// With no stored password, protection is lifted for any input and the method returns true.
        /// Otherwise the encoded input must equal the stored value; on a mismatch it returns false
        /// and the form stays protected.
        /// </summary>
        internal bool Unprotect(string password)
        {
            if(m_password == null)
            {
                m_protected = false;
                return true;
            }
            else
            {
                if(Encrypt(password) != m_password)
                    return false;
            }

            m_protected = false;
            return true;
        }

        /// <summary>
        /// Unlike the permission flags, this setter has no protection check.
        /// </summary>
        internal bool EditModeOnStart
        {
            get{ return m_editModeOnStart; }
            set
            {
                m_editModeOnStart = value;
            }
        }

        /// <summary>
        /// Read-only here; it changes only through Protect, Unprotect and Load.
        /// </summary>
        internal bool Protected
        {
            get{ return m_protected; }
        }

        /// <summary>
        /// Master switch for the Allow getters below: while it is false they return their fixed
        /// defaults instead of the stored values.
        /// </summary>
        internal bool EnableModeling
        {
            get{ return m_enableModeling; }
            set
            {
                if(m_protected)
                    throw(new Exception("FormAttributes - attempt to set attribute when form is protected."));


                m_enableModeling = value;
            }
        }
        /// <summary>
        /// Returns true when modeling is disabled, like the navigation and add/remove dimension
        /// getters.
        /// </summary>
        internal bool AllowQueryCalculatedMembers
        {
            get 
            {
                if (!m_enableModeling) return true;
                return m_allowQueryCalculatedMembers;
            }
            set
            {
                if (m_protected)
                    throw (new Exception("FormAttributes - attempt to set attribute when form is protected."));

                m_allowQueryCalculatedMembers = value;

            }
        }
        /// <summary>
        /// Reports false when modeling is disabled, like the script update and dimension update
        /// getters. CellProperties.Mdx reads this, so with modeling disabled it never forces the
        /// data-entry cell properties.
        /// </summary>
        internal bool AllowDataEntry
        {
            get 
            { 
                if (!m_enableModeling) return false;
                return m_allowDataEntry;
            }
            set
            {
                if (m_protected)
                    throw (new Exception("FormAttributes - attempt to set attribute when form is protected."));

                m_allowDataEntry = value;
            }
        }
        internal bool AllowScriptUpdate
        {
            get 
            { 
                if (!m_enableModeling) return false;
                return m_allowScriptUpdate; }
            set
            {
                if (m_protected)
                    throw (new Exception("FormAttributes - attempt to set attribute when form is protected."));

                m_allowScriptUpdate = value;
            }
        }
        internal bool AllowNavigationRows
        {
            get 
            { 
                if (!m_enableModeling) return true;
                return m_allowNavigationRows; }
            set
            {
                if (m_protected)
                    throw (new Exception("FormAttributes - attempt to set attribute when form is protected."));

                m_allowNavigationRows = value;
            }
        }
        internal bool AllowNavigationColumns
        {
            get 
            { 
                if (!m_enableModeling) return true;
                return m_allowNavigationColumns; }
            set
            {
                if (m_protected)
                    throw (new Exception("FormAttributes - attempt to set attribute when form is protected."));

                m_allowNavigationColumns = value;
            }
        }
        internal bool AllowAddRemoveDimensions
        {
            get 
            { 
                if (!m_enableModeling) return true;
                return m_allowAddRemoveDimensions; }
            set
            {
                if (m_protected)
                    throw (new Exception("FormAttributes - attempt to set attribute when form is protected."));

                m_allowAddRemoveDimensions = value;
            }
        }
        internal bool AllowDimensionUpdate
        {
            get
            {
                if (!m_enableModeling) return false;
                return m_allowDimensionUpdate; }
            set
            {
                if (m_protected)
                    throw (new Exception("FormAttributes - attempt to set attribute when form is protected."));

                m_allowDimensionUpdate = value;
            }
        }

        /// <summary>
        /// Every assignment, even of the same value, calls RefreshCellset(true) on the
        /// investigator. The setter has no protection check.
        /// </summary>
        internal bool ModelingActive
        {
            get { return m_modelingActive; }
            set
            {
                m_modelingActive = value;
                m_investigator.RefreshCellset(true);
            }
        }


        /// <summary>
        /// Writes only attributes that differ from their defaults: enableModeling when true,
        /// protected when true, password when present, and the persisted allow flags when false.
        /// Returns the same element it was given.
        /// </summary>
        internal XmlElement Save(XmlElement parent)
        {

            if (m_enableModeling == true)
            {
                parent.SetAttribute("enableModeling", m_enableModeling.ToString());
            }
            if (m_allowDataEntry == false)
            {
                parent.SetAttribute("allowDataEntry", m_allowDataEntry.ToString());
            }
            if (m_allowScriptUpdate == false)
            {
                parent.SetAttribute("allowScriptUpdate", m_allowScriptUpdate.ToString());
            }
            if (m_allowDimensionUpdate == false)
            {
                parent.SetAttribute("allowDimensionUpdate", m_allowDimensionUpdate.ToString());
            }
            if (m_protected == true)
            {
                parent.SetAttribute("protected", m_protected.ToString());
            }
            if (m_password != null)
            {
                // Saves the password in its stored encoded form, so Load can assign it back
                // directly.
                parent.SetAttribute("password", m_password.ToString());
            }
            if (m_allowAddRemoveDimensions == false)
            {
                parent.SetAttribute("allowAddRemoveDimensions", m_allowAddRemoveDimensions.ToString());
            }
            if (m_allowNavigationColumns == false)
            {
                parent.SetAttribute("allowNavigationColumns", m_allowNavigationColumns.ToString());
            }
            if (m_allowNavigationRows == false)
            {
                parent.SetAttribute("allowNavigationRows", m_allowNavigationRows.ToString());
            }

            // Appends a protectedMembers element after the existing children. It holds one member
            // element per name, in list order, each carrying the name as uniqueName.
            if(m_protectedMembers != null)
            {
                XmlElement pm = parent.OwnerDocument.CreateElement("protectedMembers");
                parent.InsertAfter(pm, parent.LastChild);
                for(int i=0; i<m_protectedMembers.Count; i++)
                {
                    XmlElement protectedMember = pm.OwnerDocument.CreateElement("member");
                    protectedMember.SetAttribute("uniqueName", (string)m_protectedMembers[i]);
                    pm.InsertAfter(protectedMember, pm.LastChild);
                }

            }
            return parent;
        }

        /// <summary>
        /// Applies saved attributes onto the current state. Unknown names are ignored and absent
        /// ones keep their current values. Boolean.Parse throws FormatException on text other than
        /// true or false.
        /// </summary>
        internal virtual void Load(XmlElement parent)
        {

            foreach (XmlAttribute att in parent.Attributes)
            {
                switch (att.Name)
                {
                    case "enableModeling":
                        m_enableModeling = Boolean.Parse(att.Value);
                        break;
                    case "allowDataEntry":
                        m_allowDataEntry = Boolean.Parse(att.Value);
                        break;
                    case "allowScriptUpdate":
                        m_allowScriptUpdate = Boolean.Parse(att.Value);
                        break;
                    case "allowDimensionUpdate":
                        m_allowDimensionUpdate = Boolean.Parse(att.Value);
                        break;
                    case "protected":
                        // Protection is set directly here, without Protect's password check.
                        m_protected = Boolean.Parse(att.Value);
                        break;
                    case "password":
                        m_password = att.Value;
                        break;
                    case "allowAddRemoveDimensions":
                        m_allowAddRemoveDimensions = Boolean.Parse(att.Value);
                        break;
                    case "allowNavigationColumns":
                        m_allowNavigationColumns = Boolean.Parse(att.Value);
                        break;
                    case "allowNavigationRows":
                        m_allowNavigationRows = Boolean.Parse(att.Value);
                        break;
                }
            }

            foreach (XmlElement child in parent.ChildNodes)
            {
                switch (child.Name)
                {
                    case "protectedMembers":
                        // Replaces any existing list rather than merging, so the loaded element
                        // fully defines the protected members.
                        if(m_protectedMembers == null)
                            m_protectedMembers = new ArrayList();
                        else
                            m_protectedMembers.Clear();

                        foreach(XmlElement member in child.ChildNodes)
                        {
                            m_protectedMembers.Add(member.GetAttribute("uniqueName"));
                        }
                        break;


                }
            }
        }

        #endregion

    }
}
