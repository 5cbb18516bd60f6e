using System.Collections.Generic;

namespace ClrLib.ExtensionMethods
{
    /// <summary>
    /// Lets net48 code deconstruct dictionary entries, as newer frameworks do by themselves.
    /// </summary>
    internal static class KeyValuePairExtensions
    {
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
