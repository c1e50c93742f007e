using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;

namespace CYNEZA.Olap.UI
{
    internal partial class AxisTaskPane : UserControl
    {
        #region Fields (8)

        private System.ComponentModel.IContainer components;
        private ButtonItem m_addTuple;
        /// <summary>
        /// The axis last assigned through SelectionAxis; the layout control is rebound to the same
        /// value.
        /// </summary>
        private SelectionAxis m_axis;
        private ButtonItem m_deleteTuple;
        private System.Windows.Forms.Panel m_panelMiddle;
        private System.Windows.Forms.Panel m_panelTop;
        /// <summary>
        /// Null until SelectionAxis is first set, which is why Clear checks it.
        /// </summary>
        private AxisLayoutControl m_layoutControl;
        private ButtonX m_optionsButton;

        #endregion Fields 
        #region Methods (4)

        // Protected Methods (1) 

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        // Private Methods (1) 

        private void InitializeComponent()
        {
            this.m_panelTop = new System.Windows.Forms.Panel();
            this.m_optionsButton = new DevComponents.DotNetBar.ButtonX();
            this.m_addTuple = new DevComponents.DotNetBar.ButtonItem();
            this.m_deleteTuple = new DevComponents.DotNetBar.ButtonItem();
            this.m_panelMiddle = new System.Windows.Forms.Panel();
            this.m_panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelTop
            // 
            this.m_panelTop.BackColor = System.Drawing.Color.Transparent;
            this.m_panelTop.Controls.Add( this.m_optionsButton );
            this.m_panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panelTop.Location = new System.Drawing.Point( 4, 4 );
            this.m_panelTop.Name = "m_panelTop";
            this.m_panelTop.Size = new System.Drawing.Size( 232, 29 );
            this.m_panelTop.TabIndex = 0;
            // 
            // m_optionsButton
            // 
            this.m_optionsButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_optionsButton.AutoExpandOnClick = true;
            this.m_optionsButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.m_optionsButton.Location = new System.Drawing.Point( 0, 4 );
            this.m_optionsButton.Name = "m_optionsButton";
            this.m_optionsButton.Size = new System.Drawing.Size( 86, 21 );
            this.m_optionsButton.SubItems.AddRange( new DevComponents.DotNetBar.BaseItem[] {
                this.m_addTuple,
                this.m_deleteTuple} );
            this.m_optionsButton.TabIndex = 0;
            this.m_optionsButton.Text = "Subqueries";
            // 
            // m_addTuple
            // 
            this.m_addTuple.Name = "m_addTuple";
            this.m_addTuple.Text = "New subquery";
            this.m_addTuple.Click += new System.EventHandler( this.m_addTuple_Click );
            // 
            // m_deleteTuple
            // 
            this.m_deleteTuple.Name = "m_deleteTuple";
            this.m_deleteTuple.Text = "Delete subquery";
            this.m_deleteTuple.Click += new System.EventHandler( this.m_deleteTuple_Click );
            // 
            // m_panelMiddle
            // 
            this.m_panelMiddle.BackColor = System.Drawing.SystemColors.Window;
            this.m_panelMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelMiddle.Location = new System.Drawing.Point( 4, 33 );
            this.m_panelMiddle.Name = "m_panelMiddle";
            this.m_panelMiddle.Size = new System.Drawing.Size( 232, 203 );
            this.m_panelMiddle.TabIndex = 1;
            // 
            // AxisTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.m_panelMiddle );
            this.Controls.Add( this.m_panelTop );
            this.Name = "AxisTaskPane";
            this.Padding = new System.Windows.Forms.Padding( 4 );
            this.Size = new System.Drawing.Size( 240, 240 );
            this.m_panelTop.ResumeLayout( false );
            this.ResumeLayout( false );
        }

        #endregion Methods 


    }
}
