using System;
using System.ComponentModel;
using System.Windows.Forms;

using CYNEZA.Olap.AdvancedSelection;

namespace CYNEZA.Olap.UI.AdvancedSelection
{
	/// <summary>
	/// Edits the distance of a Descendants function: how many levels below the node the selected
	/// members lie. 0 selects the leaves under the node.
	/// </summary>
	public class DescendantsControl : System.Windows.Forms.UserControl
	{
		private Descendants m_function;
		/// <summary>
		/// True only while the constructor loads the distance, so the ValueChanged handler does
		/// not write it back to the function.
		/// </summary>
		private bool m_suppressDistanceChange;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.NumericUpDown m_distance;
		private DevComponents.DotNetBar.LabelX m_lblDistance;

		/// <summary>
		/// Edits write straight to the given Descendants object, which Set returns.
		/// </summary>
		public DescendantsControl(SelectionTreeNode node, Descendants function)
		{
			InitializeComponent();

			m_function = function;

			m_suppressDistanceChange = true;
			// A saved distance outside the spinner's range is shown at the nearest bound.
			m_distance.Value = Math.Max(m_distance.Minimum, Math.Min(m_distance.Maximum, m_function.Distance));
			m_suppressDistanceChange = false;
		}

		public Descendants Set
		{
			get{return m_function;}
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_distance = new System.Windows.Forms.NumericUpDown();
			this.m_lblDistance = new DevComponents.DotNetBar.LabelX();
			((System.ComponentModel.ISupportInitialize)(this.m_distance)).BeginInit();
			this.SuspendLayout();
			// 
			// m_distance
			// 
			this.m_distance.Location = new System.Drawing.Point(29, 33);
			this.m_distance.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.m_distance.Name = "m_distance";
			this.m_distance.Size = new System.Drawing.Size(174, 20);
			this.m_distance.TabIndex = 2;
			this.m_distance.ValueChanged += new System.EventHandler(this.m_distance_ValueChanged);
			// 
			// m_lblDistance
			// 
			this.m_lblDistance.Location = new System.Drawing.Point(28, 9);
			this.m_lblDistance.Name = "m_lblDistance";
			this.m_lblDistance.Size = new System.Drawing.Size(175, 18);
			this.m_lblDistance.TabIndex = 3;
			this.m_lblDistance.Text = "Distance (0 = leaves):";
			// 
			// DescendantsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.m_lblDistance);
			this.Controls.Add(this.m_distance);
			this.Name = "DescendantsControl";
			this.Size = new System.Drawing.Size(228, 145);
			((System.ComponentModel.ISupportInitialize)(this.m_distance)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void m_distance_ValueChanged(object sender, System.EventArgs e)
		{
			if (!m_suppressDistanceChange)
				m_function.Distance = (int)m_distance.Value;
		}
	}
}
