/*
 * Records which OLAP cell properties a query should request, saves that choice as XML attributes,
 * and builds the MDX CELL PROPERTIES clause from it. Each setter stores its flag and then calls
 * SetValue, which keeps the read-only Value flag true whenever any other flag is on. Save and Load
 * write and read one attribute per flag on an element the caller supplies. Mdx combines the flags
 * with the modeling state read through the investigator's FormAttributes, and that state can add
 * FORMATTED_VALUE, UPDATEABLE and VALUE even when their own flags are off.
 */
using System.Xml;
using System.ComponentModel;

namespace CYNEZA.Olap
{
    public class CellProperties
    {
        #region private variables

        /// <summary>
        /// Only Mdx uses this reference, to read the modeling state through its FormAttributes, so
        /// it must be set before Mdx is read.
        /// </summary>
        private Investigator    m_investigator;
        /// <summary>
        /// All twelve flags start false, so a new instance yields an empty Mdx string unless
        /// modeling and data entry are both active.
        /// </summary>
        private bool            m_actionType = false;
        private bool            m_backgroundColor = false;
        private bool            m_cellOrdinal = false;
        private bool            m_fontFlags = false;
        private bool            m_fontName = false;
        private bool            m_fontSize = false;
        private bool            m_foregroundColor = false;
        private bool            m_formatString = false;
        private bool            m_formattedValue = false;
        private bool            m_language = false;
        private bool            m_updateable = false;
        /// <summary>
        /// Derived flag: SetValue recomputes it after each setter, or Load takes it directly from
        /// the saved attribute; no public setter writes it.
        /// </summary>
        private bool            m_value = false;

        #endregion
        
        #region constructors

        public CellProperties(Investigator investigator)
        {
            m_investigator = investigator;
        }


        #endregion
        #region public properties

        /// <summary>
        /// Each flag below maps to one MDX keyword in Mdx. Description and Category are read by a
        /// property grid to show the flag.
        /// </summary>
        [Description("Returns the ACTION_TYPE property indicating the actions available on a cell.")]
        [Category("Misc")]
        public bool ActionType
        {
            get{ return m_actionType; }
            set
            {
                m_actionType = value;
                // Recompute Value after the change. Every setter below repeats this call; without
                // it Value would keep its old state, for example staying true after the last flag
                // is cleared.
                SetValue();
            }
        }

        [Description("Returns the BACK_COLOR property indicating the prefered background color for the cell.")]
        [Category("Formatting")]
        public bool BackgroundColor
        {
            get{ return m_backgroundColor; }
            set
            {
                m_backgroundColor = value;
                SetValue();
            }
        }

        [Description("Returns the CELL_ORDINAL property indicating the location of the cell within the cellset.")]
        [Category("Misc")]
        public bool CellOrdinal
        {
            get{ return m_cellOrdinal; }
            set
            {
                m_cellOrdinal = value;
                SetValue();
            }
        }

        [Description("Returns the FONT_FLAGS property indicating the font attributes of the cell.")]
        [Category("Formatting")]
        public bool FontFlags
        {
            get{ return m_fontFlags; }
            set
            {
                m_fontFlags = value;
                SetValue();
            }
        }

        [Description("Returns the FONT_NAME property indicating the font that should be used when displaying the cell.")]
        [Category("Formatting")]
        public bool FontName
        {
            get{ return m_fontName; }
            set
            {
                m_fontName = value;
                SetValue();
            }
        }

        [Description("Returns the FONT_SIZE property indicating the font that should be used when displaying the cell.")]
        [Category("Formatting")]
        public bool FontSize
        {
            get{ return m_fontSize; }
            set
            {
                m_fontSize = value;
                SetValue();
            }
        }

        [Description("Returns the FORE_COLOR property indicating the foreground color that should be used when displaying the cell.")]
        [Category("Formatting")]
        public bool ForegroundColor
        {
            get{ return m_foregroundColor; }
            set
            {
                m_foregroundColor = value;
                SetValue();
            }
        }

        [Description("Returns the FORMAT_STRING property indicating the number format that should be used when displaying the cell.")]
        [Category("Formatting")]
        public bool FormatString
        {
            get{ return m_formatString; }
            set
            {
                m_formatString = value;
                SetValue();
            }
        }

        /// <summary>
        /// When modeling is active and data entry is allowed, Mdx requests FORMATTED_VALUE even if
        /// this flag is false.
        /// </summary>
        [Description("Returns the FORMATTED_VALUE property which represents the VALUE property formatted using the FORMAT_STRING property.")]
        [Category("Data")]
        public bool FormattedValue
        {
            get{ return m_formattedValue; }
            set
            {
                m_formattedValue = value;
                SetValue();
            }
        }

        [Description("Returns the LANGUAGE property.")]
        [Category("Misc")]
        public bool Language
        {
            get{ return m_language; }
            set
            {
                m_language = value;
                SetValue();
            }
        }

        /// <summary>
        /// Mdx also forces UPDATEABLE into the clause when modeling is active and data entry is
        /// allowed.
        /// </summary>
        [Description("Returns the UPDATEABLE property indicating whether the cell accepts data entry.")]
        [Category("Misc")]
        public bool Updateable
        {
            get{ return m_updateable; }
            set
            {
                m_updateable = value;
                SetValue();
            }
        }

        /// <summary>
        /// Read-only: true when any other flag is set. For example, setting FontName to true makes
        /// Value true, and setting it back to false with everything else off makes Value false
        /// again.
        /// </summary>
        [Description("Returns the VALUE property indicating the cells data value.")]
        [Category("Data")]
        public bool Value
        {
            get{ return m_value; }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Sets Value to the OR of the eleven other flags. Value itself is left out of the test, so
        /// once all eleven are false it drops to false, whatever Load put there.
        /// </summary>
        private void SetValue()
        {

            if(m_actionType == false && m_backgroundColor == false && m_cellOrdinal == false && m_fontFlags == false &&
                m_fontName == false && m_fontSize == false && m_foregroundColor == false && m_formatString == false && m_formattedValue == false &&
                m_language == false && m_updateable == false)
                    m_value = false;
            else
                m_value = true;

        }

        #endregion

        #region public methods


        /// <summary>
        /// Writes an attribute only for each flag that is true, using the text "True" from
        /// bool.ToString. False flags write nothing, so the element carries only the enabled
        /// properties.
        /// </summary>
        public void Save(XmlElement parent)
        {
            if(m_actionType == true)
                parent.SetAttribute("actionType", m_actionType.ToString());

            if(m_backgroundColor == true)
                parent.SetAttribute("backgroundColor", m_backgroundColor.ToString());

            if(m_cellOrdinal == true)
                parent.SetAttribute("cellOrdinal", m_cellOrdinal.ToString());

            if(m_fontFlags == true)
                parent.SetAttribute("fontFlags", m_fontFlags.ToString());

            if(m_fontName == true)
                parent.SetAttribute("fontName", m_fontName.ToString());

            if(m_fontSize == true)
                parent.SetAttribute("fontSize", m_fontSize.ToString());

            if(m_foregroundColor == true)
                parent.SetAttribute("foregroundColor", m_foregroundColor.ToString());

            if(m_formatString == true)
                parent.SetAttribute("formatString", m_formatString.ToString());

            if(m_formattedValue == true)
                parent.SetAttribute("formattedValue", m_formattedValue.ToString());

            if(m_language == true)
                parent.SetAttribute("language", m_language.ToString());

            if(m_updateable == true)
                parent.SetAttribute("updateable", m_updateable.ToString());

            // Value is saved as its own attribute so Load can restore it without recomputing it.
            if(m_value == true)
                parent.SetAttribute("value", m_value.ToString());
        }

        /// <summary>
        /// Reads back what Save wrote. An absent attribute leaves its field unchanged instead of
        /// clearing it, so loading into a fresh instance reproduces exactly the saved set.
        /// bool.Parse accepts true or false in any case and throws FormatException on other text,
        /// which can leave earlier fields already updated.
        /// </summary>
        public void Load(XmlElement parent)
        {
            if(parent.HasAttribute("actionType"))
                m_actionType = bool.Parse(parent.GetAttribute("actionType"));

            if(parent.HasAttribute("backgroundColor"))
                m_backgroundColor = bool.Parse(parent.GetAttribute("backgroundColor"));

            if(parent.HasAttribute("cellOrdinal"))
                m_cellOrdinal = bool.Parse(parent.GetAttribute("cellOrdinal"));

            if(parent.HasAttribute("fontFlags"))
                m_fontFlags = bool.Parse(parent.GetAttribute("fontFlags"));

            if(parent.HasAttribute("fontName"))
                m_fontName = bool.Parse(parent.GetAttribute("fontName"));

            if(parent.HasAttribute("fontSize"))
                m_fontSize = bool.Parse(parent.GetAttribute("fontSize"));

            if(parent.HasAttribute("foregroundColor"))
                m_foregroundColor = bool.Parse(parent.GetAttribute("foregroundColor"));

            if(parent.HasAttribute("formatString"))
                m_formatString = bool.Parse(parent.GetAttribute("formatString"));

            if(parent.HasAttribute("formattedValue"))
                m_formattedValue = bool.Parse(parent.GetAttribute("formattedValue"));

            if(parent.HasAttribute("language"))
                m_language = bool.Parse(parent.GetAttribute("language"));

            if(parent.HasAttribute("updateable"))
                m_updateable = bool.Parse(parent.GetAttribute("updateable"));

            // SetValue is not called here; Value is taken as saved rather than derived from the
            // flags read above.
            if(parent.HasAttribute("value"))
                m_value = bool.Parse(parent.GetAttribute("value"));

        }

        #endregion

        #region internal properties

        /// <summary>
        /// Builds the CELL PROPERTIES clause of an MDX query from the flags. Browsable(false) hides
        /// it from the property grid.
        /// </summary>
        [Browsable(false)]
        public string Mdx
        {
            get
            {
                // Early exit: with every flag off the clause is empty. The exception is when
                // modeling is active and data entry is allowed; then building continues and adds
                // the three forced properties below.
                if(m_actionType == false && m_backgroundColor == false && m_cellOrdinal == false && 
                    m_fontFlags == false && m_fontName == false && m_fontSize == false && m_foregroundColor == false && 
                    m_formatString == false && m_formattedValue == false && m_language == false && 
                    m_updateable == false && m_value == false )
                {
                    // The method returns the empty string if either condition fails.
                    // AllowDataEntry on FormAttributes itself reports false when modeling is not
                    // enabled.
                    if(!m_investigator.FormAttributes.ModelingActive || !m_investigator.FormAttributes.AllowDataEntry)
                    {
                        return "";
                    }
                }
                // first suppresses the comma before the first keyword. Every later keyword is
                // preceded by a comma, and each keyword brings its own leading space.
                bool first = true;
                // Example: with only BackgroundColor and FormatString on and modeling inactive,
                // the result is "CELL PROPERTIES BACK_COLOR, FORMAT_STRING".
                string prop = "CELL PROPERTIES";
                if(m_actionType == true)
                {
                    // ACTION_TYPE can only come first, so it needs no comma check.
                    prop += " ACTION_TYPE";
                    first = false;
                }
                if(m_backgroundColor == true)
                {
                    if(!first)
                        prop += ",";
                    prop += " BACK_COLOR";
                    first = false;
                }
                if(m_cellOrdinal == true)
                {
                    if(!first)
                        prop += ",";
                    prop += " CELL_ORDINAL";
                    first = false;
                }
                if(m_fontFlags == true)
                {
                    if(!first)
                        prop += ",";
                    prop += " FONT_FLAGS";
                    first = false;
                }
                if(m_fontName == true)
                {
                    if(!first)
                        prop += ",";
                    prop += " FONT_NAME";
                    first = false;
                }
                if(m_fontSize == true)
                {
                    if(!first)
                        prop += ",";
                    prop += " FONT_SIZE";
                    first = false;
                }
                if(m_foregroundColor == true)
                {
                    if(!first)
                        prop += ",";
                    prop += " FORE_COLOR";
                    first = false;
                }
                if(m_formatString == true)
                {
                    if(!first)
                        prop += ",";
                    prop += " FORMAT_STRING";
                    first = false;
                }
                // FORMATTED_VALUE, UPDATEABLE and VALUE are also added whenever modeling is active
                // and data entry is allowed, whatever their own flags say.
                if(((m_formattedValue == true) || (m_investigator.FormAttributes.ModelingActive && m_investigator.FormAttributes.AllowDataEntry)))
                {
                    if(!first)
                        prop += ",";
                    prop += " FORMATTED_VALUE";
                    first = false;
                }
                if(m_language == true)
                {
                    if(!first)
                        prop += ",";
                    prop += " LANGUAGE";
                    first = false;
                }
                if(((m_updateable == true) || (m_investigator.FormAttributes.ModelingActive && m_investigator.FormAttributes.AllowDataEntry)))
                {
                    if(!first)
                        prop += ",";
                    prop += " UPDATEABLE";
                    first = false;
                }
                // Example: with all flags off, modeling active and data entry allowed, the result
                // is "CELL PROPERTIES FORMATTED_VALUE, UPDATEABLE, VALUE".
                if(((m_value == true) || (m_investigator.FormAttributes.ModelingActive && m_investigator.FormAttributes.AllowDataEntry)))
                {
                    if(!first)
                        prop += ",";
                    prop += " VALUE";
                    first = false;
                }

                // The order of these checks fixes the keyword order, not the order in which the
                // flags were set.
                return prop;
            }
        }

        #endregion

    }
}
