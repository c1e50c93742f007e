/*
 * A tree view that, on Windows NT major version 6 or later, adds extra window and extended tree
 * style bits and hands its handle to Win32.SetWindowTheme with the "explorer" theme name. The
 * plain window style is added in CreateParams so it applies when the handle is created. The
 * extended styles need a live handle, so they are read, combined and written back after
 * base.OnHandleCreated.
 */
using System;
using System.Windows.Forms;

namespace CYNEZA.FormControls
{
    public class TreeView : System.Windows.Forms.TreeView
    {
        private bool IsVistaOrLater
        {
            get
            {
                return (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6);
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams par = base.CreateParams;
                if (IsVistaOrLater)
                    par.Style |= 0x00008000;
                return par;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (IsVistaOrLater)
            {
                //STYLE EX : http://msdn.microsoft.com/fr-fr/library/bb773988(en-us,VS.85).aspx
                int styles = Win32.SendMessage(Handle, Win32.TVM_GETEXTENDEDSTYLE, 0, 0);
                // The current extended styles are read first and ORed, so bits already set are
                // kept.
                styles |= 0x0020;
                styles |= 0x0040; //ADD FADE EFFECT ON EXPAND/COLLAPSE WITH MOUSE
                Win32.SendMessage(Handle, Win32.TVM_SETEXTENDEDSTYLE, 0, styles);

                //USE VISTA LIKE PARAMETER
                Win32.SetWindowTheme(Handle, "explorer", null);
            }
        }

    }
}
