/*
 * Wraps Windows registry access for the application's settings key and for any key under a given
 * hive. Readers and writers open the 64-bit view first and fall back to the 32-bit view when the
 * subkey is absent there. They swallow exceptions and return empty or sentinel values instead.
 * Writers only change keys that already exist, so InitRegistry or CreateRegistryKey must run
 * before a Set call can take effect. BaseKey reflects the static path after any suffix that
 * InitRegistry appended.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace IXROREN.neXt.Globals
{
    public class RegistrySettings
    {
        /// <summary>
        /// This field is static and mutable. Each InitRegistry call appends its suffix, so calling
        /// it twice appends twice. A suffix without a leading backslash extends the last name, so
        /// "Beta" gives ...\IXROREN.neXtBeta.
        /// </summary>
        private static string registryKey = "SOFTWARE\\GALVIZA\\IXROREN.neXt";

        //DEFAULTS
        public static string BaseKey => registryKey;

        /// <summary>
        /// Creates the settings key in LocalMachine and then in CurrentUser. Any failure is
        /// discarded and the method returns normally.
        /// </summary>
        public static void InitRegistry(string suffix)
        {
            try
            {
                registryKey += suffix;
                {
                    RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    try
                    {
                        // If the LocalMachine write is refused, as for a non-elevated process,
                        // this inner catch lets the method go on to the CurrentUser step instead
                        // of skipping it.
                        key.CreateSubKey(registryKey, RegistryKeyPermissionCheck.Default, RegistryOptions.None)?.Close();
                    }
                    catch { }
                    key.Close();
                }
                {
                    RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                    // Creates each ancestor in turn: "SOFTWARE", then "SOFTWARE\GALVIZA", and so
                    // on up to the full path.
                    var keyNames = registryKey.Split('\\');
                    string subKeyPath = "";
                    foreach (var item in keyNames)
                    {
                        subKeyPath += item;
                        key.CreateSubKey(subKeyPath, RegistryKeyPermissionCheck.Default, RegistryOptions.None)?.Close();
                        subKeyPath += "\\";
                    }
                    key.CreateSubKey(registryKey, RegistryKeyPermissionCheck.Default, RegistryOptions.None)?.Close();
                    key.Close();
                }
            }
            catch (Exception) { }

        }
        /// <summary>
        /// The registryKey parameter hides the static field, so this creates the given path, not
        /// the settings key. It returns true if the key already exists in the 64-bit view or every
        /// segment was created, and false only when an exception is thrown.
        /// </summary>
        public static bool CreateRegistryKey(RegistryHive registryHive, string registryKey)
        {
            try
            {
                if (HasRegistryKey(registryHive, null, registryKey)) return true;
                RegistryKey key = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64);
                var keyNames = registryKey.Split('\\');
                string subKeyPath = "";
                foreach (var item in keyNames)
                {
                    subKeyPath += item;
                    key.CreateSubKey(subKeyPath, RegistryKeyPermissionCheck.Default, RegistryOptions.None)?.Close();
                    subKeyPath += "\\";
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the value names of the key, trying the 64-bit view and then the 32-bit one. A
        /// missing key or any error gives an empty list.
        /// </summary>
        public static List<string> EnumValues(RegistryHive registryHive, string RegistryKey)
        {
            List<string> result = new List<string>();
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64);
                key = key.OpenSubKey(RegistryKey);
                if (key == null)
                {
                    key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32);
                    key = key.OpenSubKey(RegistryKey);
                }
                if (key != null)
                {
                    result.AddRange(key.GetValueNames());
                    key.Close();
                }
                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }


        /// <summary>
        /// With a value name, reports whether EnumValues lists that name. With a null or empty
        /// name, reports whether the subkey exists in the 64-bit view alone, without the 32-bit
        /// fallback the other readers use. Nothing here catches exceptions, such as one from a null
        /// key path.
        /// </summary>
        public static bool HasRegistryKey(RegistryHive registryHive, string registryValue, string RegistryKey)
        {
            if (!string.IsNullOrEmpty(registryValue))
            {
                var values = EnumValues(registryHive, RegistryKey);
                return values.ContainsNoCase(registryValue);
            }
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64))
            {
                using (Microsoft.Win32.RegistryKey p = key.OpenSubKey(RegistryKey))
                {
                    return p != null;
                }
            }
        }

        /// <summary>
        /// A missing value yields the string.Empty default, and a missing key or an error yields an
        /// empty string too, so an empty result cannot tell these cases apart.
        /// </summary>
        public static string GetRegistryString(RegistryHive registryHive, string registryValue, string RegistryKey)
        {
            string result = string.Empty;
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64);
                key = key.OpenSubKey(RegistryKey);
                if (key == null)
                {
                    key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32);
                    key = key.OpenSubKey(RegistryKey);
                }
                if (key != null)
                {
                    // Embedded NUL characters are removed, so a stored "abc\0" reads back as
                    // "abc".
                    result = Convert.ToString(key.GetValue(registryValue, string.Empty)).Replace("\0", "");
                    key.Close();
                    return result;
                }
                else
                    return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Only a stored 1 counts as true; 0, 2 or a missing value (uint.MaxValue) all give false.
        /// </summary>
        public static bool GetRegistryBool(RegistryHive registryHive, string registryValue, string RegistryKey)
        {
            return GetRegistryInt(registryHive, registryValue, RegistryKey) == 1;
        }

        /// <summary>
        /// uint.MaxValue means the key or value is missing or could not be read. A DWORD comes back
        /// as Int32, whose bits are the stored unsigned value.
        /// </summary>
        public static uint GetRegistryInt(RegistryHive registryHive, string registryValue, string RegistryKey)
        {
            uint result = uint.MaxValue;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64);
                key = key.OpenSubKey(RegistryKey);
                if (key == null)
                {
                    key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32);
                    key = key.OpenSubKey(RegistryKey);
                }
                if (key != null)
                {
                    object value = key.GetValue(registryValue, uint.MaxValue);
                    // A string such as "42" converts to 42. A non-numeric string, or a QWORD above
                    // uint range, throws and is caught as uint.MaxValue. A stored DWORD of -1
                    // reads as 4294967295, the same as the missing sentinel.
                    result = value is int dword ? unchecked((uint)dword) : Convert.ToUInt32(value);
                    key.Close();
                    return result;
                }
                else
                    return uint.MaxValue;
            }
            catch (Exception)
            {
                key?.Close();
                return uint.MaxValue;
            }
        }

        /// <summary>
        /// Writes a REG_SZ value into an existing key; if the key is absent in both views, the call
        /// does nothing.
        /// </summary>
        public static void SetRegistryString(RegistryHive registryHive, string registryValue, string value, string RegistryKey)
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64);
                key = key.OpenSubKey(RegistryKey, true);
                if (key == null)
                {
                    key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32);
                    key = key.OpenSubKey(RegistryKey, true);
                }
                if (key != null)
                {
                    key.SetValue(registryValue, value, RegistryValueKind.String);
                    key.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void SetRegistryBool(RegistryHive registryHive, string registryValue, bool value, string RegistryKey)
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64);
                key = key.OpenSubKey(RegistryKey, true);
                if (key == null)
                {
                    key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32);
                    key = key.OpenSubKey(RegistryKey, true);
                }
                if (key != null)
                {
                    // Stores the value as DWORD 1 or 0, the form GetRegistryBool reads back.
                    key.SetValue(registryValue, value ? 1 : 0, RegistryValueKind.DWord);
                    key.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void SetRegistryInt(RegistryHive registryHive, string registryValue, uint value, string RegistryKey)
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64);
                key = key.OpenSubKey(RegistryKey, true);
                if (key == null)
                {
                    key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32);
                    key = key.OpenSubKey(RegistryKey, true);
                }
                if (key != null)
                {
                    // The unchecked cast keeps the bits, so 4294967295 is stored as DWORD -1 and
                    // read back by GetRegistryInt as uint.MaxValue, which cannot be told apart
                    // from a missing value.
                    key.SetValue(registryValue, unchecked((int)value), RegistryValueKind.DWord);
                    key.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void DeleteRegistryValue(RegistryHive registryHive, string registryValue, string RegistryKey)
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64);
                key = key.OpenSubKey(RegistryKey, true);
                if (key == null)
                {
                    key = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32);
                    key = key.OpenSubKey(RegistryKey, true);
                }
                if (key != null)
                {
                    // With throwOnMissingValue set to false, deleting a value that does not exist
                    // does nothing.
                    key.DeleteValue(registryValue, false);
                    key.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
