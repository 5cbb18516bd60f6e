/*
 * Writes log messages to standard output with the logger's name in brackets in front; for example,
 * name "Build" and message "done" print "[Build] done". Every level method goes through print.
 * Because isLevelEnabled returns true for every level, all messages are written and every
 * Is*Enabled check returns true. The level itself is not shown in the output.
 */
using ClrLib.Logging.Intf;
using System;
using System.Text;

namespace ClrLib.Logging.Impl
{
    public class ConsoleLogger : LoggerInterface
    {
        private readonly string m_name;

        public ConsoleLogger(string name)
        {
            // A null, empty or whitespace name is refused, so the bracketed prefix is never blank.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name", "Name is mandatory. In other cases use SimpleConsoleLogger!");
            }

            m_name = name;
        }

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
        /// The level is ignored, so print never returns early.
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

            // The prefix and message are built into one string and written with a single WriteLine
            // call.
            StringBuilder output = new StringBuilder("[" + m_name + "] ");
            output.Append(message);
            Console.Out.WriteLine(output.ToString());
        }
    }
}
