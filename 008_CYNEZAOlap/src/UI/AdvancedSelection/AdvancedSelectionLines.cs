/*
 * A transparent connector control that paints a tree branch from a top node down to a left, a
 * middle and a right node. The owner sets the four node references, and OnPaint reads their
 * IsSelected flags on each repaint. A branch is drawn black only when both the top node and that
 * branch's node are selected; otherwise it is dark gray. Setting a node does not call Invalidate,
 * so the owner must trigger a repaint when selection changes.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI.AdvancedSelection
{
	public class AdvancedSelectionLines : System.Windows.Forms.UserControl
	{
		private AdvancedSelectionNode m_topNode;
		private AdvancedSelectionNode m_leftNode;
		private AdvancedSelectionNode m_middleNode;
		private AdvancedSelectionNode m_rightNode;
		
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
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
			this.SuspendLayout();
			// AdvancedSelectionLines
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "AdvancedSelectionLines";
			this.Size = new System.Drawing.Size(45, 6);
			this.ResumeLayout(false);

		}
		#endregion

		public AdvancedSelectionLines()
		{
            InitializeComponent();
        }

		public AdvancedSelectionNode TopNode
		{
			get { return m_topNode; }
			set { m_topNode = value; }
		}

		public AdvancedSelectionNode LeftNode
		{
			get { return m_leftNode; }
			set { m_leftNode = value; }
		}

		public AdvancedSelectionNode MiddleNode
		{
			get { return m_middleNode; }
			set { m_middleNode = value; }
		}

		public AdvancedSelectionNode RightNode
		{
			get { return m_rightNode; }
			set { m_rightNode = value; }
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint(e);

			Pen pen = new Pen( Color.DarkGray, 2);
			// Only TopNode is null-checked, so once TopNode is set and selected the other three
			// nodes must be set too. The middle line is vertical at the horizontal centre: at the
			// default width of 45, x = 1 + 44/2 = 23, and it spans the full height.
			if ( m_topNode != null && m_topNode.IsSelected && m_middleNode.IsSelected ) pen.Color = Color.Black;
			e.Graphics.DrawLine(pen, 1 + (this.Width - 1)/2, 0, 1 + (this.Width - 1)/2, this.Height);

			// The one pen is reused, so its colour must be reset to dark gray here, or an earlier
			// black branch would carry over.
			if ( m_topNode != null && m_topNode.IsSelected && m_leftNode.IsSelected ) pen.Color = Color.Black;
			else pen.Color = Color.DarkGray;
			// The left branch is a vertical line at x=7 and a horizontal line at y=Height/2. At
			// height 6 the vertical starts at y=2, one pixel above the 2-wide horizontal, so the
			// corner joins; at width 45 the horizontal runs to x=22.
			e.Graphics.DrawLine(pen, 7, this.Height/2 - 1, 7, this.Height);
			e.Graphics.DrawLine(pen, 7, this.Height/2, (this.Width - 1)/2, this.Height/2);
			
			if ( m_topNode != null && m_topNode.IsSelected && m_rightNode.IsSelected ) pen.Color = Color.Black;
			else pen.Color = Color.DarkGray;
			// This mirrors the left branch: at width 45 the vertical is at x=38 and the horizontal
			// runs back to x=23.
			e.Graphics.DrawLine(pen, this.Width - 7, this.Height/2 - 1, this.Width - 7, this.Height);
			e.Graphics.DrawLine(pen, this.Width - 7, this.Height/2, 1 + (this.Width - 1)/2, this.Height/2);
			
			// A new pen is created on each paint, so it is disposed here to release the GDI
			// handle.
			pen.Dispose();
		}
	}
}
