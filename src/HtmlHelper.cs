using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace ClrLib
{
    public class HtmlHelper : IHtmlHelper
    {
        // The href of every <a> tag, quoted with either quote or unquoted; href must be an
        // attribute of its own, not the end of another name such as data-href.
        private static readonly Regex s_linkPattern = new Regex(@"<a\s[^>]*?(?<=\s)href\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gives the link targets in document order, with HTML entities such as &amp;amp; decoded.
        /// </summary>
        public string[] getLinks(string sHtml)
        {
            return s_linkPattern.Matches(sHtml).Cast<Match>()
                .Select(match => WebUtility.HtmlDecode(match.Groups[1].Value + match.Groups[2].Value + match.Groups[3].Value))
                .ToArray();
        }
    }
}
