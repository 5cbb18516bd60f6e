// Example: opens ClrLib's content mapper on a small catalog of its own and prints the product that
// the user accepts with OK.
using System.Windows.Forms;
using ClrLib;
using ClrLib.ContentMapper;
using ClrLib.Controls.ContentMapper.Entities;
using ClrLib.CSV.Impl;
using ClrLib.CSV.Intf;
using ClrLib.Localization;
using ClrLib.Util;

internal static class Program
{
    /// <summary>
    /// Windows Forms needs a single-threaded apartment on the thread that shows the dialog.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        string installDir = AppDomain.CurrentDomain.BaseDirectory;
        // The bundled product list is looked for beside the executable, and it is read only when
        // the mapper fills its tree.
        var catalog = new CsvCatalog(Path.Combine(installDir, "products.csv"));
        // The using declaration disposes the mapper when Main returns, after the dialog has
        // closed.
        using var mapper = new ContentMapperUI(new ClrLibLocalizationWrapper(installDir), new WeldavikUIStore(Path.GetTempPath()), "Producer")
        {
            ContentMapperCtrl = catalog,
            ImportFileFilter = "CSV files (*.csv)|*.csv"
        };

        // ShowDialog blocks until the dialog closes, so Accepted is read only after the mapper is
        // done with the catalog.
        if (mapper.ShowDialog() == DialogResult.OK)
        {
            Console.WriteLine($"Accepted: {catalog.Accepted.sId} {catalog.Accepted.sDescription} ({catalog.Accepted.sExtraData}, {catalog.Accepted.dPrice})");
        }
        else
        {
            Console.WriteLine("Nothing accepted.");
        }
    }
}

/// <summary>
/// The caller's part of the mapper: a filter tree with the bundled products on its root, and
/// imports of CSV files laid out as id;description;producer;price, read with CsvHandler.
/// </summary>
internal class CsvCatalog : IContentMapperCtrl
{
    private readonly string m_productsFile;

    public CsvCatalog(string productsFile)
    {
        m_productsFile = productsFile;
    }

    /// <summary>
    /// Stays null until the mapper calls vAccept with a content.
    /// </summary>
    public IContent Accepted { get; private set; }

    public ITreeViewSerializer TvXmlSerializer { get; set; }
    public IContent SelectedContent { get; set; }
    public bool boLastFilterNodeIsTag => false;
    public bool boHideExtraData => false;

    public string[] GetFilter() => new[] { "Catalog;Pipes;Copper", "Catalog;Pipes;Steel", "Catalog;Fittings" };

    public void vSetContentOnTreeNodes(TreeNodeCollection treeNodeCollection, Stream xmlStream)
    {
        // The xml stream is not read. On each call, the first node's Tag gets a fresh list from
        // the bundled file, so the collection needs at least one node.
        treeNodeCollection[0].Tag = ImportContents(m_productsFile);
    }

    public List<IContent> ImportContents(string sPathToImportFile)
    {
        var csv = new CsvHandler(';', '"', '#');
        csv.ReadCsvFile(sPathToImportFile);
        // Rows are brought to the four columns of the layout before indexes 0 to 3 are read below.
        csv.SetRowsToLength(4);
        var contents = new List<IContent>();
        foreach (CsvRowInterface row in csv.CsvRows)
        {
            decimal price = (decimal)WeldavikConversion.dParseDouble(row.GetAtIndex(3));
            // The second argument is a running number taken before the Add: the first row gets "1"
            // and the third gets "3".
            contents.Add(new Content(row.GetAtIndex(0), (contents.Count + 1).ToString(), row.GetAtIndex(1), row.GetAtIndex(2), "", price));
        }
        return contents;
    }

    public void vAccept(IContent content) => Accepted = content;
    /// <summary>
    /// Link-based accepting does nothing, and bEvalLink always answers false, so only content
    /// objects can be accepted.
    /// </summary>
    public void vAccept(string contentUrl) { }
    public bool bEvalLink(string contentUrl) => false;
    public string sGetPreviewPath(IContent content) => "";
    /// <summary>
    /// With import offered, ImportContents parses both the bundled list and any file passed to it
    /// in the same layout.
    /// </summary>
    public bool boSupportImport() => true;
    public void vSaveTreeNodes(TreeNodeCollection treeNodeCollection) { }
    public void vSaveTreeNodes(TreeNodeCollection treeNodeCollection, IMappingFile sExportFile) { }
    public Dictionary<string, string> GetImportedFileInfo() => new Dictionary<string, string>();
    public void ExportToArd(TreeNodeCollection treeNodeCollection, string sExportFileName) { }
    public void ExtendContentWithSpecificData(List<IContent> contentToExtend, int dCommand) { }
}
