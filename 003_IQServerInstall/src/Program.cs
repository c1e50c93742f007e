using System;
using System.Windows.Forms;

namespace IQServerInstall
{
    static class Program
    {
        /// <summary>
        /// The setup window of the report server side.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new InstallWindow());
        }
    }
}
