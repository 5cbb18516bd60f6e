/*
 * Declares a folder picker with a preset path and a new-folder button option.
 */
using System.Windows.Forms;

namespace ClrLib.Interfaces
{
    public interface IWeldavikFolderBrowserDialog
    {
        string SelectedPath { get; set; }
        bool ShowNewFolderButton { get; set; }
        DialogResult ShowDialog();
    }
}
