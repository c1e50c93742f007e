/*
 * Asks whether a new element goes before or after the selected one. After is checked at start, and
 * the two radio buttons are kept opposite by their CheckedChanged handlers. OK sets
 * DialogResult.OK and closes, and callers then read Before.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Summary description for InsertElementDialog.
	/// </summary>
	public class InsertElementDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.RadioButton m_before;
		private System.Windows.Forms.RadioButton m_after;
		private System.Windows.Forms.TextBox textBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public InsertElementDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Replaces the designer's English texts with strings looked up from NLS by index.
		/// </summary>
		private void SetUICulture()
		{
			this.Text = NLS.GetString(43);
			textBox1.Text = NLS.GetString(44);
			m_before.Text = NLS.GetString(45);
			m_after.Text = NLS.GetString(46);
			m_btnOK.Text = NLS.GetString(19);
		}

		/// <summary>
		/// True only when Before is checked; it starts false because After is checked by default.
		/// </summary>
		public bool Before
		{ 
			get{ return m_before.Checked; }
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_before = new System.Windows.Forms.RadioButton();
			this.m_after = new System.Windows.Forms.RadioButton();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// m_btnOK
			// 
			this.m_btnOK.Location = new System.Drawing.Point(160, 96);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(80, 24);
			this.m_btnOK.TabIndex = 0;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_before
			// 
			this.m_before.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_before.Location = new System.Drawing.Point(8, 40);
			this.m_before.Name = "m_before";
			this.m_before.Size = new System.Drawing.Size(184, 24);
			this.m_before.TabIndex = 1;
			this.m_before.Text = "Before";
			this.m_before.CheckedChanged += new System.EventHandler(this.m_before_CheckedChanged);
			// 
			// m_after
			// 
			this.m_after.Checked = true;
			this.m_after.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_after.Location = new System.Drawing.Point(8, 64);
			this.m_after.Name = "m_after";
			this.m_after.Size = new System.Drawing.Size(184, 24);
			this.m_after.TabIndex = 2;
			this.m_after.TabStop = true;
			this.m_after.Text = "After";
			this.m_after.CheckedChanged += new System.EventHandler(this.m_after_CheckedChanged);
			// 
			// textBox1
			// 
			this.textBox1.BackColor = System.Drawing.SystemColors.Control;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(5, 7);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(243, 33);
			this.textBox1.TabIndex = 3;
			this.textBox1.Text = "Do you wish to insert the new element before or after the selected element?";
			// 
			// InsertElementDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(250, 127);
			this.ControlBox = false;
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.m_after);
			this.Controls.Add(this.m_before);
			this.Controls.Add(this.m_btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "InsertElementDialog";
			this.ShowInTaskbar = false;
			this.Text = "Insert Element";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult makes ShowDialog return OK to the caller.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Setting the other button re-enters its handler, which assigns this button the value it
		/// already has, so the exchange stops after one round.
		/// </summary>
		private void m_before_CheckedChanged(object sender, System.EventArgs e)
		{
			m_after.Checked = !m_before.Checked;
		}

		private void m_after_CheckedChanged(object sender, System.EventArgs e)
		{
			m_before.Checked = !m_after.Checked;
		}
	}
}
