using System;
using Microsoft.Win32;

namespace Torrozo.UI.Charting.ViewModel
{

    public class RegEdit
    {
        public static string ReadRegedit(string appName, string keyName)
        {
            if (String.IsNullOrEmpty(appName) || String.IsNullOrEmpty(keyName))
                return string.Empty;

            string s = string.Empty;
            RegistryKey local = Registry.CurrentUser;
            RegistryKey star = local.OpenSubKey("Software", false);
            RegistryKey key1 = star.OpenSubKey(appName);
            if (key1 != null)
            {
                s = Convert.ToString(key1.GetValue(keyName));
                key1.Close();
            }
            star.Close();
            local.Close();

            return s;
        }

        public static bool WriteRegedit(string appName, string keyName, string keyValue)
        {
            if (String.IsNullOrEmpty(appName) || String.IsNullOrEmpty(keyName))
                return false;

            RegistryKey local = Registry.CurrentUser;
            RegistryKey star = local.OpenSubKey("Software", true);
            RegistryKey key1 = star.CreateSubKey(appName);
            key1.SetValue(keyName, keyValue);
            key1.Close();
            star.Close();
            local.Close();

            return true;

        }

    }
}
