/*
 * Drives the content-mapper and browser-mapper dialogs through their real controls, found by name,
 * with Catalog standing in for the caller, and tests the filter tree and the HTML link parser on
 * their own. Ui.ShowDialog hands its callback the open form and returns the dialog result; drags
 * are simulated by calling the protected drag handlers of Control through reflection. Catalog
 * records imports, checked links, accepted items and saved nodes, so each test can check
 * afterwards what the dialog handed back.
 */
using System.Reflection;
using System.Windows.Forms;
using ClrLib;
using ClrLib.ContentMapper;
using ClrLib.Controls;
using ClrLib.Controls.ContentMapper.Entities;
using ClrLib.Localization;
using ClrLib.OS;
using ClrLib.Util;
using Xunit;

public class MapperTests
{
    /// <summary>
    /// One localization wrapper, built from the test binaries' folder, serves all dialogs.
    /// </summary>
    private static readonly ClrLibLocalizationWrapper s_localization = new ClrLibLocalizationWrapper(AppDomain.CurrentDomain.BaseDirectory);

    /// <summary>
    /// The caller's part of the mapper dialogs: a filter tree with products on its root, and a
    /// record of what the dialogs hand back.
    /// </summary>
    private class Catalog : IContentMapperCtrl
    {
        /// <summary>
        /// Accepted, CheckedLinks, SavedNodes and ImportedFile record what the dialogs hand to the
        /// caller.
        /// </summary>
        public readonly List<object> Accepted = new List<object>();
        public readonly List<string> CheckedLinks = new List<string>();
        public TreeNodeCollection SavedNodes;
        public string ImportedFile;

        public ITreeViewSerializer TvXmlSerializer { get; set; }
        public IContent SelectedContent { get; set; }
        public bool boLastFilterNodeIsTag => false;
        public bool boHideExtraData => false;
        /// <summary>
        /// The three paths share the root "Catalog", so the root gets the children Pipes and
        /// Fittings.
        /// </summary>
        public string[] GetFilter() => new[] { "Catalog;Pipes;Copper", "Catalog;Pipes;Steel", "Catalog;Fittings" };
        /// <summary>
        /// Only the root node gets a product list, so the grid starts with all three products and
        /// every other node starts with a null Tag.
        /// </summary>
        public void vSetContentOnTreeNodes(TreeNodeCollection treeNodeCollection, Stream xmlStream) =>
            treeNodeCollection[0].Tag = new List<IContent> { new Content("P1", "1", "Copper pipe", "Acme"), new Content("P2", "2", "Steel pipe", "Bolt"), new Content("F1", "3", "Bend 90", "Acme") };
        public List<IContent> ImportContents(string sPathToImportFile)
        {
            ImportedFile = sPathToImportFile;
            return new List<IContent> { new Content("V1", "4", "Valve", "Acme") };
        }
        public string sGetPreviewPath(IContent content) => "";
        /// <summary>
        /// Every link asked about is recorded, and only one ending in "/product/1" is accepted.
        /// </summary>
        public bool bEvalLink(string contentUrl)
        {
            CheckedLinks.Add(contentUrl);
            return contentUrl.EndsWith("/product/1");
        }
        public void vAccept(IContent content) => Accepted.Add(content);
        public void vAccept(string contentUrl) => Accepted.Add(contentUrl);
        public void vSaveTreeNodes(TreeNodeCollection treeNodeCollection) => SavedNodes = treeNodeCollection;
        public void vSaveTreeNodes(TreeNodeCollection treeNodeCollection, IMappingFile sExportFile) { }
        public bool boSupportImport() => true;
        public Dictionary<string, string> GetImportedFileInfo() => new Dictionary<string, string>();
        public void ExportToArd(TreeNodeCollection treeNodeCollection, string sExportFileName) { }
        public void ExtendContentWithSpecificData(List<IContent> contentToExtend, int dCommand) { }
    }

    /// <summary>
    /// Reads the sId of each row's bound item in display order.
    /// </summary>
    private static string[] Shown(DataGridView grid) => grid.Rows.Cast<DataGridViewRow>().Select(row => ((IContent)row.DataBoundItem).sId).ToArray();

    /// <summary>
    /// The selection is cleared first, so grid.SelectedRows holds just the given rows.
    /// </summary>
    private static void Select(DataGridView grid, params int[] rows)
    {
        grid.ClearSelection();
        foreach (int row in rows)
        {
            grid.Rows[row].Selected = true;
        }
    }

    /// <summary>
    /// Drags the selected rows of the node shown onto the given node: the user presses on the rows
    /// and lets go over the node.
    /// </summary>
    private static void DragSelectedRowsOnto(Form form, TreeView tree, DataGridView grid, TreeNode node)
    {
        // The dialog keeps the node the rows come from in the private m_sourceNode; with no mouse
        // press here, the test sets it to the selected node.
        typeof(ContentMapperUI).GetField("m_sourceNode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, tree.SelectedNode);
        // The drop point is in screen coordinates, two pixels inside the node's bounds, so the
        // tree's hit test lands on that node.
        System.Drawing.Point target = tree.PointToScreen(new System.Drawing.Point(node.Bounds.X + 2, node.Bounds.Y + 2));
        var drop = new DragEventArgs(new DataObject(grid.SelectedRows), 0, target.X, target.Y, DragDropEffects.Move, DragDropEffects.Move);
        typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { drop });
    }

    [Fact]
    public void ContentMapperSearchesImportsMovesRemovesAndAcceptsProducts()
    {
        Ui.Run(() =>
        {
            using var dir = new FileSystem.TempDir();
            var catalog = new Catalog();
            // The third argument is shown in the m_lbExtraData label, and the UI store writes
            // moduistore.dat into the temporary folder, as checked at the end.
            using var mapper = new ContentMapperUI(s_localization, new WeldavikUIStore(dir.Path), "Maker") { ContentMapperCtrl = catalog, ImportFileFilter = "CSV|*.csv" };
            // The file only has to exist for the Open dialog; just its path is handed to
            // ImportContents.
            File.WriteAllText(Path.Combine(dir.Path, "more.csv"), "");

            var result = Ui.ShowDialog(mapper, form =>
            {
                var tree = Ui.Find<TreeView>(form, "m_tvFilter");
                var grid = Ui.Find<DataGridView>(form, "m_dgvContents");
                Assert.Equal("Product mapping", form.Text);
                Assert.Equal("Maker", Ui.Find<Label>(form, "m_lbExtraData").Text);
                Assert.Equal(new[] { "Pipes", "Fittings" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.Equal(new[] { "P1", "P2", "F1" }, Shown(grid));

                // Both search fields must match, regardless of case: only P1 has "pipe" in its
                // description and the wanted extra data, and clearing both fields brings back all
                // three.
                Ui.Find<TextBox>(form, "m_tbSearchDescription").Text = "pipe";
                Ui.Find<TextBox>(form, "m_tbSearchExtraData").Text = "acme";
                Ui.Find<Button>(form, "m_bnSearch").PerformClick();
                Assert.Equal(new[] { "P1" }, Shown(grid));
                Ui.Find<TextBox>(form, "m_tbSearchDescription").Text = "";
                Ui.Find<TextBox>(form, "m_tbSearchExtraData").Text = "";
                Ui.Find<Button>(form, "m_bnSearch").PerformClick();
                Assert.Equal(new[] { "P1", "P2", "F1" }, Shown(grid));

                // The answer for the next Open dialog is set up before the click that opens it,
                // since that dialog is modal.
                Ui.AnswerCommonDialog("Open", Path.Combine(dir.Path, "more.csv"));
                Ui.Find<Button>(form, "m_bnImport").PerformClick();
                Assert.Equal(Path.Combine(dir.Path, "more.csv"), catalog.ImportedFile);
                Assert.Equal(new[] { "P1", "P2", "F1", "V1" }, Shown(grid));

                TreeNode fittings = tree.Nodes[0].Nodes[1];
                // Rows 2 and 3 are F1 and V1; dropping them on Fittings moves them from the root's
                // list into a new list on Fittings' Tag and makes that node bold.
                Select(grid, 2, 3);
                DragSelectedRowsOnto(form, tree, grid, fittings);
                Assert.Equal(new[] { "P1", "P2" }, Shown(grid));
                Assert.Equal(new[] { "F1", "V1" }, ((List<IContent>)fittings.Tag).Select(c => c.sId).OrderBy(id => id));
                Assert.True(fittings.NodeFont.Bold);

                Select(grid, 1);
                // The first context-menu item removes the selected row, here P2.
                grid.ContextMenuStrip.Items[0].PerformClick();
                Assert.Equal(new[] { "P1" }, Shown(grid));

                // With P1 selected, OK hands it to vAccept(IContent), saves the tree through
                // vSaveTreeNodes and writes the UI store.
                Select(grid, 0);
                Ui.Find<Button>(form, "m_bnOK").PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("P1", ((IContent)catalog.Accepted.Single()).sId);
            // The saved collection is the dialog's own tree nodes, not a copy.
            Assert.Same(Ui.Find<TreeView>(mapper, "m_tvFilter").Nodes, catalog.SavedNodes);
            Assert.True(File.Exists(Path.Combine(dir.Path, "moduistore.dat")));
        });
    }

    [Fact]
    public void ContentMapperRemovesOnlyTheFoundRowAndKeepsRowsDroppedOnTheirOwnNode()
    {
        Ui.Run(() =>
        {
            using var dir = new FileSystem.TempDir();
            var catalog = new Catalog();
            using var mapper = new ContentMapperUI(s_localization, new WeldavikUIStore(dir.Path), "Maker") { ContentMapperCtrl = catalog };

            Ui.ShowDialog(mapper, form =>
            {
                var tree = Ui.Find<TreeView>(form, "m_tvFilter");
                var grid = Ui.Find<DataGridView>(form, "m_dgvContents");
                // Removing the one row found for "copper" takes only P1 off the root's list, and
                // the grid then shows the remaining P2 and F1.
                Ui.Find<TextBox>(form, "m_tbSearchDescription").Text = "copper";
                Ui.Find<Button>(form, "m_bnSearch").PerformClick();
                Select(grid, 0);
                grid.ContextMenuStrip.Items[0].PerformClick();
                Assert.Equal(new[] { "P2", "F1" }, Shown(grid));

                Select(grid, 0, 1);
                // Dropping rows on the node they came from leaves its list as it was.
                DragSelectedRowsOnto(form, tree, grid, tree.Nodes[0]);
                Assert.Equal(new[] { "P2", "F1" }, ((List<IContent>)tree.Nodes[0].Tag).Select(c => c.sId));

                // A drag from a node that has no list yet moves nothing.
                tree.SelectedNode = tree.Nodes[0].Nodes[1];
                DragSelectedRowsOnto(form, tree, grid, tree.Nodes[0]);
                Assert.Null(tree.Nodes[0].Nodes[1].Tag);
                // The form is closed without OK, yet the tree is still saved, as the count of the
                // root's two products afterwards shows.
                form.Close();
            });

            Assert.Equal(2, ((List<IContent>)catalog.SavedNodes[0].Tag).Count);
        });
    }

    [Fact]
    public void FilterTreeBuildsNodesFromPathsOrTagsTheirLastPart()
    {
        // The first part of each path becomes the root; with false every further part becomes a
        // node, and with true the last part is stored as the Tag of its parent instead, so
        // "A;F;G;H" gives F, then G with Tag "H".
        var tree = new FilterTree(new[] { "A;B;C", "A;B;D", "A;E" }, false);
        Assert.Equal("A", tree.Text);
        Assert.Equal(new[] { "B", "E" }, tree.Nodes.Cast<TreeNode>().Select(node => node.Name));
        Assert.Equal(new[] { "C", "D" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text));

        var tagged = new FilterTree(new[] { "A;B;C", "A;F;G;H" }, true);
        Assert.Empty(tagged.Nodes[0].Nodes);
        Assert.Equal("C", tagged.Nodes[0].Tag);
        Assert.Equal("H", tagged.Nodes[1].Nodes[0].Tag);
    }

    [Fact]
    public void BrowserMapperTakesOnlyCheckedCatalogLinksDroppedOnIt()
    {
        Ui.Run(() =>
        {
            using var dir = new FileSystem.TempDir();
            var catalog = new Catalog();
            // The start address passed in becomes the browser's webURL.
            using var browser = new BrowserMapperUI(s_localization, new WeldavikUIStore(dir.Path), "https://www.ausschreiben.de/start") { ContentMapperCtrl = catalog };
            Assert.Equal("Ausschreiben catalog", browser.Text);
            Assert.Equal("https://www.ausschreiben.de/start", browser.webURL.ToString());
            browser.Show();
            var dropZone = Ui.Find<Button>(browser, "bDragHere");
            MethodInfo onDragEnter = typeof(Control).GetMethod("OnDragEnter", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo onDragDrop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance);
            // Each drag offers the link as text, allows Copy or Move and starts with the effect
            // None.
            DragEventArgs Drag(string link) => new DragEventArgs(new DataObject(link), 0, 0, 0, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);

            // A link to another host is refused without reaching bEvalLink, which only ever sees
            // product/2; that link is refused by bEvalLink, and dropping it anyway accepts
            // nothing.
            var elsewhere = Drag("https://example.com/product/1");
            onDragEnter.Invoke(dropZone, new object[] { elsewhere });
            Assert.Equal(DragDropEffects.None, elsewhere.Effect);
            var unknown = Drag("https://www.ausschreiben.de/product/2");
            onDragEnter.Invoke(dropZone, new object[] { unknown });
            Assert.Equal(DragDropEffects.None, unknown.Effect);
            Assert.Equal(new[] { "https://www.ausschreiben.de/product/2" }, catalog.CheckedLinks);
            onDragDrop.Invoke(dropZone, new object[] { unknown });
            Assert.Empty(catalog.Accepted);

            // The link that bEvalLink accepts gets Copy, and dropping it passes the link string to
            // vAccept(string).
            var product = Drag("https://www.ausschreiben.de/product/1");
            onDragEnter.Invoke(dropZone, new object[] { product });
            Assert.Equal(DragDropEffects.Copy, product.Effect);
            // Mono's WebBrowser has no engine, so its Url stays null and reading it after the
            // hand-over fails here; on Windows the dialog then closes with OK.
            Record.Exception(() => onDragDrop.Invoke(dropZone, new object[] { product }));
            Assert.Equal(new object[] { "https://www.ausschreiben.de/product/1" }, catalog.Accepted);
        });
    }

    [Fact]
    public void HtmlLinksAreFoundWithAnyQuoting()
    {
        // href is found in a tags whatever the case and with double, single or no quotes, &amp; is
        // decoded, link tags are skipped and data-href is not taken for href.
        string html = "<p><A class=x HREF=\"https://a.example/1?x=1&amp;y=2\">one</A> <a href='/two'>2</a> <a name=n href=three>3</a> <link href=\"no.css\"></p>";
        Assert.Equal(new[] { "https://a.example/1?x=1&y=2", "/two", "three" }, new HtmlHelper().getLinks(html));
        Assert.Empty(new HtmlHelper().getLinks("<p>no links</p>"));
        Assert.Equal(new[] { "real-target.html" }, new HtmlHelper().getLinks("<a data-href=\"tracking.html\" href=\"real-target.html\">x</a>"));
    }
}
