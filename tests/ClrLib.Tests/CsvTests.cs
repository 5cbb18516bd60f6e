/*
 * Covers CsvHandler and CsvRow: reading, searching, reshaping and writing back, with the
 * separator, quote and comment characters passed to the handler's constructor. The first fact
 * takes one small file through the whole cycle, then reads its own output again to show that the
 * written form parses back to the same fields.
 */
using ClrLib.CSV.Impl;
using ClrLib.CSV.Intf;
using ClrLib.OS;
using Xunit;

public class CsvTests
{
    [Fact]
    public void ReadsFindsReshapesUpdatesAndWritesRows()
    {
        using var dir = new FileSystem.TempDir();
        string path = Path.Combine(dir.Path, "products.csv");
        // The input holds a comment line, an empty line, a quoted field containing the separator,
        // doubled quotes inside a quoted field and a row of only spaces; the comment and empty
        // lines give no row, leaving three.
        File.WriteAllText(path, "#comment\nA1;Pipe;\"12;5\";x\n\nB2;\"Bend \"\"90\"\"\";7\n  ;only\n");
        var csv = new CsvHandler(';', '"', '#');

        csv.ReadCsvFile(path);

        Assert.Equal(3, csv.CsvRows.Count);
        Assert.Equal(new[] { "A1", "Pipe", "12;5", "x" }, csv.CsvRows[0].GetArray());
        Assert.Equal("Bend \"90\"", csv.CsvRows[1].GetAtIndex(1));
        // Reading past the end of a row gives an empty string, not an exception.
        Assert.Equal("", csv.CsvRows[1].GetAtIndex(9));
        Assert.True(csv.CsvRows[2].IsEmptyOrOnlySpaces);
        // FindRow trims the value it looks for, and a column no row reaches finds nothing.
        Assert.Same(csv.CsvRows[1], csv.FindRow(0, " B2 ").Single());
        Assert.Empty(csv.FindRow(5, "A1"));
        Assert.True(csv.CsvRows[0].HasValuesInFields(new Dictionary<int, string> { { 0, "A1" }, { 2, "12;5" } }));
        Assert.False(csv.CsvRows[0].HasValuesInFields(new Dictionary<int, string> { { 1, "Bend" } }));

        // SetRowsToLength(3) cuts the first row from four fields to three and pads the two-field
        // third row with an empty one, which is the trailing separator in "  ;only;";
        // AddFieldToRow then appends "new", and SetAtIndex past the end is dropped.
        csv.SetRowsToLength(3);
        csv.AddFieldToRow(0, "new");
        CsvRowInterface row = csv.CsvRows[0];
        row.SetAtIndex(1, "Tube");
        row.SetAtIndex(9, "ignored");
        csv.UpdateRow(row);
        csv.WriteCsvFile();

        // Fields holding the separator or quotes are quoted again on writing, with inner quotes
        // doubled.
        Assert.Equal(new[] { "A1;Tube;\"12;5\";new", "B2;\"Bend \"\"90\"\"\";7", "  ;only;" }, File.ReadAllLines(path));
        string copy = Path.Combine(dir.Path, "copy.csv");
        csv.WriteCsvFile(copy);
        Assert.Equal(File.ReadAllLines(path), File.ReadAllLines(copy));
        // What was written reads back as the same fields.
        var again = new CsvHandler(';', '"', '#');
        again.ReadCsvFile(copy);
        Assert.Equal(csv.CsvRows.Take(2).Select(r => r.GetArray()), again.CsvRows.Take(2).Select(r => r.GetArray()));
    }

    [Fact]
    public void UsesTheGivenQuoteCharacter()
    {
        using var dir = new FileSystem.TempDir();
        string path = Path.Combine(dir.Path, "q.csv");
        File.WriteAllText(path, "'a;b';c\n'it''s';\"d;e\"\n");
        var csv = new CsvHandler(';', '\'');
        csv.ReadCsvFile(path);
        Assert.Equal(new[] { "a;b", "c" }, csv.CsvRows[0].GetArray());
        // With the apostrophe as quote, double quotes are plain characters, so "d;e" splits at its
        // separator into two fields.
        Assert.Equal(new[] { "it's", "\"d", "e\"" }, csv.CsvRows[1].GetArray());
    }

    [Fact]
    public void ALineStartingWithADotIsWrittenWithATrailingColon()
    {
        var row = new CsvRow(',', '"') { ".section", "x" };
        Assert.Equal(".section,x:", row.LineTextSplitChars);
        row.Add("y:");
        // No second colon is added when the last field already ends with one.
        Assert.Equal(".section,x,y:", row.LineTextSplitChars);
    }
}
