using System.IO;
using System.Text;
using ClrLib.CSV.Intf;

namespace ClrLib.CSV.Impl;

/// <summary>
/// Reader of CSV Files with splitChar and quoteChar inside.
/// </summary>
class CsvFileReader : StreamReader
{
    private readonly char m_splitChar;
    private readonly char m_quoteChar;

    public CsvFileReader(Stream stream, char splitChar, char quoteChar) : base(stream) {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
    }

    public CsvFileReader(Stream stream, char splitChar, char quoteChar, Encoding encoding) : base(stream, encoding)
    {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
    }

    public CsvFileReader(string filename, char splitChar, char quoteChar) : base(filename) {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
    }

    public CsvFileReader(string filename, char splitChar, char quoteChar, Encoding encoding) : base(filename, encoding)
    {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
    }

    /// <summary>
    /// Returns null at end of file or on an empty line, so a blank line looks like end of input.
    /// </summary>
    public CsvRowInterface? ReadRow() {
        var row = new CsvRow(m_splitChar, m_quoteChar);
        row.LineText = ReadLine();

        if (string.IsNullOrEmpty(row.LineText))
            return null;

        var line = row.LineText;
        var pos = 0;
        var rows = 0;

        while (pos < line.Length)
        {
            string value;

            // Special handling for quoted field
            if (line[pos] == m_quoteChar)
            {
                // Skip initial quote
                pos++;

                // Parse quoted value
                var start = pos;
                while (pos < line.Length)
                {
                    // Test for quote character
                    if (line[pos] == m_quoteChar)
                    {
                        // Found one
                        pos++;

                        // If two quotes together, keep one
                        // Otherwise, indicates end of value
                        if (pos >= line.Length || line[pos] != m_quoteChar)
                        {
                            // Steps back onto the closing quote so the substring below leaves it
                            // out.
                            pos--;
                            break;
                        }
                    }
                    pos++;
                }
                // With no closing quote the value runs to the end of the line.
                value = line.Substring(start, pos - start);
                // Doubled quotes collapse to one: "a""b" gives a"b.
                value = value.Replace(new string(m_quoteChar, 2), m_quoteChar.ToString());
            }
            else
            {
                // Parse unquoted value
                int start = pos;
                while (pos < line.Length && line[pos] != m_splitChar)
                    pos++;
                value = line.Substring(start, pos - start);
            }

            // Add field to list
            if (rows < row.Count)
                row[rows] = value;
            else
                row.Add(value);
            rows++;

            // Eat up to and including next split char
            while (pos < line.Length && line[pos] != m_splitChar)
                pos++;
            // A trailing split character ends the loop without adding an empty last field.
            if (pos < line.Length)
                pos++;
        }
        // Delete any unused items
        while (row.Count > rows)
            row.RemoveAt(rows);

        return row;
    }
}
