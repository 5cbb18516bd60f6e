/*
 * Reports facts about the running Windows system. Bitness comes from Environment, and
 * terminal-session state from Windows Forms. Product name, build and install language come from
 * values under HKEY_LOCAL_MACHINE read through RegistryUtils.
 */
using ClrLib.OS.Intf;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using static ClrLib.OS.Registry.Impl.RegistryUtils;

namespace ClrLib.OS.Impl
{
    public class OSHelper : OSHelperInterface
    {
        public bool Is64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }

        public string GetName()
        {
            return GetFromLocalMachine("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductName");
        }

        public string GetBuild()
        {
            return GetFromLocalMachine("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "CurrentBuild");
        }

        public string GetInstallLanguage()
        {
            string installLanguageCode = GetFromLocalMachine("SYSTEM\\CurrentControlSet\\Control\\Nls\\Language", "InstallLanguage");
            // Picks the first specific culture whose LCID, written as four hex digits, contains
            // the registry code; for example, LCID 1033 formats as 0409.
            return CultureInfo.GetCultures(CultureTypes.SpecificCultures).FirstOrDefault(cult => cult.LCID.ToString("X4").Contains(installLanguageCode)).EnglishName;
        }

        public bool IsTerminal()
        {
            return SystemInformation.TerminalServerSession;
        }
    }
}
