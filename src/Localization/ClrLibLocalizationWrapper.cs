using ClrLib.Localization.Impl;
using System.IO;

namespace ClrLib.Localization
{
    /// <summary>
    /// A wrapper to access the localization files. 
    /// <para>Following the XLIFF standard and structure but adapted to work with our
    ///  legacy code and files</para>
    /// </summary>
    public class ClrLibLocalizationWrapper : ILocalizationWrapper
    {
        private readonly ILocalizationWrapper m_localization;

        /// <summary>
        /// Constructor.
        /// Looks for the localization file in Resources/Localization/ below the install directory.
        /// </summary>
        /// <param name="installDirectory">The install directory.</param>
        public ClrLibLocalizationWrapper(string installDirectory)
        {
            // The file name "ClrLib" also becomes the prefix of fallback texts for ids that are
            // not found.
            m_localization = new LocalizationWrapper(Path.Combine(installDirectory, "Resources", "Localization", "ClrLib.localize"));
        }

        /// <summary>
        /// Gets the localized text for the given stringId.
        /// </summary>
        /// <param name="stringId">The string id to find the text in the XLIFF files for.</param>
        /// <returns>The text with the given id.</returns>
        public string Localize(string stringId)
        {
            return m_localization.Localize(stringId);
        }
    }
}
