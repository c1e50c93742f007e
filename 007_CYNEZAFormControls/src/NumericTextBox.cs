/*
 * A right-aligned text box that filters keystrokes so the text stays something double.TryParse
 * accepts, and rounds and reformats that text when editing ends. OnKeyDown builds the text a key
 * would produce and suppresses the key if that text does not parse. Return and losing focus both
 * call AcceptEdit. m_decimals drives the rounding and the format string shared by AcceptEdit,
 * Format and NumberValue. A negative value, the default -1, turns rounding and reformatting off.
 */
using System;
using DevComponents.DotNetBar.Controls;
using System.Windows.Forms;

namespace CYNEZA.FormControls
{
    public class NumericTextBox : TextBoxX
    {
        int m_decimals = -1;
        bool m_allowNegative = true;

        public NumericTextBox()
        {
            TextAlign = HorizontalAlignment.Right;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            string validChars = "-0123456789";
            // Shift is rejected so shifted number-row keys are not taken as digits; the accepted
            // keys are digits, minus, period, comma and numeric keypad digits.
            if (!e.Shift && (validChars.Contains(((char)e.KeyValue).ToString()) || e.KeyValue == (int)Keys.OemPeriod || e.KeyValue == (int)Keys.Oemcomma || e.KeyValue == (int)Keys.OemMinus || (e.KeyValue >= (int)Keys.NumPad0 && e.KeyValue <= (int)Keys.NumPad9)))
            {
                // KeyValue is a virtual key code, so the OEM and keypad codes are mapped to the
                // characters they type; for example NumPad5 (code 101) minus 48 gives 53, the
                // character '5'.
                string keyChar = ((char)e.KeyValue).ToString();
                if (e.KeyValue == (int)Keys.OemPeriod)
                    keyChar = ".";
                else if (e.KeyValue == (int)Keys.Oemcomma)
                    keyChar = ",";
                else if (e.KeyValue == (int)Keys.OemMinus)
                    keyChar = "-";
                else if (e.KeyValue >= (int)Keys.NumPad0 && e.KeyValue <= (int)Keys.NumPad9)
                    keyChar = ((char)(e.KeyValue - 48)).ToString();


                // The candidate text replaces the current selection with the typed character; for
                // example text "12.5" with the "2" selected and key 9 pressed gives "1" + "9" +
                // ".5" = "19.5".
                string sNewVal = Text.Substring(0, SelectionStart) + keyChar + Text.Substring(SelectionStart + SelectionLength);

                // A lone minus sign does not parse as a number, but it must be allowed as the
                // first step of typing a negative value.
                if (sNewVal == "-")
                    e.SuppressKeyPress = false;
                else
                {
                    double nVal;
                    // Whether "." or "," parses depends on the current culture's number format; a
                    // failed parse suppresses the key so the text stays unchanged.
                    if (!double.TryParse(sNewVal, out nVal))
                        e.SuppressKeyPress = true;
                }
            }
            else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back || e.KeyCode == Keys.Right || e.KeyCode == Keys.Left)
            {
                // Editing and caret keys pass through untouched.
                e.SuppressKeyPress = false;
            }
            else if (e.KeyCode == Keys.Return)
            {
                AcceptEdit();
            }
            else
            {
                // Any other key, including every shifted key, is swallowed.
                e.SuppressKeyPress = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Leaving the box commits the edit, so the text is rounded and reformatted whenever
            // focus moves elsewhere.
            AcceptEdit();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        private void AcceptEdit()
        {
            // With a negative decimal count the text is left exactly as typed.
            if (m_decimals >= 0)
            {
                // Empty text and a lone minus cannot be parsed, so both end up as an empty box.
                if (Text.Length > 0 && Text != "-")
                {
                    // Math.Round rounds halves to even, so with 0 decimals 2.5 becomes 2; with 2
                    // decimals "3.14159" becomes 3.14 and is shown as "3.14".
                    double nValue = Math.Round(double.Parse(Text), m_decimals);
                    Text = nValue.ToString(Format);
                }
                else
                    Text = "";
            }
        }

        /// <summary>
        /// With 2 decimals this gives "#.00"; with 0 or fewer decimals it
        /// gives "#", so zero formats as an empty string.
        /// </summary>
        public string Format
        {
            get
            {
                string sRet = "#";
                if (m_decimals > 0)
                {
                    sRet += ".";
                    int i;
                    for (i = 0; i < m_decimals; i++)
                    {
                        sRet += "0";
                    }
                }
                return sRet;
            }
        }

        public double NumberValue
        {
            get
            {
                // NaN stands for "no value" (empty text or a lone minus) so callers can tell it
                // from zero; otherwise the parsed value is returned, rounded when decimals are
                // set.
                if (Text.Length > 0 && Text != "-" && m_decimals >= 0)
                    return Math.Round(double.Parse(Text), m_decimals);
                else if (Text.Length > 0 && Text != "-" && m_decimals < 0)
                    return double.Parse(Text);
                else
                    return double.NaN;
            }
            set
            {
                // NaN clears the box, mirroring the getter, so NaN round-trips through Text.
                if (!double.IsNaN(value) && m_decimals >= 0)
                    Text = value.ToString(Format);
                else if (!double.IsNaN(value) && m_decimals < 0)
                    Text = value.ToString();
                else
                    Text = "";
            }
        }

        public int DecimalPlaces
        {
            get { return m_decimals; }
            // Setting the decimal count reformats the current text at once; for example changing
            // from -1 to 2 turns "5" into "5.00".
            set { m_decimals = value; AcceptEdit(); }
        }

        public bool AllowNegative
        {
            get { return m_allowNegative; }
            set { m_allowNegative = value; }
        }
    }
}
