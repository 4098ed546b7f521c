/*
 * Stores and reads string settings as named values under HKEY_CURRENT_USER\Software\<app>, one
 * subkey per app name.
 */
using Microsoft.Win32;

namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// Per-user settings under HKEY_CURRENT_USER\Software\(app).
    /// </summary>
    public static class RegistryHelper
    {
        public static void SaveSetting(string app, string key, string value)
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\" + app))
            {
                rk.SetValue(key, value);
            }
        }

        public static string GetSetting(string app, string key, string defaultValue)
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\" + app))
            {
                // OpenSubKey gives null before the first save, so defaultValue comes back; any
                // other value type is returned through ToString.
                object value = (rk == null) ? null : rk.GetValue(key);
                return (value == null) ? defaultValue : value.ToString();
            }
        }
    }
}
