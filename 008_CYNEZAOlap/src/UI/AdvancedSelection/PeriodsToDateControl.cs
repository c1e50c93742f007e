/*
 * Lets the user choose which ancestor level of a selection tree node a periods-to-date function
 * runs from. The constructor fills a drop-down with the captions of the node's ancestors, nearest
 * first, and preselects the entry for the function's current LevelIndex. A new choice writes both
 * LevelIndex and the chosen ancestor's unique level name back into the shared PeriodsToDate
 * object, which Set returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CYNEZA.Olap.Tools;
using System.Collections;

namespace CYNEZA.Olap.UI.AdvancedSelection
{
    public class PeriodsToDateControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        private SelectionTreeNode m_node;
        private CYNEZA.Olap.AdvancedSelection.PeriodsToDate m_function;
        /// <summary>
        /// True only while the constructor sets the first selection, so the change handler does not
        /// rewrite the function from its own stored value.
        /// </summary>
        private bool m_suppressLevelChange;

        public PeriodsToDateControl(SelectionTreeNode node, CYNEZA.Olap.AdvancedSelection.PeriodsToDate function)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            SetUICulture();
            m_node = node;
            m_function = function;

            ArrayList levels = Levels;

            for (int i = 0; i < levels.Count; i++)
                m_comboLevels.Items.Add(levels[i]);

            if (levels.Count > 0)
            {
                m_suppressLevelChange = true;
                // LevelIndex is one-based and combo indices are zero-based, so a LevelIndex of 2
                // selects entry 1, the grandparent.
                m_comboLevels.SelectedIndex = m_function.LevelIndex - 1;
                m_suppressLevelChange = false;
            }

        }

        private void SetUICulture()
        {
            m_lblLevel.Text = NLS.GetString(560);
        }

        /// <summary>
        /// Walks from the node's parent up to the root, so entry 0 is the immediate parent; a node
        /// with no parent gives an empty list and leaves the combo empty.
        /// </summary>
        public ArrayList Levels
        {
            get
            {

                ArrayList list = new ArrayList();
                SelectionTreeNode n = m_node;
                while (n.Parent != null)
                {
                    list.Add(n.Parent.LevelCaption);
                    n = n.Parent;
                }
                return list;
            }
        }

        public CYNEZA.Olap.AdvancedSelection.PeriodsToDate Set
        {
            get
            {
                return m_function;
            }
        }

        private void m_comboLevels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_suppressLevelChange)
            {
                m_function.LevelIndex = m_comboLevels.SelectedIndex + 1;
                // Climbs LevelIndex parents, stopping early at the root, so the expression names
                // the ancestor whose caption is shown: entry 0 gives LevelIndex 1 and one step up,
                // to the parent.
                int LevelsToAscend = m_function.LevelIndex;
                SelectionTreeNode n = m_node;
                while (LevelsToAscend > 0 && n.Parent != null)
                {
                    LevelsToAscend--;
                    n = n.Parent;
                }
                m_function.LevelExpression = n.LevelUniqueName;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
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
        private void InitializeComponent()
        {
            this.m_comboLevels = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.m_lblLevel = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // m_comboLevels
            // 
            this.m_comboLevels.DisplayMember = "Text";
            this.m_comboLevels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboLevels.FormattingEnabled = true;
            this.m_comboLevels.Location = new System.Drawing.Point(27, 37);
            this.m_comboLevels.Name = "m_comboLevels";
            this.m_comboLevels.Size = new System.Drawing.Size(174, 21);
            this.m_comboLevels.TabIndex = 0;
            this.m_comboLevels.SelectedIndexChanged += new System.EventHandler(this.m_comboLevels_SelectedIndexChanged);
            // 
            // m_lblLevel
            // 
            this.m_lblLevel.Location = new System.Drawing.Point(26, 13);
            this.m_lblLevel.Name = "m_lblLevel";
            this.m_lblLevel.Size = new System.Drawing.Size(75, 23);
            this.m_lblLevel.TabIndex = 1;
            this.m_lblLevel.Text = "Level:";
            // 
            // PeriodsToDateControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.m_lblLevel);
            this.Controls.Add(this.m_comboLevels);
            this.Name = "PeriodsToDateControl";
            this.Size = new System.Drawing.Size(228, 145);
            this.ResumeLayout(false);

        }
        #endregion

        private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboLevels;
        private DevComponents.DotNetBar.LabelX m_lblLevel;
    }
}
