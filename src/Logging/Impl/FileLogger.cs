/*
 * Appends timestamped messages to one text file and keeps it bounded in size. Each level method
 * calls print, which drops the message if its level is below the threshold. Otherwise print
 * appends a line "time : message", then checks the file length and, when it is over the limit,
 * rewrites the file keeping its later half. The threshold starts at DEBUG and can be changed with
 * SetLogLevel; the level is not written to the file.
 */
using ClrLib.Logging.Intf;
using System;
using System.Collections.Generic;
using System.IO;

namespace ClrLib.Logging.Impl
{
    public class FileLogger : LoggerInterface
    {
        private readonly string m_pathToLogFile;
        private readonly int m_maxSizeInKB;
        private LogLevel m_logLevel;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pathToLogFile">The path to the log file.</param>
        public FileLogger(string pathToLogFile, int maxSizeInKB = 2147483)
        {
            m_pathToLogFile = pathToLogFile;
            // The limit counts 1000 bytes per KB; the default 2147483 gives 2147483000 bytes,
            // which still fits in an int.
            m_maxSizeInKB = maxSizeInKB;
            m_logLevel = LogLevel.DEBUG;
        }

        #region LoggerInterface Members

        public void Debug(string message)
        {
            print(LogLevel.DEBUG, message);
        }

        public void Error(string message)
        {
            print(LogLevel.ERROR, message);
        }

        public void Fatal(string message)
        {
            print(LogLevel.FATAL, message);
        }

        public void Info(string message)
        {
            print(LogLevel.INFO, message);
        }

        public void SetLogLevel(LogLevel logLevel)
        {
            m_logLevel = logLevel;
        }

        public bool IsDebugEnabled()
        {
            return IsLevelEnabled(LogLevel.DEBUG);
        }

        public bool IsErrorEnabled()
        {
            return IsLevelEnabled(LogLevel.ERROR);
        }

        public bool IsFatalEnabled()
        {
            return IsLevelEnabled(LogLevel.FATAL);
        }

        public bool IsInfoEnabled()
        {
            return IsLevelEnabled(LogLevel.INFO);
        }

        public bool IsWarnEnabled()
        {
            return IsLevelEnabled(LogLevel.WARN);
        }

        public void Warn(string message)
        {
            print(LogLevel.WARN, message);
        }

        #endregion LoggerInterface Members

        /// <summary>
        /// A level passes when it is at or above the threshold in the LogLevel enum's order.
        /// </summary>
        private bool IsLevelEnabled(LogLevel level)
        {
            return level >= m_logLevel;
        }

        private void print(LogLevel level, string message)
        {
            if (!IsLevelEnabled(level))
            {
                return;
            }

            // Any failure while writing or shrinking is swallowed here, so print never throws to
            // the caller.
            try
            {
                File.AppendAllText(
                    m_pathToLogFile, 
                    DateTime.Now.ToString() + " : " + message + Environment.NewLine);

                // The size is checked after the append, so the file can exceed the limit by the
                // last message until it is shrunk.
                if (logFileNeedsToBeShrinked())
                {
                    shrinkLogFile();
                }
            }
            catch
            {
            }
        }

        private bool logFileNeedsToBeShrinked()
        {
            FileInfo logfile = new FileInfo(m_pathToLogFile);
            
            return logfile.Length > m_maxSizeInKB * 1000;
        }

        private void shrinkLogFile()
        {
            // With an odd count the later half is the larger; for example, 9 lines lose the first
            // 4 and keep 5.
            List<string> linesInLogFile = new List<string>(File.ReadAllLines(m_pathToLogFile));
            // Removes the first 50% of the log file to keep the load of the logger small.
            linesInLogFile.RemoveRange(0, linesInLogFile.Count / 2);
            File.WriteAllLines(m_pathToLogFile, linesInLogFile.ToArray());
        }
    }
}
