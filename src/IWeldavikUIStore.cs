/*
 * Declares a keyed store for UI state and for Windows Forms form data and WPF window data,
 * persisted through Save.
 */
using System.Windows.Forms;

namespace ClrLib
{
    public interface IWeldavikUIStore
    {
        void Save();

        void Set(string sKey, object obj);

        object Get(string sKey, object defaultObj);

        void SetFormData(Form form);

        void LoadFormData(Form form);

        void SetWindowData(System.Windows.Window window);

        bool LoadWindowData(System.Windows.Window window);
    }
}
