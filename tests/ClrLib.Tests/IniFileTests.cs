/*
 * Exercises IniFile on real files in a temporary folder: parsing sections, entries and comments,
 * editing and saving them, writing one entry straight to disk, starting from a missing file, and
 * merging with folder placeholders expanded. Every IniFile here reads its file in the constructor,
 * so the text must be on disk before it is built.
 */
using ClrLib;
using ClrLib.OS;
using Xunit;

public class IniFileTests
{
    /// <summary>
    /// Load writes the text to test.ini in the temporary folder and then opens it, so a test can
    /// reach the same file again by that path.
    /// </summary>
    private static IniFile Load(FileSystem.TempDir dir, string text)
    {
        string path = Path.Combine(dir.Path, "test.ini");
        File.WriteAllText(path, text);
        return new IniFile(new FileSystem(), path);
    }

    [Fact]
    public void ReadsEditsAndSavesSectionsEntriesAndComments()
    {
        using var dir = new FileSystem.TempDir();
        // The input has a comment before the sectionless entry "top", one before "a", one after
        // "b" at the end of Main, spaces around '=' and a semicolon inside a value.
        var ini = Load(dir, ";head\ntop=1\n[Main]\n;about a\na = 1\nb=x;y\n;tail\n[Other]\nc=3\n");

        // Section and key names match regardless of case, and the spaces around '=' are trimmed
        // from the value.
        Assert.Equal("1", ini.sGetValue("main", "A"));
        Assert.Null(ini.sGetValue("Main", "missing"));
        Assert.Equal("def", ini.sGetValue("Main", "missing", "def"));
        Assert.Equal(new[] { "a", "b" }, ini.GetValues("Main").Select(e => e.Key));
        Assert.Empty(ini.GetValues("NoSuchSection"));
        // A comment directly above an entry belongs to that entry, while one after the last entry
        // belongs to the section, read with GetComments without a key; the head comment goes with
        // "top" in the "" section.
        Assert.Equal("about a", ini.GetComments("Main", "a").Single().Text);
        Assert.Equal("tail", ini.GetComments("Main").Single().Text);
        Assert.Equal("head", ini.GetComments("", "top").Single().Text);

        // Without the overwrite flag an existing key keeps its value; with the last flag the ';'
        // parts are merged, so "x;y" plus "y;z" gives "x;y;z" with y only once.
        ini.vAddEntry("Main", "a", "2");
        Assert.Equal("1", ini.sGetValue("Main", "a"));
        ini.vAddEntry("Main", "a", "2", true);
        Assert.Equal("2", ini.sGetValue("Main", "a"));
        ini.vAddEntry("Main", "b", "y;z", false, true);
        Assert.Equal("x;y;z", ini.sGetValue("Main", "b"));
        ini.vDeleteEntry("Other", "c");
        Assert.False(ini.bEntryExists("Other", "c"));
        ini.vAddSection("Empty");
        ini.vAddEntry("New", "d", "4");
        ini.vAddComment("New", "d", new IniFile.Comment("about d"));
        ini.vAddComment("New", new IniFile.Comment("end"));
        // An entry for the "" section added after other sections exist must still be saved in the
        // sectionless part, as the reread checks.
        ini.vAddEntry("", "early", "0");
        ini.vSave();

        // A fresh IniFile on the saved file checks that values, comment placement, new sections
        // and the deletion all survived the round trip.
        var reread = new IniFile(new FileSystem(), Path.Combine(dir.Path, "test.ini"));
        Assert.Equal("0", reread.sGetValue("", "early"));
        Assert.Equal("head", reread.GetComments("", "top").Single().Text);
        Assert.Equal("2", reread.sGetValue("Main", "a"));
        Assert.Equal("about a", reread.GetComments("Main", "a").Single().Text);
        Assert.Equal("tail", reread.GetComments("Main").Single().Text);
        Assert.Equal("4", reread.GetEntry("New", "d").Value);
        Assert.Equal("about d", reread.GetComments("New", "d").Single().Text);
        Assert.Equal("end", reread.GetComments("New").Single().Text);
        Assert.Empty(reread.GetValues("Other"));
    }

    [Fact]
    public void WriteEntryGoesStraightToTheFileAndSaveToAnotherPathKeepsTheOwnPath()
    {
        using var dir = new FileSystem.TempDir();
        var ini = Load(dir, "[S]\nk=1\n");
        string copy = Path.Combine(dir.Path, "copy.ini");
        // Saving to another path writes the copy but keeps test.ini as the file's own path, so
        // vWriteEntry then changes test.ini on disk without a further save, and the copy keeps the
        // old value.
        ini.vSave(copy);
        ini.vWriteEntry("S", "k", "2");

        Assert.Equal("2", new IniFile(new FileSystem(), Path.Combine(dir.Path, "test.ini")).sGetValue("S", "k"));
        Assert.Equal("1", new IniFile(new FileSystem(), copy).sGetValue("S", "k"));
    }

    [Fact]
    public void MissingFileIsEmptyAndIsCreatedOnSave()
    {
        using var dir = new FileSystem.TempDir();
        string path = Path.Combine(dir.Path, "new.ini");
        var ini = new IniFile(new FileSystem(), path);
        Assert.Null(ini.GetEntry("S", "k"));
        ini.vWriteEntry("S", "k", "v");
        // Writing to a file that does not exist creates it with just the section header and the
        // entry.
        Assert.Equal(new[] { "[S]", "k=v" }, File.ReadAllLines(path));
    }

    [Fact]
    public void MergeIntoOverwritesAndAddsAndExpandDirsFillsFolderPlaceholders()
    {
        using var dir = new FileSystem.TempDir();
        // The placeholder names are written in different cases, and InstallDir ends with a
        // backslash; the result "C:\W\Usd" shows that the backslash is not doubled and that each
        // part of the ';' list is expanded.
        var from = Load(dir, "[S]\nk=new\nn=%installdir%\\Usd;%SysDir%\n");
        var to = new IniFile(new FileSystem(), Path.Combine(dir.Path, "to.ini"));
        to.vAddEntry("S", "k", "old");
        to.vAddEntry("T", "keep", "1");

        // The merge replaces k in the target and leaves the target's own section T in place.
        from.vMergeInto(to);
        to.vExpandDirs(new SystemVars { InstallDir = "C:\\W\\", SysDir = "C:\\W\\Sys" });

        Assert.Equal("new", to.sGetValue("S", "k"));
        Assert.Equal("1", to.sGetValue("T", "keep"));
        Assert.Equal("C:\\W\\Usd;C:\\W\\Sys", to.sGetValue("S", "n"));
    }
}
