/*
 * Checks the static WeldavikApp members: the session id is a non-empty Guid that stays the same
 * between reads, IsRunning follows whatever ProcessName holds, and vRestart starts the update
 * helper found in the given folder with a fixed sequence of switches. ProcessName is static and
 * shared by every test, so each test that changes it puts the old value back in finally.
 */
using System.Diagnostics;
using ClrLib;
using ClrLib.OS;
using Xunit;

public class AppControlTests
{
    [Fact]
    public void SessionIdStaysTheSameForTheProcess()
    {
        Assert.NotEqual(Guid.Empty, WeldavikApp.SessionId);
        Assert.Equal(WeldavikApp.SessionId, WeldavikApp.SessionId);
    }

    [Fact]
    public void RunningChecksLookForProcessesByName()
    {
        string old = WeldavikApp.ProcessName;
        try
        {
            WeldavikApp.ProcessName = Process.GetCurrentProcess().ProcessName;
            Assert.True(WeldavikApp.IsRunning());
            WeldavikApp.ProcessName = "no-such-process-here";
            Assert.False(WeldavikApp.IsRunning());
            Assert.False(WeldavikApp.IsWebupdateRunning());
        }
        finally
        {
            WeldavikApp.ProcessName = old;
        }
    }

    [Fact]
    public void RestartStartsTheUpdateHelperWithTheInstallArguments()
    {
        using var dir = new FileSystem.TempDir();
        string args = Path.Combine(dir.Path, "args.txt");
        string helper = Path.Combine(dir.Path, "WeldavikWebUpdateHelper.exe");
        // The helper is a shell script that writes each argument it receives on its own line, so
        // the test can read back exactly what vRestart passed.
        File.WriteAllText(helper, "#!/bin/sh\nfor a in \"$@\"; do echo \"$a\"; done > \"" + args + "\"\n");
        Process.Start("chmod", "+x \"" + helper + "\"").WaitForExit();
        string old = WeldavikApp.ProcessName;
        try
        {
            WeldavikApp.ProcessName = "ddscad";
            WeldavikApp.vRestart(dir.Path, false, true, "/silent", "C:\\Webres", "C:\\Ini");
        }
        finally
        {
            WeldavikApp.ProcessName = old;
        }

        // The helper runs on its own, so the test polls for the file for up to about five seconds
        // (100 × 50 ms), then waits a little longer so the script can finish writing.
        for (int i = 0; i < 100 && !File.Exists(args); i++)
        {
            Thread.Sleep(50);
        }
        Thread.Sleep(100);
        // The ProcessName set before the call comes back twice: once as the process name and once,
        // with .exe added, as the exe file name.
        Assert.Equal(new[] { "/startInstall", "/iniFolder", "C:\\Ini", "/processName", "ddscad", "/exeFolder", dir.Path, "/exeFilename", "ddscad.exe",
            "/startWebUpdate", "True", "/webresDir", "C:\\Webres", "/webupdateArgs", "/silent" }, File.ReadAllLines(args));
    }
}
