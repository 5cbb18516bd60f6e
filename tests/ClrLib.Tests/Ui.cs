using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

/// <summary>
/// Runs window tests one after another on a single UI thread, as Windows Forms wants, and finds
/// a form's controls by name the way a user finds them by sight.
/// </summary>
internal static class Ui
{
    private static readonly BlockingCollection<Action> s_work = new BlockingCollection<Action>();

    static Ui()
    {
        // Mono's file dialogs open on the desktop folder, which a test machine need not have.
        Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.GetTempPath());
        var thread = new Thread(() =>
        {
            foreach (Action action in s_work.GetConsumingEnumerable())
            {
                action();
            }
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
    }

    public static void Run(Action action)
    {
        ExceptionDispatchInfo error = null;
        using var done = new ManualResetEventSlim();
        s_work.Add(() =>
        {
            try { action(); }
            catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
            finally { done.Set(); }
        });
        if (!done.Wait(TimeSpan.FromSeconds(60)))
        {
            throw new TimeoutException("The window test did not finish.");
        }
        error?.Throw();
    }

    public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

    /// <summary>
    /// Shows the form as a dialog and, once it is on screen, lets the test work it like a user;
    /// what the user part throws closes the form and is thrown here.
    /// </summary>
    public static DialogResult ShowDialog(Form form, Action<Form> user)
    {
        ExceptionDispatchInfo error = null;
        EventHandler shown = (sender, e) => form.BeginInvoke(new Action(() =>
        {
            try { user(form); }
            catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); form.Close(); }
        }));
        form.Shown += shown;
        try
        {
            DialogResult result = form.ShowDialog();
            error?.Throw();
            return result;
        }
        finally { form.Shown -= shown; }
    }

    /// <summary>
    /// Works the next file or folder dialog that opens like a user: picks the file type, types the
    /// name and presses the button with the given text.
    /// </summary>
    public static void AnswerCommonDialog(string button, string fileName = null, int fileType = -1)
    {
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm");
            if (dialog == null)
            {
                return;
            }
            timer.Dispose();
            List<ComboBox> combos = dialog.Controls.OfType<ComboBox>().Where(combo => combo.GetType() == typeof(ComboBox)).ToList();
            if (fileType >= 0)
            {
                combos.First(combo => combo.DropDownStyle == ComboBoxStyle.DropDownList).SelectedIndex = fileType;
            }
            if (fileName != null)
            {
                combos.First(combo => combo.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
            }
            dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
        };
        timer.Start();
    }
}
