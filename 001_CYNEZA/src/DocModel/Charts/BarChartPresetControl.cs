/*
 * Lets the user choose a bar or cylinder chart preset, shows a matching preview image and
 * description, and writes the choice into a chart style. Each option handler first refreshes the
 * preview through SetImage and then raises Selected. Clicks on the title, image, description or
 * control background raise Selected without changing anything. The Grouped and Stacked checkboxes
 * are kept consistent: Grouped forces Stacked on, and clearing Stacked clears Grouped. Apply reads
 * the current control state, resets the style, sets per-element appearance, and then assigns
 * group, stack flag and offset for grouped, stacked or plain mode.
 */
namespace CYNEZA.DocModel.Charts
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using CYNEZA.DocModel;
    using CYNEZA.DocModel.Text;
    using Microsoft.Win32; 
    /// <summary>
    /// Preset selector for bar charts.
    /// </summary>
    public class BarChartPresetControl : System.Windows.Forms.UserControl
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.Windows.Forms.Label m_description;
    private System.Windows.Forms.Label m_title;
    private System.Windows.Forms.PictureBox m_image;
    /// <summary>
    /// Backing value for IsSelected; it only affects the preview border.
    /// </summary>
    private bool m_selected = false;
    private System.Windows.Forms.CheckBox m_cbStack;
    private System.Windows.Forms.CheckBox m_cbGroup;
    private System.Windows.Forms.ImageList m_imageList;
    private System.Windows.Forms.RadioButton m_rbBar;
    private System.Windows.Forms.RadioButton m_rbCylinder;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.CheckBox m_cbSuppress;
    /// <summary>
    /// Range 1 to 5 matches the five-slot offset table in Apply. This spinner and m_spinLines are
    /// enabled only while Grouped is checked.
    /// </summary>
    private System.Windows.Forms.NumericUpDown m_spinGroups;
    private System.Windows.Forms.NumericUpDown m_spinLines;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.ComponentModel.Container components = null;
        /// <summary>
        /// Raised with this control as sender and EventArgs.Empty on every click and option change,
        /// so a listener can mark this preset as the current choice.
        /// </summary>
        public event EventHandler Selected;
        public BarChartPresetControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Runs after InitializeComponent because it needs the loaded image list and the
            // designer defaults. With Bar checked and Stacked off, it shows image 0.
            SetImage();
        }

        /// <summary>
        /// Setting this only switches the border style: Fixed3D when selected, FixedSingle
        /// otherwise. It does not raise Selected.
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
                {
                    m_image.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                }
                else
                {
                    m_image.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                }
            }
        }
    
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The container holds the image list, so disposing it also frees the preview
                // images.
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
        this.components = new System.ComponentModel.Container();
        System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BarChartPresetControl));
        this.m_image = new System.Windows.Forms.PictureBox();
        this.m_description = new System.Windows.Forms.Label();
        this.m_title = new System.Windows.Forms.Label();
        this.m_cbStack = new System.Windows.Forms.CheckBox();
        this.m_cbGroup = new System.Windows.Forms.CheckBox();
        this.m_imageList = new System.Windows.Forms.ImageList(this.components);
        this.m_rbBar = new System.Windows.Forms.RadioButton();
        this.m_rbCylinder = new System.Windows.Forms.RadioButton();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.groupBox3 = new System.Windows.Forms.GroupBox();
        this.m_cbSuppress = new System.Windows.Forms.CheckBox();
        this.m_spinGroups = new System.Windows.Forms.NumericUpDown();
        this.m_spinLines = new System.Windows.Forms.NumericUpDown();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.groupBox1.SuspendLayout();
        this.groupBox2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.m_spinGroups)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_spinLines)).BeginInit();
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
        this.m_description.Location = new System.Drawing.Point(16, 160);
        this.m_description.Name = "m_description";
        this.m_description.Size = new System.Drawing.Size(536, 40);
        this.m_description.TabIndex = 1;
        this.m_description.Click += new System.EventHandler(this.m_description_Click);
        // 
        // m_title
        // 
        this.m_title.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.m_title.Location = new System.Drawing.Point(8, 0);
        this.m_title.Name = "m_title";
        this.m_title.Size = new System.Drawing.Size(104, 24);
        this.m_title.TabIndex = 2;
        this.m_title.Text = "Bar Charts:";
        this.m_title.Click += new System.EventHandler(this.m_title_Click);
        // 
        // m_cbStack
        // 
        this.m_cbStack.Location = new System.Drawing.Point(8, 40);
        this.m_cbStack.Name = "m_cbStack";
        this.m_cbStack.TabIndex = 3;
        this.m_cbStack.Text = "Stacked";
        this.m_cbStack.CheckedChanged += new System.EventHandler(this.m_cbStack_CheckedChanged);
        // 
        // m_cbGroup
        // 
        this.m_cbGroup.Location = new System.Drawing.Point(8, 64);
        this.m_cbGroup.Name = "m_cbGroup";
        this.m_cbGroup.Size = new System.Drawing.Size(120, 24);
        this.m_cbGroup.TabIndex = 4;
        this.m_cbGroup.Text = "Grouped (Stacked)";
        this.m_cbGroup.CheckedChanged += new System.EventHandler(this.m_cbGroup_CheckedChanged);
        // 
        // m_imageList
        // 
        this.m_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
        this.m_imageList.ImageSize = new System.Drawing.Size(100, 100);
        this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
        this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
        // 
        // m_rbBar
        // 
        this.m_rbBar.Checked = true;
        this.m_rbBar.Location = new System.Drawing.Point(8, 16);
        this.m_rbBar.Name = "m_rbBar";
        this.m_rbBar.Size = new System.Drawing.Size(56, 24);
        this.m_rbBar.TabIndex = 5;
        this.m_rbBar.TabStop = true;
        this.m_rbBar.Text = "Bar";
        this.m_rbBar.CheckedChanged += new System.EventHandler(this.m_rbBar_CheckedChanged);
        // 
        // m_rbCylinder
        // 
        this.m_rbCylinder.Location = new System.Drawing.Point(8, 40);
        this.m_rbCylinder.Name = "m_rbCylinder";
        this.m_rbCylinder.Size = new System.Drawing.Size(64, 24);
        this.m_rbCylinder.TabIndex = 6;
        this.m_rbCylinder.Text = "Cylinder";
        this.m_rbCylinder.CheckedChanged += new System.EventHandler(this.m_rbCylinder_CheckedChanged);
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.m_rbBar);
        this.groupBox1.Controls.Add(this.m_rbCylinder);
        this.groupBox1.Location = new System.Drawing.Point(312, 16);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new System.Drawing.Size(240, 96);
        this.groupBox1.TabIndex = 7;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Appearance";
        // 
        // groupBox2
        // 
        this.groupBox2.Controls.Add(this.label2);
        this.groupBox2.Controls.Add(this.label1);
        this.groupBox2.Controls.Add(this.m_spinLines);
        this.groupBox2.Controls.Add(this.m_spinGroups);
        this.groupBox2.Controls.Add(this.m_cbSuppress);
        this.groupBox2.Controls.Add(this.m_cbStack);
        this.groupBox2.Controls.Add(this.m_cbGroup);
        this.groupBox2.Location = new System.Drawing.Point(120, 16);
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.Size = new System.Drawing.Size(184, 136);
        this.groupBox2.TabIndex = 8;
        this.groupBox2.TabStop = false;
        this.groupBox2.Text = "Behavior";
        // 
        // groupBox3
        // 
        this.groupBox3.Location = new System.Drawing.Point(0, 208);
        this.groupBox3.Name = "groupBox3";
        this.groupBox3.Size = new System.Drawing.Size(558, 8);
        this.groupBox3.TabIndex = 9;
        this.groupBox3.TabStop = false;
        // 
        // m_cbSuppress
        // 
        this.m_cbSuppress.Checked = true;
        this.m_cbSuppress.CheckState = System.Windows.Forms.CheckState.Checked;
        this.m_cbSuppress.Location = new System.Drawing.Point(8, 16);
        this.m_cbSuppress.Name = "m_cbSuppress";
        this.m_cbSuppress.Size = new System.Drawing.Size(128, 24);
        this.m_cbSuppress.TabIndex = 5;
        this.m_cbSuppress.Text = "Suppress Totals";
        this.m_cbSuppress.CheckedChanged += new System.EventHandler(this.m_cbSuppress_CheckedChanged);
        // 
        // m_spinGroups
        // 
        this.m_spinGroups.Enabled = false;
        this.m_spinGroups.Location = new System.Drawing.Point(136, 88);
        this.m_spinGroups.Maximum = new decimal(new int[] {
                                                              5,
                                                              0,
                                                              0,
                                                              0});
        this.m_spinGroups.Minimum = new decimal(new int[] {
                                                              1,
                                                              0,
                                                              0,
                                                              0});
        this.m_spinGroups.Name = "m_spinGroups";
        this.m_spinGroups.Size = new System.Drawing.Size(40, 20);
        this.m_spinGroups.TabIndex = 6;
        this.m_spinGroups.Value = new decimal(new int[] {
                                                            2,
                                                            0,
                                                            0,
                                                            0});
        this.m_spinGroups.ValueChanged += new System.EventHandler(this.m_spinGroups_ValueChanged);
        // 
        // m_spinLines
        // 
        this.m_spinLines.Enabled = false;
        this.m_spinLines.Location = new System.Drawing.Point(136, 112);
        this.m_spinLines.Minimum = new decimal(new int[] {
                                                             1,
                                                             0,
                                                             0,
                                                             0});
        this.m_spinLines.Name = "m_spinLines";
        this.m_spinLines.Size = new System.Drawing.Size(40, 20);
        this.m_spinLines.TabIndex = 7;
        this.m_spinLines.Value = new decimal(new int[] {
                                                           2,
                                                           0,
                                                           0,
                                                           0});
        this.m_spinLines.ValueChanged += new System.EventHandler(this.m_spinLines_ValueChanged);
        // 
        // label1
        // 
        this.label1.Location = new System.Drawing.Point(8, 90);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(120, 16);
        this.label1.TabIndex = 8;
        this.label1.Text = "Number of Groups:";
        // 
        // label2
        // 
        this.label2.Location = new System.Drawing.Point(8, 114);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(120, 16);
        this.label2.TabIndex = 9;
        this.label2.Text = "Bars per Group:";
        // 
        // BarChartPresetControl
        // 
        this.Controls.Add(this.groupBox3);
        this.Controls.Add(this.groupBox2);
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.m_description);
        this.Controls.Add(this.m_image);
        this.Controls.Add(this.m_title);
        this.Name = "BarChartPresetControl";
        this.Size = new System.Drawing.Size(558, 216);
        this.Click += new System.EventHandler(this.BarChartPresetControl_Click);
        this.groupBox1.ResumeLayout(false);
        this.groupBox2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.m_spinGroups)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_spinLines)).EndInit();
        this.ResumeLayout(false);

    }
#endregion

        /// <summary>
        /// Maps the options to an image index and text. Bar gives 0 for plain, 1 for stacked and 2
        /// for grouped. Cylinder gives 3, 4 and 5 in the same order. Grouped counts only while
        /// Stacked is on. Suppress and the spinner values do not change the preview.
        /// rowChartDirection is always true, so the second branch runs exactly when Bar is checked.
        /// </summary>
        private void SetImage()
        {
            bool rowChartDirection = true;
            bool isBar = m_rbBar.Checked;
            if (!isBar)
            {
                if (m_cbStack.Checked)
                {
                    if (!m_cbGroup.Checked)
                    {
                        m_image.Image = m_imageList.Images[4];
                        m_description.Text = "Displays a cylinder chart in which data groups are stacked to form a single column.";
                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[5];
                        m_description.Text = "Displays a cylinder chart in which groups of data are stacked and compared against each other.";
                    }
                }
                else
                {
                    m_image.Image = m_imageList.Images[3];
                    m_description.Text = "Displays a simple bar chart with each data group plotted on a separate bar drawn to look like a cylinder.";
                }
            }
            else if (isBar == rowChartDirection)
            {
                if (m_cbStack.Checked)
                {
                    if (!m_cbGroup.Checked)
                    {
                        m_image.Image = m_imageList.Images[1];
                        m_description.Text = "Displays a bar chart in which data groups are stacked to form a single column.";

                    }
                    else
                    {
                        m_image.Image = m_imageList.Images[2];
                        m_description.Text = "Displays a bar chart in which groups of data are stacked and compared against each other.";
                    }
                }
                else
                {
                    m_image.Image = m_imageList.Images[0];
                    m_description.Text = "Displays a simple bar chart with each data group plotted on a separate bar.";
                }
            }
        }
        /// <summary>
        /// This handler and the next three are pure selection clicks; none of them changes the
        /// options.
        /// </summary>
        private void m_title_Click(object sender, System.EventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        private void BarChartPresetControl_Click(object sender, System.EventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        private void m_image_Click(object sender, System.EventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        private void m_description_Click(object sender, System.EventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        private void m_cbStack_CheckedChanged(object sender, System.EventArgs e)
        {
            // Clearing Stacked also clears Grouped. That fires m_cbGroup_CheckedChanged, which
            // disables the spinners and raises Selected itself, so one uncheck raises Selected
            // twice.
            if (!m_cbStack.Checked)
            {
                m_cbGroup.Checked = false;
            }
            SetImage();
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }
        private void m_cbGroup_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_cbGroup.Checked)
            {
                // If Stacked was off, this runs m_cbStack_CheckedChanged nested inside this
                // handler. That nested run already shows the grouped image, because Grouped is
                // checked by then.
                m_cbStack.Checked = true;
                m_spinGroups.Enabled = true;
                m_spinLines.Enabled = true;
            }
            else
            {
                m_spinGroups.Enabled = false;
                m_spinLines.Enabled = false;
            }
            SetImage();
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// The two radio buttons share groupBox1, so a switch fires CheckedChanged on both.
        /// SetImage and Selected therefore each run twice per switch.
        /// </summary>
        private void m_rbBar_CheckedChanged(object sender, System.EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        private void m_rbCylinder_CheckedChanged(object sender, System.EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// SetImage does not read the Suppress state, so the preview stays the same; the handler
        /// still notifies the listener.
        /// </summary>
        private void m_cbSuppress_CheckedChanged(object sender, System.EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// The preview does not depend on the spinner values, so this handler and the next
        /// effectively only raise Selected.
        /// </summary>
        private void m_spinGroups_ValueChanged(object sender, System.EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        private void m_spinLines_ValueChanged(object sender, System.EventArgs e)
        {
            SetImage();
            if (Selected != null)
            {
                Selected(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reset runs first so that every property not set below returns to its default.
        /// ChartElements must hold at least ElementCount entries.
        /// </summary>
        public void Apply(DocTable.ChartStyle style)
        {
            style.Reset();
            // This is read in every mode, even while the spinner is disabled, so the last value
            // set still decides the bar width for stacked and plain presets.
            int groupCount = (int)m_spinGroups.Value;
            int i;

            // set overall behavior
            for (i = 0; i < style.ElementCount; i++)
            {
                if (m_rbCylinder.Checked)
                {
                    style.ChartElements[i].PlotType = CYNEZA.DocModel.DocTable.PlotType.Cylinder;
                }
                else
                {
                    style.ChartElements[i].PlotType = CYNEZA.DocModel.DocTable.PlotType.Bar;
                }

                // More than two groups use thinner bars. For example, 3 groups give 15 and 2
                // groups give 25.
                if (groupCount > 2)
                {
                    style.ChartElements[i].BarWidth = 15;
                }
                else
                {
                    style.ChartElements[i].BarWidth = 25;
                }

                // Every element fades from 80 to 20 opacity.
                style.ChartElements[i].StartOpacity = 80;
                style.ChartElements[i].EndOpacity = 20;
            }
            if (m_cbGroup.Checked)
            {
                // Five slots cover the spinner maximum. Offsets are spread around zero: 2 groups
                // give -10 and 10, 3 groups give -20, 0 and 20, and 4 groups give -15, -5, 5 and
                // 15.
                int[] arrOffsets = new int[5];
                switch (groupCount)
                {
                    case 1:
                        arrOffsets[0] = 0;
                        break;
                    case 2:
                        arrOffsets[0] = -10;
                        arrOffsets[1] = 10;
                        break;
                    case 3:
                        arrOffsets[0] = -20;
                        arrOffsets[1] = 0;
                        arrOffsets[2] = 20;
                        break;
                    case 4:
                        arrOffsets[0] = -15;
                        arrOffsets[1] = -5;
                        arrOffsets[2] = 5;
                        arrOffsets[3] = 15;
                        break;
                    case 5:
                        arrOffsets[0] = -20;
                        arrOffsets[1] = -10;
                        arrOffsets[2] = 0;
                        arrOffsets[3] = 10;
                        arrOffsets[4] = 20;
                        break;
                }
                int j;
                for (j = 0; j < groupCount; j++)
                {
                    for(i = 0; i < (int)m_spinLines.Value; i++)
                    {
                        // Elements are laid out group by group, and indices past ElementCount are
                        // skipped. With 2 groups of 3 bars, group 0
                        // uses indices 0–2 and group 1 uses 3–5.
                        int index = j * (int)m_spinLines.Value + i;
                        if (index >= style.ElementCount)
                        {
                            // This leaves only the inner loop. Later groups start at even higher
                            // indices, so they also stop at once. Elements past groupCount times
                            // bars per group keep their Reset values.
                            break;
                        }
                        // In each group, the first bar is marked not stacked and the following
                        // bars stacked. With 2 bars per group, indices 0 and 2 are unstacked and 1
                        // and 3 are stacked.
                        if (i == 0)
                        {
                            style.ChartElements[index].Stacked = false;
                        }
                        else
                        {
                            style.ChartElements[index].Stacked = true;
                        }
                        // Groups are numbered from zero here, unlike the stacked and plain modes
                        // below, which start at 1.
                        style.ChartElements[index].BarGroup = j;
                        style.ChartElements[index].BarOffset = arrOffsets[j];
                    }
                }
            }
            else
            {
                if (m_cbStack.Checked)
                {
                    for (i = 0; i < style.ElementCount; i++)
                    {
                        // Stacked mode puts every element in group 1 and stacks all of them at
                        // offset 0.
                        style.ChartElements[i].BarGroup = 1;
                        style.ChartElements[i].Stacked = true;
                        style.ChartElements[i].BarOffset = 0;
                    }
                }
                else
                {
                    for (i = 0; i < style.ElementCount; i++)
                    {
                        // Plain mode gives each element its own group, numbered from 1, with no
                        // stacking. For example, elements 0, 1 and 2 get groups 1, 2 and 3.
                        style.ChartElements[i].BarGroup = i + 1;
                        style.ChartElements[i].Stacked = false;
                        style.ChartElements[i].BarOffset = 0;
                    }
                }
            }
        }
    }
}
