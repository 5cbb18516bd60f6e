/*
 * Abstracts one TCP connection: strings go out through Send, incoming data arrives through
 * OnReceive.
 */
namespace ClrLib.WWW.Intf
{
    public interface TcpComWrapperInterface
    {
        event OnReceiveDelegate OnReceive;

        void Send(string data);
        void Close();
    }
}
