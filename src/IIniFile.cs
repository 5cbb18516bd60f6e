/*
 * Declares an INI file model of sections, keys, values and comments with load, save, merge and
 * directory expansion. It is IDisposable, so wrap instances in using.
 */
using System;
using System.Collections.Generic;

namespace ClrLib
{
    public interface IIniFile : IDisposable
    {
        bool bEntryExists(string sSection, string sKey);

        List<IniFile.Comment> GetComments(string sSectionName);

        /// <summary>
        /// Narrows the comment lookup from a section to one key within it.
        /// </summary>
        List<IniFile.Comment> GetComments(string sSectionName, string sKey);

        IniFile.Entry GetEntry(string sSection, string sKey);

        List<IniFile.Entry> GetValues(string sSectionName);

        string sGetValue(string sSection, string sKey, string sDefaultValue);

        string sGetValue(string sSectionName, string sKey);

        void vAddComment(string sSectionName, IniFile.Comment comment);

        void vAddComment(string sSectionName, string sKey, IniFile.Comment comment);

        void vAddEntry(string sSectionName, string sKey, string sValue);

        void vAddEntry(string sSectionName, string sKey, string sValue, bool boOverwrite);

        /// <summary>
        /// The overloads add boOverwrite, then boMergeOverwrite; the shorter forms leave those
        /// choices to the implementation.
        /// </summary>
        void vAddEntry(string sSectionName, string sKey, string sValue, bool boOverwrite, bool boMergeOverwrite);

        void vAddSection(string sSection);

        void vDeleteEntry(string sSectionName, string sKey);

        void vExpandDirs(SystemVars systemVars);

        void vLoad(string sPath);

        /// <summary>
        /// Takes the concrete IniFile as its target, not the interface.
        /// </summary>
        void vMergeInto(IniFile iniTo);

        void vSave();

        void vSave(string sPath);

        void vWriteEntry(string sSectionName, string sKey, string sValue);
    }
}
