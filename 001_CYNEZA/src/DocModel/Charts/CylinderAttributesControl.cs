/*
 * A user control that edits the cylinder plot style of a ChartElement and shows a live preview.
 * The ChartElement setter copies the element's colours and numbers into fields and spinners. Each
 * spinner, checkbox or colour button then updates those fields, repaints the preview panel and
 * sets Modified. Apply writes everything back and clears Modified. ChartElement must be assigned
 * before Apply is called.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.DocModel.Charts
{
	public class CylinderAttributesControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ColorDialog m_colorDialog;
		private System.Windows.Forms.Panel m_panelBackground;
		private System.Windows.Forms.Button m_btnStartColor;
		private System.Windows.Forms.Button m_btnEndColor;
		private System.Windows.Forms.NumericUpDown m_spinStartOpacity;
		private System.Windows.Forms.NumericUpDown m_spinEndOpacity;
		private System.Windows.Forms.NumericUpDown m_spinBorderWidth;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button m_btnBorderColor;
		private CYNEZA.DocModel.DocTable.ChartElement m_chartElement = null;
		private System.Drawing.Color m_startColor;
		private System.Drawing.Color m_endColor;
		private System.Windows.Forms.NumericUpDown m_spinBarWidth;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown m_spinBarOffset;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox m_cbStacked;
		private System.Windows.Forms.Label label6;
		private System.Drawing.Color m_borderColor;
		/// <summary>
		/// True after any user edit since the last ChartElement assignment or Apply.
		/// </summary>
		private bool m_modified = false;

		public CylinderAttributesControl()
		{
			InitializeComponent();
		}

		public bool Modified
		{
			get
			{
				return m_modified;
			}
		}

		public CYNEZA.DocModel.DocTable.ChartElement ChartElement
		{
			get 
			{
				return m_chartElement; 
			}
			set
			{
				// Colours are copied before the spinners are set, because setting an opacity
				// spinner to a new value fires its ValueChanged handler, which rewrites that
				// colour's alpha. Those handlers also set m_modified, hence the reset at the end.
				// A value outside a spinner's range (opacity 0–100, border 0–4, width 5–100,
				// offset −50–50) makes NumericUpDown throw.
				m_chartElement = value;
				m_startColor = m_chartElement.StartColor;
				m_endColor = m_chartElement.EndColor;
				m_borderColor = m_chartElement.BorderColor;
				m_spinBorderWidth.Value = m_chartElement.BorderWidth;
				m_spinStartOpacity.Value = m_chartElement.StartOpacity;
				m_spinEndOpacity.Value = m_chartElement.EndOpacity;
				m_spinBarWidth.Value = m_chartElement.BarWidth;
				m_spinBarOffset.Value = m_chartElement.BarOffset;
				m_cbStacked.Checked = m_chartElement.Stacked;
				m_modified = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_colorDialog = new System.Windows.Forms.ColorDialog();
			this.m_panelBackground = new System.Windows.Forms.Panel();
			this.m_btnStartColor = new System.Windows.Forms.Button();
			this.m_btnEndColor = new System.Windows.Forms.Button();
			this.m_spinStartOpacity = new System.Windows.Forms.NumericUpDown();
			this.m_spinEndOpacity = new System.Windows.Forms.NumericUpDown();
			this.m_spinBorderWidth = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.m_btnBorderColor = new System.Windows.Forms.Button();
			this.m_spinBarWidth = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.m_spinBarOffset = new System.Windows.Forms.NumericUpDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.m_cbStacked = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.m_spinStartOpacity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinEndOpacity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinBorderWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinBarWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinBarOffset)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_panelBackground
			// 
			this.m_panelBackground.BackColor = System.Drawing.SystemColors.Window;
			this.m_panelBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_panelBackground.Location = new System.Drawing.Point(8, 32);
			this.m_panelBackground.Name = "m_panelBackground";
			this.m_panelBackground.Size = new System.Drawing.Size(128, 248);
			this.m_panelBackground.TabIndex = 1;
			this.m_panelBackground.Paint += new System.Windows.Forms.PaintEventHandler(this.m_panelBackground_Paint);
			// 
			// m_btnStartColor
			// 
			this.m_btnStartColor.Location = new System.Drawing.Point(192, 30);
			this.m_btnStartColor.Name = "m_btnStartColor";
			this.m_btnStartColor.Size = new System.Drawing.Size(112, 24);
			this.m_btnStartColor.TabIndex = 2;
			this.m_btnStartColor.Text = "Cylinder Color...";
			this.m_btnStartColor.Click += new System.EventHandler(this.m_btnStartColor_Click);
			// 
			// m_btnEndColor
			// 
			this.m_btnEndColor.Location = new System.Drawing.Point(192, 62);
			this.m_btnEndColor.Name = "m_btnEndColor";
			this.m_btnEndColor.Size = new System.Drawing.Size(112, 24);
			this.m_btnEndColor.TabIndex = 3;
			this.m_btnEndColor.Text = "Highlight Color...";
			this.m_btnEndColor.Click += new System.EventHandler(this.m_btnEndColor_Click);
			// 
			// m_spinStartOpacity
			// 
			this.m_spinStartOpacity.Increment = new System.Decimal(new int[] {
																				 5,
																				 0,
																				 0,
																				 0});
			this.m_spinStartOpacity.Location = new System.Drawing.Point(320, 32);
			this.m_spinStartOpacity.Name = "m_spinStartOpacity";
			this.m_spinStartOpacity.Size = new System.Drawing.Size(56, 20);
			this.m_spinStartOpacity.TabIndex = 4;
			this.m_spinStartOpacity.ValueChanged += new System.EventHandler(this.m_spinStartOpacity_ValueChanged);
			// 
			// m_spinEndOpacity
			// 
			this.m_spinEndOpacity.Increment = new System.Decimal(new int[] {
																			   5,
																			   0,
																			   0,
																			   0});
			this.m_spinEndOpacity.Location = new System.Drawing.Point(320, 64);
			this.m_spinEndOpacity.Name = "m_spinEndOpacity";
			this.m_spinEndOpacity.Size = new System.Drawing.Size(56, 20);
			this.m_spinEndOpacity.TabIndex = 5;
			this.m_spinEndOpacity.ValueChanged += new System.EventHandler(this.m_spinEndOpacity_ValueChanged);
			// 
			// m_spinBorderWidth
			// 
			this.m_spinBorderWidth.Location = new System.Drawing.Point(320, 96);
			this.m_spinBorderWidth.Maximum = new System.Decimal(new int[] {
																			  4,
																			  0,
																			  0,
																			  0});
			this.m_spinBorderWidth.Name = "m_spinBorderWidth";
			this.m_spinBorderWidth.Size = new System.Drawing.Size(56, 20);
			this.m_spinBorderWidth.TabIndex = 7;
			this.m_spinBorderWidth.ValueChanged += new System.EventHandler(this.m_spinBorderWidth_ValueChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(200, 98);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 16);
			this.label3.TabIndex = 9;
			this.label3.Text = "Border Width:";
			// 
			// m_btnBorderColor
			// 
			this.m_btnBorderColor.Location = new System.Drawing.Point(192, 120);
			this.m_btnBorderColor.Name = "m_btnBorderColor";
			this.m_btnBorderColor.Size = new System.Drawing.Size(112, 24);
			this.m_btnBorderColor.TabIndex = 10;
			this.m_btnBorderColor.Text = "Border Color...";
			this.m_btnBorderColor.Click += new System.EventHandler(this.m_btnBorderColor_Click);
			// 
			// m_spinBarWidth
			// 
			this.m_spinBarWidth.Increment = new System.Decimal(new int[] {
																			 5,
																			 0,
																			 0,
																			 0});
			this.m_spinBarWidth.Location = new System.Drawing.Point(320, 160);
			this.m_spinBarWidth.Minimum = new System.Decimal(new int[] {
																		   5,
																		   0,
																		   0,
																		   0});
			this.m_spinBarWidth.Name = "m_spinBarWidth";
			this.m_spinBarWidth.Size = new System.Drawing.Size(56, 20);
			this.m_spinBarWidth.TabIndex = 11;
			this.m_spinBarWidth.Value = new System.Decimal(new int[] {
																		 5,
																		 0,
																		 0,
																		 0});
			this.m_spinBarWidth.ValueChanged += new System.EventHandler(this.m_spinBarWidth_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(200, 162);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 16);
			this.label4.TabIndex = 12;
			this.label4.Text = "Cylinder Width:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(200, 194);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 16);
			this.label5.TabIndex = 14;
			this.label5.Text = "Cylinder Offset:";
			// 
			// m_spinBarOffset
			// 
			this.m_spinBarOffset.Increment = new System.Decimal(new int[] {
																			  5,
																			  0,
																			  0,
																			  0});
			this.m_spinBarOffset.Location = new System.Drawing.Point(320, 192);
			this.m_spinBarOffset.Maximum = new System.Decimal(new int[] {
																			50,
																			0,
																			0,
																			0});
			this.m_spinBarOffset.Minimum = new System.Decimal(new int[] {
																			50,
																			0,
																			0,
																			-2147483648});
			this.m_spinBarOffset.Name = "m_spinBarOffset";
			this.m_spinBarOffset.Size = new System.Drawing.Size(56, 20);
			this.m_spinBarOffset.TabIndex = 13;
			this.m_spinBarOffset.ValueChanged += new System.EventHandler(this.m_spinBarOffset_ValueChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.m_cbStacked);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.m_spinBarOffset);
			this.groupBox1.Controls.Add(this.m_btnStartColor);
			this.groupBox1.Controls.Add(this.m_btnEndColor);
			this.groupBox1.Controls.Add(this.m_spinStartOpacity);
			this.groupBox1.Controls.Add(this.m_spinEndOpacity);
			this.groupBox1.Controls.Add(this.m_spinBorderWidth);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.m_btnBorderColor);
			this.groupBox1.Controls.Add(this.m_spinBarWidth);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 300);
			this.groupBox1.TabIndex = 15;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Cylinder Attributes";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 16);
			this.label6.TabIndex = 17;
			this.label6.Text = "Preview:";
			// 
			// m_cbStacked
			// 
			this.m_cbStacked.Location = new System.Drawing.Point(200, 224);
			this.m_cbStacked.Name = "m_cbStacked";
			this.m_cbStacked.TabIndex = 0;
			this.m_cbStacked.Text = "Stacked";
			this.m_cbStacked.CheckedChanged += new System.EventHandler(this.m_cbStacked_CheckedChanged);
			// 
			// CylinderAttributesControl
			// 
			this.Controls.Add(this.m_panelBackground);
			this.Controls.Add(this.groupBox1);
			this.Name = "CylinderAttributesControl";
			this.Size = new System.Drawing.Size(400, 300);
			((System.ComponentModel.ISupportInitialize)(this.m_spinStartOpacity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinEndOpacity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinBorderWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinBarWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinBarOffset)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void m_panelBackground_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Width and offset are percentages of the panel width. With a client area 100 wide and
			// 200 high, width 40 and offset 10 give w = 40 and x = 50 − 20 + 10 = 40. That yields
			// a 40 × 160 rectangle at y = 40, starting 20% down the panel.
			float w = (float)(m_panelBackground.ClientRectangle.Width * m_spinBarWidth.Value / 100);
			float offset = (float)(m_panelBackground.ClientRectangle.Width * m_spinBarOffset.Value / 100);

			Rectangle rect = Rectangle.Round(new RectangleF(m_panelBackground.ClientRectangle.Left + m_panelBackground.ClientRectangle.Width/2 - w/2 + offset, 
				m_panelBackground.ClientRectangle.Top + m_panelBackground.ClientRectangle.Height * .2F,
				w, m_panelBackground.ClientRectangle.Height * .8F));
			
			// The left 70% shades from the cylinder colour to the highlight colour and the right
			// 30% shades back, which gives the round look.
			RectangleF barRect = new RectangleF(rect.Left, rect.Top,
				(float)(rect.Width * 0.7), rect.Height);

			System.Drawing.Drawing2D.LinearGradientBrush brush 
				= new System.Drawing.Drawing2D.LinearGradientBrush(barRect, m_startColor, m_endColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			e.Graphics.FillRectangle(brush, barRect);
			brush.Dispose();

			barRect = new RectangleF((float)(rect.Left + rect.Width * 0.7), rect.Top,
				(float)(rect.Width * 0.3), rect.Height);
			brush = new System.Drawing.Drawing2D.LinearGradientBrush(barRect, m_endColor, m_startColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			e.Graphics.FillRectangle(brush, barRect);
			brush.Dispose();

			if (m_spinBorderWidth.Value > 0)
			{
				Pen pen = new Pen(m_borderColor, (float)m_spinBorderWidth.Value);
				e.Graphics.DrawRectangle(pen, rect);
				pen.Dispose();
			}
		}

		private void m_spinStartOpacity_ValueChanged(object sender, System.EventArgs e)
		{
			// Alpha is the percentage scaled to 0–255 and truncated (50% gives 127); the colour's
			// RGB is kept.
			m_startColor = Color.FromArgb( (int)(255 * m_spinStartOpacity.Value / 100), m_startColor);
			m_panelBackground.Refresh();
			m_modified = true;

		}

		private void m_spinEndOpacity_ValueChanged(object sender, System.EventArgs e)
		{
			m_endColor = Color.FromArgb( (int)(255 * m_spinEndOpacity.Value / 100), m_endColor);
			m_panelBackground.Refresh();
			m_modified = true;
		}

		private void m_spinBorderWidth_ValueChanged(object sender, System.EventArgs e)
		{
			m_panelBackground.Refresh();
			m_modified = true;
		}

		private void m_spinBarWidth_ValueChanged(object sender, System.EventArgs e)
		{
			m_panelBackground.Refresh();
			m_modified = true;
		}

		private void m_spinBarOffset_ValueChanged(object sender, System.EventArgs e)
		{
			m_panelBackground.Refresh();
			m_modified = true;
		}

		/// <summary>
		/// Stacked does not change the preview, so there is no repaint.
		/// </summary>
		private void m_cbStacked_CheckedChanged(object sender, System.EventArgs e)
		{
			m_modified = true;
		}

		private void m_btnStartColor_Click(object sender, System.EventArgs e)
		{
			// The dialog shows the colour at full alpha, and the chosen colour then gets the
			// spinner's opacity back. The preview is repainted even when the dialog is cancelled.
			m_colorDialog.Color = Color.FromArgb(0xFF, m_startColor);
			if (m_colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				m_startColor = m_colorDialog.Color;
				m_startColor = Color.FromArgb( (int)(255 * m_spinStartOpacity.Value / 100), m_startColor);
				m_modified = true;
			}
			m_panelBackground.Refresh();
		}

		private void m_btnEndColor_Click(object sender, System.EventArgs e)
		{
			m_colorDialog.Color = Color.FromArgb(0xFF,  m_endColor);
			if (m_colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				m_endColor = m_colorDialog.Color;
				m_endColor = Color.FromArgb( (int)(255 * m_spinEndOpacity.Value) / 100, m_endColor);
				m_modified = true;
			}
			m_panelBackground.Refresh();
		}

		private void m_btnBorderColor_Click(object sender, System.EventArgs e)
		{
			// Border colour has no opacity spinner, so its alpha is not adjusted here.
			m_colorDialog.Color = m_borderColor;
			if (m_colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				m_borderColor = m_colorDialog.Color;
				m_modified = true;
			}
			m_panelBackground.Refresh();
		}

		public void Apply()
		{
			// Opacities are stored as the spinner percentages, next to colours that already carry
			// the matching alpha.
			m_chartElement.PlotType = CYNEZA.DocModel.DocTable.PlotType.Cylinder;
			m_chartElement.StartColor = m_startColor;
			m_chartElement.StartOpacity = (int)m_spinStartOpacity.Value;
			m_chartElement.EndColor = m_endColor;
			m_chartElement.EndOpacity = (int)m_spinEndOpacity.Value;
			m_chartElement.BorderWidth = (int)m_spinBorderWidth.Value;
			m_chartElement.BorderColor = m_borderColor;
			m_chartElement.BarWidth = (int)m_spinBarWidth.Value;
			m_chartElement.BarOffset = (int)m_spinBarOffset.Value;
			m_chartElement.Stacked = m_cbStacked.Checked;

			m_modified = false;
		}
	}
}
