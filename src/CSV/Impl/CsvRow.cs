/*
 * Holds one CSV line as a list of field strings, plus the raw line it came from. It gives trimmed,
 * range-tolerant field access and re-joins the fields with the split character.
 */
using ClrLib.CSV.Intf;
using ClrLib.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClrLib.CSV.Impl;

public class CsvRow : List<string>, CsvRowInterface
{
    private readonly char m_splitChar;
    private readonly char m_quoteChar;

    public CsvRow(char splitChar, char quoteChar)
    {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
    }

    public string[] GetArray()
    {
        return this.ToArray();
    }

    public string LineText { get; set; }

    public string LineTextSplitChars
    {
        get
        {
            var ret = string.Join(m_splitChar.ToString(), this.ToArray());
            // A joined text starting with '.' gets ':' appended unless it already ends with one.
            // For example, ".a;b" becomes ".a;b:".
            if (ret.StartsWith(".") && !ret.EndsWith(":"))
                ret += ":";
            return ret;
        }
    }

    public string GetAtIndex(int index)
    {
        // An index at or past Count gives an empty string, and a stored field comes back trimmed.
        if (index >= Count)
            return string.Empty;

        return this[index].Trim();
    }

    public void SetAtIndex(int index, string value)
    {
        // A write past the end is ignored, so the row never grows here.
        if (index >= Count)
            return;

        this[index] = value;
    }

    public bool IsEmptyOrOnlySpaces
    {
        get
        {
            if (Count == 0) return true;
            // Only the first field is checked.
            return GetAtIndex(0).Trim() == string.Empty;
        }
    }

    public bool HasValuesInFields(Dictionary<int, string> valuesToCheck)
    {
        // Every key must match its trimmed field exactly, and an empty dictionary gives true.
        foreach (var (key, value) in valuesToCheck)
        {
            if (GetAtIndex(key) != value)
                return false;
        }

        return true;
    }

    void CsvRowInterface.RemoveRange(int length, int p)
    {
        RemoveRange(length, p);
    }
}
