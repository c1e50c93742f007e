/*
 * Runs the server setup window's config edits against a per-test temporary folder. The constructor
 * fills that folder with the minimal Server and Policy texts, and Dispose deletes it. After
 * removal, each test compares the whole file text with what was first written, so uninstalling
 * must give back the exact original files.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using IQServerInstall;
using Xunit;

namespace CYNEZA.Tests.ServerInstall
{
	/// <summary>
	/// The server setup window's edits of a report server folder's two config files, called as its
	/// Install (add) and Uninstall (remove) buttons call them, on a temporary folder.
	/// </summary>
	public class ServerConfigTests : IDisposable
	{
		/// <summary>
		/// This is a minimal report server config with one SQL data extension and one designer
		/// extension. The install adds its own extension beside each one.
		/// </summary>
		private const string Server = "<Configuration><Extensions><Data><Extension Name=\"SQL\" Type=\"Sql\" /></Data>"
			+ "<Designer><Extension Name=\"SQL\" Type=\"SqlDesigner\" /></Designer></Extensions></Configuration>";
		/// <summary>
		/// This is a minimal policy in which the Execution code group, nested under the Nothing
		/// group, holds only Report_Server.
		/// </summary>
		private const string Policy = "<configuration><mscorlib><security><policy><PolicyLevel version=\"1\">"
			+ "<CodeGroup class=\"FirstMatchCodeGroup\" version=\"1\" PermissionSetName=\"Nothing\"><IMembershipCondition class=\"AllMembershipCondition\" version=\"1\" />"
			+ "<CodeGroup class=\"FirstMatchCodeGroup\" version=\"1\" PermissionSetName=\"Execution\"><IMembershipCondition class=\"ZoneMembershipCondition\" version=\"1\" Zone=\"MyComputer\" />"
			+ "<CodeGroup class=\"UnionCodeGroup\" version=\"1\" PermissionSetName=\"FullTrust\" Name=\"Report_Server\" /></CodeGroup></CodeGroup>"
			+ "</PolicyLevel></policy></security></mscorlib></configuration>";
		/// <summary>
		/// The path ends in a slash so file names can be appended directly.
		/// </summary>
		private readonly string m_folder = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N")) + "/";

		public ServerConfigTests()
		{
			Directory.CreateDirectory(m_folder);
			File.WriteAllText(m_folder + "rsreportserver.config", Server);
			File.WriteAllText(m_folder + "rssrvpolicy.config", Policy);
		}

		public void Dispose()
		{
			Directory.Delete(m_folder, true);
		}

		private static void Edit(InstallWindow window, bool add)
		{
			foreach (string name in new[] { "RSSrvPolicy", "RSReportServer" })
			{
				typeof(InstallWindow).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { add });
			}
		}

		[Fact]
		public void InstallAddsTheEntriesAndUninstallRemovesThem()
		{
			using (InstallWindow window = new InstallWindow())
			{
				window.Controls.Find("m_tbInstallFolder", true)[0].Text = m_folder;
				// A folder holding rsreportserver.config is a report server folder.
				Assert.True(window.Controls.Find("m_btnInstall", true)[0].Enabled);
				Edit(window, true);
				// A second install must not duplicate entries: afterwards there is one designer
				// extension and one code group of each name.
				Edit(window, true);

				XmlDocument server = new XmlDocument();
				server.Load(m_folder + "rsreportserver.config");
				XmlElement data = (XmlElement)server.SelectSingleNode("//Data/Extension[@Name='IQASPivot']");
				Assert.Equal("CYNEZA.IQ.ASPivot.ASPivotConnection,CYNEZA.IQ.ASPivot", data.GetAttribute("Type"));
				// Without a customer name and key (the demonstration install) the licence elements stay empty.
				Assert.Equal("", data.SelectSingleNode("Configuration/License/LicenseKey").InnerText);
				Assert.Single(server.SelectNodes("//Designer/Extension[@Name='IQASPivot']").Cast<XmlNode>());
				XmlDocument policy = new XmlDocument();
				policy.Load(m_folder + "rssrvpolicy.config");
				// The expected names put the three added groups ahead of Report_Server in document
				// order.
				Assert.Equal(new[] { "ASPivot", "CYNEZAOlapControls", "DocModel", "Report_Server" },
					policy.SelectNodes("//CodeGroup[@PermissionSetName='Execution']/CodeGroup/@Name").Cast<XmlNode>().Select(n => n.Value).ToArray());

				Edit(window, false);

				// Comparing text rather than nodes requires the removal to restore each file
				// exactly as it was written.
				Assert.Equal(Server, File.ReadAllText(m_folder + "rsreportserver.config"));
				Assert.Equal(Policy, File.ReadAllText(m_folder + "rssrvpolicy.config"));
			}
		}

		[Fact]
		public void UninstallAfterAFailedStepRemovesTheEntries()
		{
			using (InstallWindow window = new InstallWindow())
			{
				window.Controls.Find("m_tbInstallFolder", true)[0].Text = m_folder;
				Edit(window, true);
				// A step that failed earlier in this window (its cause since put right) left the abort flag set.
				typeof(InstallWindow).GetField("m_aborted", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, true);
				// The uninstall button's handler is invoked directly with the abort flag set. It
				// must still undo both files' edits for them to match their starting text.
				typeof(InstallWindow).GetMethod("m_btnUninstall_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });

				Assert.Equal(Server, File.ReadAllText(m_folder + "rsreportserver.config"));
				Assert.Equal(Policy, File.ReadAllText(m_folder + "rssrvpolicy.config"));
			}
		}
	}
}
