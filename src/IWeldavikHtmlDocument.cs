/*
 * Declares lookup in an HTML document by id or by tag and class, and retrieval of its HTML text.
 * Each member demands full trust of its callers.
 */
using System.Collections.Generic;
using System.Security.Permissions;
using System.Windows.Forms;


namespace ClrLib
{
    public interface IWeldavikHtmlDocument
    {
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public IWeldavikHtmlElement GetElementById(string sId);

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public List<IWeldavikHtmlElement> GetElementByClass(string sTag, string sClass);

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public string sHtml();
    }
}
