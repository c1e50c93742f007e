/*
 * Produces the current local date and time as text, either in the short date and time form or
 * through a custom DateTime format string.
 */
using System;
using CYNEZA.DocModel;

namespace CYNEZA.DocFunctions {
    public class Now : Function {
        private string m_format;
        
        public Now() {}

        public Now(string format) {
            m_format = format;
        }
        public override object Evaluate() {          
            string dateValue;
            // Without a format, the short date and the short time are joined by a colon, and the
            // clock is read once for each part.
            if (m_format == null) {
                DateTime test = System.DateTime.Now;
                dateValue = test.ToShortDateString() + ":" + System.DateTime.Now.ToShortTimeString();
            } else {
                try {
                    // A format string that DateTime rejects yields the exception message as the
                    // value instead of failing evaluation.
                    dateValue = System.DateTime.Now.ToString(m_format);
                } catch (Exception ex) {
                    dateValue = ex.Message;
                }
            }
            return dateValue;
        }

        public override Type ReturnType() {
            return typeof(string);
        }
    }
}
