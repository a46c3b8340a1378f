/*
 * Keeps a record of one vault the program has used (name, path, size, drive letter and last-access
 * text) and moves it to and from a registry subkey holding five string values. ReadFromRegistry
 * rebuilds a record from a subkey and deletes subkeys that are incomplete or malformed.
 * CreateRegKey writes all five values and returns the open key. VaultListChangedEventArgs carries
 * one such record to event handlers.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using MeltaZo.GarteTra;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace MeltaZo.CESecure.EncryptoController
{
    public class VaultListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The record the event refers to, exactly as passed in, null included.
        /// </summary>
        private VaultHistory _vaultItem;
        public VaultHistory Vault
        {
            get { return _vaultItem; }
        }

        public VaultListChangedEventArgs(VaultHistory vault)
        {
            _vaultItem = vault;
        }
    }

    public class VaultHistory
    {
        /// <summary>
        /// The name is stored and written back to the registry, but no property exposes it.
        /// </summary>
        private String _name;
        private String _path;
        private Int64 _size;
        private String _driveLetter;
        private String _lastAccessDate;

        public VaultHistory(String name, String path, Int64 size, String driveLetter, String lastAccessDate)
        {
            _name = name;
            String directory = System.IO.Path.GetDirectoryName(path);
            String vaultName = System.IO.Path.GetFileName(path);
            _path = System.IO.Path.Combine(directory, vaultName);

            _size = size;
            _driveLetter = driveLetter;
            _lastAccessDate = lastAccessDate;
        }

        public static VaultHistory ReadFromRegistry(Microsoft.Win32.RegistryKey regParent, String subkeyName)
        {
            ParameterCheck.NullParameterCheck(regParent, "regParent");
            try
            {
                using RegistryKey regSub = regParent.CreateSubKey(subkeyName);
                String vaultName = (String)regSub.GetValue("name");
                String vaultPath = (String)regSub.GetValue("path");
                String vaultSize = (String)regSub.GetValue("size");
                String vaultDriveLetter = (String)regSub.GetValue("driveLetter");
                String vaultLastAccessDate = (String)regSub.GetValue("lastAccess");

                Int64 size;
                // Every value must be present and size must parse as Int64. Otherwise the whole
                // subkey tree is deleted, so the bad entry is not read again, and null is
                // returned.
                if (vaultName == null || vaultPath == null || vaultSize == null || vaultDriveLetter == null || vaultLastAccessDate == null || !Int64.TryParse(vaultSize, out size))
                {
                    regParent.DeleteSubKeyTree(subkeyName);
                    return null;
                }
                return new VaultHistory(vaultName, vaultPath, size, vaultDriveLetter, vaultLastAccessDate);
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Overwrites any existing values under keyName. The returned key is still open, and the
        /// caller must dispose it.
        /// </summary>
        public RegistryKey CreateRegKey(RegistryKey regParent, String keyName)
        {
            ParameterCheck.NullParameterCheck(regParent, "regParent");
            RegistryKey regSub = regParent.CreateSubKey(keyName);
            regSub.SetValue("name", _name);
            regSub.SetValue("path", _path);
            // Size is written as invariant-culture text, the form that ReadFromRegistry parses
            // back with Int64.TryParse.
            regSub.SetValue("size", _size.ToString(CultureInfo.InvariantCulture));
            regSub.SetValue("driveLetter", _driveLetter);
            regSub.SetValue("lastAccess", _lastAccessDate);
            return regSub;
        }

        public String Path
        {
            get { return _path; }
        }

        public Int64 Size
        {
            get { return _size; }
        }

        public String LastAccessDate
        {
            get { return _lastAccessDate; }
        }

        /// <summary>
        /// The drive letter is the only field that can change after construction.
        /// </summary>
        public String DriveLetter
        {
            get { return _driveLetter; }
            set { _driveLetter = value; }
        }
    }

}
