/*
 * Lists, opens and publishes reports on a report server chosen from the configured ReportServers.
 * The Service property builds a fresh proxy for each call. It points the proxy at the server text
 * plus /reportservice2005.asmx and passes the current user's Windows credentials. The list button
 * fills the list box from the folder, and picking an item copies its name into the name box. OK
 * either publishes the document under the folder and name or loads the named report into Report;
 * on any error a message is shown and the dialog stays open.
 */
namespace CYNEZA.Olap.ReportingServices
{
	using System;
	using System.Drawing;
	using System.Net;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;
	using CYNEZA.Olap.UI;
	using CYNEZA.Olap.ReportService2005;

	/// <summary>
	/// Opens a report from, or publishes a query document to, a report server (the Reporting
	/// Services 2005 web service at &lt;server&gt;/reportservice2005.asmx). Given a document it
	/// publishes it as an ElraliaFormattedReport under the folder and name entered; given none it
	/// opens the report chosen from the folder's list, and Report holds it.
	/// </summary>
	internal class ReportingServicesFileDialog : Form
	{
		private QueryDocument m_document;
		private ElraliaFormattedReport m_report;
		private ComboBox m_comboServer;
		private TextBox m_tbFolder;
		private TextBox m_tbName;
		private ListBox m_listItems;

		public ReportingServicesFileDialog(QueryDocument document)
		{
			m_document = document;
			Text = document != null ? NLS.GetString(271) : NLS.GetString(264);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 330);
			m_comboServer = new ComboBox();
			foreach (string server in InvestigatorOptions.GetInstance().ReportServers)
				m_comboServer.Items.Add(server);
			// With no configured servers nothing is selected, and OK does nothing until a server
			// name is typed in.
			if (m_comboServer.Items.Count > 0)
				m_comboServer.SelectedIndex = 0;
			m_tbFolder = new TextBox();
			// Starts at the root folder.
			m_tbFolder.Text = "/";
			m_tbName = new TextBox();
			AddRow("Server:", m_comboServer, 12);
			AddRow("Folder:", m_tbFolder, 40);
			AddRow("Name:", m_tbName, 68);
			Button list = new Button();
			list.Text = NLS.GetString(118);
			list.Location = new Point(332, 96);
			list.Size = new Size(75, 23);
			list.Click += new EventHandler(list_Click);
			m_listItems = new ListBox();
			m_listItems.Location = new Point(12, 124);
			m_listItems.Size = new Size(396, 160);
			m_listItems.SelectedIndexChanged += new EventHandler(m_listItems_SelectedIndexChanged);
			Controls.Add(list);
			Controls.Add(m_listItems);
			Button ok = DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
			// OK closes the dialog only through ok_Click, after the server call succeeds.
			ok.DialogResult = DialogResult.None;
			ok.Click += new EventHandler(ok_Click);
		}

		private void AddRow(string caption, Control control, int top)
		{
			Label label = new Label();
			label.Text = caption;
			label.Location = new Point(12, top + 2);
			label.Size = new Size(60, 20);
			control.Location = new Point(76, top);
			control.Size = new Size(332, 20);
			Controls.Add(label);
			Controls.Add(control);
		}

		/// <summary>
		/// The report opened, or null.
		/// </summary>
		public ElraliaFormattedReport Report
		{
			get { return m_report; }
		}

		private ReportingService2005 Service
		{
			get
			{
				ReportingService2005 service = new ReportingService2005();
				// Uses the combo text as it is, whether picked from the list or typed.
				service.Url = m_comboServer.Text + "/reportservice2005.asmx";
				service.Credentials = CredentialCache.DefaultCredentials;
				return service;
			}
		}

		private string ItemPath
		{
			// Trailing slashes of the folder are dropped before one is added: "/" and "A" give
			// "/A", and "/Sales/" and "A" give "/Sales/A".
			get { return m_tbFolder.Text.TrimEnd('/') + "/" + m_tbName.Text; }
		}

		private void list_Click(object sender, EventArgs e)
		{
			// Cleared first, so a failed call leaves the list empty.
			m_listItems.Items.Clear();
			try
			{
				// Only direct children are listed, and only their names are kept.
				foreach (CatalogItem item in Service.ListChildren(m_tbFolder.Text, false))
					m_listItems.Items.Add(item.Name);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void m_listItems_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_listItems.SelectedItem != null)
				m_tbName.Text = (string)m_listItems.SelectedItem;
		}

		private void ok_Click(object sender, EventArgs e)
		{
			// Both a server and a name are required; if either is empty, the dialog stays open
			// with no message.
			if (m_comboServer.Text.Length == 0 || m_tbName.Text.Length == 0)
				return;
			try
			{
				if (m_document != null)
				{
					// Publishes into the folder as typed and overwrites a report of the same name;
					// CreateReport takes the folder and name separately, while opening uses the
					// joined ItemPath.
					Service.CreateReport(m_tbName.Text, m_tbFolder.Text, true, new ElraliaFormattedReport(m_document).Definition, null);
				}
				else
				{
					// Report is set only after the definition is fetched and wrapped without an
					// exception.
					m_report = new ElraliaFormattedReport(Service.GetReportDefinition(ItemPath));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
