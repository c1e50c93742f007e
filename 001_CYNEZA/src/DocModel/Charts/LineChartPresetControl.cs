/*
 * Lets a user pick options for a line or area chart preset, shows a matching preview image and
 * description, and writes the chosen options into a ChartStyle. Every option change first
 * refreshes the preview through SetImage and then raises Selected. Clicks on the title, image,
 * description or control background raise Selected as well. The owner reacts to Selected and sets
 * IsSelected, which only changes the preview's border. Apply reads the checkbox and radio states
 * at the moment it is called, so it can run at any time after construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.DocModel.Charts
{
	/// <summary>
	/// SetImage refers to indexes 0 through 11 of m_imageList, so the resource image stream must
	/// hold at least twelve images.
	/// </summary>
	public class LineChartPresetControl : System.Windows.Forms.UserControl
    {

		/// <summary>
		/// SetImage has to run here because the designer sets the default checks before it wires
		/// CheckedChanged, so no handler has drawn the first preview. With Lines with Markers
		/// checked and Stacked and Zero Start clear, it shows image 0.
		/// </summary>
		public LineChartPresetControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            SetImage();

        }


        #region Properties

        /// <summary>
        /// The control never sets this itself. True gives the preview a 3D border and false a
        /// single-line border, and the setter reapplies the border even when the value does not
        /// change.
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
		private System.Windows.Forms.CheckBox m_cbStack;
		#endregion

        void SetImage()
        {
            bool Checked = true;

            if (m_cbStack.Checked == false)
            {
                if (m_rbLinesMarkers.Checked == true)
                {
                    if (m_cbZeroStart.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[0];
                        m_description.Text = "Displays a simple line plot in which each data group is plotted on its own line.\nMarkers will be drawn at each data point.";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[6];
                        m_description.Text = "Displays a simple line plot in which each data group is plotted on its own line.\nMarkers will be drawn at each data point and the chart will start at Y=0.";
                    }
                }
                else if (m_rbLines.Checked == true)
                {
                    if (m_cbZeroStart.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[2];
                        m_description.Text = "Displays a simple line plot in which each data group is plotted on its own line.";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[7];
                        m_description.Text = "Displays a simple line plot in which each data group is plotted on its own line.\nThe chart will start at Y=0.";
                    }
                }
                else if (m_rbArea.Checked == true)
                {
                    if (m_cbZeroStart.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[4];
                        m_description.Text = "Displays a simple area plot in which each data group is plotted against the base line.";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[10];
                        m_description.Text = "Displays a simple area plot in which each data group is plotted against the base line.\nThe chart will start at Y=0.";
                    }
                }
            }
            else if (m_cbStack.Checked == Checked)
            {
                if (m_rbLinesMarkers.Checked == true)
                {
                    if (m_cbZeroStart.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[1];
                        m_description.Text = "Displays a stacked line plot in which each data group is plotted on its own line with values accumulated from the previous plot.\nMarkers will be drawn at each data point.";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[9];
                        m_description.Text = "Displays a stacked line plot in which each data group is plotted on its own line with values accumulated from the previous plot.\nMarkers will be drawn at each data point.\nThe chart will start at Y=0.";
                    }
                }
                else if (m_rbLines.Checked == true)
                {
                    if (m_cbZeroStart.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[3];
                        m_description.Text = "Displays a stacked line plot in which each data group is plotted on its own line with values accumulated from the previous plot.";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[8];
                        m_description.Text = "Displays a stacked line plot in which each data group is plotted on its own line with values accumulated from the previous plot.\nThe chart will start at Y=0.";
                    }
                }
                else if (m_rbArea.Checked == true)
                {
                    if (m_cbZeroStart.Checked == false)
                    {
                        m_image.Image = m_imageList.Images[5];
                        m_description.Text = "Displays a stacked area plot in which each data group is plotted on top of the previous group.";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[11];
                        m_description.Text = "Displays a stacked area plot in which each data group is plotted on top of the previous group.\nThe chart will start at Y=0.";
                    }

                }
            }
        }
        #region Selection management
        /// <summary>
        /// Disposes the designer container, which owns m_imageList, before the base class disposes
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private System.Windows.Forms.ImageList m_imageList;
		private System.Windows.Forms.RadioButton m_rbLinesMarkers;
		private System.Windows.Forms.RadioButton m_rbLines;
		private System.Windows.Forms.RadioButton m_rbArea;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox m_cbZeroStart;
        private GroupBox groupBox3;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// It starts checked, only Apply reads it, and checking Zero Start forces it on.
        /// </summary>
        private CheckBox m_cbZeroBaseline;

        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LineChartPresetControl));
			this.m_image = new System.Windows.Forms.PictureBox();
			this.m_description = new System.Windows.Forms.Label();
			this.m_title = new System.Windows.Forms.Label();
			this.m_cbStack = new System.Windows.Forms.CheckBox();
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_rbArea = new System.Windows.Forms.RadioButton();
			this.m_rbLinesMarkers = new System.Windows.Forms.RadioButton();
			this.m_rbLines = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_cbZeroBaseline = new System.Windows.Forms.CheckBox();
			this.m_cbZeroStart = new System.Windows.Forms.CheckBox();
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
			this.m_title.Text = "Line/Area Charts:";
			this.m_title.Click += new System.EventHandler(this.m_title_Click);
			// 
			// m_cbStack
			// 
			this.m_cbStack.Location = new System.Drawing.Point(8, 16);
			this.m_cbStack.Name = "m_cbStack";
			this.m_cbStack.TabIndex = 3;
			this.m_cbStack.Text = "Stacked";
			this.m_cbStack.CheckedChanged += new System.EventHandler(this.m_cbStack_CheckedChanged);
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
			this.groupBox1.Controls.Add(this.m_rbArea);
			this.groupBox1.Controls.Add(this.m_rbLinesMarkers);
			this.groupBox1.Controls.Add(this.m_rbLines);
			this.groupBox1.Location = new System.Drawing.Point(312, 24);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 96);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Appearance";
			// 
			// m_rbArea
			// 
			this.m_rbArea.Location = new System.Drawing.Point(8, 64);
			this.m_rbArea.Name = "m_rbArea";
			this.m_rbArea.Size = new System.Drawing.Size(152, 24);
			this.m_rbArea.TabIndex = 2;
			this.m_rbArea.Text = "Area";
			this.m_rbArea.CheckedChanged += new System.EventHandler(this.m_rbArea_CheckedChanged);
			// 
			// m_rbLinesMarkers
			// 
			this.m_rbLinesMarkers.Checked = true;
			this.m_rbLinesMarkers.Location = new System.Drawing.Point(8, 40);
			this.m_rbLinesMarkers.Name = "m_rbLinesMarkers";
			this.m_rbLinesMarkers.Size = new System.Drawing.Size(152, 24);
			this.m_rbLinesMarkers.TabIndex = 1;
			this.m_rbLinesMarkers.TabStop = true;
			this.m_rbLinesMarkers.Text = "Lines with Markers";
			this.m_rbLinesMarkers.CheckedChanged += new System.EventHandler(this.m_rbLinesMarkers_CheckedChanged);
			// 
			// m_rbLines
			// 
			this.m_rbLines.Location = new System.Drawing.Point(8, 16);
			this.m_rbLines.Name = "m_rbLines";
			this.m_rbLines.Size = new System.Drawing.Size(144, 24);
			this.m_rbLines.TabIndex = 0;
			this.m_rbLines.Text = "Lines only";
			this.m_rbLines.CheckedChanged += new System.EventHandler(this.m_rbLines_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_cbZeroBaseline);
			this.groupBox2.Controls.Add(this.m_cbZeroStart);
			this.groupBox2.Controls.Add(this.m_cbStack);
			this.groupBox2.Location = new System.Drawing.Point(120, 24);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(184, 96);
			this.groupBox2.TabIndex = 8;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Behavior";
			// 
			// m_cbZeroBaseline
			// 
			this.m_cbZeroBaseline.Checked = true;
			this.m_cbZeroBaseline.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_cbZeroBaseline.Location = new System.Drawing.Point(8, 40);
			this.m_cbZeroBaseline.Name = "m_cbZeroBaseline";
			this.m_cbZeroBaseline.TabIndex = 5;
			this.m_cbZeroBaseline.Text = "Zero Baseline";
			this.m_cbZeroBaseline.CheckedChanged += new System.EventHandler(this.m_cbZeroBaseline_CheckedChanged);
			// 
			// m_cbZeroStart
			// 
			this.m_cbZeroStart.Location = new System.Drawing.Point(8, 64);
			this.m_cbZeroStart.Name = "m_cbZeroStart";
			this.m_cbZeroStart.TabIndex = 4;
			this.m_cbZeroStart.Text = "Zero Start";
			this.m_cbZeroStart.CheckedChanged += new System.EventHandler(this.m_cbZeroStart_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Location = new System.Drawing.Point(0, 192);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(558, 8);
			this.groupBox3.TabIndex = 10;
			this.groupBox3.TabStop = false;
			// 
			// LineChartPresetControl
			// 
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_description);
			this.Controls.Add(this.m_image);
			this.Controls.Add(this.m_title);
			this.Name = "LineChartPresetControl";
			this.Size = new System.Drawing.Size(558, 200);
			this.Click += new System.EventHandler(this.LineChartPresetControl_Click);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
        #region Selection Event handling
        /// <summary>
        /// Carries no data and its sender is always this control, so handlers read the options
        /// through Apply.
        /// </summary>
        new public event EventHandler Selected;
        /// <summary>
        /// The click handlers only raise Selected, and clicks on the group boxes are not wired to
        /// them.
        /// </summary>
        private void m_title_Click(object sender, EventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }
        private void LineChartPresetControl_Click(object sender, EventArgs e)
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
        /// Each option handler refreshes the preview before it raises Selected, so a subscriber
        /// already sees the new image.
        /// </summary>
        private void m_cbStack_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Zero Start implies Zero Baseline. Checking Zero Start also checks Zero Baseline, and if
        /// that box was clear its own handler runs SetImage and raises Selected a second time.
        /// Unchecking Zero Start leaves Zero Baseline as it is.
        /// </summary>
        private void m_cbZeroStart_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
            if (m_cbZeroStart.Checked == true)
                m_cbZeroBaseline.Checked = true;

        }

        /// <summary>
        /// A switch between radio buttons fires CheckedChanged on both the old button and the new
        /// one, so SetImage and Selected each run twice.
        /// </summary>
        private void m_rbLines_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }

        }

        private void m_rbLinesMarkers_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }

        private void m_rbArea_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }

        }

        #endregion
		private void m_cbZeroBaseline_CheckedChanged(object sender, EventArgs e)
		{
            SetImage();
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
		}

        #region external function
        /// <summary>
        /// Resets the style, then configures each element from the current options. Area sets
        /// PlotType.Area. Otherwise the element gets PlotType.Line, with PlotShape None for Lines
        /// only, while Lines with Markers keeps whatever shape Reset left. When Stacked is
        /// unchecked, Stacked keeps its Reset value.
        /// </summary>
        public void Apply(DocTable.ChartStyle style)
		{
			// Apply preset options to style

            style.Reset();
            for (int i = 0; i < style.ElementCount; i++)
            {
                if (m_rbArea.Checked == true)
                {
                    style.ChartElements[i].PlotType = PlotType.Area;
                }

                else
                {
                    style.ChartElements[i].PlotType = PlotType.Line;

                    if (m_rbLines.Checked == true)
                    {
                        style.ChartElements[i].PlotShape = PlotShape.None;
                    }
                }

                if (m_cbStack.Checked == true)
                {
                    // The first element stays unstacked and is the base for the rest. With three
                    // elements, elements 1 and 2 stack on element 0.
                    if (i == 0)
                    {
                        style.ChartElements[i].Stacked = false;
                    }
                    else
                    {
                        style.ChartElements[i].Stacked = true;
                    }
                }

                // This is a style-wide value that gets the same assignment on every pass. When
                // ElementCount is zero it is never written, and only Reset takes effect.
                style.ZeroBaseLine = m_cbZeroBaseline.Checked;
                style.ChartElements[i].ZeroStart = m_cbZeroStart.Checked;
            }
		}
		#endregion
	}
}
