/*
 * Abstracts a TCP client that hands its connection to a callback as a communication wrapper.
 */
using System;

namespace ClrLib.WWW.Intf
{
    public interface TcpClientWrapperInterface
    {
        void Start(Action<TcpComWrapperInterface> onConnect);
        void Close();
    }
}
