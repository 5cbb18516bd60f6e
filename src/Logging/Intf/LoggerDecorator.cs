/*
 * Base for loggers that forward to a list of inner loggers filled through AddLogger. Each write
 * method sends the message to each inner logger in the order they were added. Each Is*Enabled
 * method reports true only if every inner logger does.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClrLib.Logging.Intf
{
    public abstract class LoggerDecorator : LoggerInterface
    {
        /// <summary>
        /// Duplicates are allowed, so a logger added twice receives each message twice.
        /// </summary>
        private readonly IList<LoggerInterface> m_loggers = new List<LoggerInterface>();

        /// <summary>
        /// Added loggers are kept for the object's lifetime; there is no way to remove one.
        /// </summary>
        public void AddLogger(LoggerInterface logger)
        {
            m_loggers.Add(logger);
        }

        public bool IsDebugEnabled()
        {
            // With no inner loggers, Any finds nothing and the result is true; a single disabled
            // logger makes it false.
            return !m_loggers.Any(logger => !logger.IsDebugEnabled());
        }

        public void Debug(string message)
        {
            foreach (LoggerInterface logger in m_loggers)
            {
                // An exception from one inner logger is swallowed so that the rest still receive
                // the message; the caller never sees it.
                try
                {
                    logger.Debug(message);
                }
                catch (Exception)
                {
                }
            }
        }

        public bool IsInfoEnabled()
        {
            return !m_loggers.Any(logger => !logger.IsInfoEnabled());
        }

        public void Info(string message)
        {
            foreach (LoggerInterface logger in m_loggers)
            {
                try
                {
                    logger.Info(message);
                }
                catch (Exception)
                {
                }
            }
        }

        public bool IsWarnEnabled()
        {
            return !m_loggers.Any(logger => !logger.IsWarnEnabled());
        }

        public void Warn(string message)
        {
            foreach (LoggerInterface logger in m_loggers)
            {
                try
                {
                    logger.Warn(message);
                }
                catch (Exception)
                {
                }
            }
        }

        public bool IsErrorEnabled()
        {
            return !m_loggers.Any(logger => !logger.IsErrorEnabled());
        }

        public void Error(string message)
        {
            foreach (LoggerInterface logger in m_loggers)
            {
                try
                {
                    logger.Error(message);
                }
                catch (Exception)
                {
                }
            }
        }

        public bool IsFatalEnabled()
        {
            return !m_loggers.Any(logger => !logger.IsFatalEnabled());
        }

        public void Fatal(string message)
        {
            foreach (LoggerInterface logger in m_loggers)
            {
                try
                {
                    logger.Fatal(message);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
