/*
 * Text box for typing one attribute value of a chosen type. Setting FieldType recomputes a
 * watermark naming the type and whether a value is required. Key presses are filtered only for
 * Integer and Number. The watermark is rebuilt only in the FieldType setter, so AllowNullValue
 * must be set before FieldType; changing it afterwards leaves the old "(Optional)" or "(Required)"
 * text.
 */
using System;
using DevComponents.DotNetBar.Controls;

namespace CYNEZA.Olap.Modelling
{
    public class AttributeTextEntryBox : TextBoxX
    {
        /// <summary>
        /// Defaults to false, so the watermark says "(Required)" unless this is set true before
        /// FieldType.
        /// </summary>
        private bool m_allowNullValue;
        private int m_fieldLength = -1;
        /// <summary>
        /// The constructor does not build a watermark, so none shows until FieldType is first
        /// assigned.
        /// </summary>
        private AttributeFieldType m_fieldType = AttributeFieldType.String;

        public AttributeTextEntryBox()
            : base()
        {
        }

        public bool AllowNullValue
        {
            get
            {
                return m_allowNullValue;
            }
            set
            {
                m_allowNullValue = value;
            }
        }

        public AttributeFieldType FieldType
        {
            get
            {
                return m_fieldType;
            }
            set
            {
                m_fieldType = value;
                SetWatermarkText();
            }
        }

        /// <summary>
        /// Example: FieldType Integer with AllowNullValue false gives "Integer (Required)".
        /// </summary>
        private void SetWatermarkText()
        {
            string optionalText = " (Optional)";
            if (!m_allowNullValue)
            {
                optionalText = " (Required)";
            }

            switch (m_fieldType)
            {
                case AttributeFieldType.Boolean:
                    this.WatermarkText = "True/False" + optionalText;
                    break;
                case AttributeFieldType.DateTime:
                    this.WatermarkText = "Date/Time" + optionalText;
                    break;
                case AttributeFieldType.Integer:
                    this.WatermarkText = "Integer" + optionalText;
                    break;
                case AttributeFieldType.Number:
                    this.WatermarkText = "Number" + optionalText;
                    break;
                case AttributeFieldType.String:
                    this.WatermarkText = "String" + optionalText;
                    break;
                case AttributeFieldType.UnsignedInteger:
                    this.WatermarkText = "Unsigned Integer" + optionalText;
                    break;
            }
        }

        public enum AttributeFieldType : int
        {
            Boolean,
            DateTime,
            String,
            Integer,
            Number,
            UnsignedInteger
        }

        public int FieldLength
        {
            get
            {
                return m_fieldLength;
            }
            set
            {
                m_fieldLength = value;
            }
        }

        /// <summary>
        /// Only typed characters pass through here; control characters such as Backspace always get
        /// through, and pasted text does not go through this check.
        /// </summary>
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (m_fieldType)
            {
                case AttributeFieldType.Integer:
                    // Digits only, so a minus sign cannot be typed.
                    string i = "0123456789";
                    if (!(i.Contains(e.KeyChar.ToString())) && !char.IsControl(e.KeyChar))
                    {
                        // Marking the key handled drops the character and skips base.OnKeyPress,
                        // so KeyPress subscribers never see the rejected key.
                        e.Handled = true;
                    }
                    else
                    {
                        base.OnKeyPress(e);
                    }
                    break;
                case AttributeFieldType.Number:
                    // Both comma and period are accepted, any number of times, so "3,5", "3.5" and
                    // "1.2.3" can all be typed.
                    string f = "0123456789,.";
                    if (!(f.Contains(e.KeyChar.ToString())) && !char.IsControl(e.KeyChar))
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        base.OnKeyPress(e);
                    }
                    break;
                // Boolean, DateTime, String and UnsignedInteger input is not filtered at all.
                default:
                    base.OnKeyPress(e);
                    break;
            }
        }
    }
}
