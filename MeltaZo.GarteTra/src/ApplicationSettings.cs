using System;
using System.Globalization;
using System.Drawing;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Configuration;

namespace MeltaZo.GarteTra
{
    /// <summary>
    /// A convenient class that is used to access and assign application configuration settings
    /// </summary>
    public static class ApplicationSettings
    {
        /// <summary>
        /// Creates and sets a single registry key 
        /// </summary>
        /// <param name="registryKey">the registry key that is being modified</param>
        /// <param name="subkey">the registry subkey</param>
        /// <param name="subkeyName">the name of the regsitry entry</param>
        /// <param name="subkeyValue">the value that will be assigned</param>
        public static void CreateAndSetRegistryKey(RegistryKey registryKey, string subkey, string subkeyName, object subkeyValue)
        {
            if ( registryKey == null )
            {
                throw new ArgumentNullException("registryKey");
            }

            if ( subkey == null )
            {
                throw new ArgumentNullException("subkey");
            }

            if ( subkey.Length == 0 )
            {
                throw new ArgumentOutOfRangeException("subkey");
            }

            if ( subkeyName == null )
            {
                throw new ArgumentNullException("subkeyName");
            }

            if ( subkeyName.Length == 0 )
            {
                throw new ArgumentOutOfRangeException("subkeyName");
            }

            RegistryKey rk = registryKey.CreateSubKey(subkey);

            if ( rk != null )
            {
                rk.SetValue(subkeyName, subkeyValue);
                rk.Close();
            }
        }

        /// <summary>
        /// Creates and sets a group of registry keys
        /// </summary>
        /// <param name="registryKey">the registry key that is being modified</param>
        /// <param name="subkey">the registry subkey</param>
        /// <param name="registryKeyValues">a dictionary containing the registry keys and values</param>
        public static void CreateAndSetRegistryKeys(RegistryKey registryKey, string subkey, Dictionary<string, object> registryKeyValues)
        {
            if ( registryKey == null )
            {
                throw new ArgumentNullException("registryKey");
            }

            if ( subkey == null )
            {
                throw new ArgumentNullException("subkey");
            }

            if ( subkey.Length == 0 )
            {
                throw new ArgumentOutOfRangeException("subkey");
            }

            RegistryKey rk = registryKey.CreateSubKey(subkey);

            if ( rk != null )
            {
                foreach(string subkeyName in registryKeyValues.Keys)
                {
                    rk.SetValue(subkeyName, registryKeyValues[subkeyName]);
                }

                rk.Close();
            }
        }

        /// <summary>
        /// Gets (not assigns) an appSetting
        /// </summary>
        /// <param name="keyName">the key name</param>
        /// <param name="defaultValue">the default value if the key-value pair does not exist</param>
        /// <returns>the value</returns>
        public static bool GetAppSetting(string keyName, bool defaultValue)
        {
            // Verify the key exists and there is data associated with it;
            // Then try to convert it to Boolean type.
            string val = ConfigurationManager.AppSettings[keyName];

            if ((val != null) && (val.Length > 0))
            {
                try
                {
                    return Convert.ToBoolean(val, CultureInfo.InvariantCulture);
                }

                catch (NullReferenceException)
                {
                }

                catch (FormatException)
                {
                }
            }

            /*
             * Return a default value if we fail
             */
            return defaultValue;
        }

        /// <summary>
        /// Gets (not assigns) an appSetting
        /// </summary>
        /// <param name="keyName">the key name</param>
        /// <param name="defaultValue">the default value if the key-value pair does not exist</param>
        /// <returns>the value</returns>
        public static Color GetAppSetting(string keyName, Color defaultValue)
        {
            // Verify the key exists and there is data associated with it;
            // Then try to convert it to a Color.
            string val = ConfigurationManager.AppSettings[keyName];

            if ((val != null) && (val.Length > 0))
            {
                // remove the leading hash sign
                if (val.Length > 1 && val[0] == '#')
                {
                    val = val.Substring(1);
                }

                // verify we're working with RRGGBB
                if (val.Length == 6)
                {
                    try
                    {
                        // red component
                        int r = Int32.Parse(val.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);

                        // green and blue components
                        int g = Int32.Parse(val.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        int b = Int32.Parse(val.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);

                        return Color.FromArgb(r, g, b);
                    }

                    catch (FormatException)
                    {
                    }
                }
            }

            /*
             * Return a default value if we fail
             */
            return defaultValue;
        }

        /// <summary>
        /// Gets (not assigns) an appSetting
        /// </summary>
        /// <param name="keyName">the key name</param>
        /// <param name="defaultValue">the default value if the key-value pair does not exist</param>
        /// <returns>the value</returns>
        public static int GetAppSetting(string keyName, int defaultValue)
        {
            // Verify the key exists and there is data associated with it;
            // Then try to convert it to Int32 type.
            string val = ConfigurationManager.AppSettings[keyName];

            if ((val != null) && (val.Length > 0))
            {
                try
                {
                    return Convert.ToInt32(val, CultureInfo.InvariantCulture);
                }

                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            /*
             * Return a default value if we fail
             */
            return defaultValue;
        }

        /// <summary>
        /// Gets an appSetting as a string array
        /// </summary>
        /// <param name="keyName">the key name</param>
        /// <param name="delimiter">the character that separates the elements</param>
        /// <returns>the value, null if the key-value pair does not exist or is empty</returns>
        public static string[] GetAppSettingAsArray(string keyName, char delimiter)
        {
            string[] arrayData = new string[0];
            string val = ConfigurationManager.AppSettings[keyName];

            if ((val != null) && (val.Length > 0))
            {
                // remove line breaks and tabs
                val = val.Replace("\n", "");
                val = val.Replace("\r", "");
                val = val.Replace("\t", "");

                arrayData = val.Split(delimiter);

                for (int j = 0; j < arrayData.Length; j++)
                {
                    arrayData[j] = arrayData[j].Trim(); // remove spaces
                }
            }
            else
            {
                return null;
            }

            return arrayData;
        }

        /// <summary>
        /// Gets the value of the string residing in the application configuration file.
        /// This method will return a default value if the key name or possibly the configuration file
        /// does not exist.
        /// </summary>
        /// <param name="keyName">the AppSetting key name that is to be retrieved</param>
        /// <param name="defaultValue">the default value to be return if the key or configuration file does not exist</param>
        /// <returns>the value corresponding to the specified AppSetting key</returns>
        public static string GetAppSettingValue(string keyName, string defaultValue)
        {
            string returnValue = null;

            try
            {
                returnValue = ConfigurationManager.AppSettings[keyName];
            }

            catch (ConfigurationErrorsException)
            {
                return defaultValue;
            }

            if (returnValue == null)
            {
                return defaultValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Opens the specified registry key for modification; if the key does not exist, the
        /// key may be created if the createIfNotFound parameter is true.
        /// </summary>
        /// <param name="registryKey">the registry key that is being opened</param>
        /// <param name="subkey">the name of the sub key</param>
        /// <param name="createIfNotFound">
        /// true if the specified sub key does not exist, in which case the sub key will be created and opened in read/write mode;
        /// otherwise false
        /// </param>
        /// <returns>the RegistryKey instance opened for modification, null if the specified registry key does not exist</returns>
        public static RegistryKey OpenRegistryKey(RegistryKey registryKey, string subkey, bool createIfNotFound)
        {
            if (registryKey == null)
            {
                throw new ArgumentNullException("registryKey");
            }

            if (subkey == null)
            {
                throw new ArgumentNullException("subkey");
            }

            if (subkey.Length == 0)
            {
                throw new ArgumentOutOfRangeException("subkey");
            }

            RegistryKey subRegkey = registryKey.OpenSubKey(subkey, true);

            /*
             * If the registry key does not exist and we should create it,
             * create and open it for modification
             */
            if (createIfNotFound && subRegkey == null)
            {
                subRegkey = registryKey.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }

            return subRegkey;
        }

        /// <summary>
        /// Gets the value associated with the specified registry key; specify the default value, which is
        /// used if the specified key does not exist.
        /// </summary>
        /// <param name="registryKey">the registry key</param>
        /// <param name="key">the key</param>
        /// <param name="defaultValue">the default value if the specified registry key does not exist</param>
        /// <returns>the value associated with the specified registry key</returns>
        public static string GetRegistryValue(RegistryKey registryKey, string key, string defaultValue)
        {
            if (registryKey == null)
            {
                throw new ArgumentNullException("registryKey");
            }

            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (key.Length == 0)
            {
                throw new ArgumentOutOfRangeException("key");
            }

            try
            {
                return (string)registryKey.GetValue(key, defaultValue);
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the value associated with the specified registry key; specify the default value, which is
        /// used if the specified key does not exist.
        /// </summary>
        /// <param name="registryKey">the registry key</param>
        /// <param name="key">the key</param>
        /// <param name="defaultValue">the default value if the specified registry key does not exist</param>
        /// <returns>the int-based value associated with the specified registry key</returns>
        public static int GetRegistryValue(RegistryKey registryKey, string key, int defaultValue)
        {
            if (registryKey == null)
            {
                throw new ArgumentNullException("registryKey");
            }

            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (key.Length == 0)
            {
                throw new ArgumentOutOfRangeException("key");
            }

            try
            {
                object value = registryKey.GetValue(key, null);

                return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
            catch (FormatException)
            {
                return defaultValue;
            }
            catch (OverflowException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the value associated with the specified registry key; specify the default value, which is
        /// used if the specified key does not exist.
        /// </summary>
        /// <param name="registryKey">the registry key</param>
        /// <param name="key">the key</param>
        /// <param name="defaultValue">the default value if the specified registry key does not exist</param>
        /// <returns>the Int16-based value associated with the specified registry key</returns>
        public static short GetRegistryInt16Value(RegistryKey registryKey, string key, short defaultValue)
        {
            if (registryKey == null)
            {
                throw new ArgumentNullException("registryKey");
            }

            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (key.Length == 0)
            {
                throw new ArgumentOutOfRangeException("key");
            }
            try
            {
                object value = registryKey.GetValue(key, null);

                return value == null ? defaultValue : Convert.ToInt16(value, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
            catch (FormatException)
            {
                return defaultValue;
            }
            catch (OverflowException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the value associated with the specified registry key; specify the default value, which is
        /// used if the specified key does not exist.
        /// </summary>
        /// <param name="registryKey">the registry key</param>
        /// <param name="key">the key</param>
        /// <param name="defaultValue">the default value if the specified registry key does not exist</param>
        /// <returns>the bool-based value associated with the specified registry key</returns>
        public static bool GetRegistryValue(RegistryKey registryKey, string key, bool defaultValue)
        {
            if (registryKey == null)
            {
                throw new ArgumentNullException("registryKey");
            }

            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (key.Length == 0)
            {
                throw new ArgumentOutOfRangeException("key");
            }
            try
            {
                object value = registryKey.GetValue(key, null);

                return value == null ? defaultValue : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the value associated with the specified registry key and key name.  Unlike the other
        /// implementations of this method, this method resorts back to a more traditional method of
        /// calling its methods.  This method will return null if the sub key or the value
        /// does not exist.
        /// </summary>
        /// <param name="registryKey">the registry key</param>
        /// <param name="subkey">the key</param>
        /// <param name="keyName">the keyname</param>
        /// <returns>the value associated with the specified registry key</returns>
        public static object GetRegistryKeyValue(RegistryKey registryKey, string subkey, string keyName)
        {
            if (registryKey == null)
            {
                throw new ArgumentNullException("registryKey");
            }

            if (subkey == null)
            {
                throw new ArgumentNullException("subkey");
            }

            if (subkey.Length == 0)
            {
                throw new ArgumentOutOfRangeException("subkey");
            }

            if (keyName == null)
            {
                throw new ArgumentNullException("keyName");
            }

            if (keyName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("keyName");
            }

            using (RegistryKey rkTest = registryKey.OpenSubKey(subkey, false))
            {
                if (rkTest != null)
                {
                    return rkTest.GetValue(keyName);
                }
            }

            return null;
        }
    }
}
