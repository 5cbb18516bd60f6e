using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace ClrLib.OS
{
    /// <summary>
    /// IFileSystem on the real disk: thin calls on System.IO and Process.
    /// </summary>
    public class FileSystem : IFileSystem
    {
        /// <summary>
        /// A new empty folder below the user's temp folder, deleted with all it holds on Dispose.
        /// </summary>
        public class TempDir : IDisposable
        {
            public TempDir()
            {
                Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path);
            }

            public string Path { get; }

            public void Dispose()
            {
                if (Directory.Exists(Path))
                {
                    deleteDirectoryIgnoringReadOnlyFiles(Path);
                }
            }
        }

        public List<string> GetFiles(string folder)
        {
            return GetFiles(folder, false);
        }

        public List<string> GetFiles(string folder, bool recursive)
        {
            return Directory.GetFiles(folder, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).ToList();
        }

        public void Copy(string source, string destination)
        {
            Copy(source, destination, false);
        }

        public void Copy(string source, string destination, bool overwrite)
        {
            Copy(source, destination, overwrite, false);
        }

        public void Copy(string source, string destination, bool overwrite, bool recursive)
        {
            Copy(source, destination, overwrite, recursive, false);
        }

        /// <summary>
        /// A file is copied to the destination file. A folder's files are copied into the destination
        /// folder, its subfolders too when recursive, leaving out ".svn" folders when noSvn.
        /// </summary>
        public void Copy(string source, string destination, bool overwrite, bool recursive, bool noSvn)
        {
            if (!Directory.Exists(source))
            {
                File.Copy(source, destination, overwrite);
                return;
            }

            Directory.CreateDirectory(destination);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), overwrite);
            }
            if (recursive)
            {
                foreach (string dir in Directory.GetDirectories(source).Where(dir => !(noSvn && Path.GetFileName(dir) == ".svn")))
                {
                    Copy(dir, Path.Combine(destination, Path.GetFileName(dir)), overwrite, true, noSvn);
                }
            }
        }

        public XmlDocument GetXmlDocument(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        public void SaveXmlDocument(string path, XmlDocument doc)
        {
            doc.Save(path);
        }

        public void Delete(string path)
        {
            Delete(path, false);
        }

        /// <summary>
        /// Deletes a file or a folder; a folder with content needs recursive.
        /// </summary>
        public void Delete(string path, bool recursive)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive);
            }
            else
            {
                File.Delete(path);
            }
        }

        public List<string> ReadAllLines(string path)
        {
            return File.ReadAllLines(path).ToList();
        }

        public List<string> ReadAllLines(string path, Encoding encoding)
        {
            return File.ReadAllLines(path, encoding).ToList();
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        /// <summary>
        /// True for files only; folders are asked with DirectoryExists.
        /// </summary>
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public void Rename(string oldPath, string newPath)
        {
            Move(oldPath, newPath);
        }

        public void Move(string source, string destination)
        {
            if (Directory.Exists(source))
            {
                Directory.Move(source, destination);
            }
            else
            {
                File.Move(source, destination);
            }
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public string Execute(string filename, string args, bool waitForExit, bool hidden = false)
        {
            return Execute(filename, args, null, waitForExit, hidden);
        }

        /// <summary>
        /// Runs the program and, when waiting, returns its standard output followed by its standard
        /// error, whatever its exit code. Throws only when the program cannot be started; without
        /// waiting it returns "" at once.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public string Execute(string filename, string args, string workingDir, bool waitForExit, bool hidden = false)
        {
            Process process = new Process();
            process.StartInfo.FileName = filename;
            process.StartInfo.Arguments = args;
            process.StartInfo.WorkingDirectory = workingDir ?? "";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = hidden;
            process.StartInfo.RedirectStandardOutput = waitForExit;
            process.StartInfo.RedirectStandardError = waitForExit;
            process.Start();
            if (!waitForExit)
            {
                return "";
            }

            // Standard error is read alongside, so a child filling either pipe cannot block.
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output + error.Result;
        }

        public void CreateDir(string path)
        {
            Directory.CreateDirectory(path);
        }

        public List<string> GetDirs(string path)
        {
            return Directory.GetDirectories(path).ToList();
        }

        public DateTime GetModifiedTime(string path)
        {
            return File.GetLastWriteTime(path);
        }

        public void SetModifiedTime(string path, DateTime time)
        {
            File.SetLastWriteTime(path, time);
        }

        public void SetCreatedTime(string path, DateTime time)
        {
            File.SetCreationTime(path, time);
        }

        public void WriteAllLines(string path, List<string> lines)
        {
            File.WriteAllLines(path, lines);
        }

        public void WriteAllLines(string path, List<string> lines, Encoding encoding)
        {
            File.WriteAllLines(path, lines, encoding);
        }

        public void WriteAllText(string path, string text)
        {
            File.WriteAllText(path, text);
        }

        public long GetFileLength(string path)
        {
            return new FileInfo(path).Length;
        }

        /// <summary>
        /// The first of the directories that holds a folder sDirToFind, joined with it; null when
        /// none does.
        /// </summary>
        public string sDirectoryGet(List<string> sDirs, string sDirToFind)
        {
            return sDirs.Select(sDir => Path.Combine(sDir, sDirToFind)).FirstOrDefault(Directory.Exists);
        }

        public string sDirectoryGet(string sSemicolonmSepDirs, string sDirToFind)
        {
            return sDirectoryGet(sSemicolonmSepDirs.Split(';').ToList(), sDirToFind);
        }

        public Stream GetFileStream(string filePath, FileMode fileMode)
        {
            return new FileStream(filePath, fileMode);
        }

        public Stream GetFileStream(string filePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            return new FileStream(filePath, fileMode, fileAccess, fileShare);
        }

        /// <summary>
        /// The bytes of all files in the folder and its subfolders.
        /// </summary>
        public long GetDirectorySize(string directoryPath)
        {
            return Directory.GetFiles(directoryPath, "*", SearchOption.AllDirectories).Sum(file => new FileInfo(file).Length);
        }

        /// <summary>
        /// A UNC path, or a path on a mapped network drive.
        /// </summary>
        public bool IsNetworkPath(string path)
        {
            if (path.StartsWith(@"\\") || path.StartsWith("//"))
            {
                return true;
            }
            return Path.IsPathRooted(path) && new DriveInfo(Path.GetPathRoot(path)).DriveType == DriveType.Network;
        }

        public void DeleteDirectoryIgnoringReadOnlyFiles(string directoryPath)
        {
            deleteDirectoryIgnoringReadOnlyFiles(directoryPath);
        }

        /// <summary>
        /// Copies the folder with all its subfolders, overwriting files that are there.
        /// </summary>
        public void CopyDirectory(string directorySourcePath, string directoryTargetPath)
        {
            Copy(directorySourcePath, directoryTargetPath, true, true);
        }

        /// <summary>
        /// The path with each existing part spelled as it is on disk; parts that do not exist stay
        /// as given.
        /// </summary>
        public string GetCaseSensitivePath(string sPath)
        {
            string sFullPath = Path.GetFullPath(sPath);
            string sResult = Path.GetPathRoot(sFullPath);
            foreach (string sPart in sFullPath.Substring(sResult.Length).Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                string sOnDisk = Directory.Exists(sResult)
                    ? Directory.GetFileSystemEntries(sResult).Select(Path.GetFileName).FirstOrDefault(name => string.Equals(name, sPart, StringComparison.OrdinalIgnoreCase))
                    : null;
                sResult = Path.Combine(sResult, sOnDisk ?? sPart);
            }
            return sResult;
        }

        /// <summary>
        /// The name with every character that a file or folder name cannot hold replaced by '_'.
        /// </summary>
        public String GetValidDirectoryName(string directory)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            return new string(directory.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }

        public string GetFileVersion(string sPath)
        {
            return FileVersionInfo.GetVersionInfo(sPath).FileVersion;
        }

        public string GetApplicationExecutablePath()
        {
            return Application.ExecutablePath;
        }

        public string GetUserTempPath()
        {
            return Path.GetTempPath();
        }

        public TempDir GetTempDir()
        {
            return new TempDir();
        }

        /// <summary>
        /// A file name, without folder, that no other call gives.
        /// </summary>
        public string GenerateUniqueFileName()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static void deleteDirectoryIgnoringReadOnlyFiles(string directoryPath)
        {
            foreach (string file in Directory.GetFiles(directoryPath, "*", SearchOption.AllDirectories))
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(directoryPath, true);
        }
    }
}
