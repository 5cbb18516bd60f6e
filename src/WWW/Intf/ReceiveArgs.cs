using System;

namespace ClrLib.WWW.Intf
{
    /// <summary>
    /// The text that arrived on a connection.
    /// </summary>
    public class ReceiveArgs : EventArgs
    {
        public ReceiveArgs(string data)
        {
            Data = data;
        }

        public string Data { get; }
    }
}
