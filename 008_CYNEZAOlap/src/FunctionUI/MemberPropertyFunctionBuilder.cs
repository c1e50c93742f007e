/*
 * Builds the text of a MemberProperty function through a chain of combo boxes: data source, then
 * cube, then dimension, then member, then property. Each step's handler clears and disables the
 * steps after it, or fills and enables the next one. The handlers share one investigator, created
 * on the first cube selection and dropped when the data source changes. An error flag and a prompt
 * message track progress; only a property selection clears the flag. FunctionDefinition then joins
 * the chosen values into the final string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CYNEZA.DocModel;

namespace CYNEZA.Olap.FunctionUI
{
	public class MemberPropertyFunctionBuilder : System.Windows.Forms.UserControl,
		IFunctionBuilder
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox m_comboDataSource;
		private System.Windows.Forms.ComboBox m_comboCube;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox m_comboProperty;
		private System.Windows.Forms.Label label4;
		private CYNEZA.Olap.UI.OlapTreeCombo m_comboMember;
		private System.Windows.Forms.ComboBox m_comboDimension;
		private System.Windows.Forms.Label label5;
		private CYNEZA.DocModel.DocElement m_textObj;
		private Investigator m_investigator;
		private ArrayList m_dimensions = new ArrayList();
		/// <summary>
		/// True until a property is selected; the data source, cube, dimension and member handlers
		/// each set it back to true.
		/// </summary>
		private bool m_inError;
		/// <summary>
		/// Tells the user which step to complete next; the data source, cube, dimension and member
		/// handlers each overwrite it.
		/// </summary>
		private string m_message = "OK";

		public MemberPropertyFunctionBuilder(CYNEZA.DocModel.DocElement textObj) 
		{
			m_textObj = textObj;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Every combo after the data source starts disabled and is enabled only when the step
			// before it has a selection.
			m_comboCube.Enabled = false;
			m_comboDimension.Enabled = false;
			m_comboMember.Enabled = false;
			m_comboProperty.Enabled = false;

			CYNEZA.DocModel.IDataSourceCollection ds 
				= textObj.Section.Document.DataSources;
			// Only OlapDataSource entries of the document are offered; any other kind of data
			// source is skipped.
			for(int i = 0; i < ds.Count; i++)
			{
				if(ds.GetByIndex(i) is OlapDataSource)
					m_comboDataSource.Items.Add(ds.GetByIndex(i));
			}
			// Nothing is selected yet, so the builder starts in error.
			m_inError = true;
		}

		#region IFunctionBuilder Members

		public bool InError
		{
			get
			{
				return m_inError;
			}
		}

		public string Message
		{
			get
			{
				return m_message;
			}
		}

		/// <summary>
		/// Read only when InError is false. Each SelectedItem used here must be set, or ToString
		/// throws. Output shape: fn{MemberProperty("DS", "Cube", "&lt;member MDX&gt;", "Prop", false)}.
		/// </summary>
		public string FunctionDefinition
		{
			get
			{
				string def = "fn{MemberProperty(";
				def = def + "\"" + m_comboDataSource.SelectedItem.ToString() + "\"";
				def = def + ", \"" + m_comboCube.SelectedItem.ToString() + "\"";

				//AddCalculatedMember is temporarily set to false so that the 
				//MDX is constructed correctly.  It makes little sense to have a
				//calculated member here because you'd get its value rather than a
				//property on it.

				bool add = m_comboMember.SelectionTree.AddCalculatedMembers;
				m_comboMember.SelectionTree.AddCalculatedMembers = false;
				def = def + ", \"" + m_comboMember.SelectionTree.GetSelectionMDX(false, false, false) + "\"";
				// Restores the tree's own setting, so reading this property leaves the member tree
				// as it found it.
				m_comboMember.SelectionTree.AddCalculatedMembers = add;

				def = def + ", \"" + m_comboProperty.SelectedItem.ToString() + "\", false";

				def += ")}";
				return def;
			}
		}

		public string Description
		{
			get
			{
				return "Returns the value of a specified cell.";
			}
		}

		#endregion

		private void m_comboDataSource_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A new data source invalidates the cube list and the investigator; the next cube
			// selection then builds a fresh investigator from the new source.
			m_comboCube.Items.Clear();
			m_investigator = null;
			m_inError = true;
			m_message = "You must select a cube.";
			if(m_comboDataSource.SelectedIndex >= 0) 
			{
				m_comboCube.Enabled = true;
				string[] cubes;
				string temp = ((IDataSource)m_comboDataSource.SelectedItem).GetInfo("cubes");
				// The cube names arrive as one '|'-joined string, so a value of "A|B" becomes the
				// two items "A" and "B".
				cubes = temp.Split(new char[] {'|'});
				m_comboCube.Items.AddRange(cubes);
			} 
			else
				m_comboCube.Enabled = false;
		}

		private void m_comboCube_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_inError = true;
			m_message = "You must select a dimension.";
			if(m_comboCube.SelectedIndex >= 0) 
			{
				m_comboDimension.Enabled = true;
				// The investigator is created once, from the data source selected at that moment,
				// and reused for every later cube change until the data source changes.
				if(m_investigator == null)
				{
					OlapDataSource ds = (OlapDataSource)m_comboDataSource.SelectedItem;	
					m_investigator = ds.GetInvestigator();
				}

				// The cube is assigned before the dimension list is read, so the loop below reads
				// from the investigator after it has been pointed at the new cube.
				m_investigator.Cube = (string)m_comboCube.SelectedItem;

				m_comboDimension.Items.Clear();
				for(int i = 0; i < m_investigator.DimensionCount; i++)
				{
					// Each dimension is switched to single selection before it is listed, so the
					// member combo can yield only one member.
					m_investigator.GetDimension(i).SingleSelect = true;
					m_comboDimension.Items.Add(m_investigator.GetDimension(i));
				}
			} 
			else
			{
				m_comboDimension.Enabled = false;
				// With no cube selected, the member and property steps are emptied and disabled as
				// well.
				m_comboMember.SelectionTree = null;
				m_comboMember.Enabled = false;
				m_comboProperty.Items.Clear();
				m_comboProperty.Enabled = false;
			}
		}

		private void m_comboDimension_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_inError = true;
			m_message = "You must select a Member.";
			if(m_comboDimension.SelectedIndex >= 0) 
			{
				m_comboMember.Enabled = true;
				// The member combo is bound to the dimension tree picked from the list, and single
				// selection is enforced again on that tree.
				m_comboMember.SelectionTree = (SelectionTree)m_comboDimension.SelectedItem;	
				m_comboMember.SelectionTree.SingleSelect = true;
			} 
			else
			{
				m_comboMember.Enabled = false;
				m_comboProperty.Items.Clear();
				m_comboProperty.Enabled = false;
			}
		}

		private void m_comboMember_Change(object sender, System.EventArgs e)
		{
			m_inError = true;
			m_message = "You must select a Property.";

			// This is done to ensure we always just get the name of the member (if
			// it's at a level we can provide properties for.

			bool add = m_comboMember.SelectionTree.AddCalculatedMembers;
			m_comboMember.SelectionTree.AddCalculatedMembers = false;
			string mdx = m_comboMember.SelectionTree.GetSelectionMDX(false, false, false);
			m_comboMember.SelectionTree.AddCalculatedMembers = add;

			// The property list is rebuilt on every member change, so properties from an earlier
			// member never remain.
			m_comboProperty.Items.Clear();
			// When the member MDX contains "DefaultMember", the property combo stays empty and
			// disabled; otherwise properties are looked up by cube name and member MDX.
			if(mdx.IndexOf("DefaultMember") < 0)
			{
				m_comboProperty.Enabled = true;

				OlapDataSource ds = (OlapDataSource)m_investigator.DataSource;
				SortedList properties = ds.GetMemberProperties(m_comboCube.SelectedItem.ToString(), mdx);
				if(properties != null)
				{
					for(int i = 0; i < properties.Count; i++)
					{
						// Only the keys of the returned SortedList are shown, so the properties
						// appear in key order.
						m_comboProperty.Items.Add(properties.GetKey(i));
					}
				}
			}
			else
			{
				m_comboProperty.Enabled = false;
			}
		}

		private void m_comboProperty_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// This is the only place that clears the error flag; m_message keeps its last prompt.
			if(m_comboProperty.SelectedIndex >= 0) 
				m_inError = false;
			else
				m_inError = true;
		}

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
      this.m_comboDataSource = new System.Windows.Forms.ComboBox();
      this.m_comboCube = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.m_comboProperty = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.m_comboDimension = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.m_comboMember = new CYNEZA.Olap.UI.OlapTreeCombo();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(8, 10);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(70, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Data Source:";
      // 
      // m_comboDataSource
      // 
      this.m_comboDataSource.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_comboDataSource.FormattingEnabled = true;
      this.m_comboDataSource.Location = new System.Drawing.Point(115, 6);
      this.m_comboDataSource.Name = "m_comboDataSource";
      this.m_comboDataSource.Size = new System.Drawing.Size(222, 21);
      this.m_comboDataSource.TabIndex = 1;
      this.m_comboDataSource.SelectedIndexChanged += new System.EventHandler(this.m_comboDataSource_SelectedIndexChanged);
      // 
      // m_comboCube
      // 
      this.m_comboCube.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_comboCube.FormattingEnabled = true;
      this.m_comboCube.Location = new System.Drawing.Point(115, 38);
      this.m_comboCube.Name = "m_comboCube";
      this.m_comboCube.Size = new System.Drawing.Size(222, 21);
      this.m_comboCube.TabIndex = 3;
      this.m_comboCube.SelectedIndexChanged += new System.EventHandler(this.m_comboCube_SelectedIndexChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(8, 44);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(66, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Cube Name:";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(8, 106);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(79, 13);
      this.label3.TabIndex = 8;
      this.label3.Text = "Member Name:";
      // 
      // m_comboProperty
      // 
      this.m_comboProperty.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_comboProperty.FormattingEnabled = true;
      this.m_comboProperty.Location = new System.Drawing.Point(115, 133);
      this.m_comboProperty.Name = "m_comboProperty";
      this.m_comboProperty.Size = new System.Drawing.Size(222, 21);
      this.m_comboProperty.TabIndex = 11;
      this.m_comboProperty.SelectedIndexChanged += new System.EventHandler(this.m_comboProperty_SelectedIndexChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(8, 137);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(80, 13);
      this.label4.TabIndex = 10;
      this.label4.Text = "Property Name:";
      // 
      // m_comboDimension
      // 
      this.m_comboDimension.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_comboDimension.FormattingEnabled = true;
      this.m_comboDimension.Location = new System.Drawing.Point(115, 70);
      this.m_comboDimension.Name = "m_comboDimension";
      this.m_comboDimension.Size = new System.Drawing.Size(222, 21);
      this.m_comboDimension.TabIndex = 14;
      this.m_comboDimension.SelectedIndexChanged += new System.EventHandler(this.m_comboDimension_SelectedIndexChanged);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(8, 74);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(90, 13);
      this.label5.TabIndex = 13;
      this.label5.Text = "Dimension Name:";
      // 
      // m_comboMember
      // 
      this.m_comboMember.FastFind = true;
      this.m_comboMember.Location = new System.Drawing.Point(115, 102);
      this.m_comboMember.Name = "m_comboMember";
      this.m_comboMember.SelectionTree = null;
      this.m_comboMember.Size = new System.Drawing.Size(222, 20);
      this.m_comboMember.TabIndex = 12;
      this.m_comboMember.Text = "olapTreeCombo1";
      this.m_comboMember.TreeHeight = 120;
      this.m_comboMember.Change += new System.EventHandler(this.m_comboMember_Change);
      // 
      // MemberPropertyFunctionBuilder
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_comboDimension);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.m_comboMember);
      this.Controls.Add(this.m_comboProperty);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.m_comboCube);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.m_comboDataSource);
      this.Controls.Add(this.label1);
      this.Name = "MemberPropertyFunctionBuilder";
      this.Size = new System.Drawing.Size(350, 250);
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion
	}
}
