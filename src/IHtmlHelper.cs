/*
 * Declares extraction of link strings from an HTML text.
 */
namespace ClrLib
{
    public interface IHtmlHelper
    {
        string[] getLinks(string sHtml);
    }
}
