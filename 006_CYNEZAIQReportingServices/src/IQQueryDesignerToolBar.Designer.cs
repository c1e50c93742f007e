namespace CYNEZA.IQ.ReportingServices
{
    partial class IQQueryDesignerToolBar
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        #endregion
        private System.Windows.Forms.Button m_investigator;
        private IQQueryDesigner m_designer;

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
            m_investigator = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_investigator
            // 
            m_investigator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            m_investigator.Location = new System.Drawing.Point(4, 2);
            m_investigator.Margin = new System.Windows.Forms.Padding(2);
            m_investigator.Name = "m_investigator";
            m_investigator.Size = new System.Drawing.Size(101, 20);
            m_investigator.TabIndex = 1;
            m_investigator.Text = "Investigator...";
            m_investigator.UseVisualStyleBackColor = true;
            m_investigator.Click += new System.EventHandler(m_investigator_Click);
            // 
            // IQQueryDesignerToolBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(m_investigator);
            this.Name = "IQQueryDesignerToolBar";
            this.Size = new System.Drawing.Size(510, 24);
            this.ResumeLayout(false);

        }
    }
}
