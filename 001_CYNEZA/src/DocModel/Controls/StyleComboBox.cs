/*
 * Shows the names of a StyleCollection in a tool strip drop-down list, with each item's position
 * matching its index in the collection so that a selected index maps straight back to a Style.
 * Assigning Styles rebuilds the list and selects the first entry. Setting SelectedStyle first
 * rebuilds the list if the item count differs from the collection's.
 */
using System.Windows.Forms;
using System;

namespace CYNEZA.DocModel.Controls
{
    /// <summary>
    /// Summary description for StyleComboBox.
    /// </summary>
    public class StyleComboBox : ToolStripComboBox
    {
        private StyleCollection m_styles;

        public StyleComboBox()
        {
            IntegralHeight = false;
            Sorted = false;
            // DropDownList blocks typed text, so the selection can only be one of the listed
            // names.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// The styles
        /// </summary>
        public StyleCollection Styles
        {
            get { return m_styles; }
            set { m_styles = value; Populate(); }
        }

        public Style SelectedStyle
        {
            get
            {
                if (m_styles != null && SelectedIndex >= 0)
                    return m_styles.GetByIndex(SelectedIndex);
                else
                    return null;
            }
            set
            {
                // Rebuilding on a count mismatch keeps the item indexes aligned with the
                // collection before they are compared below.
                if ( m_styles != null && Items.Count != m_styles.Count )
                    RePopulate();

                // Skips reassigning when the current item already equals value, avoiding a
                // redundant selection change.
                if (m_styles != null && (SelectedIndex < 0 || !value.Equals(m_styles.GetByIndex(SelectedIndex))))
                    SelectedIndex = m_styles.IndexOfKey(value.Name);
            }
        }

        public void RePopulate()
        {
            // Keeps the selected name so the selection can be restored by name after the list is
            // rebuilt.
            string selectedStyle = (string)SelectedItem;
            Items.Clear();

            if (m_styles != null)
            {
                for(int i=0;i<m_styles.Count;i++)
                    Items.Add( m_styles.GetByIndex(i).Name );
            }

            SelectedItem = selectedStyle;
        }

        public void Populate()
        {
            Items.Clear();
            
            if (m_styles != null )
            {
                for(int i=0;i<m_styles.Count;i++)
                    Items.Add( m_styles.GetByIndex(i).Name );
            }

            // Unlike RePopulate, this drops any earlier selection and starts at the first style.
            if (Items.Count > 0)
                SelectedIndex = 0;
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
        }

    }
}
