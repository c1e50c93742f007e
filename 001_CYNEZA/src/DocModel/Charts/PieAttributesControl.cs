/*
 * Editor panel for a chart element's pie settings. Assigning ChartElement copies its pie
 * attributes into the spin boxes, check box, legend combo and a stack of per-slice
 * PieElementControls. Apply writes them back and also sets the plot type to pie. Border color
 * lives in a field and changes only through the color dialog. Each edit handler raises Modified,
 * and loading and Apply both clear it. ChartElement must be assigned before Apply.
 */
namespace CYNEZA.DocModel.Charts
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using CYNEZA.Common.Utils;
	using CYNEZA.DocModel.DocTable;

	/// <summary>
	/// Summary description for PieAttributesControl.
	/// </summary>
	public class PieAttributesControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ColorDialog m_colorDialog;
		private ChartElement m_chartElement;
		private System.Windows.Forms.NumericUpDown m_spinAspect;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox m_cbShowTitle;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown m_spinOpacity;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown m_spinBorderWidth;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Drawing.Color m_borderColor = Color.Black;
		private System.Windows.Forms.Button m_btnBorderColor;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown m_spinDiameter;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox m_comboLegendStyle;
		private System.Windows.Forms.Panel m_attributesPanel;
		private Label label7;
		private bool m_modified;

		public PieAttributesControl()
		{
			InitializeComponent();
			
			// The items are the enum values themselves, so the setter can select one by value and
			// Apply can cast SelectedItem straight back.
			m_comboLegendStyle.Items.Add(PieLegendStyle.None);
			m_comboLegendStyle.Items.Add(PieLegendStyle.RadialLines);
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
				// Each Value assignment throws ArgumentOutOfRangeException if the stored attribute
				// lies outside the spin box limits, for example an aspect below 5, a diameter
				// below 20, a border width above 5, or any value above the default maximum of 100.
				m_spinAspect.Value = m_chartElement.PieAttributes.Aspect;
				m_cbShowTitle.Checked = m_chartElement.PieAttributes.ShowTitle;
				m_spinOpacity.Value = m_chartElement.PieAttributes.Opacity;
				m_spinBorderWidth.Value = m_chartElement.PieAttributes.BorderWidth;
				m_borderColor = m_chartElement.PieAttributes.BorderColor;
				m_spinDiameter.Value = m_chartElement.PieAttributes.PieDiameter;

				m_comboLegendStyle.SelectedItem = m_chartElement.PieAttributes.LegendStyle;

				// Slice editors are rebuilt from scratch and stacked top to bottom, each placed at
				// the summed height of those before it. For example, three controls 40 high land
				// at y = 0, 40 and 80, and the panel scrolls when they overflow.
				m_attributesPanel.Controls.Clear();
				int loc = 0;
				for (int i=0;i<m_chartElement.PieAttributes.Elements.Length;i++)
				{
					PieElementControl pieElementControl = new PieElementControl(m_chartElement.PieAttributes.Elements[i]);
					pieElementControl.Location = new Point(0,loc);
					m_attributesPanel.Controls.Add(pieElementControl);
					loc+=pieElementControl.Height;
				}
				// Loading the values above fires the ValueChanged and CheckedChanged handlers,
				// which set the flag, so it is cleared last.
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
				if(components != null)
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.m_attributesPanel = new System.Windows.Forms.Panel();
			this.m_comboLegendStyle = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.m_spinDiameter = new System.Windows.Forms.NumericUpDown();
			this.m_btnBorderColor = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.m_spinBorderWidth = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.m_spinOpacity = new System.Windows.Forms.NumericUpDown();
			this.m_cbShowTitle = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_spinAspect = new System.Windows.Forms.NumericUpDown();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_spinDiameter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinBorderWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinOpacity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinAspect)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.m_attributesPanel);
			this.groupBox1.Controls.Add(this.m_comboLegendStyle);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.m_spinDiameter);
			this.groupBox1.Controls.Add(this.m_btnBorderColor);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.m_spinBorderWidth);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.m_spinOpacity);
			this.groupBox1.Controls.Add(this.m_cbShowTitle);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.m_spinAspect);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 300);
			this.groupBox1.TabIndex = 15;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Pie Attributes";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 144);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 16);
			this.label7.TabIndex = 14;
			this.label7.Text = "Slice Attributes:";
			// 
			// m_attributesPanel
			// 
			this.m_attributesPanel.AutoScroll = true;
			this.m_attributesPanel.BackColor = System.Drawing.SystemColors.Window;
			this.m_attributesPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_attributesPanel.Location = new System.Drawing.Point(8, 160);
			this.m_attributesPanel.Name = "m_attributesPanel";
			this.m_attributesPanel.Size = new System.Drawing.Size(376, 128);
			this.m_attributesPanel.TabIndex = 12;
			// 
			// m_comboLegendStyle
			// 
			this.m_comboLegendStyle.Location = new System.Drawing.Point(200, 48);
			this.m_comboLegendStyle.Name = "m_comboLegendStyle";
			this.m_comboLegendStyle.Size = new System.Drawing.Size(176, 21);
			this.m_comboLegendStyle.TabIndex = 10;
			this.m_comboLegendStyle.SelectedIndexChanged += new System.EventHandler(this.m_comboLegendStyle_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(200, 32);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 16);
			this.label5.TabIndex = 11;
			this.label5.Text = "Legend Style:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 16);
			this.label4.TabIndex = 9;
			this.label4.Text = "Diameter:";
			// 
			// m_spinDiameter
			// 
			this.m_spinDiameter.Increment = new decimal(new  System.Int32[] {
																				5,
																				0,
																				0,
																				0});
			this.m_spinDiameter.Location = new System.Drawing.Point(120, 48);
			this.m_spinDiameter.Minimum = new decimal(new System.Int32[] {
																			 20,
																			 0,
																			 0,
																			 0});
			this.m_spinDiameter.Name = "m_spinDiameter";
			this.m_spinDiameter.Size = new System.Drawing.Size(64, 20);
			this.m_spinDiameter.TabIndex = 8;
			this.m_spinDiameter.ValueChanged += new System.EventHandler(this.m_spinDiameter_ValueChanged);
			this.m_spinDiameter.Value = new decimal(new System.Int32[] {
																		   20,
																		   0,
																		   0,
																		   0});
			// 
			// m_btnBorderColor
			// 
			this.m_btnBorderColor.Location = new System.Drawing.Point(200, 96);
			this.m_btnBorderColor.Name = "m_btnBorderColor";
			this.m_btnBorderColor.Size = new System.Drawing.Size(176, 23);
			this.m_btnBorderColor.TabIndex = 7;
			this.m_btnBorderColor.Text = "Border Color...";
			this.m_btnBorderColor.Click += new System.EventHandler(this.m_btnBorderColor_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(200, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Border Width:";
			// 
			// m_spinBorderWidth
			// 
			this.m_spinBorderWidth.Location = new System.Drawing.Point(312, 72);
			this.m_spinBorderWidth.Maximum = new decimal(new System.Int32[] {
																				5,
																				0,
																				0,
																				0});
			this.m_spinBorderWidth.Name = "m_spinBorderWidth";
			this.m_spinBorderWidth.Size = new System.Drawing.Size(64, 20);
			this.m_spinBorderWidth.TabIndex = 5;
			this.m_spinBorderWidth.Value = new decimal(new System.Int32[] {
																			  5,
																			  0,
																			  0,
																			  0});
			this.m_spinBorderWidth.ValueChanged += new System.EventHandler(this.m_spinBorderWidth_ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 104);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Opacity:";
			// 
			// m_spinOpacity
			// 
			this.m_spinOpacity.Increment = new decimal(new System.Int32[] {
																			  5,
																			  0,
																			  0,
																			  0});
			this.m_spinOpacity.Location = new System.Drawing.Point(120, 96);
			this.m_spinOpacity.Minimum = new decimal(new System.Int32[] {
																			1,
																			0,
																			0,
																			0});
			this.m_spinOpacity.Name = "m_spinOpacity";
			this.m_spinOpacity.Size = new System.Drawing.Size(64, 20);
			this.m_spinOpacity.TabIndex = 3;
			this.m_spinOpacity.Value = new decimal(new System.Int32[] {
																		  5,
																		  0,
																		  0,
																		  0});
			this.m_spinOpacity.ValueChanged += new System.EventHandler(this.m_spinOpacity_ValueChanged);
			// 
			// m_cbShowTitle
			// 
			this.m_cbShowTitle.Location = new System.Drawing.Point(8, 16);
			this.m_cbShowTitle.Name = "m_cbShowTitle";
			this.m_cbShowTitle.Size = new System.Drawing.Size(176, 24);
			this.m_cbShowTitle.TabIndex = 2;
			this.m_cbShowTitle.Text = "Show Title:";
			this.m_cbShowTitle.CheckedChanged += new System.EventHandler(this.m_cbShowTitle_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Aspect:";
			// 
			// m_spinAspect
			// 
			this.m_spinAspect.Increment = new decimal(new System.Int32[] {
																			 5,
																			 0,
																			 0,
																			 0});
			this.m_spinAspect.Location = new System.Drawing.Point(120, 72);
			this.m_spinAspect.Minimum = new decimal(new System.Int32[] {
																		   5,
																		   0,
																		   0,
																		   0});
			this.m_spinAspect.Name = "m_spinAspect";
			this.m_spinAspect.Size = new System.Drawing.Size(64, 20);
			this.m_spinAspect.TabIndex = 0;
			this.m_spinAspect.Value = new decimal(new System.Int32[] {
																		 5,
																		 0,
																		 0,
																		 0});
			this.m_spinAspect.ValueChanged += new System.EventHandler(this.m_spinAspect_ValueChanged);
			// 
			// PieAttributesControl
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "PieAttributesControl";
			this.Size = new System.Drawing.Size(400, 300);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_spinDiameter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinBorderWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinOpacity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinAspect)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void Apply()
		{
			m_chartElement.PlotType = PlotType.Pie;
			m_chartElement.PieAttributes.Aspect = (int)m_spinAspect.Value;
			m_chartElement.PieAttributes.Opacity = (int)m_spinOpacity.Value;
			m_chartElement.PieAttributes.ShowTitle = m_cbShowTitle.Checked;
			m_chartElement.PieAttributes.BorderWidth = (int)m_spinBorderWidth.Value;
			m_chartElement.PieAttributes.BorderColor = m_borderColor;
			m_chartElement.PieAttributes.PieDiameter = (int)m_spinDiameter.Value;
			// With nothing selected, the stored legend style keeps its old value.
			if (m_comboLegendStyle.SelectedItem != null)
				m_chartElement.PieAttributes.LegendStyle = (PieLegendStyle) m_comboLegendStyle.SelectedItem;

			// Every child of the panel is a PieElementControl added by the ChartElement setter,
			// which keeps this cast valid; each one writes back its own slice.
			for (int i=0;i<m_attributesPanel.Controls.Count;i++)
			{
				PieElementControl pieElementControl = (PieElementControl)m_attributesPanel.Controls[i];
				pieElementControl.Apply();
			}

			m_modified = false;
		}

		private void m_spinAspect_ValueChanged(object sender, EventArgs e)
		{
			m_modified = true;
		}

		private void m_spinOpacity_ValueChanged(object sender, EventArgs e)
		{
			m_modified = true;
		}

		private void m_spinBorderWidth_ValueChanged(object sender, EventArgs e)
		{
			m_modified = true;
		}

		private void m_spinDiameter_ValueChanged(object sender, EventArgs e)
		{
			m_modified = true;
		}

		private void m_cbShowTitle_CheckedChanged(object sender, EventArgs e)
		{
			m_modified = true;
		}

		private void m_btnBorderColor_Click(object sender, EventArgs e)
		{		
			// The dialog opens on the current border color, and cancelling leaves both the color
			// and the Modified flag unchanged.
			m_colorDialog.Color = m_borderColor;
			if (m_colorDialog.ShowDialog() == DialogResult.OK)
			{
				m_borderColor = m_colorDialog.Color;
				m_modified = true;
			}
		}

		private void m_comboLegendStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_modified = true;
		}
	}
}
