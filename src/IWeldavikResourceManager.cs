/*
 * Declares resource lookup: raw streams by name, strings by key with an optional argument, and
 * filling a control's texts.
 */
using System.IO;
using System.Windows.Forms;

namespace ClrLib
{
    public interface IWeldavikResourceManager
    {
        UnmanagedMemoryStream GetStream(string name);

        string sGetString(string key);

        string sGetString(string key, string arg);

        void vPopulateFormTexts(Control control);
    }
}
