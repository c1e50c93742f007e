/*
 * A control that shows a calculated member's formula read-only, next to an Edit button drawn on a
 * gradient panel. Assigning CalculatedMember copies its Formula into the text box. Clicking Edit
 * does not edit anything locally; it passes the member's unique name to every investigator plugin.
 * CalculationText and EditImage let the host replace the shown text and the button image directly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace CYNEZA.Olap.UI {
	internal class CustomCalculationControl : UserControl{
		private System.ComponentModel.IContainer components;

		private Panel m_buttonPanel;
		private ButtonX m_btnEdit;
		private TextBoxX m_textBox;
		/// <summary>
		/// Must be assigned through CalculatedMember before Edit is clicked, since the click
		/// handler reads its UniqueName.
		/// </summary>
		private ICalculatedMemberUI m_calculation;

		internal CustomCalculationControl()
		{
			// This call is required by the Windows Form Designer.
      InitializeComponent();

		}



		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
      if (disposing && components != null) {
         components.Dispose();
      }
      base.Dispose(disposing);
		}


	#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
      this.m_buttonPanel = new System.Windows.Forms.Panel();
      this.m_btnEdit = new DevComponents.DotNetBar.ButtonX();
      this.m_textBox = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.m_buttonPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_buttonPanel
      // 
      this.m_buttonPanel.Controls.Add(this.m_btnEdit);
      this.m_buttonPanel.Dock = System.Windows.Forms.DockStyle.Left;
      this.m_buttonPanel.Location = new System.Drawing.Point(0, 0);
      this.m_buttonPanel.Name = "m_buttonPanel";
      this.m_buttonPanel.Size = new System.Drawing.Size(65, 62);
      this.m_buttonPanel.TabIndex = 0;
      this.m_buttonPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.m_buttonPanel_Paint);
      // 
      // m_btnEdit
      // 
      this.m_btnEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_btnEdit.Location = new System.Drawing.Point(0, 0);
      this.m_btnEdit.Name = "m_btnEdit";
      this.m_btnEdit.Size = new System.Drawing.Size(65, 22);
      this.m_btnEdit.TabIndex = 0;
      this.m_btnEdit.Text = "Edit...";
      this.m_btnEdit.Click += new System.EventHandler(this.m_btnEdit_Click);
      // 
      // m_textBox
      // 
      this.m_textBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_textBox.Font = new System.Drawing.Font("Courier New", 9F);
      this.m_textBox.Location = new System.Drawing.Point(65, 0);
      this.m_textBox.Margin = new System.Windows.Forms.Padding(6, 6, 3, 3);
      this.m_textBox.Multiline = true;
      this.m_textBox.Name = "m_textBox";
      this.m_textBox.ReadOnly = true;
      this.m_textBox.Size = new System.Drawing.Size(660, 62);
      this.m_textBox.TabIndex = 1;
      // 
      // CustomCalculationControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_textBox);
      this.Controls.Add(this.m_buttonPanel);
      this.Name = "CustomCalculationControl";
      this.Size = new System.Drawing.Size(725, 62);
      this.m_buttonPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion

		internal ICalculatedMemberUI CalculatedMember {
			get { return m_calculation; }
			set {
				m_calculation = value;
				// The formula is copied once, so later changes to it show up only when the
				// property is assigned again or CalculationText is set.
				m_textBox.Text = m_calculation.Formula;
			}
		}

		private void m_buttonPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			// Fills the panel with a vertical gradient, running from the window colour at the top
			// to the grid label colour at the bottom.
			Brush brushtop = new LinearGradientBrush(m_buttonPanel.ClientRectangle, SystemColors.Window, OlapGridAxisControl.SSLabelBottomColor, LinearGradientMode.Vertical);
			e.Graphics.FillRectangle(brushtop, m_buttonPanel.ClientRectangle);
			Pen borderPen = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1);
			// Draws the top and right borders. Right - 1 is used because Right lies one pixel past
			// the last visible column.
			e.Graphics.DrawLine(borderPen, m_buttonPanel.ClientRectangle.X, m_buttonPanel.ClientRectangle.Y, m_buttonPanel.ClientRectangle.Right - 1, m_buttonPanel.ClientRectangle.Y);
			e.Graphics.DrawLine(borderPen, m_buttonPanel.ClientRectangle.Right - 1, m_buttonPanel.ClientRectangle.Y, m_buttonPanel.ClientRectangle.Right - 1, m_buttonPanel.ClientRectangle.Bottom - 1);
		}

		private void m_btnEdit_Click(object sender, System.EventArgs e) {
			//
			// Raise an event on the active investigator plugins which contains the calculated measure
			// unique name, and let those plugins handle the request.
			//
			foreach (CYNEZA.Olap.Plugin.Api.IInvestigatorPlugin plugin in Investigator.Plugins) {
				// Every plugin receives the request. This control does not refresh its own text
				// afterwards, so any update has to come back through CalculatedMember or
				// CalculationText.
				plugin.OnEditCalculation(m_calculation.UniqueName);
			}
		}

		internal Image EditImage {
			get { return m_btnEdit.Image; }
			set { m_btnEdit.Image = value; }
		}

		/// <summary>
		/// Changes only the displayed text and leaves the calculated member's Formula untouched.
		/// </summary>
		internal string CalculationText {
			get { return m_textBox.Text; }
			set { m_textBox.Text = value; }
		}

	}
}
