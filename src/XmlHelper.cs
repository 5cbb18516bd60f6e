using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace ClrLib
{
    public class XmlHelper : IXmlHelper
    {
        /// <summary>
        /// Any validation message, an error or a missing schema for an element, makes the document
        /// invalid.
        /// </summary>
        public bool boValidate(XmlDocument doc, string pathToXsd)
        {
            bool boValid = true;
            doc.Schemas.Add(null, pathToXsd);
            doc.Validate((sender, e) => boValid = false);
            return boValid;
        }

        public bool boValidate(string filename, string pathToXsd)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            return boValidate(doc, pathToXsd);
        }

        /// <summary>
        /// A file that cannot be read or does not fit T throws; the message box comes first.
        /// </summary>
        public T Deserialize<T>(string sPathToXml, bool showErrorInMessageBox = true)
        {
            try
            {
                using (FileStream stream = File.OpenRead(sPathToXml))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                if (showErrorInMessageBox)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.InnerException?.Message, sPathToXml, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                throw;
            }
        }

        /// <summary>
        /// namespaceNames maps each prefix to its namespace URI.
        /// </summary>
        public string SerializeToString<T>(T obj, Dictionary<string, string> namespaceNames)
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            foreach (KeyValuePair<string, string> namespaceName in namespaceNames)
            {
                namespaces.Add(namespaceName.Key, namespaceName.Value);
            }
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, obj, namespaces);
                return writer.ToString();
            }
        }

        public void Serialize<T>(string pathToXml, T obj)
        {
            using (FileStream stream = File.Create(pathToXml))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, obj);
            }
        }
    }
}
