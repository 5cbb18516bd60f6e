/*
 * Abstracts one web request that returns its response as a string; the authorization header and
 * body may be null.
 */
namespace ClrLib.WWW.Intf
{
    public interface WebWrapperInterface
    {
        string Request(string url, string method, string? authorizationHeader, string? body);
    }
}
