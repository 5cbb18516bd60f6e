/*
 * Logs to the plain console and to a file at the given path, using the file logger's defaults.
 */
using ClrLib.Logging.Intf;

namespace ClrLib.Logging.Impl
{
    public class SimpleConsoleAndFileLogger : LoggerDecorator
    {
        public SimpleConsoleAndFileLogger(string pathToLogFile)
        {
            AddLogger(new SimpleConsoleLogger());
            AddLogger(new FileLogger(pathToLogFile));
        }
    }
}
