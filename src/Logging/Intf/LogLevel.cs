/*
 * Severities from DEBUG (0) to FATAL (4), in ascending order.
 */
namespace ClrLib.Logging.Intf
{
	public enum LogLevel
	{
		DEBUG,
		INFO,
		WARN,
		ERROR,
		FATAL
	}
}
