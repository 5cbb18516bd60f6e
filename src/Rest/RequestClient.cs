/*
 * Sends blocking GET, POST, PUT and DELETE calls through one shared HttpClient and turns each
 * response into a string, a byte array or a stream. Every call on the shared client builds a fresh
 * request in NewRequest with its own Authorization header. A Try helper sends it and wraps
 * transport failures in RestCallException. CheckHttpResponse then maps 401, 404 and other failing
 * statuses to exceptions that carry the response body. Only GETs through TryGetAsync retry after a
 * redirected 401, and the certificate-based GET bypasses the shared client and uses
 * HttpWebRequest.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ClrLib.Rest
{
    /// <summary>
    /// Holds an open response body that the caller reads and disposes, together with the absolute
    /// request URI and values from the content headers.
    /// </summary>
    public class StreamResult
    {
        public Stream Stream { get; set; }
        public string Type { get; set; }
        public string ReferenceURL { get; set; }
        public long Size { get; set; }
    }

    public class RequestClient : IRequestClient
    {
        /// <summary>
        /// There is one HttpClient per process, shared by all instances. Its default headers name
        /// the client; the Authorization header goes on each request alone.
        /// </summary>
        private static readonly HttpClient client;

        /// <summary>
        /// Runs once, before the first instance is used. Headers added to DefaultRequestHeaders go
        /// out with every request sent through the client, so headers that differ per call must be
        /// set on the request message instead.
        /// </summary>
        static RequestClient()
        {
            client = new HttpClient(new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            });
            // A call still running after five minutes is cancelled, and the Try helpers turn that
            // into a RestCallException.
            client.Timeout = TimeSpan.FromMinutes(5);

            string weldavikVersion = GetWeldavikVersion();
            string osVersion = GetOsVersion();
            // With a file major version of 24 on Windows NT 10.0, the agent string ends in "/24
            // (Windows NT 10.0)".
            client.DefaultRequestHeaders.Add("User-Agent", "DDScad/" + weldavikVersion + " (" + osVersion + ")");
            client.DefaultRequestHeaders.Add("X-Client-Name", "DDScad");
            client.DefaultRequestHeaders.Add("X-Client-Version", weldavikVersion);
        }

        private static string GetWeldavikVersion()
        {
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return fileVersion.FileMajorPart.ToString();
        }

        private static string GetOsVersion()
        {
            var os = Environment.OSVersion;
            // Any other platform value is reported as the bare word "Windows", without a version.
            if (os.Platform == PlatformID.Win32NT)
            {
                return $"Windows NT {os.Version.Major}.{os.Version.Minor}";
            }
            return "Windows";
        }

        /// <summary>
        /// Instances hold no state of their own; all of them send through the static client.
        /// </summary>
        public RequestClient()
        {
        }

        public string CallRequestGet(Uri queryUri)
        {
            HttpResponseMessage response = TryGetAsync(client, queryUri);
            return InterpretHttpResponse(response);
        }

        /// <summary>
        /// The certificate is attached to a request of its own, outside the shared client, so none
        /// of the shared default headers are sent. GetResponse throws WebException on error
        /// statuses, so HTTP and transport failures alike end as a RestCallException that names
        /// only the path.
        /// </summary>
        public string CallRequestGet(Uri queryUri, X509Certificate certificate)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(queryUri);
                request.ClientCertificates.Add(certificate);
                request.Method = "GET";

                using (Stream responseStream = ((HttpWebResponse)request.GetResponse()).GetResponseStream())
                {
                    // The body is decoded as UTF-8, whatever charset the response declares.
                    return new StreamReader(responseStream, Encoding.UTF8).ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                throw new RestCallException("Call of " + queryUri.AbsolutePath + " not successful.", ex);
            }
        }

        public string CallRequestGet(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode)
        {
            // The Authorization header goes on this request only, so concurrent calls with
            // different credentials each send their own.
            HttpResponseMessage response = TryGetAsync(client, queryUri, NewAuthorizationHeader(authorizationScheme, authorizationCode));
            return InterpretHttpResponse(response);
        }

        /// <summary>
        /// Returns the raw body bytes for binary responses; error statuses still throw through
        /// CheckHttpResponse.
        /// </summary>
        public byte[] CallRequestGetBytes(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode)
        {
            HttpResponseMessage response = TryGetAsync(client, queryUri, NewAuthorizationHeader(authorizationScheme, authorizationCode));
            return InterpretHttpResponseForImage(response);
        }

        public StreamResult CallRequestGetStream(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode)
        {
            HttpResponseMessage response = TryGetAsync(client, queryUri, NewAuthorizationHeader(authorizationScheme, authorizationCode));
            // Errors are checked before the stream is taken. The response is not disposed, because
            // the returned stream belongs to it, so the caller must dispose StreamResult.Stream.
            CheckHttpResponse(response);
            MediaTypeHeaderValue mediaHeader = response.Content.Headers.ContentType;
            long? size = response.Content.Headers.ContentLength;
            // A response without a content type gives a null Type, and one without a length, such
            // as a chunked or compressed one, gives a Size of -1.
            return new StreamResult()
            {
                Type = mediaHeader?.MediaType,
                Size = size ?? -1,
                ReferenceURL = queryUri.AbsoluteUri,
                Stream = response.Content.ReadAsStreamAsync().Result
            };
        }

        /// <summary>
        /// Blocks until the GET completes. Only failures in sending, such as connection errors or
        /// the timeout, become RestCallException here; HTTP error statuses come back as a response
        /// for CheckHttpResponse to judge. A null authorization sends the request without that
        /// header.
        /// </summary>
        private HttpResponseMessage TryGetAsync(HttpClient client, Uri queryUri, AuthenticationHeaderValue authorization = null)
        {
            HttpResponseMessage response;

            try
            {
                Task<HttpResponseMessage> result = client.SendAsync(NewRequest(HttpMethod.Get, queryUri, authorization));

                while (result.Status == TaskStatus.WaitingForActivation)
                    Thread.Sleep(15);

                // Result rethrows a failed send as an AggregateException, which the catch below
                // wraps.
                response = result.Result;
            }
            catch (Exception exc)
            {
                throw new RestCallException($"Call of {queryUri} not successful.\n", exc);
            }

            // On 401, the request is retried once at the URI it was redirected to, with the
            // Authorization header that the call was given. Any other status is returned unchanged.
            if (response.StatusCode == HttpStatusCode.Unauthorized)  //401
                return HandleUnauthorizedStatusCode(client, queryUri, response, authorization);

            return response;
        }

        /// <summary>
        /// RequestMessage on the response is the request that was sent last, so after automatic
        /// redirects its URI differs from queryUri. When both URIs match, the 401 came from the
        /// first address and is returned, and CheckHttpResponse later turns it into an
        /// AuthenticationException.
        /// </summary>
        private HttpResponseMessage HandleUnauthorizedStatusCode(HttpClient client, Uri queryUri, HttpResponseMessage response, AuthenticationHeaderValue authorization)
        {
            var finalRequestUri = response.RequestMessage.RequestUri;
            if (IsRedirected(queryUri, finalRequestUri))
                return TryGetAsync(client, finalRequestUri, authorization); // retry

            return response;
        }

        private bool IsRedirected(Uri queryUri, Uri finalRequestUri)
        {
            // Uri equality decides, not string equality, so two spellings that Uri treats as equal
            // count as no redirect.
            return finalRequestUri != queryUri;
        }

        public string CallAuthenticationTokenRequestPost(Uri queryUri, string queryBody)
        {
            // The token request sends no Authorization header.
            StringContent content = new StringContent(queryBody);
            // queryBody is sent as is, so it must already be encoded as key=value pairs joined by
            // '&'.
            content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

            HttpResponseMessage response = TryPostAsync(client, queryUri, content);
            return InterpretHttpResponse(response);
        }

        public string CallRequestPost(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, string queryBody)
        {
            // Defaults the body type to JSON.
            return CallRequestPost(queryUri, authorizationScheme, authorizationCode, queryBody, "application/json");
        }

        public string CallRequestPost(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, string queryBody, string contentType)
        {
            // StringContent encodes the body as UTF-8. Assigning ContentType replaces the whole
            // header, including the charset parameter that StringContent had set.
            StringContent content = new StringContent(queryBody);
            content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

            HttpResponseMessage response = TryPostAsync(client, queryUri, content, NewAuthorizationHeader(authorizationScheme, authorizationCode));
            return InterpretHttpResponse(response);
        }

        public string CallRequestPost(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, byte[] binaryFile, string fileName, string contentType)
        {
            // The response body is read into a string inside the using block, before the content
            // is disposed.
            using (ByteArrayContent content = new ByteArrayContent(binaryFile))
            {
                // Content-Length is taken from the array length. A non-blank fileName adds an
                // attachment Content-Disposition header that carries the name.
                SetContentHeaders(content, contentType, binaryFile.Length, fileName);

                HttpResponseMessage response = TryPostAsync(client, queryUri, content, NewAuthorizationHeader(authorizationScheme, authorizationCode));
                return InterpretHttpResponse(response);
            }
        }

        /// <summary>
        /// Unlike TryGetAsync, this has no 401 retry; every status is returned unchanged.
        /// </summary>
        private HttpResponseMessage TryPostAsync(HttpClient client, Uri queryUri, HttpContent content, AuthenticationHeaderValue authorization = null)
        {
            try
            {
                return client.SendAsync(NewRequest(HttpMethod.Post, queryUri, authorization, content)).Result;
            }
            catch (Exception exc)
            {
                throw new RestCallException($"Call of {queryUri} not successful.\n", exc);
            }
        }

        public string CallRequestPut(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, string queryBody)
        {
            StringContent content = new StringContent(queryBody);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = TryPutAsync(client, queryUri, content, NewAuthorizationHeader(authorizationScheme, authorizationCode));
            return InterpretHttpResponse(response);
        }

        private HttpResponseMessage TryPutAsync(HttpClient client, Uri queryUri, HttpContent content, AuthenticationHeaderValue authorization)
        {
            try
            {
                return client.SendAsync(NewRequest(HttpMethod.Put, queryUri, authorization, content)).Result;
            }
            catch (Exception exc)
            {
                throw new RestCallException($"Call of {queryUri} not successful.\n", exc);
            }
        }

        public string CallRequestDelete(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode)
        {
            HttpResponseMessage response = TryDeleteAsync(client, queryUri, NewAuthorizationHeader(authorizationScheme, authorizationCode));
            return InterpretHttpResponse(response);
        }

        private HttpResponseMessage TryDeleteAsync(HttpClient client, Uri queryUri, AuthenticationHeaderValue authorization)
        {
            try
            {
                return client.SendAsync(NewRequest(HttpMethod.Delete, queryUri, authorization)).Result;
            }
            catch (Exception exc)
            {
                throw new RestCallException($"Call of {queryUri} not successful.\n", exc);
            }
        }

        private AuthenticationHeaderValue NewAuthorizationHeader(AuthenticationScheme authorizationScheme, string authorizationCode)
        {
            // The enum member's name becomes the scheme token, so the header reads "<member name>
            // <authorizationCode>".
            return new AuthenticationHeaderValue(authorizationScheme.ToString(), authorizationCode);
        }

        /// <summary>
        /// A new message is built for every send, because HttpClient refuses to send the same
        /// message instance twice. This also keeps the Authorization header limited to this one
        /// request.
        /// </summary>
        private HttpRequestMessage NewRequest(HttpMethod method, Uri queryUri, AuthenticationHeaderValue authorization, HttpContent content = null)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, queryUri) { Content = content };
            request.Headers.Authorization = authorization;
            return request;
        }

        /// <summary>
        /// contentLength is written explicitly rather than left for HttpContent to compute.
        /// </summary>
        private void SetContentHeaders(HttpContent content, string contentType, long contentLength, string fileName = null)
        {
            content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            content.Headers.ContentLength = contentLength;
            if (!String.IsNullOrWhiteSpace(fileName))
            {
                content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment");
                content.Headers.ContentDisposition.FileName = fileName;
            }
        }

        private string InterpretHttpResponse(HttpResponseMessage response)
        {
            CheckHttpResponse(response);

            // ReadAsStringAsync decodes with the charset named in the response's Content-Type and
            // falls back to UTF-8 when none is named.
            return response.Content.ReadAsStringAsync().Result;
        }

        private byte[] InterpretHttpResponseForImage(HttpResponseMessage response)
        {
            CheckHttpResponse(response);

            return response.Content.ReadAsByteArrayAsync().Result;
        }

        /// <summary>
        /// Any 2xx status passes. For other statuses the body is read first, so each exception
        /// carries the server's text. A 404 for /api/items/7 throws EntityNotFoundException with
        /// the full URI, a newline and the body. A 500 throws RestCallException with only the path
        /// followed by the body.
        /// </summary>
        private void CheckHttpResponse(HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
                return;

            string responseBody = response.Content.ReadAsStringAsync().Result;

            // This is the System.Security.Authentication type, so callers can catch it apart from
            // RestCallException.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                throw new AuthenticationException(responseBody);

            if (response.StatusCode == HttpStatusCode.NotFound)
                throw new EntityNotFoundException(response.RequestMessage.RequestUri.ToString() + Environment.NewLine + responseBody);

            throw new RestCallException($"Call of {response.RequestMessage.RequestUri.AbsolutePath} not successful.{Environment.NewLine}{responseBody}");
        }
    }
}
