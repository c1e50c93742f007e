/*
 * Shows a borderless progress dialog while a query runs on a worker thread. OnShown positions the
 * dialog against the docking control and starts a thread that calls the investigator's
 * AsyncExecute. When that returns, DoClose marshals back to the UI thread and closes with OK.
 * Cancel aborts the thread if it is still running, clears the investigator's Executing flag and
 * closes with Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using CYNEZA.Common.Utils;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Summary description for ExecuteDialog.
	/// </summary>
	internal class ExecuteDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private DevComponents.DotNetBar.ButtonX m_btnCancel;
		private System.Windows.Forms.Panel panel1;
		private Thread m_executeThread;
		private Investigator m_investigator;
		private DockingControl m_dockingControl;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExecuteDialog));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
			this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.InitialImage = null;
			this.pictureBox1.Location = new System.Drawing.Point(9, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(41, 40);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(97)))), ((int)(((byte)(151)))));
			this.label1.Location = new System.Drawing.Point(56, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(167, 24);
			this.label1.TabIndex = 1;
			this.label1.Text = "Executing Query...";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnCancel.Location = new System.Drawing.Point(197, 56);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.m_btnCancel);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(285, 84);
			this.panel1.TabIndex = 3;
			// 
			// ExecuteDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(285, 84);
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ExecuteDialog";
			this.ShowInTaskbar = false;
			this.Text = "Execute";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		internal ExecuteDialog(Investigator investigator, DockingControl dockingControl)
		{
			// Kept hidden until OnShown has set its position.
			Visible = false;
			InitializeComponent();
			SetUICulture();
			m_investigator = investigator;
			m_dockingControl = dockingControl;
		}

		void SetUICulture()
		{
			m_btnCancel.Text = NLS.GetString(116);
			label1.Text = NLS.GetString(501)+"...";
		}

		protected override void OnShown(EventArgs e)
		{
			// Offsets by half the control's size minus half the dialog's. A 400 by 300 docking
			// control and this 285 by 84 dialog give an offset of 58 by 108 from the screen point.
			SetDesktopLocation(m_dockingControl.PointToScreen(m_dockingControl.Location).X + m_dockingControl.Width / 2 - Width / 2,
				m_dockingControl.PointToScreen(m_dockingControl.Location).Y + m_dockingControl.Height / 2 - Height / 2);
			base.OnShown(e);
			Visible = true;
			try
			{
				m_executeThread = new Thread(new ThreadStart(DoExecute));
				m_executeThread.Start();
			}
			catch (Exception ex)
			{
				// A failure to create or start the thread is logged but not rethrown, and the
				// dialog stays open.
				Logger.LogError(ex, CYNEZALogLevel.Critical);
			}
		}

		private void DoExecute()
		{
			m_investigator.AsyncExecute();

			DoClose();
		}

		private delegate void DoCloseCallback();

		private void DoClose()
		{
			// Called from the worker thread, so the close is passed to the UI thread; Invoke
			// blocks the worker until it finishes.
			if (this.InvokeRequired)
			{
				DoCloseCallback callback = new DoCloseCallback(DoClose);
				this.Invoke(callback);
				return;
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			if (m_executeThread.IsAlive)
				m_executeThread.Abort();
			m_investigator.Executing = false;
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
