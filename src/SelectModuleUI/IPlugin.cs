/*
 * Declares a late-bound plugin whose methods are invoked by name with an object array.
 */
using System;
using System.Windows.Forms;

namespace ClrLib.SelectModuleUI
{
    public interface IPlugin
    {
        object Interface { get; set; }

        object Invoke( string sMethod, object[] arguments );

        String Name { get; }
        Plugin.TypeEnum Type { get; set; }
    }
}
