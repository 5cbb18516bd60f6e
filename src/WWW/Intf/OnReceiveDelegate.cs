/*
 * Handler signature for receive events, carrying the sender and the received ReceiveArgs.
 */
namespace ClrLib.WWW.Intf
{
    public delegate void OnReceiveDelegate(object sender, ReceiveArgs e);
}
