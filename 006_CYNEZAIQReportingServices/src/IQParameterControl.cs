/*
 * An editable row for one query parameter, with its name shown read-only, an "=" label and a value
 * box. The value box turns red while it is empty, and each key press or text change in it raises
 * Change for the owning designer. ToString gives the header line that the designer writes and
 * later splits on ':' to rebuild the row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.IQ.ReportingServices
{
    public partial class IQParameterControl : UserControl
    {
        public IQParameterControl(string parameterName, string parameterValue)
        {
            InitializeComponent();
            m_parameterName.Text = parameterName;
            m_parameterValue.Text = parameterValue;
            // Setting an already empty box to null or empty raises no TextChanged, so the color is
            // applied directly; a row created with a null value therefore starts red.
            SetAttributes();
        }

        public string ParameterName
        {
            get{return m_parameterName.Text;}
            set{m_parameterName.Text = value;}
        }

        public string ParameterValue
        {
            get{return m_parameterValue.Text;}
            set{m_parameterValue.Text = value;}
        }

        public override string ToString()
        {
            return "Parameter:" + m_parameterName.Text + ":" + m_parameterValue.Text;
        }
        /// <summary>
        /// One keystroke fires KeyDown, KeyPress and TextChanged, so listeners may be told several
        /// times.
        /// </summary>
        private void InvokeChange()
        {
            if (Change != null)
                Change(this, EventArgs.Empty);
        }

        private void m_parameterValue_KeyDown(object sender, KeyEventArgs e)
        {
            InvokeChange();
        }

        private void m_parameterValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            InvokeChange();
        }

        private void m_parameterValue_TextChanged(object sender, EventArgs e)
        {
            SetAttributes();
            InvokeChange();
        }

        /// <summary>
        /// An empty value gets a red background, and any other value gets the normal window color.
        /// </summary>
        private void SetAttributes()
        {
            try
            {
                if (m_parameterValue.Text == null || m_parameterValue.Text.Length == 0)
                {
                    m_parameterValue.BackColor = System.Drawing.Color.Red;
                }
                else
                {
                    m_parameterValue.BackColor = System.Drawing.SystemColors.Window;
                }
            }
            catch
            {
            }
        }
    }
}
