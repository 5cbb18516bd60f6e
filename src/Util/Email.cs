using System.Net;

namespace ClrLib.Util
{
    public static class Email
    {
        /// <summary>
        /// An author that already is an address stays as it is; a login name gets the DNS domain of
        /// this machine ("pc.example.com" gives "alice@example.com"), and stays bare when the
        /// machine's name has no domain.
        /// </summary>
        public static string GetAddressFor(string author)
        {
            string sHostName = Dns.GetHostEntry(Dns.GetHostName()).HostName;
            int iDot = sHostName.IndexOf('.');
            if (author.Contains("@") || iDot < 0)
            {
                return author;
            }
            return author + "@" + sHostName.Substring(iDot + 1);
        }
    }
}
