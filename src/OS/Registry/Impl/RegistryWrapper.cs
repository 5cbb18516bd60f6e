/*
 * Implements RegistryWrapperInterface over Microsoft.Win32. CurrentUser is wrapped once and
 * cached. LocalMachine access opens keys per call, either through a fresh RegistryKeyWrapper or
 * through a base key in an explicit 64-bit or 32-bit view. Missing keys and values mostly come
 * back as null rather than as exceptions.
 */
using ClrLib.OS.Registry.Intf;
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace ClrLib.OS.Registry.Impl
{
    public class RegistryWrapper : RegistryWrapperInterface
    {
        #region RegistryWrapperInterface Members
        
        public RegistryKeyWrapperInterface CurrentUser {
            get
            {
                // Double-checked locking: the flag is set only after the field is assigned, so
                // concurrent first callers share a single wrapper.
                if (!m_currentUserInitialized)
                {
                    lock (m_lock_CurrentUser)
                    {
                        if (!m_currentUserInitialized)
                        {
                            m_currentUser = new RegistryKeyWrapper(Microsoft.Win32.Registry.CurrentUser);
                            m_currentUserInitialized = true;
                        }
                    }
                }
                return m_currentUser;
            }
        }

        /// <summary>
        /// keyName must start with a hive name such as HKEY_CURRENT_USER. Registry.GetValue returns
        /// null when the key is missing and defaultValue when only the value is missing.
        /// </summary>
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            return Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
        }

        public bool RegistryFromViewExists(RegistryView regView, string registryKey)
        {
            // The key is opened only to test whether it exists, and it is disposed at once.
            using (RegistryKey key = GetRegistryKeyFromView(regView, registryKey))
            {
                return key != null;
            }
        }

        public RegistryKey GetRegistryKeyFromView(RegistryView regView, string registryKey)
        {
            // Only the base key is disposed here. The returned subkey stays open read-only and the
            // caller must dispose it; it is null when the path does not exist in that view.
            using (RegistryKey registryLocalMachineTree = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView))
            {
                return registryLocalMachineTree.OpenSubKey(registryKey, false);
            }
        }

        public string GetFrom64Or32BitRegistry(string registryKey, string keyName)
        {
            object installedLocationValue = null;

            try
            {
                RegistryKey subItemRegistry = GetRegistryKeyFromView(
                    RegistryView.Registry64,
                    registryKey);

                if (subItemRegistry != null)
                {
                    using (subItemRegistry)
                    {
                        installedLocationValue = subItemRegistry.GetValue(keyName);
                    }
                }

                // The 32-bit view is tried only when the key is absent from the 64-bit view. A
                // 64-bit key that lacks the value yields null without a second lookup.
                if (subItemRegistry == null)
                {
                    subItemRegistry = GetRegistryKeyFromView(
                        RegistryView.Registry32,
                        registryKey);

                    if (subItemRegistry != null)
                    {
                        using (subItemRegistry)
                        {
                            installedLocationValue = subItemRegistry.GetValue(keyName);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            if (installedLocationValue == null)
            {
                return null;
            }

            // Non-string values such as DWORDs come back as their ToString text.
            return installedLocationValue.ToString();
        }

        public IList<string> GetSubKeyNamesFromCurrentUser(string registryKeyName)
        {
            // An empty or whitespace name lists the hive's top-level subkeys. A name that does not
            // open returns null, not an empty list.
            if (string.IsNullOrWhiteSpace(registryKeyName))
            {
                return CurrentUser.GetSubKeyNames();
            }
            
            RegistryKeyWrapperInterface subKey = CurrentUser.OpenSubKey(registryKeyName, RegistryKeyPermissionCheck.ReadSubTree);

            if (subKey == null)
            {
                return null;
            }

            return subKey.GetSubKeyNames();
        }

        public IList<string> GetSubKeyNamesFromLocalMashine(string registryKeyName)
        {
            // Unlike CurrentUser, this wrapper is created anew on every call.
            RegistryKeyWrapper wrapper = new RegistryKeyWrapper(Microsoft.Win32.Registry.LocalMachine);
            
            if (string.IsNullOrWhiteSpace(registryKeyName))
            {
                return wrapper.GetSubKeyNames();
            }

            RegistryKeyWrapperInterface subKey = wrapper.OpenSubKey(registryKeyName, RegistryKeyPermissionCheck.ReadSubTree);

            if (subKey == null)
            {
                return null;
            }

            return subKey.GetSubKeyNames();
        }

        #endregion RegistryWrapperInterface Members

        private object m_lock_CurrentUser = new object();
        private RegistryKeyWrapperInterface m_currentUser;
        private bool m_currentUserInitialized;
    }
}
