using System.IO;
using System.Linq;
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
    /// Fields are joined with the split character; a field holding the split or quote character
    /// is written between quote characters, with each quote inside doubled, as CsvFileReader
    /// reads it back.
    /// </summary>
    public void WriteRow(CsvRowInterface row) {
        var fields = new CsvRow(m_splitChar, m_quoteChar);
        fields.AddRange(row.GetArray().Select(quoteIfNeeded));
        WriteLine(fields.LineTextSplitChars);
    }

    private string quoteIfNeeded(string field)
    {
        if (field == null || (field.IndexOf(m_splitChar) < 0 && field.IndexOf(m_quoteChar) < 0))
            return field;

        return m_quoteChar + field.Replace(m_quoteChar.ToString(), new string(m_quoteChar, 2)) + m_quoteChar;
    }
}
