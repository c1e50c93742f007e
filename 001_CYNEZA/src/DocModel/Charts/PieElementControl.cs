/*
 * Edits one pie-chart element's fill colour, fill style and offset in a small row of controls, and
 * holds the changes locally until Apply writes them back to the PieElement. The constructor copies
 * the element's colour and offset and maps its Gradient/HatchStyle pair to a position in a
 * 57-entry style list. Apply maps that position back to the pair, and m_pnlColor_Paint maps it to
 * a brush for the preview swatch. The three mappings share one index layout: 0 is solid, 1 to 4
 * are linear gradients and 5 to 56 are hatch styles. Adding, removing or reordering a list entry
 * therefore means changing the Items.Add calls and all three switches together. Clicking the
 * swatch picks a colour, and changing either the colour or the style repaints the swatch.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.DocModel.Charts
{
	/// <summary>
	/// One row that edits a single PieElement; nothing on the element changes until Apply is
	/// called, so discarding the control without calling Apply leaves the element as it was.
	/// </summary>
	public class PieElementControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Offset spinner, range 0 to 50 in steps of 5 as set in InitializeComponent; its value is
		/// read back only in Apply.
		/// </summary>
		private System.Windows.Forms.NumericUpDown m_spinOffset;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// The element being edited; it is read in the constructor and written only by Apply.
		/// </summary>
		private PieElement m_pieElement = null;
		private System.Windows.Forms.Panel m_pnlColor;
		/// <summary>
		/// Pending fill colour: loaded from the element, replaced by the colour dialog, used by the
		/// swatch painter, and copied back to the element in Apply.
		/// </summary>
		private System.Drawing.Color m_color;
		/// <summary>
		/// Its SelectedIndex alone carries the chosen fill style; the item text is never read, only
		/// the position.
		/// </summary>
		private System.Windows.Forms.ComboBox m_comboGradient;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the child controls, then loads the element's current colour, offset and style
		/// into them; nothing is written back to the element here.
		/// </summary>
		public PieElementControl(PieElement element)
		{
			// Must run first: the child controls are created inside InitializeComponent and every
			// following line uses them.
			InitializeComponent();
			m_pieElement = element;
			// Set before SelectedIndex is assigned below, because selecting an item raises
			// SelectedIndexChanged, which repaints the swatch using m_color.
			m_color = m_pieElement.Color;
			// The int converts to the decimal Value; an Offset below 0 or above 50 makes
			// NumericUpDown throw ArgumentOutOfRangeException, so the element's offset must
			// already lie in the spinner's range.
			m_spinOffset.Value = m_pieElement.Offset;
			// The order of these Items.Add calls defines the index layout shared by the switch
			// below, Apply and the swatch painter: index 0 is solid, 1 to 4 are the four gradient
			// directions, 5 to 56 are the hatch styles.
			m_comboGradient.Items.Add("Solid");
			m_comboGradient.Items.Add("Gradient Left to Right");
			m_comboGradient.Items.Add("Gradient Top to Bottom");
			m_comboGradient.Items.Add("Gradient Top Left to Bottom Right");
			m_comboGradient.Items.Add("Gradient Top Right to Bottom Left");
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

			// Maps the stored pair back to a list position. A gradient direction picks 1 to 4;
			// only when Gradient is None does HatchStyle decide between solid and a hatch.
			switch (m_pieElement.Gradient) 
			{
				case BarGradient.None:
					// This inner switch has no default: a HatchStyle with no case here, or a
					// Gradient with no case in the outer switch, leaves SelectedIndex at -1 and
					// the combo shows no selection.
					switch (m_pieElement.HatchStyle) 
					{
						// Horizontal with no gradient means solid, because Apply stores Horizontal
						// for the Solid entry; the list has no Horizontal hatch item, so that
						// hatch cannot be chosen here.
						case HatchStyle.Horizontal:
						{
							m_comboGradient.SelectedIndex = 0;
							break;
						}
						case HatchStyle.BackwardDiagonal:
						{
							// Indices from here on follow the Items.Add order: BackwardDiagonal is
							// the sixth item added, so index 5.
							m_comboGradient.SelectedIndex = 5;
							break;
						}
						case HatchStyle.Cross:
						{
							m_comboGradient.SelectedIndex = 6;
							break;
						}
						case HatchStyle.DarkDownwardDiagonal:
						{
							m_comboGradient.SelectedIndex = 7;
							break;
						}
						case HatchStyle.DarkHorizontal:
						{
							m_comboGradient.SelectedIndex = 8;
							break;
						}
						case HatchStyle.DarkUpwardDiagonal:
						{
							m_comboGradient.SelectedIndex = 9;
							break;
						}
						case HatchStyle.DarkVertical:
						{
							m_comboGradient.SelectedIndex = 10;
							break;
						}
						case HatchStyle.DashedDownwardDiagonal:
						{
							m_comboGradient.SelectedIndex = 11;
							break;
						}
						case HatchStyle.DashedHorizontal:
						{
							m_comboGradient.SelectedIndex = 12;
							break;
						}
						case HatchStyle.DashedUpwardDiagonal:
						{
							m_comboGradient.SelectedIndex = 13;
							break;
						}
						case HatchStyle.DashedVertical:
						{
							m_comboGradient.SelectedIndex = 14;
							break;
						}
						case HatchStyle.DiagonalBrick:
						{
							m_comboGradient.SelectedIndex = 15;
							break;
						}
						case HatchStyle.DiagonalCross:
						{
							m_comboGradient.SelectedIndex = 16;
							break;
						}
						case HatchStyle.Divot:
						{
							m_comboGradient.SelectedIndex = 17;
							break;
						}
						case HatchStyle.DottedDiamond:
						{
							m_comboGradient.SelectedIndex = 18;
							break;
						}
						case HatchStyle.DottedGrid:
						{
							m_comboGradient.SelectedIndex = 19;
							break;
						}
						case HatchStyle.ForwardDiagonal:
						{
							m_comboGradient.SelectedIndex = 20;
							break;
						}
						case HatchStyle.HorizontalBrick:
						{
							m_comboGradient.SelectedIndex = 21;
							break;
						}
						case HatchStyle.LargeCheckerBoard:
						{
							m_comboGradient.SelectedIndex = 22;
							break;
						}
						case HatchStyle.LargeConfetti:
						{
							m_comboGradient.SelectedIndex = 23;
							break;
						}
						case HatchStyle.LightDownwardDiagonal:
						{
							m_comboGradient.SelectedIndex = 24;
							break;
						}
						case HatchStyle.LightHorizontal:
						{
							m_comboGradient.SelectedIndex = 25;
							break;
						}
						case HatchStyle.LightUpwardDiagonal:
						{
							m_comboGradient.SelectedIndex = 26;
							break;
						}
						case HatchStyle.LightVertical:
						{
							m_comboGradient.SelectedIndex = 27;
							break;
						}
						case HatchStyle.NarrowHorizontal:
						{
							m_comboGradient.SelectedIndex = 28;
							break;
						}
						case HatchStyle.NarrowVertical:
						{
							m_comboGradient.SelectedIndex = 29;
							break;
						}
						case HatchStyle.OutlinedDiamond:
						{
							m_comboGradient.SelectedIndex = 30;
							break;
						}
						case HatchStyle.Percent05:
						{
							m_comboGradient.SelectedIndex = 31;
							break;
						}
						case HatchStyle.Percent10:
						{
							m_comboGradient.SelectedIndex = 32;
							break;
						}
						case HatchStyle.Percent20:
						{
							m_comboGradient.SelectedIndex = 33;
							break;
						}
						case HatchStyle.Percent25:
						{
							m_comboGradient.SelectedIndex = 34;
							break;
						}
						case HatchStyle.Percent30:
						{
							m_comboGradient.SelectedIndex = 35;
							break;
						}
						case HatchStyle.Percent40:
						{
							m_comboGradient.SelectedIndex = 36;
							break;
						}
						case HatchStyle.Percent50:
						{
							m_comboGradient.SelectedIndex = 37;
							break;
						}
						case HatchStyle.Percent60:
						{
							m_comboGradient.SelectedIndex = 38;
							break;
						}
						case HatchStyle.Percent70:
						{
							m_comboGradient.SelectedIndex = 39;
							break;
						}
						case HatchStyle.Percent75:
						{
							m_comboGradient.SelectedIndex = 40;
							break;
						}
						case HatchStyle.Percent80:
						{
							m_comboGradient.SelectedIndex = 41;
							break;
						}
						case HatchStyle.Percent90:
						{
							m_comboGradient.SelectedIndex = 42;
							break;
						}
						case HatchStyle.Plaid:
						{
							m_comboGradient.SelectedIndex = 43;
							break;
						}
						case HatchStyle.Shingle:
						{
							m_comboGradient.SelectedIndex = 44;
							break;
						}
						case HatchStyle.SmallCheckerBoard:
						{
							m_comboGradient.SelectedIndex = 45;
							break;
						}
						case HatchStyle.SmallConfetti:
						{
							m_comboGradient.SelectedIndex = 46;
							break;
						}
						case HatchStyle.SmallGrid:
						{
							m_comboGradient.SelectedIndex = 47;
							break;
						}
						case HatchStyle.SolidDiamond:
						{
							m_comboGradient.SelectedIndex = 48;
							break;
						}
						case HatchStyle.Sphere:
						{
							m_comboGradient.SelectedIndex = 49;
							break;
						}
						case HatchStyle.Trellis:
						{
							m_comboGradient.SelectedIndex = 50;
							break;
						}
						case HatchStyle.Vertical:
						{
							m_comboGradient.SelectedIndex = 51;
							break;
						}
						case HatchStyle.Wave:
						{
							m_comboGradient.SelectedIndex = 52;
							break;
						}
						case HatchStyle.Weave:
						{
							m_comboGradient.SelectedIndex = 53;
							break;
						}
						case HatchStyle.WideDownwardDiagonal:
						{
							m_comboGradient.SelectedIndex = 54;
							break;
						}
						case HatchStyle.WideUpwardDiagonal:
						{
							m_comboGradient.SelectedIndex = 55;
							break;
						}
						case HatchStyle.ZigZag:
						{
							m_comboGradient.SelectedIndex = 56;
							break;
						}
					}
					break;
				// For gradients HatchStyle is not consulted; for example LeftToRight selects index
				// 1 whatever HatchStyle holds.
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
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only on an explicit Dispose call (disposing true) are the designer components
			// released; base.Dispose then disposes the child controls.
			if( disposing )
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
			this.m_spinOffset = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.m_pnlColor = new System.Windows.Forms.Panel();
			this.m_comboGradient = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.m_spinOffset)).BeginInit();
			this.SuspendLayout();
			// 
			// m_spinOffset
			// 
			this.m_spinOffset.Increment = new System.Decimal(new int[] {
																		   5,
																		   0,
																		   0,
																		   0});
			this.m_spinOffset.Location = new System.Drawing.Point(298, 4);
			this.m_spinOffset.Maximum = new System.Decimal(new int[] {
																		 50,
																		 0,
																		 0,
																		 0});
			this.m_spinOffset.Name = "m_spinOffset";
			this.m_spinOffset.Size = new System.Drawing.Size(48, 20);
			this.m_spinOffset.TabIndex = 0;
			this.m_spinOffset.ValueChanged += new System.EventHandler(this.m_spinOffset_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(254, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Offset:";
			// 
			// m_pnlColor
			// 
			this.m_pnlColor.Location = new System.Drawing.Point(4, 4);
			this.m_pnlColor.Name = "m_pnlColor";
			this.m_pnlColor.Size = new System.Drawing.Size(38, 20);
			this.m_pnlColor.TabIndex = 3;
			this.m_pnlColor.Click += new System.EventHandler(this.m_pnlColor_Click);
			this.m_pnlColor.Paint += new System.Windows.Forms.PaintEventHandler(this.m_pnlColor_Paint);
			// 
			// m_comboGradient
			// 
			this.m_comboGradient.Location = new System.Drawing.Point(46, 4);
			this.m_comboGradient.Name = "m_comboGradient";
			this.m_comboGradient.Size = new System.Drawing.Size(204, 21);
			this.m_comboGradient.TabIndex = 4;
			this.m_comboGradient.SelectedIndexChanged += new System.EventHandler(this.m_comboGradient_SelectedIndexChanged);
			// 
			// PieElementControl
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.m_comboGradient);
			this.Controls.Add(this.m_pnlColor);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_spinOffset);
			this.Name = "PieElementControl";
			this.Size = new System.Drawing.Size(348, 28);
			((System.ComponentModel.ISupportInitialize)(this.m_spinOffset)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void m_spinOffset_ValueChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Writes the pending colour, offset and style to the element in one step; each matched
		/// style case sets Gradient and HatchStyle together as a pair.
		/// </summary>
		public void Apply() 
		{
			m_pieElement.Color = m_color;
			// The cast to int truncates toward zero; the spinner's range keeps the result between
			// 0 and 50.
			m_pieElement.Offset = (int)m_spinOffset.Value;
			// Inverse of the constructor's mapping. With no selection (-1) no case matches, so
			// Gradient and HatchStyle keep their previous values while colour and offset are still
			// written.
			switch (m_comboGradient.SelectedIndex) 
			{
				// Solid is stored as no gradient plus Horizontal, the same pair the constructor
				// reads back as index 0.
				case 0:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Horizontal;
					break;
				// Gradient entries also store Horizontal, so HatchStyle holds a fixed value
				// whenever a gradient is chosen.
				case 1:
					m_pieElement.Gradient = BarGradient.LeftToRight;
					m_pieElement.HatchStyle = HatchStyle.Horizontal;
					break;
				case 2:
					m_pieElement.Gradient = BarGradient.TopToBottom;
					m_pieElement.HatchStyle = HatchStyle.Horizontal;
					break;
				case 3:
					m_pieElement.Gradient = BarGradient.TopLeftToBottomRight;
					m_pieElement.HatchStyle = HatchStyle.Horizontal;
					break;
				case 4:
					m_pieElement.Gradient = BarGradient.TopRightToBottomLeft;
					m_pieElement.HatchStyle = HatchStyle.Horizontal;
					break;
				// From index 5 on, every entry is no gradient plus the hatch named by the list
				// item at that position.
				case 5:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.BackwardDiagonal;
					break;
				case 6:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Cross;
					break;
				case 7:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DarkDownwardDiagonal;
					break;
				case 8:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DarkHorizontal;
					break;
				case 9:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DarkUpwardDiagonal;
					break;
				case 10:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DarkVertical;
					break;
				case 11:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DashedDownwardDiagonal;
					break;
				case 12:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DashedHorizontal;
					break;
				case 13:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DashedUpwardDiagonal;
					break;
				case 14:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DashedVertical;
					break;
				case 15:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DiagonalBrick;
					break;
				case 16:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DiagonalCross;
					break;
				case 17:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Divot;
					break;
				case 18:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DottedDiamond;
					break;
				case 19:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.DottedGrid;
					break;
				case 20:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.ForwardDiagonal;
					break;
				case 21:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.HorizontalBrick;
					break;
				case 22:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.LargeCheckerBoard;
					break;
				case 23:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.LargeConfetti;
					break;
				case 24:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.LightDownwardDiagonal;
					break;
				case 25:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.LightHorizontal;
					break;
				case 26:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.LightUpwardDiagonal;
					break;
				case 27:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.LightVertical;
					break;
				case 28:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.NarrowHorizontal;
					break;
				case 29:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.NarrowVertical;
					break;
				case 30:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.OutlinedDiamond;
					break;
				case 31:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent05;
					break;
				case 32:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent10;
					break;
				case 33:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent20;
					break;
				case 34:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent25;
					break;
				case 35:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent30;
					break;
				case 36:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent40;
					break;
				case 37:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent50;
					break;
				case 38:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent60;
					break;
				case 39:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent70;
					break;
				case 40:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent75;
					break;
				case 41:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent80;
					break;
				case 42:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Percent90;
					break;
				case 43:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Plaid;
					break;
				case 44:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Shingle;
					break;
				case 45:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.SmallCheckerBoard;
					break;
				case 46:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.SmallConfetti;
					break;
				case 47:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.SmallGrid;
					break;
				case 48:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.SolidDiamond;
					break;
				case 49:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Sphere;
					break;
				case 50:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Trellis;
					break;
				case 51:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Vertical;
					break;
				case 52:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Wave;
					break;
				case 53:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.Weave;
					break;
				case 54:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.WideDownwardDiagonal;
					break;
				case 55:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.WideUpwardDiagonal;
					break;
				case 56:
					m_pieElement.Gradient = BarGradient.None;
					m_pieElement.HatchStyle = HatchStyle.ZigZag;
					break;
			}
		}

		/// <summary>
		/// Previews the current choice on the swatch panel from m_color and the combo index rather
		/// than the element's stored values, so unapplied edits are shown; a new brush is built and
		/// disposed on every paint.
		/// </summary>
		private void m_pnlColor_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// ClientRectangle starts at 0,0 with the panel's size (38 by 20 from
			// InitializeComponent), so each fill covers the whole swatch.
			RectangleF rect = (RectangleF)m_pnlColor.ClientRectangle;
			if (m_comboGradient.SelectedIndex == 0) 
			{
				// Index 0 is solid: a plain fill in the pending colour.
				Brush graybrush = new SolidBrush(m_color);
				e.Graphics.FillRectangle(graybrush, rect);
				graybrush.Dispose();
			} 
			else if (m_comboGradient.SelectedIndex < 5) 
			{
				// Used when no case below matches; indices reaching this branch are 1 to 4, or -1
				// when nothing is selected, since -1 is also below 5, and -1 then draws with this
				// forward diagonal.
				System.Drawing.Drawing2D.LinearGradientMode gradientMode = LinearGradientMode.ForwardDiagonal;
				// Same 1 to 4 order as Apply: left to right is Horizontal, top to bottom Vertical,
				// top-left to bottom-right ForwardDiagonal, top-right to bottom-left
				// BackwardDiagonal.
				switch (m_comboGradient.SelectedIndex) 
				{
					case 1:
						gradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
						break;
					case 2:
						gradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
						break;
					case 3:
						gradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
						break;
					case 4:
						gradientMode = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
						break;
				}
				// Fades from m_color to fully transparent, so the panel's background shows through
				// toward the far end; for index 1 on the 38-pixel swatch the colour is full at x =
				// 0 and clear at the right edge.
				LinearGradientBrush gradientBrush = new LinearGradientBrush( rect, m_color, Color.Transparent, gradientMode );
				e.Graphics.FillRectangle( gradientBrush, rect );
				gradientBrush.Dispose();
			} 
			else 
			{
				// Fallback value only; indices reaching this branch are 5 to 56 and each has its
				// own case, mirroring Apply.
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
				// Hatch lines in m_color over a transparent background, so the gaps show the
				// panel's own background.
				Brush brush = new HatchBrush( hatchStyle, m_color, Color.Transparent );
				e.Graphics.FillRectangle(brush, rect);
				brush.Dispose();
				// Only hatch previews get a black outline; the solid and gradient branches draw
				// none.
				Pen borderPen = new Pen(Color.Black, 1);
				Rectangle borderRect = Rectangle.Round(rect);
				// DrawRectangle with a 1-pixel pen covers Width + 1 columns, so shrinking 38 to 37
				// puts the right edge at x = 37, the last visible column of the 38-pixel panel.
				borderRect.Width = borderRect.Width - 1;
				e.Graphics.DrawRectangle(borderPen, borderRect);
				borderPen.Dispose();
			}
		}

		/// <summary>
		/// Opens a modal colour dialog preset to the pending colour; only OK replaces m_color, and
		/// the element itself is untouched until Apply.
		/// </summary>
		private void m_pnlColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dialog = new ColorDialog(); 
			dialog.Color = m_color;
			DialogResult result = dialog.ShowDialog();
			if (result == DialogResult.OK) 
				m_color = dialog.Color;
			// Repaints the swatch at once so the preview shows the chosen colour; it also runs
			// after Cancel, which just redraws the same colour.
			m_pnlColor.Refresh();
		}

		/// <summary>
		/// A style change only repaints the preview; the element is updated later by Apply.
		/// </summary>
		private void m_comboGradient_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_pnlColor.Refresh();
		}

	}
}
