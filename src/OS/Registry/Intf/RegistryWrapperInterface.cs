using System.Collections.Generic;
using Microsoft.Win32;

namespace ClrLib.OS.Registry.Intf
{
	/// <summary>
	/// Registry access that can read from both the 64-bit and the 32-bit views.
	/// </summary>
	public interface RegistryWrapperInterface
	{
		RegistryKeyWrapperInterface CurrentUser { get; }

		/// <summary>
		/// Returns defaultValue when the value is missing.
		/// </summary>
		object GetValue(string keyName, string valueName, object defaultValue);
		
		/// <summary>
		/// Checks if registry from view is available
		/// </summary>
		bool RegistryFromViewExists( RegistryView regView, string registryKey);

		/// <summary>
		/// Opens registry with 64 bit or with 32 bit
		/// </summary>
		RegistryKey GetRegistryKeyFromView( RegistryView regView, string registryKey );

		/// <summary>
		/// First checks 64 Bit registry -> when not available then check 32 Bit
		/// </summary>
		string GetFrom64Or32BitRegistry( string registryKey, string keyName);

		/// <summary>
		/// Both methods list subkey names, one under CurrentUser and one under LocalMachine.
		/// </summary>
		IList<string> GetSubKeyNamesFromCurrentUser(string registryKey);

		IList<string> GetSubKeyNamesFromLocalMashine(string registryKey);
    }
}
