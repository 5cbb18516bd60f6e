/*
 * Maps one XML element: its Id attribute and its text content as Value.
 */
using System.Xml.Serialization;

namespace ClrLib.Localization.Impl
{
    public class Entry
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
