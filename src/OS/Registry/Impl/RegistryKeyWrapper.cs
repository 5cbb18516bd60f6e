/*
 * Wraps a Microsoft.Win32 RegistryKey behind RegistryKeyWrapperInterface. Opening or creating a
 * subkey returns another wrapper, while setting values and listing subkey names go straight to the
 * wrapped key. The wrapped key is set only in the constructor, which rejects null, so it is never
 * null.
 */
using System;
using System.Collections.Generic;
using ClrLib.OS.Registry.Intf;
using Microsoft.Win32;

namespace ClrLib.OS.Registry.Impl
{
    public class RegistryKeyWrapper : RegistryKeyWrapperInterface
    {
        private RegistryKey m_registryKey;

        public RegistryKeyWrapper(RegistryKey regKey)
        {
            if (regKey == null)
            {
                throw new ArgumentNullException("regKey");
            }

            m_registryKey = regKey;
        }

        public RegistryKeyWrapperInterface OpenSubKey(string keyName, RegistryKeyPermissionCheck permCheck)
        {
            RegistryKey requestedKey = m_registryKey.OpenSubKey(keyName, permCheck);

            // RegistryKey.OpenSubKey gives null for a missing subkey. That null is passed on
            // instead of a wrapper, because the constructor would reject it.
            if (requestedKey == null)
                return null;

            return new RegistryKeyWrapper(requestedKey);
        }

        public RegistryKeyWrapperInterface CreateSubKey(string keyName, RegistryKeyPermissionCheck permCheck)
        {
            if (String.IsNullOrWhiteSpace(keyName))  
                throw new ArgumentNullException("keyName");


            return new RegistryKeyWrapper(m_registryKey.CreateSubKey(keyName, permCheck));
        }

        public void SetValue(string name, object value)
        {
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name");
            if (value == null)
                throw new ArgumentNullException("value");

            m_registryKey.SetValue(name, value);
        }


        public IList<string> GetSubKeyNames()
        {
            // The array from RegistryKey is returned as the list, so the list has a fixed size and
            // cannot be added to.
            return m_registryKey.GetSubKeyNames();
        }
    }
}
