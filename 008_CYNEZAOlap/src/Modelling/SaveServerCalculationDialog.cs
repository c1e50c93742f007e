/*
 * Asks what to do with a modified calculated member and records the choice as an
 * MdxScriptManager.Action, exposed through SaveAction. Each of the four buttons stores its action
 * and then closes the form. The button captions are markup strings rebuilt from localized title
 * and description texts.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.Modelling
{
	internal class SaveServerCalculationDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private DevComponents.DotNetBar.ButtonX m_saveThis;
		private DevComponents.DotNetBar.ButtonX m_saveAll;
		private DevComponents.DotNetBar.ButtonX m_cancelAll;
		private DevComponents.DotNetBar.ButtonX m_cancelThis;
		/// <summary>
		/// Stays at the enum's default value if the form closes without any button being clicked.
		/// </summary>
		private MdxScriptManager.Action m_action;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.m_saveThis = new DevComponents.DotNetBar.ButtonX();
			this.m_saveAll = new DevComponents.DotNetBar.ButtonX();
			this.m_cancelAll = new DevComponents.DotNetBar.ButtonX();
			this.m_cancelThis = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(69)), ((System.Byte)(98)), ((System.Byte)(135)));
			this.label1.Location = new System.Drawing.Point(9, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(392, 20);
			this.label1.TabIndex = 3;
			this.label1.Text = "The calculated member \'@member\' has been modified";
			// 
			// m_saveThis
			// 
			this.m_saveThis.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_saveThis.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.m_saveThis.Location = new System.Drawing.Point(13, 41);
			this.m_saveThis.Name = "m_saveThis";
			this.m_saveThis.Size = new System.Drawing.Size(502, 37);
			this.m_saveThis.TabIndex = 4;
			this.m_saveThis.Text = "<b><font size=\"10\" color=\"#456287\">Save changes to this member</font></b><br/>\r" +
				"\n<font color=\"black\">Prompt for changes to other calculated members.</font>\r\n " +
				"";
			this.m_saveThis.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.m_saveThis.Click += new System.EventHandler(this.m_saveThis_Click);
			// 
			// m_saveAll
			// 
			this.m_saveAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_saveAll.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.m_saveAll.Location = new System.Drawing.Point(13, 84);
			this.m_saveAll.Name = "m_saveAll";
			this.m_saveAll.Size = new System.Drawing.Size(502, 37);
			this.m_saveAll.TabIndex = 5;
			this.m_saveAll.Text = "<b><font size=\"10\" color=\"#456287\">Save all changes</font></b><br/>\r\n<font color" +
				"=\"black\">Save this member and all other calculated members that have been modifi" +
				"ed.</font>\r\n ";
			this.m_saveAll.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.m_saveAll.Click += new System.EventHandler(this.m_saveAll_Click);
			// 
			// m_cancelAll
			// 
			this.m_cancelAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_cancelAll.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.m_cancelAll.Location = new System.Drawing.Point(13, 170);
			this.m_cancelAll.Name = "m_cancelAll";
			this.m_cancelAll.Size = new System.Drawing.Size(502, 37);
			this.m_cancelAll.TabIndex = 6;
			this.m_cancelAll.Text = "<b><font size=\"10\" color=\"#456287\">Cancel all changes</font></b><br/>\r\n<font col" +
				"or=\"black\">Cancel all changes that have been made in this session.</font>\r\n ";
			this.m_cancelAll.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.m_cancelAll.Click += new System.EventHandler(this.m_cancelAll_Click);
			// 
			// m_cancelThis
			// 
			this.m_cancelThis.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_cancelThis.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.m_cancelThis.Location = new System.Drawing.Point(13, 127);
			this.m_cancelThis.Name = "m_cancelThis";
			this.m_cancelThis.Size = new System.Drawing.Size(502, 37);
			this.m_cancelThis.TabIndex = 7;
			this.m_cancelThis.Text = "<b><font size=\"10\" color=\"#456287\">Cancel changes to this member</font></b><br/" +
				">\r\n<font color=\"black\">Continue prompting for changes to other calculated memb" +
				"ers.</font>\r\n ";
			this.m_cancelThis.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.m_cancelThis.Click += new System.EventHandler(this.m_cancelThis_Click);
			// 
			// SaveServerCalculationDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(527, 226);
			this.ControlBox = false;
			this.Controls.Add(this.m_cancelThis);
			this.Controls.Add(this.m_cancelAll);
			this.Controls.Add(this.m_saveAll);
			this.Controls.Add(this.m_saveThis);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveServerCalculationDialog";
			this.Text = "Save Calculation";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		internal SaveServerCalculationDialog(string name)
		{
			InitializeComponent();
			this.SetUICulture();
			
			// The placeholder is replaced after SetUICulture because that call overwrites the
			// label with the localized text; if that text has no @member, the label stays as it
			// is.
			label1.Text = label1.Text.Replace("@member", name);
		}
		private void SetUICulture()
		{
			this.label1.Text = NLS.GetString(421);
			// Each caption keeps the designer's markup and slots in a localized title and a
			// localized description line.
			this.m_saveThis.Text = "<b><font size=\"10\" color=\"#456287\">" + NLS.GetString(422) + "</font></b><br/>\r\n<font color=\"black\">" + NLS.GetString(423) + "</font>\r\n ";
			this.m_saveAll.Text = "<b><font size=\"10\" color=\"#456287\">" + NLS.GetString(424) + "</font></b><br/>\r\n<font color=\"black\">" + NLS.GetString(425) + "</font>\r\n ";
			this.m_cancelAll.Text = "<b><font size=\"10\" color=\"#456287\">" + NLS.GetString(426) + "</font></b><br/>\r\n<font color=\"black\">" + NLS.GetString(427) + "</font>\r\n ";
			this.m_cancelThis.Text = "<b><font size=\"10\" color=\"#456287\">" + NLS.GetString(428) + "</font></b><br/>\r\n<font color=\"black\">" + NLS.GetString(429) + "</font>\r\n ";
			this.Text = NLS.GetString(430);
		}

		internal MdxScriptManager.Action SaveAction
		{
			get {return this.m_action;}
		}

		/// <summary>
		/// Each handler stores its action before closing, so SaveAction is already set by the time
		/// the form is gone.
		/// </summary>
		private void m_saveThis_Click(object sender, System.EventArgs e)
		{
			m_action = MdxScriptManager.Action.SaveThis;
			this.Close();
		}

		private void m_saveAll_Click(object sender, System.EventArgs e)
		{
			m_action = MdxScriptManager.Action.SaveAll;
			this.Close();
		}

		private void m_cancelThis_Click(object sender, System.EventArgs e)
		{
			m_action = MdxScriptManager.Action.CancelThis;
			this.Close();
		}

		private void m_cancelAll_Click(object sender, System.EventArgs e)
		{
			m_action = MdxScriptManager.Action.CancelAll;
			this.Close();
		}
	}
}
