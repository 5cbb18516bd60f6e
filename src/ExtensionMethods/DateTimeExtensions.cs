/*
 * Counts calendar months by year and month only, so Jan 31 to Feb 1 gives 1.
 */
using System;

namespace ClrLib.ExtensionMethods
{
    public static class DateTimeExtensions
    {
        public static int MonthDifference(this DateTime start, DateTime end)
        {
            return (end.Year * 12 + end.Month) - (start.Year * 12 + start.Month);
        }
    }
}
