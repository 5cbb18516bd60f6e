using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// An HttpListener on 127.0.0.1 at a free port that answers each request with the handler's
/// status, content type (none where it gives null) and body, and remembers the requests it got
/// (method, path, headers, body). A handler that sets a request's Location answers with that
/// Location header.
/// </summary>
internal sealed class LocalHttpServer : IDisposable
{
    public class Request
    {
        public string Method, Path, Authorization, ContentType, ContentDisposition, Body, Location;
    }

    private readonly HttpListener m_listener = new HttpListener();

    public LocalHttpServer(Func<Request, (int status, string type, byte[] body)> handler)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = $"http://127.0.0.1:{port}/";
        m_listener.Prefixes.Add(Url);
        m_listener.Start();
        Task.Run(() =>
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = m_listener.GetContext(); } catch (Exception) { return; }
                var request = new Request
                {
                    Method = context.Request.HttpMethod,
                    Path = context.Request.Url.PathAndQuery,
                    Authorization = context.Request.Headers["Authorization"],
                    ContentType = context.Request.ContentType,
                    ContentDisposition = context.Request.Headers["Content-Disposition"],
                    Body = new StreamReader(context.Request.InputStream).ReadToEnd()
                };
                lock (Requests) Requests.Add(request);
                var (status, type, body) = handler(request);
                context.Response.StatusCode = status;
                context.Response.RedirectLocation = request.Location;
                if (type != null)
                {
                    context.Response.ContentType = type;
                }
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
    }

    public static (int, string, byte[]) Text(int status, string text) => (status, "text/plain", Encoding.UTF8.GetBytes(text));

    public string Url { get; }
    public List<Request> Requests { get; } = new List<Request>();

    public void Dispose() => m_listener.Close();
}
