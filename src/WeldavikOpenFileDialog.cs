/*
 * Wraps a WinForms OpenFileDialog behind IWeldavikOpenFileDialog, forwarding each property and
 * ShowDialog to the single instance it owns, which Dispose releases.
 */
using ClrLib.Interfaces;

namespace ClrLib;

public class WeldavikOpenFileDialog : IWeldavikOpenFileDialog, IDisposable
{
    private OpenFileDialog m_ofd = new OpenFileDialog();

    public virtual string DefaultExt { get => m_ofd.DefaultExt; set => m_ofd.DefaultExt = value; }
    public virtual string Filter { get => m_ofd.Filter; set => m_ofd.Filter = value; }
    public virtual string FileName { get => m_ofd.FileName; set => m_ofd.FileName = value; }
    /// <summary>
    /// Builds a new list from the dialog's array on every read, so changes to the returned list do
    /// not reach the dialog.
    /// </summary>
    public virtual IList<string> FileNames => m_ofd.FileNames.ToList();
    public virtual string InitialDirectory { get => m_ofd.InitialDirectory; set => m_ofd.InitialDirectory = value; }
    public bool Multiselect { get => m_ofd.Multiselect; set => m_ofd.Multiselect = value; }
    public bool AddExtension { get => m_ofd.AddExtension; set => m_ofd.AddExtension = value; }
    public string Title { get => m_ofd.Title; set => m_ofd.Title = value; }

    ~WeldavikOpenFileDialog()
    {
        Dispose(false);
    }

    public virtual DialogResult ShowDialog()
    {
        return m_ofd.ShowDialog();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Nulling the field makes a second Dispose call do nothing; the finalizer path (disposing
        // false) leaves the managed dialog untouched.
        if (disposing && m_ofd != null)
        {
            m_ofd.Dispose();
            m_ofd = null;
        }
    }
}
