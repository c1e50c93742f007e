using System;
using System.Windows.Forms;

namespace CYNEZA.Olap.Start
{
	/// <summary>
	/// Opens the Investigator's main window, or the query document given as the argument.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			if (args.Length > 0)
				new QueryDocument(args[0]).ShowQueryDialog();
			else
				Investigator.ShowDialog();
		}
	}
}
