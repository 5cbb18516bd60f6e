/*
 * Declares Subversion working copy operations for a settable address and local path: add, commit,
 * lock, update, revert, export and revision lookups.
 */
using System;
using System.Collections.Generic;
using ClrLib.Logging.Intf;

namespace ClrLib
{
    public interface ISubVersion
    {
        string Address { get; set; }

        string LocalPath { get; set; }

        /// <summary>
        /// Revision is an int, while the methods take revisions as strings.
        /// </summary>
        int Revision { get; }

        void Cleanup();

        string Add(string path);

        string Commit(string message);

        DateTime GetDateFromRevision(string sRevision);

        List<string> GetNewFiles(LoggerInterface logger, string sFromRevision, string sToRevision);

        string GetRevisionFromCommitOutput(string commitOutput);

        /// <summary>
        /// paths is params, so callers may list paths directly; Unlock takes a plain array, so
        /// callers must build one.
        /// </summary>
        bool TryToLock(string message, params string[] paths);

        void Unlock(string[] paths);

        void vExport(string sPath, string sRevision);

        void vRevert(string sSvnReleaseStr);

        void vUpdate(string sRevision, string sUpdateLineVersion, SubVersion.PlatformType platformType);

        void vUpdatePaths(string[] paths);

        void UpdateSysFiles(string sysFilesRevision);
    }
}
