/*
 * Tests check XmlHelper's round trip of a Product through a file, its schema validation and its
 * namespace-prefixed string output, plus ClrLibLocalizationWrapper's lookups. The file-based tests
 * work inside a FileSystem.TempDir that the using declaration disposes at the end of each test.
 */
using ClrLib;
using ClrLib.Localization;
using ClrLib.OS;
using Xunit;

public class XmlAndLocalizationTests
{
    public class Product
    {
        public string Id { get; set; }
        public decimal Price { get; set; }
    }

    /// <summary>
    /// The schema requires Id before Price, and types Price as xs:decimal, so a non-numeric price
    /// breaks validation.
    /// </summary>
    private const string Xsd = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='Product'><xs:complexType><xs:sequence>"
        + "<xs:element name='Id' type='xs:string'/><xs:element name='Price' type='xs:decimal'/></xs:sequence></xs:complexType></xs:element></xs:schema>";

    [Fact]
    public void SerializesValidatesAndDeserializesAFile()
    {
        using var dir = new FileSystem.TempDir();
        string xml = Path.Combine(dir.Path, "p.xml");
        string xsd = Path.Combine(dir.Path, "p.xsd");
        File.WriteAllText(xsd, Xsd);
        var helper = new XmlHelper();

        helper.Serialize(xml, new Product { Id = "A1", Price = 2.5m });
        Assert.True(helper.boValidate(xml, xsd));
        Product read = helper.Deserialize<Product>(xml, false);
        Assert.Equal("A1", read.Id);
        Assert.Equal(2.5m, read.Price);

        // "cheap" is well-formed XML but not a decimal, so boValidate is expected to return false
        // instead of throwing.
        File.WriteAllText(xml, "<Product><Id>A1</Id><Price>cheap</Price></Product>");
        Assert.False(helper.boValidate(xml, xsd));
        // Truncated, non-well-formed XML is expected to surface from Deserialize as
        // InvalidOperationException.
        File.WriteAllText(xml, "<Product><Id>A1");
        Assert.Throws<InvalidOperationException>(() => helper.Deserialize<Product>(xml, false));
    }

    [Fact]
    public void SerializesToAStringWithTheGivenNamespacePrefixes()
    {
        string text = new XmlHelper().SerializeToString(new Product { Id = "B" }, new Dictionary<string, string> { { "p", "urn:products" } });
        Assert.Contains("xmlns:p=\"urn:products\"", text);
        Assert.Contains("<Id>B</Id>", text);
    }

    [Fact]
    public void LocalizesFromTheShippedFileBelowTheInstallFolder()
    {
        var localization = new ClrLibLocalizationWrapper(AppDomain.CurrentDomain.BaseDirectory);
        Assert.Equal("Cancel", localization.Localize("CANCEL"));
        Assert.Equal("Proxy authentication", localization.Localize("ProxyAuth"));
        // An id with no entry comes back as the id prefixed with "ClrLib - ".
        Assert.Equal("ClrLib - NoSuchId", localization.Localize("NoSuchId"));
    }

    [Fact]
    public void MissingLocalizationFileGivesPrefixedIds()
    {
        using var dir = new FileSystem.TempDir();
        // With no localization file in the folder, every id, OK included, gets that prefix.
        Assert.Equal("ClrLib - OK", new ClrLibLocalizationWrapper(dir.Path).Localize("OK"));
    }
}
