/*
 * Writes each message to standard output exactly as given, with no name, level or timestamp. All
 * level methods share print, and isLevelEnabled returns true for any level, so nothing is filtered
 * and every Is*Enabled check returns true.
 */
using ClrLib.Logging.Intf;
using System;

namespace ClrLib.Logging.Impl
{
    public class SimpleConsoleLogger : LoggerInterface
    {
        public bool IsDebugEnabled()
        {
            return isLevelEnabled(LogLevel.DEBUG);
        }

        public void Debug(string message)
        {
            print(LogLevel.DEBUG, message);
        }

        public bool IsInfoEnabled()
        {
            return isLevelEnabled(LogLevel.INFO);
        }

        public void Info(string message)
        {
            print(LogLevel.INFO, message);
        }

        public bool IsWarnEnabled()
        {
            return isLevelEnabled(LogLevel.WARN);
        }

        public void Warn(string message)
        {
            print(LogLevel.WARN, message);
        }

        public bool IsErrorEnabled()
        {
            return isLevelEnabled(LogLevel.ERROR);
        }

        public void Error(string message)
        {
            print(LogLevel.ERROR, message);
        }

        public bool IsFatalEnabled()
        {
            return isLevelEnabled(LogLevel.FATAL);
        }

        public void Fatal(string message)
        {
            print(LogLevel.FATAL, message);
        }

        /// <summary>
        /// The level is not consulted, so print's early return is never taken.
        /// </summary>
        private bool isLevelEnabled(LogLevel level)
        {
            return true;
        }

        private void print(LogLevel level, string message)
        {
            if (!isLevelEnabled(level))
            {
                return;
            }

            // Messages of every level go to standard output; none are sent to the error stream.
            Console.Out.WriteLine(message);
        }
    }
}
