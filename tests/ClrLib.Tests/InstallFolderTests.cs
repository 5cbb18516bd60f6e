/*
 * SystemVars reads folder lists from the FileLocations section of a main ini file and component
 * flags from a version ini file; the file-locations class reads the same section and also looks
 * for files in the system folders. Each test writes its ini files into a temporary folder first.
 */
using ClrLib;
using ClrLib.OS;
using Xunit;

public class InstallFolderTests
{
    [Fact]
    public void SystemVarsReadsFoldersAndComponentsFromTheMainAndVersionIniFiles()
    {
        using var dir = new FileSystem.TempDir();
        string main = Path.Combine(dir.Path, "WeldavikMain.ini");
        string ver = Path.Combine(dir.Path, "WeldavikVer.ini");
        // Each folder key holds a ';' list with trailing backslashes; IniDir keeps every item,
        // trimmed, while SysDir, ExeDir and UserDir keep only the first item, and the missing
        // project key gives "".
        File.WriteAllText(main, "[FileLocations]\nIniDir=C:\\W\\Ini\\;D:\\Ini\nSysDir=C:\\W\\Sys\\;C:\\W\\Sys2\nExeDir=C:\\W\\Exe\\\nUserDir=C:\\U\\;C:\\U2\n");
        File.WriteAllText(ver, "[Base]\nBsp_De=1\nNoLanguage=1\n");

        var vars = new SystemVars();
        vars.InitiateFromIniFiles(new IniFile(new FileSystem(), main), new IniFile(new FileSystem(), ver));

        Assert.Equal(new[] { "C:\\W\\Ini", "D:\\Ini" }, vars.IniDir);
        Assert.Equal("C:\\W\\Sys", vars.SysDir);
        Assert.Equal("C:\\W\\Exe", vars.ExeDir);
        Assert.Equal("C:\\U", vars.UserDir);
        Assert.Equal("", vars.ProjectDir);
        // DocDir is the first system folder with Docs appended.
        Assert.Equal("C:\\W\\Sys\\Docs", vars.DocDir);
        Assert.Equal("C:\\W", vars.InstallDir);
        // The key Bsp_De is found for name "bsp" and language "DE" whatever the case, but not for
        // another language; a flag with no language part is not found with an empty language.
        Assert.True(vars.IsComponentIncluded(new SystemVars.ComponentLanguage("bsp", "DE")));
        Assert.False(vars.IsComponentIncluded(new SystemVars.ComponentLanguage("BSP", "EN")));
        Assert.False(vars.IsComponentIncluded(new SystemVars.ComponentLanguage("NOLANGUAGE", "")));
    }

    [Fact]
    public void InstallFolderIsEmptyWhenTheMainIniHasNoFolders()
    {
        using var dir = new FileSystem.TempDir();
        var vars = new SystemVars();
        // A missing main ini and a null version ini are accepted: InstallDir becomes "", and
        // IniDir holds one empty item.
        vars.InitiateFromIniFiles(new IniFile(new FileSystem(), Path.Combine(dir.Path, "none.ini")), null);
        Assert.Equal("", vars.InstallDir);
        Assert.Equal(new[] { "" }, vars.IniDir);
    }

    [Fact]
    public void FileLocationsFindsTheSystemFolderThatHoldsAFile()
    {
        using var dir = new FileSystem.TempDir();
        string sys1 = Directory.CreateDirectory(Path.Combine(dir.Path, "sys1")).FullName;
        string sys2 = Directory.CreateDirectory(Path.Combine(dir.Path, "sys2")).FullName;
        File.WriteAllText(Path.Combine(sys2, "catalog.xml"), "");
        string main = Path.Combine(dir.Path, "WeldavikMain.ini");
        // Only the second system folder holds catalog.xml, so the lookup has to search past the
        // first one and returns sys2, while a missing file gives null; the version ini path is
        // expected next to the main ini.
        File.WriteAllText(main, $"[FileLocations]\nSysDir={sys1};{sys2}\nProjDir=P\nUserDir=U1;U2\nExeDir=E\n");

        var locations = new WeldavikFileLocations(new FileSystem(), main);

        Assert.Equal(new[] { sys1, sys2 }, locations.SysPath);
        Assert.Equal(sys2, locations.sGetDirectoryInSysFoldersForFile("catalog.xml"));
        Assert.Null(locations.sGetDirectoryInSysFoldersForFile("none.xml"));
        Assert.Equal("U1", locations.sUserPath);
        Assert.Equal("P", locations.sCurrentProjectPath);
        Assert.Equal("E", locations.ExePath);
        Assert.Equal(Path.Combine(dir.Path, "WeldavikVer.ini"), locations.sWeldavikVerIniPath);
    }
}
