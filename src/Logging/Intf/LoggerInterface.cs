/*
 * Declares a logger with one method per level. Each method is paired with a check, so callers can
 * skip building messages that would be dropped.
 */
namespace ClrLib.Logging.Intf
{
    public interface LoggerInterface
    {
        bool IsDebugEnabled();
        void Debug(string message);
        bool IsInfoEnabled();
        void Info(string message);
        bool IsWarnEnabled();
        void Warn(string message);
        bool IsErrorEnabled();
        void Error(string message);
        bool IsFatalEnabled();
        void Fatal(string message);
    }
}
