/*
 * Forwards string downloads, file downloads and stream reads to one WebClient created in the
 * constructor, and releases it through the dispose pattern.
 */
using System;
using System.IO;
using System.Net;
using ClrLib.WWW.Intf;

namespace ClrLib.WWW.Impl
{
    public class WebClientWrapper : WebClientWrapperInterface, IDisposable
    {
        private WebClient m_webClient;

        public WebClientWrapper()
        {
            m_webClient = new WebClient();
        }
        ~WebClientWrapper()
        {
            Dispose(false);
        }

        public string DownloadString(string address)
        {
            return m_webClient.DownloadString(address);
        }

        public void DownloadFile(string address, string fileName)
        {
            m_webClient.DownloadFile(address, fileName);
        }

        /// <summary>
        /// The caller owns the returned Stream and must close it.
        /// </summary>
        public Stream OpenRead(string url)
        {
            return m_webClient.OpenRead(url);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// After this runs with true, m_webClient is null, so a second Dispose does nothing and
        /// later download calls fail.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                if (m_webClient != null)
                {
                    m_webClient.Dispose();
                    m_webClient = null;
                }
            }
        }
    }
}
