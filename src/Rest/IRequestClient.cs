/*
 * Declares an HTTP client for GET, POST, PUT and DELETE that takes an authorization scheme and
 * code. It also has byte, stream, certificate and token-request variants.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace ClrLib.Rest
{
	/// <summary>
	/// The two members share their names with the standard HTTP Authorization header schemes.
	/// </summary>
	public enum AuthenticationScheme
	{
        Basic,
        Bearer
	}
	
	public interface IRequestClient
	{        
        public byte[] CallRequestGetBytes(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode);

        public string CallRequestGet(Uri queryUri);

        /// <summary>
        /// Takes an X509 certificate in place of a scheme and code.
        /// </summary>
        public string CallRequestGet(Uri queryUri, X509Certificate certificate);

        public string CallRequestGet(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode);

        public StreamResult CallRequestGetStream(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode);

        /// <summary>
        /// Unlike the other calls, this one takes no scheme or code, only the body.
        /// </summary>
        public string CallAuthenticationTokenRequestPost(Uri queryUri, string queryBody);

        public string CallRequestPost(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, string queryBody);

        public string CallRequestPost(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, string queryBody, string contentType);

        /// <summary>
        /// Overload with raw file bytes, a file name and a content type in place of a text body.
        /// </summary>
        public string CallRequestPost(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode,byte[] binaryFile, string fileName, string contentType);

        public string CallRequestPut(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode, string queryBody);

        public string CallRequestDelete(Uri queryUri, AuthenticationScheme authorizationScheme, string authorizationCode);
    }
}
