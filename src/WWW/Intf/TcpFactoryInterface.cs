/*
 * Creates TCP wrappers: clients from an address and port, servers from a port alone.
 */
namespace ClrLib.WWW.Intf
{
    public interface TcpFactoryInterface
    {
        TcpClientWrapperInterface CreateTcpClient(string address, int port);
        TcpServerWrapperInterface CreateTcpServer(int port);
    }
}
