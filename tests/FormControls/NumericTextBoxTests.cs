/*
 * Drives NumericTextBox's key filter by calling OnKeyDown directly, then inserts the character
 * itself whenever the key was not suppressed. It checks the resulting text and the parsed
 * NumberValue, including rounding and empty text.
 */
using System.Windows.Forms;
using CYNEZA.FormControls;
using Xunit;

namespace CYNEZA.Tests.FormControls
{
    public class NumericTextBoxTests
    {
        /// <summary>
        /// The subclass reaches the protected OnKeyDown. A key that is not suppressed is put in at
        /// the selection, as a real key press would be.
        /// </summary>
        class TypingBox : NumericTextBox
        {
            public bool Type(Keys key)
            {
                var e = new KeyEventArgs(key);
                OnKeyDown(e);
                if (!e.SuppressKeyPress)
                    SelectedText = key == Keys.OemPeriod ? "." : ((char)('0' + (key - Keys.D0))).ToString();
                return !e.SuppressKeyPress;
            }
        }

        [Fact]
        public void TakesDigitsAndRefusesLettersAndASecondPoint()
        {
            var box = new TypingBox();
            Assert.True(box.Type(Keys.D1));
            Assert.True(box.Type(Keys.D2));
            Assert.False(box.Type(Keys.A));
            Assert.True(box.Type(Keys.OemPeriod));
            Assert.True(box.Type(Keys.D5));
            Assert.False(box.Type(Keys.OemPeriod));
            Assert.Equal("12.5", box.Text);
            Assert.Equal(12.5, box.NumberValue);
        }

        [Fact]
        public void RoundsToDecimalPlacesOnEnter()
        {
            var box = new TypingBox { Text = "3.14159" };
            box.DecimalPlaces = 2;
            // Two decimal places round 3.14159 to 3.14 in NumberValue.
            Assert.Equal(3.14, box.NumberValue);
            box.Text = "";
            // Empty text gives NaN, not zero.
            Assert.True(double.IsNaN(box.NumberValue));
        }
    }
}
