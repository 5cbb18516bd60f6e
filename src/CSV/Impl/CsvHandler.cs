/*
 * Loads a CSV file into a list of rows, lets callers search, trim, pad, extend and replace those
 * rows in memory, and writes them back. ReadCsvFile must run before the other members, since each
 * of them works on CsvRows and the no-argument WriteCsvFile reuses the file name it stores.
 * Reading goes through CsvFileReader and writing through CsvFileWriter, both built with the same
 * split and quote characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ClrLib.CSV.Intf;

namespace ClrLib.CSV.Impl;

public class CsvHandler : CsvHandlerInterface
{
    private readonly char m_splitChar;
    private readonly char m_quoteChar;
    /// <summary>
    /// Lines whose first character equals this are dropped when reading, so they are not written
    /// back either.
    /// </summary>
    private readonly char m_commentChar;
    /// <summary>
    /// Set by ReadCsvFile and used by the no-argument WriteCsvFile.
    /// </summary>
    private string? m_filename;
    
    
    public List<CsvRowInterface>? CsvRows { get; private set; }

    public CsvHandler(char splitChar, char quoteChar, char commentChar = '\x00')
    {
        m_splitChar = splitChar;
        m_quoteChar = quoteChar;
        m_commentChar = commentChar;
    }

    /// <summary>
    /// Find all rows with the index field containing the searchString.
    /// </summary>
    /// <param name="indexFieldToSearch"></param>
    /// <param name="searchValue"></param>
    /// <returns>with found rows</returns>
    public List<CsvRowInterface> FindRow(int indexFieldToSearch, string searchValue)
    {
        List<CsvRowInterface> ret = new();
        foreach (CsvRowInterface row in CsvRows)
        {
            // A row with exactly indexFieldToSearch fields passes this check, and GetAtIndex then
            // gives it an empty string.
            if (row.Count < indexFieldToSearch)
                continue;

            // The match is whole-field and case-sensitive after trimming both sides. For example,
            // the field " 42 " matches "42" but not "4".
            if (row.GetAtIndex(indexFieldToSearch).Trim() == searchValue.Trim())
                ret.Add(row);
        }

        return ret;
    }

    public void ReadCsvFile(string fileName)
    {
        m_filename = fileName;

        using CsvFileReader reader = new(fileName, m_splitChar, m_quoteChar, Encoding.Default);
        List<CsvRowInterface> rows = new();
        reader.BaseStream.Position = 0;
        reader.DiscardBufferedData();

        // Peek gives -1 only at the end of the stream, and ReadRow returns null for an empty line.
        // Blank lines are therefore skipped without ending the loop. Any non-null row has a
        // non-empty LineText, so [0] is in range.
        while (reader.Peek() > -1)
        {
            var row = reader.ReadRow();
            if (row is not null && row.LineText[0] != m_commentChar)
                rows.Add(row);
        }

        CsvRows = rows;
    }

    
    /// <summary>
    /// Makes every row exactly length fields long. With length 3, [a,b,c,d] becomes [a,b,c] and [a]
    /// becomes [a,"",""].
    /// </summary>
    public void SetRowsToLength(int length) {
        foreach (CsvRowInterface row in CsvRows)
        {
            if (row.Count > length)
                row.RemoveRange(length, row.Count - length);

            if (row.Count < length)
                while (row.Count < length)
                    row.Add(string.Empty);
        }
    }
    
    /// <summary>
    /// Appends the value to row rowNr.
    /// </summary>
    public void AddFieldToRow(int rowNr, string value) {
        CsvRows[rowNr].Add(value);
    }

    /// <summary>
    /// Store CsvRows to CsvFile
    /// </summary>
    public void WriteCsvFile()
    {
        WriteCsvFile(m_filename);
    }

    /// <summary>
    /// Store CsvRows to CsvFile
    /// </summary>
    /// <param name="fileName"></param>
    public void WriteCsvFile(string? fileName)
    {
        using CsvFileWriter writer = new(fileName, m_splitChar, m_quoteChar, Encoding.Default);

        // The writer opens the file without append, so its previous content is replaced. Each row
        // is quoted as needed by WriteRow.
        foreach (CsvRowInterface row in CsvRows)
        {
            writer.WriteRow(row);
        }
    }

    public void UpdateRow(CsvRowInterface selectedRow)
    {
        // IndexOf uses the row's Equals, which for a CsvRow (a List<string>) is reference
        // identity. A row not in the list gives -1, and the indexer then throws
        // ArgumentOutOfRangeException.
        int ind = CsvRows.IndexOf(selectedRow);
        CsvRows[ind] = selectedRow;
    }
}
