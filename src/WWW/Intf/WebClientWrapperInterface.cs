/*
 * Abstracts web downloads that return a string, save to a file, or open a readable stream.
 */
using System.IO;

namespace ClrLib.WWW.Intf
{
    public interface WebClientWrapperInterface
    {
        string DownloadString(string address);

        void DownloadFile(string address, string fileName);

        Stream OpenRead(string url);
    }
}
