/*
 * Marked obsolete without the error flag, so code using it still compiles, with a warning.
 */
using System;

namespace ClrLib.Log
{
    [Obsolete("Use ClrLib.Logging.Intf.LoggerInterface")]
    public interface ILog
    {
        void vWriteLine( string line);
    }
}
