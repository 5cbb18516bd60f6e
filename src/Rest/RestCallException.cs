using System;

namespace ClrLib.Rest
{
    /// <summary>
    /// Thrown when a call cannot be made or the server answers with an error other than 401 and 404.
    /// </summary>
    public class RestCallException : Exception
    {
        public RestCallException(string message)
            : base(message)
        {
        }

        public RestCallException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
