/*
 * Lets the user pick a spreading technique for a grid: the combo chooses straight-line or
 * seasonal/profile spreading, and SetControl swaps the matching editor control into the lower
 * panel. SetControl also subscribes to the editor's Changed event so that the Paste button follows
 * the editor's Valid flag. The dialog registers itself with the grid's cell matrix control when
 * constructed and clears that link when finalized. Closing only hides the form, so the same
 * instance can be shown again; the editor is disconnected only when the technique changes or on
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.Modelling.Spreading
{
	internal class SpreadingDialog : Form
	{
		private System.Windows.Forms.Control m_currentControl;
		private CYNEZA.Olap.UI.OlapGridControl m_gridControl;
		/// <summary>
		/// True while InitializeComponent runs, so combo events raised during designer setup don't
		/// build an editor; the constructor clears it before selecting the first technique.
		/// </summary>
		private bool m_init = true;
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.ButtonX m_btnPaste;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label1;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_spreadCombo;
		private System.Windows.Forms.Panel m_controlPanel;
		private DevComponents.Editors.ComboItem S1;
		private DevComponents.Editors.ComboItem S2;

		internal SpreadingDialog(CYNEZA.Olap.UI.OlapGridControl grid)
		{
			InitializeComponent();

			m_init = false;
			
			m_gridControl = grid;
			grid.CellMatrixControl.SpreadingDialog = this;

			// Runs after m_init is cleared and the grid is stored, so the resulting
			// SelectedIndexChanged calls SetControl and builds the straight-line editor first.
			m_spreadCombo.SelectedIndex = 0;
			// Stays disabled until the editor raises Changed while its Valid is true.
			m_btnPaste.Enabled = false;
		}

		~SpreadingDialog()
		{
			if (m_gridControl != null)
			{
				if (m_gridControl.CellMatrixControl.SpreadingDialog.Equals(this))
				{
					m_gridControl.CellMatrixControl.SpreadingDialog = null;
				}
			}
		}

		private void SetControl()
		{
			// Keeps the existing editor when it already matches the selected technique, so
			// reselecting the same entry doesn't replace it with a new instance.
			if (m_currentControl != null)
			{
				switch (m_spreadCombo.SelectedIndex)
				{
					case 0:

						if (m_currentControl.GetType() == typeof(LinearSpreadControl))
						{
							return;
						}
						break;

					case 1:

						if (m_currentControl.GetType() == typeof(ProfileSpreadControl))
						{
							return;
						}
						break;
				}
			}

			// The old editor is unhooked and disconnected before it leaves the panel; for an index
			// other than 0 or 1, the panel is left empty and m_currentControl stays null.
			DisconnectCurrent();
			m_controlPanel.Controls.Clear();

			switch (m_spreadCombo.SelectedIndex)
			{
				case 0: m_currentControl = new LinearSpreadControl(this, m_gridControl);
					((LinearSpreadControl)(m_currentControl)).Changed += new EventHandler(Control_Changed);
					m_controlPanel.Controls.Add(m_currentControl);
					break;

				case 1: m_currentControl = new ProfileSpreadControl(this, m_gridControl);
					((ProfileSpreadControl)(m_currentControl)).Changed += new EventHandler(Control_Changed);
					m_controlPanel.Controls.Add(m_currentControl);
					break;
			}
		}

		private void Control_Changed(object sender, EventArgs args)
		{
			// The exact type test picks which Valid to read; the sender argument is not used.
			if (m_currentControl.GetType() == typeof(LinearSpreadControl))
			{
				m_btnPaste.Enabled = ((LinearSpreadControl)(m_currentControl)).Valid;
			}
			else if (m_currentControl.GetType() == typeof(ProfileSpreadControl))
			{
				m_btnPaste.Enabled = ((ProfileSpreadControl)(m_currentControl)).Valid;
			}
		}

		private void DisconnectCurrent()
		{
			if (m_currentControl != null)
			{
				if (m_currentControl.GetType() == typeof(LinearSpreadControl))
				{
					((LinearSpreadControl)(m_currentControl)).Changed -= new EventHandler(Control_Changed);
					((LinearSpreadControl)(m_currentControl)).Disconnect();
				}
				else if (m_currentControl.GetType() == typeof(ProfileSpreadControl))
				{
					((ProfileSpreadControl)(m_currentControl)).Changed -= new EventHandler(Control_Changed);
					((ProfileSpreadControl)(m_currentControl)).Disconnect();
				}
			}
			// Cleared even when the control matched neither editor type, so the next SetControl
			// always builds a fresh one.
			m_currentControl = null;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
		}

		private void m_spreadCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_init)
			{
				SetControl();
			}
		}

		private void m_btnPaste_Click(object sender, EventArgs e)
		{
			if (m_currentControl.GetType() == typeof(LinearSpreadControl))
			{
				((LinearSpreadControl)m_currentControl).PasteData();
			}

			if (m_currentControl.GetType() == typeof(ProfileSpreadControl))
			{
				((ProfileSpreadControl)m_currentControl).PasteData();
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Cancelling turns the close request into a hide, keeping this instance and its
			// registration with the grid alive for reuse; base still runs so FormClosing
			// subscribers see the cancelled request.
			e.Cancel = true;
			base.OnFormClosing(e);
			this.Hide();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unhooks the editor's Changed handler and calls its Disconnect before the
				// designer components are released.
				DisconnectCurrent();
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_btnPaste = new DevComponents.DotNetBar.ButtonX();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.m_spreadCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.S1 = new DevComponents.Editors.ComboItem();
			this.S2 = new DevComponents.Editors.ComboItem();
			this.m_controlPanel = new System.Windows.Forms.Panel();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnPaste
			// 
			this.m_btnPaste.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnPaste.Location = new System.Drawing.Point(497, 5);
			this.m_btnPaste.Name = "m_btnPaste";
			this.m_btnPaste.Size = new System.Drawing.Size(75, 23);
			this.m_btnPaste.TabIndex = 0;
			this.m_btnPaste.Text = "Paste";
			this.m_btnPaste.Click += new System.EventHandler(this.m_btnPaste_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.m_btnPaste);
			this.panel2.Controls.Add(this.m_spreadCombo);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(584, 32);
			this.panel2.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(98, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Spread Technique:";
			// 
			// m_spreadCombo
			// 
			this.m_spreadCombo.DisplayMember = "Text";
			this.m_spreadCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_spreadCombo.FormattingEnabled = true;
			this.m_spreadCombo.Items.AddRange(new object[] {
            this.S1,
            this.S2});
			this.m_spreadCombo.Location = new System.Drawing.Point(108, 5);
			this.m_spreadCombo.Name = "m_spreadCombo";
			this.m_spreadCombo.Size = new System.Drawing.Size(202, 21);
			this.m_spreadCombo.TabIndex = 2;
			this.m_spreadCombo.SelectedIndexChanged += new System.EventHandler(this.m_spreadCombo_SelectedIndexChanged);
			// 
			// S1
			// 
			this.S1.Text = "Straight Line";
			// 
			// S2
			// 
			this.S2.Text = "Seasonal/Profile";
			// 
			// m_controlPanel
			// 
			this.m_controlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_controlPanel.Location = new System.Drawing.Point(0, 32);
			this.m_controlPanel.Name = "m_controlPanel";
			this.m_controlPanel.Size = new System.Drawing.Size(584, 140);
			this.m_controlPanel.TabIndex = 4;
			// 
			// SpreadingDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 172);
			this.Controls.Add(this.m_controlPanel);
			this.Controls.Add(this.panel2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SpreadingDialog";
			this.ShowInTaskbar = false;
			this.Text = "Spreading";
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
