using System.Security.Permissions;
using System.Windows.Forms;

namespace ClrLib
{
    /// <summary>
    /// Wraps one HTML element, but Children exposes the raw Windows Forms HtmlElementCollection
    /// rather than wrapped elements.
    /// </summary>
    public interface IWeldavikHtmlElement
    {
        public string InnerHtml
        {
            [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
            get;
            [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
            set;
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public string sGetAttribute(string sAttributeName);

        public string TagName
        {
            [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
            get;
        }

        /// <summary>
        /// These children are Windows Forms elements, not IWeldavikHtmlElement instances, so callers
        /// must wrap them before using this interface.
        /// </summary>
        public HtmlElementCollection Children
        {
            [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
            get;
        }
    }
}
