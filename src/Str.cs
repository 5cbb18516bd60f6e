namespace ClrLib
{
    /// <summary>
    /// String helpers for folder paths written with either kind of slash.
    /// </summary>
    public static class Str
    {
        /// <summary>
        /// Removes one trailing '\' or '/'; null and empty strings come back as they are.
        /// </summary>
        public static string sStripLastSlash(string sPath)
        {
            if (string.IsNullOrEmpty(sPath) || (!sPath.EndsWith("\\") && !sPath.EndsWith("/")))
            {
                return sPath;
            }
            return sPath.Substring(0, sPath.Length - 1);
        }

        /// <summary>
        /// The folder above sPath: "C:\a\b\" gives "C:\a", and a path without a slash gives "".
        /// </summary>
        public static string sParentPath(string sPath)
        {
            string sStripped = sStripLastSlash(sPath);
            int iSlash = sStripped.LastIndexOfAny(new[] { '\\', '/' });
            return iSlash < 0 ? "" : sStripped.Substring(0, iSlash);
        }
    }
}
