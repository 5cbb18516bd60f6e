/*
 * Declares one CSV row as ordered string fields with index access, its raw line text, and checks
 * for a blank row or given field values.
 */
using System.Collections.Generic;

namespace ClrLib.CSV.Intf
{
    public interface CsvRowInterface
    {
        string[] GetArray();

        string LineText { set; get; }

        string LineTextSplitChars { get; }

        void Add( string p );

        int Count { get; }

        void RemoveRange( int length , int p );

        string GetAtIndex(int index);

        void SetAtIndex(int index, string value);
        
        bool IsEmptyOrOnlySpaces { get; }
        
        bool HasValuesInFields(Dictionary<int, string> valuesToCheck);
    }
}
