/*
 * Reads the main ini file once at construction and exposes the directories it lists: a
 * semicolon-separated list of system directories, plus the project, user and executable
 * directories. The ini folder itself is taken from the ini file's own location.
 * sGetDirectoryInSysFoldersForFile searches the system directories in order through the injected
 * file system, so lookups can run without the real disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace ClrLib
{
    public class WeldavikFileLocations : IWeldavikFileLocations
    {
        IFileSystem m_fileSystem;

        public string sCurrentProjectPath { get; private set; }
        public string sUserPath { get; private set; }
        public List<string> SysPath { get; private set; }
        public string sIniPath { get; private set; }
        public string ExePath { get; private set; }

        public string sWeldavikVerIniPath
        {
            get
            {
                return Path.Combine(sIniPath, "WeldavikVer.ini");
            }
        }
        

        public string sConfigurationsLegacyProductPath
        {
            get;
            set;
        }

        public WeldavikFileLocations(IFileSystem fileSystem, string sWeldavikMainPath)
        {
            m_fileSystem = fileSystem;
            this.sIniPath = Path.GetDirectoryName(sWeldavikMainPath);
            IniFile iniFileMain = new IniFile(fileSystem, sWeldavikMainPath);
            string sSystemDirectories = iniFileMain.sGetValue("FileLocations", "SysDir");
            
            // Splitting on ';' keeps empty pieces, so "a;;b" gives three entries, one of them
            // empty.
            this.SysPath = new List<string>(sSystemDirectories.Split(';'));

            this.sCurrentProjectPath = iniFileMain.sGetValue("FileLocations", "ProjDir", "");
            // Only the first entry of a semicolon-separated UserDir is kept: "a;b" gives "a".
            this.sUserPath = iniFileMain.sGetValue("FileLocations", "UserDir", "").Split(';')[0];
            this.ExePath = iniFileMain.sGetValue("FileLocations", "ExeDir", "");
        }

        public string sGetDirectoryInSysFoldersForFile(string fileName)
        {
            // Returns the first system directory, in list order, that holds the file, or null when
            // none does.
            return SysPath.FirstOrDefault(sysDir => m_fileSystem.Exists(Path.Combine(sysDir, fileName)));
        }
    }
}
