/*
 * A small dialog that edits one flag of a SelectionTree. The checkbox starts from the hierarchy's
 * ToggleDrillState, and each change is written back at once, so Close has nothing left to apply
 * and no cancel is offered. Control texts set by the designer are replaced with localized strings
 * fetched by numeric id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace CYNEZA.Olap.UI {
   internal class AdvancedParameterOptionsDialog : System.Windows.Forms.Form {
      private System.ComponentModel.IContainer components;
      private ButtonX m_btnClose;
      private GroupBox groupBox1;
		/// <summary>
		/// This is the caller's own hierarchy object, so edits are visible to the caller
		/// immediately.
		/// </summary>
		private SelectionTree m_hierarchy;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_cbToggleDrillState;

      internal AdvancedParameterOptionsDialog(SelectionTree hierarchy) {
         InitializeComponent();
			m_hierarchy = hierarchy;
			// The hierarchy must be assigned first, because setting Checked can fire the
			// CheckedChanged handler, which writes back to m_hierarchy.
			m_cbToggleDrillState.Checked = m_hierarchy.ToggleDrillState;
			SetUICulture();
      }

		/// <summary>
		/// This has to run after InitializeComponent, or the designer texts would overwrite these
		/// strings.
		/// </summary>
		private void SetUICulture() {
			m_btnClose.Text = Tools.NLS.GetString(178);
			groupBox1.Text = Tools.NLS.GetString(71);
			m_cbToggleDrillState.Text = Tools.NLS.GetString(490);
			this.Text = Tools.NLS.GetString(491);
		}

		private void m_cbToggleDrillState_CheckedChanged(object sender, System.EventArgs e) {
			m_hierarchy.ToggleDrillState = m_cbToggleDrillState.Checked;
		}


		private void m_btnClose_Click(object sender, System.EventArgs e) {
         Close();
      }



      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing ) {
         if (disposing  && components != null) {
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
         this.m_btnClose = new ButtonX();
         this.m_cbToggleDrillState = new DevComponents.DotNetBar.Controls.CheckBoxX();
         this.groupBox1 = new GroupBox();
         this.groupBox1.SuspendLayout();
         this.SuspendLayout();
         // 
         // m_btnClose
         // 
         this.m_btnClose.AccessibleRole = AccessibleRole.PushButton;
         this.m_btnClose.Location = new Point(172, 62);
         this.m_btnClose.Name = "m_btnClose";
         this.m_btnClose.Size = new Size(75, 23);
         this.m_btnClose.TabIndex = 0;
         this.m_btnClose.Text = "Close";
         this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
         // 
         // m_cbToggleDrillState
         // 
         this.m_cbToggleDrillState.Location = new Point(6, 17);
         this.m_cbToggleDrillState.Name = "m_cbToggleDrillState";
         this.m_cbToggleDrillState.Size = new Size(228, 23);
         this.m_cbToggleDrillState.TabIndex = 0;
         this.m_cbToggleDrillState.Text = "Use ToggleDrillState";
			this.m_cbToggleDrillState.CheckedChanged += new System.EventHandler(this.m_cbToggleDrillState_CheckedChanged);
         // 
         // groupBox1
         // 
         this.groupBox1.Controls.Add(this.m_cbToggleDrillState);
         this.groupBox1.ForeColor = Color.DarkSlateBlue;
         this.groupBox1.Location = new Point(6, 7);
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.Size = new Size(240, 46);
         this.groupBox1.TabIndex = 1;
         this.groupBox1.TabStop = false;
         this.groupBox1.Text = "Drilldown";
         // 
         // AdvancedParameterOptionsDialog
         // 
         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new Size(255, 91);
         this.ControlBox = false;
         this.Controls.Add(this.groupBox1);
         this.Controls.Add(this.m_btnClose);
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.Name = "AdvancedParameterOptionsDialog";
         this.ShowInTaskbar = false;
         this.Text = "Advanced Parameter Options";
         this.groupBox1.ResumeLayout(false);
         this.ResumeLayout(false);
		}
		#endregion
	}
}
