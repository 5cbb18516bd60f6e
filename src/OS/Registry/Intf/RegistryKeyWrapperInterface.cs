/*
 * Declares a registry key wrapper whose subkey calls return wrappers again, so navigation stays
 * behind the interface.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace ClrLib.OS.Registry.Intf
{
	public interface RegistryKeyWrapperInterface
	{
        RegistryKeyWrapperInterface OpenSubKey(string keyName, RegistryKeyPermissionCheck permCheck);
        RegistryKeyWrapperInterface CreateSubKey(string keyName, RegistryKeyPermissionCheck permCheck);
        void SetValue(string name, object value);
		IList<string> GetSubKeyNames();
    }
}
