/*
 * Turns an array of name=value strings into a dictionary keyed by name, splitting each entry at
 * its first '='.
 */
using System;
using System.Collections.Generic;

namespace ClrLib
{
    public static class DictionaryHelper
    {
        public static Dictionary<string, string> DictionaryFromArray(string[] inputData)
        {
            Dictionary<string, string> dictionaryEnvVars = new Dictionary<string, string>();
            // A later entry with the same name overwrites an earlier one, because the indexer
            // assigns rather than adds.
            for (int i = 0; i < inputData.Length; i++)
            {
                // At most two parts keeps later '=' signs in the value: "A=b=c" gives key "A" and
                // value "b=c".
                string[] arrayPair = inputData[i].Split(new[] { '=' }, 2);
                // An entry without '=' is a name with an empty value.
                dictionaryEnvVars[arrayPair[0]] = arrayPair.Length > 1 ? arrayPair[1] : "";
            }
            return dictionaryEnvVars;
        }
    }
}
