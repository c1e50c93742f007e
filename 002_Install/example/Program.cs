using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;

namespace Install.Example
{
	/// <summary>
	/// The MSI host's part for the installer custom action: lays out a folder as the setup leaves
	/// it (the product under "seldaTix Limited\Elralia Query", the report designer's
	/// PrivateAssemblies folder beside it holding its two config files), passes the installer's
	/// own path as the assemblypath parameter and runs Install or Uninstall, then prints the two
	/// config files.
	/// </summary>
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length < 1 || (args[0] != "install" && args[0] != "uninstall"))
			{
				Console.WriteLine("InstallExample install|uninstall [folder]");
				return 1;
			}
			string root = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "InstallExample"));
			string here = AppDomain.CurrentDomain.BaseDirectory;
			string product = Path.Combine(root, Path.Combine("seldaTix Limited", "Elralia Query"));
			string designer = Path.Combine(root, Path.Combine("Microsoft Visual Studio 8", Path.Combine("Common7", Path.Combine("IDE", "PrivateAssemblies"))));

			Installer installer = new Installer();
			if (args[0] == "install")
			{
				// The setup has copied the product's files; the help file is not in this repo, so an
				// empty one stands in its place.
				Directory.CreateDirectory(product);
				foreach (string file in Directory.GetFiles(here, "*.dll"))
					File.Copy(file, Path.Combine(product, Path.GetFileName(file)), true);
				if (!File.Exists(Path.Combine(product, "Investigator.chm")))
					File.WriteAllText(Path.Combine(product, "Investigator.chm"), "");
				Directory.CreateDirectory(designer);
				foreach (string name in new string[] { "RSReportDesigner.config", "RSPreviewPolicy.config" })
					if (!File.Exists(Path.Combine(designer, name)))
						File.Copy(Path.Combine(here, Path.Combine("InstallExample", name)), Path.Combine(designer, name));
			}

			// The installer cuts its folder from the path at the last backslash, as a Windows path
			// is written (MONO_IOMAP=all opens such paths here). The parameter is set directly, as
			// Mono's InstallContext does not split "/assemblypath=..." command line arguments.
			installer.Context = new InstallContext();
			installer.Context.Parameters["assemblypath"] = Path.Combine(product, "Install.dll").Replace('/', '\\');
			if (args[0] == "install")
				installer.Install(new Hashtable());
			else
				installer.Uninstall(new Hashtable());

			foreach (string name in new string[] { "RSReportDesigner.config", "RSPreviewPolicy.config" })
			{
				string path = Path.Combine(designer, name);
				Console.WriteLine(path + ":");
				Console.WriteLine(File.Exists(path) ? File.ReadAllText(path) : "(none)");
			}
			Console.WriteLine("Designer folder: " + string.Join(", ", Array.ConvertAll(Directory.Exists(designer)
				? Directory.GetFiles(designer) : new string[0], delegate(string f) { return Path.GetFileName(f); })));
			return 0;
		}
	}
}
