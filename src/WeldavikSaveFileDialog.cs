/*
 * Wraps a WinForms SaveFileDialog and adds a list pairing each filter with an id, so after the
 * user picks a filter the caller can read its id instead of a position. InitFiltersWithId must run
 * before AddFilterWithId, which rebuilds Filter from all pairs each time.
 */
using ClrLib.Interfaces;

namespace ClrLib;

public class WeldavikSaveFileDialog : IWeldavikSaveFileDialog, IDisposable
{
    private SaveFileDialog m_sfd = new SaveFileDialog();
    private List<Tuple<string, string>> m_filtersWithId;
    public bool AddExtension { get => m_sfd.AddExtension; set => m_sfd.AddExtension = value; }
    public virtual string DefaultExt { get => m_sfd.DefaultExt; set => m_sfd.DefaultExt = value; }
    public virtual string Filter { get => m_sfd.Filter; set => m_sfd.Filter = value; }
    public virtual int FilterIndex { get => m_sfd.FilterIndex; set => m_sfd.FilterIndex = value; }
    public virtual string FileName { get => m_sfd.FileName; set => m_sfd.FileName = value; }
    public virtual string InitialDirectory { get => m_sfd.InitialDirectory; set => m_sfd.InitialDirectory = value; }
    public string Title { get => m_sfd.Title; set => m_sfd.Title = value; }

    public void InitFiltersWithId()
    {
        m_filtersWithId = new List<Tuple<string, string>>();
    }
    public void AddFilterWithId(string filter, string id)
    {
        m_filtersWithId.Add(new Tuple<string, string>(filter, id));
        // Entries are joined with '|'; for example the pairs ("Text|*.txt", "txt") and ("All|*.*",
        // "all") give "Text|*.txt|All|*.*".
        Filter = string.Join("|", m_filtersWithId.Select(f => f.Item1));
    }
    public virtual string FilterIndexId
    {
        get
        {
            try
            {
                // FilterIndex is one-based, so index 2 maps to the second pair; an out-of-range
                // index or a list never initialized yields null through the catch.
                return m_filtersWithId[FilterIndex - 1].Item2;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    ~WeldavikSaveFileDialog()
    {
        Dispose(false);
    }

    public virtual DialogResult ShowDialog() =>  m_sfd.ShowDialog();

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
            m_sfd = null;
        }
    }
}
