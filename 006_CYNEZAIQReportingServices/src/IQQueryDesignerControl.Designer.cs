namespace CYNEZA.IQ.ReportingServices
{
    partial class IQQueryDesignerControl
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_mdxEditControl;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel m_parameterPanel;
        private System.Windows.Forms.Button m_refreshParms;
        private System.Windows.Forms.CheckBox m_includeHierarchyNamesInFieldNames;
        private System.Windows.Forms.CheckBox m_indentCaptions;
        private System.Windows.Forms.CheckBox m_includeIsTotalFlags;
        private System.Windows.Forms.CheckBox m_pivotResults;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;

    public event System.EventHandler OptionChanged;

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
            label1 = new System.Windows.Forms.Label();
            m_mdxEditControl = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            m_parameterPanel = new System.Windows.Forms.Panel();
            m_refreshParms = new System.Windows.Forms.Button();
            m_includeHierarchyNamesInFieldNames = new System.Windows.Forms.CheckBox();
            m_indentCaptions = new System.Windows.Forms.CheckBox();
            m_includeIsTotalFlags = new System.Windows.Forms.CheckBox();
            m_pivotResults = new System.Windows.Forms.CheckBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            groupBox3 = new System.Windows.Forms.GroupBox();
            label2 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Location = new System.Drawing.Point(11, 231);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(396, 13);
            label1.TabIndex = 1;
            label1.Text = "Enter Mdx expression below or press \'Investigator...\' to use the visual query bui" +
                "lder.";
            // 
            // m_mdxEditControl
            // 
            m_mdxEditControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right))));
            m_mdxEditControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_mdxEditControl.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_mdxEditControl.Location = new System.Drawing.Point(13, 254);
            m_mdxEditControl.Multiline = true;
            m_mdxEditControl.Name = "m_mdxEditControl";
            m_mdxEditControl.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            m_mdxEditControl.Size = new System.Drawing.Size(409, 125);
            m_mdxEditControl.TabIndex = 2;
            m_mdxEditControl.TextChanged += new System.EventHandler(m_mdxEditControl_TextChanged);
            m_mdxEditControl.KeyDown += new System.Windows.Forms.KeyEventHandler(m_mdxEditControl_KeyDown);
            m_mdxEditControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(m_mdxEditControl_KeyPress);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(11, 129);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(120, 13);
            label3.TabIndex = 6;
            label3.Text = "Initial Parameter Values:";
            // 
            // m_parameterPanel
            // 
            m_parameterPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            m_parameterPanel.AutoScroll = true;
            m_parameterPanel.BackColor = System.Drawing.SystemColors.Window;
            m_parameterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_parameterPanel.Location = new System.Drawing.Point(13, 150);
            m_parameterPanel.Name = "m_parameterPanel";
            m_parameterPanel.Size = new System.Drawing.Size(409, 74);
            m_parameterPanel.TabIndex = 7;
            // 
            // m_refreshParms
            // 
            m_refreshParms.Location = new System.Drawing.Point(136, 124);
            m_refreshParms.Name = "m_refreshParms";
            m_refreshParms.Size = new System.Drawing.Size(53, 23);
            m_refreshParms.TabIndex = 8;
            m_refreshParms.Text = "Refresh";
            m_refreshParms.UseVisualStyleBackColor = true;
            m_refreshParms.Click += new System.EventHandler(m_refreshParms_Click);
            // 
            // m_includeHierarchyNamesInFieldNames
            // 
            m_includeHierarchyNamesInFieldNames.AutoSize = true;
            m_includeHierarchyNamesInFieldNames.Location = new System.Drawing.Point(14, 63);
            m_includeHierarchyNamesInFieldNames.Name = "m_includeHierarchyNamesInFieldNames";
            m_includeHierarchyNamesInFieldNames.Size = new System.Drawing.Size(217, 17);
            m_includeHierarchyNamesInFieldNames.TabIndex = 9;
            m_includeHierarchyNamesInFieldNames.Text = "Include Hierarchy Names in Field Names";
            m_includeHierarchyNamesInFieldNames.UseVisualStyleBackColor = true;
            m_includeHierarchyNamesInFieldNames.CheckedChanged += new System.EventHandler(this.OnOptionChanged);
            // 
            // m_indentCaptions
            // 
            m_indentCaptions.AutoSize = true;
            m_indentCaptions.Location = new System.Drawing.Point(14, 86);
            m_indentCaptions.Name = "m_indentCaptions";
            m_indentCaptions.Size = new System.Drawing.Size(100, 17);
            m_indentCaptions.TabIndex = 10;
            m_indentCaptions.Text = "Indent Captions";
            m_indentCaptions.UseVisualStyleBackColor = true;
            m_indentCaptions.CheckedChanged += new System.EventHandler(this.OnOptionChanged);
            // 
            // m_includeIsTotalFlags
            // 
            m_includeIsTotalFlags.AutoSize = true;
            m_includeIsTotalFlags.Location = new System.Drawing.Point(264, 63);
            m_includeIsTotalFlags.Name = "m_includeIsTotalFlags";
            m_includeIsTotalFlags.Size = new System.Drawing.Size(121, 17);
            m_includeIsTotalFlags.TabIndex = 11;
            m_includeIsTotalFlags.Text = "Include IsTotal flags";
            m_includeIsTotalFlags.UseVisualStyleBackColor = true;
            m_includeIsTotalFlags.CheckedChanged += new System.EventHandler(this.OnOptionChanged);
            // 
            // m_pivotResults
            // 
            m_pivotResults.AutoSize = true;
            m_pivotResults.Checked = true;
            m_pivotResults.CheckState = System.Windows.Forms.CheckState.Checked;
            m_pivotResults.Location = new System.Drawing.Point(14, 19);
            m_pivotResults.Name = "m_pivotResults";
            m_pivotResults.Size = new System.Drawing.Size(212, 17);
            m_pivotResults.TabIndex = 12;
            m_pivotResults.Text = "Pivot results for use in the matrix control";
            m_pivotResults.UseVisualStyleBackColor = true;
            m_pivotResults.CheckedChanged += new System.EventHandler(this.OnOptionChanged);
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            groupBox1.Location = new System.Drawing.Point(13, 11);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(409, 2);
            groupBox1.TabIndex = 13;
            groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            groupBox2.Location = new System.Drawing.Point(14, 55);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(409, 2);
            groupBox2.TabIndex = 14;
            groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            groupBox3.Location = new System.Drawing.Point(14, 116);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(409, 2);
            groupBox3.TabIndex = 15;
            groupBox3.TabStop = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(19, 3);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(94, 13);
            label2.TabIndex = 16;
            label2.Text = "Dataset behaviour";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(20, 44);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(104, 13);
            label4.TabIndex = 17;
            label4.Text = "Dataset appearance";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(20, 106);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(35, 13);
            label5.TabIndex = 18;
            label5.Text = "Query";
            // 
            // IQQueryDesignerControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(label5);
            this.Controls.Add(label4);
            this.Controls.Add(label2);
            this.Controls.Add(groupBox3);
            this.Controls.Add(groupBox1);
            this.Controls.Add(m_includeIsTotalFlags);
            this.Controls.Add(m_indentCaptions);
            this.Controls.Add(m_includeHierarchyNamesInFieldNames);
            this.Controls.Add(m_refreshParms);
            this.Controls.Add(m_parameterPanel);
            this.Controls.Add(label3);
            this.Controls.Add(m_mdxEditControl);
            this.Controls.Add(label1);
            this.Controls.Add(groupBox2);
            this.Controls.Add(m_pivotResults);
            this.Name = "IQQueryDesignerControl";
            this.Size = new System.Drawing.Size(436, 396);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
