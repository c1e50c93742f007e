using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CYNEZA.Olap.Plugin.Example
{
	/// <summary>
	/// A host's part for a plug-in: registers the plug-in assembly's path under the Plugins subkey
	/// of the Investigator's registry key, where the Investigator loads it from (every type of the
	/// assembly that implements IInvestigatorPlugin), then opens the Investigator, whose Home tab
	/// shows the plug-in's menu group.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			// This example's plug-in class lives in the start's own assembly; a plug-in of its own
			// is given by its path.
			string path = args.Length > 0 ? args[0] : typeof(ExamplePlugin).Assembly.Location;
			// The host names the Investigator's registry key, as the report designer's query
			// designer does.
			Investigator.RegistryKeyLocation = "Software\\iT-Workplace Limited\\Elralia Query\\Investigator";
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Investigator.RegistryKeyLocation + "\\Plugins"))
			{
				key.SetValue("ExamplePlugin", path);
			}
			Investigator.ShowDialog();
		}
	}
}
