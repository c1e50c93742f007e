/*
 * A user control that shows one selection axis as two panels: a banner panel on top that accepts
 * dragged fields and measures, and a scrolling panel below with one TupleLayoutControl per tuple
 * of the axis. The constructor, or the SelectionAxis setter, subscribes to the axis events and
 * then calls Populate to build the tuple controls. After that, the axis events keep the panel in
 * step: a new tuple gets a control and the order is rebuilt, a removed tuple loses its control,
 * and dimension changes are passed to every tuple control. A drop on the banner changes the axis
 * itself rather than the panel.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	internal class AxisLayoutControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel m_bannerPanel;
		private System.Windows.Forms.Panel m_tuplePanel;
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label m_bannerLabel;
		/// <summary>
		/// Axis shown by this control; every event handler and Populate read it, so it is set
		/// before any of them run.
		/// </summary>
		private SelectionAxis m_axis;

		/// <summary> 
		/// Nettoyage des ressources utilisées.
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

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_bannerPanel = new System.Windows.Forms.Panel();
			this.m_bannerLabel = new System.Windows.Forms.Label();
			this.m_tuplePanel = new System.Windows.Forms.Panel();
			this.m_bannerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_bannerPanel
			// 
			this.m_bannerPanel.AllowDrop = true;
			this.m_bannerPanel.BackColor = System.Drawing.Color.Transparent;
			this.m_bannerPanel.Controls.Add(this.m_bannerLabel);
			this.m_bannerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_bannerPanel.Location = new System.Drawing.Point(0, 0);
			this.m_bannerPanel.Name = "m_bannerPanel";
			this.m_bannerPanel.Size = new System.Drawing.Size(273, 20);
			this.m_bannerPanel.TabIndex = 0;
			this.m_bannerPanel.DragOver += new System.Windows.Forms.DragEventHandler(this.m_bannerPanel_DragOver);
			this.m_bannerPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_bannerPanel_DragDrop);
			this.m_bannerPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_bannerPanel_DragEnter);
			// 
			// m_bannerLabel
			// 
			this.m_bannerLabel.AutoSize = true;
			this.m_bannerLabel.Location = new System.Drawing.Point(7, 3);
			this.m_bannerLabel.Name = "m_bannerLabel";
			this.m_bannerLabel.Size = new System.Drawing.Size(90, 13);
			this.m_bannerLabel.TabIndex = 0;
			this.m_bannerLabel.Text = "Drop fields here...";
			// 
			// m_tuplePanel
			// 
			this.m_tuplePanel.AutoScroll = true;
			this.m_tuplePanel.BackColor = System.Drawing.Color.Transparent;
			this.m_tuplePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tuplePanel.Location = new System.Drawing.Point(0, 20);
			this.m_tuplePanel.Name = "m_tuplePanel";
			this.m_tuplePanel.Size = new System.Drawing.Size(273, 145);
			this.m_tuplePanel.TabIndex = 1;
			// 
			// AxisLayoutControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.m_tuplePanel);
			this.Controls.Add(this.m_bannerPanel);
			this.Name = "AxisLayoutControl";
			this.Size = new System.Drawing.Size(273, 165);
			this.m_bannerPanel.ResumeLayout(false);
			this.m_bannerPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		internal AxisLayoutControl(SelectionAxis axis)
		{
			// Requis pour la prise en charge du Concepteur Windows Forms 
			//
			InitializeComponent();
			m_axis=axis;
			m_axis.DimensionAdded += new EventHandler(DimensionAdded);
			m_axis.DimensionRemoved += new EventHandler(DimensionRemoved);
			m_axis.TupleAdded += new EventHandler(m_axis_TupleAdded);
			m_axis.TupleRemoved += new EventHandler(m_axis_TupleRemoved);
			m_axis.TupleIndexChanged +=new EventHandler(TupleIndexChanged);
			// The banner prompt depends on the orientation: Column uses string 55, Row uses 56 and
			// any other orientation uses 57, each followed by "...".
			switch (m_axis.Axis)
			{
				case AxisOrientation.Column:
                    m_bannerLabel.Text = CYNEZA.Olap.Tools.NLS.GetString(55) + "...";
					break;
				case AxisOrientation.Row:
                    m_bannerLabel.Text = CYNEZA.Olap.Tools.NLS.GetString(56) + "...";
					break;
				default :
                    m_bannerLabel.Text = CYNEZA.Olap.Tools.NLS.GetString(57) + "...";
					break;
			}
			Populate();
		}

		internal SelectionAxis SelectionAxis
		{
			get
			{
				return m_axis;
			}
			set
			{
				// Handlers are removed from the old axis first, so that axis can no longer change
				// this control. Assigning null leaves the tuple panel as it is and does not call
				// Populate.
				if (m_axis!=null)
				{
					m_axis.DimensionAdded -=new EventHandler(DimensionAdded);
					m_axis.DimensionRemoved-=new EventHandler(DimensionRemoved);
					m_axis.TupleAdded -=new EventHandler(m_axis_TupleAdded);
					m_axis.TupleRemoved -=new EventHandler(m_axis_TupleRemoved);
					m_axis.TupleIndexChanged -=new EventHandler(TupleIndexChanged);
				}
				m_axis=value;
				if (m_axis!=null)
				{
					m_axis.DimensionAdded +=new EventHandler(DimensionAdded);
					m_axis.DimensionRemoved +=new EventHandler(DimensionRemoved);
					m_axis.TupleAdded +=new EventHandler(m_axis_TupleAdded);
					m_axis.TupleRemoved +=new EventHandler(m_axis_TupleRemoved);
					m_axis.TupleIndexChanged +=new EventHandler(TupleIndexChanged);
					Populate();
				}
			}
		}

		private void m_axis_TupleAdded(object sender, EventArgs e)
		{
			this.SuspendLayout();
			// The new tuple is taken to be the last one; with TupleCount 3, index 2 is read.
			SelectionTuple newTuple=m_axis.GetTupleByIndex(m_axis.TupleCount-1);
			TupleLayoutControl tempTuple=new TupleLayoutControl(newTuple);
			m_tuplePanel.Controls.Add(tempTuple);
			ReorderTuples();
			this.ResumeLayout();
			this.Invalidate(true);
		}

		private void m_axis_TupleRemoved(object sender, EventArgs e)
		{
			// The event must carry TupleRemovedArgs. The break stops the loop right after Remove,
			// so the collection is not enumerated again after it has changed.
			TupleRemovedArgs args=(TupleRemovedArgs)e;
			TupleLayoutControl tempControl;
			foreach (Control tempTuple in m_tuplePanel.Controls)
			{
				tempControl=(TupleLayoutControl)tempTuple;
				if (tempControl.Tuple.Equals(args.SelectionTuple))
				{
					m_tuplePanel.Controls.Remove(tempControl);
					break;
				}
			}
		}

		/// <summary>
		/// Rebuilds the panel so its controls follow the axis tuples in reverse index order. For
		/// tuples A, B, C at indexes 0 to 2, the controls are added back as C, B, A. Nothing
		/// happens when the control count and the tuple count differ.
		/// </summary>
		private void ReorderTuples()
		{
			if (m_tuplePanel.Controls.Count!=m_axis.TupleCount)
				return;
			TupleLayoutControl[] tempControl=new TupleLayoutControl[m_axis.TupleCount];
			for (int i=0;i<m_axis.TupleCount;i++)
			{
				tempControl[i]=(TupleLayoutControl)m_tuplePanel.Controls[i];
			}
			m_tuplePanel.Controls.Clear();
			for (int i=m_axis.TupleCount-1;i>=0;i--)
			{
				for (int j=0;j<m_axis.TupleCount;j++)
				{
					if (tempControl[j].Tuple.Equals(m_axis.GetTupleByIndex(i)))
					{
						m_tuplePanel.Controls.Add(tempControl[j]);
						break;
					}
				}
			}
		}

		private void DimensionAdded(object sender,EventArgs e)
		{
			
			// When the panel is empty, one control is built per tuple. Otherwise the new tree is
			// passed to each existing tuple control.
			DimensionAddedArgs args=(DimensionAddedArgs)e;
			if (m_tuplePanel.Controls.Count==0)
			{
				for (int i=0;i<m_axis.TupleCount;i++)
				{
					TupleLayoutControl tupleControl=new TupleLayoutControl(m_axis.GetTupleByIndex(i));
					m_tuplePanel.Controls.Add(tupleControl);
				}
				return ;
			}
			TupleLayoutControl tempControl;
			foreach (Control tempTuple in m_tuplePanel.Controls)
			{
				tempControl=(TupleLayoutControl)tempTuple;
				tempControl.AddDimension(args.SelectionTree);
			}
		}

		private void DimensionRemoved(object sender, EventArgs e)
		{
			// Removal events must also carry DimensionAddedArgs; only its SelectionTree is read.
			DimensionAddedArgs args=(DimensionAddedArgs)e;
			TupleLayoutControl tempControl;
			foreach (Control tempTuple in m_tuplePanel.Controls)
			{
				tempControl=(TupleLayoutControl)tempTuple;
				tempControl.RemoveDimension(args.SelectionTree);
			}
			// Once the last dimension has left the axis, every tuple control is removed.
			if (m_axis.DimensionCount==0)
				m_tuplePanel.Controls.Clear();
		}

		private void TupleIndexChanged(object sender,EventArgs e)
		{
			// Each tuple control is invalidated along with its children, so every one of them
			// repaints after the index change.
			this.Invalidate(true);
			foreach (Control tempTuple in m_tuplePanel.Controls)
			{
				tempTuple.Invalidate(true);
			}
		}
		internal SelectionAxis Axis
		{
			get
			{
				return m_axis;
			}
		}

		/// <summary>
		/// Empties the tuple panel only; the axis and the event subscriptions are left untouched.
		/// </summary>
		internal void Clear()
		{
			m_tuplePanel.Controls.Clear();
		}

		/// <summary>
		/// Discards all tuple controls and builds a new one for each tuple, in index order.
		/// </summary>
		private void Populate()
		{
			m_tuplePanel.Controls.Clear();
			for (int i=0;i<m_axis.TupleCount;i++)
			{
				TupleLayoutControl tupleControl=new TupleLayoutControl(m_axis.GetTupleByIndex(i));
				m_tuplePanel.Controls.Add(tupleControl);
			}
			this.Invalidate(true);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Repaints after a resize so the border drawn in OnPaint follows the new size.
			this.Invalidate();
		}



		private void m_bannerPanel_DragEnter(object sender, System.Windows.Forms.DragEventArgs drgevent)
		{
			// Copy is offered only for a SelectionTree or a DragMeasure. For any other data the
			// effect keeps its default of None, so DragDrop does not fire.
			if (drgevent.Data.GetDataPresent(typeof(SelectionTree)) || drgevent.Data.GetDataPresent(typeof(DragMeasure)))
			{
				drgevent.Effect=DragDropEffects.Copy;
			}
		}

		private void m_bannerPanel_DragOver(object sender, System.Windows.Forms.DragEventArgs drgevent)
		{
			if (drgevent.Data.GetDataPresent(typeof(SelectionTree)) || drgevent.Data.GetDataPresent(typeof(DragMeasure)))
			{
				drgevent.Effect=DragDropEffects.Copy;
			}		
		}

		private void m_bannerPanel_DragDrop(object sender, System.Windows.Forms.DragEventArgs drgevent)
		{
			// When both formats are present, the SelectionTree wins.
			if (drgevent.Data.GetDataPresent(typeof(SelectionTree)))
			{
				m_axis.AddDimension((SelectionTree)drgevent.Data.GetData(typeof(SelectionTree)));
			}
			else if (drgevent.Data.GetDataPresent(typeof(DragMeasure)))
			{
				DragMeasure currentMeasure = (DragMeasure)drgevent.Data.GetData(typeof(DragMeasure));
				string msg;
				SelectionList measureSelections;

				// The measure dimension already sits on another axis, so ask before moving it. The
				// selections below are updated only when the user agrees.
				if ((currentMeasure.MeasureDimension.Axis != null) && (!object.ReferenceEquals(currentMeasure.MeasureDimension.Axis, m_axis)) )
				{
					// String 58 asks whether to move the measure; a drop on a slicer axis appends
					// string 59 after a blank line.
					msg = CYNEZA.Olap.Tools.NLS.GetString(58);
					if (m_axis.Axis.Equals(AxisOrientation.Slicer))
					{
						msg = msg + "\n\n" + CYNEZA.Olap.Tools.NLS.GetString(59) + ".";
					}
					
					if (MessageBox.Show(msg, CYNEZA.Olap.Tools.NLS.GetString(60), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
					{
						m_axis.AddDimension(currentMeasure.MeasureDimension);
					}
					else
					{
						return;
					}
					
					// The measure dimension keeps its current selections, and the dropped measure
					// is appended to them.
					measureSelections=currentMeasure.MeasureDimension.GetSelections(false);
					// The first entry is dropped when it is the only one and its unique name
					// contains "DefaultMember", or in any case when the target is the slicer.
					if (((measureSelections.Count == 1)&&(measureSelections.GetByIndex(0).UniqueName.IndexOf("DefaultMember") >= 0))  || (m_axis.Axis == AxisOrientation.Slicer))
					{
						measureSelections.RemoveAt(0);
					}
					
					measureSelections.Add(new SelectionListItem(currentMeasure.MeasureDimension.HierarchyUniqueName,
																currentMeasure.MeasureUniqueName,
																currentMeasure.Caption,
																SelectionState.Selected,
																null));

					currentMeasure.MeasureDimension.SetSelections(measureSelections);
					// The same list is written into the axis's selected tuple, at the position of
					// the measure dimension on this axis.
					m_axis.SelectedTuple.SetList(measureSelections,m_axis.IndexOfDimension(currentMeasure.MeasureDimension));
				}
				else 
				{
					// The measure dimension is on no axis or already on this one, so its selection
					// is replaced by a one-item list holding the dropped measure.
					m_axis.AddDimension(currentMeasure.MeasureDimension);

					SelectionList lst=new SelectionList();

					lst.Add(new SelectionListItem(currentMeasure.MeasureDimension.HierarchyUniqueName,
												  currentMeasure.MeasureUniqueName,
												  currentMeasure.Caption,
												  SelectionState.Selected,
												  null));

					currentMeasure.MeasureDimension.SetSelections(lst);
					m_axis.SelectedTuple.SetList(lst,m_axis.IndexOfDimension(currentMeasure.MeasureDimension));
				}
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Pen tempPen=new Pen(OlapGridAxisControl.SSLabelBorderColor,1);
			Graphics graph=e.Graphics;
			Rectangle tempRect;
			Rectangle r2=e.ClipRectangle;
			// A 1-pixel border is drawn around the clip rectangle, shrunk by one so the right and
			// bottom edges stay inside it; a 273 x 165 clip gives a 272 x 164 rectangle.
			tempRect=new Rectangle(r2.Location,new Size(e.ClipRectangle.Width-1,e.ClipRectangle.Height-1));
			graph.DrawRectangle(tempPen,tempRect);

		}
	}
}
