using System;
using System.Windows.Forms;

namespace CYNEZA.Olap.Start
{
	/// <summary>
	/// Opens the Investigator's main window, or the query document given as the argument. Its options
	/// (and the support, data-source server and report server settings) are kept under the HKCU key below.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Investigator.RegistryKeyLocation = "Software\\iT-Workplace Limited\\Elralia Query\\Investigator";
			if (args.Length > 0)
				new QueryDocument(args[0]).ShowQueryDialog();
			else
				Investigator.ShowDialog();
		}
	}
}
