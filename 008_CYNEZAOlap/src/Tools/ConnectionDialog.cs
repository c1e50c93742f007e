/*
 * Lets the user pick an OLAP data source from one list that merges three origins: connection
 * strings saved in the shared options, data sources returned by a configured data source web
 * service, and Reporting Services data sources. The user can also build a new connection through a
 * provider-specific dialog. Each row's ImageIndex records its origin (0 saved locally, 1 data
 * source server, 2 Reporting Services), and its Tag holds origin data (a Guid for server rows,
 * "path|url" for Reporting Services rows). The OlapDataSource property reads both back to build
 * the result. When closing, local rows are written back to the options, but only if this instance
 * loaded them.
 */
namespace CYNEZA.Olap.Tools 
{
	using System;
	using System.Drawing;
	using System.Net;
	using System.Xml;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using Microsoft.Win32;
	using CYNEZA.Olap;
	using CYNEZA.Olap.UI;
	using CYNEZA.Olap.ReportingServices;
	using CYNEZA.Common.Utils;


	/// <summary>
	/// The chosen row is exposed through OlapDataSource once the form closes with OK; the three
	/// constructors differ only in which rows they load and which controls they leave usable.
	/// </summary>
	public class ConnectionDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboProvider;
		private DevComponents.DotNetBar.ButtonX m_btnCancel;
		private System.Windows.Forms.RadioButton m_rbExisting;
		private System.Windows.Forms.RadioButton m_rbNew;
		private DevComponents.DotNetBar.Controls.ListViewEx m_listExistingConnections;
		private System.Windows.Forms.ColumnHeader m_header1;
		private System.Windows.Forms.ColumnHeader m_header2;
		private System.Windows.Forms.ImageList m_imageList;
		private System.Windows.Forms.ColumnHeader m_header3;
		private DevComponents.DotNetBar.ButtonX m_btnEdit;
		private DevComponents.DotNetBar.ButtonX m_btnRemove;
		private DevComponents.DotNetBar.ButtonX m_btnOK;
		private DevComponents.DotNetBar.ButtonX m_btnRS;
		/// <summary>
		/// Set only by PopulateLocalSources; FormClosing checks it so that a dialog which never
		/// showed the saved strings cannot overwrite them with an empty or partial list.
		/// </summary>
		private bool m_localSourcesLoaded = false;

		/// <summary>
		/// Full mode: loads rows from all three origins, then offers provider entries based on what
		/// is installed.
		/// </summary>
		public ConnectionDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SetUICulture();

			// load sources
			PopulateLocalSources();
			PopulateServerSources();
			PopulateReportingServicesSources();

			// check for SQL2005 binaries
			// these are needed for the connection string helper
			RegistryKey classesRoot = Registry.ClassesRoot.OpenSubKey ("MSOLAP.3");

            // Each provider entry is offered when either its COM class key or its ADOMD.Client
            // assembly folder key exists; the keys are only tested against null and nothing is
            // read from them.
            RegistryKey classesRoot2008 = Registry.ClassesRoot.OpenSubKey("MSOLAP.4");

			RegistryKey registryClients = 
				Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework\\AssemblyFolders\\ADOMD.Client");

            RegistryKey registryClients2008 = 
                Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework\\AssemblyFolders\\ADOMD.Client 10.0");

            if (classesRoot != null || registryClients != null)
                this.m_comboProvider.Items.Add("SQL Server 2005 Analysis Services");

            if (classesRoot2008 != null || registryClients2008 != null)
                this.m_comboProvider.Items.Add("SQL Server 2008 Analysis Services");

			// Always added, so the combo has an entry even with no Analysis Services client
			// present; all three item texts must match the literals compared in
			// m_comboProvider_SelectedIndexChanged exactly.
			this.m_comboProvider.Items.Add("Connection String");

			// Buttons stay disabled until a row is selected;
			// m_listExistingConnections_SelectedIndexChanged turns them on.
			this.m_btnRemove.Enabled = false;
			this.m_btnEdit.Enabled = false;
			this.m_btnOK.Enabled = false;
		}

        /// <summary>
        /// Single-server mode: lists only the data sources of one report server and never loads
        /// local rows, so m_localSourcesLoaded stays false and closing leaves the saved strings
        /// alone.
        /// </summary>
        public ConnectionDialog(string url)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SetUICulture();

            // load sources
            PopulateSourcesForServer(url);

			this.m_comboProvider.Enabled = false;

			// Disabling m_rbNew keeps the combo off as well, because only m_rbNew_CheckedChanged
			// enables it.
			this.m_rbNew.Enabled = false;

			this.m_btnRemove.Enabled = false;
			this.m_btnEdit.Enabled = false;
			this.m_btnOK.Enabled = false;
		}

        /// <summary>
        /// Array mode: every row is marked as a Reporting Services row (ImageIndex 2) with Tag
        /// "RSName|Url", the same shape PopulateSourcesForServer builds, so OlapDataSource splits
        /// both kinds alike.
        /// </summary>
        public ConnectionDialog(AdomdDataSource[] sources)
        {
            InitializeComponent();

            SetUICulture();

            for (int i = 0; i < sources.Length; i++)
            {
                SQL2005ConnectionStringHelper cs = new SQL2005ConnectionStringHelper(sources[i].ConnectionString);

                ListViewItem lvi;
                // The test is case-insensitive, so "Driver=ODBO" also matches; a catalog "Sales"
                // then shows as "Sales(ODBO)". Here the ODBO row shows the helper's string while
                // the other shows the source's own string.
                if (cs.ConnectionString.ToLower().Contains("driver=odbo"))
                {
                    lvi = new ListViewItem(new string[] {
                        sources[i].RSName, cs.InitialCatalog + "(ODBO)", cs.ConnectionString});
                }
                else
                {
                    lvi = new ListViewItem(new string[] {
                        sources[i].RSName, cs.InitialCatalog, sources[i].ConnectionString});
                }

                lvi.Tag = sources[i].RSName + "|" + sources[i].Url;
                lvi.ImageIndex = 2;

                this.m_listExistingConnections.Items.Add(lvi);
            }

            this.m_comboProvider.Enabled = false;

            this.m_rbNew.Enabled = false;

            this.m_btnRemove.Enabled = false;
            this.m_btnEdit.Enabled = false;
            this.m_btnOK.Enabled = false;
        }

        #region UI
        /// <summary>
        /// Overwrites the designer's default texts with localized ones, so it must run after
        /// InitializeComponent.
        /// </summary>
        private void SetUICulture()
        {
            this.label1.Text = NLS.GetString(NLSStrings.Provider) + ":";
            this.m_comboProvider.WatermarkText = NLS.GetString(NLSStrings.SelectNewConnectionType);
            this.m_btnCancel.Text = NLS.GetString(NLSStrings.Cancel);
            this.m_rbExisting.Text = NLS.GetString(NLSStrings.ExistingConnection) + ":";
            this.m_rbNew.Text = NLS.GetString(NLSStrings.NewConnection) + ":";
            this.m_header1.Text = NLS.GetString(NLSStrings.Name);
            this.m_header2.Text = NLS.GetString(NLSStrings.Catalog) + "/" + NLS.GetString(NLSStrings.Database);
            this.m_header3.Text = NLS.GetString(NLSStrings.ConnectionString);
            this.m_btnEdit.Text = NLS.GetString(NLSStrings.Edit) + "...";
            this.m_btnRemove.Text = NLS.GetString(NLSStrings.Remove) + "...";
            this.m_btnOK.Text = NLS.GetString(NLSStrings.OK);
            this.Text = NLS.GetString(NLSStrings.ConnectionDialogTitle);
        }
        #endregion

        #region Populate
        /// <summary>
        /// Rebuilds the list from scratch in the same order as the default constructor; the wait
        /// cursor covers the web service calls.
        /// </summary>
        private void Repopulate()
        {
            Cursor.Current = Cursors.WaitCursor;
            this.m_listExistingConnections.Items.Clear();
            PopulateLocalSources();
            PopulateServerSources();
            PopulateReportingServicesSources();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Local rows get no Tag; ImageIndex 0 is what makes them editable, removable and saved on
        /// close.
        /// </summary>
        private void PopulateLocalSources()
        {
            this.m_localSourcesLoaded = true;
            // Each entry is cast to string, so the options list is expected to hold only
            // connection strings.
            for (int i = 0; i < InvestigatorOptions.GetInstance().ConnectionStrings.Count; i++)
            {
                ConnectionStringHelper helper = new ConnectionStringHelper((string)
                    InvestigatorOptions.GetInstance().ConnectionStrings[i]);

                ListViewItem lvi;
                if (helper.ConnectionString.ToLower().Contains("driver=odbo"))
                {
                    lvi = new ListViewItem(new string[] {
                        helper.DataSource, helper.InitialCatalog + "(ODBO)", helper.ConnectionString});
                }
                else
                {
                    lvi = new ListViewItem(new string[] {
                        helper.DataSource, helper.InitialCatalog, helper.ConnectionString});
                }

                lvi.ImageIndex = 0;

                this.m_listExistingConnections.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Skipped entirely when no server URL is configured; the Sort at the end still runs either
        /// way.
        /// </summary>
        private void PopulateServerSources()
        {
            // load the data sources from the server
            if (InvestigatorOptions.GetInstance().ElraliaServerUrl != null &&
                InvestigatorOptions.GetInstance().ElraliaServerUrl != "")
            {
                DataSourceService.DataSourceServer server = new CYNEZA.Olap.DataSourceService.DataSourceServer();
                // The call authenticates with the current Windows user's default credentials.
                server.Credentials = CredentialCache.DefaultCredentials;
                server.Url = InvestigatorOptions.GetInstance().ElraliaServerUrl + "/DataSourceService.asmx";

                try
                {
                    // Each child node must carry connectionId, sourceName, catalogName and
                    // connectionString attributes; a missing attribute or malformed Guid throws
                    // into the catch, dropping the remaining nodes while rows already added stay.
                    XmlNode root = server.GetDataSources();

                    if (root != null)
                    {
                        foreach (XmlNode child in root.ChildNodes)
                        {
                            Guid connectionID = new Guid(
                                child.Attributes["connectionId"].Value);
                            string sourceName = child.Attributes["sourceName"].Value;
                            string catalog = child.Attributes["catalogName"].Value;
                            string connectionString = child.Attributes["connectionString"].Value;

                            ListViewItem lvi;
                            
                            if (connectionString.ToLower().Contains("driver=odbo"))
                            {
                                lvi = new ListViewItem(new string[] {
                                    sourceName, catalog + "(ODBO)", connectionString});
                            }
                            else
                            {
                                lvi = new ListViewItem(new string[] {
                                    sourceName, catalog, connectionString});
                            }

                            lvi.ImageIndex = 1;
                            // The Guid is read back by OlapDataSource as ServerId.
                            lvi.Tag = connectionID;

                            this.m_listExistingConnections.Items.Add(lvi);
                        }
                    }
                }
                catch(Exception ex)
                {
                    // The failure is logged and reported as a warning, and the dialog still opens
                    // with the other rows.
                    Logger.LogError(ex, CYNEZALogLevel.Error);

                    MessageBox.Show(NLS.GetString(NLSStrings.UnableToContactUrl,
                        InvestigatorOptions.GetInstance().ElraliaServerUrl),
						NLS.GetString(NLSStrings.Information),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Orders rows by their first column, ascending, as set by the list's Sorting property.
            this.m_listExistingConnections.Sort();
        }

        private void PopulateReportingServicesSources()
        {
            for (int i = 0; i < InvestigatorOptions.GetInstance().ReportServers.Count; i++)
            {
                // Servers are queried one after another; each failing server produces its own
                // error box.
                PopulateSourcesForServer((string)InvestigatorOptions.GetInstance().ReportServers[i]);
            }

            this.m_listExistingConnections.Sort();
        }

        /// <summary>
        /// Lists the server's whole catalog recursively from the root and keeps only DataSource
        /// items whose extension is exactly "IQASPivot". Each matching item costs one extra
        /// GetDataSourceContents call.
        /// </summary>
        private void PopulateSourcesForServer(string url)
        {
            try
            {
                ReportService2005.ReportingService2005 reportService = new CYNEZA.Olap.ReportService2005.ReportingService2005();
                // The service path is appended to url as given, so url is expected without a
                // trailing slash.
                reportService.Url = url + "/reportservice2005.asmx";
                reportService.Credentials = CredentialCache.DefaultCredentials;

                ReportService2005.CatalogItem[] catalogItems = reportService.ListChildren("/", true);

                foreach (ReportService2005.CatalogItem catalogItem in catalogItems)
                {
                    string name = catalogItem.Name;
                    string path = catalogItem.Path;
                    ReportService2005.ItemTypeEnum itemType = catalogItem.Type;

                    if (itemType == ReportService2005.ItemTypeEnum.DataSource)
                    {
                        // get the data source definition
                        ReportService2005.DataSourceDefinition dsDefinition =
                            reportService.GetDataSourceContents(path);

                        if (dsDefinition.Extension == "IQASPivot")
                        {
                            ConnectionStringHelper helper = new ConnectionStringHelper(
                                dsDefinition.ConnectString);

                            ListViewItem lvi;

                            if (helper.ConnectionString.ToLower().Contains("driver=odbo"))
                            {
                                lvi = new ListViewItem(new string[] {
                                    name, helper.InitialCatalog + "(ODBO)", helper.ConnectionString});
                            }
                            else
                            {
                                lvi = new ListViewItem(new string[] {
                                    name, helper.InitialCatalog, helper.ConnectionString});
                            }

                            // The first column shows the item name but the Tag keeps the full
                            // catalog path; for path "/Sales/DS" and server url U the Tag is
                            // "/Sales/DS|U".
                            lvi.Tag = path + "|" + url;
                            lvi.ImageIndex = 2;

                            this.m_listExistingConnections.Items.Add(lvi);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure aborts the rest of this server's items; rows already added from it
                // stay in the list.
                Logger.LogError(ex, CYNEZALogLevel.Error);

                MessageBox.Show(NLS.GetString(NLSStrings.UnableToContactRS, url),
                    NLS.GetString(NLSStrings.Error),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reads the third column of the first selected row; the indexer throws when nothing is
        /// selected, so callers check the selection count first.
        /// </summary>
        private string ConnectionString
        {
            get 
            { 
                return this.m_listExistingConnections.SelectedItems[0].SubItems[2].Text;
            }
        }

        /// <summary>
        /// Returns null unless exactly one row is selected. Otherwise it parses the row's
        /// connection string, then adds origin details chosen by ImageIndex. Local rows (0) keep
        /// whatever SourceFromConnectionString set.
        /// </summary>
        public OlapDataSource OlapDataSource
        {
            get 
            { 
                OlapDataSource ds = null;

                if (this.m_listExistingConnections.SelectedItems.Count == 1)
                {
                    ds = OlapDataSource.SourceFromConnectionString(ConnectionString);

                    // set location
                    if (this.m_listExistingConnections.SelectedItems[0].ImageIndex == 1)
                    {
                        ds.Location = CYNEZA.Olap.OlapDataSource.SourceLocation.ElraliaServer;
                        ds.ServerId = (Guid)this.m_listExistingConnections.SelectedItems[0].Tag;
                        // Takes the displayed catalog text, so an ODBO row's name carries the
                        // "(ODBO)" suffix.
                        ds.Name = this.m_listExistingConnections.SelectedItems[0].SubItems[1].Text;
                    }
                    else if (this.m_listExistingConnections.SelectedItems[0].ImageIndex == 2)
                    {
                        ds.Location = CYNEZA.Olap.OlapDataSource.SourceLocation.ReportingServices;
                        string tag = (string)this.m_listExistingConnections.SelectedItems[0].Tag;
                        // For Tag "/Sales/DS|U" this gives RSName "/Sales/DS" and Url "U".
                        string[] parts = tag.Split('|');
                        ds.RSName = parts[0];
                        ds.Url = parts[1];
                    }
                }

                return ds;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Opens the dialog that matches the chosen provider text; if that dialog is cancelled,
        /// helper stays null and the list is unchanged.
        /// </summary>
        private void m_comboProvider_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // get the connection sting from the appropriate dialog
            ConnectionStringHelper helper = null;

            if (this.m_comboProvider.SelectedItem.ToString() == "SQL Server 2005 Analysis Services")
            {
                // show dialog
                try
                {
                    SQL2005ConnectionDialog dlg = new SQL2005ConnectionDialog(null);

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        helper = dlg.ConnectionStringHelper;
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the 2005 and 2008 dialogs are logged as warnings only, leaving
                    // helper null; the Connection String branch has no such guard.
                    Logger.LogError (ex, CYNEZALogLevel.Warning);
                }
            }
            else if (this.m_comboProvider.SelectedItem.ToString() == "SQL Server 2008 Analysis Services")
            {
                // show dialog
                try
                {
                    SQL2008ConnectionDialog dlg = new SQL2008ConnectionDialog(null);

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        helper = dlg.ConnectionStringHelper;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError (ex, CYNEZALogLevel.Warning);
                }
            }
            else if (this.m_comboProvider.SelectedItem.ToString() == "Connection String")
            {
                ConnectionStringDialog dlg = new ConnectionStringDialog(null);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    helper = dlg.ConnectionStringHelper;
                }
            }
            
            // The duplicate check compares the full connection string exactly against rows of
            // every origin, so strings differing only in case or spacing count as new.
            if (helper != null)
            {
                // check to see it existing connection exists
                bool exists = false;
                for (int i = 0; i < this.m_listExistingConnections.Items.Count; i++)
                {
                    if (this.m_listExistingConnections.Items[i].SubItems[2].Text == 
                        helper.ConnectionString)
                    {
                        // Switching to Existing and selecting the match shows the user which row
                        // they already have.
                        exists = true;
                        this.m_rbExisting.Checked = true;
                        this.m_listExistingConnections.Items[i].Selected = true;
                        break;
                    }
                }

                if (exists)
                {
                    MessageBox.Show("The new connection already exists.");
                    return;
                }

                // use the helper to fill out the connection list
                ListViewItem lvi;

                if (helper.ConnectionString.ToLower().Contains("driver=odbo"))
                {
                    lvi = new ListViewItem(new string[] {
                        helper.DataSource, helper.InitialCatalog + "(ODBO)", helper.ConnectionString});
                }
                else
                {
                    lvi = new ListViewItem(new string[] {
                        helper.DataSource, helper.InitialCatalog, helper.ConnectionString});
                }

                // New connections are local rows, so they become editable and are saved at close.
                lvi.ImageIndex = 0;

                this.m_listExistingConnections.Items.Add(lvi);
                // Clearing first ensures the new row ends up as the only selection.
                this.m_listExistingConnections.SelectedItems.Clear();

                // set to existing connection
                this.m_rbExisting.Checked = true;

                // select item
                lvi.Selected = true;
            }
        }

        /// <summary>
        /// Enables the list with the radio, then turns Edit and Remove back off unless a local row
        /// (ImageIndex 0) is selected; OK is left as it is.
        /// </summary>
        private void m_rbExisting_CheckedChanged(object sender, System.EventArgs e)
        {
            this.m_listExistingConnections.Enabled = this.m_rbExisting.Checked;
            this.m_btnEdit.Enabled = this.m_btnRemove.Enabled = this.m_rbExisting.Checked;

            if (this.m_rbExisting.Checked)
            {
                if (this.m_listExistingConnections.SelectedItems.Count == 0 ||
                    this.m_listExistingConnections.SelectedItems[0].ImageIndex > 0)
                {
                    this.m_btnRemove.Enabled = false;
                    this.m_btnEdit.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The radios share a container, so checking one unchecks the other and both handlers run.
        /// </summary>
        private void m_rbNew_CheckedChanged(object sender, System.EventArgs e)
        {
            this.m_comboProvider.Enabled = this.m_rbNew.Checked;
        }

        private void m_btnRemove_Click(object sender, System.EventArgs e)
        {
            // Removes the row from the list only; the saved strings change when FormClosing
            // rewrites them.
            this.m_listExistingConnections.Items.Remove(this.m_listExistingConnections.SelectedItems[0]);
        }

        private void m_btnEdit_Click(object sender, System.EventArgs e)
        {
            // Relies on Edit being enabled only while a local row is selected.
            string connectionString = this.m_listExistingConnections.SelectedItems[0].SubItems[2].Text;

            ConnectionStringHelper helper = new ConnectionStringHelper(connectionString);
            // Reopens the provider dialog with the current string and replaces the local helper
            // with its result.
            helper = helper.ShowConnectionDialog();

            // The first column is left unchanged, and the catalog column gets the plain catalog
            // with no ODBO suffix.
            this.m_listExistingConnections.SelectedItems[0].SubItems[1].Text = helper.InitialCatalog;
            this.m_listExistingConnections.SelectedItems[0].SubItems[2].Text = helper.ConnectionString;
        }

        private void m_listExistingConnections_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.m_listExistingConnections.SelectedItems.Count > 0)
            {
                // Edit and Remove apply only to local rows, while OK accepts a row of any origin.
                if (this.m_listExistingConnections.SelectedItems[0].ImageIndex == 0)
                {
                    this.m_btnEdit.Enabled = true;
                    this.m_btnRemove.Enabled = true;
                }

                this.m_btnOK.Enabled = true;
            }
            else
            {
                this.m_btnEdit.Enabled = false;
                this.m_btnRemove.Enabled = false;
                this.m_btnOK.Enabled = false;
            }
        }

        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closing raises FormClosing, which still saves the local rows.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// When local rows were loaded, the saved list is rebuilt from the local rows (ImageIndex 0) present at close, and
        /// anything not in the list is dropped. This runs on OK, Cancel and the window close button
        /// alike, so edits and removals persist either way.
        /// </summary>
        private void ConnectionDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // The url and array constructors never load local rows, so for them this returns at
            // once.
            if (!this.m_localSourcesLoaded)
                return;

            try
            {
                // The list is emptied before refilling; an exception part-way is swallowed,
                // leaving only the strings added so far.
                InvestigatorOptions.GetInstance().ConnectionStrings.Clear();

                for (int i = 0; i < this.m_listExistingConnections.Items.Count; i++)
                {
                    if (this.m_listExistingConnections.Items[i].ImageIndex == 0)
                    {
                        InvestigatorOptions.GetInstance().ConnectionStrings.Add (
                            this.m_listExistingConnections.Items[i].SubItems[2].Text);
                    }
                }
            }
            catch {}
        }

        private void m_listExistingConnections_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking a selected row acts like OK.
            if (this.m_listExistingConnections.SelectedItems.Count > 0)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void m_btnRS_Click(object sender, System.EventArgs e)
        {
            ReportServiceDialog dlg = new ReportServiceDialog();
            dlg.ShowDialog();

            // Runs whatever the Reporting Services dialog returned; local rows are reread from the
            // options, which FormClosing has not yet updated.
            Repopulate();
        }
        #endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components owns the image list created in InitializeComponent, so disposing it
				// releases the list's images with the form.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.m_comboProvider = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.m_rbExisting = new System.Windows.Forms.RadioButton();
            this.m_rbNew = new System.Windows.Forms.RadioButton();
            this.m_listExistingConnections = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.m_header1 = new System.Windows.Forms.ColumnHeader();
            this.m_header2 = new System.Windows.Forms.ColumnHeader();
            this.m_header3 = new System.Windows.Forms.ColumnHeader();
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.m_btnEdit = new DevComponents.DotNetBar.ButtonX();
            this.m_btnRemove = new DevComponents.DotNetBar.ButtonX();
            this.m_btnOK = new DevComponents.DotNetBar.ButtonX();
            this.m_btnRS = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 361);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Provider:";
            // 
            // m_comboProvider
            // 
            this.m_comboProvider.DisplayMember = "Text";
            this.m_comboProvider.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboProvider.Enabled = false;
            this.m_comboProvider.FormattingEnabled = true;
            this.m_comboProvider.Location = new System.Drawing.Point(113, 357);
            this.m_comboProvider.Name = "m_comboProvider";
            this.m_comboProvider.Size = new System.Drawing.Size(316, 21);
            this.m_comboProvider.TabIndex = 1;
            this.m_comboProvider.WatermarkText = "Select the type of database you want to connect to";
            this.m_comboProvider.SelectedIndexChanged += new System.EventHandler(this.m_comboProvider_SelectedIndexChanged);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnCancel.Location = new System.Drawing.Point(354, 397);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_rbExisting
            // 
            this.m_rbExisting.AutoSize = true;
            this.m_rbExisting.Checked = true;
            this.m_rbExisting.Location = new System.Drawing.Point(12, 12);
            this.m_rbExisting.Name = "m_rbExisting";
            this.m_rbExisting.Size = new System.Drawing.Size(120, 17);
            this.m_rbExisting.TabIndex = 4;
            this.m_rbExisting.TabStop = true;
            this.m_rbExisting.Text = "Existing connection:";
            this.m_rbExisting.UseVisualStyleBackColor = true;
            this.m_rbExisting.CheckedChanged += new System.EventHandler(this.m_rbExisting_CheckedChanged);
            // 
            // m_rbNew
            // 
            this.m_rbNew.AutoSize = true;
            this.m_rbNew.Location = new System.Drawing.Point(12, 328);
            this.m_rbNew.Name = "m_rbNew";
            this.m_rbNew.Size = new System.Drawing.Size(106, 17);
            this.m_rbNew.TabIndex = 5;
            this.m_rbNew.Text = "New connection:";
            this.m_rbNew.UseVisualStyleBackColor = true;
            this.m_rbNew.CheckedChanged += new System.EventHandler(this.m_rbNew_CheckedChanged);
            // 
            // m_listExistingConnections
            // 
            this.m_listExistingConnections.Border.Class = "ListViewBorder";
            this.m_listExistingConnections.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_header1,
            this.m_header2,
            this.m_header3});
            this.m_listExistingConnections.FullRowSelect = true;
            this.m_listExistingConnections.LargeImageList = this.m_imageList;
            this.m_listExistingConnections.Location = new System.Drawing.Point(28, 35);
            this.m_listExistingConnections.MultiSelect = false;
            this.m_listExistingConnections.Name = "m_listExistingConnections";
            this.m_listExistingConnections.Size = new System.Drawing.Size(401, 249);
            this.m_listExistingConnections.SmallImageList = this.m_imageList;
            this.m_listExistingConnections.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_listExistingConnections.TabIndex = 6;
            this.m_listExistingConnections.UseCompatibleStateImageBehavior = false;
            this.m_listExistingConnections.View = System.Windows.Forms.View.Details;
            this.m_listExistingConnections.SelectedIndexChanged += new System.EventHandler(this.m_listExistingConnections_SelectedIndexChanged);
            this.m_listExistingConnections.DoubleClick += new System.EventHandler(this.m_listExistingConnections_DoubleClick);
            // 
            // m_header1
            // 
            this.m_header1.Text = "Data Source";
            this.m_header1.Width = 148;
            // 
            // m_header2
            // 
            this.m_header2.Text = "Database/Catalog";
            this.m_header2.Width = 251;
            // 
            // m_header3
            // 
            this.m_header3.Text = "Connection String";
            this.m_header3.Width = 300;
            // 
            // m_imageList
            // 
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageList.Images.SetKeyName(0, "Cube16.png");
            this.m_imageList.Images.SetKeyName(1, "Cube16_Server.png");
            this.m_imageList.Images.SetKeyName(2, "DataSource.bmp");
            // 
            // m_btnEdit
            // 
            this.m_btnEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnEdit.Location = new System.Drawing.Point(354, 290);
            this.m_btnEdit.Name = "m_btnEdit";
            this.m_btnEdit.Size = new System.Drawing.Size(75, 23);
            this.m_btnEdit.TabIndex = 7;
            this.m_btnEdit.Text = "Edit...";
            this.m_btnEdit.Click += new System.EventHandler(this.m_btnEdit_Click);
            // 
            // m_btnRemove
            // 
            this.m_btnRemove.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnRemove.Location = new System.Drawing.Point(273, 290);
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.Size = new System.Drawing.Size(75, 23);
            this.m_btnRemove.TabIndex = 8;
            this.m_btnRemove.Text = "Remove...";
            this.m_btnRemove.Click += new System.EventHandler(this.m_btnRemove_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnOK.Location = new System.Drawing.Point(273, 397);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 9;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnRS
            // 
            this.m_btnRS.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnRS.Location = new System.Drawing.Point(12, 397);
            this.m_btnRS.Name = "m_btnRS";
            this.m_btnRS.Size = new System.Drawing.Size(117, 23);
            this.m_btnRS.TabIndex = 10;
            this.m_btnRS.Text = "Reporting Services";
            this.m_btnRS.Click += new System.EventHandler(this.m_btnRS_Click);
            // 
            // ConnectionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 430);
            this.Controls.Add(this.m_btnRS);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnRemove);
            this.Controls.Add(this.m_btnEdit);
            this.Controls.Add(this.m_listExistingConnections);
            this.Controls.Add(this.m_rbNew);
            this.Controls.Add(this.m_rbExisting);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_comboProvider);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionDialog";
            this.ShowInTaskbar = false;
            this.Text = "Connect to Database";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConnectionDialog_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


    }
}
