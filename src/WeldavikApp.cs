/*
 * Holds process-wide static state about the running main application, its window handle, process
 * name and exe file name, and uses it to close, restart, focus or probe that application. vClose
 * first sends a close command to every window whose root owner is the stored main window handle,
 * through boWindowEnumProc. It then closes the matching process's main window and kills a helper
 * utility process. vRestart can call vClose first and then starts an update helper executable,
 * with arguments built from either ProcessName or the window handle. WeldavikAppWindowHandle,
 * ProcessName and ExeFileName need to be set before these calls so they reach the intended
 * application.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace ClrLib
{
    public class WeldavikApp
    {
        static IntPtr weldavikAppWindowHandle = IntPtr.Zero;
        public static IntPtr WeldavikAppWindowHandle
        {
            get { return weldavikAppWindowHandle; }
            set { weldavikAppWindowHandle = value; }
        }

        static string iniFileLocation;
        public static string WeldavikMainLocation
        {
            get { return iniFileLocation; }
            set { iniFileLocation = value; }
        }

        static string exeFolder;
        public static string ExeFolder
        {
            get { return exeFolder; }
            set { exeFolder = value; }
        }

        static string exeFileName;
        public static string ExeFileName
        {
            get { return exeFileName; }
            set { exeFileName = value; }
        }

        static DialogResult closeApp = DialogResult.None;
        public static DialogResult CloseApp
        {
            get { return closeApp; }
            set { closeApp = value; }
        }

        static string processName = null;
        public static string ProcessName
        {
            get { return processName; }
            set { processName = value; }
        }

        static bool sSessionIdIsCreated = false;
        static object sSessionIdInstanceLock = new object();
        static Guid sSessionId;
        public static Guid SessionId
        {
            get
            {
                // The flag is tested again inside the lock, so a thread that waited there does not
                // replace the GUID made by the thread before it; the GUID then lasts for the life
                // of the process.
                if (!sSessionIdIsCreated)
                {
                    lock (sSessionIdInstanceLock)
                    {
                        if (!sSessionIdIsCreated)
                        {
                            sSessionId = Guid.NewGuid();
                            sSessionIdIsCreated = true;
                        }
                    }
                }
                return sSessionId;
            }
        }

        /// <summary>
        /// Window enumeration callback for vClose: any window whose root owner, found by walking
        /// the parent and owner chain, is the stored main window gets SC_CLOSE through
        /// WM_SYSCOMMAND, the same as choosing Close from its system menu. Returning true lets
        /// enumeration go on over the remaining windows.
        /// </summary>
        public static bool boWindowEnumProc(IntPtr hwnd, int lParam)
        {
            if(NativeMethods.GetAncestor(hwnd, NativeMethods.GA_ROOTOWNER) == weldavikAppWindowHandle)
            {
                NativeMethods.SendMessage(hwnd, NativeMethods.WM_SYSCOMMAND, (IntPtr)NativeMethods.SC_CLOSE, IntPtr.Zero);
            }
            return true; // continue enumeration
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public static void vRestart(string sExeDir, bool boClose, bool boStartWebUpdate, string sWebupdateArgs, string sWebresDir, string sIniDir)
        {
            // When boClose is set, the running application and its owned windows are closed before
            // the helper is started.
            if (boClose)
                vClose();
            string sWebupdateHelper = sExeDir + "\\WeldavikWebUpdateHelper.exe";
            // If the helper executable is missing, a warning is shown and nothing is started.
            if (!File.Exists(sWebupdateHelper))
            {
                MessageBox.Show("WeldavikWebUpdateHelper.exe not found in " + sExeDir, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                Process proc = new Process();
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.CreateNoWindow = true; //Filen skjules egentlig av WindowStyle....
                proc.StartInfo.FileName = sWebupdateHelper;
                // With a process name, the helper gets that name and an exe name derived from it,
                // so "App" gives "/exeFilename App.exe". Without one, it gets the main window
                // handle and the stored ExeFileName. boStartWebUpdate is passed as "True" or
                // "False", and sWebupdateArgs is appended unquoted, so it can carry several
                // arguments.
                if (processName != null)
                    proc.StartInfo.Arguments = "/startInstall /iniFolder \"" + sIniDir + "\" /processName \"" + processName + "\" /exeFolder \"" + sExeDir + "\" /exeFilename "
                        + processName + ".exe /startWebUpdate " + boStartWebUpdate.ToString() + " /webresDir \"" + sWebresDir + "\" /webupdateArgs " + sWebupdateArgs;
                else
                {
                    proc.StartInfo.Arguments = "/startInstall /iniFolder \"" + sIniDir + "\" /windowHandle \"" + weldavikAppWindowHandle.ToString() + "\" /exeFolder \"" + sExeDir + "\" /exeFilename "
                        + exeFileName + " /startWebUpdate " + boStartWebUpdate.ToString() + " /webresDir \"" + sWebresDir + "\" /webupdateArgs " + sWebupdateArgs;
                }
                proc.Start();
            }
            catch (Exception e)
            {
                // A failure to start the helper is shown in a message box instead of reaching the
                // caller.
                MessageBox.Show(e.Message);
            }
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public static void vClose()
        {
            //lukker enchilds
            NativeMethods.WindowEnumDelegate wed = new NativeMethods.WindowEnumDelegate(boWindowEnumProc);
            // With a null parent, EnumChildWindows walks the top-level windows, so dialogs and
            // tool windows owned by the main window are found as well.
            NativeMethods.EnumChildWindows(IntPtr.Zero, wed, IntPtr.Zero);

            Process[] pArray;
            // Without a ProcessName, a fixed default process name is searched.
            if (ProcessName != null)
                pArray = Process.GetProcessesByName(ProcessName);
            else
                pArray = Process.GetProcessesByName("WELDAVIKWin");

            foreach (Process p in pArray)
            {
                // Only the process whose main window is the stored handle is asked to close, after
                // a half-second pause.
                if (p.MainWindowHandle == WeldavikAppWindowHandle)//og mainprosessen selv
                {
                    Thread.Sleep(500);
                    p.CloseMainWindow();
                }
            }
            // Kill ddsutil.exe - vi har ikke et eget vindu som vi kan stenge denne med
            foreach (Process p in Process.GetProcessesByName("ddsutil"))
            {
                p.Kill();
            }
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        static public void vBringToFront()
        {
            // With a process name, every process of that name has its main window brought forward;
            // otherwise the stored window handle is used.
            if (ProcessName != null)
            {
                foreach (Process p in Process.GetProcessesByName(processName))
                {
                    NativeMethods.SetForegroundWindow(p.MainWindowHandle);
                }
                return;
            }
            NativeMethods.SetForegroundWindow(weldavikAppWindowHandle);
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public static bool IsRunning()
        {
            // True when at least one process with the name in ProcessName is running.
            return Process.GetProcessesByName(ProcessName).Length != 0;
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public static bool IsWebupdateRunning()
        {
            // Reports whether either of two update process names is currently running.
            return Process.GetProcessesByName("ddswebupdate").Length != 0 || Process.GetProcessesByName("ddswebupdateinterop").Length != 0;
        }
    }

}
