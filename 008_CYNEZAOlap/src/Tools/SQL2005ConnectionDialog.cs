/*
 * Shows a connection-string helper in a property grid, in a fixed form with OK and Cancel that
 * opens centred on its parent. The public constructor builds the 2005 helper and passes it, with a
 * title, to the protected constructor, which a derived dialog can call with its own helper. The
 * grid writes each edited property straight into the helper, not only on OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.Tools
{
	/// <summary>
	/// Edits a SQL Server 2005 Analysis Services connection string through the typed properties of
	/// SQL2005ConnectionStringHelper in a property grid (SQL2008ConnectionDialog does the same with
	/// its own helper). On OK, ConnectionStringHelper holds the edited string.
	/// </summary>
	internal class SQL2005ConnectionDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// The same instance the grid edits and the ConnectionStringHelper property returns; it is
		/// set once, in the constructor.
		/// </summary>
		private ConnectionStringHelper m_helper;
		private System.Windows.Forms.PropertyGrid m_propertyGrid;
		private System.Windows.Forms.Button m_buttonOK;
		private System.Windows.Forms.Button m_buttonCancel;

		/// <summary>
		/// A null or empty string starts a new connection string (see SQL2005ConnectionStringHelper).
		/// </summary>
		public SQL2005ConnectionDialog(string connectionString)
			: this(new SQL2005ConnectionStringHelper(connectionString), "SQL Server 2005 Analysis Services Connection")
		{
		}

		/// <summary>
		/// InitializeComponent must run first, because m_propertyGrid does not exist until it does
		/// and SelectedObject would fail on a null grid.
		/// </summary>
		protected SQL2005ConnectionDialog(ConnectionStringHelper helper, string title)
		{
			InitializeComponent();
			Text = title;
			m_helper = helper;
			m_propertyGrid.SelectedObject = m_helper;
		}

		/// <summary>
		/// The grid is anchored on all four sides, so it grows with the form while both buttons
		/// stay at the bottom right; AcceptButton and CancelButton map Enter and Esc to the
		/// buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.m_buttonOK = new System.Windows.Forms.Button();
			this.m_buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_propertyGrid
			// 
			this.m_propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_propertyGrid.Location = new System.Drawing.Point(8, 8);
			this.m_propertyGrid.Name = "m_propertyGrid";
			this.m_propertyGrid.Size = new System.Drawing.Size(376, 320);
			this.m_propertyGrid.TabIndex = 0;
			// 
			// m_buttonOK
			// 
			this.m_buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_buttonOK.Location = new System.Drawing.Point(228, 336);
			this.m_buttonOK.Name = "m_buttonOK";
			this.m_buttonOK.Size = new System.Drawing.Size(75, 23);
			this.m_buttonOK.TabIndex = 1;
			this.m_buttonOK.Text = "OK";
			// 
			// m_buttonCancel
			// 
			this.m_buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_buttonCancel.Location = new System.Drawing.Point(309, 336);
			this.m_buttonCancel.Name = "m_buttonCancel";
			this.m_buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.m_buttonCancel.TabIndex = 2;
			this.m_buttonCancel.Text = "Cancel";
			// 
			// SQL2005ConnectionDialog
			// 
			this.AcceptButton = this.m_buttonOK;
			this.CancelButton = this.m_buttonCancel;
			this.ClientSize = new System.Drawing.Size(392, 367);
			this.Controls.Add(this.m_propertyGrid);
			this.Controls.Add(this.m_buttonOK);
			this.Controls.Add(this.m_buttonCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SQL2005ConnectionDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The helper holding the edited connection string.
		/// </summary>
		public ConnectionStringHelper ConnectionStringHelper
		{
			get
			{
				return m_helper;
			}
		}
	}
}
