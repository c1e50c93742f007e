/*
 * Lets a user pick pie chart preset options, shows a matching preview image and description, and
 * writes the chosen options into a ChartStyle. Each checkbox change reruns SetImage and then
 * raises Selected. Clicks on the title, image, description or background raise Selected too. The
 * owner sets IsSelected, which only changes the preview's border, and Apply turns every chart
 * element into a pie using the current checkbox states.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.DocModel.Charts
{
	public class PieChartPresetControl : System.Windows.Forms.UserControl
    {
		
		/// <summary>
		/// SetImage runs here because no checkbox starts checked and no CheckedChanged handler
		/// fires during setup, so nothing else draws the first preview, image 0.
		/// </summary>
		public PieChartPresetControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            SetImage();

        }



        #region Properties
        /// <summary>
        /// The control never sets this itself. True gives the preview a 3D border and false a
        /// single-line border.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_selected;
            }
            set
            {
                m_selected = value;

                if (m_selected)
                    m_image.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                else
                    m_image.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        #endregion

        #region DocTable controls
        System.Windows.Forms.Label m_description;
		System.Windows.Forms.Label m_title;
		System.Windows.Forms.PictureBox m_image;
		bool m_selected;
		#endregion

        /// <summary>
        /// The image index works out as 4 for Offset plus 2 for Legend plus 1 for Tilt, so Offset
        /// and Tilt without Legend gives 5. Offset changes only the image, because the texts in the
        /// offset branch repeat those of the other branch.
        /// </summary>
        void SetImage()
        {
            bool Checked = true;

            if (m_cbOffset.Checked == false)
            {
                if (m_cbLegend.Checked == false)
                {
                    if (m_cbTilt.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[0];
                        m_description.Text = "Displays a simple pie chart";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[1];
                        m_description.Text = "Displays a pie chart drawn as if tilted away from the viewer.";
                    }
                }
                else if (m_cbLegend.Checked == Checked)
                {
                    if (m_cbTilt.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[2];
                        m_description.Text = "Displays a pie chart with legend markers radiating from the slices.";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[3];
                        m_description.Text = "Displays a pie chart with legend markers radiating from the slices and drawn as if tilted away from the viewer.";

                    }
                }
            }
            else if (m_cbOffset.Checked == Checked)
            {
                if (m_cbLegend.Checked == false)
                {
                    if (m_cbTilt.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[4];
                        m_description.Text = "Displays a simple pie chart";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[5];
                        m_description.Text = "Displays a pie chart drawn as if tilted away from the viewer.";
                    }
                }
                else if (m_cbLegend.Checked == Checked)
                {
                    if (m_cbTilt.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[6];
                        m_description.Text = "Displays a pie chart with legend markers radiating from the slices.";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[7];
                        m_description.Text = "Displays a pie chart with legend markers radiating from the slices and drawn as if tilted away from the viewer.";
                    }
                }
            }
        }

		#region Selection management
		/// <summary>
		/// Disposes the designer container holding m_imageList before the base class disposes the
		/// child controls.
		/// </summary>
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
		private System.Windows.Forms.ImageList m_imageList;
		private System.Windows.Forms.CheckBox m_cbLegend;
		private System.Windows.Forms.CheckBox m_cbTilt;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		/// <summary>
		/// Offset Slices is the only control in the Behavior group, while Legend and Tilt sit in
		/// Appearance.
		/// </summary>
		private System.Windows.Forms.CheckBox m_cbOffset;
        private GroupBox groupBox3;
        private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PieChartPresetControl));
			this.m_image = new System.Windows.Forms.PictureBox();
			this.m_description = new System.Windows.Forms.Label();
			this.m_title = new System.Windows.Forms.Label();
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_cbOffset = new System.Windows.Forms.CheckBox();
			this.m_cbTilt = new System.Windows.Forms.CheckBox();
			this.m_cbLegend = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_image
			// 
			this.m_image.BackColor = System.Drawing.Color.White;
			this.m_image.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_image.Location = new System.Drawing.Point(8, 24);
			this.m_image.Name = "m_image";
			this.m_image.Size = new System.Drawing.Size(100, 100);
			this.m_image.TabIndex = 0;
			this.m_image.TabStop = false;
			this.m_image.Click += new System.EventHandler(this.m_image_Click);
			// 
			// m_description
			// 
			this.m_description.Location = new System.Drawing.Point(16, 136);
			this.m_description.Name = "m_description";
			this.m_description.Size = new System.Drawing.Size(536, 56);
			this.m_description.TabIndex = 1;
			this.m_description.Click += new System.EventHandler(this.m_description_Click);
			// 
			// m_title
			// 
			this.m_title.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_title.Location = new System.Drawing.Point(8, 0);
			this.m_title.Name = "m_title";
			this.m_title.Size = new System.Drawing.Size(184, 24);
			this.m_title.TabIndex = 2;
			this.m_title.Text = "Pie Charts:";
			this.m_title.Click += new System.EventHandler(this.m_title_Click);
			// 
			// m_imageList
			// 
			this.m_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.m_imageList.ImageSize = new System.Drawing.Size(100, 100);
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_cbTilt);
			this.groupBox1.Controls.Add(this.m_cbLegend);
			this.groupBox1.Location = new System.Drawing.Point(312, 24);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 96);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Appearance";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_cbOffset);
			this.groupBox2.Location = new System.Drawing.Point(120, 24);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(184, 96);
			this.groupBox2.TabIndex = 8;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Behavior";
			// 
			// m_cbOffset
			// 
			this.m_cbOffset.Location = new System.Drawing.Point(8, 16);
			this.m_cbOffset.Name = "m_cbOffset";
			this.m_cbOffset.Size = new System.Drawing.Size(168, 24);
			this.m_cbOffset.TabIndex = 1;
			this.m_cbOffset.Text = "Offset Slices";
			this.m_cbOffset.CheckedChanged += new System.EventHandler(this.m_cbOffset_CheckedChanged);
			// 
			// m_cbTilt
			// 
			this.m_cbTilt.Location = new System.Drawing.Point(16, 40);
			this.m_cbTilt.Name = "m_cbTilt";
			this.m_cbTilt.TabIndex = 1;
			this.m_cbTilt.Text = "Tilt";
			this.m_cbTilt.CheckedChanged += new System.EventHandler(this.m_cbTilt_CheckedChanged);
			// 
			// m_cbLegend
			// 
			this.m_cbLegend.Location = new System.Drawing.Point(16, 16);
			this.m_cbLegend.Name = "m_cbLegend";
			this.m_cbLegend.TabIndex = 0;
			this.m_cbLegend.Text = "Legend";
			this.m_cbLegend.CheckedChanged += new System.EventHandler(this.m_cbLegend_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Location = new System.Drawing.Point(0, 192);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(558, 8);
			this.groupBox3.TabIndex = 10;
			this.groupBox3.TabStop = false;
			// 
			// PieChartPresetControl
			// 
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_description);
			this.Controls.Add(this.m_image);
			this.Controls.Add(this.m_title);
			this.Name = "PieChartPresetControl";
			this.Size = new System.Drawing.Size(558, 200);
			this.Click += new System.EventHandler(this.PieChartPresetControl_Click);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

        #region Selection Event handling
        /// <summary>
        /// Carries no data and its sender is always this control, so handlers read the options
        /// through Apply and the selection through IsSelected.
        /// </summary>
        new public event EventHandler Selected;

        /// <summary>
        /// The click handlers only raise Selected, and neither the group boxes nor the checkboxes
        /// are wired for Click.
        /// </summary>
        private void m_title_Click(object sender, EventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }
        private void PieChartPresetControl_Click(object sender, EventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }
        private void m_image_Click(object sender, EventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }
        private void m_description_Click(object sender, EventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Options Event handling
        /// <summary>
        /// Each checkbox handler refreshes the preview before it raises Selected, so a subscriber
        /// already sees the new image, and each toggle raises Selected once.
        /// </summary>
        private void m_cbLegend_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }

        private void m_cbTilt_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }

        private void m_cbOffset_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }
        #endregion

        #region external function
        /// <summary>
        /// Resets the style, then makes every element a pie. Legend chooses RadialLines or None,
        /// Tilt sets Aspect to 80 instead of 100, and Offset sets each slice entry in
        /// PieAttributes.Elements to 5 instead of 0. With no elements, only Reset takes effect.
        /// </summary>
        public void Apply(DocTable.ChartStyle style)
		{
            // Apply preset options to style

            style.Reset();
            for (int i = 0; i < style.ElementCount; i++)
            {
                style.ChartElements[i].PlotType = PlotType.Pie;

                if (m_cbLegend.Checked == true)
                {
                    style.ChartElements[i].PieAttributes.LegendStyle = PieLegendStyle.RadialLines;
                }
                else
                {
                    style.ChartElements[i].PieAttributes.LegendStyle = PieLegendStyle.None;

                }

                if (m_cbTilt.Checked == true)
                {
                    style.ChartElements[i].PieAttributes.Aspect = 80;
                }
                else
                {
                    style.ChartElements[i].PieAttributes.Aspect = 100;

                }

                // Both branches write every slice entry, so an unchecked Offset sets all offsets
                // to 0. An element with an empty Elements array gets no offsets.
                if (m_cbOffset.Checked == true)
                {
                    // offset cells
                    for (int j = 0; j < style.ChartElements[i].PieAttributes.Elements.Length; j++)
                    {
                        style.ChartElements[i].PieAttributes.Elements[j].Offset = 5;

                    }
                }
                else
                {

                    for (int j = 0; j < style.ChartElements[i].PieAttributes.Elements.Length; j++)
                    {
                        // do not offset cells
                        style.ChartElements[i].PieAttributes.Elements[j].Offset = 0;

                    }
                }


            }
		}
		#endregion
	}
}
