using System;

namespace ClrLib.Controls.BrowserMapper.Entities
{
    /// <summary>
    /// The address the browser mapper shows; ToString gives the URL to navigate to.
    /// </summary>
    public class WebUrl
    {
        public WebUrl(string sUrl)
        {
            uri = new Uri(sUrl);
        }

        public Uri uri { get; set; }

        public override string ToString()
        {
            return uri == null ? "" : uri.AbsoluteUri;
        }
    }
}
