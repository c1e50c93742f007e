/*
 * Lets the user pick and tune one of five set functions for a selection tree node. Assigning Node
 * builds one editor control per prototype in m_controls (periods to date, ancestors, descendants,
 * parallel period, lag), replaces the matching one with an editor seeded from the node's stored
 * selection, and shows it through SetIndex. The arrow buttons move m_index through the slots.
 * SetIndex swaps the editor into the bottom panel, updates the caption and description, and lets
 * the chosen set configure the tree view. Set and CurrentSet read the function from whichever
 * editor m_index points at.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using CYNEZA.Olap.Tools;
using CYNEZA.Olap.AdvancedSelection;

namespace CYNEZA.Olap.UI.AdvancedSelection
{
	/// <summary>
	/// Summary description for SetControl.
	/// </summary>
	public class SetControl : System.Windows.Forms.UserControl
	{
		#region Properties and variables
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private SelectionTreeNode m_node;

		/// <summary>
		/// One slot per prototype, in the order the Node setter fills them; slot 3 stays null for a
		/// node without a parent.
		/// </summary>
		private System.Windows.Forms.Control[] m_controls = new Control[5];
		#endregion

		public SetControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SetUICulture();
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
			this.label1 = new System.Windows.Forms.Label();
			this.m_treeView = new CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionTreeControl();
			this.m_lblInstructions = new DevComponents.DotNetBar.LabelX();
			this.m_tbPrototype = new System.Windows.Forms.TextBox();
			this.m_btnPrevPrototype = new DevComponents.DotNetBar.ButtonX();
			this.m_btnNextPrototype = new DevComponents.DotNetBar.ButtonX();
			this.m_panelFunction = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(23, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(33, 20);
			this.label1.TabIndex = 6;
			this.label1.Text = "Set";
			// 
			// m_treeView
			// 
			this.m_treeView.BackColor = System.Drawing.SystemColors.Window;
			this.m_treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_treeView.Location = new System.Drawing.Point(27, 33);
			this.m_treeView.Name = "m_treeView";
			this.m_treeView.Size = new System.Drawing.Size(175, 110);
			this.m_treeView.TabIndex = 7;
			// 
			// m_lblInstructions
			// 
			this.m_lblInstructions.Location = new System.Drawing.Point(27, 173);
			this.m_lblInstructions.Name = "m_lblInstructions";
			this.m_lblInstructions.Size = new System.Drawing.Size(183, 74);
			this.m_lblInstructions.TabIndex = 14;
			this.m_lblInstructions.Text = "Select the scenario that is most like your scenario from the examples above then refine the selection using the controls below.";
			this.m_lblInstructions.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_lblInstructions.WordWrap = true;
			// 
			// m_tbPrototype
			// 
			this.m_tbPrototype.BackColor = System.Drawing.SystemColors.Window;
			this.m_tbPrototype.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_tbPrototype.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_tbPrototype.Location = new System.Drawing.Point(55, 151);
			this.m_tbPrototype.Name = "m_tbPrototype";
			this.m_tbPrototype.ReadOnly = true;
			this.m_tbPrototype.Size = new System.Drawing.Size(119, 13);
			this.m_tbPrototype.TabIndex = 13;
			this.m_tbPrototype.Text = "Periods to Date";
			this.m_tbPrototype.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// m_btnPrevPrototype
			// 
			this.m_btnPrevPrototype.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnPrevPrototype.Location = new System.Drawing.Point(27, 146);
			this.m_btnPrevPrototype.Name = "m_btnPrevPrototype";
			this.m_btnPrevPrototype.Size = new System.Drawing.Size(22, 21);
			this.m_btnPrevPrototype.TabIndex = 11;
			this.m_btnPrevPrototype.Text = "<";
			this.m_btnPrevPrototype.Click += new System.EventHandler(this.m_btnPrevPrototype_Click);
			// 
			// m_btnNextPrototype
			// 
			this.m_btnNextPrototype.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnNextPrototype.Location = new System.Drawing.Point(180, 146);
			this.m_btnNextPrototype.Name = "m_btnNextPrototype";
			this.m_btnNextPrototype.Size = new System.Drawing.Size(22, 21);
			this.m_btnNextPrototype.TabIndex = 12;
			this.m_btnNextPrototype.Text = ">";
			this.m_btnNextPrototype.Click += new System.EventHandler(this.m_btnNextPrototype_Click);
			// 
			// m_panelFunction
			// 
			this.m_panelFunction.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_panelFunction.Location = new System.Drawing.Point(0, 255);
			this.m_panelFunction.Name = "m_panelFunction";
			this.m_panelFunction.Size = new System.Drawing.Size(230, 145);
			this.m_panelFunction.TabIndex = 15;
			// 
			// SetControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.m_panelFunction);
			this.Controls.Add(this.m_lblInstructions);
			this.Controls.Add(this.m_tbPrototype);
			this.Controls.Add(this.m_btnPrevPrototype);
			this.Controls.Add(this.m_btnNextPrototype);
			this.Controls.Add(this.m_treeView);
			this.Controls.Add(this.label1);
			this.Name = "SelectionControl";
			this.Size = new System.Drawing.Size(230, 400);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void SetUICulture()
		{
			m_lblInstructions.Text   = NLS.GetString(542);
		}

		public SelectionTreeNode Node
		{
			get
			{
				return m_node;
			}
			set 
			{	
				// Store the selection tree node
				m_node = value;

				// Save forms for each prototype type
				m_controls[0] = new PeriodsToDateControl(m_node, new PeriodsToDate(m_node.UniqueName, m_node.LevelUniqueName));
				m_controls[1] = new AncestorsControl(m_node, new Ancestors(m_node.UniqueName));
				m_controls[2] = new DescendantsControl(m_node, new Descendants(m_node.UniqueName));
				// ParallelPeriod needs the parent's level unique name, so a root node gets no
				// parallel-period editor.
				if (m_node.Parent!=null)
					m_controls[3] = new ParallelPeriodControl(m_node, new ParallelPeriod(m_node.UniqueName, m_node.Parent.LevelUniqueName));
				else
					m_controls[3] = null;
				m_controls[4] = new LagControl(m_node, new Lag(m_node.UniqueName,1));

				// If current node has a selection
				if (m_node.AdvancedSelection != null)
				{
					// Customize the appropriate control based on the selection function
					if (m_node.AdvancedSelection.Set != null)
					{
						// On an exact type match, the stored set's values are copied into a new
						// function of the same type. Its editor replaces the default one in that
						// slot and becomes the shown one.
						if (m_node.AdvancedSelection.Set.GetType() == typeof(PeriodsToDate))
						{
							m_controls[0] = new PeriodsToDateControl(m_node, new PeriodsToDate(m_node.UniqueName, 
								((PeriodsToDate)(m_node.AdvancedSelection.Set)).LevelExpression,
								((PeriodsToDate)(m_node.AdvancedSelection.Set)).LevelIndex));
							SetIndex(0);
						}
						else if (m_node.AdvancedSelection.Set.GetType() == typeof(Ancestors))
						{
							m_controls[1] = new AncestorsControl(m_node, new Ancestors(m_node.UniqueName, 
								((Ancestors)(m_node.AdvancedSelection.Set)).LevelExpression,
								((Ancestors)(m_node.AdvancedSelection.Set)).LevelIndex));
							SetIndex(1);
						}
						else if (m_node.AdvancedSelection.Set.GetType() == typeof(Descendants))
						{
							m_controls[2] = new DescendantsControl(m_node, new Descendants(m_node.UniqueName, 
								((Descendants)(m_node.AdvancedSelection.Set)).Distance));
							SetIndex(2);
						}
						else if (m_node.AdvancedSelection.Set.GetType() == typeof(ParallelPeriod))
						{
							m_controls[3] = new ParallelPeriodControl(m_node, new ParallelPeriod(m_node.UniqueName, 
								((ParallelPeriod)(m_node.AdvancedSelection.Set)).LevelExpression,
								((ParallelPeriod)(m_node.AdvancedSelection.Set)).Offset, 
								((ParallelPeriod)(m_node.AdvancedSelection.Set)).IncludeSourceMember, 
								((ParallelPeriod)(m_node.AdvancedSelection.Set)).IncludeSet
								));
							SetIndex(3);
						}
						else if (m_node.AdvancedSelection.Set.GetType() == typeof(Lag))
						{
							m_controls[4] = new LagControl(m_node, new Lag(m_node.UniqueName, 
								((Lag)(m_node.AdvancedSelection.Set)).Offset,
								((Lag)(m_node.AdvancedSelection.Set)).IncludeSourceMember, 
								((Lag)(m_node.AdvancedSelection.Set)).IncludeSet));
							SetIndex(4);
						}
					}
					else
						SetIndex(0);
				}
				else
					SetIndex(0);
			}
		}

		/// <summary>
		/// Casts the editor in the current slot to its concrete type to reach its Set; an empty
		/// slot or an unrecognized control gives null.
		/// </summary>
		private Set CurrentSet
		{
			get
			{
				if (m_controls[m_index] == null)
					return null;
				if (m_controls[m_index].GetType() == typeof(PeriodsToDateControl))
					return ((PeriodsToDateControl)m_controls[m_index]).Set;
				else if (m_controls[m_index].GetType() == typeof(AncestorsControl))
					return ((AncestorsControl)m_controls[m_index]).Set;
				else if (m_controls[m_index].GetType() == typeof(DescendantsControl))
					return ((DescendantsControl)m_controls[m_index]).Set;
				else if (m_controls[m_index].GetType() == typeof(ParallelPeriodControl))
					return ((ParallelPeriodControl)m_controls[m_index]).Set;
				else if (m_controls[m_index].GetType() == typeof(LagControl))
					return ((LagControl)m_controls[m_index]).Set;
				return null;
			}
		}

		/// <summary>
		/// Unhooking has to happen before m_index changes, since CurrentSet reads m_index;
		/// otherwise the old set would keep reconfiguring the tree after it is no longer shown.
		/// </summary>
		private void SetIndex(int index)
		{
			// Unhook change event handler on previous control
			if (CurrentSet != null)
				CurrentSet.Change -= new EventHandler(OnSetChange);
			
			// Store location and synchronize views
			m_index = index;
			
			// Hook change event handler on new control
			CurrentSet.Change += new EventHandler(OnSetChange);

			// Add form to panel and modify associated captions
			m_panelFunction.Controls.Clear();
			// Only the selected editor sits in the panel; the others stay in m_controls and keep
			// their edited functions when the user cycles back to them.
			m_panelFunction.Controls.Add(m_controls[m_index]);
			m_tbPrototype.Text = CurrentSet.Caption;
			m_lblInstructions.Text = CurrentSet.Description;
			
			// Configure tree control for set type
			CurrentSet.ConfigureTreeControl(m_treeView);
		}

		/// <summary>
		/// Handles the current set's Change event, so edits made in the editor show in the tree
		/// view at once.
		/// </summary>
		private void OnSetChange(object sender, EventArgs e)
		{
			// Configure tree control for set type
			CurrentSet.ConfigureTreeControl(m_treeView);
		}

		public CYNEZA.Olap.AdvancedSelection.Set Set
		{
			get{return CurrentSet;}
		}

		private System.Windows.Forms.Panel m_panelFunction;
		private CYNEZA.Olap.UI.AdvancedSelection.AdvancedSelectionTreeControl m_treeView;
		/// <summary>
		/// Index of the shown slot in m_controls; starts at 0 and is also changed directly by the
		/// arrow buttons before they call SetIndex.
		/// </summary>
		private int m_index;
		private System.Windows.Forms.TextBox m_tbPrototype;
		private DevComponents.DotNetBar.LabelX m_lblInstructions;
		private DevComponents.DotNetBar.ButtonX m_btnPrevPrototype;
		private DevComponents.DotNetBar.ButtonX m_btnNextPrototype;

		/// <summary>
		/// Steps forward and wraps to 0 when passing the last slot or landing on an empty one: from
		/// 4, the index becomes 5, which exceeds 4, so it becomes 0.
		/// </summary>
		private void m_btnNextPrototype_Click(object sender, System.EventArgs e)
		{
			m_index++;
			if (m_index > m_controls.Length-1 || m_controls[m_index] == null)
				m_index = 0;
			SetIndex(m_index);
		}

		/// <summary>
		/// Steps back, wrapping from 0 to the last slot, then keeps stepping back past empty slots.
		/// On a root node, moving back from 4 reaches 3, which is null, and ends on 2.
		/// </summary>
		private void m_btnPrevPrototype_Click(object sender, System.EventArgs e)
		{
			m_index--;
			if (m_index < 0)
				m_index = m_controls.Length-1;
			while (m_controls[m_index] == null)
				m_index--;
			SetIndex(m_index);
		}
	}
}
