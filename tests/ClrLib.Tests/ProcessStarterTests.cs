/*
 * Runs real "sh", "echo" and "touch" commands through one ProcessStarter, each test in a fresh
 * temp folder, and checks its four ways of starting a program: returning standard output, writing
 * it through a FileLogger, saving it to a file, or only waiting for exit. The assertions fix the
 * failure rules: any text on standard error throws an Exception whose message is that text, and a
 * non-zero exit code throws with the program and its arguments in the message. These rules hold
 * even when standard error outgrows what a pipe holds.
 */
using ClrLib.Logging.Impl;
using ClrLib.OS;
using ClrLib.System_wrappers;
using Xunit;

public class ProcessStarterTests
{
    private readonly ProcessStarter m_starter = new ProcessStarter();

    [Fact]
    public void CapturesOutputAndFailsOnStandardErrorOrExitCode()
    {
        using var dir = new FileSystem.TempDir();
        // The overload with a folder runs the command there, so pwd prints the temp folder as the
        // first line.
        string output = m_starter.StartAndReturnOutput("sh", dir.Path, "-c \"pwd; echo second\"");
        Assert.Equal(new DirectoryInfo(dir.Path).FullName + "\nsecond\n", output);
        Assert.Equal("here\n", m_starter.StartAndReturnOutput("echo", "here"));

        // The exit code here is 0, yet the standard error text alone fails the call, and "out"
        // from standard output is left out of the message.
        var stderr = Assert.Throws<Exception>(() => m_starter.StartAndReturnOutput("sh", "-c \"echo out; echo bad >&2\""));
        Assert.Equal("bad\n", stderr.Message);
        var exitCode = Assert.Throws<Exception>(() => m_starter.StartAndReturnOutput("sh", "-c \"exit 3\""));
        // The message is "Executing of ", the program, " failed:", a newline, then the argument
        // string unchanged.
        Assert.Equal("Executing of sh failed:\n-c \"exit 3\"", exitCode.Message);
    }

    [Fact]
    public void SendsOutputToALogAndToAFile()
    {
        using var dir = new FileSystem.TempDir();
        string log = Path.Combine(dir.Path, "log.txt");
        string file = Path.Combine(dir.Path, "out.txt");

        m_starter.StartAndRedirectOutputToLog("sh", "-c \"echo one; echo two\"", new FileLogger(log));
        m_starter.StartAndSaveOutputToFile("sh", "-c \"echo one; echo two\"", file);

        // Each logged line starts with a prefix ending in " : "; adding 3, the length of that
        // separator, keeps just the command's text.
        Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(log).Select(line => line.Substring(line.IndexOf(" : ") + 3)));
        Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(file));
        Assert.Throws<Exception>(() => m_starter.StartAndSaveOutputToFile("sh", "-c \"exit 1\"", file));
    }

    [Fact]
    public void MoreStandardErrorThanThePipeHoldsFailsInsteadOfHanging()
    {
        using var dir = new FileSystem.TempDir();
        // head and tr write 300000 'x' characters to standard error and nothing to standard
        // output.
        const string args = "-c \"head -c 300000 /dev/zero | tr '\\0' x >&2\"";
        var calls = new Action[]
        {
            () => m_starter.StartAndReturnOutput("sh", args),
            () => m_starter.StartAndRedirectOutputToLog("sh", args, new FileLogger(Path.Combine(dir.Path, "log.txt"))),
            () => m_starter.StartAndSaveOutputToFile("sh", args, Path.Combine(dir.Path, "out.txt"))
        };
        foreach (var call in calls)
        {
            // The call runs on a pool thread, so a deadlock shows as a false Wait after 30 seconds
            // instead of a test run that never ends.
            var run = Task.Run(() => Assert.Throws<Exception>(call));
            Assert.True(run.Wait(TimeSpan.FromSeconds(30)), "the call hung");
            // The whole standard error text, all 300000 characters, must reach the exception
            // message, so none of it may be dropped.
            Assert.Equal(300000, run.Result.Message.Length);
        }
    }

    [Fact]
    public void StartsAndWaitsForExit()
    {
        using var dir = new FileSystem.TempDir();
        string marker = Path.Combine(dir.Path, "marker");
        // The quotes keep the marker path a single argument for touch.
        m_starter.StartAndWaitForExit("touch", "\"" + marker + "\"");
        Assert.True(File.Exists(marker));
    }
}
