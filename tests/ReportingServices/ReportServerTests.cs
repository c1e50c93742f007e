/*
 * Tests a query's round trip through a report server and a failed save to an unreachable server.
 * The first test starts ReportServer.exe under mono on a free loopback port over a new temporary
 * folder, publishes a report built from an executed query, reads the report back and compares MDX.
 * It then kills the process and deletes the folder. The second test restores the shared server URL
 * and support URL it changes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CYNEZA.Common.Utils;
using CYNEZA.Olap;
using CYNEZA.Olap.ReportingServices;
using CYNEZA.Olap.ReportService2005;
using CYNEZA.Olap.Tools;
using CYNEZA.Olap.UI;
using Xunit;

namespace CYNEZA.Tests.Olap
{
	// Publishing to and opening from a report server: the Reporting Services proxy against the
	// report server stand-in (bin/ReportServer.exe), started on a free loopback port over a folder of its own.
	[Collection("Investigator licence")]
	public class ReportServerTests : IClassFixture<LicensedFixture>
	{
		[Fact]
		public void PublishedQueryOpensBackWithTheSameMdx()
		{
			// Binding to port 0 lets the system choose a free port. The listener is stopped at
			// once so the server process can bind that number.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint) probe.LocalEndpoint).Port;
			probe.Stop();
			string folder = Path.Combine(Path.GetTempPath(), "ReportServerTests-" + Guid.NewGuid().ToString("N"));
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../ReportServer.exe") + "\" " + port + " \"" + folder + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			Process server = Process.Start(start);
			try
			{
				// ReadLine blocks until the server prints its first line, so no request is sent
				// before it listens.
				Assert.StartsWith("Listening on", server.StandardOutput.ReadLine());
				Investigator inv = InvestigatorQueryTests.OpenQuery("[Product].[Product]", "[Product].[Product].[All Products]");
				inv.OlapDataSource.Location = OlapDataSource.SourceLocation.ReportingServices;
				inv.OlapDataSource.RSName = "/Data Sources/Sample";
				inv.Execute();
				ReportingService2005 service = new ReportingService2005();
				service.Url = "http://localhost:" + port + "/ReportServer/reportservice2005.asmx";

				service.CreateReport("Sales by product", "/Reports", true, new ElraliaFormattedReport(new QueryDocument(inv)).Definition, null);
				ElraliaFormattedReport report = new ElraliaFormattedReport(service.GetReportDefinition("/Reports/Sales by product"));

				// The MDX is read back from the report's embedded query document, whose table data
				// set is an Investigator.
				Assert.Equal(inv.Mdx, ((Investigator) report.QueryDocument.Table.DataSet).Mdx);
			}
			finally
			{
				server.Kill();
				server.WaitForExit();
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void SaveToAServerThatCannotBeReachedTellsTheUser()
		{
			InvestigatorOptions options = InvestigatorOptions.GetInstance();
			string serverUrl = options.ElraliaServerUrl, supportUrl = Logger.SupportUrl;
			// Nothing answers on port 1; without a support service no error report dialog opens.
			options.ElraliaServerUrl = "http://localhost:1/ElraliaServer";
			Logger.SupportUrl = null;
			try
			{
				ServerOpenDialog dialog = new ServerOpenDialog();
				dialog.Mode = ServerOpenDialog.FileMode.SaveMode;
				dialog.Document = new XmlDocument();
				BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
				((ServerExplorerTreeView) typeof(ServerOpenDialog).GetField("m_treeView", flags).GetValue(dialog)).Populate();
				string shown = null;
				OdboInvestigatorTests.Answering(delegate(Form f) { shown = f.Text; f.Close(); },
					delegate { typeof(ServerOpenDialog).GetMethod("m_btnAction_Click", flags).Invoke(dialog, new object[] { null, EventArgs.Empty }); });
				Assert.Equal("Error", shown);
			}
			finally
			{
				options.ElraliaServerUrl = serverUrl;
				Logger.SupportUrl = supportUrl;
			}
		}
	}
}
