using System;

namespace ClrLib
{
    public static class WeldavikTime
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        /// <summary>
        /// Returns whole milliseconds elapsed since the Unix epoch, measured in UTC.
        /// </summary>
        public static long CurrentTimeMillis()
        {
            return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
        }
    }
}
