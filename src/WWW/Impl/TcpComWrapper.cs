using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ClrLib.WWW.Intf;

namespace ClrLib.WWW.Impl
{
    /// <summary>
    /// Text over a connected TcpClient: Send writes UTF-8, and each piece of text that arrives is
    /// raised through OnReceive from a background thread, which starts with the first subscriber so
    /// nothing is read before someone listens.
    /// </summary>
    public class TcpComWrapper : TcpComWrapperInterface
    {
        private readonly TcpClient m_client;
        private readonly NetworkStream m_stream;
        private OnReceiveDelegate m_onReceive;
        private Thread m_receiveThread;

        public TcpComWrapper(TcpClient client)
        {
            m_client = client;
            m_stream = client.GetStream();
        }

        public event OnReceiveDelegate OnReceive
        {
            add
            {
                m_onReceive += value;
                if (m_receiveThread == null)
                {
                    m_receiveThread = new Thread(vReceiveLoop) { IsBackground = true };
                    m_receiveThread.Start();
                }
            }
            remove
            {
                m_onReceive -= value;
            }
        }

        public void Send(string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            m_stream.Write(bytes, 0, bytes.Length);
        }

        public void Close()
        {
            m_stream.Close();
            m_client.Close();
        }

        private void vReceiveLoop()
        {
            byte[] buffer = new byte[4096];
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
            // The decoder keeps a character split between two reads until its last byte arrives.
            Decoder decoder = Encoding.UTF8.GetDecoder();
            try
            {
                int iRead;
                while ((iRead = m_stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    int iChars = decoder.GetChars(buffer, 0, iRead, chars, 0);
                    m_onReceive?.Invoke(this, new ReceiveArgs(new string(chars, 0, iChars)));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                // The connection was closed while waiting for data.
            }
        }
    }
}
