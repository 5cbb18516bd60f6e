/*
 * Handler for unhandled exceptions that logs them as fatal through a static logger, when one has
 * been set.
 */
using System;
using ClrLib.Logging.Intf;

namespace ClrLib
{
    public class UnhandledExceptions
    {
        public static LoggerInterface Logger { get; set; }

        public static void Handler(object sender, UnhandledExceptionEventArgs ex)
        {
            Exception e = (Exception)ex.ExceptionObject;
            if (Logger != null)
            {
                Logger.Fatal("UnhandledExceptions: " + e.ToString());
            }
        }
    }
}
