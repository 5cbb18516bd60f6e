/*
 * Declares a CSV document held as row objects: read from a file, searched by field, edited by row
 * and field, and written with or without a file name.
 */
using System.Collections.Generic;

namespace ClrLib.CSV.Intf
{
    public interface CsvHandlerInterface
    {
        List<CsvRowInterface> CsvRows { get; }
        List<CsvRowInterface> FindRow(int indexFieldToSearch, string searchValue);

        void ReadCsvFile(string fileName);
        void SetRowsToLength(int length);
        void AddFieldToRow(int rowNr, string value);

        void WriteCsvFile();
        void WriteCsvFile(string fileName);

        void UpdateRow(CsvRowInterface selectedRow);
    }
}
