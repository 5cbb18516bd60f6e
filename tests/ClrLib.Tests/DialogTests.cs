/*
 * Exercises the library's dialogs and UI helpers: ProxyDialog and InputBox hand back typed text
 * through OK, the Weldavik file and folder dialogs report the chosen paths and the id of the
 * chosen filter, ProgressBarUi runs an IProgressBarController to its end, WeldavikUIStore keeps
 * values and form placement in a file, and WeldavikResourceManager replaces control texts that are
 * resource keys. Every fact runs its work through Ui.Run.
 */
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using ClrLib;
using ClrLib.Controls;
using ClrLib.Interfaces;
using ClrLib.Localization;
using ClrLib.OS;
using ClrLib.System_wrappers;
using Xunit;

public class DialogTests
{
    /// <summary>
    /// Created once for the class from the test's base directory and handed to both ProxyDialog and
    /// InputBox.
    /// </summary>
    private static readonly ClrLibLocalizationWrapper s_localization = new ClrLibLocalizationWrapper(AppDomain.CurrentDomain.BaseDirectory);

    [Fact]
    public void ProxyDialogTakesCredentialsOnOk()
    {
        Ui.Run(() =>
        {
            using var dialog = new ProxyDialog(s_localization) { Username = "old" };
            var result = Ui.ShowDialog(dialog, form =>
            {
                Assert.Equal("Proxy authentication", form.Text);
                Assert.Equal("User name:", Ui.Find<Label>(form, "lbUsername").Text);
                Assert.Equal("Cancel", Ui.Find<Button>(form, "btCancel").Text);
                Ui.Find<TextBox>(form, "tbUsername").Text = "alice";
                Ui.Find<TextBox>(form, "tbPassword").Text = "secret";
                Ui.Find<Button>(form, "btOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("alice", dialog.Username);
            Assert.Equal("secret", dialog.Password);

            // The same instance can be shown again after closing; Cancel gives
            // DialogResult.Cancel.
            Assert.Equal(DialogResult.Cancel, Ui.ShowDialog(dialog, form => Ui.Find<Button>(form, "btCancel").PerformClick()));
        });
    }

    [Fact]
    public void InputBoxGivesTheTypedTextOnOk()
    {
        Ui.Run(() =>
        {
            using var box = new InputBox("Name of the copy:", "Copy", s_localization, "Plan 1");
            var result = Ui.ShowDialog(box, form =>
            {
                Assert.Equal("Copy", form.Text);
                Assert.Equal("Name of the copy:", Ui.Find<Label>(form, "m_label").Text);
                Assert.Equal("Plan 1", Ui.Find<TextBox>(form, "m_textbox").Text);
                Ui.Find<TextBox>(form, "m_textbox").Text = "Plan 2";
                Ui.Find<Button>(form, "m_bnOk").PerformClick();
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Plan 2", box.sInputText);

            using var cancelled = new InputBox("x", "y", s_localization);
            Assert.Equal(DialogResult.Cancel, Ui.ShowDialog(cancelled, form => Ui.Find<Button>(form, "m_bnCancel").PerformClick()));
            // The button is read after the dialog has closed, from the instance that is not yet
            // disposed.
            Assert.Equal("Cancel", Ui.Find<Button>(cancelled, "m_bnCancel").Text);
        });
    }

    [Fact]
    public void FileDialogsGiveTheChosenFilesAndTheIdOfTheChosenFilter()
    {
        Ui.Run(() =>
        {
            using var dir = new FileSystem.TempDir();
            File.WriteAllText(Path.Combine(dir.Path, "plan.txt"), "");
            using var save = new WeldavikSaveFileDialog { InitialDirectory = dir.Path, Title = "Export" };
            // FilterIndexId is null until filters with ids exist.
            Assert.Null(save.FilterIndexId);
            // InitFiltersWithId starts the filter list; each AddFilterWithId appends its
            // description and pattern to Filter and keeps the id, so picking the CSV filter makes
            // FilterIndexId give "csv".
            save.InitFiltersWithId();
            save.AddFilterWithId("Text|*.txt", "text");
            save.AddFilterWithId("CSV|*.csv", "csv");
            Assert.Equal("Text|*.txt|CSV|*.csv", save.Filter);

            Ui.AnswerCommonDialog("Save", "list.csv", 1);
            Assert.Equal(DialogResult.OK, save.ShowDialog());
            Assert.Equal("csv", save.FilterIndexId);
            // The typed name is joined to InitialDirectory.
            Assert.Equal(Path.Combine(dir.Path, "list.csv"), save.FileName);

            using var open = new WeldavikOpenFileDialog { InitialDirectory = dir.Path, Filter = "Text|*.txt" };
            Ui.AnswerCommonDialog("Open", "plan.txt");
            Assert.Equal(DialogResult.OK, open.ShowDialog());
            Assert.Equal(new[] { Path.Combine(dir.Path, "plan.txt") }, open.FileNames);

            using var folder = new WeldavikFolderBrowserDialog { SelectedPath = dir.Path };
            Ui.AnswerCommonDialog("OK");
            Assert.Equal(DialogResult.OK, folder.ShowDialog());
            Assert.Equal(dir.Path, folder.SelectedPath);
            Ui.AnswerCommonDialog("Cancel");
            // The open dialog is reused for a cancelled run.
            Assert.Equal(DialogResult.Cancel, open.ShowDialog());
        });
    }

    /// <summary>
    /// Controller with three steps that records each call in order; with FailsAtSecondStep set, the
    /// second vDoWorkStep throws before counting, so NrStepsDone stays at 1.
    /// </summary>
    private class Steps : IProgressBarController
    {
        public readonly List<string> Calls = new List<string>();
        public bool FailsAtSecondStep;
        public int NrStepsTotal => 3;
        public int NrStepsDone { get; private set; }
        public void vDoPreWork() => Calls.Add("pre");
        public void vDoWorkStep()
        {
            if (FailsAtSecondStep && NrStepsDone == 1) throw new IOException("disk full");
            Calls.Add("step");
            NrStepsDone++;
        }
        public void vDoPostWork() => Calls.Add("post");
        /// <summary>
        /// Returns the status text for the step index passed in.
        /// </summary>
        public string sGetTextStep(int indexCurrentWorkPiece) => "Step " + indexCurrentWorkPiece;
    }

    [Fact]
    public void ProgressDialogRunsTheControllersStepsAndClosesItself()
    {
        Ui.Run(() =>
        {
            var steps = new Steps();
            using var progress = new ProgressBarUi("Updating") { Controller = steps };
            Assert.Equal(DialogResult.OK, progress.ShowDialog());
            Assert.Equal(new[] { "pre", "step", "step", "step", "post" }, steps.Calls);
            // The label ends on the text for index 2 and the bar on 3, the controller's
            // NrStepsTotal.
            Assert.Equal("Step 2", Ui.Find<Label>(progress, "lbStatus").Text);
            Assert.Equal(3, Ui.Find<ProgressBar>(progress, "pbProgress").Value);
            Assert.Equal("Updating", progress.Text);

            // A step that throws ends the work: no post-work, and the dialog does not report OK.
            var failing = new Steps { FailsAtSecondStep = true };
            using var stopped = new ProgressBarUi("Updating") { Controller = failing };
            Assert.Equal(DialogResult.Abort, stopped.ShowDialog());
            Assert.Equal(new[] { "pre", "step" }, failing.Calls);
        });
    }

    [Fact]
    public void UiStoreKeepsValuesAndFormPlacementAcrossSaves()
    {
        Ui.Run(() =>
        {
            using var dir = new FileSystem.TempDir();
            // The store keeps its file in the given folder; a key never set returns the default
            // passed to Get.
            var store = new WeldavikUIStore(dir.Path);
            Assert.Equal("none", store.Get("last", "none"));
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(40, 30), Size = new System.Drawing.Size(320, 240) })
            {
                // SetFormData records position and size under keys made from the form's type name,
                // as the Location key set further down shows.
                store.SetFormData(form);
            }
            store.Set("last", "plan 7");
            // Save writes the values, so a new store on the same folder reads them back.
            store.Save();

            var reloaded = new WeldavikUIStore(dir.Path);
            Assert.Equal("plan 7", reloaded.Get("last", "none"));
            // A form that Windows Forms would centre opens where it was stored.
            using var again = new Form { StartPosition = FormStartPosition.CenterScreen };
            reloaded.LoadFormData(again);
            again.Show();
            Assert.Equal(new System.Drawing.Rectangle(40, 30, 320, 240), again.Bounds);
            again.Close();

            // A stored location far off every screen is not applied, and the form keeps the
            // location it was given.
            reloaded.Set(typeof(Form).FullName + "Location", new System.Drawing.Point(-1000, 5));
            using var offScreen = new Form { StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(7, 8) };
            reloaded.LoadFormData(offScreen);
            Assert.Equal(new System.Drawing.Point(7, 8), offScreen.Location);

            // A file cut short gives an empty store; values of other types, such as a Version
            // or a list, come back.
            string file = Path.Combine(dir.Path, "moduistore.dat");
            byte[] saved = File.ReadAllBytes(file);
            File.WriteAllBytes(file, saved.Take(saved.Length / 2).ToArray());
            Assert.Equal("none", new WeldavikUIStore(dir.Path).Get("last", "none"));
            using (var stream = File.Create(file))
            {
                // Written with BinaryFormatter as a dictionary of names to values, a file the
                // store reads back.
                new BinaryFormatter().Serialize(stream, new Dictionary<string, object> { { "last", new Version(1, 2) }, { "recent", new List<string> { "Plan 5" } } });
            }
            var withVersion = new WeldavikUIStore(dir.Path);
            Assert.Equal(new Version(1, 2), withVersion.Get("last", "none"));
            Assert.Equal(new List<string> { "Plan 5" }, withVersion.Get("recent", null));
        });
    }

    [Fact]
    public void ResourceTextsFillAFormsControlsHeadersAndMenus()
    {
        Ui.Run(() =>
        {
            using var dir = new FileSystem.TempDir();
            using (var writer = new ResourceWriter(Path.Combine(dir.Path, "Texts.resources")))
            {
                writer.AddResource("TITLE", "Project");
                writer.AddResource("SAVE", "Save");
                writer.AddResource("COLUMN", "Name");
                writer.AddResource("DELETE", "Delete");
                // The resource holds a backslash followed by n, not a line break; sGetString turns
                // that pair into Environment.NewLine.
                writer.AddResource("MULTI", "one\\ntwo");
                // %s marks where sGetString puts its extra argument, giving "Hello Ann!".
                writer.AddResource("HELLO", "Hello %s!");
                writer.AddResource("DATA", new MemoryStream(new byte[] { 7, 8 }));
            }
            ResourceManager resources = ResourceManager.CreateFileBasedResourceManager("Texts", dir.Path, null);
            var manager = new WeldavikResourceManager(resources);

            using var form = new Form { Text = "TITLE" };
            var panel = new Panel();
            panel.Controls.Add(new Button { Name = "save", Text = "SAVE" });
            var grid = new DataGridView { Name = "grid" };
            grid.Columns.Add("c", "COLUMN");
            grid.ContextMenuStrip = new ContextMenuStrip();
            grid.ContextMenuStrip.Items.Add("DELETE");
            form.Controls.Add(panel);
            form.Controls.Add(grid);
            form.Controls.Add(new Label { Name = "plain", Text = "unknown" });
            // vPopulateFormTexts reaches into nested containers (the button inside the panel),
            // grid column headers and the grid's context menu, replaces each text that is a
            // resource key, and leaves other texts, such as "unknown", as they are.
            manager.vPopulateFormTexts(form);

            Assert.Equal("Project", form.Text);
            Assert.Equal("Save", Ui.Find<Button>(form, "save").Text);
            Assert.Equal("Name", grid.Columns[0].HeaderText);
            Assert.Equal("Delete", grid.ContextMenuStrip.Items[0].Text);
            Assert.Equal("unknown", Ui.Find<Label>(form, "plain").Text);
            Assert.Equal("one" + Environment.NewLine + "two", manager.sGetString("MULTI"));
            Assert.Equal("Hello Ann!", manager.sGetString("HELLO", "Ann"));
            // Unknown keys give an empty string, with or without an argument, and a manager made
            // without resources gives empty strings too.
            Assert.Equal("", manager.sGetString("NONE"));
            Assert.Equal("", manager.sGetString("NONE", "Ann"));
            // A non-string resource comes back through GetStream; the two bytes written give a
            // stream of length 2.
            Assert.Equal(2, manager.GetStream("DATA").Length);
            Assert.Equal("", new WeldavikResourceManager().sGetString("TITLE"));
        });
    }
}
