/*
 * Drives the svn command-line client through IProcessStarter against one repository branch and
 * parses its text output. The constructor stores the server, repository and branch, from which
 * repositoryFQDN is built for most commands. It then runs svn info, so a wrong address fails
 * during construction. Log queries go through getAllCommitsForLogResult, which splits verbose log
 * output at separator lines and turns each block into a Commit with revision, author, time,
 * comment and changed files. Other members export, list, delete, commit, update, merge and resolve
 * conflicts, mostly through executeSvnCommand, which logs the command and its output at debug
 * level; the InSilence variants skip that logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ClrLib.Interfaces;
using ClrLib.Logging.Intf;
using ClrLib.Util;
using FileSystem = ClrLib.OS.FileSystem;
using ClrLib.SVN.Intf;
using ClrLib.SVN.Exceptions;

namespace ClrLib.SVN.Impl
{
    public class SubversionWrapper : SubversionWrapperInterface
    {
        private LoggerInterface m_logger;
        private IProcessStarter m_processStarter;
        /// <summary>
        /// Base address; the repository and branch folder are appended to it to form
        /// repositoryFQDN.
        /// </summary>
        private readonly string m_serverName;
        private readonly string m_repositoryName;
        private readonly string m_branchName;

        /// <summary>
        /// "trunk" in any letter case maps to "trunk"; any other name goes under branches, so "R1"
        /// gives "branches/R1".
        /// </summary>
        public string BranchName
        {
            get
            {
                if (m_branchName.ToLower() == "trunk")
                    return "trunk";
                return "branches/" + m_branchName;
            }
        }

        /// <summary>
        /// Server S, repository Tools and branch R1 give "S/Tools/branches/R1".
        /// </summary>
        private string repositoryFQDN => $"{m_serverName}/{m_repositoryName}/{BranchName}";

        /// <summary>
        /// Uses a fixed default server; otherwise this is the same as the five-argument
        /// constructor.
        /// </summary>
        public SubversionWrapper(LoggerInterface logger, IProcessStarter processStarter, string repositoryName, string branchName)
            : this(logger, processStarter, "https://svn.server.example/svn", repositoryName, branchName)
        {
        }

        public SubversionWrapper(LoggerInterface logger, IProcessStarter processStarter, string serverName, string repositoryName, string branchName)
        {
            validateArguments(logger, processStarter, repositoryName, branchName);
            this.m_logger = logger;
            this.m_processStarter = processStarter;
            this.m_serverName = serverName;
            this.m_repositoryName = repositoryName;
            this.m_branchName = branchName;
            // Must run after the fields are set, because repositoryFQDN reads them. Constructing
            // an instance therefore starts an svn process, and it throws ArgumentException if that
            // process fails.
            this.validateGivenSubversionRepositoryBranch();
        }

        /// <summary>
        /// Checks run in order, and only the first failing argument is reported; blank names count
        /// as missing.
        /// </summary>
        private void validateArguments(LoggerInterface logger, IProcessStarter processStarter, string repositoryName, string branchName)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            else if (processStarter == null)
            {
                throw new ArgumentNullException("processStarter");
            }
            else if (string.IsNullOrWhiteSpace(repositoryName))
            {
                throw new ArgumentNullException("repositoryName");
            }
            else if (string.IsNullOrWhiteSpace(branchName))
            {
                throw new ArgumentNullException("branchName");
            }
        }

        private void validateGivenSubversionRepositoryBranch()
        {
            try
            {
                executeInfoCommandInSilence();
            }
            catch (Exception exc)
            {
                // The full text of the caught exception, stack trace included, goes into the
                // message; it is not set as InnerException.
                throw new ArgumentException($"FQDN of repository ({repositoryFQDN}) seems to be wrong:{Environment.NewLine}{exc}");
            }
        }

        public bool isTrunk()
        {
            // Read from BranchName, so "Trunk" is trunk too.
            return BranchName == "trunk";
        }

        /// <summary>
        /// Asks svn log for the range revision:revision. SingleOrDefault yields null when no commit
        /// is parsed and throws when more than one is.
        /// </summary>
        public Commit getCommit(string revision)
        {
            return getAllCommits(revision, revision).SingleOrDefault();
        }

        public IList<Commit> getAllCommits(string fromRevision, string toRevision)
        {
            string resultOfLogCommand = executeLogVerboseCommand(fromRevision, toRevision);

            return getAllCommitsForLogResult(resultOfLogCommand);
        }

        public IList<Commit> getAllCommitsInDirectory(string fromRevision, string toRevision, string directoryInRepository)
        {
            // Backslashes become slashes so a Windows-style relative path fits the URL, for
            // example "src\lib" becomes ".../src/lib".
            string resultOfLogCommand = executeLogVerboseCommandForRepositoryDirectory(fromRevision, toRevision, directoryInRepository.Replace("\\", "/"));

            return getAllCommitsForLogResult(resultOfLogCommand);
        }

        public IList<Commit> getAllCommitsInDirectoryInSilence(string fromRevision, string toRevision, string directoryInRepository)
        {
            string resultOfLogCommand = executeLogCommandForRepositoryDirectory(fromRevision, toRevision, directoryInRepository.Replace("\\", "/"));

            return getAllCommitsForLogResult(resultOfLogCommand);
        }

        /// <summary>
        /// Builds a sparse working copy in a temporary folder and brings in only the folders and
        /// files being committed. It then overwrites those files with the local copies and commits
        /// them all in one revision.
        /// </summary>
        public void CommitFiles(List<SubversionCommitInfo> commitInfoList, string commitMessage)
        {
            using (FileSystem.TempDir tempWorkDir = new FileSystem.TempDir())
            {
                // Checks out the branch with depth empty into the subfolder "svn", so only the
                // root comes down.
                m_logger.Info(m_processStarter.StartAndReturnOutput("svn.exe", tempWorkDir.Path, $"co --depth=empty {repositoryFQDN} svn"));

                commitInfoList.ForEach(commitInfo =>
                {
                    string totalPath = "svn";
                    // SubversionPath is split on backslashes and each prefix is updated in turn,
                    // so for "a\b" first svn\a and then svn\a\b are fetched. A folder whose update
                    // fails is created locally, to be added later.
                    commitInfo.SubversionPath.Split('\\').ToList().ForEach(pathPart =>
                    {
                        totalPath = Path.Combine(totalPath, pathPart);
                        //Create folders before adding files into folders
                        if (!tryUpdate(tempWorkDir.Path, totalPath))
                            Directory.CreateDirectory(Path.Combine(tempWorkDir.Path, totalPath));
                    });



                    string filename = Path.GetFileName(commitInfo.LocalPath);

                    //Create filenames before updating and adding
                    tryUpdate(tempWorkDir.Path, Path.Combine(totalPath, filename));
                    // The folder is created again in case every update above failed;
                    // CreateDirectory does nothing if the folder exists.
                    string totalFolderPath = Path.Combine(tempWorkDir.Path, totalPath);
                    Directory.CreateDirectory(totalFolderPath);
                    // A missing local file is skipped without error, leaving only its folders to
                    // be added.
                    if (File.Exists(commitInfo.LocalPath))
                        File.Copy(commitInfo.LocalPath, Path.Combine(totalFolderPath, filename), true);
                });
                // --force makes svn add every unversioned item below the working copy, including
                // the new folders and files, while passing over items already versioned.
                m_logger.Info(m_processStarter.StartAndReturnOutput("svn.exe", tempWorkDir.Path, "add * --force svn"));

                m_logger.Info(m_processStarter.StartAndReturnOutput("svn.exe", tempWorkDir.Path, "commit -m\"" + escapeQuotes(commitMessage) + "\" svn"));
            }
        }

        /// <summary>
        /// Escapes a value for use inside a double-quoted command-line argument. Backslashes that
        /// precede a quote or the end of the value are doubled, and each quote becomes \". For
        /// example a"b gives a\"b, and a trailing dir\ gives dir\\, so the closing quote the caller
        /// adds stays a quote.
        /// </summary>
        private static string escapeQuotes(string value)
        {
            if (value == null)
                return value;

            return System.Text.RegularExpressions.Regex.Replace(value, @"(\\*)(""|\z)",
                match => match.Groups[1].Value + match.Groups[1].Value + (match.Groups[2].Value.Length > 0 ? "\\\"" : string.Empty));
        }

        /// <summary>
        /// Returns false instead of throwing when the process starter throws; CommitFiles uses this
        /// to decide whether to create a folder locally.
        /// </summary>
        private bool tryUpdate(string workingDir, string path)
        {
            try
            {
                m_logger.Info(m_processStarter.StartAndReturnOutput("svn.exe", workingDir, $"up --depth=empty {path}"));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Export(string svnPath, string outputPath)
        {
            try
            {
                // Exports a single path below the branch root to outputPath and logs svn's output
                // at info level.
                m_logger.Info(m_processStarter.StartAndReturnOutput("svn.exe", $"export {repositoryFQDN}/{svnPath} {outputPath}"));
            }
            catch (Exception ex)
            {
                // A failure whose message ends in "doesn't exist", in any letter case and ignoring
                // trailing whitespace, becomes RemoteFileNotFoundException with the full URL. Any
                // other failure is rethrown.
                if (ex.Message.ToLower().TrimEnd().EndsWith("doesn't exist"))
                    throw new RemoteFileNotFoundException(repositoryFQDN + "/" + svnPath);
                else
                    throw ex;
            }
        }

        /// <summary>
        /// Lists recursively and returns paths relative to the branch root, split on
        /// Environment.NewLine.
        /// </summary>
        public IEnumerable<string> GetAllFiles()
        {
            // svn list marks folders with a trailing '/'; they are dropped.
            return executeSvnCommand($"list -R {repositoryFQDN}").Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .ToList().Where(line => !line.EndsWith("/"));
        }

        public void Remove(string path, string commitMessage)
        {
            // Deletes by URL directly in the repository, so the deletion is committed without a
            // working copy.
            executeSvnCommand($"delete {repositoryFQDN}/{path} -m\"{escapeQuotes(commitMessage)}\"");
        }

        private IList<Commit> getAllCommitsForLogResult(string logResult)
        {
            // Splitting on both '\r' and '\n' with empty entries removed handles either line
            // ending. It also drops blank lines, so comment paragraphs end up joined without the
            // empty line between them.
            string[] logEntries = logResult.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            IList<Commit> commits = translateLogEntriesToCommits(logEntries);

            if (m_logger.IsDebugEnabled())
                m_logger.Debug($"Number of commits: {commits.Count}");

            return commits;
        }

        /// <summary>
        /// Collects lines until a separator and then turns the collected block into one Commit. A
        /// block is emitted only when a separator follows it, and consecutive separators produce
        /// nothing.
        /// </summary>
        private IList<Commit> translateLogEntriesToCommits(IList<string> logEntries)
        {
            List<Commit> commits = new List<Commit>();
            IList<string> commitLog = new List<string>();

            foreach (string logEntry in logEntries)
            {
                if (isLogEntrySeparator(logEntry))
                {
                    if (commitLog.Any())
                    {
                        commits.Add(translateLogLinesToCommit(commitLog));
                        commitLog.Clear();
                    }
                }
                else
                {
                    commitLog.Add(logEntry);
                }
            }

            return commits;
        }

        private bool isLogEntrySeparator(string logEntry)
        {
            return logEntry.Equals("------------------------------------------------------------------------");
        }

        /// <summary>
        /// Expects the header line first, then the "Changed paths:" line, then path and comment
        /// lines; Skip(2) passes over the first two.
        /// </summary>
        private Commit translateLogLinesToCommit(IList<string> commitLog)
        {
            var commit = translateLogInfoToCommit(commitLog.First());

            // The first header field looks like "r1234 "; dropping the leading 'r' and trimming
            // gives 1234, and int.Parse throws on anything else.
            string revisionString = commitLog[0].Split('|')[0].Substring(1).Trim();
            commit.Revision = int.Parse(revisionString);

            foreach (string logEntry in commitLog.Skip(2))
            {
                if (isLogEntryReferringToChangedPath(logEntry))
                {
                    string path = getPathFromLogLine(logEntry);
                    if (path != null)
                        commit.Files.Add(path);
                }
                else
                {
                    // Comment lines are joined with Environment.NewLine, and the first line gets
                    // no leading break.
                    if (!string.IsNullOrWhiteSpace(commit.Comment))
                        commit.Comment += Environment.NewLine;
                    commit.Comment += logEntry;
                }
            }

            return commit;
        }

        /// <summary>
        /// Header fields are split on '|' and trimmed. Field 1 is the author and field 2 the
        /// timestamp, of which only the part before the parenthesized readable date is parsed.
        /// </summary>
        private Commit translateLogInfoToCommit(string logInfo)
        {
            Commit commit = new Commit();
            var splitLogInfo = logInfo.Split("|".ToCharArray()).Select(item => item.Trim());
            commit.Author = splitLogInfo.ElementAt(1);
            commit.Email = Util.Email.GetAddressFor(commit.Author);
            commit.Time = DateTime.Parse(splitLogInfo.ElementAt(2).Substring(0, splitLogInfo.ElementAt(2).IndexOf("(")));
            commit.Comment = string.Empty;

            return commit;
        }

        /// <summary>
        /// A path line is three spaces, an action letter M, A, R or D, a space and '/'. Every other
        /// line counts as comment text.
        /// </summary>
        private bool isLogEntryReferringToChangedPath(string logEntry)
        {
            return logEntry.StartsWith("   M /") || logEntry.StartsWith("   A /") || logEntry.StartsWith("   R /") || logEntry.StartsWith("   D /");
        }

        /// <summary>
        /// For "   M /trunk/src/a.cs", "branches" is absent, so the search for '/' starts at 6,
        /// finds it at 11 and gives "src\a.cs". For "   M /branches/R1/src/a.cs", "branches" starts
        /// at 6, so the search starts at 16 inside the branch name and finds the '/' at 17, giving
        /// the same path.
        /// </summary>
        private string getPathFromLogLine(string logLine)
        {
            int subdirectoryIndex = 0;
            if (logLine.IndexOf("branches") > 0 && logLine.IndexOf("branches") < 15)//Magic numbers indicating the start of the path
            {
                subdirectoryIndex = 16;
            }
            else
            {
                subdirectoryIndex = 6;
            }

            int pathIndex = 0;
            try
            {
                pathIndex = logLine.IndexOf("/", subdirectoryIndex) + 1;
            }
            catch (ArgumentOutOfRangeException)
            {
                // The line is shorter than the start index; returning null indicates an error has occured.
                return null;
            }

            // No path below the branch folder ("A /trunk", "M /branches/R1"): null as well.
            if (pathIndex == 0)
                return null;

            int length = 0;
            // A trailing ")" marks copy information such as " (from /trunk/b.cs:12)". The path
            // then ends at the last '(', and Trim drops the space before it.
            if (logLine.EndsWith(")"))
            {
                length = logLine.LastIndexOf("(") - pathIndex;
            }
            else
            {
                length = logLine.Length - pathIndex;
            }

            if (length > 0)
            {
                return logLine.Substring(pathIndex, length).Replace('/', '\\').Trim();
            }

            return null;
        }

        private void executeInfoCommandInSilence()
        {
            // The output is read and dropped; a failing info call throws, which is what the check
            // in the constructor relies on.
            m_processStarter.StartAndReturnOutput("svn.exe", "info " + repositoryFQDN);
        }

        /// <summary>
        /// -v adds the changed-paths section that translateLogLinesToCommit expects. from and to
        /// may be revision numbers or svn keywords such as HEAD.
        /// </summary>
        private string executeLogVerboseCommand(string from, string to)
        {
            return executeSvnCommand($"log -v -r {from}:{to} {repositoryFQDN}");
        }

        private string executeLogVerboseCommandForRepositoryDirectory(string from, string to, string directoryInRepository)
        {
            return executeSvnCommand($"log -v -r {from}:{to} {repositoryFQDN}/{directoryInRepository}");
        }

        private string executeLogCommandForRepositoryDirectory(string from, string to, string directoryInRepository)
        {
            return executeSvnCommandInSilence($"log -v -r {from}:{to} {repositoryFQDN}/{directoryInRepository}");
        }

        /// <summary>
        /// Blocks until the process starter returns svn.exe's output. The command line and output
        /// are written only when debug logging is on.
        /// </summary>
        private string executeSvnCommand(string arguments)
        {
            if (this.m_logger.IsDebugEnabled())
                this.m_logger.Debug("svn.exe " + arguments);

            string result = this.m_processStarter.StartAndReturnOutput("svn.exe", arguments);

            if (this.m_logger.IsDebugEnabled())
                this.m_logger.Debug(result);

            return result;
        }

        private string executeSvnCommandInSilence(string arguments)
        {
            return this.m_processStarter.StartAndReturnOutput("svn.exe", arguments);
        }

        public DateTime getLastCommitTimeFor(string pathToLocalFile)
        {
            // pathToLocalFile may also be a repository URL, as
            // GetLastCommitTimeForFileInRepository passes one. When the info output has no usable
            // date, the empty string makes DateTime.Parse throw FormatException.
            return DateTime.Parse(getDateTimeAsStringFromLastCommitFor(pathToLocalFile).Trim());
        }

        public DateTime GetLastCommitTimeForFileInRepository(string pathToFileInRepository)
        {
            return getLastCommitTimeFor($"{repositoryFQDN}/{pathToFileInRepository.Replace("\\", "/")}");
        }

        private string getDateTimeAsStringFromLastCommitFor(string file)
        {
            string result = executeInfoCommandForFile(file);
            if (String.IsNullOrWhiteSpace(result))
                return String.Empty;

            // Takes the text between this label and the first following '(', which is the
            // timestamp before the readable date.
            int dateStartIndex = result.IndexOf("Last Changed Date: ");
            if (dateStartIndex < 0)
                return String.Empty;
            dateStartIndex += "Last Changed Date: ".Length;

            int dateEndIndex = result.IndexOf("(", dateStartIndex);
            if (dateEndIndex < 0)
                return String.Empty;

            return result.Substring(dateStartIndex, dateEndIndex - dateStartIndex);
        }

        public string getLastCommitRevisionFor(string pathToFileInRepository)
        {
            return getLastCommitRevisionFor(pathToFileInRepository, true);
        }

        public string getLastCommitRevisionForInSilence(string pathToFileInRepository)
        {
            return getLastCommitRevisionFor(pathToFileInRepository, false);
        }

        private string getLastCommitRevisionFor(string pathToFileInRepository, bool logVerbose)
        {
            string repositoryPathToFile = $"{repositoryFQDN}/{pathToFileInRepository.Replace("\\", "/")}";
            string result = logVerbose ? executeInfoCommandForFile(repositoryPathToFile) : executeInfoCommandForFileInSilence(repositoryPathToFile);
            if (String.IsNullOrWhiteSpace(result))
                return String.Empty;

            // Lines are split on "\n" only, so a trailing '\r' stays on the line until the final
            // Trim. SingleOrDefault throws if more than one line carries the label.
            string lastChangedRevString = result.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .SingleOrDefault(line => line.StartsWith("Last Changed Rev: "));

            if (String.IsNullOrWhiteSpace(lastChangedRevString))
                return String.Empty;

            return lastChangedRevString.Substring("Last Changed Rev: ".Length).Trim();
        }

        private string executeInfoCommandForFile(string pathToFile)
        {
            return executeSvnCommand("info " + pathToFile);
        }

        private string executeInfoCommandForFileInSilence(string pathToFile)
        {
            return executeSvnCommandInSilence("info " + pathToFile);
        }

        /// <summary>
        /// The directory is quoted so that paths with spaces work. svn's output is returned for the
        /// caller, for example to pass to ResolveConflicts.
        /// </summary>
        public string Update(string directory)
        {
            return executeSvnCommand($"update \"{directory}\"");
        }

        /// <summary>
        /// "0" means no revision range is passed; any other value gives "-r&lt;from&gt;:HEAD", for
        /// example "-r512:HEAD". --accept postpone leaves conflicts in place and lists them in the
        /// output that ResolveConflicts reads.
        /// </summary>
        public string MergeBranch(string intoSourceDirectory, string fromRevision = "0")
        {
            string revision = String.Empty;
            if (fromRevision != "0")
                revision = "-r" + fromRevision + ":HEAD";

            // The source is the branch's own address, as in every other call.
            return executeSvnCommand($"merge --accept postpone {revision} \"{repositoryFQDN}\" \"{intoSourceDirectory}\"");
        }

        public string CommitAll(string directory, string message)
        {
            return executeSvnCommand($"commit -m\"{escapeQuotes(message)}\" \"{directory}\"");
        }

        /// <summary>
        /// Files whose names end in one of fileTypesToAcceptMine keep the local version
        /// (mine-full). All others, or every file when the list is null, take the incoming version
        /// (theirs-full). With [".xml"], "C a.xml" is resolved as mine and "C b.cs" as theirs, and
        /// the output of each resolve call is returned on its own line.
        /// </summary>
        public string ResolveConflicts(string svnOutput, string[] fileTypesToAcceptMine = null)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            foreach (var conflict in GetConflictedFiles(svnOutput))
            {
                if (fileTypesToAcceptMine == null)
                {
                    result.Append(ResolveConflictAcceptTheirs(conflict));
                    result.Append(Environment.NewLine);
                }
                else
                {
                    bool acceptMine = false;
                    foreach (var fileType in fileTypesToAcceptMine)
                    {
                        if (conflict.EndsWith(fileType))
                        {
                            result.Append(ResolveConflictAcceptMine(conflict));
                            result.Append(Environment.NewLine);
                            acceptMine = true;
                            break;
                        }
                    }
                    if (!acceptMine)
                    {
                        result.Append(ResolveConflictAcceptTheirs(conflict));
                        result.Append(Environment.NewLine);
                    }
                }
            }
            return result.ToString();
        }

        private IEnumerable<string> GetConflictedFiles(string svnOutput)
        {
            // A conflict line begins with 'C' after any leading spaces. Dropping that letter and
            // trimming leaves the path, so "C    src\a.cs" gives "src\a.cs".
            return svnOutput.Split('\n').Where(logEntry => logEntry.TrimStart().StartsWith("C")).Select(logEntry => logEntry.TrimStart().Remove(0, 1).Trim());
        }

        private string ResolveConflictAcceptMine(string fileName)
        {
            return executeSvnCommand("resolve --accept mine-full \"" + fileName + "\"");
        }

        private string ResolveConflictAcceptTheirs(string fileName)
        {
            return executeSvnCommand("resolve --accept theirs-full \"" + fileName + "\"");
        }
    }
}
