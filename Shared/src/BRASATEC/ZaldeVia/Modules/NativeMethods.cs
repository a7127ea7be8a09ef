/*
 * Declares Win32 P/Invoke entry points for window theming, messages, focus, key mapping and mapped
 * network drive lookup, plus tree-view and window constants that callers pass through SendMessage.
 */
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BRASATEC.ZaldeVia.Modules
{
    // interop constants, andwhatever else...
    public static class NativeMethods
    {
        // pinvokes for uxtheme
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int SetWindowTheme(IntPtr hWnd, string appName, string partList);

        //pinvokes for user32
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKeyW(uint uCode, uint uMapType);

        public static char KeyToChar(uint keyCode)
        {
            // Map type 2 (MAPVK_VK_TO_CHAR) gives the unshifted character for a virtual-key code,
            // or 0 when the key has none.
            var uh = MapVirtualKeyW(keyCode, 2);
            // The cast keeps only the low 16 bits, so an untranslatable key comes back as '\0'.
            return (char)uh;
        }

        /// <summary>
        /// The length is counted in characters and passed by reference, so the call can report the
        /// buffer size it needs.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int WNetGetConnection(
            [MarshalAs(UnmanagedType.LPTStr)] string localname,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName,
            ref int length);

        // misc consts
        public const int TV_FIRST = 0x1100;
        /// <summary>
        /// Tree-view messages are offsets from TV_FIRST, e.g. 0x1100 + 10 = 0x110A.
        /// </summary>
        public const int TVM_GETNEXTITEM = TV_FIRST + 10;
        public const int TVM_SETEXTENDEDSTYLE = TV_FIRST + 44;
        public const int TVM_GETEXTENDEDSTYLE = TV_FIRST + 45;
        public const int TVM_EX_FADEINOUTEXPANDOS = 0x0040;
        public const int TVM_EX_MULTISELECT = 0x0002;
        public const int TVM_EX_DOUBLEBUFFER = 0x0004;
        /// <summary>
        /// The TVGN_ values go in wParam of TVM_GETNEXTITEM to choose which item it returns.
        /// </summary>
        public const int TVGN_NEXTSELECTED = 0x0B;
        public const int TVGN_CARET = 0x9;
        public const int SPACE_IL = 3;
        public const int WS_CLIPCHILDREN = 0x02000000;
        /// <summary>
        /// A zero wParam suspends redrawing and a nonzero one resumes it.
        /// </summary>
        public const int WM_SETREDRAW = 0x000B;
    }
}
