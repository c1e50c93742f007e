using System;
using System.Windows.Forms;

namespace CYNEZA.Olap.Plugin.Example
{
	/// <summary>
	/// A host's start for a plug-in: loads the plug-in assembly by its path, as the Investigator
	/// loads each path listed under the Plugins subkey of its registry key (LoadPlugin creates every
	/// type of the assembly that implements IInvestigatorPlugin), then opens the Investigator, whose
	/// Home tab shows the plug-in's menu group.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			// This example's plug-in class lives in the start's own assembly; a plug-in of its own
			// is given by its path.
			Investigator.LoadPlugin(args.Length > 0 ? args[0] : typeof(ExamplePlugin).Assembly.Location);
			Investigator.ShowDialog();
		}
	}
}
