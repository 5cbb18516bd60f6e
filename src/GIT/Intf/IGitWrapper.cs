/*
 * Declares git actions on one repository path: configure, commit, list commits, reset, and clone a
 * given commit into another folder.
 */
using System.Collections.Generic;

namespace ClrLib.GIT.Intf
{
    public interface IGitWrapper
    {
        string RepositoryPath { get; }

        void ConfigDefaultSettings(string ignoreFile = null);

        IGitCommit Commit(string message = null);

        IList<IGitCommit> GetAllCommits();

        void ResetTo(string commitId);

        void CloneTo(string commitId, string targetDirectory);
    }
}
