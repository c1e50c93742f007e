using System;
using System.Runtime.InteropServices;

namespace CYNEZA.FormControls
{
    /// <summary>
    /// The Win32 calls that give the tree and list views the Explorer theme on Windows NT 6 and later.
    /// </summary>
    internal static class Win32
    {
        public const int TVM_SETEXTENDEDSTYLE = 0x112C;
        public const int TVM_GETEXTENDEDSTYLE = 0x112D;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        public static extern int SetWindowTheme(IntPtr hWnd, string appName, string idList);
    }
}
