/*
 * Calls the Installer's private static RSPreviewPolicy and RSReportDesigner methods by reflection,
 * on two small config files in a unique temporary folder. It checks that installing twice leaves
 * exactly one entry of each kind, and that uninstalling restores the files character for
 * character. xUnit creates a new instance for each test, so every test gets fresh files from the
 * constructor, and Dispose removes the folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

namespace CYNEZA.Tests.Install
{
	/// <summary>
	/// The installer's edits of the report designer's two config files, called as Install (add) and
	/// Uninstall (remove) call them, on a temporary folder.
	/// </summary>
	public class DesignerConfigTests : IDisposable
	{
		/// <summary>
		/// The designer config holds one existing SQL extension under both Data and Designer.
		/// Uninstall must give back exactly this text.
		/// </summary>
		private const string Designer = "<Configuration><Extensions><Data><Extension Name=\"SQL\" Type=\"Sql\" /></Data>"
			+ "<Designer><Extension Name=\"SQL\" Type=\"SqlDesigner\" /></Designer></Extensions></Configuration>";
		/// <summary>
		/// The policy file starts with one CodeGroup. Installing adds two more, for a total of 3.
		/// </summary>
		private const string Policy = "<configuration><mscorlib><security><policy><PolicyLevel version=\"1\">"
			+ "<CodeGroup class=\"FirstMatchCodeGroup\" version=\"1\" PermissionSetName=\"Nothing\" /></PolicyLevel></policy></security></mscorlib></configuration>";
		/// <summary>
		/// The trailing slash lets file names be appended by plain concatenation. The installer
		/// gets the folder in this form, which is why each policy Url is this folder followed by
		/// the dll name.
		/// </summary>
		private readonly string m_folder = Path.Combine(Path.GetTempPath(), "designer-" + Guid.NewGuid().ToString("N")) + "/";

		public DesignerConfigTests()
		{
			Directory.CreateDirectory(m_folder);
			File.WriteAllText(m_folder + "RSReportDesigner.config", Designer);
			File.WriteAllText(m_folder + "RSPreviewPolicy.config", Policy);
		}

		public void Dispose()
		{
			Directory.Delete(m_folder, true);
		}

		private void Edit(bool add)
		{
			foreach (string name in new[] { "RSPreviewPolicy", "RSReportDesigner" })
			{
				// Both methods take the folder and the add flag. The policy file is edited first.
				typeof(global::Install.Installer).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { m_folder, add });
			}
		}

		private XmlDocument Load(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(m_folder + file);
			return doc;
		}

		[Fact]
		public void InstallAddsOneEntryEachAndUninstallRestoresTheFiles()
		{
			Edit(true);
			// The second install must add nothing. Only then do the counts below stay at 2
			// extensions and 3 code groups.
			Edit(true);

			XmlDocument designer = Load("RSReportDesigner.config");
			Assert.Equal("CYNEZA.IQ.ASPivot.ASPivotConnection,CYNEZA.IQ.ASPivot",
				((XmlElement)designer.SelectSingleNode("//Data/Extension[@Name='IQASPivot']")).GetAttribute("Type"));
			Assert.Equal("CYNEZA.IQ.ReportingServices.IQQueryDesigner,CYNEZA.IQ.ReportingServices",
				((XmlElement)designer.SelectSingleNode("//Designer/Extension[@Name='IQASPivot']")).GetAttribute("Type"));
			Assert.Equal(2, designer.SelectNodes("//Extension[@Name='IQASPivot']").Count);
			XmlDocument policy = Load("RSPreviewPolicy.config");
			Assert.Equal(m_folder + "CYNEZA.IQ.ASPivot.dll", policy.SelectSingleNode("//CodeGroup[@Name='ASPivot']/IMembershipCondition/@Url").Value);
			Assert.Equal(m_folder + "CYNEZA.IQ.ReportingServices.dll", policy.SelectSingleNode("//CodeGroup[@Name='IQDesigner']/IMembershipCondition/@Url").Value);
			Assert.Equal(3, policy.SelectNodes("//CodeGroup").Count);

			Edit(false);

			// Comparing raw text means uninstall must also restore the exact formatting, not just
			// the same nodes.
			Assert.Equal(Designer, File.ReadAllText(m_folder + "RSReportDesigner.config"));
			Assert.Equal(Policy, File.ReadAllText(m_folder + "RSPreviewPolicy.config"));
		}
	}
}
