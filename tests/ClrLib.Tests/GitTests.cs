/*
 * Runs GitWrapper with the git binary in /usr/bin on fresh repositories in temporary folders, and
 * checks GitLogTranslator on fixed log text. The static constructor sets the author and committer
 * names and the editor through environment variables before any fact runs; the author check in the
 * first fact depends on that name.
 */
using ClrLib.GIT.Impl;
using ClrLib.OS;
using ClrLib.System_wrappers;
using Xunit;

public class GitTests
{
    static GitTests()
    {
        // Commits need a name, which the test machine's git may not have configured.
        Environment.SetEnvironmentVariable("GIT_AUTHOR_NAME", "Tester");
        Environment.SetEnvironmentVariable("GIT_COMMITTER_NAME", "Tester");
        // A commit that asks for an editor fails here instead of waiting for one.
        Environment.SetEnvironmentVariable("GIT_EDITOR", "false");
    }

    [Fact]
    public void CommitsListsResetsAndExportsACommitToAFolder()
    {
        using var dir = new FileSystem.TempDir();
        string repo = Directory.CreateDirectory(Path.Combine(dir.Path, "repo")).FullName;
        string ignore = Path.Combine(dir.Path, "ignore.txt");
        File.WriteAllLines(ignore, new[] { "*.tmp", "", "*.bak" });
        var git = new GitWrapper("/usr/bin/git", repo, new ProcessStarter());
        // ConfigDefaultSettings writes the patterns from the ignore file into .git/info/exclude,
        // leaving out the empty line.
        git.ConfigDefaultSettings(ignore);
        string exclude = Path.Combine(repo, ".git", "info", "exclude");
        Assert.Equal(new[] { "*.tmp", "*.bak" }, File.ReadAllLines(exclude).Where(line => !line.StartsWith("#")));

        File.WriteAllText(Path.Combine(repo, "a.txt"), "one");
        File.WriteAllText(Path.Combine(repo, "skip.tmp"), "ignored");
        // The quotes in the message have to survive being passed to git.
        var first = git.Commit("first \"quoted\"");
        File.WriteAllText(Path.Combine(repo, "a.txt"), "two");
        File.WriteAllText(Path.Combine(repo, "b.txt"), "new");
        var second = git.Commit("second");

        Assert.Equal("first \"quoted\"", first.Comment);
        // The name part comes from GIT_AUTHOR_NAME set in the static constructor.
        Assert.Equal("Tester <archiver@tmp.com>", first.Author);
        Assert.True(DateTime.Now - second.Time < TimeSpan.FromMinutes(5));
        // GetAllCommits lists the newest commit first.
        Assert.Equal(new[] { second.Id, first.Id }, git.GetAllCommits().Select(c => c.Id));

        string export = Path.Combine(dir.Path, "export");
        // CloneTo writes the files of the given commit without the .git folder; skip.tmp was
        // excluded and never committed, so it is absent too.
        git.CloneTo(first.Id, export);
        Assert.Equal("one", File.ReadAllText(Path.Combine(export, "a.txt")));
        Assert.False(File.Exists(Path.Combine(export, "b.txt")));
        Assert.False(File.Exists(Path.Combine(export, "skip.tmp")));
        Assert.False(Directory.Exists(Path.Combine(export, ".git")));

        // ResetTo drops the second commit from the history as well as its change to a.txt.
        git.ResetTo(first.Id);
        Assert.Equal("one", File.ReadAllText(Path.Combine(repo, "a.txt")));
        Assert.Single(git.GetAllCommits());

        File.WriteAllLines(ignore, new[] { "*.bak", "*.log" });
        // Configuring again appends only the new pattern: *.bak stays once and *.log follows the
        // older lines.
        new GitWrapper("/usr/bin/git", repo, new ProcessStarter()).ConfigDefaultSettings(ignore);
        Assert.Equal(new[] { "*.tmp", "*.bak", "*.log" }, File.ReadAllLines(exclude).Where(line => !line.StartsWith("#")));
    }

    [Fact]
    public void CommitsWithoutAMessageAndListsMessagesThatSayCommit()
    {
        using var dir = new FileSystem.TempDir();
        var git = new GitWrapper("/usr/bin/git", dir.Path, new ProcessStarter());
        git.ConfigDefaultSettings();
        File.WriteAllText(Path.Combine(dir.Path, "a.txt"), "one");
        var first = git.Commit("Initial commit of the drawings");
        File.WriteAllText(Path.Combine(dir.Path, "a.txt"), "two");
        // Without a message a commit is still made, and its Comment is null.
        var second = git.Commit();

        Assert.Null(second.Comment);
        Assert.Equal(new[] { second.Id, first.Id }, git.GetAllCommits().Select(c => c.Id));
        // A message containing the word "commit" is read back whole, and the list still holds
        // exactly two entries.
        Assert.Equal("Initial commit of the drawings", git.GetAllCommits()[1].Comment);
    }

    [Fact]
    public void ReadsTheLogWithEitherLineEnding()
    {
        // Two entries in the shape git log prints: the first with a two-line message, the second
        // with none.
        const string log = "commit 1a2b\nAuthor: Ann <a@x>\nDate:   2024-03-05 10:11:12 +0000\n\n    fix it\n    more\n\ncommit 3c4d\nAuthor: Bob <b@x>\nDate:   2024-03-04 09:00:00 +0000\n";

        foreach (string text in new[] { log, log.Replace("\n", "\r\n") })
        {
            var commits = GitLogTranslator.TranslateLog(text);
            Assert.Equal(new[] { "1a2b", "3c4d" }, commits.Select(c => c.Id));
            Assert.Equal("Ann <a@x>", commits[0].Author);
            // Only the first line of the message becomes Comment, without its indentation.
            Assert.Equal("fix it", commits[0].Comment);
            Assert.Null(commits[1].Comment);
            // The date carries its offset, so it is compared in UTC.
            Assert.Equal(new DateTime(2024, 3, 4, 9, 0, 0, DateTimeKind.Utc), commits[1].Time.ToUniversalTime());
        }
    }

    [Fact]
    public void EmptyLogHasNoCommitsAndAMissingGitIsRefused()
    {
        Assert.Empty(GitLogTranslator.TranslateLog(""));
        // Empty log text gives an empty list, and GitWrapper refuses a git path that does not
        // exist when it is constructed.
        Assert.Throws<FileNotFoundException>(() => new GitWrapper("/no/git", "/tmp", new ProcessStarter()));
    }
}
