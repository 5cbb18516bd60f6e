/*
 * Runs the REST client, the web client wrapper and the TCP wrappers against local servers:
 * LocalHttpServer with Answer, which picks a response by path, and a loopback TcpListener. The
 * tests check the verb, body, content type and Authorization header that reach the server,
 * credentials under concurrent calls, a redirect before a 401, byte and stream reads, the mapping
 * of status codes to exceptions, and non-ASCII text over TCP both ways.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using ClrLib.OS;
using ClrLib.Rest;
using ClrLib.WWW.Impl;
using ClrLib.WWW.Intf;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Fixed paths return fixed status codes, /whoami echoes the Authorization header, and any
    /// other path echoes the method and body, so a GET without a body is answered with "GET ".
    /// </summary>
    private static (int, string, byte[]) Answer(LocalHttpServer.Request request)
    {
        switch (request.Path)
        {
            case "/missing": return LocalHttpServer.Text(404, "no such item");
            case "/locked": return LocalHttpServer.Text(401, "bad token");
            case "/broken": return LocalHttpServer.Text(500, "server fault");
            case "/image": return (200, "image/png", new byte[] { 1, 2, 3 });
            case "/untyped": return (200, null, new byte[] { 4, 5 });
            case "/whoami": return LocalHttpServer.Text(200, request.Authorization);
            default: return LocalHttpServer.Text(200, request.Method + " " + request.Body);
        }
    }

    [Fact]
    public void RestCallsSendTheirVerbsBodiesAndAuthorization()
    {
        using var server = new LocalHttpServer(Answer);
        var client = new RequestClient();
        var uri = new Uri(server.Url + "items");

        // The server records requests in call order: 0 is this GET, 1 and 2 the JSON and XML
        // posts, 3 the upload, 4 PUT, 5 DELETE and 6 the token request, as indexed below.
        Assert.Equal("GET ", client.CallRequestGet(uri, AuthenticationScheme.Bearer, "tok"));
        // A string body without a content type goes out as application/json, and the header is the
        // scheme name, a space and the credential.
        Assert.Equal("POST {\"a\":1}", client.CallRequestPost(uri, AuthenticationScheme.Basic, "cred", "{\"a\":1}"));
        Assert.Equal("POST <a/>", client.CallRequestPost(uri, AuthenticationScheme.Basic, "cred", "<a/>", "application/xml"));
        // The byte overload sends the raw bytes "abc" with an attachment Content-Disposition
        // naming the file.
        Assert.Equal("POST abc", client.CallRequestPost(uri, AuthenticationScheme.Bearer, "tok", new byte[] { 97, 98, 99 }, "a.txt", "text/plain"));
        Assert.Equal("PUT {}", client.CallRequestPut(uri, AuthenticationScheme.Bearer, "tok", "{}"));
        Assert.Equal("DELETE ", client.CallRequestDelete(uri, AuthenticationScheme.Bearer, "tok"));
        // The token request goes out form-urlencoded and without an Authorization header.
        Assert.Equal("POST grant=x", client.CallAuthenticationTokenRequestPost(uri, "grant=x"));
        Assert.Equal("GET ", client.CallRequestGet(uri));
        Assert.Equal("GET ", client.CallRequestGet(uri, new X509Certificate()));

        var requests = server.Requests;
        Assert.Equal("Bearer tok", requests[0].Authorization);
        Assert.Equal("Basic cred", requests[1].Authorization);
        Assert.Equal("application/json", requests[1].ContentType);
        Assert.Equal("application/xml", requests[2].ContentType);
        Assert.Equal("attachment; filename=a.txt", requests[3].ContentDisposition);
        Assert.Equal("application/x-www-form-urlencoded", requests[6].ContentType);
        Assert.Null(requests[6].Authorization);
    }

    [Fact]
    public void ConcurrentRestCallsEachSendTheirOwnCredentials()
    {
        using var server = new LocalHttpServer(Answer);
        var client = new RequestClient();
        var uri = new Uri(server.Url + "whoami");
        // Eight tasks make 50 calls each on one shared client, and each checks that the echo is
        // its own token, so user 3 must always get "Bearer user3" and never another task's header.
        var users = Enumerable.Range(0, 8).Select(user => Task.Run(() =>
            Enumerable.Range(0, 50).All(call => client.CallRequestGet(uri, AuthenticationScheme.Bearer, "user" + user) == "Bearer user" + user))).ToArray();

        Assert.All(users, user => Assert.True(user.Result, "a call was sent with another user's credentials"));
    }

    [Fact]
    public void RestRetriesA401AfterARedirectWithTheCallersAuthorization()
    {
        // The first path answers 302 to /needauth, which answers 401 without a header; the
        // expected "protected Bearer tok-R" means the token is sent again after the redirect.
        using var server = new LocalHttpServer(request =>
        {
            if (request.Path == "/redir/needauth")
            {
                request.Location = "/needauth";
                return LocalHttpServer.Text(302, "");
            }
            return request.Authorization == null ? LocalHttpServer.Text(401, "no token") : LocalHttpServer.Text(200, "protected " + request.Authorization);
        });

        Assert.Equal("protected Bearer tok-R", new RequestClient().CallRequestGet(new Uri(server.Url + "redir/needauth"), AuthenticationScheme.Bearer, "tok-R"));
    }

    [Fact]
    public void RestReadsBytesAndStreams()
    {
        using var server = new LocalHttpServer(Answer);
        var client = new RequestClient();
        var uri = new Uri(server.Url + "image");

        // The stream result carries the response's content type, its size from the content length
        // and the request's absolute URI as the reference URL.
        Assert.Equal(new byte[] { 1, 2, 3 }, client.CallRequestGetBytes(uri, AuthenticationScheme.Bearer, "tok"));
        StreamResult result = client.CallRequestGetStream(uri, AuthenticationScheme.Bearer, "tok");
        Assert.Equal("image/png", result.Type);
        Assert.Equal(3, result.Size);
        Assert.Equal(uri.AbsoluteUri, result.ReferenceURL);
        var copy = new MemoryStream();
        result.Stream.CopyTo(copy);
        Assert.Equal(new byte[] { 1, 2, 3 }, copy.ToArray());

        // A response without Content-Type gives a null Type.
        StreamResult untyped = client.CallRequestGetStream(new Uri(server.Url + "untyped"), AuthenticationScheme.Bearer, "tok");
        Assert.Null(untyped.Type);
        Assert.Equal(2, untyped.Size);
    }

    [Fact]
    public void RestMapsErrorsToExceptions()
    {
        using var server = new LocalHttpServer(Answer);
        var client = new RequestClient();

        // A 404 becomes EntityNotFoundException with the URL, a newline and the body; a 401
        // becomes AuthenticationException carrying the body, with or without credentials; a 500
        // becomes RestCallException whose message ends with the body.
        var notFound = Assert.Throws<EntityNotFoundException>(() => client.CallRequestGet(new Uri(server.Url + "missing")));
        Assert.Equal(server.Url + "missing" + Environment.NewLine + "no such item", notFound.Message);
        Assert.Equal("bad token", Assert.Throws<AuthenticationException>(() => client.CallRequestPut(new Uri(server.Url + "locked"), AuthenticationScheme.Bearer, "old", "{}")).Message);
        Assert.Equal("bad token", Assert.Throws<AuthenticationException>(() => client.CallRequestGet(new Uri(server.Url + "locked"))).Message);
        Assert.EndsWith("server fault", Assert.Throws<RestCallException>(() => client.CallRequestDelete(new Uri(server.Url + "broken"), AuthenticationScheme.Bearer, "t")).Message);

        string closed = server.Url;
        // Once the listener is closed the connection fails, and that failure comes back as
        // RestCallException with the cause as its inner exception, also through the certificate
        // overload.
        server.Dispose();
        var refused = Assert.Throws<RestCallException>(() => client.CallRequestGet(new Uri(closed + "items")));
        Assert.NotNull(refused.InnerException);
        Assert.Throws<RestCallException>(() => client.CallRequestGet(new Uri(closed + "items"), new X509Certificate()));
    }

    [Fact]
    public void WebClientDownloadsAStringAFileAndAStream()
    {
        using var server = new LocalHttpServer(Answer);
        using var dir = new FileSystem.TempDir();
        using var web = new WebClientWrapper();
        string file = Path.Combine(dir.Path, "page.txt");

        Assert.Equal("GET ", web.DownloadString(server.Url + "page"));
        web.DownloadFile(server.Url + "page", file);
        Assert.Equal("GET ", File.ReadAllText(file));
        using (var reader = new StreamReader(web.OpenRead(server.Url + "page")))
        {
            Assert.Equal("GET ", reader.ReadToEnd());
        }
        // A 404 surfaces from the web wrapper as WebException.
        Assert.Throws<WebException>(() => web.DownloadString(server.Url + "missing"));
    }

    [Fact]
    public void TcpClientAndServerTalkBothWays()
    {
        // Port 0 lets the system pick a free port, which is read back for the client.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var serverGot = new TaskCompletionSource<string>();
        var clientGot = new TaskCompletionSource<string>();
        var serverSide = Task.Run(() =>
        {
            // The server side wraps the accepted connection and replies to the first message;
            // TrySetResult keeps a second receive from throwing.
            var com = new TcpComWrapper(listener.AcceptTcpClient());
            com.OnReceive += (sender, e) =>
            {
                serverGot.TrySetResult(e.Data);
                ((TcpComWrapperInterface)sender).Send("pong ü");
            };
            return com;
        });

        var client = new TcpClientWrapper("127.0.0.1", port);
        // The receive handler is attached before sending, so it is in place before the reply can
        // arrive.
        client.Start(com =>
        {
            com.OnReceive += (sender, e) => clientGot.TrySetResult(e.Data);
            com.Send("ping ä");
        });

        // Each side waits at most five seconds, and the umlauts check that the text encoding holds
        // in both directions.
        Assert.True(serverGot.Task.Wait(5000));
        Assert.Equal("ping ä", serverGot.Task.Result);
        Assert.True(clientGot.Task.Wait(5000));
        Assert.Equal("pong ü", clientGot.Task.Result);
        // After both wrappers and the listener are closed, connecting to the same port is expected
        // to fail with SocketException from Start.
        client.Close();
        serverSide.Result.Close();
        listener.Stop();
        Assert.Throws<SocketException>(() => new TcpClientWrapper("127.0.0.1", port).Start(com => { }));
    }
}
