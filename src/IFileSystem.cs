/*
 * Declares one interface for file system work: read, write, copy, move, rename and delete files
 * and folders, query sizes and times, start processes and get temp locations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Xml;
using ClrLib.Log;
using System.IO.Compression;
using ClrLib.OS;

// ReSharper disable once IdentifierTypo
namespace ClrLib
{
    public interface IFileSystem
    {
        List<string> GetFiles(string folder);

        List<string> GetFiles(string folder, bool recursive);
        void Copy(string source, string destination);
        
        void Copy(string source, string destination, bool overwrite);
        
        void Copy(string source, string destination, bool overwrite, bool recursive);
        /// <summary>
        /// The Copy overloads add one flag at a time: overwrite, then recursive, then noSvn. The
        /// shorter forms leave the later flags to the implementation.
        /// </summary>
        void Copy(string source, string destination, bool overwrite, bool recursive, bool noSvn);
        XmlDocument GetXmlDocument(string path);

        void SaveXmlDocument(string path, XmlDocument doc);

        void Delete(string path);
        
        void Delete(string path, bool recursive);
        List<string> ReadAllLines(string path);

        List<string> ReadAllLines(string path, Encoding encoding);

        string ReadAllText(string path);

        bool Exists(string path);
        
        bool DirectoryExists(string path);

        void Rename(string oldPath, string newPath);

        void Move(string source, string destination);

        /// <summary>
        /// Under Code Access Security, a LinkDemand for FullTrust is checked when a caller is
        /// linked. It is checked only against the immediate caller, not the whole call stack.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        string Execute(string filename, string args, bool waitForExit, bool hidden = false);

        /// <summary>
        /// Same as the overload above, plus a working directory; hidden defaults to false.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        string Execute(string filename, string args, string workingDir, bool waitForExit, bool hidden = false);

        void CreateDir(string path);

        List<string> GetDirs(string path);
        
        DateTime GetModifiedTime(string path);
        
        void SetModifiedTime(string path, DateTime time);

        void SetCreatedTime(string path, DateTime time);
        
        void WriteAllLines(string path, List<string> lines);
        
        void WriteAllLines(string path, List<string> lines, Encoding encoding);

        void WriteAllText(string path, string text);

        long GetFileLength(string path);
        
        string sDirectoryGet(List<string> sDirs, string sDirToFind);

        /// <summary>
        /// Takes the folders as one semicolon-separated string instead of a list.
        /// </summary>
        string sDirectoryGet(string sSemicolonmSepDirs, string sDirToFind);

        /// <summary>
        /// The returned Stream is IDisposable, so the caller should dispose it, ideally with using.
        /// </summary>
        Stream GetFileStream(string filePath, FileMode fileMode);

        Stream GetFileStream(string filePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare);

        long GetDirectorySize(string directoryPath);

        bool IsNetworkPath(string path);

        void DeleteDirectoryIgnoringReadOnlyFiles(string directoryPath);

        void CopyDirectory(string directorySourcePath, string directoryTargetPath);
        string GetCaseSensitivePath(string sPath);

        String GetValidDirectoryName(string directory);
        
        string GetFileVersion(string sPath);

        string GetApplicationExecutablePath();

        string GetUserTempPath();

        /// <summary>
        /// Returns a type nested in the concrete FileSystem class, so this interface depends on
        /// that class.
        /// </summary>
        FileSystem.TempDir GetTempDir();

        string GenerateUniqueFileName();
    }
}
