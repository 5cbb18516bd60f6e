/*
 * Declares three message box Show overloads; each one adds caption and buttons, then an icon.
 */
using System.Windows.Forms;

namespace ClrLib.System_wrappers
{
    public interface IWeldavikMessageBox
    {
        DialogResult Show( string message );
        DialogResult Show( string message, string caption, MessageBoxButtons buttons );
        DialogResult Show( string message , string caption, MessageBoxButtons buttons, MessageBoxIcon icon );
    }
}
