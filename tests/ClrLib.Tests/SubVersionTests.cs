/*
 * Drives SubVersion against a working copy checked out from a new SvnRepository, and cross-checks
 * its results with the svn command line. Address and Revision come from the working copy unless an
 * address is passed to the constructor, and Revision changes only after an update. The first test
 * follows one copy through add, commit, rename, listing changed files, locking, revert and export.
 * The second test updates a copy whose path contains a space, with no logger. The third shows that
 * a plain folder with a given address reads as revision 0 and rejects working-copy commands with
 * SubversionException.
 */
using ClrLib;
using ClrLib.Logging.Impl;
using ClrLib.OS;
using Xunit;

public class SubVersionTests
{
    [Fact]
    public void WorksInAWorkingCopyFromAddAndCommitToLocksAndNewFiles()
    {
        using var repo = new SvnRepository();
        // Revision 1 is the repository's mkdir of trunk and branches, so a fresh checkout starts
        // there.
        string wc = repo.CheckOut("trunk", "wc");
        var logger = new SimpleConsoleLogger();
        var svn = new SubVersion(logger, new FileSystem(), wc);
        Assert.Equal(repo.Url + "/trunk", svn.Address);
        Assert.Equal(1, svn.Revision);

        Directory.CreateDirectory(Path.Combine(wc, "old"));
        File.WriteAllText(Path.Combine(wc, "old", "f.txt"), "1");
        File.WriteAllText(Path.Combine(wc, "a.txt"), "1");
        svn.Add("old");
        svn.Add("a.txt");
        // The double quotes in the message end up as single quotes in the log, as the next
        // assertion shows.
        string committed = svn.Commit("add \"files\"");
        // The revision number is parsed out of the commit's console text and returned as a string.
        Assert.Equal("2", svn.GetRevisionFromCommitOutput(committed));
        Assert.Contains("add 'files'", SvnRepository.Run("svn", $"log -r 2 {repo.Url}"));

        SvnRepository.Run("svn", "move -q old new", wc);
        File.WriteAllText(Path.Combine(wc, "a.txt"), "2");
        svn.Commit("rename");
        // Revision still reads 2 after the commit; only the update brings the working copy to 3.
        svn.UpdateSysFiles("HEAD");
        Assert.Equal(3, svn.Revision);
        // The old folder is gone locally, so it and its file are listed, under their new name.
        Assert.Equal(new[] { "a.txt", "new", "new\\f.txt" }, svn.GetNewFiles(logger, "1", "HEAD"));
        Assert.Equal(new[] { "a.txt" }, svn.GetNewFiles(logger, "2", "HEAD"));
        // Revision 1 only makes the branch folders, which are no files.
        Assert.Equal(new[] { "a.txt", "new", "new\\f.txt" }, svn.GetNewFiles(logger, "0", "HEAD"));
        // The date comes back in UTC, so it must fall near DateTime.UtcNow.
        Assert.InRange(svn.GetDateFromRevision("3"), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(1));

        // The lock comment's double quotes are turned into single quotes, the same as in a commit
        // message.
        Assert.True(svn.TryToLock("keep \"mine\"", "a.txt"));
        Assert.Contains("K", SvnRepository.Run("svn", "status a.txt", wc));
        Assert.Contains("keep 'mine'", SvnRepository.Run("svn", "info a.txt", wc));
        svn.Unlock(new[] { "a.txt" });
        Assert.DoesNotContain("K", SvnRepository.Run("svn", "status a.txt", wc));
        // A missing file makes TryToLock return false instead of throwing.
        Assert.False(svn.TryToLock("", "a.txt", "missing.txt"));

        File.WriteAllText(Path.Combine(wc, "a.txt"), "changed");
        // vRevert takes a full path and brings the file back to its last committed text, "2".
        svn.vRevert(Path.Combine(wc, "a.txt"));
        Assert.Equal("2", File.ReadAllText(Path.Combine(wc, "a.txt")));
        // Exporting revision 2 overwrites the working file with that revision's text, "1".
        svn.vExport(Path.Combine(wc, "a.txt"), "2");
        Assert.Equal("1", File.ReadAllText(Path.Combine(wc, "a.txt")));
        svn.vUpdatePaths("a.txt");
        svn.Cleanup();
    }

    [Fact]
    public void UpdatesAWorkingCopyWhosePathHoldsASpaceWithoutALogger()
    {
        using var repo = new SvnRepository();
        string neighbour = repo.CheckOut("trunk", "wc");
        string wc = repo.CheckOut("trunk", "wc 2");
        File.WriteAllText(Path.Combine(neighbour, "a.txt"), "1");
        SvnRepository.Run("svn", "add -q a.txt", neighbour);
        SvnRepository.Run("svn", "commit -q -m a", neighbour);

        var svn = new SubVersion(null, new FileSystem(), wc);
        // The binaries' server svn://svn is not here, so their exports fail and the update goes on.
        svn.vUpdate("HEAD", "12.3", SubVersion.PlatformType.X64);
        Assert.Equal(2, svn.Revision);
        Assert.Equal("1", File.ReadAllText(Path.Combine(wc, "a.txt")));
        svn.UpdateSysFiles("HEAD");
        Assert.Equal(new[] { "a.txt" }, svn.GetNewFiles(new SimpleConsoleLogger(), "1", "HEAD"));
    }

    [Fact]
    public void GivenAddressSkipsTheWorkingCopyAndBadInputIsReported()
    {
        using var repo = new SvnRepository();
        using var dir = new FileSystem.TempDir();
        // The fourth argument sets the address, so the folder is not read as a working copy and
        // Revision stays 0.
        var svn = new SubVersion(new SimpleConsoleLogger(), new FileSystem(), dir.Path, repo.Url);
        Assert.Equal(repo.Url, svn.Address);
        Assert.Equal(0, svn.Revision);
        // Revision 99 does not exist in the repository, so asking for its date throws.
        Assert.Throws<SubVersion.SubversionException>(() => svn.GetDateFromRevision("99"));
        Assert.Throws<SubVersion.SubversionException>(() => svn.UpdateSysFiles("1"));
        Assert.Throws<SubVersion.SubversionException>(() => svn.Cleanup());
        // A date in braces counts as a valid revision, but a word that isn't a Subversion revision
        // keyword does not.
        Assert.True(SubVersion.boValidRevision("{2024-01-02}"));
        Assert.False(SubVersion.boValidRevision("latest"));
    }
}
