namespace CYNEZA.IQ.ReportingServices
{
    partial class IQParameterControl
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        #endregion
        private System.Windows.Forms.TextBox m_parameterName;
        private System.Windows.Forms.TextBox m_parameterValue;
        private System.Windows.Forms.Label label1;

    public event System.EventHandler Change;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_parameterName = new System.Windows.Forms.TextBox();
            m_parameterValue = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_parameterName
            // 
            m_parameterName.BackColor = System.Drawing.SystemColors.Window;
            m_parameterName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            m_parameterName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_parameterName.Location = new System.Drawing.Point(3, 6);
            m_parameterName.Name = "m_parameterName";
            m_parameterName.ReadOnly = true;
            m_parameterName.Size = new System.Drawing.Size(146, 13);
            m_parameterName.TabIndex = 0;
            // 
            // m_parameterValue
            // 
            m_parameterValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            m_parameterValue.Location = new System.Drawing.Point(165, 3);
            m_parameterValue.Name = "m_parameterValue";
            m_parameterValue.Size = new System.Drawing.Size(232, 20);
            m_parameterValue.TabIndex = 1;
            m_parameterValue.TextChanged += new System.EventHandler(m_parameterValue_TextChanged);
            m_parameterValue.KeyDown += new System.Windows.Forms.KeyEventHandler(m_parameterValue_KeyDown);
            m_parameterValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(m_parameterValue_KeyPress);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(152, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(13, 13);
            label1.TabIndex = 2;
            label1.Text = "=";
            // 
            // IQParameterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(label1);
            this.Controls.Add(m_parameterValue);
            this.Controls.Add(m_parameterName);
            this.Name = "IQParameterControl";
            this.Size = new System.Drawing.Size(400, 25);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
