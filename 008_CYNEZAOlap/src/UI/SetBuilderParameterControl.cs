/*
 * Single-row editor laid out as "name = value", pairing a read-only parameter name box with an
 * editable value box. The constructor builds the controls, applies the localized watermark and
 * then fills both boxes, and the two properties read and write the box texts directly.
 */
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CYNEZA.Reporting.ObjectModel;

using ADOMD = Microsoft.AnalysisServices.AdomdClient;


namespace CYNEZA.Olap.UI
{
	internal class SetBuilderParameterControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private DevComponents.DotNetBar.Controls.TextBoxX m_parameterValue;
		private System.Windows.Forms.TextBox m_parameterName;
		internal SetBuilderParameterControl(string parameterName,string parameterValue)
		{
			InitializeComponent();
			// Runs after InitializeComponent, so the NLS string replaces the watermark the
			// designer sets there.
			SetUICulture();
			m_parameterName.Text=parameterName;
			m_parameterValue.Text=parameterValue;
		}
		
		void SetUICulture()
		{
			m_parameterValue.WatermarkText=CYNEZA.Olap.Tools.NLS.GetString(367); // Enter Value
		}
		internal string ParameterName
		{
			get
			{
				return m_parameterName.Text;
			}
			set
			{
				m_parameterName.Text=value;
			}
		}
		internal string ParameterValue
		{
			get
			{
				return m_parameterValue.Text;
			}
			set
			{
				m_parameterValue.Text=value;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.m_parameterValue = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.m_parameterName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(113, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "=";
            // 
            // m_parameterValue
            // 
            this.m_parameterValue.Border.Class = "TextBoxBorder";
            this.m_parameterValue.Location = new System.Drawing.Point(132, 4);
            this.m_parameterValue.Name = "m_parameterValue";
            this.m_parameterValue.Size = new System.Drawing.Size(260, 20);
            this.m_parameterValue.TabIndex = 2;
            this.m_parameterValue.WatermarkText = "Enter Value";
            // 
            // m_parameterName
            // 
            this.m_parameterName.BackColor = System.Drawing.SystemColors.Window;
            this.m_parameterName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_parameterName.Location = new System.Drawing.Point(3, 6);
            this.m_parameterName.Name = "m_parameterName";
            this.m_parameterName.ReadOnly = true;
            this.m_parameterName.Size = new System.Drawing.Size(100, 13);
            this.m_parameterName.TabIndex = 3;
            // 
            // SetBuilderParameterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.m_parameterName);
            this.Controls.Add(this.m_parameterValue);
            this.Controls.Add(this.label1);
            this.Name = "SetBuilderParameterControl";
            this.Size = new System.Drawing.Size(400, 28);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
