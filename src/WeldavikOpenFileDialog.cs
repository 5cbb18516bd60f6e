using ClrLib.Interfaces;

namespace ClrLib;

public class WeldavikOpenFileDialog : IWeldavikOpenFileDialog, IDisposable
{
    private OpenFileDialog m_sfd = new OpenFileDialog();

    public virtual string DefaultExt { get => m_sfd.DefaultExt; set => m_sfd.DefaultExt = value; }
    public virtual string Filter { get => m_sfd.Filter; set => m_sfd.Filter = value; }
    public virtual string FileName { get => m_sfd.FileName; set => m_sfd.FileName = value; }
    /// <summary>
    /// Builds a new list on every read, so changes to it never reach the dialog.
    /// </summary>
    public virtual IList<string> FileNames => m_sfd.FileNames.ToList();
    public virtual string InitialDirectory { get => m_sfd.InitialDirectory; set => m_sfd.InitialDirectory = value; }
    public bool Multiselect { get => m_sfd.Multiselect; set => m_sfd.Multiselect = value; }
    public bool AddExtension { get => m_sfd.AddExtension; set => m_sfd.AddExtension = value; }
    public string Title { get => m_sfd.Title; set => m_sfd.Title = value; }

    /// <summary>
    /// Passes false, so the finalizer never disposes the wrapped dialog; only an explicit Dispose
    /// releases it.
    /// </summary>
    ~WeldavikOpenFileDialog()
    {
        Dispose(false);
    }

    public virtual DialogResult ShowDialog()
    {
        return m_sfd.ShowDialog();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing && m_sfd != null)
        {
            m_sfd.Dispose();
            // Clearing the field makes repeated Dispose calls no-ops, but every property then
            // throws NullReferenceException.
            m_sfd = null;
        }
    }
}
