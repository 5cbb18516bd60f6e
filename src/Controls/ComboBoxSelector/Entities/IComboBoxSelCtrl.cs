/*
 * Declares a combo box item source with a bindable list and save calls.
 */
using System.ComponentModel;

namespace ClrLib.Controls.ComboBoxSelector.Entities
{
    public interface IComboBoxSelCtrl
    {
        BindingList<string> Items { get; set; }

        void save();

        void saveItem( string item );

    }
}
