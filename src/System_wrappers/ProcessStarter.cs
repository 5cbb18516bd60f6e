using ClrLib.Interfaces;
using ClrLib.Logging.Intf;
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Text;

namespace ClrLib.System_wrappers
{
    public class ProcessStarter : IProcessStarter
    {
        /// <summary>
        /// Executes the given process by the path.
        /// </summary>
        /// <param name="processName">Name of the process.</param>
        /// <param name="arguments">Arguments given to the process.</param>
        /// <param name="runAsAdmin">If Process should be started in Adminstrator mode.</param>
        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public void Start(string processName, string arguments = null, bool runAsAdmin = false)
        {
            start(processName, false, arguments, runAsAdmin);
        }

        /// <summary>
        /// Executes the given process by the path and wait until it is exited.
        /// </summary>
        /// <param name="processName">Name of the process.</param>
        /// <param name="arguments">Arguments given to the process.</param>
        /// <param name="runAsAdmin">If Process should be started in Adminstrator mode.</param>
        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public void StartAndWaitForExit(string processName, string arguments = null, bool runAsAdmin = false)
        {
            start(processName, true, arguments, runAsAdmin);
        }

        /// <summary>
        /// Executes the given process by the path.
        /// </summary>
        /// <param name="processName">Name of the process.</param>
        /// <param name="waitForExit">Wait until process has exited.</param>
        /// <param name="arguments">Arguments given to the process.</param>
        /// <param name="runAsAdmin">If Process should be started in Adminstrator mode.</param>
        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void start(string processName, bool waitForExit, string arguments = null, bool runAsAdmin = false)
        {
            // Leaves UseShellExecute at its .NET default, which is false; the runas verb only
            // takes effect when shell execution is used. Disposing releases only the handle; a
            // process not waited for runs on.
            using (Process process = new Process())
            {
                process.StartInfo.FileName = processName;
                // A blank argument string leaves Arguments at its default.
                if (!string.IsNullOrWhiteSpace(arguments))
                {
                    process.StartInfo.Arguments = arguments;
                }

                if (runAsAdmin)
                {
                    process.StartInfo.Verb = "runas";
                }

                process.Start();
                if (waitForExit)
                {
                    // Blocks without a timeout until the process exits.
                    process.WaitForExit();
                }
            }
        }

        /// <summary>
        /// Executes the given process in the current working directory and yield the output back.
        /// </summary>
        /// <param name="processName">Name of the process.</param>
        /// <param name="arguments">The arguments, which should be added to the process execution.</param>
        /// <returns>The output of the process.</returns>
        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public string StartAndReturnOutput(string processName, string arguments = null)
        {
            return this.StartAndReturnOutput(processName, Environment.CurrentDirectory, arguments);
        }

        /// <summary>
        /// Executes the given process in the given directory and yield the output back.
        /// </summary>
        /// <param name="processName">Name of the process.</param>
        /// <param name="workingDirectory">The working directory for the process.</param>
        /// <param name="arguments">The arguments, which should be added to the process execution.</param>
        /// <returns>The output of the process.</returns>
        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public string StartAndReturnOutput(string processName, string workingDirectory, string arguments = null)
        {
            Process process = new Process();
            process.StartInfo.FileName = processName;
            process.StartInfo.WorkingDirectory = workingDirectory;
            process.StartInfo.Arguments = arguments;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.StandardErrorEncoding = Encoding.UTF8;
            process.StartInfo.StandardOutputEncoding = Encoding.UTF8;

            StringBuilder output = new StringBuilder();

            // The final event has null Data, which marks end of stream and is skipped.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) output.Append(e.Data).Append(Environment.NewLine); };

            startWaitAndCheck(process);

            return output.ToString();
        }

        public void StartAndRedirectOutputToLog(string processName, string arguments, LoggerInterface logger)
        {
            Process process = new Process();
            process.StartInfo.FileName = processName;
            process.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            process.StartInfo.Arguments = arguments;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.StandardErrorEncoding = Encoding.UTF8;
            process.StartInfo.StandardOutputEncoding = Encoding.UTF8;

            // The final event has null Data, which marks end of stream and is skipped.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) logger.Info(e.Data);};

            startWaitAndCheck(process);
        }

        public void StartAndSaveOutputToFile(string processName, string arguments, string outputFile)
        {
            Process process = new Process();
            process.StartInfo.FileName = processName;
            process.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            process.StartInfo.Arguments = arguments;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.StandardErrorEncoding = Encoding.UTF8;
            process.StartInfo.StandardOutputEncoding = Encoding.UTF8;

            // The file is reopened for every line; the null end-of-stream event is skipped.
            process.OutputDataReceived += (s, e) => 
            {
                if (e.Data == null)
                    return;
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(outputFile))
                {
                    sw.WriteLine(e.Data);
                }
            };

            startWaitAndCheck(process);
        }

        /// <summary>
        /// Starts the process with its output read through its events, waits for it and checks
        /// how it ended; the process and its streams are disposed afterwards, also on failure.
        /// </summary>
        private void startWaitAndCheck(Process process)
        {
            using (process)
            {
                process.Start();
                process.BeginOutputReadLine();
                // Standard error is read alongside, so a child filling its pipe cannot block.
                var error = process.StandardError.ReadToEndAsync();

                // The parameterless WaitForExit also waits for the asynchronous output reading to
                // finish, so output is complete when it returns.
                process.WaitForExit();

                checkIfProcessFailed(process, error.Result);
            }
        }

        /// <summary>
        /// Anything written to stderr counts as failure even when the exit code is 0.
        /// </summary>
        private void checkIfProcessFailed(Process process, string errorOut)
        {
            if (!string.IsNullOrWhiteSpace(errorOut) || process.ExitCode != 0)
            {
                string exceptionMessage = "Executing of " + process.StartInfo.FileName + " failed:" + Environment.NewLine + process.StartInfo.Arguments;

                if (!string.IsNullOrWhiteSpace(errorOut))
                {
                    // When stderr has text, it replaces the file-and-arguments message entirely.
                    exceptionMessage = errorOut;
                }

                throw new Exception(exceptionMessage);
            }
        }
    }
}
