/*
 * Root object deserialized from a localization file, holding its Entry elements.
 */
using System.Collections.Generic;

namespace ClrLib.Localization.Impl
{
    public class Localization
    {
        public List<Entry> Entries { get; set; }
    }
}
