using System;

namespace ClrLib.SVN.Exceptions
{
    /// <summary>
    /// Thrown when a path asked for in the repository does not exist there.
    /// </summary>
    public class RemoteFileNotFoundException : Exception
    {
        public RemoteFileNotFoundException(string remotePath)
            : base("Remote file not found: " + remotePath)
        {
        }
    }
}
