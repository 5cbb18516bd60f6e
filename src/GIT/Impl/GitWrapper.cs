/*
 * Drives a git executable through IProcessStarter, running each command against the repository
 * folder and returning its output. The constructor validates its arguments and runs git init when
 * no .git folder exists, so each instance works on a repository. Commit stages everything,
 * commits, and then reads the newest log entry back through GitLogTranslator. CloneTo clones,
 * resets the clone to a commit through a second wrapper, and then deletes the clone's .git folder
 * to leave a plain copy of the files. Logging is optional and only at debug level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClrLib.GIT.Intf;
using ClrLib.Interfaces;
using ClrLib.Logging.Intf;

namespace ClrLib.GIT.Impl
{
    public class GitWrapper : IGitWrapper
    {
        /// <summary>
        /// Reused for the wrapper that CloneTo builds on the clone.
        /// </summary>
        private readonly string m_exePath;
        private readonly IProcessStarter m_processStarter;
        private readonly LoggerInterface m_logger;

        /// <summary>
        /// The checks run in order and throw before any field is set. Only the logger may be null,
        /// because LogDebug handles that case.
        /// </summary>
        public GitWrapper(string pathToGitExe, string gitRepositoryPath, IProcessStarter processStarter,
            LoggerInterface logger = null)
        {
            if (string.IsNullOrWhiteSpace(pathToGitExe))
            {
                throw new ArgumentNullException("pathToGitExe");
            }
            if (!File.Exists(pathToGitExe))
            {
                throw new FileNotFoundException("git.exe not found.", pathToGitExe);
            }
            if (string.IsNullOrWhiteSpace(gitRepositoryPath))
            {
                throw new ArgumentNullException("gitRepositoryPath");
            }
            if (processStarter == null)
            {
                throw new ArgumentNullException("processStarter");
            }

            m_exePath = pathToGitExe;
            // Stored with forward slashes. Execute passes this form with every command, and it is
            // quoted into the init and clone arguments.
            RepositoryPath = gitRepositoryPath.Replace('\\', '/');
            m_processStarter = processStarter;
            
            m_logger = logger;

            // Runs last because Execute needs the exe path, repository path and process starter
            // already assigned.
            InitIfNeeded();
        }

        private void InitIfNeeded()
        {
            if (!Directory.Exists(Path.Combine(RepositoryPath, ".git")))
            {
                // Only runs when no .git folder exists, so an existing repository keeps its
                // history. Quiet, because git's hints go to standard error, which the process
                // starter counts as failure.
                Execute(string.Format("init -q \"{0}\"", RepositoryPath));
            }
        }

        /// <summary>
        /// Set once in the constructor.
        /// </summary>
        public string RepositoryPath { get; }

        /// <summary>
        /// Each config command runs without --global, so it writes this repository's own
        /// configuration. The exclude file is merged only when a path is given and that file
        /// exists.
        /// </summary>
        public void ConfigDefaultSettings(string ignoreFile = null)
        {
            ConfigUserEmail();
            ConfigSharedRepository();
            ConfigQuotePath();
            ConfigLogOutputEncoding();
            ConfigCommitEncoding();

            if (!string.IsNullOrWhiteSpace(ignoreFile) && File.Exists(ignoreFile))
                ConfigExcludesFile(ignoreFile);
        }

        private void ConfigUserEmail()
        {
            // Sets the commit e-mail identity for this repository.
            const string command = "config user.email archiver@tmp.com";
            Execute(command);
        }

        private void ConfigSharedRepository()
        {
            const string command = "config core.sharedRepository true";
            Execute(command);
        }

        private void ConfigQuotePath()
        {
            // Makes git print non-ASCII path names as they are instead of as octal escapes.
            const string command = "config core.quotepath off";
            Execute(command);
        }

        private void ConfigLogOutputEncoding()
        {
            // Log output is produced as UTF-8, which is the text later parsed from the log
            // commands.
            const string command = "config i18n.logoutputencoding utf8";
            Execute(command);
        }

        private void ConfigCommitEncoding()
        {
            // Commit messages are recorded as UTF-8.
            const string command = "config i18n.commitencoding utf8";
            Execute(command);
        }

        private void ConfigExcludesFile(string excludesFile)
        {
            // Git reads per-repository ignore patterns from .git/info/exclude. If that file is
            // missing, it is created with every line of the given file copied in.
            var repositoryExcludesFile = Path.Combine(RepositoryPath, ".git", "info", "exclude");
            if (!File.Exists(repositoryExcludesFile))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(repositoryExcludesFile));
                File.WriteAllLines(repositoryExcludesFile, File.ReadAllLines(excludesFile));
            }
            else
            {
                var repositoryExcludes = File.ReadAllLines(repositoryExcludesFile).ToList();
                var externalExcludes = File.ReadAllLines(excludesFile);
                var changed = false;
                // Where runs lazily against the growing list, so a line repeated in the external
                // file is added only once. For example, existing [bin, ""] and external [bin, obj]
                // end as [bin, obj].
                foreach (var line in externalExcludes.Where(line => !string.IsNullOrWhiteSpace(line) && !repositoryExcludes.Contains(line)))
                {
                    repositoryExcludes.Add(line);
                    changed = true;
                }
                // The file is rewritten only when a line was added, and the rewrite drops blank
                // lines.
                if (changed)
                {
                    File.WriteAllLines(repositoryExcludesFile, repositoryExcludes.Where(l => !string.IsNullOrWhiteSpace(l)));
                }
            }
        }

        /// <summary>
        /// Commits all new or changed files to the git repository.
        /// </summary>
        /// <param name="message">An optional git commit message.</param>
        /// <returns>The newly created revision.</returns>
        public IGitCommit Commit(string message = null)
        {
            // add -A stages new, changed and deleted files alike.
            var command = "add -A";
            Execute(command);

            command = "commit";
            if (!string.IsNullOrWhiteSpace(message))
            {
                // Double quotes inside the message are backslash-escaped, so fix "x" becomes
                // -m"fix \"x\"".
                command += " -m\"" + message.Replace("\"", "\\\"") + "\"";
            }
            else
            {
                // Without a message git would wait for an editor; commit with an empty one.
                command += " --allow-empty-message -m \"\"";
            }

            Execute(command);

            // Only the newest log entry, with ISO dates, is read back, and that entry is the
            // commit just made.
            command = "log -1 --date=iso";

            var log = Execute(command);

            return GitLogTranslator.TranslateSingleLogToRevision(log);
        }

        public IList<IGitCommit> GetAllCommits()
        {
            var cmd = "log --date=iso";

            var allLogs = string.Empty;
            // Any exception from Execute is swallowed, so the translator gets an empty string
            // instead.
            try
            {
                allLogs = Execute(cmd);
            }
            catch (Exception)
            { }

            return GitLogTranslator.TranslateLog(allLogs);
        }

        public void ResetTo(string commitId)
        {
            if (string.IsNullOrWhiteSpace(commitId))
            {
                throw new ArgumentNullException("commitId");
            }

            // Moves the current branch to commitId and overwrites the working tree, dropping
            // uncommitted changes.
            var command = "reset --hard " + commitId;
            Execute(command);
        }

        public void CloneTo(string commitId, string targetDirectory)
        {
            if (string.IsNullOrWhiteSpace(commitId))
            {
                throw new ArgumentNullException("commitId");
            }
            if (string.IsNullOrWhiteSpace(targetDirectory))
            {
                throw new ArgumentNullException("targetDirectory");
            }

            if (!Directory.Exists(targetDirectory))
            {
                try
                {
                    // An IOException here becomes an ArgumentException naming targetDirectory,
                    // with the original kept as the inner exception.
                    Directory.CreateDirectory(targetDirectory);
                }
                catch (IOException e)
                {
                    throw new ArgumentException(
                        "Failed to create target directory '" + targetDirectory + "'.", "targetDirectory", e);
                }
            }

            // Quiet, because "Cloning into ..." goes to standard error.
            Execute(string.Format("clone -q \"{0}\" \"{1}\"", RepositoryPath, targetDirectory));

            // The second wrapper finds the cloned .git folder, so its constructor skips init, and
            // ResetTo then runs inside the clone.
            var targetGit = new GitWrapper(m_exePath, targetDirectory, m_processStarter, m_logger);
            targetGit.ResetTo(commitId);

            var dotGit = Path.Combine(targetDirectory, ".git");
            // Removing .git leaves the files of commitId without their history.
            if (Directory.Exists(dotGit))
            {
                CleanDirectory(dotGit);
                Directory.Delete(dotGit);
            }
        }

        private void CleanDirectory(string dir)
        {
            // Directory.Delete is called without recursion, so each folder's contents go first,
            // with the deepest folders removed before their parents.
            foreach (var dirname in Directory.GetDirectories(dir))
            {
                CleanDirectory(dirname);
                Directory.Delete(dirname);
            }
            foreach (var fname in Directory.GetFiles(dir))
            {
                // Clearing the attributes lets File.Delete remove read-only files, such as git's
                // object files.
                File.SetAttributes(fname, FileAttributes.Normal);
                File.Delete(fname);
            }
        }

        private string Execute(string command)
        {
            // Every git call passes through here and is logged before it runs.
            LogDebug("Git command: " + command);
            return m_processStarter.StartAndReturnOutput(m_exePath, RepositoryPath, command);
        }

        private void LogDebug(string message)
        {
            // With no logger this does nothing, and otherwise the message is sent only when debug
            // level is on.
            if (m_logger == null)
            {
                return;
            }
            if (m_logger.IsDebugEnabled())
            {
                m_logger.Debug(message);
            }
        }
    }
}
