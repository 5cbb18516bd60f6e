using ClrLib.Logging.Impl;
using ClrLib.OS;
using ClrLib.SVN;
using ClrLib.SVN.Exceptions;
using ClrLib.SVN.Impl;
using ClrLib.System_wrappers;
using Xunit;

public class SubversionWrapperTests
{
    /// <summary>
    /// A branch is given either as "trunk" or as a bare name such as "R1", which becomes
    /// "branches/R1".
    /// </summary>
    private static SubversionWrapper Wrapper(SvnRepository repo, string branch) =>
        new SubversionWrapper(new SimpleConsoleLogger(), new ProcessStarter(), repo.Server, "repo", branch);

    [Fact]
    public void CommitsFilesThroughASparseCheckoutAndReadsThemBack()
    {
        using var repo = new SvnRepository();
        using var local = new FileSystem.TempDir();
        string plan = Path.Combine(local.Path, "plan.dwg");
        string note = Path.Combine(local.Path, "note.txt");
        string readme = Path.Combine(local.Path, "README");
        File.WriteAllText(plan, "drawing");
        File.WriteAllText(note, "note");
        File.WriteAllText(readme, "read me");
        var svn = Wrapper(repo, "trunk");

        // Folders that don't exist yet, here docs and docs\plans, are made along the way, and an
        // empty SubversionPath means the branch root; revision 1 is the repository's mkdir, so
        // this commit becomes revision 2.
        svn.CommitFiles(new List<SubversionCommitInfo>
        {
            new SubversionCommitInfo { SubversionPath = "docs\\plans", LocalPath = plan },
            new SubversionCommitInfo { SubversionPath = "docs", LocalPath = note },
            new SubversionCommitInfo { SubversionPath = "", LocalPath = readme }
        }, "add \"docs\"");
        File.WriteAllText(note, "note 2");
        svn.CommitFiles(new List<SubversionCommitInfo> { new SubversionCommitInfo { SubversionPath = "docs", LocalPath = note } }, "change");

        Commit first = svn.getCommit("2");
        Assert.Equal("add \"docs\"", first.Comment);
        // The file list is sorted, uses backslashes, and holds the new folders as well as the
        // files.
        Assert.Equal(new[] { "README", "docs", "docs\\note.txt", "docs\\plans", "docs\\plans\\plan.dwg" }, first.Files);
        // Revision 1 only makes the branch folders, which are no files.
        Assert.Empty(svn.getCommit("1").Files);
        Assert.Equal(Environment.UserName, first.Author);
        // Both ends of the revision range are included: 2 through HEAD gives revisions 2 and 3.
        Assert.Equal(new[] { 2, 3 }, svn.getAllCommits("2", "HEAD").Select(c => c.Revision));
        Assert.Equal(new[] { 2, 3 }, svn.getAllCommitsInDirectory("1", "HEAD", "docs\\note.txt").Select(c => c.Revision));
        Assert.Single(svn.getAllCommitsInDirectoryInSilence("1", "HEAD", "docs\\plans"));
        // Unlike a commit's list, GetAllFiles gives only files, with forward slashes.
        Assert.Equal(new[] { "README", "docs/note.txt", "docs/plans/plan.dwg" }, svn.GetAllFiles());
        Assert.Equal("3", svn.getLastCommitRevisionFor("docs\\note.txt"));
        Assert.Equal("2", svn.getLastCommitRevisionForInSilence("docs\\plans\\plan.dwg"));
        Assert.Equal(first.Time, svn.GetLastCommitTimeForFileInRepository("docs\\plans\\plan.dwg"));

        string export = Path.Combine(local.Path, "export.txt");
        svn.Export("docs/note.txt", export);
        Assert.Equal("note 2", File.ReadAllText(export));
        // A path missing from the repository throws RemoteFileNotFoundException instead of a
        // general error.
        Assert.Throws<RemoteFileNotFoundException>(() => svn.Export("docs/none.txt", export));

        svn.Remove("docs/plans", "drop plans");
        // Removing the folder takes plan.dwg with it, in a new revision.
        Assert.Equal(new[] { "README", "docs/note.txt" }, svn.GetAllFiles());
    }

    [Fact]
    public void MergesTrunkIntoABranchAndResolvesConflictsByFileType()
    {
        using var repo = new SvnRepository();
        string trunk = repo.CheckOut("trunk", "trunk");
        File.WriteAllText(Path.Combine(trunk, "a.txt"), "base");
        File.WriteAllText(Path.Combine(trunk, "b.dwg"), "base");
        SvnRepository.Run("svn", "add -q a.txt b.dwg", trunk);
        SvnRepository.Run("svn", "commit -q -m base", trunk);
        // Revision 2 is the base commit, revision 3 this copy, then 4 the trunk change and 5 the
        // branch change.
        SvnRepository.Run("svn", $"copy -q -m branch {repo.Url}/trunk {repo.Url}/branches/R1");
        string branch = repo.CheckOut("branches/R1", "branch");
        var trunkSvn = Wrapper(repo, "trunk");
        var branchSvn = Wrapper(repo, "R1");
        Assert.Equal("branches/R1", branchSvn.BranchName);
        Assert.False(branchSvn.isTrunk());

        File.WriteAllText(Path.Combine(trunk, "a.txt"), "trunk");
        File.WriteAllText(Path.Combine(trunk, "b.dwg"), "trunk");
        trunkSvn.CommitAll(trunk, "on trunk");
        File.WriteAllText(Path.Combine(branch, "a.txt"), "branch");
        File.WriteAllText(Path.Combine(branch, "b.dwg"), "branch");
        branchSvn.CommitAll(branch, "on branch");
        branchSvn.Update(branch);
        Assert.Equal(new[] { "a.txt", "b.dwg" }, branchSvn.getCommit("5").Files);

        // Both files differ on trunk and branch after revision 2, so the merge into the branch
        // working copy conflicts on both.
        string merge = trunkSvn.MergeBranch(branch, "2");
        // Files whose extension is listed keep the branch's text, and all other files take
        // trunk's, as the next assertions show.
        string resolved = trunkSvn.ResolveConflicts(merge, new[] { ".dwg" });

        // Splitting on the phrase and counting the pieces minus one gives how many files were
        // resolved: 2.
        Assert.Equal(2, resolved.Split(new[] { "marked as resolved" }, StringSplitOptions.None).Length - 1);
        Assert.Equal("trunk", File.ReadAllText(Path.Combine(branch, "a.txt")));
        Assert.Equal("branch", File.ReadAllText(Path.Combine(branch, "b.dwg")));
        // CommitAll works on whichever working copy it is given, here the branch's, even through
        // the trunk wrapper.
        trunkSvn.CommitAll(branch, "merged");
        Assert.Equal("trunk", SvnRepository.Run("svn", $"cat {repo.Url}/branches/R1/a.txt"));
        // The merge only changed the branch folder's merge record besides a.txt.
        Assert.Equal(new[] { "a.txt" }, branchSvn.getCommit("6").Files);

        trunkSvn.Update(trunk);
        // With no revision given, the branch is merged into trunk's working copy, which then holds
        // the branch's b.dwg.
        branchSvn.MergeBranch(trunk);
        Assert.Equal("branch", File.ReadAllText(Path.Combine(trunk, "b.dwg")));
    }

    [Fact]
    public void AWrongAddressIsRefusedAtOnce()
    {
        using var repo = new SvnRepository();
        // No branch R9 exists, so the constructor throws, naming the full branch URL.
        var wrong = Assert.Throws<ArgumentException>(() => Wrapper(repo, "R9"));
        Assert.Contains(repo.Url + "/branches/R9", wrong.Message);
    }
}
