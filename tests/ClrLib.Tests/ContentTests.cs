/*
 * Exercises Content, the product record used by the ContentMapper: its XML round trip, cloning,
 * number parsing, search queries, difference marks and the text it gives a grid column. Each fact
 * builds Content directly, through the constructor and named optional arguments, so no file or
 * form is needed.
 */
using System.Windows.Forms;
using System.Xml.Linq;
using ClrLib.ContentMapper;
using Xunit;

public class ContentTests
{
    [Fact]
    public void SurvivesAnXmlRoundTripAndCopiesApart()
    {
        var content = new Content("P1", "7", "Copper pipe", "Acme", "long text", 12.5m, 10m, "m")
        {
            sIndexInSource = "3", sInternSymbol = "CU15", sExternInfo = "EAN", sExternSymbol = "4001"
        };
        XElement xml = content.ToXml();
        var read = new Content(XElement.Parse(xml.ToString()));

        // Reflection lets one loop compare every string property of the original with the value
        // read back from the XML text.
        foreach (string name in new[] { "sId", "sIndex", "sIndexInSource", "sDescription", "sExtraData", "sLongText", "sUnit", "sInternSymbol", "sExternInfo", "sExternSymbol" })
        {
            Assert.Equal(typeof(Content).GetProperty(name).GetValue(content), typeof(Content).GetProperty(name).GetValue(read));
        }
        Assert.Equal(12.5m, read.dPrice);
        Assert.Equal(10m, read.dNrPerPacket);
        Assert.Equal(DifType.None, read.DifType);
        Assert.Equal(CommandType.notSupported, read.CommandType);
        // ToString gives the description.
        Assert.Equal("Copper pipe", read.ToString());

        var copy = (Content)content.Clone();
        copy.sDescription = "Steel pipe";
        // Changing the clone leaves the original as it was.
        Assert.Equal("Copper pipe", content.sDescription);
    }

    [Fact]
    public void ReadsNumbersCultureInvariantAndAMissingPriceAsZero()
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        try
        {
            // This culture writes the decimal separator as a comma, so 3.75 and 2.5 only come back
            // unchanged if writing and reading agree on the number format whatever the current
            // culture.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            var read = new Content(new Content("P1", "1", "Pipe", sNewPrice: 3.75m, sNewNrPerPacket: 2.5m, sNewUnit: "m").ToXml());
            Assert.Equal(3.75m, read.dPrice);
            Assert.Equal(2.5m, read.dNrPerPacket);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }

        // Empty Price and NumberPerPacket elements read as zero rather than failing.
        var noPrice = new Content(XElement.Parse("<Product Id=\"P2\"><Price/><NumberPerPacket Unit=\"m\"></NumberPerPacket></Product>"));
        Assert.Equal(0m, noPrice.dPrice);
        Assert.Equal(0m, noPrice.dNrPerPacket);
    }

    [Fact]
    public void QueriesMatchEveryWordAndQuotedPhrase()
    {
        var content = new Content("P-100", "1", "Copper pipe 15 mm", "Acme Tools");
        // Empty terms match anything.
        Assert.True(content.boQuery("", "", ""));
        // Terms match regardless of case and as part of a word, as "p-1" in "P-100", and a double
        // space between words still matches.
        Assert.True(content.boQuery("p-1", "pipe  copper", "acme"));
        // A quoted phrase must appear as it stands: "pipe 15" is in the description, while "copper
        // 15" is not, even though both words are.
        Assert.True(content.boQuery("", "\"pipe 15\"", ""));
        Assert.False(content.boQuery("", "\"copper 15\"", ""));
        Assert.True(content.boQuery("", "pipe \"pipe\"", ""));
        Assert.False(content.boQuery("", "pipe steel", ""));
        Assert.False(content.boQuery("", "", "other"));
    }

    [Fact]
    public void ShowsItsDifferenceMarkAndGridCells()
    {
        var content = new Content("P1", "1", "Pipe");
        Assert.Equal("=", content.sDifType);
        content.DifType = DifType.Added;
        Assert.Equal("+", content.sDifType);
        content.DifType = DifType.Deleted;
        Assert.Equal("-", content.sDifType);
        content.DifType = DifType.Changes;
        Assert.Equal("<>", content.sDifType);

        Assert.Equal("Pipe", content.getCellContentByColumn(new DataGridViewTextBoxColumn { Name = "sDescription" }));
        content.dPrice = 4m;
        // The decimal 4m shows as "4", sPathInView is empty while unset, and an unknown column
        // name gives null instead of throwing.
        Assert.Equal("4", content.getCellContentByColumn(new DataGridViewTextBoxColumn { Name = "dPrice" }));
        Assert.Equal("", content.getCellContentByColumn(new DataGridViewTextBoxColumn { Name = "sPathInView" }));
        Assert.Null(content.getCellContentByColumn(new DataGridViewTextBoxColumn { Name = "NoSuchColumn" }));
    }
}
