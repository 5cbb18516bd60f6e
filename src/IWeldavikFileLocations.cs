/*
 * Declares read-only paths for the executable, project, ini, user and system folders; the system
 * folders come as a list.
 */
using System.Collections.Generic;

namespace ClrLib 
{
    public interface IWeldavikFileLocations
    {
        string ExePath { get; }
        string sCurrentProjectPath { get; }
        string sGetDirectoryInSysFoldersForFile(string fileName);
        string sIniPath { get; }
        string sUserPath { get; }
        List<string> SysPath { get; }
        string sWeldavikVerIniPath { get; }
        string sConfigurationsLegacyProductPath { get; }
    }
}
