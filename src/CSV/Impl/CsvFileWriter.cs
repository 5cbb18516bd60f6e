using System.IO;
using System.Text;
using ClrLib.CSV.Intf;

namespace ClrLib.CSV.Impl;

/// <summary>
/// Writer of CSV Files with splitChar and quoteChar inside.
/// </summary>
class CsvFileWriter : StreamWriter
{
    private readonly char m_splitChar;
    private readonly char m_quoteChar;

    public CsvFileWriter(Stream stream, char splitChar, char quoteChar) : base(stream)
    {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
    }

    public CsvFileWriter(Stream stream, char splitChar, char quoteChar, Encoding encoding) : base(stream, encoding)
    {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
    }

    public CsvFileWriter(string filename, char splitChar, char quoteChar) : base(filename)
    {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
    }
    /// <summary>
    /// Passing false for append means an existing file is overwritten.
    /// </summary>
    public CsvFileWriter(string filename, char splitChar, char quoteChar, Encoding encoding) : base(filename, false, encoding)
    {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
    }

    /// <summary>
    /// Fields are joined with the split character and never quoted, so values holding the split
    /// character or quotes are written as is.
    /// </summary>
    public void WriteRow(CsvRowInterface row) {
        WriteLine(row.LineTextSplitChars);
    }
}
