/*
 * Edits the line-plot settings of a ChartElement in a WinForms control with a live preview.
 * Setting ChartElement copies the element's line style, color, opacity, stacking, width, marker
 * shape, marker size and zero-start flag into the child controls, then clears Modified. Each
 * control's change handler repaints the preview panel and sets Modified. The panel's Paint handler
 * draws a sample line and marker from the current control values and m_startColor, not from the
 * element. Apply writes the control values back to the element, so ChartElement must be set before
 * Apply is called.
 */
namespace CYNEZA.DocModel.Charts {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.ComponentModel;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using System.Resources;
    using CYNEZA.DocModel;
    using CYNEZA.DocModel.DocTable;

    public class LineAttributesControl : System.Windows.Forms.UserControl {
        private System.ComponentModel.Container components;
        private System.Windows.Forms.ColorDialog m_colorDialog;
        private System.Windows.Forms.Panel m_panelBackground;
        private System.Windows.Forms.Button m_btnStartColor;
        private System.Windows.Forms.NumericUpDown m_spinStartOpacity;
        private System.Windows.Forms.Label label2;
        private ChartElement m_chartElement;
        /// <summary>
        /// Working copy of the line color. Its alpha is derived from the opacity spinner, and both
        /// the preview and Apply read this value rather than the element's color.
        /// </summary>
        private Color m_startColor;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox m_comboLineStyle;
        private System.Windows.Forms.NumericUpDown m_spinLineWidth;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_comboMarker;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown m_spinMarkerSize;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox m_cbStacked;
		private System.Windows.Forms.CheckBox m_cbZeroStart;
        /// <summary>
        /// Set by every change handler and cleared by the ChartElement setter and by Apply, so it
        /// reports edits made since the last load or apply.
        /// </summary>
        private bool m_modified;

        public LineAttributesControl() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The order of these items is relied on by index in the ChartElement setter, the Paint
            // handler and Apply: 0 is Solid, 1 Dash, 2 DashDot, 3 DashDotDot and 4 Dot. Reordering
            // them here without changing those three switches would mismatch the styles.
            m_comboLineStyle.Items.Add("Solid");
            m_comboLineStyle.Items.Add("Dash");
            m_comboLineStyle.Items.Add("Dash-Dot");
            m_comboLineStyle.Items.Add("Dash-Dot-Dot");
            m_comboLineStyle.Items.Add("Dot");

            // The items are the PlotShape values themselves, so the setter can select one by value
            // and the Paint handler and Apply can cast SelectedItem straight back to PlotShape.
            m_comboMarker.Items.Add(PlotShape.None);
            m_comboMarker.Items.Add(PlotShape.Circle);
            m_comboMarker.Items.Add(PlotShape.Cross);
            m_comboMarker.Items.Add(PlotShape.Diamond);
            m_comboMarker.Items.Add(PlotShape.Square);
            m_comboMarker.Items.Add(PlotShape.Triangle);
        }

        #region Properties
        public bool Modified {
            get { return m_modified; }
        }

        public ChartElement ChartElement {
            get { return m_chartElement; }
            set {
                m_chartElement = value;

                // A LineStyle outside these five cases leaves the combo's previous selection in
                // place.
                switch (m_chartElement.LineStyle) {
                    case DashStyle.Solid:
                        m_comboLineStyle.SelectedIndex = 0;
                        break;
                    case DashStyle.Dash:
                        m_comboLineStyle.SelectedIndex = 1;
                        break;
                    case DashStyle.DashDot:
                        m_comboLineStyle.SelectedIndex = 2;
                        break;
                    case DashStyle.DashDotDot:
                        m_comboLineStyle.SelectedIndex = 3;
                        break;
                    case DashStyle.Dot:
                        m_comboLineStyle.SelectedIndex = 4;
                        break;
                }

                m_startColor = m_chartElement.StartColor;
                // StartOpacity is a percentage. If assigning it changes the spinner's value, the
                // ValueChanged handler runs and re-derives the alpha of the m_startColor just
                // loaded. NumericUpDown throws ArgumentOutOfRangeException for a value outside its
                // range.
                m_spinStartOpacity.Value = m_chartElement.StartOpacity;
                m_cbStacked.Checked = m_chartElement.Stacked;
                // The line width spinner accepts 1 to 5, and the marker size spinner accepts 1 to
                // 50.
                m_spinLineWidth.Value = (decimal)(float)m_chartElement.LineWidth;
                m_comboMarker.SelectedItem = m_chartElement.PlotShape;
                m_spinMarkerSize.Value = m_chartElement.MarkerSize;
				m_cbZeroStart.Checked = m_chartElement.ZeroStart;
                // Loading the controls above raises their changed handlers, which set Modified.
                m_modified = false;
            }
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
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
            this.m_colorDialog = new System.Windows.Forms.ColorDialog();
            this.m_panelBackground = new System.Windows.Forms.Panel();
            this.m_btnStartColor = new System.Windows.Forms.Button();
            this.m_spinStartOpacity = new System.Windows.Forms.NumericUpDown();
            this.m_comboLineStyle = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_spinMarkerSize = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_comboMarker = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_spinLineWidth = new System.Windows.Forms.NumericUpDown();
            this.m_cbStacked = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
			this.m_cbZeroStart = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinStartOpacity)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinMarkerSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinLineWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panelBackground
            // 
            this.m_panelBackground.BackColor = System.Drawing.SystemColors.Window;
            this.m_panelBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_panelBackground.Location = new System.Drawing.Point(8, 32);
            this.m_panelBackground.Name = "m_panelBackground";
            this.m_panelBackground.Size = new System.Drawing.Size(128, 256);
            this.m_panelBackground.TabIndex = 1;
            this.m_panelBackground.Paint += new System.Windows.Forms.PaintEventHandler(this.m_panelBackground_Paint);
            // 
            // m_btnStartColor
            // 
            this.m_btnStartColor.Location = new System.Drawing.Point(208, 62);
            this.m_btnStartColor.Name = "m_btnStartColor";
            this.m_btnStartColor.Size = new System.Drawing.Size(112, 24);
            this.m_btnStartColor.TabIndex = 2;
            this.m_btnStartColor.Text = "Color...";
            this.m_btnStartColor.Click += new System.EventHandler(this.m_btnStartColor_Click);
            // 
            // m_spinStartOpacity
            // 
            this.m_spinStartOpacity.Increment = new System.Decimal(new int[] {
																				 5,
																				 0,
																				 0,
																				 0});
            this.m_spinStartOpacity.Location = new System.Drawing.Point(336, 64);
            this.m_spinStartOpacity.Name = "m_spinStartOpacity";
            this.m_spinStartOpacity.Size = new System.Drawing.Size(56, 20);
            this.m_spinStartOpacity.TabIndex = 4;
            this.m_spinStartOpacity.ValueChanged += new System.EventHandler(this.m_spinStartOpacity_ValueChanged);
            // 
            // m_comboLineStyle
            // 
            this.m_comboLineStyle.Location = new System.Drawing.Point(208, 32);
            this.m_comboLineStyle.Name = "m_comboLineStyle";
            this.m_comboLineStyle.Size = new System.Drawing.Size(184, 21);
            this.m_comboLineStyle.TabIndex = 6;
            this.m_comboLineStyle.SelectedIndexChanged += new System.EventHandler(this.m_comboLineStyle_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(144, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 16);
            this.label2.TabIndex = 8;
            this.label2.Text = "Line Style:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_cbZeroStart);
			this.groupBox1.Controls.Add(this.m_spinMarkerSize);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.m_comboMarker);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_spinLineWidth);
            this.groupBox1.Controls.Add(this.m_cbStacked);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 300);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Line Attributes";
            // 
            // m_spinMarkerSize
            // 
            this.m_spinMarkerSize.Location = new System.Drawing.Point(336, 160);
            this.m_spinMarkerSize.Maximum = new System.Decimal(new int[] {
																			 50,
																			 0,
																			 0,
																			 0});
            this.m_spinMarkerSize.Minimum = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
            this.m_spinMarkerSize.Name = "m_spinMarkerSize";
            this.m_spinMarkerSize.Size = new System.Drawing.Size(56, 20);
            this.m_spinMarkerSize.TabIndex = 13;
            this.m_spinMarkerSize.Value = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
            this.m_spinMarkerSize.ValueChanged += new System.EventHandler(this.m_spinMarkerSize_ValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(208, 162);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 16);
            this.label4.TabIndex = 12;
            this.label4.Text = "Marker Size:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(144, 130);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 16);
            this.label3.TabIndex = 11;
            this.label3.Text = "Marker:";
            // 
            // m_comboMarker
            // 
            this.m_comboMarker.Location = new System.Drawing.Point(208, 128);
            this.m_comboMarker.Name = "m_comboMarker";
            this.m_comboMarker.Size = new System.Drawing.Size(184, 21);
            this.m_comboMarker.TabIndex = 10;
            this.m_comboMarker.SelectedIndexChanged += new System.EventHandler(this.m_comboMarker_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(208, 98);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 9;
            this.label1.Text = "Line Width:";
            // 
            // m_spinLineWidth
            // 
            this.m_spinLineWidth.Location = new System.Drawing.Point(336, 96);
            this.m_spinLineWidth.Maximum = new System.Decimal(new int[] {
                                                                            5,
                                                                            0,
                                                                            0,
                                                                            0});
            this.m_spinLineWidth.Minimum = new System.Decimal(new int[] {
                                                                            1,
                                                                            0,
                                                                            0,
                                                                            0});
            this.m_spinLineWidth.Name = "m_spinLineWidth";
            this.m_spinLineWidth.Size = new System.Drawing.Size(56, 20);
            this.m_spinLineWidth.TabIndex = 5;
            this.m_spinLineWidth.Value = new System.Decimal(new int[] {
                                                                          1,
                                                                          0,
                                                                          0,
                                                                          0});
            this.m_spinLineWidth.ValueChanged += new System.EventHandler(this.m_spinLineWidth_ValueChanged);
            // 
            // m_cbStacked
            // 
            this.m_cbStacked.Location = new System.Drawing.Point(208, 192);
            this.m_cbStacked.Name = "m_cbStacked";
            this.m_cbStacked.TabIndex = 0;
            this.m_cbStacked.Text = "Stacked";
            this.m_cbStacked.CheckedChanged += new System.EventHandler(this.m_cbStacked_CheckedChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 16);
            this.label6.TabIndex = 16;
            this.label6.Text = "Preview:";
			// 
			// m_cbZeroStart
			// 
			this.m_cbZeroStart.Location = new System.Drawing.Point(208, 224);
			this.m_cbZeroStart.Name = "m_cbZeroStart";
			this.m_cbZeroStart.TabIndex = 17;
			this.m_cbZeroStart.Text = "Zero Start";
			this.m_cbZeroStart.CheckedChanged += new System.EventHandler(this.m_cbZeroStart_CheckedChanged);
			// 
            // LineAttributesControl
            // 
            this.Controls.Add(this.m_comboLineStyle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_spinStartOpacity);
            this.Controls.Add(this.m_btnStartColor);
            this.Controls.Add(this.m_panelBackground);
            this.Controls.Add(this.groupBox1);
            this.Name = "LineAttributesControl";
            this.Size = new System.Drawing.Size(400, 300);
            ((System.ComponentModel.ISupportInitialize)(this.m_spinStartOpacity)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_spinMarkerSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinLineWidth)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers
        private void m_panelBackground_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            // First draw line
            Rectangle lineRect = m_panelBackground.ClientRectangle;
            // The preview area is the lower 80% of the panel's client area. For example, a client
            // area 100 high gives a rect that starts at y 20 and is 80 high.
            Rectangle rect = Rectangle.Round(new RectangleF(lineRect.Left, lineRect.Top + m_panelBackground.ClientRectangle.Height * 0.2f, m_panelBackground.ClientRectangle.Width, m_panelBackground.ClientRectangle.Height * 0.8f));
            Pen pen = new Pen(m_startColor, (float)m_spinLineWidth.Value);
            switch (m_comboLineStyle.SelectedIndex) {
                case 0:
                    pen.DashStyle = DashStyle.Solid;
                    break;
                case 1:
                    pen.DashStyle = DashStyle.Dash;
                    break;
                case 2:
                    pen.DashStyle = DashStyle.DashDot;
                    break;
                case 3:
                    pen.DashStyle = DashStyle.DashDotDot;
                    break;
                case 4:
                    pen.DashStyle = DashStyle.Dot;
                    break;
            }
            // A horizontal line is drawn across the full width of rect at its vertical middle, and
            // the markers below are centered on its midpoint.
            e.Graphics.DrawLine(pen, rect.Left, rect.Top + rect.Height/2, rect.Right, rect.Top + rect.Height/2);
            pen.Dispose();

            // Now make the marker
            float markerSize = (float)(rect.Width * m_spinMarkerSize.Value / (new decimal(100)));
            // The markerSize computed above is the spinner value taken as a percent of the preview
            // width. For example, a width of 120 and a size of 10 give a 12-unit marker. Shapes
            // other than Cross fill a markerSize square centered on the line's midpoint.
            switch ((PlotShape)m_comboMarker.SelectedItem) {
                case PlotShape.None:
                    break;
                case PlotShape.Circle: {
                    RectangleF markRect = new RectangleF(rect.Left + rect.Width / 2 - markerSize / 2, rect.Top + rect.Height / 2 - markerSize / 2, markerSize, markerSize);
                    Brush br = new SolidBrush(m_startColor);
                    e.Graphics.FillEllipse(br, markRect);
                    br.Dispose();
                    break;
                }
                case PlotShape.Diamond: {
                    RectangleF markRect = new RectangleF(rect.Left + rect.Width/2 - markerSize/2, rect.Top + rect.Height/2 - markerSize/2, markerSize, markerSize);
                    PointF[] points = new PointF[4];
                    // The diamond's vertices are the midpoints of the left, top, right and bottom
                    // edges of the centered square.
                    points[0] = new PointF(rect.Left + rect.Width/2 - markerSize/2, rect.Top + rect.Height/2);
                    points[1] = new PointF(rect.Left + rect.Width/2, rect.Top + rect.Height/2 - markerSize/2);
                    points[2] = new PointF(rect.Left + rect.Width/2 + markerSize/2, rect.Top + rect.Height/2);
                    points[3] = new PointF(rect.Left + rect.Width/2, rect.Top + rect.Height/2 + markerSize/2);
                    Brush br = new SolidBrush(m_startColor);
                    e.Graphics.FillPolygon(br, points);
                    br.Dispose();
                    break;
                }
                case PlotShape.Square: {
                    RectangleF markRect = new RectangleF(rect.Left + rect.Width/2 - markerSize/2, rect.Top + rect.Height/2 - markerSize/2, markerSize, markerSize);
                    Brush br = new SolidBrush(m_startColor);
                    e.Graphics.FillRectangle(br, markRect);
                    br.Dispose();
                    break;
                }
                case PlotShape.Cross: {
                    // The cross is stroked with the same width as the line, as two diagonals of
                    // the centered square.
                    Pen p = new Pen(m_startColor, (float)m_spinLineWidth.Value);
                    // Draw a "\"
                    e.Graphics.DrawLine(p, rect.Left + rect.Width/2 - markerSize/2, rect.Top + rect.Height/2 - markerSize/2, rect.Left + rect.Width/2 + markerSize/2, rect.Top + rect.Height/2 + markerSize/2);
                    // Now draw a "/"
                    e.Graphics.DrawLine(p, rect.Left + rect.Width/2 - markerSize/2, rect.Top + rect.Height/2 + markerSize/2, rect.Left + rect.Width/2 + markerSize/2, rect.Top + rect.Height/2 - markerSize/2);
                    p.Dispose();
                    break;
                }
                case PlotShape.Triangle: {
                    // Need to find the height of the triangle (the height of an isosceles triangle = sqrt(side*side - halfbase*halfbase)
                    float height = (float)Math.Sqrt(markerSize*markerSize - (markerSize/2)*(markerSize/2));
                    RectangleF markRect = new RectangleF(rect.Left + rect.Width/2 - markerSize/2, rect.Top + rect.Height/2 - markerSize/2, markerSize, markerSize);
                    PointF[] points = new PointF[3];
                    points[0] = new PointF(rect.Left + rect.Width/2 - markerSize/2, rect.Top + rect.Height/2 - markerSize/2 + height);
                    points[1] = new PointF(rect.Left + rect.Width/2 + markerSize/2, rect.Top + rect.Height/2 - markerSize/2 + height);
                    points[2] = new PointF(rect.Left + rect.Width/2, rect.Top + rect.Height/2 - markerSize/2);
                    Brush br = new SolidBrush(m_startColor);
                    e.Graphics.FillPolygon(br, points);
                    br.Dispose();
                    break;
                }
            }
        }

        private void m_spinStartOpacity_ValueChanged(object sender, System.EventArgs e) {
            // The alpha is 255 times the percent over 100, and the int cast truncates it. For
            // example, 50% gives 127.5 and then 127. FromArgb keeps the RGB of the current color
            // and replaces only its alpha.
            m_startColor = Color.FromArgb((int)(new decimal(255) * m_spinStartOpacity.Value / new decimal(100)), m_startColor);
            m_panelBackground.Refresh();
            m_modified = true;
        }

        private void m_spinLineWidth_ValueChanged(object sender, System.EventArgs e) {
            m_panelBackground.Refresh();
            m_modified = true;
        }

        private void m_btnStartColor_Click(object sender, System.EventArgs e) {
            // The dialog is seeded with an opaque copy of the color. After OK, the chosen RGB gets
            // the spinner's alpha re-applied with the same formula as the opacity handler.
            m_colorDialog.Color = Color.FromArgb(255, m_startColor);
            if (m_colorDialog.ShowDialog() == DialogResult.OK) {
                m_startColor = m_colorDialog.Color;
                m_startColor = Color.FromArgb((int)(new decimal(255) * m_spinStartOpacity.Value / new decimal(100)), m_startColor);
                m_modified = true;
            }
            // The panel is repainted whether the dialog was accepted or cancelled, but only OK
            // changes the color and Modified.
            m_panelBackground.Refresh();
        }

        private void m_comboLineStyle_SelectedIndexChanged(object sender, System.EventArgs e) {
            m_panelBackground.Refresh();
            m_modified = true;
        }

        private void m_comboMarker_SelectedIndexChanged(object sender, System.EventArgs e) {
            m_panelBackground.Refresh();
            m_modified = true;
        }

        private void m_spinMarkerSize_ValueChanged(object sender, System.EventArgs e) {
            m_panelBackground.Refresh();
            m_modified = true;
        }

        /// <summary>
        /// The Paint handler does not read Stacked or ZeroStart, so the refresh leaves the preview
        /// unchanged. These handlers matter for setting Modified.
        /// </summary>
        private void m_cbStacked_CheckedChanged(object sender, System.EventArgs e) {
            m_panelBackground.Refresh();
            m_modified = true;
        }

		private void m_cbZeroStart_CheckedChanged(object sender, System.EventArgs e)
		{
			m_panelBackground.Refresh();
            m_modified = true;		
		}
        #endregion

        /// <summary>
        /// PlotType is set to Line unconditionally, whatever the element had before.
        /// </summary>
        public void Apply() {
            m_chartElement.PlotType = PlotType.Line;

            switch (m_comboLineStyle.SelectedIndex) {
                case 0:
                    m_chartElement.LineStyle = DashStyle.Solid;
                    break;
                case 1:
                    m_chartElement.LineStyle = DashStyle.Dash;
                    break;
                case 2:
                    m_chartElement.LineStyle = DashStyle.DashDot;
                    break;
                case 3:
                    m_chartElement.LineStyle = DashStyle.DashDotDot;
                    break;
                case 4:
                    m_chartElement.LineStyle = DashStyle.Dot;
                    break;
            }

            // The stored color carries the alpha derived from the opacity spinner, and the
            // percentage itself is also saved as StartOpacity.
            m_chartElement.StartColor = m_startColor;
            m_chartElement.StartOpacity = (int)m_spinStartOpacity.Value;
            m_chartElement.Stacked = m_cbStacked.Checked;
            // The (int) casts drop any fractional part of the spinner values.
            m_chartElement.LineWidth = (int)m_spinLineWidth.Value;
            m_chartElement.PlotShape = (PlotShape)m_comboMarker.SelectedItem;
            m_chartElement.MarkerSize = (int)m_spinMarkerSize.Value;
			m_chartElement.ZeroStart = m_cbZeroStart.Checked;
            // Clearing Modified here matches the state of the element after the write-back.
            m_modified = false;
        }
    }
}
