/*
 * Edits the area-plot settings of a ChartElement: gradient direction, start and end colors with
 * their opacities, and stacking. Assigning ChartElement copies the element's values into the
 * controls and clears the modified flag. Each control handler then updates the working colors,
 * sets the flag and repaints the preview panel. Apply writes the working values back and clears
 * the flag again. The gradient combo index is the shared key between the setter, the preview
 * painter and Apply, so all three must map indexes to gradients the same way.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CYNEZA.DocModel.DocTable;
using System.Drawing.Drawing2D;

namespace CYNEZA.DocModel.Charts
{
	public class AreaAttributesControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ColorDialog m_colorDialog;
		private System.Windows.Forms.Panel m_panelBackground;
		private System.Windows.Forms.Button m_btnStartColor;
		private System.Windows.Forms.Button m_btnEndColor;
		private System.Windows.Forms.NumericUpDown m_spinStartOpacity;
		private System.Windows.Forms.NumericUpDown m_spinEndOpacity;
		private System.Windows.Forms.ComboBox m_comboGradient;
		private System.Windows.Forms.Label label2;
		private ChartElement m_chartElement;
		/// <summary>
		/// Working colors whose alpha channel follows the opacity spinners, with 0–100 percent
		/// scaled to 0–255; these are what the preview paints and what Apply stores.
		/// </summary>
		private Color m_startColor;
		private Color m_endColor;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox m_cbStacked;
		/// <summary>
		/// Set by the change handlers and cleared by the ChartElement setter and by Apply, so a
		/// caller can tell whether anything was edited since the last load or apply.
		/// </summary>
		private bool m_modified;

		public AreaAttributesControl()
		{
			InitializeComponent();

			// The order of these items defines the indexes 0–4 used by the setter, the paint
			// handler and Apply; index 0 means no gradient.
			m_comboGradient.Items.Add("None");
			m_comboGradient.Items.Add("Left to Right");
			m_comboGradient.Items.Add("Top to Bottom");
			m_comboGradient.Items.Add("Top Left to Bottom Right");
			m_comboGradient.Items.Add("Top Right to Bottom Left");
		}

		public bool Modified
		{
			get
			{
				return m_modified;
			}
		}

		public ChartElement ChartElement
		{
			get
			{
				return m_chartElement;
			}

			set
			{
				m_chartElement = value;

				// A BarGradient outside these five cases leaves the previous selection in place.
				switch ( m_chartElement.BarGradient )
				{
					case BarGradient.None:
						m_comboGradient.SelectedIndex = 0;
						break;
					case BarGradient.LeftToRight:
						m_comboGradient.SelectedIndex = 1;
						break;
					case BarGradient.TopToBottom:
						m_comboGradient.SelectedIndex = 2;
						break;
					case BarGradient.TopLeftToBottomRight:
						m_comboGradient.SelectedIndex = 3;
						break;
					case BarGradient.TopRightToBottomLeft:
						m_comboGradient.SelectedIndex = 4;
						break;
				}

				m_startColor = m_chartElement.StartColor;
				m_endColor = m_chartElement.EndColor;

				// Setting a different spinner value raises ValueChanged, which rebuilds the alpha
				// of the colors just loaded, so the colors must be loaded before the spinners are
				// set.
				m_spinStartOpacity.Value = m_chartElement.StartOpacity;
				m_spinEndOpacity.Value = m_chartElement.EndOpacity;
				m_cbStacked.Checked = m_chartElement.Stacked;
				// The assignments above fire the change handlers, which set the flag; clearing it
				// last makes a freshly loaded element count as unmodified.
				m_modified = false;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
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
            this.m_comboGradient = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_cbStacked = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinStartOpacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinEndOpacity)).BeginInit();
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
            this.m_btnStartColor.Location = new System.Drawing.Point(192, 64);
            this.m_btnStartColor.Name = "m_btnStartColor";
            this.m_btnStartColor.Size = new System.Drawing.Size(112, 24);
            this.m_btnStartColor.TabIndex = 2;
            this.m_btnStartColor.Text = "Start Color...";
            this.m_btnStartColor.Click += new System.EventHandler(this.m_btnStartColor_Click);
            // 
            // m_btnEndColor
            // 
            this.m_btnEndColor.Location = new System.Drawing.Point(192, 96);
            this.m_btnEndColor.Name = "m_btnEndColor";
            this.m_btnEndColor.Size = new System.Drawing.Size(112, 24);
            this.m_btnEndColor.TabIndex = 3;
            this.m_btnEndColor.Text = "End Color...";
            this.m_btnEndColor.Click += new System.EventHandler(this.m_btnEndColor_Click);
            // 
            // m_spinStartOpacity
            // 
            this.m_spinStartOpacity.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.m_spinStartOpacity.Location = new System.Drawing.Point(320, 64);
            this.m_spinStartOpacity.Name = "m_spinStartOpacity";
            this.m_spinStartOpacity.Size = new System.Drawing.Size(56, 20);
            this.m_spinStartOpacity.TabIndex = 4;
            this.m_spinStartOpacity.ValueChanged += new System.EventHandler(this.m_spinStartOpacity_ValueChanged);
            // 
            // m_spinEndOpacity
            // 
            this.m_spinEndOpacity.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.m_spinEndOpacity.Location = new System.Drawing.Point(320, 96);
            this.m_spinEndOpacity.Name = "m_spinEndOpacity";
            this.m_spinEndOpacity.Size = new System.Drawing.Size(56, 20);
            this.m_spinEndOpacity.TabIndex = 5;
            this.m_spinEndOpacity.ValueChanged += new System.EventHandler(this.m_spinEndOpacity_ValueChanged);
            // 
            // m_comboGradient
            // 
            this.m_comboGradient.Location = new System.Drawing.Point(192, 32);
            this.m_comboGradient.Name = "m_comboGradient";
            this.m_comboGradient.Size = new System.Drawing.Size(184, 21);
            this.m_comboGradient.TabIndex = 6;
            this.m_comboGradient.SelectedIndexChanged += new System.EventHandler(this.m_comboGradient_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(144, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 8;
            this.label2.Text = "Gradient:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.m_cbStacked);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 300);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Area Attributes";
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
            this.m_cbStacked.Location = new System.Drawing.Point(192, 128);
            this.m_cbStacked.Name = "m_cbStacked";
            this.m_cbStacked.TabIndex = 0;
            this.m_cbStacked.Text = "Stacked";
            this.m_cbStacked.CheckedChanged += new System.EventHandler(this.m_cbStacked_CheckedChanged);
            // 
            // AreaAttributesControl
            // 
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_comboGradient);
            this.Controls.Add(this.m_spinEndOpacity);
            this.Controls.Add(this.m_spinStartOpacity);
            this.Controls.Add(this.m_btnEndColor);
            this.Controls.Add(this.m_btnStartColor);
            this.Controls.Add(this.m_panelBackground);
            this.Controls.Add(this.groupBox1);
            this.Name = "AreaAttributesControl";
            this.Size = new System.Drawing.Size(400, 300);
            ((System.ComponentModel.ISupportInitialize)(this.m_spinStartOpacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinEndOpacity)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void m_comboGradient_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int itemSelected = m_comboGradient.SelectedIndex;

			// With no gradient only the start color is painted, so the end color and its opacity
			// stay disabled until a gradient is chosen.
			if ( itemSelected == 0 )
			{
				m_btnEndColor.Enabled = false;
				m_spinEndOpacity.Enabled = false; 
			}
			else
			{
				m_btnEndColor.Enabled = true;
				m_spinEndOpacity.Enabled = true;
			}

			m_modified = true;
			m_panelBackground.Refresh();
		}

		private void m_cbStacked_CheckedChanged(object sender, System.EventArgs e)
		{
			m_modified = true;
		}

		private void m_panelBackground_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Rectangle clientRect = m_panelBackground.ClientRectangle;

			// The fill covers the lower 80 percent of the panel. For a client area 100 pixels
			// high, the rectangle starts at y = 20 and is 80 pixels tall, which leaves the top
			// fifth unpainted.
			Rectangle rect = Rectangle.Round(new RectangleF(
				clientRect.Left,
				m_panelBackground.ClientRectangle.Top + (float) (m_panelBackground.ClientRectangle.Height * 0.2),
				m_panelBackground.ClientRectangle.Width,
				(float) (m_panelBackground.ClientRectangle.Height * 0.8)));

			if ( m_comboGradient.SelectedIndex == 0 )
			{
				Brush brush = new SolidBrush(m_startColor);
				e.Graphics.FillRectangle(brush,rect);
				brush.Dispose();
				return;							 
			}

			// Any index not handled below falls back to the forward diagonal.
			LinearGradientMode linearGradientMode = LinearGradientMode.ForwardDiagonal;
			switch ( m_comboGradient.SelectedIndex )
			{
				case 1:
					linearGradientMode = LinearGradientMode.Horizontal;
					break;
				case 2:
					linearGradientMode = LinearGradientMode.Vertical;
					break;
				case 3:
					linearGradientMode = LinearGradientMode.ForwardDiagonal;
					break;
				case 4:
					linearGradientMode = LinearGradientMode.BackwardDiagonal;
					break;
			}

			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect,
				m_startColor,
				m_endColor,
				linearGradientMode);

			e.Graphics.FillRectangle(linearGradientBrush,rect);
			linearGradientBrush.Dispose();
		}

		private void m_spinStartOpacity_ValueChanged(object sender, System.EventArgs e)
		{
			// The spinner is a percentage: 50 gives 255 × 50 / 100 = 127.5, which is truncated to
			// an alpha of 127; the RGB part of the color is kept.
			m_startColor = Color.FromArgb((int) (255.0m * m_spinStartOpacity.Value / 100.0m),m_startColor);
			m_modified = true;
			m_panelBackground.Refresh();
		}

		private void m_spinEndOpacity_ValueChanged(object sender, System.EventArgs e)
		{
			m_endColor = Color.FromArgb((int) (255.0m * m_spinEndOpacity.Value / 100.0m),m_endColor);
			m_modified = true;
			m_panelBackground.Refresh();
		}

		private void m_spinBorderWidth_ValueChanged(object sender, System.EventArgs e)
		{
			m_modified = true;
			m_panelBackground.Refresh();
		}

		private void m_spinBarWidth_ValueChanged(object sender, System.EventArgs e)
		{
			m_modified = true;
			m_panelBackground.Refresh();
		}

		private void m_spinBarOffset_ValueChanged(object sender, System.EventArgs e)
		{
			m_modified = true;
			m_panelBackground.Refresh();
		}

		private void m_btnStartColor_Click(object sender, System.EventArgs e)
		{
			// The dialog is given the opaque color, and after OK the spinner's opacity is applied
			// again, so picking a color leaves the opacity unchanged.
			m_colorDialog.Color = Color.FromArgb(255,m_startColor);

			if ( m_colorDialog.ShowDialog() == DialogResult.OK )
			{
				m_startColor = m_colorDialog.Color;
				m_startColor = Color.FromArgb((int) (255.0m * m_spinStartOpacity.Value / 100.0m),m_startColor);
				m_modified = true;
			}

			m_panelBackground.Refresh();
		}

		private void m_btnEndColor_Click(object sender, System.EventArgs e)
		{
			m_colorDialog.Color = Color.FromArgb(255,m_endColor);

			if ( m_colorDialog.ShowDialog() == DialogResult.OK )
			{
				m_endColor = m_colorDialog.Color;
				// This uses the same percentage-to-alpha scaling as the start color, but divides
				// after the cast; for whole percentages the result is identical, for example 50
				// gives 12750 / 100 = 127.
				m_endColor = Color.FromArgb((int) (255.0m * m_spinEndOpacity.Value) / 100,m_endColor);
				m_modified = true;
			}

			m_panelBackground.Refresh();
		}

		public void Apply()
		{
			// The plot type is always set to Area, whatever it was before.
			m_chartElement.PlotType = CYNEZA.DocModel.DocTable.PlotType.Area;

			// With no combo selection (index −1), the element's gradient is left unchanged.
			switch ( m_comboGradient.SelectedIndex )
			{
				case 0:
					m_chartElement.BarGradient = CYNEZA.DocModel.DocTable.BarGradient.None;
					break;
				case 1:
					m_chartElement.BarGradient = CYNEZA.DocModel.DocTable.BarGradient.LeftToRight;
					break;
				case 2:
					m_chartElement.BarGradient = CYNEZA.DocModel.DocTable.BarGradient.TopToBottom;
					break;
				case 3:
					m_chartElement.BarGradient = CYNEZA.DocModel.DocTable.BarGradient.TopLeftToBottomRight;
					break;
				case 4:
					m_chartElement.BarGradient = CYNEZA.DocModel.DocTable.BarGradient.TopRightToBottomLeft;
					break;
			}
			m_chartElement.StartColor = m_startColor;
			// Opacity is stored twice: as the spinner percentage here and in the alpha of the
			// colors.
			m_chartElement.StartOpacity = (int)m_spinStartOpacity.Value;
			m_chartElement.EndColor = m_endColor;
			m_chartElement.EndOpacity = (int)m_spinEndOpacity.Value;
			m_chartElement.Stacked = m_cbStacked.Checked;

			m_modified = false;
		}
	}
}
