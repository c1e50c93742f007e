/*
 * A user control that lets the user pick a dataset table from the current document section and
 * builds function-definition text for that dataset's slicer-axis dimensions. The constructor walks
 * the section body's element chain and fills the combo with table captions, or warns and sets
 * InError when there are none. Choosing a dataset loads its Investigator dimensions into
 * m_dimensions, which FunctionDefinition later reads, so a dataset must be chosen before the
 * definition is requested. The checkbox decides whether dimensions whose selection MDX still uses
 * .DefaultMember are included.
 */
using System;
using System.Windows.Forms;
using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.Olap.FunctionUI
{
	public class SlicerSelectionFunctionBuilder : System.Windows.Forms.UserControl, IFunctionBuilder
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox m_comboDataset;
		/// <summary>
		/// Stays "OK" unless the constructor finds no dataset tables.
		/// </summary>
		private string m_message = "OK";
		private DocModel.DocElement m_textObj = null;
		private bool m_inError = false;
		/// <summary>
		/// Null until a dataset is chosen in the combo. It is rebuilt on every selection change and
		/// read by FunctionDefinition.
		/// </summary>
		private SelectionTree[] m_dimensions;
		private System.Windows.Forms.CheckBox m_showDefaultMemberCheckBox;
		private System.ComponentModel.IContainer components = null;

		public SlicerSelectionFunctionBuilder(DocModel.DocElement textObj)
		{
			m_textObj = textObj;

			InitializeComponent();

			// The exact type comparison means subclasses of DocTable are not offered as datasets.
			for(DocModel.DocElement docObject = m_textObj.Section.Body; docObject != null; docObject = docObject.Successor)
				if(docObject.GetType() == typeof(DocModel.DocTable.DocTable))
				{
					DocModel.DocTable.DocTable docTable = (DocModel.DocTable.DocTable)docObject;
					this.m_comboDataset.Items.Add(docTable.Caption);
				}

			// The control is still built when this happens. Callers are expected to check InError
			// and Message.
			if(this.m_comboDataset.Items.Count == 0)
			{
				this.m_message = "There are no available datasets in this section!";
				MessageBox.Show(this.m_message, "Warning", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.m_inError = true;
			}
		}

		public bool InError
		{
			get { return m_inError; }
		}
 
		public string Message
		{
			get { return m_message; }
		}

		public string FunctionDefinition
		{
			get 
			{ 
				string funcDefStr = "";
				int dimCount = 0;
				// Reached when no dataset has been chosen yet, in which case an empty string is
				// returned.
				if(m_dimensions == null)
				{
					MessageBox.Show("No query has been specified.");
					return funcDefStr;
				}
				for(int i = 0; i < m_dimensions.Length; i++)
				{
					// Dimensions with no axis, or on any axis other than the slicer, add nothing
					// to the output.
					if(m_dimensions[i].Axis != null && m_dimensions[i].Axis.Axis == AxisOrientation.Slicer)
					{
                  //
                  // because we removed the 'No Items Selected' option from the
                  // crosstab axis selector, this logic became backwards and 
                  // prevented us from accessing the currently selected member
                  // for custom labels.
                  //
						if(m_dimensions[i].GetSelections(false).GetMdx(m_dimensions[i]).IndexOf(".DefaultMember") < 0 ||
						   this.m_showDefaultMemberCheckBox.Checked)
						{
							// Each included dimension adds one line. For example, caption Time and
							// dataset Sales give Time: fn{DimSelection("Sales", "Time")} followed
							// by a newline.
							funcDefStr += m_dimensions[i].Caption + ": ";
							funcDefStr += "fn{DimSelection(";
							funcDefStr += "\"" + this.m_comboDataset.SelectedItem.ToString() + "\"";
							funcDefStr += ", \"" + m_dimensions[i].Caption + "\"";
							funcDefStr += ")}" + "\n";
							dimCount++;
						}
					}
				}
				// Only a warning is shown. The caller still receives whatever was built, which is
				// empty in this case.
				if(dimCount == 0)
				{
					MessageBox.Show("There are currently no dimensions on the fliter axis for the query.");
				}
				return funcDefStr; 
			}
		}

		public string Description
		{
			get 
			{ 
				return "Returns the selected member of the specified dimension from the specified dataset."; 
			}
		}

		private void m_comboDataset_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Walks the section again to find the table whose caption matches the selection. If
			// several tables share that caption, each match overwrites m_dimensions, so the last
			// one wins.
			for(DocModel.DocElement docObject = m_textObj.Section.Body; docObject != null; docObject = docObject.Successor)
				if(docObject.GetType() == typeof(DocModel.DocTable.DocTable))
				{
					DocModel.DocTable.DocTable docTable = (DocModel.DocTable.DocTable)docObject;
					if(docTable.Caption == this.m_comboDataset.SelectedItem.ToString())
					{
						// The table's DataSet must be an Investigator, or the cast throws
						// InvalidCastException.
						Investigator investigator = (Investigator)docTable.DataSet;
						m_dimensions = new SelectionTree[investigator.DimensionCount];
						for(int i = 0; i < investigator.DimensionCount; i++)
						{
							m_dimensions[i] = investigator.GetDimension(i);
						}
					}
					// These per-element settings are overwritten after the loop, so only the final
					// assignment below takes effect.
					this.m_showDefaultMemberCheckBox.Enabled = true;
				}
				else
				{
					this.m_showDefaultMemberCheckBox.Enabled = false;
				}
			
			// The checkbox is enabled only once some table's dimensions have been loaded.
			this.m_showDefaultMemberCheckBox.Enabled = m_dimensions != null;
			if(m_dimensions.Length == 0)
			{
				MessageBox.Show("Unable to load dimensions from the specified dataset.", "Error", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.m_comboDataset = new System.Windows.Forms.ComboBox();
			this.m_showDefaultMemberCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(11, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(78, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Dataset Name:";
			// 
			// m_comboDataset
			// 
			this.m_comboDataset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_comboDataset.FormattingEnabled = true;
			this.m_comboDataset.Location = new System.Drawing.Point(124, 11);
			this.m_comboDataset.Name = "m_comboDataset";
			this.m_comboDataset.Size = new System.Drawing.Size(208, 21);
			this.m_comboDataset.TabIndex = 1;
			this.m_comboDataset.SelectedIndexChanged += new System.EventHandler(this.m_comboDataset_SelectedIndexChanged);
			// 
			// m_showDefaultMemberCheckBox
			// 
			this.m_showDefaultMemberCheckBox.AutoSize = true;
			this.m_showDefaultMemberCheckBox.Checked = true;
			this.m_showDefaultMemberCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_showDefaultMemberCheckBox.Enabled = false;
			this.m_showDefaultMemberCheckBox.Location = new System.Drawing.Point(14, 44);
			this.m_showDefaultMemberCheckBox.Name = "m_showDefaultMemberCheckBox";
			this.m_showDefaultMemberCheckBox.Size = new System.Drawing.Size(255, 17);
			this.m_showDefaultMemberCheckBox.TabIndex = 2;
			this.m_showDefaultMemberCheckBox.Text = "Show dimensions with default member selections";
			this.m_showDefaultMemberCheckBox.UseVisualStyleBackColor = true;
			// 
			// SlicerSelectionFunctionBuilder
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_showDefaultMemberCheckBox);
			this.Controls.Add(this.m_comboDataset);
			this.Controls.Add(this.label1);
			this.Name = "SlicerSelectionFunctionBuilder";
			this.Size = new System.Drawing.Size(350, 250);
			this.Load += new System.EventHandler(this.SlicerSelectionFunctionBuilder_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void SlicerSelectionFunctionBuilder_Load(object sender, System.EventArgs e)
		{
			
		}
	}
}
