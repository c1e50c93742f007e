/*
 * Dialog for typing a connection string, checking it and opening a test connection. Each text
 * change parses the string with ConnectionStringHelper, and OK (Close) and Test Connection are
 * enabled only while it reports Valid. Test Connection builds a data source from the text and
 * opens it, then reports the outcome in a message box. After OK the caller reads ConnectionString,
 * or ConnectionStringHelper for a freshly parsed copy.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System;
using System.ComponentModel;
using System.Data;

namespace CYNEZA.Olap.Tools
{
	/// <summary>
	/// Dialog for entering and testing a connection string.
	/// </summary>
	internal class ConnectionStringDialog : System.Windows.Forms.Form
	{
        private IContainer components;
        private DevComponents.DotNetBar.Controls.TextBoxX m_tbConnectionString;
        private DevComponents.DotNetBar.ButtonX m_btnClose;
        private DevComponents.DotNetBar.ButtonX m_btnCancel;
        private DevComponents.DotNetBar.ButtonX m_btnTestConnection;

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
        private void InitializeComponent()
        {
            this.m_tbConnectionString = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.m_btnClose = new DevComponents.DotNetBar.ButtonX();
            this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.m_btnTestConnection = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // m_tbConnectionString
            // 
            this.m_tbConnectionString.Border.Class = "TextBoxBorder";
            this.m_tbConnectionString.Location = new System.Drawing.Point(9, 10);
            this.m_tbConnectionString.Multiline = true;
            this.m_tbConnectionString.Name = "m_tbConnectionString";
            this.m_tbConnectionString.Size = new System.Drawing.Size(583, 71);
            this.m_tbConnectionString.TabIndex = 0;
            this.m_tbConnectionString.WatermarkText = "Enter the connection string here";
            this.m_tbConnectionString.TextChanged += new System.EventHandler(this.m_tbConnectionString_TextChanged);
            // 
            // m_btnClose
            // 
            this.m_btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnClose.Enabled = false;
            this.m_btnClose.Location = new System.Drawing.Point(438, 125);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 23);
            this.m_btnClose.TabIndex = 1;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(519, 125);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnTestConnection
            // 
            this.m_btnTestConnection.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnTestConnection.Enabled = false;
            this.m_btnTestConnection.Location = new System.Drawing.Point(476, 87);
            this.m_btnTestConnection.Name = "m_btnTestConnection";
            this.m_btnTestConnection.Size = new System.Drawing.Size(118, 23);
            this.m_btnTestConnection.TabIndex = 3;
            this.m_btnTestConnection.Text = "Test Connection...";
            this.m_btnTestConnection.Click += new System.EventHandler(this.m_btnTestConnection_Click);
            // 
            // ConnectionStringDialog
            // 
            this.AcceptButton = this.m_btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(606, 155);
            this.Controls.Add(this.m_btnTestConnection);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_tbConnectionString);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionStringDialog";
            this.ShowInTaskbar = false;
            this.Text = "Connection String";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

		#region Constructor

		internal ConnectionStringDialog(string connectionString)
		{
			InitializeComponent();
            SetUICulture();
			// Assigning Text raises TextChanged, so a valid initial string enables both buttons at
			// once; with null both stay disabled as the designer left them.
			if (connectionString != null)
			{
				m_tbConnectionString.Text = connectionString;
			}

		}
        
        /// <summary>
        /// Sets the labels and text from the string table
        /// </summary>
        private void SetUICulture()
        {
            m_tbConnectionString.WatermarkText = NLS.GetString((int)(NLSMessageId.ConnectionStringEntry));
            // The Close button shows the localized OK caption and returns DialogResult.OK.
            m_btnClose.Text = NLS.GetString((int)(NLSMessageId.OKButton));
            m_btnCancel.Text = NLS.GetString((int)(NLSMessageId.CancelButton));
            m_btnTestConnection.Text = NLS.GetString((int)(NLSMessageId.TestConnectionButton)) + "...";
            Text = NLS.GetString((int)(NLSMessageId.ConnectionStringDialogCaption));
        }

		#endregion

		#region Public Read-only Properties

		/// <summary>
		/// Denotes the entered connection string.
		/// </summary>
		internal string ConnectionString
		{
			get{return m_tbConnectionString.Text;}
		}

        internal ConnectionStringHelper ConnectionStringHelper
        {
            // Builds a new helper from the current text on each read.
            get { return new ConnectionStringHelper(m_tbConnectionString.Text); }
        }
		#endregion
        #region Event Handlers

		private void m_tbConnectionString_TextChanged(object sender, System.EventArgs e)
		{
            // Both buttons are disabled before parsing, so a string that throws in
            // ConnectionStringHelper leaves them disabled.
            m_btnClose.Enabled = false;
            m_btnTestConnection.Enabled = false;
            try
            {
                ConnectionStringHelper csh = new ConnectionStringHelper(m_tbConnectionString.Text);
                if (csh.Valid)
                {
                    m_btnClose.Enabled = true;
                    m_btnTestConnection.Enabled = true;
                }
            }
            catch
            {
            }
		}

		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion

		private void m_btnTestConnection_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only these two exact types are opened here; for any other type the success
				// message follows once SourceFromConnectionString returns.
				OlapDataSource ds = OlapDataSource.SourceFromConnectionString(this.ConnectionString);

				if(ds.GetType() == typeof(AdomdDataSource))
				{
					if(((AdomdDataSource)ds).Connection.State != ConnectionState.Open)
					{
						((AdomdDataSource)ds).Connection.Open();
					}
				}
				else if(ds.GetType() == typeof(OdboDataSource))
				{
					// The ADODB state is compared as an int. Open is passed the source's own
					// connection string, null user and password, and 0 options.
					if(((OdboDataSource)ds).Connection.State != (int)ADODB.ObjectStateEnum.adStateOpen)
					{
						((OdboDataSource)ds).Connection.Open(ds.ConnectionString, null, null, 0);
					}
				}

				MessageBox.Show("The test connection succeeded", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch(Exception ex)
			{
				// Any exception from building or opening the source is shown with its message, and
				// the dialog stays open.
				MessageBox.Show("The test connection failed to open with the message\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
