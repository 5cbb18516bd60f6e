/*
 * Windows Forms tests, each run through Ui.Run on its single STA thread. The first builds an
 * ExtendedTreeView in a shown form and checks its search field, result list and history of
 * selected nodes. The second steps TreeViewHelper's text search through a tree. The last checks
 * ControlHelpers' text collection and that a SelectTextBox selects all its text when it gets
 * focus. Nodes carry a short Name, used with Nodes.Find to pick and check them, while searches
 * match their longer Text.
 */
using System.Windows.Forms;
using ClrLib;
using ClrLib.Controls;
using Navigator;
using Xunit;

public class TreeTests
{
    private static TreeNode Node(string name, string text, params TreeNode[] children)
    {
        var node = new TreeNode(text, children) { Name = name };
        return node;
    }

    [Fact]
    public void NavigatorSearchesJumpsToTheFoundNodeAndGoesBackAndForward()
    {
        Ui.Run(() =>
        {
            using var form = new Form();
            var navigator = new ExtendedTreeView { Dock = DockStyle.Fill };
            form.Controls.Add(navigator);
            TreeView tree = navigator.Tree();
            tree.Nodes.Add(Node("B1", "B1 Building", Node("K1", "K1 Kitchen"), Node("K2", "K2 Kitchen store"), Node("L1", "L1 Living room")));
            form.Show();

            // Setting the text runs the search: matching ignores case and lists the matching node
            // texts in tree order, with no entry selected.
            navigator.SearchField().Text = "kitchen";
            Assert.Equal(new[] { "K1 Kitchen", "K2 Kitchen store" }, navigator.SearchResult().Items.Cast<string>());
            Assert.Equal(-1, navigator.SearchResult().SelectedIndex);
            navigator.ClearNavigateList();
            // The first match, L1, gets selected in the tree, which starts the history after it
            // was cleared.
            navigator.vSearchFieldSetAndSelectFirstFound("living");
            Assert.Equal("L1", tree.SelectedNode.Name);

            // The history now reads L1, K2, B1, so two steps back reach L1, the start, where Prev
            // is disabled.
            tree.SelectedNode = tree.Nodes.Find("K2", true)[0];
            tree.SelectedNode = tree.Nodes.Find("B1", true)[0];
            Assert.False(navigator.boCanGoForward());
            Ui.Find<Button>(navigator, "m_bnPrev").PerformClick();
            Ui.Find<Button>(navigator, "m_bnPrev").PerformClick();
            Assert.Equal("L1", tree.SelectedNode.Name);
            Assert.False(navigator.boCanGoBackward());
            Assert.False(Ui.Find<Button>(navigator, "m_bnPrev").Enabled);
            Ui.Find<Button>(navigator, "m_bnNext").PerformClick();
            Assert.Equal("K2", tree.SelectedNode.Name);

            // Choosing a new node while K2 is current drops the forward entry B1 from the history.
            tree.SelectedNode = tree.Nodes.Find("K1", true)[0];
            Assert.False(navigator.boCanGoForward());
            navigator.GoBackward();
            Assert.Equal("K2", tree.SelectedNode.Name);
            navigator.ClearNavigateList();
            Assert.False(navigator.boCanGoBackward());

            // Typing in the search field keeps the node and the way back.
            tree.SelectedNode = tree.Nodes.Find("K1", true)[0];
            tree.SelectedNode = tree.Nodes.Find("B1", true)[0];
            navigator.SearchField().Text = "room";
            Assert.Equal("B1", tree.SelectedNode.Name);
            navigator.GoBackward();
            Assert.Equal("K1", tree.SelectedNode.Name);
            Assert.True(navigator.boCanGoForward());

            var searched = new List<string>();
            // Once a TextSearch handler is attached, each text change raises it, and the result
            // list still shows the earlier "room" match, not K2's "store".
            navigator.TextSearch += (sender, e) => searched.Add(navigator.SearchField().Text);
            navigator.SearchField().Text = "store";
            Assert.Equal(new[] { "store" }, searched);
            Assert.Equal(new[] { "L1 Living room" }, navigator.SearchResult().Items.Cast<string>());
            form.Close();
        });
    }

    [Fact]
    public void TreeSearchStepsToTheNextNodeWithTheText()
    {
        Ui.Run(() =>
        {
            using var tree = new TreeView();
            tree.Nodes.Add(Node("a", "Pipes", Node("b", "Copper pipe"), Node("c", "Steel")));
            tree.Nodes.Add(Node("d", "Pipe bends"));

            // A null start node searches from the top, ignoring case; the search goes depth first,
            // from Pipes to its child Copper pipe to the next root Pipe bends, skipping Steel.
            TreeViewHelper.vSelectNodeWithText(tree, null, "PIPE");
            Assert.Equal("a", tree.SelectedNode.Name);
            TreeViewHelper.vSelectNodeWithText(tree, tree.SelectedNode, "pipe");
            Assert.Equal("b", tree.SelectedNode.Name);
            TreeViewHelper.vSelectNodeWithText(tree, tree.SelectedNode, "pipe");
            Assert.Equal("d", tree.SelectedNode.Name);
            // No match follows Pipe bends, so the selection is cleared, not wrapped back to the
            // top.
            TreeViewHelper.vSelectNodeWithText(tree, tree.SelectedNode, "pipe");
            Assert.Null(tree.SelectedNode);
        });
    }

    [Fact]
    public void ControlHelpersCollectTextsAndASelectTextBoxSelectsAllOnEnter()
    {
        Ui.Run(() =>
        {
            using var form = new Form();
            // The empty panel text and the empty text box are left out of the texts, and nested
            // texts come before their parent's.
            var panel = new Panel { Text = "" };
            var inner = new GroupBox { Text = "Group" };
            inner.Controls.Add(new Label { Text = "Deep" });
            panel.Controls.Add(inner);
            var box = new SelectTextBox { Text = "select me", Top = 100 };
            var other = new TextBox { Top = 150 };
            form.Controls.Add(panel);
            form.Controls.Add(box);
            form.Controls.Add(other);

            Assert.Equal(new[] { "Deep", "Group", "select me" }, ControlHelpers.getAllTexts(form));
            // Controls below the panel come back innermost first, and the panel itself isn't
            // included.
            Assert.Equal(new[] { "Label", "GroupBox" }, ControlHelpers.GetAllTextBoxControls(panel).Select(c => c.GetType().Name));

            form.Show();
            // Focusing the other box first lets focusing box raise its Enter, and DoEvents
            // processes the focus messages before the check.
            other.Focus();
            box.SelectionLength = 0;
            box.Focus();
            Application.DoEvents();
            Assert.Equal(box.Text.Length, box.SelectionLength);
            form.Close();
        });
    }
}
