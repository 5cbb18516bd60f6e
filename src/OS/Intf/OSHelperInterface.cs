/*
 * Declares operating system queries: bitness, name, build, install language and terminal session.
 */
namespace ClrLib.OS.Intf
{
    public interface OSHelperInterface
    {
        bool Is64Bit();
        string GetName();
        string GetBuild();
        string GetInstallLanguage();
        bool IsTerminal();
    }
}
