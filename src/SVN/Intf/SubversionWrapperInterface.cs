/*
 * Declares Subversion queries and actions: branch check, commit history by revision range and
 * folder, last commit times and revisions, commits, export, removal, update, merge and conflict
 * resolution. Revisions are passed as strings.
 */
using System;
using System.Collections.Generic;

namespace ClrLib.SVN.Intf
{
    public interface SubversionWrapperInterface
    {
        bool isTrunk();

        string BranchName { get; }

        Commit getCommit( string revision );

        IList<Commit> getAllCommits( string fromRevision, string toRevision );

        /// <summary>
        /// Remote function to get the svn-log
        /// </summary>
        IList<Commit> getAllCommitsInDirectory( string fromRevision, string toRevision, string directoryInRepository );
        /// <summary>
        /// Same signature as the method above; getLastCommitRevisionForInSilence pairs with its
        /// sibling the same way.
        /// </summary>
        IList<Commit> getAllCommitsInDirectoryInSilence(string fromRevision, string toRevision, string directoryInRepository);
        DateTime getLastCommitTimeFor( string pathToLocalFile );

        DateTime GetLastCommitTimeForFileInRepository(string pathToFileInRepository);

        string getLastCommitRevisionFor( string pathToFileInRepository );
        string getLastCommitRevisionForInSilence(string pathToFileInRepository);

        void CommitFiles(List<SubversionCommitInfo> commitInfoList, String commitMessage);

        void Export( string svnPath, string outputPath);

        IEnumerable<string> GetAllFiles();

        void Remove( string path, string commitMessage );

        string Update(string directory);
        
        string MergeBranch( string intoSourceDirectory, string fromRevision );

        string CommitAll( string directory, string message );

        /// <summary>
        /// Works from svn output text passed in; fileTypesToAcceptMine defaults to null.
        /// </summary>
        string ResolveConflicts( string svnOutput, string[] fileTypesToAcceptMine = null );
        }
    }
