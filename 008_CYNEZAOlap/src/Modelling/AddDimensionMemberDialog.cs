/*
 * Dialog that shows an AttributesPanel for the given cube dimension and closes with
 * DialogResult.OK when its OK button is pressed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.AnalysisServices;
using DevComponents.DotNetBar;

namespace CYNEZA.Olap.Modelling
{
	public class AddDimensionMemberDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.ButtonX m_btnOK;
		private AttributesPanel m_attributesPanel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_btnOK = new DevComponents.DotNetBar.ButtonX();
			this.m_attributesPanel = new CYNEZA.Olap.Modelling.AttributesPanel();
			this.SuspendLayout();
			// 
			// m_btnOK
			// 
			this.m_btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnOK.Location = new System.Drawing.Point(258, 311);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 0;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_attributesPanel
			// 
			this.m_attributesPanel.BackColor = System.Drawing.SystemColors.Window;
			this.m_attributesPanel.Location = new System.Drawing.Point(10, 29);
			this.m_attributesPanel.Name = "m_attributesPanel";
			this.m_attributesPanel.Size = new System.Drawing.Size(322, 259);
			this.m_attributesPanel.TabIndex = 1;
			// 
			// AddDimensionMemberDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(345, 346);
			this.ControlBox = false;
			this.Controls.Add(this.m_attributesPanel);
			this.Controls.Add(this.m_btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddDimensionMemberDialog";
			this.Text = "Add Dimension Member";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// InitializeComponent must run first, since it creates the panel that receives the
		/// dimension.
		/// </summary>
		public AddDimensionMemberDialog(CubeDimension dimension)
		{
			InitializeComponent();
			m_attributesPanel.Dimension = dimension;
		}

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult before Close lets a caller using ShowDialog see OK; the control
			// box is hidden, so this button is the dialog's visible way out.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}
	}
}
