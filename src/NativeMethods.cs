/*
 * Collects Win32 message constants and user32 imports for finding, inspecting, focusing and
 * messaging windows. The imports are internal, so only this assembly calls them.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ClrLib 
{
    public static class NativeMethods
    {
        public const int WM_COMMAND = 0x0111;
        /// <summary>
        /// SC_ values go in wParam of a WM_SYSCOMMAND message, for example SendMessage(hWnd,
        /// WM_SYSCOMMAND, (IntPtr)SC_CLOSE, IntPtr.Zero).
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_CLOSE = 0xF060;
        public const int SC_RESTORE = 0xF120;
        public const int SC_MINIMIZE = 0xF020;
        public const int SC_MAXIMIZE = 0xF030;
        public const int SC_NEXTWINDOW = 0xF040;
        public const int SC_PREVWINDOW = 0xF050;
        /// <summary>
        /// wCmd values for GetWindow.
        /// </summary>
        public const Int32 GW_HWNDNEXT = 2;
        public const Int32 GW_HWNDPREV = 3;
        public const Int32 GW_OWNER = 4;
        /// <summary>
        /// gaFlags for GetAncestor: the owned root window.
        /// </summary>
        public const Int32 GA_ROOTOWNER = 3;

        public const int WM_ACTIVATE = 0x0006;
        public const int WM_KILLFOCUS = 0x0008;

        /// <summary>
        /// Blocks until the target window's thread has handled the message.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr SendMessage(IntPtr hWnd, Int32 Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Binds the Unicode FindWindowW explicitly; either argument may be null to match any.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "FindWindowW")]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetWindow(IntPtr hwnd, Int32 wCmd);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Size the buffer from GetWindowTextLength plus one, because nMaxCount counts the
        /// terminating null: a 5-character title needs capacity 6.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern Int32 GetWindowText(IntPtr hWnd, [Out] StringBuilder lpString, Int32 nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern Int32 GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern bool IsWindow(IntPtr hWnd);

        /// <summary>
        /// Passing IntPtr.Zero skips the process id output; the return value is the thread id.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern Int32 GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

        /// <summary>
        /// As with the other SetLastError imports, read failure details with
        /// Marshal.GetLastWin32Error straight after the call.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern Int32 SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr GetAncestor(IntPtr hwnd, Int32 gaFlags);

        /// <summary>
        /// The delegate must stay referenced until the call returns; returning false from it stops
        /// the enumeration.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern Int32 EnumChildWindows(IntPtr hwnd, WindowEnumDelegate del, IntPtr lParam);

        [DllImport("user32.dll")]
        internal static extern IntPtr SetFocus(IntPtr hwnd);

        internal delegate Boolean WindowEnumDelegate(IntPtr hwnd, Int32 lParam);
    }
}
