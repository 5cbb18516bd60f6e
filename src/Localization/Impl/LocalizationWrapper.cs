using System.IO;
using System.Linq;

namespace ClrLib.Localization.Impl
{
    /// <summary>
    /// A wrapper to access the localization files. 
    /// <para>Following the XLIFF standard and structure but adapted to work with our
    ///  legacy code and files</para>
    /// </summary>
    public class LocalizationWrapper : ILocalizationWrapper
    {
        private readonly Localization m_localization;
        private readonly string m_prefix;

        /// <summary>
        /// Constructor, reads the localization file.
        /// <para>Is file exists = True: Deserializing the localization file.</para>
        /// <para>Is file exists = False: Create a new Localization.</para>
        /// </summary>
        /// <param name="localizationFile">The path to the localization file.</param>
        public LocalizationWrapper(string localizationFile)
        {
            // The prefix is taken from the file name even when the file is missing, so fallbacks
            // still show their origin.
            m_prefix = Path.GetFileNameWithoutExtension(localizationFile);
            // If the localization file exists: C# / XML Deserialization.
            if (File.Exists(localizationFile))
            {
                m_localization = new XmlHelper().Deserialize<Localization>(localizationFile, true);
            }
            // Create a new Localization.
            else
            {
                // A missing file gives an empty table, so every lookup returns the "prefix - id"
                // fallback.
                m_localization = new Localization() { Entries = new List<Entry>() };
            }
        }

        /// <summary>
        /// Gets the localized text for the given stringId.
        /// </summary>
        /// <param name="stringId">The string id to find the text in the XLIFF files for.</param>
        /// <returns>The text with the given id.</returns>
        public string Localize(string stringId)
        {
            // The Id comparison is case-sensitive; SingleOrDefault throws on duplicate ids and
            // Equals throws on an entry without an Id.
            Entry entry = m_localization.Entries.SingleOrDefault(en => en.Id.Equals(stringId));
            if (entry == null)
            {
                // An unknown id yields, for example, "ClrLib - SomeId" instead of null.
                return m_prefix + " - " + stringId;
            }

            return entry.Value;
        }
    }
}
