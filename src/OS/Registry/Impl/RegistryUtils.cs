using ClrLib.OS.Registry.Intf;
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace ClrLib.OS.Registry.Impl
{
    /// <summary>
    /// Some util class to get the registry values from a given key.
    /// </summary>
    public static class RegistryUtils
    {
        /// <summary>
        /// Result of probing the registry views; notFound means the key exists in neither the
        /// 64-bit nor the 32-bit view.
        /// </summary>
        public enum Bitness
        {
            bit32,
            bit64,
            notFound
        };

        private static object s_lock_RegistryWrapper = new object();
        private static RegistryWrapperInterface s_registryWrapper;
        private static bool s_registryWrapperIsInitialized;
        /// <summary>
        /// Creates the wrapper lazily on first use with double-checked locking, so concurrent first
        /// callers share one instance.
        /// </summary>
        private static RegistryWrapperInterface registryWrapperInstance
        {
            get
            {
                if (!s_registryWrapperIsInitialized)
                {
                    lock (s_lock_RegistryWrapper)
                    {
                        // Checked again inside the lock because another thread may have finished
                        // initialization while this one waited.
                        if (!s_registryWrapperIsInitialized)
                        {
                            s_registryWrapper = new RegistryWrapper();
                            // Set only after the wrapper is assigned, so a thread that sees the
                            // flag true also finds a non-null wrapper.
                            s_registryWrapperIsInitialized = true;
                        }
                    }
                }
                return s_registryWrapper;
            }
        }

        /// <summary>
        /// Reads the registry value with the key name by the given key.
        /// </summary>
        /// <param name="key">The key to get the value from.</param>
        /// <param name="name">Name of the registry value.</param>
        /// <returns>The value of the registry which could be null</returns>
        public static string GetFromRegistry(string key, string name)
        {
            // An empty key is rejected like null, but an empty value name is allowed and reads the
            // key's default value.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            object registryValue;
            try
            {
                // The GUID is passed as the default so a missing value can be told apart from a
                // stored null; Registry.GetValue returns null only when the key itself is missing.
                registryValue = registryWrapperInstance.GetValue(key, name, "75E8E7EA-3BA7-4CFF-9DE2-AD7D25648E50");
            }
            catch (ArgumentException)
            {
                return null;
            }

            if (registryValue == null)
            {
                return null;
            }

            string value = registryValue.ToString();
            // Getting the sentinel back means the key exists but the value does not, and the
            // caller sees null in both cases.
            if (value.Equals("75E8E7EA-3BA7-4CFF-9DE2-AD7D25648E50"))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Gets the registry key of the current user by the given path.
        /// </summary>
        /// <param name="key">The key to get the value from.</param>
        /// <param name="name">Name of the registry value.</param>
        /// <returns>The registry value of the current user.</returns>
        public static string GetFromCurrentUser(string key, string name)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            string subPathWithoutStartingSlash = key;
            // Leading backslashes are removed so that "\\Software\\X" and "Software\\X" both
            // become "HKEY_CURRENT_USER\\Software\\X" without a doubled separator.
            while(subPathWithoutStartingSlash.StartsWith("\\"))
            {
                subPathWithoutStartingSlash = subPathWithoutStartingSlash.Remove(0, 1);
            }

            return GetFromRegistry(string.Format("HKEY_CURRENT_USER\\{0}", subPathWithoutStartingSlash), name);
        }

        /// <summary>
        /// Gets the registry key of the local machine by the given path.
        /// </summary>
        /// <param name="key">The registry sub-key.</param>
        /// <param name="name">The registry key to get the value from.</param>
        /// <returns>The registry value or <c>null</c></returns>
        public static string GetFromLocalMachine(string key, string name)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            string subPathWithoutStartingSlash = key;
            // Same leading-backslash stripping as in GetFromCurrentUser, here for the
            // HKEY_LOCAL_MACHINE root.
            while (subPathWithoutStartingSlash.StartsWith("\\"))
            {
                subPathWithoutStartingSlash = subPathWithoutStartingSlash.Remove(0, 1);
            }

            return GetFromRegistry(string.Format("HKEY_LOCAL_MACHINE\\{0}", subPathWithoutStartingSlash), name);
        }

        /// <summary>
        /// Gets the registry key of the _CLASSES_ROOT_ by the given path.
        /// </summary>
        /// <param name="key">The key to get the value from.</param>
        /// <param name="name">Name of the registry value.</param>
        /// <returns>The registry value or <c>null</c></returns>
        public static string GetFromClassesRoot(string key, string name)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            string subPathWithoutStartingSlash = key;
            // Same leading-backslash stripping, here for the HKEY_CLASSES_ROOT root.
            while (subPathWithoutStartingSlash.StartsWith("\\"))
            {
                subPathWithoutStartingSlash = subPathWithoutStartingSlash.Remove(0, 1);
            }

            return GetFromRegistry(string.Format("HKEY_CLASSES_ROOT\\{0}", subPathWithoutStartingSlash), name);
        }

        /// <summary>
        /// Writes a String to a registry entry in the HKCU-Tree
        /// </summary>
        /// <param name="key">The key to set</param>
        /// <param name="name">The Name of the value</param>
        /// <param name="value">The value to set</param>
        public static void SetToCurrentUserSubTree(string key, string name, string value)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The key is opened for writing first and created only when it is missing, so existing
            // values are kept.
            RegistryKeyWrapperInterface subKey = registryWrapperInstance.CurrentUser.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (subKey == null)
            {
                subKey = registryWrapperInstance.CurrentUser.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            // Nothing is written when the key can neither be opened nor created; the caller gets
            // no signal of that.
            if (subKey != null)
            {
                subKey.SetValue(name, value);
            }
        }

        /// <summary>
        /// Determines whether the given key does exist or not. Is Case-Insensitive.
        /// Searches in HKCU and does iterate recursivly throug he subkeys
        /// </summary>
        /// <param name="key"></param>
        /// <returns>True, if the key is found otherwise false</returns>
        public static bool doesKeyExistInCurrentUser(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            // Opens the key with write access, so a key that exists but is read-only for this user
            // may still report false.
            return registryWrapperInstance.CurrentUser.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree) != null;
        }

        /// <summary>
        /// Gets the bitness with the registry key.
        /// </summary>
        /// <param name="registryKey">The registry key.</param>
        /// <returns>The bitness of the registry key.</returns>
        public static Bitness GetBitnessWithRegistry(string registryKey)
        {
            // The 64-bit view is checked first, so a key that is present in both views reports
            // bit64.
            if (registryWrapperInstance.RegistryFromViewExists(RegistryView.Registry64, registryKey))
            {
                return Bitness.bit64;
            }
            else if (registryWrapperInstance.RegistryFromViewExists(RegistryView.Registry32, registryKey))
            {
                return Bitness.bit32;
            }
            else
            {
                return Bitness.notFound;
            }
        }

        /// <summary>
        /// Gets from 64 or 32 bit registry.
        /// </summary>
        /// <param name="registryKey">The registry key.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>Value from registry.</returns>
        public static string GetFrom64Or32BitRegistry(string registryKey, string keyName)
        {
            return registryWrapperInstance.GetFrom64Or32BitRegistry(registryKey, keyName);
        }

        /// <summary>
        /// Gets the sub key names from the current user of the operating system.
        /// </summary>
        /// <param name="registryKey">The registry key.</param>
        /// <returns>The found subkeys.</returns>
        public static IList<string> GetSubKeyNamesFromCurrentUser(string registryKey)
        {
            return registryWrapperInstance.GetSubKeyNamesFromCurrentUser(registryKey);
        }

        /// <summary>
        /// Gets the sub key names from the LocalMashine of the operating system.
        /// </summary>
        /// <param name="registryKey">The registry key.</param>
        /// <returns>The found subkeys.</returns>
        public static IList<string> GetSubKeyNamesFromLocalMashine(string registryKey)
        {
            return registryWrapperInstance.GetSubKeyNamesFromLocalMashine(registryKey);
        }
    }
}
