/*
 * Provides a Windows Forms panel for editing how one chart element is drawn as bars: fill kind,
 * two colours with opacities, border, bar width, offset and stacking. Assigning ChartElement
 * copies the element's values into the controls and clears the modified flag. User edits update
 * private colour fields and spin boxes, set that flag and repaint a preview panel, and Apply
 * writes everything back to the element. The fill combo's item index is the shared key: 0 is
 * solid, 1 to 4 are linear gradients and 5 to 56 are hatch styles. The setter, the paint handler
 * and Apply each translate that index with their own switch, so all three must follow the
 * constructor's item order.
 */
using CYNEZA.DocModel.DocTable;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace CYNEZA.DocModel.Charts
{
	/// <summary>
	/// Nothing is written to the edited element before Apply runs, so edits stay in the controls
	/// and the colour fields until then.
	/// </summary>
	public class BarAttributesControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// One dialog serves all three colour buttons; each click loads it with the colour being
		/// edited before showing it.
		/// </summary>
		private System.Windows.Forms.ColorDialog m_colorDialog;
		/// <summary>
		/// Preview surface; its Paint handler draws one sample bar from the current values, and
		/// each handler that changes a visible setting calls Refresh on it.
		/// </summary>
		private System.Windows.Forms.Panel m_panelBackground;
		private System.Windows.Forms.Button m_btnStartColor;
		private System.Windows.Forms.Button m_btnEndColor;
		private System.Windows.Forms.NumericUpDown m_spinStartOpacity;
		private System.Windows.Forms.NumericUpDown m_spinEndOpacity;
		/// <summary>
		/// The selected index decides the fill kind: 0 solid, 1 to 4 gradients (left to right, top
		/// to bottom, then the two diagonals), 5 to 56 hatch styles in the order the constructor
		/// adds them.
		/// </summary>
		private System.Windows.Forms.ComboBox m_comboGradient;
		private System.Windows.Forms.NumericUpDown m_spinBorderWidth;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button m_btnBorderColor;
		/// <summary>
		/// Element being edited; null until the ChartElement setter runs, and read or written only
		/// by that setter and Apply.
		/// </summary>
		private CYNEZA.DocModel.DocTable.ChartElement m_chartElement;
		/// <summary>
		/// Start colour with its alpha already taken from the start opacity spin; used as the solid
		/// fill, the first gradient colour and the hatch foreground.
		/// </summary>
		private System.Drawing.Color m_startColor;
		/// <summary>
		/// End colour with alpha from the end opacity spin; the second gradient colour and the
		/// hatch background, and unused for solid fill.
		/// </summary>
		private System.Drawing.Color m_endColor;
		private System.Windows.Forms.NumericUpDown m_spinBarWidth;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown m_spinBarOffset;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox m_cbStacked;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Border colour keeps whatever alpha it was loaded or picked with, because no opacity spin
		/// applies to it.
		/// </summary>
		private System.Drawing.Color m_borderColor;
		/// <summary>
		/// Set by every edit handler and cleared by the ChartElement setter and Apply, so it means
		/// changes not yet applied.
		/// </summary>
		private bool m_modified;


		public BarAttributesControl()
		{
			// Builds the child controls and their spin ranges: border 0 to 4, bar width from 5 up
			// to the default maximum of 100, offset -50 to 50, and opacities 0 to 100 by default.
			InitializeComponent();

			// Entries must be added after InitializeComponent creates the combo; their order fixes
			// the indices the setter, Paint and Apply switch on, so inserting or moving one entry
			// requires matching changes in all three.
			m_comboGradient.Items.Add("Solid");
			m_comboGradient.Items.Add("Gradient Left to Right");
			m_comboGradient.Items.Add("Gradient Top to Bottom");
			m_comboGradient.Items.Add("Gradient Top Left to Bottom Right");
			m_comboGradient.Items.Add("Gradient Top Right to Bottom Left");
			// First hatch entry, index 5; the paint handler treats every index from 5 upward as a
			// hatch.
			m_comboGradient.Items.Add("Hatch BackwardDiagonal");
			m_comboGradient.Items.Add("Hatch Cross");
			m_comboGradient.Items.Add("Hatch DarkDownwardDiagonal");
			m_comboGradient.Items.Add("Hatch DarkHorizontal");
			m_comboGradient.Items.Add("Hatch DarkUpwardDiagonal");
			m_comboGradient.Items.Add("Hatch DarkVertical");
			m_comboGradient.Items.Add("Hatch DashedDownwardDiagonal");
			m_comboGradient.Items.Add("Hatch DashedHorizontal");
			m_comboGradient.Items.Add("Hatch DashedUpwardDiagonal");
			m_comboGradient.Items.Add("Hatch DashedVertical");
			m_comboGradient.Items.Add("Hatch DiagonalBrick");
			m_comboGradient.Items.Add("Hatch DiagonalCross");
			m_comboGradient.Items.Add("Hatch Divot");
			m_comboGradient.Items.Add("Hatch DottedDiamond");
			m_comboGradient.Items.Add("Hatch DottedGrid");
			m_comboGradient.Items.Add("Hatch ForwardDiagonal");
			m_comboGradient.Items.Add("Hatch HorizontalBrick");
			m_comboGradient.Items.Add("Hatch LargeCheckerBoard");
			m_comboGradient.Items.Add("Hatch LargeConfetti");
			m_comboGradient.Items.Add("Hatch LightDownwardDiagonal");
			m_comboGradient.Items.Add("Hatch LightHorizontal");
			m_comboGradient.Items.Add("Hatch LightUpwardDiagonal");
			m_comboGradient.Items.Add("Hatch LightVertical");
			m_comboGradient.Items.Add("Hatch NarrowHorizontal");
			m_comboGradient.Items.Add("Hatch NarrowVertical");
			m_comboGradient.Items.Add("Hatch OutlinedDiamond");
			m_comboGradient.Items.Add("Hatch Percent05");
			m_comboGradient.Items.Add("Hatch Percent10");
			m_comboGradient.Items.Add("Hatch Percent20");
			m_comboGradient.Items.Add("Hatch Percent25");
			m_comboGradient.Items.Add("Hatch Percent30");
			m_comboGradient.Items.Add("Hatch Percent40");
			m_comboGradient.Items.Add("Hatch Percent50");
			m_comboGradient.Items.Add("Hatch Percent60");
			m_comboGradient.Items.Add("Hatch Percent70");
			m_comboGradient.Items.Add("Hatch Percent75");
			m_comboGradient.Items.Add("Hatch Percent80");
			m_comboGradient.Items.Add("Hatch Percent90");
			m_comboGradient.Items.Add("Hatch Plaid");
			m_comboGradient.Items.Add("Hatch Shingle");
			m_comboGradient.Items.Add("Hatch SmallCheckerBoard");
			m_comboGradient.Items.Add("Hatch SmallConfetti");
			m_comboGradient.Items.Add("Hatch SmallGrid");
			m_comboGradient.Items.Add("Hatch SolidDiamond");
			m_comboGradient.Items.Add("Hatch Sphere");
			m_comboGradient.Items.Add("Hatch Trellis");
			m_comboGradient.Items.Add("Hatch Vertical");
			m_comboGradient.Items.Add("Hatch Wave");
			m_comboGradient.Items.Add("Hatch Weave");
			m_comboGradient.Items.Add("Hatch WideDownwardDiagonal");
			m_comboGradient.Items.Add("Hatch WideUpwardDiagonal");
			m_comboGradient.Items.Add("Hatch ZigZag");
		}

		/// <summary>
		/// True once any control has changed since the last ChartElement assignment or Apply,
		/// including the stacked check box.
		/// </summary>
		public bool Modified
		{
			get { return m_modified; }
		}

		public CYNEZA.DocModel.DocTable.ChartElement ChartElement
		{
			get { return m_chartElement; }
			// Order matters here: assigning SelectedIndex and the spin values raises their change
			// handlers, which set m_modified and repaint, and the opacity handlers rewrite the
			// alpha of the colour fields. A null value fails with NullReferenceException at the
			// first member read.
			set
			{
				m_chartElement = value;

				// gradients
				switch (m_chartElement.BarGradient)
				{
					// A gradient of None means solid or hatched, and the hatch style decides
					// which; a gradient value with no case leaves the combo selection as it was.
					case BarGradient.None:

						// hatches
						switch (m_chartElement.HatchStyle)
						{
							// Horizontal stands for plain solid fill, matching what Apply stores
							// for index 0; the combo has no plain Horizontal hatch entry, only its
							// Dark, Dashed, Light and Narrow variants.
							case HatchStyle.Horizontal:
								m_comboGradient.SelectedIndex = 0;
								break;
							case HatchStyle.BackwardDiagonal:
								m_comboGradient.SelectedIndex = 5;
								break;
							case HatchStyle.Cross:
								m_comboGradient.SelectedIndex = 6;
								break;
							case HatchStyle.DarkDownwardDiagonal:
								m_comboGradient.SelectedIndex = 7;
								break;
							case HatchStyle.DarkHorizontal:
								m_comboGradient.SelectedIndex = 8;
								break;
							case HatchStyle.DarkUpwardDiagonal:
								m_comboGradient.SelectedIndex = 9;
								break;
							case HatchStyle.DarkVertical:
								m_comboGradient.SelectedIndex = 10;
								break;
							case HatchStyle.DashedDownwardDiagonal:
								m_comboGradient.SelectedIndex = 11;
								break;
							case HatchStyle.DashedHorizontal:
								m_comboGradient.SelectedIndex = 12;
								break;
							case HatchStyle.DashedUpwardDiagonal:
								m_comboGradient.SelectedIndex = 13;
								break;
							case HatchStyle.DashedVertical:
								m_comboGradient.SelectedIndex = 14;
								break;
							case HatchStyle.DiagonalBrick:
								m_comboGradient.SelectedIndex = 15;
								break;
							case HatchStyle.DiagonalCross:
								m_comboGradient.SelectedIndex = 16;
								break;
							case HatchStyle.Divot:
								m_comboGradient.SelectedIndex = 17;
								break;
							case HatchStyle.DottedDiamond:
								m_comboGradient.SelectedIndex = 18;
								break;
							case HatchStyle.DottedGrid:
								m_comboGradient.SelectedIndex = 19;
								break;
							case HatchStyle.ForwardDiagonal:
								m_comboGradient.SelectedIndex = 20;
								break;
							case HatchStyle.HorizontalBrick:
								m_comboGradient.SelectedIndex = 21;
								break;
							case HatchStyle.LargeCheckerBoard:
								m_comboGradient.SelectedIndex = 22;
								break;
							case HatchStyle.LargeConfetti:
								m_comboGradient.SelectedIndex = 23;
								break;
							case HatchStyle.LightDownwardDiagonal:
								m_comboGradient.SelectedIndex = 24;
								break;
							case HatchStyle.LightHorizontal:
								m_comboGradient.SelectedIndex = 25;
								break;
							case HatchStyle.LightUpwardDiagonal:
								m_comboGradient.SelectedIndex = 26;
								break;
							case HatchStyle.LightVertical:
								m_comboGradient.SelectedIndex = 27;
								break;
							case HatchStyle.NarrowHorizontal:
								m_comboGradient.SelectedIndex = 28;
								break;
							case HatchStyle.NarrowVertical:
								m_comboGradient.SelectedIndex = 29;
								break;
							case HatchStyle.OutlinedDiamond:
								m_comboGradient.SelectedIndex = 30;
								break;
							case HatchStyle.Percent05:
								m_comboGradient.SelectedIndex = 31;
								break;
							case HatchStyle.Percent10:
								m_comboGradient.SelectedIndex = 32;
								break;
							case HatchStyle.Percent20:
								m_comboGradient.SelectedIndex = 33;
								break;
							case HatchStyle.Percent25:
								m_comboGradient.SelectedIndex = 34;
								break;
							case HatchStyle.Percent30:
								m_comboGradient.SelectedIndex = 35;
								break;
							case HatchStyle.Percent40:
								m_comboGradient.SelectedIndex = 36;
								break;
							case HatchStyle.Percent50:
								m_comboGradient.SelectedIndex = 37;
								break;
							case HatchStyle.Percent60:
								m_comboGradient.SelectedIndex = 38;
								break;
							case HatchStyle.Percent70:
								m_comboGradient.SelectedIndex = 39;
								break;
							case HatchStyle.Percent75:
								m_comboGradient.SelectedIndex = 40;
								break;
							case HatchStyle.Percent80:
								m_comboGradient.SelectedIndex = 41;
								break;
							case HatchStyle.Percent90:
								m_comboGradient.SelectedIndex = 42;
								break;
							case HatchStyle.Plaid:
								m_comboGradient.SelectedIndex = 43;
								break;
							case HatchStyle.Shingle:
								m_comboGradient.SelectedIndex = 44;
								break;
							case HatchStyle.SmallCheckerBoard:
								m_comboGradient.SelectedIndex = 45;
								break;
							case HatchStyle.SmallConfetti:
								m_comboGradient.SelectedIndex = 46;
								break;
							case HatchStyle.SmallGrid:
								m_comboGradient.SelectedIndex = 47;
								break;
							case HatchStyle.SolidDiamond:
								m_comboGradient.SelectedIndex = 48;
								break;
							case HatchStyle.Sphere:
								m_comboGradient.SelectedIndex = 49;
								break;
							case HatchStyle.Trellis:
								m_comboGradient.SelectedIndex = 50;
								break;
							case HatchStyle.Vertical:
								m_comboGradient.SelectedIndex = 51;
								break;
							case HatchStyle.Wave:
								m_comboGradient.SelectedIndex = 52;
								break;
							case HatchStyle.Weave:
								m_comboGradient.SelectedIndex = 53;
								break;
							case HatchStyle.WideDownwardDiagonal:
								m_comboGradient.SelectedIndex = 54;
								break;
							case HatchStyle.WideUpwardDiagonal:
								m_comboGradient.SelectedIndex = 55;
								break;
							case HatchStyle.ZigZag:
								m_comboGradient.SelectedIndex = 56;
								break;
						}

						break;
					// Gradient directions map straight to indices 1 to 4; the stored hatch style
					// is not consulted for them.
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

				// Copied with their alpha; from here on the preview and Apply use these fields
				// rather than the element.
				m_startColor = m_chartElement.StartColor;
				m_endColor = m_chartElement.EndColor;
				m_borderColor = m_chartElement.BorderColor;
				// The spin range is 0 to 4; a stored width outside it makes NumericUpDown throw
				// ArgumentOutOfRangeException instead of clamping.
				m_spinBorderWidth.Value = m_chartElement.BorderWidth;
				// ValueChanged fires only when the number differs from the spin's current value,
				// and then the handler re-derives m_startColor's alpha from it; otherwise the
				// alpha copied above stays. Apply stores both in step, so for elements it wrote
				// the result is the same.
				m_spinStartOpacity.Value = m_chartElement.StartOpacity;
				m_spinEndOpacity.Value = m_chartElement.EndOpacity;
				// The minimum is 5, so a stored bar width below 5, such as 0, throws here.
				m_spinBarWidth.Value = m_chartElement.BarWidth;
				// Offset is a percentage of the preview width and must lie between -50 and 50 to
				// be accepted.
				m_spinBarOffset.Value = m_chartElement.BarOffset;
				m_cbStacked.Checked = m_chartElement.Stacked;
				// Clears the flag the handlers above set during loading, so a freshly assigned
				// element reads as unmodified.
				m_modified = false;
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Designer generated code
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
			this.m_spinBorderWidth = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.m_btnBorderColor = new System.Windows.Forms.Button();
			this.m_spinBarWidth = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.m_spinBarOffset = new System.Windows.Forms.NumericUpDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_cbStacked = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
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
			// m_spinBorderWidth
			// 
			this.m_spinBorderWidth.Location = new System.Drawing.Point(320, 128);
			this.m_spinBorderWidth.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
			this.m_spinBorderWidth.Name = "m_spinBorderWidth";
			this.m_spinBorderWidth.Size = new System.Drawing.Size(56, 20);
			this.m_spinBorderWidth.TabIndex = 7;
			this.m_spinBorderWidth.ValueChanged += new System.EventHandler(this.m_spinBorderWidth_ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(144, 34);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 8;
			this.label2.Text = "Fill:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(200, 128);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 16);
			this.label3.TabIndex = 9;
			this.label3.Text = "Border Width:";
			// 
			// m_btnBorderColor
			// 
			this.m_btnBorderColor.Location = new System.Drawing.Point(192, 152);
			this.m_btnBorderColor.Name = "m_btnBorderColor";
			this.m_btnBorderColor.Size = new System.Drawing.Size(112, 24);
			this.m_btnBorderColor.TabIndex = 10;
			this.m_btnBorderColor.Text = "Border Color...";
			this.m_btnBorderColor.Click += new System.EventHandler(this.m_btnBorderColor_Click);
			// 
			// m_spinBarWidth
			// 
			this.m_spinBarWidth.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.m_spinBarWidth.Location = new System.Drawing.Point(320, 192);
			this.m_spinBarWidth.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.m_spinBarWidth.Name = "m_spinBarWidth";
			this.m_spinBarWidth.Size = new System.Drawing.Size(56, 20);
			this.m_spinBarWidth.TabIndex = 11;
			this.m_spinBarWidth.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.m_spinBarWidth.ValueChanged += new System.EventHandler(this.m_spinBarWidth_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(200, 192);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 16);
			this.label4.TabIndex = 12;
			this.label4.Text = "Bar Width:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(200, 224);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 16);
			this.label5.TabIndex = 14;
			this.label5.Text = "Bar Offset:";
			// 
			// m_spinBarOffset
			// 
			this.m_spinBarOffset.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.m_spinBarOffset.Location = new System.Drawing.Point(320, 224);
			this.m_spinBarOffset.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.m_spinBarOffset.Minimum = new decimal(new int[] {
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
			this.groupBox1.Controls.Add(this.m_cbStacked);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 300);
			this.groupBox1.TabIndex = 15;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Bar Attributes";
			// 
			// m_cbStacked
			// 
			this.m_cbStacked.Location = new System.Drawing.Point(200, 248);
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
			this.label6.TabIndex = 17;
			this.label6.Text = "Preview:";
			// 
			// BarAttributesControl
			// 
			this.Controls.Add(this.label5);
			this.Controls.Add(this.m_spinBarOffset);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.m_spinBarWidth);
			this.Controls.Add(this.m_btnBorderColor);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_spinBorderWidth);
			this.Controls.Add(this.m_comboGradient);
			this.Controls.Add(this.m_spinEndOpacity);
			this.Controls.Add(this.m_spinStartOpacity);
			this.Controls.Add(this.m_btnEndColor);
			this.Controls.Add(this.m_btnStartColor);
			this.Controls.Add(this.m_panelBackground);
			this.Controls.Add(this.groupBox1);
			this.Name = "BarAttributesControl";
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

		/// <summary>
		/// Solid fill uses a single colour, so end colour and end opacity are disabled for index 0
		/// and enabled for any other index, including -1 when nothing is selected. This also runs
		/// when the setter assigns SelectedIndex, which is why that setter clears m_modified last.
		/// </summary>
		private void m_comboGradient_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int selectedIndex = m_comboGradient.SelectedIndex;

			if (selectedIndex == 0) // solid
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

		/// <summary>
		/// Reads bar width, offset and border width straight from their spins and colours from the
		/// fields, so opacity shows against the panel's window-coloured background. The bar is
		/// centred horizontally, moved by the offset, and covers the lower 80 percent of the client
		/// height.
		/// </summary>
		private void m_panelBackground_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Percentages of the client width, computed in decimal and then cast to float.
			// Example: a client area 120 wide and 240 high with bar width 50 and offset 10 gives
			// width 60 and offset 12, so x = 0 + 60 - 30 + 12 = 42, y = 48, height 192, and
			// Rectangle.Round snaps the edges to whole pixels.
			float width = (float)(m_panelBackground.ClientRectangle.Width * m_spinBarWidth.Value / 100);
			// A negative offset moves the bar left; with bar width 100 and offset -50 on a
			// 120-wide area, x = 60 - 60 - 60 = -60, so half the bar falls outside the panel and
			// is clipped. Width / 2 above is integer division, so an odd width loses half a pixel.
			float offset = (float)(m_panelBackground.ClientRectangle.Width * m_spinBarOffset.Value / 100);

			Rectangle gradientRect = Rectangle.Round(new RectangleF(m_panelBackground.ClientRectangle.Left +
				m_panelBackground.ClientRectangle.Width / 2 - width / 2 + offset,
				(float)(m_panelBackground.ClientRectangle.Top + m_panelBackground.ClientRectangle.Height * 0.2),
				width, (float)(m_panelBackground.ClientRectangle.Height * 0.8)));

			// Branches follow the combo layout: 0 solid, 1 to 4 gradient, everything else hatch.
			if (m_comboGradient.SelectedIndex == 0) // solid
			{
				Brush brush = new SolidBrush(m_startColor);
				e.Graphics.FillRectangle(brush, gradientRect);
				brush.Dispose();
			}
			else if (m_comboGradient.SelectedIndex < 5) // gradient
			{
				// Index -1, seen before any element is assigned, also lands in this branch and
				// keeps this ForwardDiagonal default.
				LinearGradientMode mode = LinearGradientMode.ForwardDiagonal;

				switch (m_comboGradient.SelectedIndex)
				{
					case 1:
						// Index 1 is horizontal and 2 vertical; 3 and 4 are the two diagonals,
						// matching the BarGradient values Apply stores for the same indices.
						mode = LinearGradientMode.Horizontal;
						break;
					case 2:
						mode = LinearGradientMode.Vertical;
						break;
					case 3:
						mode = LinearGradientMode.ForwardDiagonal;
						break;
					case 4:
						mode = LinearGradientMode.BackwardDiagonal;
						break;
				}

				// The gradient spans exactly the bar rectangle, so the start colour sits at one
				// edge and the end colour at the opposite edge in the chosen direction.
				LinearGradientBrush brush = new LinearGradientBrush(gradientRect, m_startColor, m_endColor, mode);
				e.Graphics.FillRectangle(brush, gradientRect);
				brush.Dispose();
			}
			else // hatch
			{
				// Only a fallback: every index from 5 to 56 has a case below, so no listed entry
				// draws with it.
				HatchStyle hatchStyle = HatchStyle.Horizontal;
				switch (m_comboGradient.SelectedIndex)
				{
					case 5:
						hatchStyle = HatchStyle.BackwardDiagonal;
						break;
					case 6:
						hatchStyle = HatchStyle.Cross;
						break;
					case 7:
						hatchStyle = HatchStyle.DarkDownwardDiagonal;
						break;
					case 8:
						hatchStyle = HatchStyle.DarkHorizontal;
						break;
					case 9:
						hatchStyle = HatchStyle.DarkUpwardDiagonal;
						break;
					case 10:
						hatchStyle = HatchStyle.DarkVertical;
						break;
					case 11:
						hatchStyle = HatchStyle.DashedDownwardDiagonal;
						break;
					case 12:
						hatchStyle = HatchStyle.DashedHorizontal;
						break;
					case 13:
						hatchStyle = HatchStyle.DashedUpwardDiagonal;
						break;
					case 14:
						hatchStyle = HatchStyle.DashedVertical;
						break;
					case 15:
						hatchStyle = HatchStyle.DiagonalBrick;
						break;
					case 16:
						hatchStyle = HatchStyle.DiagonalCross;
						break;
					case 17:
						hatchStyle = HatchStyle.Divot;
						break;
					case 18:
						hatchStyle = HatchStyle.DottedDiamond;
						break;
					case 19:
						hatchStyle = HatchStyle.DottedGrid;
						break;
					case 20:
						hatchStyle = HatchStyle.ForwardDiagonal;
						break;
					case 21:
						hatchStyle = HatchStyle.HorizontalBrick;
						break;
					case 22:
						hatchStyle = HatchStyle.LargeCheckerBoard;
						break;
					case 23:
						hatchStyle = HatchStyle.LargeConfetti;
						break;
					case 24:
						hatchStyle = HatchStyle.LightDownwardDiagonal;
						break;
					case 25:
						hatchStyle = HatchStyle.LightHorizontal;
						break;
					case 26:
						hatchStyle = HatchStyle.LightUpwardDiagonal;
						break;
					case 27:
						hatchStyle = HatchStyle.LightVertical;
						break;
					case 28:
						hatchStyle = HatchStyle.NarrowHorizontal;
						break;
					case 29:
						hatchStyle = HatchStyle.NarrowVertical;
						break;
					case 30:
						hatchStyle = HatchStyle.OutlinedDiamond;
						break;
					case 31:
						hatchStyle = HatchStyle.Percent05;
						break;
					case 32:
						hatchStyle = HatchStyle.Percent10;
						break;
					case 33:
						hatchStyle = HatchStyle.Percent20;
						break;
					case 34:
						hatchStyle = HatchStyle.Percent25;
						break;
					case 35:
						hatchStyle = HatchStyle.Percent30;
						break;
					case 36:
						hatchStyle = HatchStyle.Percent40;
						break;
					case 37:
						hatchStyle = HatchStyle.Percent50;
						break;
					case 38:
						hatchStyle = HatchStyle.Percent60;
						break;
					case 39:
						hatchStyle = HatchStyle.Percent70;
						break;
					case 40:
						hatchStyle = HatchStyle.Percent75;
						break;
					case 41:
						hatchStyle = HatchStyle.Percent80;
						break;
					case 42:
						hatchStyle = HatchStyle.Percent90;
						break;
					case 43:
						hatchStyle = HatchStyle.Plaid;
						break;
					case 44:
						hatchStyle = HatchStyle.Shingle;
						break;
					case 45:
						hatchStyle = HatchStyle.SmallCheckerBoard;
						break;
					case 46:
						hatchStyle = HatchStyle.SmallConfetti;
						break;
					case 47:
						hatchStyle = HatchStyle.SmallGrid;
						break;
					case 48:
						hatchStyle = HatchStyle.SolidDiamond;
						break;
					case 49:
						hatchStyle = HatchStyle.Sphere;
						break;
					case 50:
						hatchStyle = HatchStyle.Trellis;
						break;
					case 51:
						hatchStyle = HatchStyle.Vertical;
						break;
					case 52:
						hatchStyle = HatchStyle.Wave;
						break;
					case 53:
						hatchStyle = HatchStyle.Weave;
						break;
					case 54:
						hatchStyle = HatchStyle.WideDownwardDiagonal;
						break;
					case 55:
						hatchStyle = HatchStyle.WideUpwardDiagonal;
						break;
					case 56:
						hatchStyle = HatchStyle.ZigZag;
						break;
				}

				// Start colour draws the hatch lines and end colour fills between them, so both
				// colours and both opacities show for hatches.
				HatchBrush hatchBrush = new HatchBrush(hatchStyle, m_startColor, m_endColor);
				e.Graphics.FillRectangle(hatchBrush, gradientRect);
				hatchBrush.Dispose();
			}

			// A width of 0 draws no outline; widths 1 to 4 use a pen centred on the rectangle's
			// edge, so part of the line falls outside the fill.
			if (m_spinBorderWidth.Value > 0)
			{
				Pen borderPen = new Pen(m_borderColor, (float)m_spinBorderWidth.Value);
				e.Graphics.DrawRectangle(borderPen, gradientRect);
				borderPen.Dispose();
			}
		}

		/// <summary>
		/// Replaces only the alpha of m_startColor and keeps its red, green and blue. Example: 50
		/// percent gives 255 * 50 / 100 = 127.5, truncated to 127; the maximum of 100 keeps alpha
		/// within 0 to 255.
		/// </summary>
		private void m_spinStartOpacity_ValueChanged(object sender, System.EventArgs e)
		{
			m_startColor = Color.FromArgb((int)(255 * m_spinStartOpacity.Value / 100), m_startColor);
			m_modified = true;
			m_panelBackground.Refresh();
		}

		/// <summary>
		/// Same alpha derivation as the start opacity handler, applied to the end colour; it also
		/// runs while the spin is disabled if the setter changes its value.
		/// </summary>
		private void m_spinEndOpacity_ValueChanged(object sender, System.EventArgs e)
		{
			m_endColor = Color.FromArgb((int)(255 * m_spinEndOpacity.Value / 100), m_endColor);
			m_modified = true;
			m_panelBackground.Refresh();
		}

		/// <summary>
		/// Border width, bar width and offset are read from their spins during Paint, so this
		/// handler and the next two only flag the change and repaint.
		/// </summary>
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

		/// <summary>
		/// No repaint: the preview draws a single bar and shows nothing about stacking, so only the
		/// flag changes.
		/// </summary>
		private void m_cbStacked_CheckedChanged(object sender, System.EventArgs e)
		{
			m_modified = true;
		}

		/// <summary>
		/// The dialog gets the colour made fully opaque, and the picked colour then takes its alpha
		/// from the start opacity spin, so opacity is changed only through the spin. Cancelling
		/// leaves the colour and the flag as they were but still repaints.
		/// </summary>
		private void m_btnStartColor_Click(object sender, System.EventArgs e)
		{
			m_colorDialog.Color = Color.FromArgb(255, m_startColor);
			if (m_colorDialog.ShowDialog() == DialogResult.OK)
			{
				m_startColor = m_colorDialog.Color;
				m_startColor = Color.FromArgb((int)(255 * m_spinStartOpacity.Value / 100), m_startColor);
				m_modified = true;
			}

			m_panelBackground.Refresh();
		}

		/// <summary>
		/// Same flow as the start colour button, using the end opacity spin for the alpha of the
		/// picked colour.
		/// </summary>
		private void m_btnEndColor_Click(object sender, System.EventArgs e)
		{
			m_colorDialog.Color = Color.FromArgb(255, m_endColor);
			if (m_colorDialog.ShowDialog() == DialogResult.OK)
			{
				m_endColor = m_colorDialog.Color;
				m_endColor = Color.FromArgb((int)(255 * m_spinEndOpacity.Value) / 100, m_endColor);
				m_modified = true;
			}

			m_panelBackground.Refresh();
		}

		/// <summary>
		/// Passed to the dialog as stored and kept as returned, since the border has no opacity
		/// setting; cancelling changes nothing except a repaint.
		/// </summary>
		private void m_btnBorderColor_Click(object sender, System.EventArgs e)
		{
			m_colorDialog.Color = m_borderColor;
			if (m_colorDialog.ShowDialog() == DialogResult.OK)
			{
				m_borderColor = m_colorDialog.Color;
				m_modified = true;
			}

			m_panelBackground.Refresh();
		}

		/// <summary>
		/// Copies the control state into the element and marks the panel unmodified. ChartElement
		/// must be assigned first, or the first write fails with NullReferenceException. PlotType
		/// is set to Bar whatever it held before.
		/// </summary>
		public void Apply()
		{
			m_chartElement.PlotType = PlotType.Bar;
			// Index 0 stores None with Horizontal, the pair the setter reads back as solid;
			// gradients also store Horizontal so the hatch field holds a known value; indices 5 to
			// 56 store None with their hatch. With nothing selected (index -1) no case matches and
			// both fields keep their earlier values.
			switch (m_comboGradient.SelectedIndex)
			{
				case 0:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Horizontal;
					break;
				case 1:
					m_chartElement.BarGradient = BarGradient.LeftToRight;
					m_chartElement.HatchStyle = HatchStyle.Horizontal;
					break;
				case 2:
					m_chartElement.BarGradient = BarGradient.TopToBottom;
					m_chartElement.HatchStyle = HatchStyle.Horizontal;
					break;
				case 3:
					m_chartElement.BarGradient = BarGradient.TopLeftToBottomRight;
					m_chartElement.HatchStyle = HatchStyle.Horizontal;
					break;
				case 4:
					m_chartElement.BarGradient = BarGradient.TopRightToBottomLeft;
					m_chartElement.HatchStyle = HatchStyle.Horizontal;
					break;
				case 5:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.BackwardDiagonal;
					break;
				case 6:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Cross;
					break;
				case 7:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DarkDownwardDiagonal;
					break;
				case 8:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DarkHorizontal;
					break;
				case 9:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DarkUpwardDiagonal;
					break;
				case 10:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DarkVertical;
					break;
				case 11:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DashedDownwardDiagonal;
					break;
				case 12:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DashedHorizontal;
					break;
				case 13:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DashedUpwardDiagonal;
					break;
				case 14:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DashedVertical;
					break;
				case 15:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DiagonalBrick;
					break;
				case 16:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DiagonalCross;
					break;
				case 17:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Divot;
					break;
				case 18:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DottedDiamond;
					break;
				case 19:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.DottedGrid;
					break;
				case 20:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.ForwardDiagonal;
					break;
				case 21:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.HorizontalBrick;
					break;
				case 22:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.LargeCheckerBoard;
					break;
				case 23:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.LargeConfetti;
					break;
				case 24:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.LightDownwardDiagonal;
					break;
				case 25:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.LightHorizontal;
					break;
				case 26:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.LightUpwardDiagonal;
					break;
				case 27:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.LightVertical;
					break;
				case 28:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.NarrowHorizontal;
					break;
				case 29:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.NarrowVertical;
					break;
				case 30:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.OutlinedDiamond;
					break;
				case 31:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent05;
					break;
				case 32:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent10;
					break;
				case 33:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent20;
					break;
				case 34:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent25;
					break;
				case 35:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent30;
					break;
				case 36:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent40;
					break;
				case 37:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent50;
					break;
				case 38:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent60;
					break;
				case 39:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent70;
					break;
				case 40:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent75;
					break;
				case 41:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent80;
					break;
				case 42:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Percent90;
					break;
				case 43:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Plaid;
					break;
				case 44:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Shingle;
					break;
				case 45:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.SmallCheckerBoard;
					break;
				case 46:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.SmallConfetti;
					break;
				case 47:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.SmallGrid;
					break;
				case 48:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.SolidDiamond;
					break;
				case 49:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Sphere;
					break;
				case 50:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Trellis;
					break;
				case 51:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Vertical;
					break;
				case 52:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Wave;
					break;
				case 53:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.Weave;
					break;
				case 54:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.WideDownwardDiagonal;
					break;
				case 55:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.WideUpwardDiagonal;
					break;
				case 56:
					m_chartElement.BarGradient = BarGradient.None;
					m_chartElement.HatchStyle = HatchStyle.ZigZag;
					break;
			}	

			// Colours go out with alpha already applied while the opacity percentages are stored
			// beside them, so a later ChartElement assignment finds matching alpha from either
			// source.
			m_chartElement.StartColor = m_startColor;
			m_chartElement.StartOpacity = (int)m_spinStartOpacity.Value;
			m_chartElement.EndColor = m_endColor;
			m_chartElement.EndOpacity = (int)m_spinEndOpacity.Value;
			m_chartElement.BorderWidth = (int)m_spinBorderWidth.Value;
			m_chartElement.BorderColor = m_borderColor;
			m_chartElement.BarWidth = (int)m_spinBarWidth.Value;
			m_chartElement.BarOffset = (int)m_spinBarOffset.Value;
			m_chartElement.Stacked = m_cbStacked.Checked;
			// Clears the flag so Modified reports no pending changes right after the element has
			// been updated.
			m_modified = false;
		}

	}
}
