/*
 * Declares a product record with number, description and producer, loadable from a raw CSV line or
 * from an already split CSV row.
 */
using ClrLib.CSV.Intf;

namespace ClrLib.Interfaces
{
    public interface IMappingProduct
    {
	    public string Number{ get; set; }
	    public string Description { get; set; }
	    public string Producer { get; set; }

        /// <param name="sRawLine">Raw line from input csv-file</param>
        void vLoadRawLine(string sRawLine);
        void vLoadCsvRow(CsvRowInterface csvRow);
    }
}
