/*
 * Reads values under the current user's registry hive. A missing key or value comes back as null,
 * an empty string or false. It also reports the proxy server from the Internet Settings key.
 */
using System;
using Microsoft.Win32;

namespace Dradavex.Common
{
    public static class RegistryHelper
    {
        public static string GetProxySettings()
        {
            // ProxyServer is returned only while ProxyEnable reads as true; otherwise the result
            // is null.
            if (GetBoolean(
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings", @"ProxyEnable"))
            {
                return GetString(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings", "ProxyServer");
            }
            return null;
        }

        /// <summary>
        /// Opens the subkey writable; the caller owns the returned key and must dispose it, and
        /// gets null when the subkey does not exist.
        /// </summary>
        public static RegistryKey OpenKeyCurrentUser(string s)
        {
            return Registry.CurrentUser.OpenSubKey(s, true);
        }

        /// <summary>
        /// Retrieves a string from the registry.
        /// </summary>
        public static string GetString(string key, string name)
        {
            // Convert.ToString turns a missing value (null) into an empty string, not null.
            return Convert.ToString(RegistryHelper.GetValue(key, name));
        }

        /// <summary>
        /// Retrieve a boolean from the registry.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool GetBoolean(string key, string name)
        {
            var result = RegistryHelper.GetValue(key, name);
            if (result == null)
            {
                return false;
            }
            // DWORD values arrive as int, so 0 is false and any other number is true; strings and
            // all other types read as false.
            return (result is bool || result is int)
                ? Convert.ToBoolean(result) : false;
        }

        public static object GetValue(string key, string name)
        {
            // Opened read-only and disposed here; a missing key and a missing value both give
            // null.
            using (var registryKey = Registry.CurrentUser.OpenSubKey(key, false))
            {
                if (registryKey == null)
                {
                    return null;
                }
                return registryKey.GetValue(name);
            }
        }
    }
}
