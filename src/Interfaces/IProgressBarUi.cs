/*
 * Declares a modal progress dialog driven by a settable controller.
 */
using System.Windows.Forms;

namespace ClrLib.Interfaces
{
    public interface IProgressBarUi
    {
        IProgressBarController Controller { get; set; }
        DialogResult ShowDialog();
    }
}
