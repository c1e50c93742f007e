/*
 * A list view that hands its window handle to Win32.SetWindowTheme with the "explorer" theme name.
 * It does this once the handle exists, and only on Windows NT major version 6 or later.
 */
using System;
using System.Windows.Forms;

namespace CYNEZA.FormControls
{
    public class ListView : System.Windows.Forms.ListView
    {
        public ListView() { }

        private bool IsVistaOrLater
        {
            get
            {
                return (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (IsVistaOrLater)
            {
                Win32.SetWindowTheme(Handle, "explorer", null);
            }
        }

    }
}
