/*
 * Opens a TCP connection to an address and port given at construction, wraps the connected
 * TcpClient in a TcpComWrapper and passes that to the caller's callback. The constructor only
 * stores the endpoint, so Start must run before Close releases anything.
 */
using System;
using System.Net.Sockets;
using ClrLib.WWW.Intf;

namespace ClrLib.WWW.Impl
{
    public class TcpClientWrapper : TcpClientWrapperInterface, IDisposable
    {
        private string m_address;
        private int m_port;
        private TcpClient m_client;
        private TcpComWrapperInterface m_tcpCom;

        public TcpClientWrapper(string address, int port)
        {
            m_address = address;
            m_port = port;
        }
        ~TcpClientWrapper()
        {
            Dispose(false);
        }

        public void Start(Action<TcpComWrapperInterface> onConnect)
        {
            Console.Out.WriteLine("Starting client " + m_address + ":" + m_port);
            // The TcpClient(host, port) constructor connects synchronously, so Start blocks until
            // connected and throws on failure, in which case onConnect is never called.
            m_client = new TcpClient(m_address, m_port);
            m_tcpCom = new TcpComWrapper(m_client);
            // The callback runs on the calling thread before Start returns.
            onConnect(m_tcpCom);
        }

        public void Close()
        {
            // The null checks let Close run before Start without throwing.
            if (m_tcpCom != null)
            {
                m_tcpCom.Close();
            }
            if (m_client != null)
            {
                m_client.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so nothing is touched there; nulling m_client makes a
        /// repeated Dispose a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                if (m_client != null)
                {
                    m_client.Close();
                    m_client = null;
                }
            }
        }
    }
}
