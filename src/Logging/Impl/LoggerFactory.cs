using ClrLib.Logging.Intf;

namespace ClrLib.Logging.Impl
{
    public static class LoggerFactory
    {
        /// <summary>
        /// Creates the default logger.
        /// </summary>
        /// <returns>The default logger.</returns>
        public static LoggerInterface CreateDefaultLogger()
        {
            // The default logger writes to the console only, with no prefix and no file.
            return new SimpleConsoleLogger();
        }
    }
}
