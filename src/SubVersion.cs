/*
 * Drives the svn command-line client through IFileSystem.Execute to manage a working copy at
 * LocalPath, keeping its repository Address and Revision. The constructor first checks that
 * svn.exe can be started, then either takes a given remote address or reads URL and revision from
 * `svn info` on the working copy. The update methods run `svn update`, judge success from the
 * output text and re-read Revision; vUpdate also exports built executables from repositories whose
 * names come from a version string and the branch in Address. GetNewFiles parses a verbose log
 * into changed file paths, applying folder renames. Every command goes through executeSvnCommand,
 * which logs the command and its output.
 */
using ClrLib.Logging.Intf;
using System.IO;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Permissions;

namespace ClrLib
{
    public class SubVersion : ISubVersion
    {
        /// <summary>
        /// Optional; each use of this field checks it for null first.
        /// </summary>
        private LoggerInterface m_logger = null;
        /// <summary>
        /// Runs every svn command, so it must be set before IsSvnPresent is called in the
        /// constructor.
        /// </summary>
        private IFileSystem m_fileSys;
        /// <summary>
        /// Read directly by vExportExePdb to find the branch; filled from `svn info` only when no
        /// remote address was given.
        /// </summary>
        private string address;

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        /// <summary>
        /// Set in local-path mode and after each update; stays 0 when the object was built with a
        /// remote address.
        /// </summary>
        public int Revision
        {
            get;
            private set;
        }

        public enum PlatformType
        {
            WIN32,
            X64
        }

        public string LocalPath
        {
            get;
            set;
        }

        /// <summary>
        /// Adds a quote at each end that lacks one, so C:\wc becomes "C:\wc" and an already quoted
        /// path is unchanged; a null LocalPath throws.
        /// </summary>
        public string LocalPathSourroundedWithQuotes
        {
            get
            {
                string path = LocalPath;
                if (!path.StartsWith("\""))
                {
                    path = path.Insert(0, "\"");
                }

                if (!path.EndsWith("\""))
                {
                    path = path.Insert(path.Length, "\"");
                }

                return path;
            }
        }

        /// <summary>
        /// Passes a null remote address, so Address and Revision are read from the working copy.
        /// </summary>
        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public SubVersion(LoggerInterface logger, IFileSystem fileSys, string localPath) : this(logger, fileSys, localPath, null)
        {
        }

        /// <summary>
        /// Logger and file system are stored before IsSvnPresent uses them, and LocalPath before
        /// constructForLocalPath runs info on it; a missing svn.exe raises SubversionException.
        /// </summary>
        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public SubVersion(LoggerInterface logger, IFileSystem fileSys, string localPath, string remoteAddress)
        {
            m_logger = logger;
            m_fileSys = fileSys;
            LocalPath = localPath;

            if (!IsSvnPresent())
            {
                throw new SubversionException("Subversion not found!");
            }

            if(remoteAddress == null)
            {
                constructForLocalPath();
            }
            else
            {
                Address = remoteAddress;
            }
        }

        /// <summary>
        /// Both steps run `svn info` separately; int.Parse throws if the revision text is not
        /// numeric.
        /// </summary>
        private void constructForLocalPath()
        {
            vGetAddressFromLocalPath();
            Revision = int.Parse(getRevisionFromInfoCommand());
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public void vUpdate(string sRevision, string sUpdateLineVersion, PlatformType platformType)
        {
            // Keeps the part before the first dot and appends "0": "12.3" and "12" both give
            // "120".
            string exePdbVersion = sUpdateLineVersion.Split('.')[0] + "0";

            string output = executeSvnCommand("update -r " + sRevision + " " + LocalPathSourroundedWithQuotes);
            if (m_logger != null && m_logger.IsDebugEnabled())
            {
                m_logger.Debug("update -r " + sRevision + " " + LocalPathSourroundedWithQuotes);
            }

            // Success is judged only by these phrases in the output; on failure none of the
            // exports run.
            if (output.IndexOf("Updated to revision") < 0 && output.IndexOf("At revision") < 0)
            {
                throw new SubversionException("Updating repos failed");
            }

            // Each product is exported once to its normal folder and, in the second group, once to
            // its prerelease folder, all at the same revision and platform; the arguments are
            // server folder, executable name and local folder.
            vExportExePdb("Bsp", "Bsp", "Bld", exePdbVersion, false, sRevision, platformType);
            vExportExePdb("Bua", "Bua", "Bua", exePdbVersion, false, sRevision, platformType);
            vExportExePdb("Bcp", "Bcp", "Bcp", exePdbVersion, false, sRevision, platformType);
            vExportExePdb("Utl", "WeldavikViewer", "Utl", exePdbVersion, false, sRevision, platformType);

            vExportExePdb("Bsp", "Bsp", "Bld", exePdbVersion, true, sRevision, platformType);
            vExportExePdb("Bua", "Bua", "Bua", exePdbVersion, true, sRevision, platformType);
            vExportExePdb("Bcp", "Bcp", "Bcp", exePdbVersion, true, sRevision, platformType);
            vExportExePdb("Utl", "WeldavikViewer", "Utl", exePdbVersion, true, sRevision, platformType);

            // Re-read after the exports so Revision reflects the working copy as updated.
            Revision = int.Parse(getRevisionFromInfoCommand());
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public void UpdateSysFiles(string sysFilesRevision)
        {
            string output = executeSvnCommand("update -r " + sysFilesRevision + " " + LocalPathSourroundedWithQuotes);
            if (m_logger != null)
            {
                m_logger.Debug(output);
            }
            if (output.IndexOf("Updated to revision") < 0 && output.IndexOf("At revision") < 0)
            {
                throw new SubversionException("Updating repository failed");
            }

            Revision = int.Parse(getRevisionFromInfoCommand());
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void vExportExePdb(string sPathServer, string sProduct, string sPathLocal, string sExePdbVersion, bool boPrerel, string sRevision, PlatformType platformType)
        {
            string sPrerel = "";
            string sPrerelFolder = "";

            if (boPrerel)
            {
                sPrerel = "Prerel/";
                sPrerelFolder = "\\Prerel";
            }

            string sBranch = "trunk";
            // For an address containing "/branches/X", sBranch becomes "branches/X", including
            // anything after it.
            int index = address.IndexOf("/branches");
            if(index >= 0)
            {
                // Found a branch
                sBranch = address.Substring(index + 1);
                // Drops the trailing "0" added in vUpdate, so version "120" matches a branch
                // ending in "B_WELDAVIK_CAD_12", which is served from trunk instead.
                if(sBranch.EndsWith("B_WELDAVIK_CAD_" + sExePdbVersion.Substring(0, sExePdbVersion.Length - 1)))
                {
                    sBranch = "trunk";
                }
            }

            // Win32 uses no suffix, so its repository name ends in "ExePdb".
            string binDir = "";

            if (platformType == PlatformType.X64)
                binDir = "x64";

            // --force lets svn export overwrite files already in the target folder.
            string command = "export" + " -r " + sRevision + " " + @"svn://svn/" + sExePdbVersion + sPathServer + "ExePdb" + binDir + "/" + sBranch + "/" + sPrerel + sProduct + ".exe" + " \"" + LocalPath + "\\" + sPathLocal + "\\Std\\Exe" + sPrerelFolder + "\" --force";
            if (m_logger != null && m_logger.IsDebugEnabled())
                m_logger.Debug(command);

            string result = executeSvnCommand(command);

            // The export output is only printed, never checked.
            Console.WriteLine(result);
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public void vRevert(string sSvnReleaseStr)
        {
            executeSvnCommand("revert -R " + sSvnReleaseStr);
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public void vExport(string sPath, string sRevision)
        {
            executeSvnCommand("export --force -r " + sRevision + " " + sPath + " " + sPath);
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public List<string> GetNewFiles(LoggerInterface logger, string fromRevision, string toRevision)
        {
            bool success = true;
            int from = 0;
            try
            {
                from = Convert.ToInt32(fromRevision);
            }
            catch (FormatException)
            {
                success = false;
            }

            if (success)
            {
                fromRevision = Convert.ToString(from + 1);
            }

            List<string> paths = new List<string>();
            string cmd = "log -v -r " + fromRevision + ":" + toRevision + " \"" + LocalPath + "\"";
            if (logger.IsDebugEnabled())
            {
                logger.Debug(cmd);
            }
            // Splitting on CR and LF separately leaves empty entries between them, which match no
            // prefix below.
            string[] lines = executeSvnCommand(cmd).Split("\r\n".ToCharArray());
            List<KeyValuePair<string, string>> folders = new List<KeyValuePair<string, string>>();
            foreach (string line in lines)
            {
                // Only modified, added and replaced entries count; deletions are skipped.
                if (line.StartsWith("   M /")||
                    line.StartsWith("   A /")||
                    line.StartsWith("   R /"))
                {
                    if(logger.IsDebugEnabled())
                    {
                        logger.Debug("line: " + line);
                    }

                    string path = sPathFromLine(line);
                    if(logger.IsDebugEnabled())
                    {
                        logger.Debug("Path: " + path);
                    }

                    if (path != null)
                    {
                        // Paths that are local directories never enter the result; they only
                        // record a rename when the line carries a "(from " source.
                        if (Directory.Exists(Path.Combine(LocalPath, path)))
                        {
                            int index = line.IndexOf("(from ");
                            if (index > 0)
                            {
                                // Takes the copy source between "(from " and the colon before its
                                // revision, e.g. "   A /trunk/New (from /trunk/Old:120)" gives
                                // "Old" renamed to "New".
                                string oldFolder = sPathFromLine(
                                    line.Substring(index + "(from ".Length,
                                                   (line.IndexOf(":", index) - index - "(from ".Length)));
                                folders.Add(new KeyValuePair<string, string>(oldFolder, path));
                                logger.Debug("Folder renamed from " + oldFolder + " To " + path);
                            }
                        }
                        else
                        {
                            // Anything not an existing directory, including a path deleted
                            // locally, is kept once.
                            if (!paths.Contains(path))
                            {
                                paths.Add(path);
                            }
                        }
                    }
                }
            }

            // Every collected path containing an old folder name as a substring gets it replaced,
            // so "Old\a.txt" becomes "New\a.txt".
            foreach (KeyValuePair<string, string> folder in folders)
            {
                for (int i = 0; i < paths.Count; i++)
                {
                    // A source path that sPathFromLine could not read (null) renames nothing.
                    if (folder.Key != null && paths[i].Contains(folder.Key))
                    {
                        logger.Info("Renamed from " + paths[i]);
                        paths[i] = paths[i].Replace(folder.Key, folder.Value);
                        logger.Info("to " + paths[i]);
                    }
                }
            }

            if (logger != null && logger.IsDebugEnabled())
                logger.Debug("Number of files: " + paths.Count);

            return paths;
        }

        [Serializable()]
        public class SubversionException : Exception
        {
            public SubversionException(string sMessage) : base(sMessage) { }
        }

        /// <summary>
        /// Case-insensitive substring search in the entries file under sPath\.svn; false when that
        /// file does not exist.
        /// </summary>
        public static bool IsFileUnderSourceControl(string sPath, string sFilename)
        {
            return File.Exists(sPath + "\\.svn\\entries") &&
                File.ReadAllText(sPath + "\\.svn\\entries").ToUpper().IndexOf(sFilename.ToUpper()) > -1;
        }

        /// <summary>
        /// The patterns are unanchored and case-sensitive, so any string containing a digit returns
        /// true, while "head" returns false.
        /// </summary>
        public static bool boValidRevision(string sRevision)
        {
            Match match_HCBW = Regex.Match(sRevision, @"(HEAD|BASE|PREV|COMMITTED|WC)");
            Match match_R = Regex.Match(sRevision, @"[0-9]+");
            Match match_D = Regex.Match(sRevision, @"{([0-9]{4})-([0-9]{2})-([0-9]{2})}");
            Match match_DT = Regex.Match(sRevision, @"{([0-9]{2}):([0-9]{2})}");
            Match match_DTS = Regex.Match(sRevision, @"{([0-9]{2}):([0-9]{2}):([0-9]{2}).([0-9]{6})}");
            Match match_DDTT = Regex.Match(sRevision, @"{""([0-9]{4})-([0-9]{2})-([0-9]{2}) ([0-9]{2}):([0-9]{2})""}");

            return match_HCBW.Success || match_R.Success || match_D.Success
                || match_DT.Success || match_DTS.Success || match_DDTT.Success;
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public DateTime GetDateFromRevision(string sRevision)
        {
            try
            {
                // Use address here because maybe the commit for that revision was done at a different place in the repository
                string revisionInfoOutput = executeSvnCommand("info -r " + sRevision + " " + Address);
                // Fixed offsets after the label: year at 0 to 3, month at 5, day at 8, hour at 11,
                // minute at 14, second at 17; anything after the seconds is ignored.
                int index = revisionInfoOutput.IndexOf("Last Changed Date:") + "Last Changed Date:".Length + 1;
                int year = Convert.ToInt32(revisionInfoOutput.Substring(index, 4));
                int month = Convert.ToInt32(revisionInfoOutput.Substring(index + 5, 2));
                int day = Convert.ToInt32(revisionInfoOutput.Substring(index + 8, 2));
                int hour = Convert.ToInt32(revisionInfoOutput.Substring(index + 11, 2));
                int minute = Convert.ToInt32(revisionInfoOutput.Substring(index + 14, 2));
                int second = Convert.ToInt32(revisionInfoOutput.Substring(index + 17, 2));
                return new DateTime(year, month, day,
                                    hour, minute, second);
            }
            catch
            {
                throw new SubversionException("Repos may not be valid");
            }
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public void Cleanup()
        {
            string cleanup = executeSvnCommand("cleanup \"" + LocalPath + "\"");
            if (cleanup.Trim() != "")
            {
                throw new SubversionException("Could not clean up");
            }
        }

        public bool TryToLock(string message, params string[] paths)
        {
            // Only paths that exist locally as files or folders are passed; double quotes in the
            // message become single quotes, as in Commit.
            string safeMessage = message == null ? null : message.Replace("\"", "'");
            string result = executeSvnCommand("lock -m \"" + safeMessage + "\"" + sGetLockArgsFromArray(paths));

            // Each match loses its first five characters so the next search moves past it; the
            // count is compared with all paths passed in, so a path skipped for not existing makes
            // the result false.
            int lockedFiles = 0;
            result = result.ToLower();
            int index = result.IndexOf("' locked by user");
            while (index >= 0)
            {
                result = result.Remove(index, 5);
                index = result.IndexOf("' locked by user");
                lockedFiles++;
            }

            return lockedFiles == paths.Length;
        }

        /// <summary>
        /// One unlock call per path that exists as a file under LocalPath; directories and missing
        /// paths are skipped.
        /// </summary>
        public void Unlock(string[] paths)
        {
            foreach (var path in paths.Select(p => Path.Combine(LocalPath, p)).Where(p => File.Exists(p)).Select(p => new FileInfo(p).FullName))
            {
                executeSvnCommand("unlock \"" + path + "\"");
            }
        }

        /// <summary>
        /// Only existing files and folders are listed; when none exist, update runs with no target.
        /// </summary>
        public void vUpdatePaths(params string[] paths)
        {
            executeSvnCommand("update" + sGetLockArgsFromArray(paths));
        }

        /// <summary>
        /// Builds a string of quoted full paths, each preceded by a space; all files come first,
        /// then all folders, so ["dir", "a.txt"] lists a.txt before dir.
        /// </summary>
        private string sGetLockArgsFromArray(string[] paths)
        {
            string args = "";

            foreach (var path in paths.Select(p => Path.Combine(LocalPath, p)).Where(p => File.Exists(p)).Select(p => new FileInfo(p).FullName))
            {
                args += string.Format(" \"{0}\"", path);
            }
            foreach (var path in paths.Select(p => Path.Combine(LocalPath, p)).Where(p => Directory.Exists(p)).Select(p => new DirectoryInfo(p).FullName))
            {
                args += string.Format(" \"{0}\"", path);
            }

            return args;
        }

        /// <summary>
        /// --force keeps svn from failing on paths that are already versioned; the raw output is
        /// returned.
        /// </summary>
        public string Add(string path)
        {
            var abs = Path.Combine(LocalPath, path);
            return executeSvnCommand("add \"" + abs + "\" --force");
        }

        /// <summary>
        /// Commits the whole working copy; double quotes become single quotes so the message cannot
        /// end the quoted argument early; the output feeds GetRevisionFromCommitOutput.
        /// </summary>
        public string Commit(string message)
        {
            string safeMessage = message == null ? null : message.Replace("\"", "'");
            return executeSvnCommand( string.Format("ci {0} --message \"{1}\"", LocalPathSourroundedWithQuotes, safeMessage));
        }

        /// <summary>
        /// Returns the text between "Committed revision " and the next period, so "Committed
        /// revision 1234." gives "1234"; without a following period Substring throws.
        /// </summary>
        public string GetRevisionFromCommitOutput(string commitOutput)
        {
            string revisionNumberLead = "Committed revision ";

            int start = commitOutput.IndexOf(revisionNumberLead) + revisionNumberLead.Length;
            int end = commitOutput.IndexOf(".", start + 1);

            return commitOutput.Substring(start, end - start).Trim();
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void vGetAddressFromLocalPath()
        {
            Console.Out.WriteLine(LocalPathSourroundedWithQuotes);
            string sRevOutputStr = executeInfoCommand();

            string strToFind = "URL:";
            // Takes the text after "URL:" up to the end of its line, so the info output must
            // contain that label; a CR before the LF is trimmed off.
            int start = sRevOutputStr.IndexOf(strToFind) + (strToFind.Length);
            int end = sRevOutputStr.IndexOf("\n", start + 1);

            Address = sRevOutputStr.Substring(start, end - start).Trim();
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        private string executeSvnCommand(string arguments)
        {
            if (m_logger != null && m_logger.IsDebugEnabled())
            {
                m_logger.Debug("svn.exe " + arguments);
            }

            string result = m_fileSys.Execute("svn.exe", arguments, true, false);
            if (m_logger != null && m_logger.IsDebugEnabled())
            {
                m_logger.Debug(result);
            }

            return result;
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        private bool IsSvnPresent()
        {
            try
            {
                m_fileSys.Execute("svn.exe", "", true, false);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine(e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Strips the leading folder from a verbose log path: a name like "branches" within the
        /// first 14 characters starts the slash search at 16, skipping "/branches/&lt;name&gt;",
        /// otherwise at 6, skipping "/trunk". For "   M /branches/B1/src/a.cpp" the slash at 17
        /// gives "src\a.cpp".
        /// </summary>
        private string sPathFromLine(string line)
        {
            int startindex;
            if (line.IndexOf("branches") > 0 && line.IndexOf("branches") < 15)
            {
                startindex = 16;
            }
            else
            {
                startindex = 6;
            }

            int length;
            // A line with no path below the branch folder ("A /trunk", "A /branches") gives null.
            int start = startindex <= line.Length ? line.IndexOf("/", startindex) + 1 : 0;
            if (start == 0)
            {
                return null;
            }
            // A copy line ends with ")", so the path stops before " (from" and is trimmed.
            if (line.EndsWith(")"))
            {
                // rename?
                length = line.LastIndexOf("(") - start;
            }
            else
            {
                length = line.Length - start;
            }

            string filename;
            // An empty or negative length, such as a line ending in a slash, gives null.
            if (length > 0)
            {
                filename = line.Substring(start, length).Replace('/', '\\').Trim();
            }
            else
            {
                filename = null;
            }

            return filename;
        }

        private string getRevisionFromInfoCommand()
        {
            string sRevOutputStr = executeInfoCommand();

            //Return revision from info string
            string strToFind = "Revision:";
            // Same line-end label parsing as the URL; callers parse the result with int.Parse.
            int start = sRevOutputStr.IndexOf(strToFind) + (strToFind.Length);
            int end = sRevOutputStr.IndexOf("\n", start + 1);

            return sRevOutputStr.Substring(start, end - start).Trim();
        }

        /// <summary>
        /// Shared by the URL and revision readers, so each of them runs svn info again.
        /// </summary>
        private string executeInfoCommand()
        {
            return executeSvnCommand("info " + LocalPathSourroundedWithQuotes);
        }
    }
}
