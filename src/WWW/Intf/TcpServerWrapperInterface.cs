/*
 * Abstracts a TCP server that passes its connections to an onConnect callback as communication
 * wrappers.
 */
using System;

namespace ClrLib.WWW.Intf
{
    public interface TcpServerWrapperInterface
    {
        void Start(Action<TcpComWrapperInterface> onConnect);
        void Close();
        void Stop();
    }
}
