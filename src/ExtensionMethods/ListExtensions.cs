/*
 * Adds a string Contains that takes a StringComparison. An empty value is found at index 0, giving
 * true.
 */
using System;

namespace ClrLib.ExtensionMethods
{
    public static class ListExtensions
    {
        public static bool Contains(this string target, string value, StringComparison comparison)
        {
            int index = target.IndexOf(value, comparison);
            return index >= 0;
        }
    }
}
