/*
 * Checks the FileSystem wrapper against real files in temporary folders: reading and writing,
 * listing, copying with and without subfolders and .svn folders, renaming, moving, deleting,
 * running processes, and path, name and time helpers. TempDir is made both directly and through
 * GetTempDir; disposing it removes the folder, even one that holds a read-only file.
 */
using System.ComponentModel;
using ClrLib.OS;
using Xunit;

public class FileSystemTests
{
    private readonly FileSystem m_fs = new FileSystem();

    [Fact]
    public void WritesCopiesMovesAndDeletesFilesAndFolders()
    {
        using var dir = m_fs.GetTempDir();
        string src = Path.Combine(dir.Path, "src");
        m_fs.CreateDir(Path.Combine(src, "sub", ".svn"));
        m_fs.WriteAllText(Path.Combine(src, "a.txt"), "abc");
        m_fs.WriteAllLines(Path.Combine(src, "sub", "b.txt"), new List<string> { "1", "2" });
        m_fs.WriteAllText(Path.Combine(src, "sub", ".svn", "entries"), "x");

        Assert.Equal("abc", m_fs.ReadAllText(Path.Combine(src, "a.txt")));
        Assert.Equal(new[] { "1", "2" }, m_fs.ReadAllLines(Path.Combine(src, "sub", "b.txt")));
        // Without the flag only the top folder is listed; with true the file inside .svn counts as
        // well, giving three.
        Assert.Single(m_fs.GetFiles(src));
        Assert.Equal(3, m_fs.GetFiles(src, true).Count);
        // Size is the sum of the file lengths: 3 for "abc", each of the two lines plus its line
        // end, and 1 for "x"; with "\n" as line end that is 3 + 2 × 2 + 1 = 8.
        Assert.Equal(3 + 2 * (1 + Environment.NewLine.Length) + 1, m_fs.GetDirectorySize(src));

        string flat = Path.Combine(dir.Path, "flat");
        // With both flags false only the top-level files are copied and no subfolders are made.
        m_fs.Copy(src, flat, false, false);
        Assert.Equal(new[] { "a.txt" }, m_fs.GetFiles(flat).Select(Path.GetFileName));
        Assert.Empty(m_fs.GetDirs(flat));

        string noSvn = Path.Combine(dir.Path, "nosvn");
        // With these arguments subfolders are copied but the .svn folder is left out.
        m_fs.Copy(src, noSvn, false, true, true);
        Assert.True(m_fs.Exists(Path.Combine(noSvn, "sub", "b.txt")));
        Assert.False(m_fs.DirectoryExists(Path.Combine(noSvn, "sub", ".svn")));

        string full = Path.Combine(dir.Path, "full");
        m_fs.CopyDirectory(src, full);
        // Copying the same tree twice does not throw, while Copy of a single file onto an existing
        // file raises IOException.
        m_fs.CopyDirectory(src, full);
        Assert.True(m_fs.Exists(Path.Combine(full, "sub", ".svn", "entries")));
        Assert.Throws<IOException>(() => m_fs.Copy(Path.Combine(src, "a.txt"), Path.Combine(full, "a.txt")));

        m_fs.Rename(Path.Combine(full, "a.txt"), Path.Combine(full, "c.txt"));
        m_fs.Move(Path.Combine(full, "sub"), Path.Combine(full, "moved"));
        Assert.True(m_fs.Exists(Path.Combine(full, "c.txt")));
        Assert.Equal(new[] { "moved" }, m_fs.GetDirs(full).Select(Path.GetFileName));
        // sDirectoryGet takes roots joined by ';' or as a list and returns the path of the named
        // folder under a root that holds it, or null when none does.
        Assert.Equal(Path.Combine(full, "moved"), m_fs.sDirectoryGet(flat + ";" + full, "moved"));
        Assert.Null(m_fs.sDirectoryGet(new List<string> { flat }, "moved"));

        m_fs.Delete(Path.Combine(full, "c.txt"));
        Assert.False(m_fs.Exists(Path.Combine(full, "c.txt")));
        // A folder that still holds files is deleted only when the second argument is true.
        Assert.Throws<IOException>(() => m_fs.Delete(full));
        m_fs.Delete(full, true);
        Assert.False(m_fs.DirectoryExists(full));
    }

    [Fact]
    public void TempDirIsNewAndEmptyAndGoesAwayWithReadOnlyFiles()
    {
        string path;
        using (var temp = new FileSystem.TempDir())
        {
            path = temp.Path;
            Assert.Empty(Directory.GetFileSystemEntries(path));
            string file = Path.Combine(path, "locked.txt");
            File.WriteAllText(file, "x");
            File.SetAttributes(file, FileAttributes.ReadOnly);
        }
        Assert.False(Directory.Exists(path));
    }

    [Fact]
    public void ExecuteReturnsOutputAndErrorWhateverTheExitCodeAndThrowsOnlyWhenNothingStarts()
    {
        using var dir = m_fs.GetTempDir();
        // The command runs in the given folder, and its standard output comes back followed by its
        // standard error even though it exits with 1.
        string output = m_fs.Execute("sh", "-c \"pwd; echo err >&2; exit 1\"", dir.Path, true);
        Assert.Equal(new DirectoryInfo(dir.Path).FullName + "\nerr\n", output);
        Assert.Equal("", m_fs.Execute("sh", "-c true", false, true));
        // Only a program that cannot start at all throws.
        Assert.Throws<Win32Exception>(() => m_fs.Execute("no-such-program-here", "", true));
    }

    [Fact]
    public void NamesPathsAndTimes()
    {
        using var dir = m_fs.GetTempDir();
        string file = Path.Combine(dir.Path, "MixedCase.txt");
        m_fs.WriteAllText(file, "12345");
        var time = new DateTime(2020, 5, 6, 7, 8, 9);
        m_fs.SetModifiedTime(file, time);
        m_fs.SetCreatedTime(file, time);

        Assert.Equal(time, m_fs.GetModifiedTime(file));
        Assert.Equal(5, m_fs.GetFileLength(file));
        // An existing file comes back with the case stored on disk; a path that does not exist
        // comes back unchanged.
        Assert.Equal(file, m_fs.GetCaseSensitivePath(Path.Combine(dir.Path, "mixedcase.TXT")));
        Assert.Equal(Path.Combine(dir.Path, "missing", "X"), m_fs.GetCaseSensitivePath(Path.Combine(dir.Path, "missing", "X")));
        // The slash, not allowed in a folder name, becomes an underscore.
        Assert.Equal("a_b", m_fs.GetValidDirectoryName("a/b"));
        Assert.True(m_fs.IsNetworkPath(@"\\server\share\x"));
        Assert.False(m_fs.IsNetworkPath(dir.Path));
        Assert.NotEqual(m_fs.GenerateUniqueFileName(), m_fs.GenerateUniqueFileName());
        using (Stream stream = m_fs.GetFileStream(file, FileMode.Append, FileAccess.Write, FileShare.None))
        {
            stream.WriteByte((byte)'6');
        }
        Assert.Equal("123456", m_fs.ReadAllText(file));
    }
}
