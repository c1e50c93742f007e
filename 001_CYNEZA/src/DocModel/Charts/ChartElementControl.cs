/*
 * A WinForms control for editing a set of chart elements: a list shows the elements, and six
 * toggle buttons pick each element's plot type while the matching attributes editor is hosted in a
 * panel. Setting Elements fills the list and selects the first item. The list's selection handler
 * offers to apply unsaved edits from the editor still showing, then binds the newly selected
 * element to the editor for its plot type. The toggle handlers share the m_checking flag so that
 * exactly one button ends up checked. Apply pushes the active editor's edits, then rebuilds the
 * list and restores the selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.DocModel.Charts {
	public class ChartElementControl : UserControl {
		/// <summary>
		/// The list holds these same element references, so editors bound through the list work on
		/// the objects in this array.
		/// </summary>
		private ChartElement[] m_elements;
		private int m_elementIndex;
		/// <summary>
		/// One editor per plot type is created once and reused; the handlers swap the right one
		/// into m_elementPanel and rebind it rather than creating new editors.
		/// </summary>
		private CYNEZA.DocModel.Charts.AreaAttributesControl m_areaAttributes = new AreaAttributesControl();
		private CYNEZA.DocModel.Charts.BarAttributesControl m_barAttributes = new BarAttributesControl();
		private CYNEZA.DocModel.Charts.CylinderAttributesControl m_cylinderAttributes = new CylinderAttributesControl();
		private CYNEZA.DocModel.Charts.LineAttributesControl m_lineAttributes = new LineAttributesControl();
		private CYNEZA.DocModel.Charts.PieAttributesControl m_pieAttributes = new PieAttributesControl();
		private System.Windows.Forms.ListBox m_lbElements;
		private System.Windows.Forms.Label m_label1;
		private System.Windows.Forms.Panel m_elementPanel;
		/// <summary>
		/// Element currently handed to an editor, or null when the list has no selection; toggle
		/// handlers bind whatever this holds, including null.
		/// </summary>
		private ChartElement m_selectedElement;
		private System.Windows.Forms.CheckBox m_cbArea;
		private System.Windows.Forms.CheckBox m_cbBar;
		private System.Windows.Forms.CheckBox m_cbCylinder;
		private System.Windows.Forms.CheckBox m_cbLine;
		private System.Windows.Forms.CheckBox m_cbNone;
		private System.Windows.Forms.CheckBox m_cbPie;
		/// <summary>
		/// Re-entrancy guard: while one toggle handler is setting the other buttons, their
		/// CheckedChanged events fire and must return at once.
		/// </summary>
		private bool m_checking = false;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ChartElementControl() {
			InitializeComponent();
		}

		public ChartElement[] Elements {
			get { return m_elements; }
			// A null array throws at Length below; an empty one leaves the list empty and leaves
			// the buttons as they were.
			set {
				m_elements = value;

				m_lbElements.Items.Clear();
				for(int i=0; i<m_elements.Length; i++) {
					m_lbElements.Items.Add(m_elements[i]);
				}

				if(m_elements.Length > 0) {
					// Items.Clear above dropped the selection, so this assignment raises
					// SelectedIndexChanged, which binds element 0 and checks its button; the
					// switch below then has nothing new to do unless that handler did not run.
					m_lbElements.SelectedIndex = 0;
					switch(m_elements[0].PlotType) {
						case PlotType.None:
							m_cbNone.Checked = true;
							break;
						case PlotType.Line:
							m_cbLine.Checked = true;
							break;
						case PlotType.Area:
							m_cbArea.Checked = true;
							break;
						case PlotType.Pie:
							m_cbPie.Checked = true;
							break;
						case PlotType.Bar:
							m_cbBar.Checked = true;
							break;
						case PlotType.Cylinder:
							m_cbCylinder.Checked = true;
							break;
					}
				}
			}
		}

		public int ElementIndex {
			get { return m_elementIndex; }
			set { m_elementIndex = value; }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CYNEZA.DocModel.Charts.ChartElementControl));
			this.m_lbElements = new System.Windows.Forms.ListBox();
			this.m_label1 = new System.Windows.Forms.Label();
			this.m_elementPanel = new System.Windows.Forms.Panel();
			this.m_cbArea = new System.Windows.Forms.CheckBox();
			this.m_cbBar = new System.Windows.Forms.CheckBox();
			this.m_cbCylinder = new System.Windows.Forms.CheckBox();
			this.m_cbLine = new System.Windows.Forms.CheckBox();
			this.m_cbNone = new System.Windows.Forms.CheckBox();
			this.m_cbPie = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// m_lbElements
			// 
			this.m_lbElements.Location = new System.Drawing.Point(8, 8);
			this.m_lbElements.Name = "m_lbElements";
			this.m_lbElements.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.m_lbElements.Size = new System.Drawing.Size(136, 329);
			this.m_lbElements.TabIndex = 0;
			this.m_lbElements.SelectedIndexChanged += new System.EventHandler(this.m_lbElements_SelectedIndexChanged);
			// 
			// m_label1
			// 
			this.m_label1.Location = new System.Drawing.Point(152, 12);
			this.m_label1.Name = "m_label1";
			this.m_label1.Size = new System.Drawing.Size(56, 16);
			this.m_label1.TabIndex = 1;
			this.m_label1.Text = "Plot Type:";
			// 
			// m_elementPanel
			// 
			this.m_elementPanel.Location = new System.Drawing.Point(152, 40);
			this.m_elementPanel.Name = "m_elementPanel";
			this.m_elementPanel.Size = new System.Drawing.Size(400, 300);
			this.m_elementPanel.TabIndex = 6;
			// 
			// m_cbArea
			// 
			this.m_cbArea.Appearance = System.Windows.Forms.Appearance.Button;
			this.m_cbArea.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbArea.BackgroundImage")));
			this.m_cbArea.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.m_cbArea.Location = new System.Drawing.Point(208, 8);
			this.m_cbArea.Name = "m_cbArea";
			this.m_cbArea.Size = new System.Drawing.Size(24, 24);
			this.m_cbArea.TabIndex = 7;
			this.m_cbArea.CheckedChanged += new System.EventHandler(this.m_cbArea_CheckedChanged);
			// 
			// m_cbBar
			// 
			this.m_cbBar.Appearance = System.Windows.Forms.Appearance.Button;
			this.m_cbBar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.m_cbBar.Image = ((System.Drawing.Image)(resources.GetObject("m_cbBar.Image")));
			this.m_cbBar.Location = new System.Drawing.Point(240, 8);
			this.m_cbBar.Name = "m_cbBar";
			this.m_cbBar.Size = new System.Drawing.Size(24, 24);
			this.m_cbBar.TabIndex = 8;
			this.m_cbBar.CheckedChanged += new System.EventHandler(this.m_cbBar_CheckedChanged);
			// 
			// m_cbCylinder
			// 
			this.m_cbCylinder.Appearance = System.Windows.Forms.Appearance.Button;
			this.m_cbCylinder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbCylinder.BackgroundImage")));
			this.m_cbCylinder.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.m_cbCylinder.Location = new System.Drawing.Point(272, 8);
			this.m_cbCylinder.Name = "m_cbCylinder";
			this.m_cbCylinder.Size = new System.Drawing.Size(24, 24);
			this.m_cbCylinder.TabIndex = 9;
			this.m_cbCylinder.CheckedChanged += new System.EventHandler(this.m_cbCylinder_CheckedChanged);
			// 
			// m_cbLine
			// 
			this.m_cbLine.Appearance = System.Windows.Forms.Appearance.Button;
			this.m_cbLine.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbLine.BackgroundImage")));
			this.m_cbLine.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.m_cbLine.Location = new System.Drawing.Point(304, 8);
			this.m_cbLine.Name = "m_cbLine";
			this.m_cbLine.Size = new System.Drawing.Size(24, 24);
			this.m_cbLine.TabIndex = 10;
			this.m_cbLine.CheckedChanged += new System.EventHandler(this.m_cbLine_CheckedChanged);
			// 
			// m_cbNone
			// 
			this.m_cbNone.Appearance = System.Windows.Forms.Appearance.Button;
			this.m_cbNone.BackColor = System.Drawing.Color.White;
			this.m_cbNone.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.m_cbNone.Location = new System.Drawing.Point(336, 8);
			this.m_cbNone.Name = "m_cbNone";
			this.m_cbNone.Size = new System.Drawing.Size(24, 24);
			this.m_cbNone.TabIndex = 11;
			this.m_cbNone.CheckedChanged += new System.EventHandler(this.m_cbNone_CheckedChanged);
			// 
			// m_cbPie
			// 
			this.m_cbPie.Appearance = System.Windows.Forms.Appearance.Button;
			this.m_cbPie.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbPie.BackgroundImage")));
			this.m_cbPie.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.m_cbPie.Location = new System.Drawing.Point(368, 8);
			this.m_cbPie.Name = "m_cbPie";
			this.m_cbPie.Size = new System.Drawing.Size(24, 24);
			this.m_cbPie.TabIndex = 12;
			this.m_cbPie.CheckedChanged += new System.EventHandler(this.m_cbPie_CheckedChanged);
			// 
			// ChartElementControl
			// 
			this.Controls.Add(this.m_elementPanel);
			this.Controls.Add(this.m_label1);
			this.Controls.Add(this.m_lbElements);
			this.Controls.Add(this.m_cbArea);
			this.Controls.Add(this.m_cbBar);
			this.Controls.Add(this.m_cbCylinder);
			this.Controls.Add(this.m_cbLine);
			this.Controls.Add(this.m_cbNone);
			this.Controls.Add(this.m_cbPie);
			this.Name = "ChartElementControl";
			this.Size = new System.Drawing.Size(560, 352);
			this.ResumeLayout(false);

		}
		#endregion

		private void m_lbElements_SelectedIndexChanged(object sender, System.EventArgs e) {
			// The checked button still reflects the element selected before this change, so the
			// prompt and Apply concern that element's pending edits. None has no editor and never
			// prompts.
			if(m_cbArea.Checked == true) {
				if(m_areaAttributes.Modified == true && MessageBox.Show("Would you like to apply the changes made to the current selection?", "Apply Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					m_areaAttributes.Apply();
				}
			} else if(m_cbBar.Checked == true) {
				if(m_barAttributes.Modified == true && MessageBox.Show("Would you like to apply the changes made to the current selection?", "Apply Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					m_barAttributes.Apply();
				}
			} else if(m_cbCylinder.Checked == true) {
				if(m_cylinderAttributes.Modified == true && MessageBox.Show("Would you like to apply the changes made to the current selection?", "Apply Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					m_cylinderAttributes.Apply();
				}
			} else if(m_cbLine.Checked == true) {
				if(m_lineAttributes.Modified == true && MessageBox.Show("Would you like to apply the changes made to the current selection?", "Apply Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					m_lineAttributes.Apply();
				}
			} else if(m_cbPie.Checked == true) {
				if(m_pieAttributes.Modified == true && MessageBox.Show("Would you like to apply the changes made to the current selection?", "Apply Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					m_pieAttributes.Apply();
				}
			}

			// In MultiExtended mode SelectedIndex gives the first selected item, so only that one
			// element is edited even when several are selected.
			if(m_lbElements.SelectedIndex >= 0) {
				m_selectedElement = (ChartElement)m_lbElements.Items[m_lbElements.SelectedIndex];
				switch(m_selectedElement.PlotType) {
					case PlotType.Area:
						// Setting Checked raises the toggle handler only if the button was not
						// already checked, so the panel swap and binding are repeated here for the
						// case where the plot type matches the previous element's.
						m_cbArea.Checked = true;
						m_elementPanel.Controls.Clear();
						m_areaAttributes.ChartElement = m_selectedElement;
						m_elementPanel.Controls.Add(this.m_areaAttributes);
						break;
					case PlotType.Bar:
						m_cbBar.Checked = true;
						m_elementPanel.Controls.Clear();
						m_barAttributes.ChartElement = m_selectedElement;
						m_elementPanel.Controls.Add(m_barAttributes);
						break;
					case PlotType.Cylinder:
						m_cbCylinder.Checked = true;
						m_elementPanel.Controls.Clear();
						m_cylinderAttributes.ChartElement = m_selectedElement;
						m_elementPanel.Controls.Add(m_cylinderAttributes);
						break;
					case PlotType.Line:
						m_cbLine.Checked = true;
						m_elementPanel.Controls.Clear();
						m_lineAttributes.ChartElement = m_selectedElement;
						m_elementPanel.Controls.Add(m_lineAttributes);
						break;
					case PlotType.None:
						m_cbNone.Checked = true;
						m_elementPanel.Controls.Clear();
						break;
					case PlotType.Pie:
						m_cbPie.Checked = true;
						m_elementPanel.Controls.Clear();
						m_pieAttributes.ChartElement = m_selectedElement;
						m_elementPanel.Controls.Add(m_pieAttributes);
						break;
				}
			} else {
				// With nothing selected the editor in the panel is left as it was; later toggle
				// clicks will bind null.
				m_selectedElement = null;
			}

			m_elementPanel.Refresh();
		}

		/// <summary>
		/// Commits the editor whose button is checked. None has no editor, so the element's
		/// PlotType is set directly instead.
		/// </summary>
		public void Apply() {
			if(m_cbArea.Checked == true) {
				m_areaAttributes.Apply();
			} else if(m_cbBar.Checked == true) {
				m_barAttributes.Apply();
			} else if(m_cbCylinder.Checked == true) {
				m_cylinderAttributes.Apply();
			} else if(m_cbLine.Checked == true) {
				m_lineAttributes.Apply();
			} else if(m_cbNone.Checked == true) {
				if(m_lbElements.SelectedItem != null) {
					((ChartElement)(m_lbElements.SelectedItem)).PlotType = PlotType.None;
				}
			} else if(m_cbPie.Checked == true) {
				m_pieAttributes.Apply();
			}

			// Example: with item 2 selected, Elements resets the selection to 0, ClearSelected
			// drops it to none, then item 2 is reselected. In multi-select mode setting
			// SelectedIndex adds to the selection, so without ClearSelected both 0 and 2 would
			// remain selected. The final change raises SelectedIndexChanged and rebinds the editor
			// to the refreshed element. An index of -1 leaves nothing selected.
			int index = m_lbElements.SelectedIndex;
			Elements = m_elements;
			m_lbElements.ClearSelected();
			m_lbElements.SelectedIndex = index;
		}

		/// <summary>
		/// Each toggle handler forces its own button to Checked and the other five to Unchecked, so
		/// the buttons act as a radio group. Clicking an already checked button unchecks it, raises
		/// this handler, and the handler checks it again, so a button cannot be turned off by
		/// clicking it.
		/// </summary>
		private void m_cbArea_CheckedChanged(object sender, System.EventArgs e) {
			if(m_checking == false) {
				m_checking = true;
				m_cbArea.CheckState = CheckState.Checked;
				m_cbBar.CheckState = CheckState.Unchecked;
				m_cbCylinder.CheckState = CheckState.Unchecked;
				m_cbLine.CheckState = CheckState.Unchecked;
				m_cbNone.CheckState = CheckState.Unchecked;
				m_cbPie.CheckState = CheckState.Unchecked;

				// Switching the plot type here only changes which editor shows the selected
				// element; nothing is written to the element until Apply.
				m_elementPanel.Controls.Clear();
				m_areaAttributes.ChartElement = m_selectedElement;
				m_elementPanel.Controls.Add(m_areaAttributes);
				m_checking = false;
			}
		}

		/// <summary>
		/// Same pattern as the area handler, with the bar editor.
		/// </summary>
		private void m_cbBar_CheckedChanged(object sender, System.EventArgs e) {
			if(m_checking == false) {
				m_checking = true;
				m_cbArea.CheckState = CheckState.Unchecked;
				m_cbBar.CheckState = CheckState.Checked;
				m_cbCylinder.CheckState = CheckState.Unchecked;
				m_cbLine.CheckState = CheckState.Unchecked;
				m_cbNone.CheckState = CheckState.Unchecked;
				m_cbPie.CheckState = CheckState.Unchecked;

				m_elementPanel.Controls.Clear();
				m_barAttributes.ChartElement = m_selectedElement;
				m_elementPanel.Controls.Add(m_barAttributes);
				m_checking = false;
			}
		}

		/// <summary>
		/// Same pattern, with the cylinder editor.
		/// </summary>
		private void m_cbCylinder_CheckedChanged(object sender, System.EventArgs e) {
			if(m_checking == false) {
				m_checking = true;
				m_cbArea.CheckState = CheckState.Unchecked;
				m_cbBar.CheckState = CheckState.Unchecked;
				m_cbCylinder.CheckState = CheckState.Checked;
				m_cbLine.CheckState = CheckState.Unchecked;
				m_cbNone.CheckState = CheckState.Unchecked;
				m_cbPie.CheckState = CheckState.Unchecked;

				m_elementPanel.Controls.Clear();
				m_cylinderAttributes.ChartElement = m_selectedElement;
				m_elementPanel.Controls.Add(m_cylinderAttributes);
				m_checking = false;
			}
		}

		/// <summary>
		/// Same pattern, with the line editor.
		/// </summary>
		private void m_cbLine_CheckedChanged(object sender, System.EventArgs e) {
			if(m_checking == false) {
				m_checking = true;
				m_cbArea.CheckState = CheckState.Unchecked;
				m_cbBar.CheckState = CheckState.Unchecked;
				m_cbCylinder.CheckState = CheckState.Unchecked;
				m_cbLine.CheckState = CheckState.Checked;
				m_cbNone.CheckState = CheckState.Unchecked;
				m_cbPie.CheckState = CheckState.Unchecked;

				m_elementPanel.Controls.Clear();
				m_lineAttributes.ChartElement = m_selectedElement;
				m_elementPanel.Controls.Add(m_lineAttributes);
				m_checking = false;
			}
		}

		/// <summary>
		/// None has no attributes editor, so the panel is only emptied; Apply is what sets the
		/// element's type to None.
		/// </summary>
		private void m_cbNone_CheckedChanged(object sender, System.EventArgs e) {
			if(m_checking == false) {
				m_checking = true;
				m_cbArea.CheckState = CheckState.Unchecked;
				m_cbBar.CheckState = CheckState.Unchecked;
				m_cbCylinder.CheckState = CheckState.Unchecked;
				m_cbLine.CheckState = CheckState.Unchecked;
				m_cbNone.CheckState = CheckState.Checked;
				m_cbPie.CheckState = CheckState.Unchecked;

				m_elementPanel.Controls.Clear();
				m_checking = false;
			}
		}

		/// <summary>
		/// Same pattern, with the pie editor.
		/// </summary>
		private void m_cbPie_CheckedChanged(object sender, System.EventArgs e) {
			if(m_checking == false) {
				m_checking = true;
				m_cbArea.CheckState = CheckState.Unchecked;
				m_cbBar.CheckState = CheckState.Unchecked;
				m_cbCylinder.CheckState = CheckState.Unchecked;
				m_cbLine.CheckState = CheckState.Unchecked;
				m_cbNone.CheckState = CheckState.Unchecked;
				m_cbPie.CheckState = CheckState.Checked;

				m_elementPanel.Controls.Clear();
				m_pieAttributes.ChartElement = m_selectedElement;
				m_elementPanel.Controls.Add(m_pieAttributes);
				m_checking = false;
			}
		}
	}
}
