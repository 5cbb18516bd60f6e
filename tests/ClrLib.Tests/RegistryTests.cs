/*
 * Tests RegistryUtils and OSHelper against the real registry, writing below a new key under
 * Software\ClrLibTests and deleting that key tree in finally blocks. The current-user test shows
 * which key paths the reads accept: a bare path, one led by two backslashes, and one led by the
 * hive name. Missing values and missing keys read as null, while an empty key name throws
 * ArgumentNullException. The machine test reads values written directly through Microsoft.Win32
 * and then sets the version and language values that OSHelper reports.
 */
using ClrLib.OS.Impl;
using ClrLib.OS.Registry.Impl;
using Microsoft.Win32;
using Xunit;

public class RegistryTests
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens; xUnit makes a new instance for each
    /// test, so each test works under its own key.
    /// </summary>
    private readonly string m_key = "Software\\ClrLibTests\\" + Guid.NewGuid().ToString("N");

    [Fact]
    public void WritesAndReadsValuesOfTheCurrentUser()
    {
        try
        {
            Assert.False(RegistryUtils.doesKeyExistInCurrentUser(m_key));
            // Writing to m_key\sub creates m_key as well, which the check on m_key below relies
            // on.
            RegistryUtils.SetToCurrentUserSubTree(m_key + "\\sub", "Name", "value");
            RegistryUtils.SetToCurrentUserSubTree(m_key + "\\sub", "Other", "2");

            Assert.True(RegistryUtils.doesKeyExistInCurrentUser(m_key));
            Assert.Equal("value", RegistryUtils.GetFromCurrentUser("\\\\" + m_key + "\\sub", "Name"));
            Assert.Equal("2", RegistryUtils.GetFromRegistry("HKEY_CURRENT_USER\\" + m_key + "\\sub", "Other"));
            // A missing value and a missing key both give null instead of throwing.
            Assert.Null(RegistryUtils.GetFromCurrentUser(m_key + "\\sub", "Missing"));
            Assert.Null(RegistryUtils.GetFromCurrentUser(m_key + "\\None", "Name"));
            Assert.Equal(new[] { "sub" }, RegistryUtils.GetSubKeyNamesFromCurrentUser(m_key));
            // For a missing key the subkey list is null, not an empty array.
            Assert.Null(RegistryUtils.GetSubKeyNamesFromCurrentUser(m_key + "\\None"));
            // An empty path lists the top of the current-user hive; names are compared in lower
            // case so their casing doesn't matter.
            Assert.Contains("software", RegistryUtils.GetSubKeyNamesFromCurrentUser("").Select(name => name.ToLower()));
            Assert.Throws<ArgumentNullException>(() => RegistryUtils.GetFromCurrentUser("", "Name"));
            // Writing a null value through the key the wrapper opens is refused with
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new RegistryWrapper().CurrentUser.OpenSubKey(m_key, RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("Name", null));
        }
        finally
        {
            // Passing false means no exception if the key tree was never created.
            Registry.CurrentUser.DeleteSubKeyTree(m_key, false);
        }
    }

    [Fact]
    public void ReadsMachineValuesAndOsFacts()
    {
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_key))
            {
                key.SetValue("Path", "C:\\Weldavik");
            }
            Assert.Equal("C:\\Weldavik", RegistryUtils.GetFromLocalMachine(m_key, "Path"));
            Assert.Equal("C:\\Weldavik", RegistryUtils.GetFrom64Or32BitRegistry(m_key, "Path"));
            Assert.Null(RegistryUtils.GetFrom64Or32BitRegistry(m_key, "Missing"));
            // A key found in the 64-bit view reports bit64, and a key that is missing reports
            // notFound.
            Assert.Equal(RegistryUtils.Bitness.bit64, RegistryUtils.GetBitnessWithRegistry(m_key));
            Assert.Equal(RegistryUtils.Bitness.notFound, RegistryUtils.GetBitnessWithRegistry(m_key + "\\None"));
            Assert.Contains(m_key.Split('\\').Last(), RegistryUtils.GetSubKeyNamesFromLocalMashine("Software\\ClrLibTests"));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(m_key, false);
        }

        // These values are set here so that OSHelper's answers below are known ahead of time.
        const string version = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(version))
        {
            key.SetValue("ProductName", "Windows 10 Pro");
            key.SetValue("CurrentBuild", "19045");
        }
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Control\\Nls\\Language"))
        {
            key.SetValue("InstallLanguage", "0407");
        }
        var os = new OSHelper();
        Assert.Equal("Windows 10 Pro", os.GetName());
        Assert.Equal("19045", os.GetBuild());
        // The install language is stored as the hex code "0407", and GetInstallLanguage turns it
        // into the display name "German (Germany)".
        Assert.Equal("German (Germany)", os.GetInstallLanguage());
        Assert.Equal(Environment.Is64BitOperatingSystem, os.Is64Bit());
        Assert.False(os.IsTerminal());
    }
}
