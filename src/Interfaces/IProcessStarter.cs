/*
 * Declares ways to start a process and wait for it, or to capture its output.
 */
using ClrLib.Logging.Intf;

namespace ClrLib.Interfaces
{
    public interface IProcessStarter
    {
        void Start(string processName, string arguments = null, bool runAsAdmin = false);
        void StartAndWaitForExit(string processName, string arguments = null, bool runAsAdmin = false);
        string StartAndReturnOutput(string processName, string arguments = null);
        /// <summary>
        /// A two-string call binds to the overload above, since that overload needs no default
        /// filled in. The second string then counts as arguments, not as the folder.
        /// </summary>
        string StartAndReturnOutput(string processName, string workingDirectory, string arguments = null);
        void StartAndRedirectOutputToLog(string processName, string arguments, LoggerInterface logger);
        void StartAndSaveOutputToFile(string processName, string arguments, string outputFile);
    }
}
