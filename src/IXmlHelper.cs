/*
 * Declares XML helpers for schema validation of a document or file and for generic serialization;
 * showErrorInMessageBox defaults to true.
 */
using System.Collections.Generic;
using System.Xml;

namespace ClrLib
{
    public interface IXmlHelper
    {
        bool boValidate(XmlDocument doc, string pathToXsd);

        bool boValidate(string filename, string pathToXsd);

        T Deserialize<T>(string sPathToXml, bool showErrorInMessageBox = true);
        
        string SerializeToString<T>(T obj, Dictionary<string, string> namespaceNames);

        void Serialize<T>(string pathToXml, T obj);
    }
}
