/*
 * Lays out one selection axis as a flowing strip: a heading image always sits at child index 0,
 * followed by one AxisSettingsControl per dimension on the axis. Assigning Axis rebuilds the
 * children and subscribes to that axis's DimensionAdded and DimensionRemoved events, so the strip
 * follows later changes. OnLayout decides visibility and OnPaint draws separators, a bottom line
 * and, for an empty slicer, a hint text. Drops of a SelectionTree add it to this axis, while drops
 * of a DragMeasure set the measures dimension to that one measure and place it on the slicer axis.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
	internal class AxisSettingsPanel : FlowLayoutPanel
	{
		private System.ComponentModel.IContainer components;

		internal AxisSettingsPanel() 
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// These three styles together make all painting, including the custom OnPaint below,
			// go through a single double-buffered pass.
			SetStyle(ControlStyles.UserPaint, true);		
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);		
			SetStyle(ControlStyles.DoubleBuffer, true);		

			// Set after InitializeComponent so it replaces the designer's SystemColors.Window
			// background.
			this.BackColor = OlapGridControl.BackgroundColor;
			this.AutoSize = true;
			this.AllowDrop = true;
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
			// 
			// AxisSettingsPanel
			// 
			this.SuspendLayout();
			this.BackColor = SystemColors.Window;
			this.Padding = new Padding(0, 0, 0, 2);
			this.Size = new Size(565, 29);
			this.ResumeLayout(false);
		}
		#endregion

		internal void Clear()
		{
			// Index 0 is the heading image and is kept; with four children, indices 3, 2 and 1 are
			// removed in turn.
			while(Controls.Count > 1)
			{
				Controls.RemoveAt(Controls.Count-1);
			}
			PerformLayout();
		}
		private bool m_suppressVisible = false;
		internal bool SuppressVisible
		{
			get
			{
				return m_suppressVisible;
			}
			set
			{
				m_suppressVisible = value;
				// PerformLayout runs OnLayout, which is where the flag actually hides or shows the
				// panel.
				this.PerformLayout();
			}
		}

		private SelectionAxis m_axis;

		internal SelectionAxis Axis
		{
			set 
			{
				// Detach from the previous axis first so its events stop adding or removing
				// controls on this panel.
				if(m_axis != null)
				{
					m_axis.DimensionAdded -= new System.EventHandler(this.SlicerAxis_DimensionAdded);
					m_axis.DimensionRemoved -= new System.EventHandler(this.SlicerAxis_DimensionRemoved);
				}
				
				m_axis = value; 
				// Children are rebuilt from scratch, and the heading image is added first so it
				// lands at index 0, which Clear, the removal handler and OnPaint all skip.
				Controls.Clear();
				if(m_axis != null)
				{
					System.Reflection.Assembly thisExe;
					thisExe = System.Reflection.Assembly.GetExecutingAssembly();
					PictureBox headingImage;
					headingImage = new PictureBox();
					// The orientation chooses an embedded image; any other orientation leaves the
					// heading with no background image.
					switch(m_axis.Axis)
					{
						case AxisOrientation.Column:
							headingImage.BackgroundImage = Image.FromStream(thisExe.GetManifestResourceStream("CYNEZA.Olap.Images.AxisPanelColumn.png"));
							break;
						case AxisOrientation.Row:
							headingImage.BackgroundImage = Image.FromStream(thisExe.GetManifestResourceStream("CYNEZA.Olap.Images.AxisPanelRow.png"));
							break;
						case AxisOrientation.Slicer:
							headingImage.BackgroundImage = Image.FromStream(thisExe.GetManifestResourceStream("CYNEZA.Olap.Images.AxisPanelFilter.png"));
							break;
					}
					headingImage.Padding = new Padding(0);
					headingImage.Size = new System.Drawing.Size(14, 14);
					headingImage.BorderStyle = BorderStyle.None;
					headingImage.BackColor = System.Drawing.Color.Transparent;				
					this.Controls.Add(headingImage);
					// One control per dimension is added; each is built from the axis alone, not
					// from a dimension index.
					for(int i=0; i<m_axis.DimensionCount; i++)
					{
						AxisSettingsControl newAxisSetting = new AxisSettingsControl(m_axis);
						this.Controls.Add(newAxisSetting);
					}
					// Subscribing after the initial build means only later changes come through
					// the handlers.
					m_axis.DimensionAdded += new System.EventHandler(this.SlicerAxis_DimensionAdded);
					m_axis.DimensionRemoved += new System.EventHandler(this.SlicerAxis_DimensionRemoved);
				}
			}
		}

		private void SlicerAxis_DimensionRemoved(object sender, EventArgs e)
		{
			DimensionAddedArgs eArgs = (DimensionAddedArgs) e;
			for(int i=1; i<Controls.Count; i++)
			{
				// Every child from index 1 is cast to AxisSettingsControl; the first one whose
				// tree is null or equal to the removed tree is dropped, and the return means one
				// control at most is removed for each event.
				if(((AxisSettingsControl)Controls[i]).SelectionTree==null || ((AxisSettingsControl)Controls[i]).SelectionTree.Equals(eArgs.SelectionTree))
				{
					Controls.RemoveAt(i);
					return;
				}
			}
		}

		private void SlicerAxis_DimensionAdded(object sender, EventArgs e)
		{
			DimensionAddedArgs eArgs = (DimensionAddedArgs) e;
			int index = m_axis.IndexOfDimension(eArgs.SelectionTree);
			// The new control is always appended at the end of the flow.
			AxisSettingsControl newAxisSetting = new AxisSettingsControl(m_axis);
			this.Controls.Add(newAxisSetting);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout (levent);
			// Suppression takes precedence over every other case.
			if(m_suppressVisible)
			{
				Visible = false;
			}
			else if(!DesignMode)
			{
				// More than one child means at least one dimension control besides the heading.
				if(Controls.Count > 1)
				{
					Visible = true;
					this.Size = new System.Drawing.Size(this.Width, ClientRectangle.Height);
				}
				else if(m_axis != null && m_axis.Axis == AxisOrientation.Slicer)
				{
					Visible = true;
					this.Height = 22;
				}
				else
				{
					Visible = false;
				}
				// Repaint after any layout change so the separators and hint follow the new child
				// positions.
				Invalidate();
			}
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter (drgevent);
			// Only these two drag types are accepted; for anything else Effect is left unchanged,
			// so no drop is offered.
			if(drgevent.Data.GetDataPresent(typeof(SelectionTree)) || drgevent.Data.GetDataPresent(typeof(DragMeasure)))
			{
				drgevent.Effect = DragDropEffects.Copy;
			}
		}

		protected override void OnDragLeave (EventArgs e)
		{
			base.OnDragLeave (e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if(!DesignMode)
			{
				Pen p;
				if(m_axis != null &&  m_axis.Axis == AxisOrientation.Slicer)
				{
					p = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1);
					e.Graphics.DrawLine(p, ClientRectangle.Left, ClientRectangle.Bottom-2, ClientRectangle.Right, ClientRectangle.Bottom-2);
					p.Dispose();
					p = null;
				}
				// A child count of one means only the heading image is present, so the hint is
				// centered in the client rectangle.
				if(Controls.Count == 1 && m_axis != null && m_axis.Axis == AxisOrientation.Slicer)
				{
					Font f;
					Brush b;
					StringFormat format;
					f = new Font("Segoe", 8.5f);
					b = new SolidBrush(Color.Black);
					format = new StringFormat();
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					e.Graphics.DrawString(NLS.GetString(NLSID.tip_filterYourData), f,b , ClientRectangle, format);
					format.Dispose();
					b.Dispose();
					f.Dispose();
					b = null;
				}
				for(int i=1; i<Controls.Count; i++)
				{
					Point ld = Controls[i].Location;
					// Children whose left edge lies beyond x = 25 get a 4-pixel-wide vertical bar,
					// 6 pixels tall, centered on their mid-height; a child at Y = 3 with height 20
					// gets a bar from 10 to 16.
					if(ld.X > 25)
					{
						Pen pen = new Pen(OlapGridAxisControl.SSLabelBorderColor, 4);
						e.Graphics.DrawLine(pen, Controls[i].Location.X, Controls[i].Location.Y + Controls[i].Height/2-3, Controls[i].Location.X, Controls[i].Location.Y + Controls[i].Height/2+3);
						pen.Dispose();
					}
				}
			}
		}
		protected override void OnDragDrop (DragEventArgs drgevent)
		{
			base.OnDragDrop (drgevent);
			if(drgevent.Data.GetDataPresent(typeof(SelectionTree)))
			{
				SelectionTree st = (SelectionTree) drgevent.Data.GetData(typeof(SelectionTree));
				// Before a tree leaves a row or column axis, its selections are set from that
				// axis's selected tuple at the tree's dimension index.
				if(st.Axis!= null && st.Axis.Axis != AxisOrientation.Slicer)
				{
					st.SetSelections(st.Axis.SelectedTuple.GetList(st.Axis.IndexOfDimension(st)));
				}
				if(st.Axis == null || st.Axis != m_axis)
				{
					// Can't add a dimension to the axis it is already on
					m_axis.AddDimension(st);
				}
			}
			else if(drgevent.Data.GetDataPresent(typeof(DragMeasure)))
			{
				string measure = ((DragMeasure)drgevent.Data.GetData(typeof(DragMeasure))).MeasureUniqueName;
				// The new selection holds just the dropped measure, marked Selected.
				SelectionList selectionList = new SelectionList();
				selectionList.Add(new SelectionListItem(m_axis.Investigator.MeasuresDimension.HierarchyUniqueName, measure, ((DragMeasure)drgevent.Data.GetData(typeof(DragMeasure))).Caption, SelectionState.Selected, null));
				m_axis.Investigator.MeasuresDimension.SetSelections(selectionList);
				// Whichever panel receives the drop, the measures dimension goes to the slicer
				// axis, and it is added only when it is not already there.
				if(m_axis.Investigator.MeasuresDimension.Axis == null || m_axis.Investigator.MeasuresDimension.Axis.Axis != AxisOrientation.Slicer)
				{
					m_axis.Investigator.SlicerAxis.AddDimension(m_axis.Investigator.MeasuresDimension);
				}
			}
		}
	}
}
