using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ClrLib
{
    /// <summary>
    /// Windows-style INI text file, read and written through the given IFileSystem: "[Section]"
    /// headers, "key=value" entries and ";" comments. Section and key names ignore case, as in
    /// Windows. A comment belongs to the entry below it, or to its section when no entry follows;
    /// entries and comments above the first header belong to the section "". Blank lines are not
    /// kept.
    /// </summary>
    public class IniFile : IIniFile
    {
        public class Entry
        {
            public Entry(string sKey, string sValue)
            {
                Key = sKey;
                Value = sValue;
            }

            public string Key { get; set; }
            public string Value { get; set; }
        }

        public class Comment
        {
            public Comment(string sText)
            {
                Text = sText;
            }

            /// <summary>
            /// The comment without its leading ';'.
            /// </summary>
            public string Text { get; set; }
        }

        private class Section
        {
            public string Name;
            public List<Entry> Entries = new List<Entry>();
            public List<Comment> Comments = new List<Comment>();
            public Dictionary<string, List<Comment>> KeyComments = new Dictionary<string, List<Comment>>(StringComparer.OrdinalIgnoreCase);
        }

        private readonly IFileSystem m_fileSystem;
        private readonly List<Section> m_sections = new List<Section>();
        private string m_sPath;

        /// <summary>
        /// Loads sPath; a file that does not exist yet gives an empty INI file that saves there.
        /// </summary>
        public IniFile(IFileSystem fileSystem, string sPath)
        {
            m_fileSystem = fileSystem;
            vLoad(sPath);
        }

        public void vLoad(string sPath)
        {
            m_sPath = sPath;
            m_sections.Clear();
            if (!m_fileSystem.Exists(sPath))
            {
                return;
            }

            Section section = getSection("", true);
            List<Comment> comments = new List<Comment>();
            foreach (string sRawLine in m_fileSystem.ReadAllLines(sPath))
            {
                string sLine = sRawLine.Trim();
                if (sLine.StartsWith(";"))
                {
                    comments.Add(new Comment(sLine.Substring(1)));
                }
                else if (sLine.StartsWith("[") && sLine.EndsWith("]"))
                {
                    section.Comments.AddRange(comments);
                    comments.Clear();
                    section = getSection(sLine.Substring(1, sLine.Length - 2).Trim(), true);
                }
                else if (sLine.Length > 0)
                {
                    // A line without '=' is a key with an empty value; of repeated keys the first
                    // wins, as in Windows.
                    int iEqual = sLine.IndexOf('=');
                    string sKey = iEqual < 0 ? sLine : sLine.Substring(0, iEqual).Trim();
                    vAddEntry(section.Name, sKey, iEqual < 0 ? "" : sLine.Substring(iEqual + 1).Trim());
                    getKeyComments(section, sKey).AddRange(comments);
                    comments.Clear();
                }
            }
            section.Comments.AddRange(comments);
        }

        public bool bEntryExists(string sSection, string sKey)
        {
            return GetEntry(sSection, sKey) != null;
        }

        /// <summary>
        /// Null when the entry does not exist.
        /// </summary>
        public Entry GetEntry(string sSection, string sKey)
        {
            Section section = getSection(sSection, false);
            return section == null ? null : section.Entries.FirstOrDefault(entry => string.Equals(entry.Key, sKey, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The section's entries in file order; empty when the section does not exist.
        /// </summary>
        public List<Entry> GetValues(string sSectionName)
        {
            Section section = getSection(sSectionName, false);
            return section == null ? new List<Entry>() : new List<Entry>(section.Entries);
        }

        public string sGetValue(string sSection, string sKey, string sDefaultValue)
        {
            return sGetValue(sSection, sKey) ?? sDefaultValue;
        }

        /// <summary>
        /// Null when the entry does not exist.
        /// </summary>
        public string sGetValue(string sSectionName, string sKey)
        {
            return GetEntry(sSectionName, sKey)?.Value;
        }

        public List<Comment> GetComments(string sSectionName)
        {
            Section section = getSection(sSectionName, false);
            return section == null ? new List<Comment>() : new List<Comment>(section.Comments);
        }

        public List<Comment> GetComments(string sSectionName, string sKey)
        {
            Section section = getSection(sSectionName, false);
            return section == null ? new List<Comment>() : new List<Comment>(getKeyComments(section, sKey));
        }

        public void vAddComment(string sSectionName, Comment comment)
        {
            getSection(sSectionName, true).Comments.Add(comment);
        }

        public void vAddComment(string sSectionName, string sKey, Comment comment)
        {
            getKeyComments(getSection(sSectionName, true), sKey).Add(comment);
        }

        /// <summary>
        /// Adds the entry, leaving an existing one as it is.
        /// </summary>
        public void vAddEntry(string sSectionName, string sKey, string sValue)
        {
            vAddEntry(sSectionName, sKey, sValue, false);
        }

        public void vAddEntry(string sSectionName, string sKey, string sValue, bool boOverwrite)
        {
            vAddEntry(sSectionName, sKey, sValue, boOverwrite, false);
        }

        /// <summary>
        /// A new key is added. An existing one keeps its value unless boOverwrite replaces it or
        /// boMergeOverwrite merges the ';'-separated lists: values not yet in the list are appended,
        /// so "a;b" merged with "b;c" gives "a;b;c".
        /// </summary>
        public void vAddEntry(string sSectionName, string sKey, string sValue, bool boOverwrite, bool boMergeOverwrite)
        {
            Entry entry = GetEntry(sSectionName, sKey);
            if (entry == null)
            {
                getSection(sSectionName, true).Entries.Add(new Entry(sKey, sValue));
            }
            else if (boMergeOverwrite)
            {
                List<string> values = entry.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                values.AddRange(sValue.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Where(value => !values.Contains(value, StringComparer.OrdinalIgnoreCase)));
                entry.Value = string.Join(";", values);
            }
            else if (boOverwrite)
            {
                entry.Value = sValue;
            }
        }

        public void vAddSection(string sSection)
        {
            getSection(sSection, true);
        }

        /// <summary>
        /// Removes the entry together with its comments.
        /// </summary>
        public void vDeleteEntry(string sSectionName, string sKey)
        {
            Section section = getSection(sSectionName, false);
            if (section != null)
            {
                section.Entries.RemoveAll(entry => string.Equals(entry.Key, sKey, StringComparison.OrdinalIgnoreCase));
                section.KeyComments.Remove(sKey);
            }
        }

        /// <summary>
        /// Replaces each %Name% in the values, for every folder property of SystemVars that is set:
        /// "%InstallDir%\Usd" becomes "C:\Weldavik\Usd". Names ignore case.
        /// </summary>
        public void vExpandDirs(SystemVars systemVars)
        {
            var dirs = typeof(SystemVars).GetProperties()
                .Where(property => property.PropertyType == typeof(string))
                .Select(property => new { Name = property.Name, Dir = (string)property.GetValue(systemVars, null) })
                .Where(dir => dir.Dir != null)
                .ToList();
            foreach (Entry entry in m_sections.SelectMany(section => section.Entries))
            {
                foreach (var dir in dirs)
                {
                    entry.Value = Regex.Replace(entry.Value, Regex.Escape("%" + dir.Name + "%"), match => dir.Dir, RegexOptions.IgnoreCase);
                }
            }
        }

        /// <summary>
        /// Copies every section and entry of this file into iniTo, overwriting entries it already
        /// has; iniTo is not saved.
        /// </summary>
        public void vMergeInto(IniFile iniTo)
        {
            foreach (Section section in m_sections)
            {
                iniTo.vAddSection(section.Name);
                foreach (Entry entry in section.Entries)
                {
                    iniTo.vAddEntry(section.Name, entry.Key, entry.Value, true);
                }
            }
        }

        public void vSave()
        {
            vSave(m_sPath);
        }

        public void vSave(string sPath)
        {
            List<string> lines = new List<string>();
            foreach (Section section in m_sections)
            {
                if (section.Name != "")
                {
                    lines.Add("[" + section.Name + "]");
                }
                foreach (Entry entry in section.Entries)
                {
                    lines.AddRange(getKeyComments(section, entry.Key).Select(comment => ";" + comment.Text));
                    lines.Add(entry.Key + "=" + entry.Value);
                }
                lines.AddRange(section.Comments.Select(comment => ";" + comment.Text));
            }
            m_fileSystem.WriteAllLines(sPath, lines);
        }

        /// <summary>
        /// Sets the entry, adding it when missing, and saves the file at once.
        /// </summary>
        public void vWriteEntry(string sSectionName, string sKey, string sValue)
        {
            vAddEntry(sSectionName, sKey, sValue, true);
            vSave();
        }

        /// <summary>
        /// Holds no open file, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        private Section getSection(string sName, bool boCreate)
        {
            Section section = m_sections.FirstOrDefault(s => string.Equals(s.Name, sName, StringComparison.OrdinalIgnoreCase));
            if (section == null && boCreate)
            {
                section = new Section { Name = sName };
                // The section without a header must stay first, or it would be read back as part of
                // the section above it.
                m_sections.Insert(sName == "" ? 0 : m_sections.Count, section);
            }
            return section;
        }

        private static List<Comment> getKeyComments(Section section, string sKey)
        {
            List<Comment> comments;
            if (!section.KeyComments.TryGetValue(sKey, out comments))
            {
                comments = new List<Comment>();
                section.KeyComments[sKey] = comments;
            }
            return comments;
        }
    }
}
