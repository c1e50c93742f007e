/*
 * Shows a modal page-setup form that edits a Paper object's size name, orientation and four
 * margins in millimetres, and draws a scaled preview of the page. The caller assigns the Paper
 * property first, which fills the controls from it. The paper-size combo, the portrait radio
 * button and all four margin boxes repaint the preview panel when they change. OK copies the
 * control values back into that same Paper object before closing, and Cancel closes without
 * writing anything.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using CYNEZA.FormControls;
using CYNEZA.DocModel;


namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Summary description for PageSetupDialog.
	/// </summary>
	internal class PageSetupDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// These four margin boxes are created here rather than in InitializeComponent, so the
		/// constructor has to place them in groupBox2 and set them up itself.
		/// </summary>
		private NumericTextBox m_nbLeft = new NumericTextBox();
		private NumericTextBox m_nbRight = new NumericTextBox();
		private NumericTextBox m_nbTop = new NumericTextBox();
		private NumericTextBox m_nbBottom = new NumericTextBox();

		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.ComboBox m_comboPaperSize;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton m_rbPortrait;
		private System.Windows.Forms.RadioButton m_rbLandscape;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Panel m_samplePanel;
		/// <summary>
		/// Paper being edited; the OK handler dereferences it, so the Paper property must be set
		/// before the user can press OK.
		/// </summary>
		private Paper m_paper;
		private System.Windows.Forms.ImageList m_imageList;
	
	
		private System.ComponentModel.IContainer components;

		internal PageSetupDialog()
		{
			InitializeComponent();


			// groupBox2 must already exist, so these Add calls have to run after
			// InitializeComponent.
			groupBox2.Controls.Add(m_nbLeft);
			groupBox2.Controls.Add(m_nbRight);	
			groupBox2.Controls.Add(m_nbTop);	
			groupBox2.Controls.Add(m_nbBottom);

			m_nbLeft.Location = new Point(50,23);
			m_nbLeft.AcceptsReturn = true;
			m_nbLeft.AcceptsTab = true;
			// Negative values are refused here, so the preview never gets a negative margin from
			// these boxes.
			m_nbLeft.AllowNegative = false;
			m_nbLeft.DecimalPlaces = 4;
			m_nbLeft.Width = 50;

			m_nbRight.Location = new Point(170, 23);
			m_nbRight.AcceptsReturn = true;
			m_nbRight.AcceptsTab = true;
			m_nbRight.AllowNegative = false;
			m_nbRight.DecimalPlaces = 4;
			m_nbRight.Width = 50;

			m_nbTop.Location = new Point(50, 63);
			m_nbTop.AcceptsReturn = true;
			m_nbTop.AcceptsTab = true;
			m_nbTop.AllowNegative = false;
			m_nbTop.DecimalPlaces = 4;
			m_nbTop.Width = 50;


			m_nbBottom.Location = new Point(170, 63);
			m_nbBottom.AcceptsReturn = true;
			m_nbBottom.AcceptsTab = true;
			m_nbBottom.AllowNegative = false;
			m_nbBottom.DecimalPlaces = 4;
			m_nbBottom.Width = 50;

			// Any edit to a margin redraws the preview through MarginChanged.
			m_nbLeft.TextChanged += new EventHandler(MarginChanged);
			m_nbRight.TextChanged += new EventHandler(MarginChanged);
			m_nbTop.TextChanged += new EventHandler(MarginChanged);
			m_nbBottom.TextChanged += new EventHandler(MarginChanged);

			// Fill the paper-size combo box
			object[] psNames = Enum.GetNames(typeof(PaperSizes));
			// Adds one PaperSize for each PaperSizes enum name, in enum order, so that combo
			// indexes line up with that order.
			for(int i=0; i<psNames.Length; i++)
			{
				PaperSize ps = new PaperSize( (PaperSizes)Enum.Parse(typeof(PaperSizes), (string)psNames[i]));
				m_comboPaperSize.Items.Add(ps);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSetupDialog));
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_comboPaperSize = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_rbPortrait = new System.Windows.Forms.RadioButton();
			this.m_rbLandscape = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.m_samplePanel = new System.Windows.Forms.Panel();
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(280, 352);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(80, 24);
			this.m_btnCancel.TabIndex = 0;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnOk
			// 
			this.m_btnOk.Location = new System.Drawing.Point(192, 352);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 24);
			this.m_btnOk.TabIndex = 1;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_comboPaperSize
			// 
			this.m_comboPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboPaperSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_comboPaperSize.Location = new System.Drawing.Point(64, 16);
			this.m_comboPaperSize.Name = "m_comboPaperSize";
			this.m_comboPaperSize.Size = new System.Drawing.Size(272, 21);
			this.m_comboPaperSize.TabIndex = 2;
			this.m_comboPaperSize.SelectedIndexChanged += new System.EventHandler(this.m_comboPaperSize_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Size:";
			// 
			// m_rbPortrait
			// 
			this.m_rbPortrait.Checked = true;
			this.m_rbPortrait.Location = new System.Drawing.Point(16, 24);
			this.m_rbPortrait.Name = "m_rbPortrait";
			this.m_rbPortrait.Size = new System.Drawing.Size(72, 16);
			this.m_rbPortrait.TabIndex = 4;
			this.m_rbPortrait.TabStop = true;
			this.m_rbPortrait.Text = "Portrait";
			this.m_rbPortrait.CheckedChanged += new System.EventHandler(this.m_rbPortrait_CheckedChanged);
			// 
			// m_rbLandscape
			// 
			this.m_rbLandscape.Location = new System.Drawing.Point(16, 64);
			this.m_rbLandscape.Name = "m_rbLandscape";
			this.m_rbLandscape.Size = new System.Drawing.Size(80, 16);
			this.m_rbLandscape.TabIndex = 5;
			this.m_rbLandscape.Text = "Landscape";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_rbPortrait);
			this.groupBox1.Controls.Add(this.m_rbLandscape);
			this.groupBox1.Location = new System.Drawing.Point(8, 240);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(104, 104);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Orientation";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Location = new System.Drawing.Point(120, 240);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(240, 104);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Margins (mm)";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(128, 66);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 16);
			this.label4.TabIndex = 10;
			this.label4.Text = "Bottom:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(128, 26);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "Right:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 66);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Top:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 26);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Left:";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_comboPaperSize);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Location = new System.Drawing.Point(8, 184);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(352, 48);
			this.groupBox3.TabIndex = 8;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Paper";
			// 
			// m_samplePanel
			// 
			this.m_samplePanel.Location = new System.Drawing.Point(112, 16);
			this.m_samplePanel.Name = "m_samplePanel";
			this.m_samplePanel.Size = new System.Drawing.Size(150, 150);
			this.m_samplePanel.TabIndex = 9;
			this.m_samplePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.m_samplePanel_Paint);
			// 
			// m_imageList
			// 
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageList.Images.SetKeyName(0, "");
			// 
			// PageSetupDialog
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(368, 383);
			this.Controls.Add(this.m_samplePanel);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "PageSetupDialog";
			this.ShowInTaskbar = false;
			this.Text = "Page Setup";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion



		internal Paper Paper
		{
			get
			{
				return m_paper;
			}
			set
			{
				m_paper = value;
				// Loads the margins unconverted, so they are treated as millimetres just as the OK
				// handler writes them back.
				m_nbLeft.NumberValue = m_paper.LeftMargin;
				m_nbRight.NumberValue = m_paper.RightMargin;
				m_nbTop.NumberValue = m_paper.TopMargin;
				m_nbBottom.NumberValue = m_paper.BottomMargin;
				// Setting Landscape true unchecks the portrait button in the same group box, which
				// also repaints the preview.
				m_rbLandscape.Checked = m_paper.Landscape;

				// Select the correct paper
				for(int i=0; i<m_comboPaperSize.Items.Count; i++)
				{
					PaperSize ps = (PaperSize)m_comboPaperSize.Items[i];
					// The match is by enum name; if PaperName matches no entry, the previous
					// selection is kept.
					if( ps.PaperSizes.ToString() == m_paper.PaperName)
						m_comboPaperSize.SelectedIndex = i;
				}
			}
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// Store everything
			DialogResult = DialogResult.OK;
			m_paper.Landscape = m_rbLandscape.Checked;
			// With no paper selected, PaperName, Width and Height all keep their old values.
			if(m_comboPaperSize.SelectedItem != null)
				m_paper.PaperName = ((PaperSize)(m_comboPaperSize.SelectedItem)).PaperSizes.ToString();
			m_paper.LeftMargin = (float) (decimal) m_nbLeft.NumberValue;
			m_paper.RightMargin = (float)(decimal)m_nbRight.NumberValue;
			m_paper.TopMargin = (float)(decimal)m_nbTop.NumberValue;
			m_paper.BottomMargin = (float)(decimal)m_nbBottom.NumberValue;
			// PaperSize values are millimetres, so they are converted into the paper's unit.
			float conversion = CYNEZA.DocModel.Document.ConvertUnitOfMeasure(UnitOfMeasure.Millimeter, m_paper.UnitOfMeasure);
			// Portrait copies width and height straight across; otherwise they are swapped. For
			// example, a size 210 by 297 converted to millimetres with factor 1 becomes Width 297
			// and Height 210 in landscape.
			if(m_comboPaperSize.SelectedItem != null && m_rbPortrait.Checked)
			{
				m_paper.Width = ((PaperSize)(m_comboPaperSize.SelectedItem)).Width * conversion;
				m_paper.Height = ((PaperSize)(m_comboPaperSize.SelectedItem)).Height * conversion;
			}
			else if(m_comboPaperSize.SelectedItem != null)
			{
				m_paper.Height = ((PaperSize)(m_comboPaperSize.SelectedItem)).Width * conversion;
				m_paper.Width = ((PaperSize)(m_comboPaperSize.SelectedItem)).Height * conversion;
			}

			Close();
		}

		/// <summary>
		/// Sets Cancel explicitly and leaves m_paper untouched.
		/// </summary>
		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void m_samplePanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Starts from 80% of the panel: 150 by 150 gives 120 by 120.
			int w = (int)(m_samplePanel.Width*0.8);
			int h = (int)(m_samplePanel.Height*0.8);

			PaperSize ps = (PaperSize)m_comboPaperSize.SelectedItem;
			if(ps != null)
			{
				// Draw the sample paper
				float ratio = ps.Width/ps.Height;
				// Only one side shrinks by width/height. In portrait with 210 by 297, ratio is
				// about 0.707, so w = (int)(120*0.707) = 84 and h stays 120.
				if(m_rbLandscape.Checked)
				{
					h = (int)(h*ratio);
				}
				else
				{
					w = (int)(w*ratio);
				}

				// Centres the page: (150-84)/2 = 33 and (150-120)/2 = 15.
				int	pageX = (m_samplePanel.Width-w)/2;
				int	pageY = (m_samplePanel.Height-h)/2;

				// Draw the table
				int	marginLeft = (int)(w*(float)((decimal)m_nbLeft.NumberValue)/ps.Width);
				int	marginRight = (int)(w*(float)((decimal)m_nbRight.NumberValue)/ps.Width);
				int	marginTop = (int)(w*(float)((decimal)m_nbTop.NumberValue)/ps.Width);
				int	marginBottom = (int)(w*(float)((decimal)m_nbBottom.NumberValue)/ps.Width);

				// For the hatching
				Brush p_brush	= new SolidBrush(Color.FromKnownColor(KnownColor.Window));
				Brush w_brush	= new SolidBrush(Color.FromKnownColor(KnownColor.AppWorkspace));
				Brush hatch		= new HatchBrush(HatchStyle.WideDownwardDiagonal, Color.Black, Color.FromKnownColor(KnownColor.Window));
				Pen hatch_pen	= new Pen(hatch, 1);

				Pen reg_pen = new Pen(Color.Black, 1);

				// The offset fill is drawn first so the white page drawn next covers all of it
				// except an 8 px shadow to the right and below.
				e.Graphics.FillRectangle(w_brush,8+pageX, 8+pageY, w, h);
				e.Graphics.FillRectangle( p_brush, pageX, pageY, w, h);
				e.Graphics.DrawRectangle( reg_pen, pageX, pageY, w, h);

				e.Graphics.DrawLine(hatch_pen, pageX+marginLeft, pageY+marginTop, pageX+marginLeft, pageY+h-marginBottom);
				e.Graphics.DrawLine(hatch_pen, pageX+marginLeft, pageY+marginTop, pageX+w-marginRight, pageY+marginTop);
				e.Graphics.DrawLine(hatch_pen, pageX+w-marginRight, pageY+marginTop, pageX+w-marginRight, pageY+h-marginBottom);
				e.Graphics.DrawLine(hatch_pen, pageX+marginLeft, pageY+h-marginBottom, pageX+w-marginRight, pageY+h-marginBottom);

				// Clip the region for the drawing of the image.
				Region clip = new Region(new Rectangle(pageX+marginLeft, pageY+marginTop, w-marginLeft-marginRight, h-marginTop-marginBottom));
				e.Graphics.Clip = clip;

				// Print the Bitmaps.
				int y=pageY+marginTop+2;
				// Draws image 0 three times, 35 px apart and 2 px inside the margins; the clip
				// above cuts off anything outside the content area.
				for(int i=0; i<3; i++)
				{
					e.Graphics.DrawImage(m_imageList.Images[0],pageX+marginLeft+2, y);
					y+=35;
				}

				// Free.
				p_brush.Dispose();
				w_brush.Dispose();
				reg_pen.Dispose();
				hatch_pen.Dispose();
				hatch.Dispose();

				// A new Region with no arguments is unbounded, so this removes the clip set above.
				e.Graphics.Clip = new Region();
			}

		}

		/// <summary>
		/// These three handlers only repaint; the preview reads all its values from the controls,
		/// so nothing is stored until OK.
		/// </summary>
		private void m_comboPaperSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_samplePanel.Refresh();
		}

		private void m_rbPortrait_CheckedChanged(object sender, System.EventArgs e)
		{
			m_samplePanel.Refresh();
		}

		private void MarginChanged(object sender, EventArgs e)
		{
			m_samplePanel.Refresh();
		}
	}
}
