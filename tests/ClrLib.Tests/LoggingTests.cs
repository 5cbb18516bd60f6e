/*
 * Tests the console, file, combined and decorator loggers and the unhandled-exception handler,
 * catching console output by swapping Console.Out for a StringWriter. UnhandledExceptions.Logger
 * is static, so the test that sets it puts it back to null afterwards.
 */
using ClrLib;
using ClrLib.Logging.Impl;
using ClrLib.Logging.Intf;
using ClrLib.OS;
using Xunit;

public class LoggingTests
{
    /// <summary>
    /// The original writer is restored in finally, so a failing action cannot leave later tests
    /// writing into this StringWriter.
    /// </summary>
    private static string CaptureConsole(Action action)
    {
        TextWriter original = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return writer.ToString();
    }

    [Fact]
    public void ConsoleLoggersPrintEveryLevelWithOrWithoutTheirName()
    {
        string output = CaptureConsole(() =>
        {
            var named = new ConsoleLogger("svc");
            named.Warn("careful");
            Assert.True(named.IsDebugEnabled());
            LoggerFactory.CreateDefaultLogger().Error("plain");
        });
        // A named logger prefixes "[name] ", and the default logger writes the bare message on its
        // own line; the newline put in front lets that check match at the very start of the
        // output.
        Assert.Contains("[svc] careful" + Environment.NewLine, output);
        Assert.Contains(Environment.NewLine + "plain" + Environment.NewLine, Environment.NewLine + output);
        // A name made only of whitespace is rejected.
        Assert.Throws<ArgumentNullException>(() => new ConsoleLogger(" "));
    }

    [Fact]
    public void FileLoggerFiltersByLevelAndHalvesAFileThatGrowsTooLarge()
    {
        using var dir = new FileSystem.TempDir();
        string path = Path.Combine(dir.Path, "log.txt");
        // The second argument limits the file's size; after 40 error lines the file must stay
        // under 1000 bytes, end with the newest line and have lost the early "shown" line.
        var logger = new FileLogger(path, 1);
        // At WARN the info message is left out of the file but fatal stays enabled, and each
        // written line ends with " : " and the message.
        logger.SetLogLevel(LogLevel.WARN);
        logger.Info("hidden");
        logger.Warn("shown");
        Assert.False(logger.IsInfoEnabled());
        Assert.True(logger.IsFatalEnabled());
        Assert.EndsWith(" : shown", File.ReadAllLines(path).Single());

        for (int i = 0; i < 40; i++)
        {
            logger.Error("line " + i);
        }
        string[] lines = File.ReadAllLines(path);
        Assert.InRange(new FileInfo(path).Length, 1, 1000);
        Assert.EndsWith(" : line 39", lines.Last());
        Assert.DoesNotContain(lines, line => line.EndsWith(" : shown"));
    }

    [Fact]
    public void ConsoleAndFileLoggerWritesToBothAndTheExceptionHandlerLogsFatal()
    {
        using var dir = new FileSystem.TempDir();
        string path = Path.Combine(dir.Path, "log.txt");
        var logger = new SimpleConsoleAndFileLogger(path);
        UnhandledExceptions.Logger = logger;
        string output = CaptureConsole(() =>
        {
            logger.Debug("both");
            // The handler logs the exception type and message behind "UnhandledExceptions: " to
            // both the console and the file.
            UnhandledExceptions.Handler(this, new UnhandledExceptionEventArgs(new InvalidOperationException("boom"), false));
        });
        UnhandledExceptions.Logger = null;

        Assert.Contains("both", output);
        Assert.Contains("UnhandledExceptions: System.InvalidOperationException: boom", output);
        Assert.EndsWith(" : both", File.ReadAllLines(path)[0]);
        Assert.Contains("UnhandledExceptions: System.InvalidOperationException: boom", File.ReadAllText(path));
    }

    [Fact]
    public void AFailingLoggerDoesNotKeepTheOthersFromTheMessage()
    {
        using var dir = new FileSystem.TempDir();
        string path = Path.Combine(dir.Path, "log.txt");
        // The decorator gets a file logger whose folder does not exist and a logger that throws on
        // Fatal, and the third logger must still get the message; with that set, error counts as
        // enabled and warn does not.
        var fanOut = new FanOut();
        fanOut.AddLogger(new FileLogger(Path.Combine(dir.Path, "missing", "log.txt")));
        fanOut.AddLogger(new ThrowingLogger());
        var file = new FileLogger(path);
        file.SetLogLevel(LogLevel.ERROR);
        fanOut.AddLogger(file);

        fanOut.Fatal("still written");
        Assert.EndsWith(" : still written", File.ReadAllText(path).Trim());
        Assert.True(fanOut.IsErrorEnabled());
        Assert.False(fanOut.IsWarnEnabled());
    }

    private class FanOut : LoggerDecorator
    {
    }

    /// <summary>
    /// Only Fatal is reimplemented to throw, and every other call goes to SimpleConsoleLogger.
    /// </summary>
    private class ThrowingLogger : SimpleConsoleLogger, LoggerInterface
    {
        void LoggerInterface.Fatal(string message) => throw new IOException("disk full");
    }
}
