/*
 * Lets the user edit a ChartStyle through three tabs. On the Presets tab, bar, line and pie preset
 * controls are stacked vertically, and choosing one deselects the other two. The Axis/Chart tab
 * shows the style itself in a PropertyGrid. The Elements tab hosts an element editor loaded from
 * the style's ChartElements. Apply either applies the chosen preset to the style and reloads the
 * editor, or commits the editor's changes, depending on the tab that is open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CYNEZA.DocModel.DocTable;

namespace CYNEZA.DocModel.Charts
{
	public class ChartDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Panel m_elementPanel;
		private CYNEZA.DocModel.DocTable.ChartStyle m_chartStyle;
		private System.Windows.Forms.Button m_btnApply;
		private System.Windows.Forms.TabControl m_tabControl;
		private System.Windows.Forms.TabPage tpPresets;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		
		private System.Windows.Forms.ImageList m_imageListPresets;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.ComponentModel.IContainer components;
		private BarChartPresetControl m_bars;
		private LineChartPresetControl m_lines;
		private System.Windows.Forms.TabPage tpElements ;
		private System.Windows.Forms.TabPage tpAxis;
		private System.Windows.Forms.PropertyGrid m_propertyGridOptions;
		private PieChartPresetControl m_pies;
		
		/// <summary>
		/// Created with the form and placed on the Elements tab by the constructor; its Elements
		/// come from the ChartStyle setter.
		/// </summary>
		ChartElementControl m_elementControl = new ChartElementControl();
		
		public ChartDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_elementPanel.Controls.Add(m_elementControl);

			// Running top offset, so each preset control sits directly below the previous one; if
			// the bar control is 120 pixels high, the line control starts at y=120.
			int nextY = 0;
			m_bars = new BarChartPresetControl();
			m_bars.Selected +=new EventHandler(OnBarPresetSelected);
			tpPresets.Controls.Add(m_bars);
			m_bars.Location = new Point(0,nextY);
			nextY += m_bars.Height;

			m_lines = new LineChartPresetControl();
			m_lines.Selected +=new EventHandler(OnLinePresetSelected);
			tpPresets.Controls.Add(m_lines);
			m_lines.Location = new Point(0,nextY);
			nextY += m_lines.Height;

			m_pies = new PieChartPresetControl();
			m_pies.Selected +=new EventHandler(OnPiePresetSelected);
			tpPresets.Controls.Add(m_pies);
			m_pies.Location = new Point(0,nextY);
			nextY += m_pies.Height;
		}

	public	ChartStyle ChartStyle
		{
			get{ return m_chartStyle; }
			// A null style clears the property grid but leaves the element editor showing the
			// previous elements.
			set
			{
				m_chartStyle = value;
				if( m_chartStyle != null )
				{
					m_elementControl.Elements = m_chartStyle.ChartElements;
				}
				m_propertyGridOptions.SelectedObject = m_chartStyle;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartDialog));
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_elementPanel = new System.Windows.Forms.Panel();
			this.m_btnApply = new System.Windows.Forms.Button();
			this.m_tabControl = new System.Windows.Forms.TabControl();
			this.tpPresets = new System.Windows.Forms.TabPage();
			this.tpElements = new System.Windows.Forms.TabPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_imageListPresets = new System.Windows.Forms.ImageList(this.components);
			this.tpAxis = new System.Windows.Forms.TabPage();
			this.m_propertyGridOptions = new System.Windows.Forms.PropertyGrid();
			this.m_tabControl.SuspendLayout();
			this.tpElements.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tpAxis.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnClose
			// 
			this.m_btnClose.Location = new System.Drawing.Point(392, 464);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(96, 24);
			this.m_btnClose.TabIndex = 0;
			this.m_btnClose.Text = "Close";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(496, 464);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(96, 24);
			this.m_btnCancel.TabIndex = 1;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_elementPanel
			// 
			this.m_elementPanel.Location = new System.Drawing.Point(8, 8);
			this.m_elementPanel.Name = "m_elementPanel";
			this.m_elementPanel.Size = new System.Drawing.Size(560, 352);
			this.m_elementPanel.TabIndex = 2;
			// 
			// m_btnApply
			// 
			this.m_btnApply.Location = new System.Drawing.Point(288, 464);
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.Size = new System.Drawing.Size(96, 24);
			this.m_btnApply.TabIndex = 3;
			this.m_btnApply.Text = "Apply";
			this.m_btnApply.Click += new System.EventHandler(this.m_btnApply_Click);
			// 
			// m_tabControl
			// 
			this.m_tabControl.Controls.Add(this.tpPresets);
			this.m_tabControl.Controls.Add(this.tpAxis);
			this.m_tabControl.Controls.Add(this.tpElements);
			this.m_tabControl.Location = new System.Drawing.Point(8, 64);
			this.m_tabControl.Name = "m_tabControl";
			this.m_tabControl.SelectedIndex = 0;
			this.m_tabControl.Size = new System.Drawing.Size(584, 392);
			this.m_tabControl.TabIndex = 4;
			// 
			// tpPresets
			// 
			this.tpPresets.AutoScroll = true;
			this.tpPresets.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tpPresets.Location = new System.Drawing.Point(4, 22);
			this.tpPresets.Name = "tpPresets";
			this.tpPresets.Size = new System.Drawing.Size(576, 366);
			this.tpPresets.TabIndex = 0;
			this.tpPresets.Text = "Presets";
			// 
			// tpElements
			// 
			this.tpElements.Controls.Add(this.m_elementPanel);
			this.tpElements.Location = new System.Drawing.Point(4, 22);
			this.tpElements.Name = "tpElements";
			this.tpElements.Size = new System.Drawing.Size(576, 366);
			this.tpElements.TabIndex = 1;
			this.tpElements.Text = "Elements";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(602, 56);
			this.panel1.TabIndex = 5;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 4);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(40, 40);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(60, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(528, 36);
			this.label1.TabIndex = 0;
			this.label1.Text = "Select from the preset options below or set the attributes of each chart element" +
				" by using the advanced options.";
			// 
			// m_imageListPresets
			// 
			this.m_imageListPresets.ImageSize = new System.Drawing.Size(100, 100);
			this.m_imageListPresets.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListPresets.ImageStream")));
			this.m_imageListPresets.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tpAxis
			// 
			this.tpAxis.Controls.Add(this.m_propertyGridOptions);
			this.tpAxis.Location = new System.Drawing.Point(4, 22);
			this.tpAxis.Name = "tpAxis";
			this.tpAxis.Size = new System.Drawing.Size(576, 366);
			this.tpAxis.TabIndex = 2;
			this.tpAxis.Text = "Axis/Chart";
			// 
			// m_propertyGridOptions
			// 
			this.m_propertyGridOptions.CommandsVisibleIfAvailable = true;
			this.m_propertyGridOptions.HelpVisible = false;
			this.m_propertyGridOptions.LargeButtons = false;
			this.m_propertyGridOptions.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.m_propertyGridOptions.Location = new System.Drawing.Point(8, 40);
			this.m_propertyGridOptions.Name = "m_propertyGridOptions";
			this.m_propertyGridOptions.Size = new System.Drawing.Size(560, 304);
			this.m_propertyGridOptions.TabIndex = 7;
			this.m_propertyGridOptions.Text = "propertyGrid1";
			this.m_propertyGridOptions.ToolbarVisible = false;
			this.m_propertyGridOptions.ViewBackColor = System.Drawing.SystemColors.Window;
			this.m_propertyGridOptions.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// ChartDialog
			// 
			this.AcceptButton = this.m_btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(602, 495);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_btnApply);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ChartDialog";
			this.ShowInTaskbar = false;
			this.Text = "Chart Properties";
			this.m_tabControl.ResumeLayout(false);
			this.tpElements.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tpAxis.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion






		/// <summary>
		/// Close commits only the element editor's changes, so a preset chosen but not applied is
		/// discarded.
		/// </summary>
		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			m_elementControl.Apply();
			Close();
		}

		private void m_btnApply_Click(object sender, System.EventArgs e)
		{
			// Index 0 is the Presets tab, the first page added to the tab control.
			if( m_tabControl.SelectedIndex == 0 )
			{
				Apply();
				// Reloads the editor so the Elements tab shows what the preset produced; this
				// needs ChartStyle to be non-null.
				m_elementControl.Elements = m_chartStyle.ChartElements;
			}
			else
				m_elementControl.Apply();
		}

		/// <summary>
		/// Together with the two handlers below, this keeps exactly one preset control marked as
		/// selected.
		/// </summary>
		private void OnBarPresetSelected(object sender, System.EventArgs e)
		{
			m_bars.IsSelected = true;
			m_lines.IsSelected = false;
			m_pies.IsSelected = false;
		}

		private void OnLinePresetSelected(object sender, System.EventArgs e)
		{
			m_bars.IsSelected = false;
			m_lines.IsSelected = true;
			m_pies.IsSelected = false;
		}

		private void OnPiePresetSelected(object sender, System.EventArgs e)
		{
			m_bars.IsSelected = false;
			m_lines.IsSelected = false;
			m_pies.IsSelected = true;
		}

		/// <summary>
		/// Checks bars, then lines, then pies; if none is selected, the style is left unchanged.
		/// </summary>
		private void Apply()
		{
			if( m_bars.IsSelected )
				m_bars.Apply(m_chartStyle);
			else if( m_lines.IsSelected )
				m_lines.Apply(m_chartStyle);
			else if( m_pies.IsSelected )
				m_pies.Apply(m_chartStyle);
		}
	}
}
