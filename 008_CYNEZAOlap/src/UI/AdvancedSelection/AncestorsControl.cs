/*
 * A control that chooses which ancestor level an Ancestors function targets, relative to a given
 * tree node. The combo's first entry stands for all ancestors, and entry k stands for the level k
 * steps above the node. A selection change stores the index and the matching level unique name on
 * the function object the caller passed in, and the caller gets that object back through Set.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace CYNEZA.Olap.UI.AdvancedSelection {
	public class AncestorsControl : UserControl {
		private System.ComponentModel.IContainer components;
		private LabelX m_lblLevel;
		private ComboBoxEx m_comboLevels;
		private SelectionTreeNode m_node;
		private CYNEZA.Olap.AdvancedSelection.Ancestors m_function;
		/// <summary>
		/// Set only while the constructor restores the saved selection, so that restoring it does
		/// not rewrite the function's LevelExpression.
		/// </summary>
		private bool m_suppressLevelChange;

		public AncestorsControl(SelectionTreeNode node, CYNEZA.Olap.AdvancedSelection.Ancestors function) {
			InitializeComponent();
			SetUICulture();
			m_node = node;
			m_function = function;

			//
			// populate combo box
			//
			ArrayList levels = Levels;
			m_comboLevels.Items.Add("*** All ancestors ***");
			for (int i = 0; i < levels.Count; i++) {
				m_comboLevels.Items.Add(levels[i]);
			}

			//
			// set selected level
			//
			if (levels.Count > 0) {
				m_suppressLevelChange = true;
				// A saved index beyond the combo's range falls back to 0 and is also written back
				// to the function.
				if (m_function.LevelIndex < m_comboLevels.Items.Count) {
					m_comboLevels.SelectedIndex = m_function.LevelIndex;
				} else {
					m_comboLevels.SelectedIndex = m_function.LevelIndex = 0;
				}
				m_suppressLevelChange = false;
			}
		}

		private void SetUICulture() {
			m_lblLevel.Text = Tools.NLS.GetString(560);
		}


		public ArrayList Levels {
			get {
				ArrayList levels = new ArrayList();
				// Captions are collected nearest parent first. For a Month node under Quarter
				// under Year, this gives Quarter and then Year, so the combo reads All, Quarter,
				// Year.
				for (SelectionTreeNode node = m_node; node.Parent != null; node = node.Parent) {
					levels.Add(node.Parent.LevelCaption);
				}
				return levels;
			}
		}

		public CYNEZA.Olap.AdvancedSelection.Ancestors Set {
			get { return m_function; }
		}

		private void m_comboLevels_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (!m_suppressLevelChange) {
				m_function.LevelIndex = m_comboLevels.SelectedIndex;

				//
				// construct function Level string
				//
				int levelNesting = m_function.LevelIndex;
				SelectionTreeNode node = m_node;
				while (levelNesting > 0 && node.Parent != null) {
					node = node.Parent;
					levelNesting--;
				}
				m_function.LevelExpression = node.LevelUniqueName;
			}
		}

		protected override void Dispose( bool disposing ) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         this.m_lblLevel = new LabelX();
         this.m_comboLevels = new ComboBoxEx();
         this.SuspendLayout();
         // 
         // m_lblLevel
         // 
         this.m_lblLevel.Location = new Point(28, 9);
         this.m_lblLevel.Name = "m_lblLevel";
         this.m_lblLevel.Size = new Size(75, 18);
         this.m_lblLevel.TabIndex = 3;
         this.m_lblLevel.Text = "Level:";
         // 
         // m_comboLevels
         // 
         this.m_comboLevels.DisplayMember = "Text";
         this.m_comboLevels.DrawMode = DrawMode.OwnerDrawFixed;
         this.m_comboLevels.DropDownStyle = ComboBoxStyle.DropDownList;
         this.m_comboLevels.FormattingEnabled = true;
         this.m_comboLevels.Location = new Point(29, 33);
         this.m_comboLevels.Name = "m_comboLevels";
         this.m_comboLevels.Size = new Size(174, 21);
         this.m_comboLevels.TabIndex = 2;
         this.m_comboLevels.SelectedIndexChanged += new System.EventHandler(this.m_comboLevels_SelectedIndexChanged);
         // 
         // AncestorsControl
         // 
         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.Window;
         this.Controls.Add(this.m_lblLevel);
         this.Controls.Add(this.m_comboLevels);
         this.Name = "AncestorsControl";
         this.Size = new Size(228, 145);
         this.ResumeLayout(false);

		}
		#endregion
	}
}
