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
        /// There is one HttpClient per process, shared by all instances. Default headers, including
        /// Authorization, apply to every later request from any instance.
        /// </summary>
        private static readonly HttpClient client;

        static RequestClient()
        {
            // Responses are decompressed automatically, and each request may take up to five
            // minutes.
            client = new HttpClient(new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            });
            client.Timeout = TimeSpan.FromMinutes(5);

            string weldavikVersion = GetWeldavikVersion();
            string osVersion = GetOsVersion();
            client.DefaultRequestHeaders.Add("User-Agent", "DDScad/" + weldavikVersion + " (" + osVersion + ")");
            client.DefaultRequestHeaders.Add("X-Client-Name", "DDScad");
            client.DefaultRequestHeaders.Add("X-Client-Version", weldavikVersion);
        }

        private static string GetWeldavikVersion()
        {
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            // Only the major file version of this assembly goes into the client headers.
            return fileVersion.FileMajorPart.ToString();
        }

        private static string GetOsVersion()
        {
            var os = Environment.OSVersion;
            if (os.Platform == PlatformID.Win32NT)
            {
                return $"Windows NT {os.Version.Major}.{os.Version.Minor}";
            }
            return "Windows";
        }

        public RequestClient()
        {
        }

        public string CallRequestGet(Uri queryUri)
        {
            HttpResponseMessage response = TryGetAsync(client, queryUri);
            return InterpretHttpResponse(response);
        }

        public string CallRequestGet(Uri queryUri, X509Certificate certificate)
        {
            try
            {
                // This path uses HttpWebRequest so a client certificate can be attached. It
                // bypasses the shared client and its default headers.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(queryUri);
                request.ClientCertificates.Add(certificate);
                request.Method = "GET";

                using (Stream responseStream = ((HttpWebResponse)request.GetResponse()).GetResponseStream())
                {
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
            // This overwrites the shared Authorization header. Concurrent calls with different
            // credentials can send each other's header.
            SetAuthorizationHeaderToHttpClient(client, authorizationScheme, authorizationCode);
            HttpResponseMessage response = TryGetAsync(client, queryUri);
            return InterpretHttpResponse(response);
        }

        public byte[] CallRequestGetBytes(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode)
        {
            SetAuthorizationHeaderToHttpClient(client, authorizationScheme, authorizationCode);
            HttpResponseMessage response = TryGetAsync(client, queryUri);
            return InterpretHttpResponseForImage(response);
        }

        public StreamResult CallRequestGetStream(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode)
        {
            SetAuthorizationHeaderToHttpClient(client, authorizationScheme, authorizationCode);
            HttpResponseMessage response = TryGetAsync(client, queryUri);
            CheckHttpResponse(response);
            MediaTypeHeaderValue mediaHeader = response.Content.Headers.ContentType;
            long? size = response.Content.Headers.ContentLength;
            return new StreamResult()
            {
                Type = mediaHeader.MediaType,
                Size = (long)size,
                ReferenceURL = queryUri.AbsoluteUri,
                Stream = response.Content.ReadAsStreamAsync().Result
            };
        }

        private HttpResponseMessage TryGetAsync(HttpClient client, Uri queryUri)
        {
            HttpResponseMessage response;

            try
            {
                Task<HttpResponseMessage> result = client.GetAsync(queryUri);

                // The loop polls until the task leaves WaitingForActivation, then blocks on
                // Result. Faults come wrapped in an AggregateException and are caught below.
                while (result.Status == TaskStatus.WaitingForActivation)
                    Thread.Sleep(15);

                response = result.Result;
            }
            catch (Exception exc)
            {
                throw new RestCallException($"Call of {queryUri.ToString()} not successful.\n", exc);
            }

            // On 401, the request is retried once at the URI it was redirected to. Any other
            // status is returned unchanged.
            if (response.StatusCode == HttpStatusCode.Unauthorized)  //401
                return HandleUnauthorizedStatusCode(client, queryUri, response);

            return response;
        }

        private HttpResponseMessage HandleUnauthorizedStatusCode(HttpClient client, Uri queryUri, HttpResponseMessage response)
        {
            var finalRequestUri = response.RequestMessage.RequestUri;
            // A redirected 401 with a different final URI can recurse again through TryGetAsync.
            if (IsRedirected(queryUri, finalRequestUri))
                return TryGetAsync(client, finalRequestUri); // retry

            return response;
        }

        private bool IsRedirected(Uri queryUri, Uri finalRequestUri)
        {
            return finalRequestUri != queryUri;
        }

        public string CallAuthenticationTokenRequestPost(Uri queryUri, string queryBody)
        {
            // The token request sets no Authorization header. Any header already on the shared
            // client is still sent.
            StringContent content = new StringContent(queryBody);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

            HttpResponseMessage response = TryPostAsync(client, queryUri, content);
            return InterpretHttpResponse(response);
        }

        public string CallRequestPost(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, string queryBody)
        {
            return CallRequestPost(queryUri, authorizationScheme, authorizationCode, queryBody, "application/json");
        }

        public string CallRequestPost(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, string queryBody, string contentType)
        {
            SetAuthorizationHeaderToHttpClient(client, authorizationScheme, authorizationCode);

            StringContent content = new StringContent(queryBody);
            content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

            HttpResponseMessage response = TryPostAsync(client, queryUri, content);
            return InterpretHttpResponse(response);
        }

        public string CallRequestPost(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, byte[] binaryFile, string fileName, string contentType)
        {
            SetAuthorizationHeaderToHttpClient(client, authorizationScheme, authorizationCode);

            using (ByteArrayContent content = new ByteArrayContent(binaryFile))
            {
                SetContentHeaders(content, contentType, binaryFile.Length, fileName);

                HttpResponseMessage response = TryPostAsync(client, queryUri, content);
                return InterpretHttpResponse(response);
            }
        }

        private HttpResponseMessage TryPostAsync(HttpClient client, Uri queryUri, HttpContent content)
        {
            try
            {
                return client.PostAsync(queryUri, content).Result;
            }
            catch (Exception exc)
            {
                throw new RestCallException($"Call of {queryUri.ToString()} not successful.\n", exc);
            }
        }

        public string CallRequestPut(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, string queryBody)
        {
            SetAuthorizationHeaderToHttpClient(client, authorizationScheme, authorizationCode);

            StringContent content = new StringContent(queryBody);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = TryPutAsync(client, queryUri, content);
            return InterpretHttpResponse(response);
        }

        private HttpResponseMessage TryPutAsync(HttpClient client, Uri queryUri, HttpContent content)
        {
            try
            {
                return client.PutAsync(queryUri, content).Result;
            }
            catch (Exception exc)
            {
                throw new RestCallException($"Call of {queryUri.ToString()} not successful.\n", exc);
            }
        }

        public string CallRequestDelete(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode)
        {
            SetAuthorizationHeaderToHttpClient(client, authorizationScheme, authorizationCode);

            HttpResponseMessage response = TryDeleteAsync(client, queryUri);
            return InterpretHttpResponse(response);
        }

        private HttpResponseMessage TryDeleteAsync(HttpClient client, Uri queryUri)
        {
            try
            {
                return client.DeleteAsync(queryUri).Result;
            }
            catch (Exception exc)
            {
                throw new RestCallException($"Call of {queryUri.ToString()} not successful.\n", exc);
            }
        }

        private void SetAuthorizationHeaderToHttpClient(HttpClient client, AuthenticationScheme authorizationScheme, string authorizationCode)
        {
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(authorizationScheme.ToString(), authorizationCode);
        }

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

            return response.Content.ReadAsStringAsync().Result;
        }

        private byte[] InterpretHttpResponseForImage(HttpResponseMessage response)
        {
            CheckHttpResponse(response);

            return response.Content.ReadAsByteArrayAsync().Result;
        }

        private void CheckHttpResponse(HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
                return;

            // The body is read before the status is mapped, so every exception carries the
            // server's message.
            string responseBody = response.Content.ReadAsStringAsync().Result;

            // A 401 becomes AuthenticationException and a 404 becomes EntityNotFoundException. Any
            // other non-success status becomes RestCallException.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                throw new AuthenticationException(responseBody);

            if (response.StatusCode == HttpStatusCode.NotFound)
                throw new EntityNotFoundException(response.RequestMessage.RequestUri.ToString() + Environment.NewLine + responseBody);

            throw new RestCallException($"Call of {response.RequestMessage.RequestUri.AbsolutePath} not successful.{Environment.NewLine}{responseBody}");
        }
    }
}
