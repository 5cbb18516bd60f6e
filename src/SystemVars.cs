/*
 * Holds the directory paths of an installation, passing most setters' values through
 * Str.sStripLastSlash. The constructor reads the windir and SystemRoot environment variables;
 * InitiateFromIniFiles fills the remaining directories from the FileLocations section of a main
 * ini file, derives DocDir and InstallDir, and collects component and language pairs from the Base
 * section of an optional second ini. IsComponentIncluded answers from those pairs, so it returns
 * false for every pair until InitiateFromIniFiles has run with a second ini.
 */
using System.Collections.Generic;
using System;
namespace ClrLib
{
    public class SystemVars
    {
        public SystemVars()
        {
            WinDir = Environment.GetEnvironmentVariable("windir");
            WinSys = Environment.GetEnvironmentVariable("SystemRoot");
        }

        private string installDir;
        private string winDir;
        private string winSys;
        private string[] iniDir;
        private string sysDir;
        private string[] sysDirs;
        private string exeDir;
        private string projectDir;
        private string userDir;
        private string textureDir;
        private string tmpDir;
        private string docDir;

        public string InstallDir
        {
            get { return installDir; }
            set { installDir = Str.sStripLastSlash(value); }
        }

        public string WinDir
        {
            get { return winDir; }
            set { winDir = Str.sStripLastSlash(value); }
        }

        public string WinSys
        {
            get { return winSys; }
            set { winSys = Str.sStripLastSlash(value); }
        }

        /// <summary>
        /// Copies into a new array, passing each element through Str.sStripLastSlash; a null value
        /// throws.
        /// </summary>
        public string[] IniDir
        {
            get { return iniDir; }
            set
            {
                iniDir = new string[value.Length];
                for (int i = 0; i < value.Length; ++i)
                {
                    iniDir[i] = Str.sStripLastSlash(value[i]);
                }
            }
        }

        public string SysDir
        {
            get { return sysDir; }
            set { sysDir = Str.sStripLastSlash(value); }
        }

        /// <summary>
        /// Stored as given, unlike SysDir, which is normalized.
        /// </summary>
        public string[] SysDirs
        {
            get { return sysDirs; }
            set { sysDirs = value; }
        }

        public string ExeDir
        {
            get { return exeDir; }
            set { exeDir = Str.sStripLastSlash(value); }
        }

        public string ProjectDir
        {
            get { return projectDir; }
            set { projectDir = Str.sStripLastSlash(value); }
        }

        public string UserDir
        {
            get { return userDir; }
            set { userDir = Str.sStripLastSlash(value); }
        }

        public string TextureDir
        {
            get { return textureDir; }
            set { textureDir = Str.sStripLastSlash(value); }
        }

        public string TmpDir
        {
            get { return tmpDir; }
            set { tmpDir = Str.sStripLastSlash(value); }
        }

        public string DocDir
        {
            get { return docDir; }
            set { docDir = Str.sStripLastSlash(value); }
        }

        /// <summary>
        /// A null InstallDir concatenates as empty, giving only the separator and "Usd".
        /// </summary>
        public string UsdDir
        {
            get { return InstallDir + System.IO.Path.DirectorySeparatorChar + "Usd"; }
        }

        /// <summary>
        /// One component and language pair; IsComponentIncluded compares both fields ignoring case.
        /// </summary>
        public class ComponentLanguage
        {
            private string component;
            private string language;

            public string Component
            {
                get { return component; }
                set { component = value; }
            }
            public string Language
            {
                get { return language; }
                set { language = value; }
            }

            public ComponentLanguage(string sComponent, string sLanguage)
            {
                Component = sComponent;
                Language = sLanguage;
            }
        }

        /// <summary>
        /// Only appended to by InitiateFromIniFiles and never cleared, so calling it twice repeats
        /// entries, which lookups tolerate.
        /// </summary>
        private List<ComponentLanguage> m_compLangs = new List<ComponentLanguage>();

        public void InitiateFromIniFiles(IniFile weldavikMain, IniFile weldavikVer)
        {
            // Each value may list several directories separated by ';'; the singular properties
            // keep the first. A missing key yields the default "", which splits into one empty
            // entry, so SysDirs[0] still exists.
            IniDir = weldavikMain.sGetValue("FileLocations", "IniDir", "").Split(';');
            SysDirs = weldavikMain.sGetValue("FileLocations", "SysDir", "").Split(';');
            SysDir = SysDirs[0];
            ExeDir = weldavikMain.sGetValue("FileLocations", "ExeDir", "").Split(';')[0];
            ProjectDir = weldavikMain.sGetValue("FileLocations", "ProjDir", "").Split(';')[0];
            UserDir = weldavikMain.sGetValue("FileLocations", "UserDir", "").Split(';')[0];
            TextureDir = weldavikMain.sGetValue("FileLocations", "TextureDir", "").Split(';')[0];
            TmpDir = weldavikMain.sGetValue("FileLocations", "TempDir", "").Split(';')[0];

            // Built from SysDir after normalization, so it follows the first SysDirs entry.
            DocDir = SysDir + "\\Docs";
            // Depends on IniDir being set on the line above.
            InstallDir = Str.sParentPath(IniDir[0]);

            if (weldavikVer != null)
            {
                foreach (IniFile.Entry entry in weldavikVer.GetValues("Base"))
                {
                    // A key such as "Bsp_Eng_x" gives component BSP and language ENG; keys without
                    // an underscore are skipped and extra parts ignored.
                    string[] parts = entry.Key.Split('_');
                    if (parts.Length > 1)
                        m_compLangs.Add(new ComponentLanguage(parts[0].ToUpper(), parts[1].ToUpper()));
                }
            }
        }

        public bool IsComponentIncluded(ComponentLanguage compLang)
        {
            // Linear search comparing uppercase copies; a compLang with a null Component or
            // Language throws.
            foreach (var included in m_compLangs)
            {
                if (included.Component.ToUpper() == compLang.Component.ToUpper() &&
                    included.Language.ToUpper() == compLang.Language.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
