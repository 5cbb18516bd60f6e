/*
 * Declares a file save dialog that is IDisposable. Filters can be added with ids, and
 * FilterIndexId reports the id of the chosen filter.
 */
using System;
using System.Windows.Forms;

namespace ClrLib.Interfaces
{
    public interface IWeldavikSaveFileDialog : IDisposable
    {
        bool AddExtension { get; set; }
        string DefaultExt { get; set; }
        string Filter { get; set; }
        int FilterIndex { set; get; }
        string FileName { get; set; }
        string InitialDirectory { get; set; }
        string Title { get; set; }

        void InitFiltersWithId();
        void AddFilterWithId(string filter, string id);
        string FilterIndexId { get; }

        DialogResult ShowDialog();
    }
}
