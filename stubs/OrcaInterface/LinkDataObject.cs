// Stand-in for the outside OrcaInterface assembly, which is not in this repository: only the part
// of LinkDataObject that ClrLib's BrowserMapperUI calls, written from that caller.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace OrcaInterface.Entities
{
    /// <summary>
    /// Reads the link out of data dropped from a browser.
    /// </summary>
    public class LinkDataObject
    {
        private readonly IDataObject m_data;

        public LinkDataObject(IDataObject data)
        {
            m_data = data;
        }

        /// <summary>
        /// For typeof(string): the dropped text, or else the address a browser drops as a
        /// UniformResourceLocator stream; null when the data holds neither. Other types are read
        /// from the data as they are.
        /// </summary>
        public object GetData(Type format)
        {
            if (format != typeof(string))
            {
                return m_data.GetData(format);
            }
            if (m_data.GetData(typeof(string)) is string text)
            {
                return text;
            }
            if (m_data.GetData("UniformResourceLocatorW") is MemoryStream wideUrl)
            {
                return Encoding.Unicode.GetString(wideUrl.ToArray()).TrimEnd('\0');
            }
            return m_data.GetData("UniformResourceLocator") is MemoryStream url ? Encoding.Default.GetString(url.ToArray()).TrimEnd('\0') : null;
        }
    }
}
