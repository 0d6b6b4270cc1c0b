/*
 * Reads and writes string values named keyName under HKEY_CURRENT_USER\Software\appName.
 */
using System;
using Microsoft.Win32;

namespace Torrozo.UI.Charting.ViewModel
{

    public class RegEdit
    {
        /// <summary>
        /// Returns an empty string for empty arguments, a missing application key or a missing
        /// value, since Convert.ToString turns a null value into an empty string.
        /// </summary>
        public static string ReadRegedit(string appName, string keyName)
        {
            if (String.IsNullOrEmpty(appName) || String.IsNullOrEmpty(keyName))
                return string.Empty;

            string s = string.Empty;
            RegistryKey local = Registry.CurrentUser;
            RegistryKey software = local.OpenSubKey("Software", false);
            RegistryKey appKey = software.OpenSubKey(appName);
            if (appKey != null)
            {
                s = Convert.ToString(appKey.GetValue(keyName));
                appKey.Close();
            }
            software.Close();
            local.Close();

            return s;
        }

        public static bool WriteRegedit(string appName, string keyName, string keyValue)
        {
            if (String.IsNullOrEmpty(appName) || String.IsNullOrEmpty(keyName))
                return false;

            RegistryKey local = Registry.CurrentUser;
            RegistryKey software = local.OpenSubKey("Software", true);
            // CreateSubKey opens the key if it exists and creates it otherwise. Registry errors
            // propagate as exceptions rather than producing false.
            RegistryKey appKey = software.CreateSubKey(appName);
            appKey.SetValue(keyName, keyValue);
            appKey.Close();
            software.Close();
            local.Close();

            return true;

        }

    }
}
