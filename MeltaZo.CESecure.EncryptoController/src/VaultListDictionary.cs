#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;

using MeltaZo.GarteTra;
using MeltaZo.CESecure.EncryptoData;

#endregion Using Directives

namespace MeltaZo.CESecure.EncryptoController
{
    /// <summary>
    /// Dictionary to store all known CESecure Vaults
    /// </summary>
    [Serializable()]
    public class VaultListDictionary : Dictionary<string, VaultHistory>
    {
        /// <summary>
        /// Registry key names holding the vault list
        /// </summary>
        private const string SHARED_APP_REG_USER = "Software";
        /// <summary>
        /// Company and program key names sit under HKEY_CURRENT_USER\Software; each vault becomes
        /// one subkey of the program key, named by its escaped path.
        /// </summary>
        private const string SHARED_APP_REG_COMPANY = "MeltaZo";
        private const string SHARED_APP_REG_PROGRAM = "CESecure";

        /// <summary>
        /// Allows client to suspend events for the list
        /// </summary>
        private bool _suspendEvents = false;

        /// <summary>
        /// Queues events if we have suspended the sending of the events, the new event will
        /// be fired when we become released
        /// </summary>
        private bool _queuedChanges = false;

        #region Events
        /// <summary>
        /// Event fired after one Vault has been removed
        /// </summary>
        public event EventHandler<VaultListChangedEventArgs> VaultRemoved;
        /// <summary>
        /// Event fired after one Vault has been added to the list
        /// </summary>
        public event EventHandler<VaultListChangedEventArgs> VaultAdded;
        /// <summary>
        /// Event fired once after a list of Vaults has been changed
        /// </summary>
        public event EventHandler VaultListChanged;
        #endregion Events

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static VaultListDictionary Instance
        {
            // Created by the static initializer, so every caller shares one list and one set of
            // directory watchers.
            get { return _instance; }
        }

        /// <summary>
        /// Gets or sets a flag to indicate if events should be fired or not
        /// </summary>
        public bool SuspendEvents
        {
            get { return _suspendEvents; }
            set 
            {
                // Assigning the current value again is a no-op, so it never fires a queued change
                // twice.
                if (_suspendEvents == value)
                {
                    return;
                }
                _suspendEvents = value;
                if (_suspendEvents == true)
                {
                    // Suspending only starts queuing; nothing is fired until the flag goes back to
                    // false.
                    return;
                }

                // However many adds or removals happened while suspended, only one
                // VaultListChanged is raised here, and no per-vault VaultAdded or VaultRemoved
                // events are replayed.
                if (_queuedChanges)
                {
                    _queuedChanges = false;
                    if (VaultListChanged != null)
                    {
                        VaultListChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// File system watchers per vault
        /// </summary>
        private Dictionary<string, FileSystemWatcher> _vaultWatchers = new Dictionary<string, FileSystemWatcher>();

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static VaultListDictionary _instance = new VaultListDictionary();
 
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected VaultListDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public VaultListDictionary()
            : base()
        {
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Loads the instance with vault history from the registry
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void Load()
        {
            // Reading must come first so that TrimDeadVaults sees the stored entries and drops the
            // ones whose files no longer exist.
            this.ReadFromRegistry();
            this.TrimDeadVaults();
        }
        
        /// <summary>
        /// Saves the instance to permanenet storage
        /// </summary>
        public void Save()
        {
            WriteToRegistry();
        }
        /// <summary>
        /// Adds a vault to the dictionary list and adds the list to permanenet storage
        /// </summary>
        /// <param name="path">Full path to the vault</param>
        /// <param name="size">Size of the vault in bytes</param>
        /// <param name="driveLetter">Drive letter the vault is mounted to or empty for a non-mount operation</param>
        public void MountVaultInformation(string path, long size, string driveLetter)
        {
            // RegisterVault already writes the whole list to the registry, so no separate Save
            // call is made here.
            RegisterVault(path, size, driveLetter);
        }

        #region ISerializable Members
        /// <summary>
        /// Serialization call-back
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        } 
        #endregion
        #endregion Public Methods
        

        /// <summary>
        /// Given a path find a vault.
        /// </summary>
        /// <param name="path">full path ot the item</param>
        /// <returns>Returns a vault history item or null if one was not found</returns>
        public VaultHistory FindVault(string path)
        {
            ParameterCheck.NullParameterCheck(path, "path");

            // Change the slashes to @ signs
            string keypath = path.Replace('\\', '@');

            // The lookup is case sensitive, so a path that differs only in letter case from the
            // registered one is not found.
            if (this.ContainsKey(keypath))
            {
                return this[keypath];
            }

            return null;
        }

        /// <summary>
        /// Register the vault in our dictionary 
        /// </summary>
        /// <param name="vault">Vault that was just mounted</param>
        public VaultHistory RegisterVault(EncryptoData.Vault vault)
        {
            ParameterCheck.NullParameterCheck(vault, "vault");
            // RegisterVault(string, ...) already saves, so this Save writes the same list a second
            // time.
            VaultHistory historyItem = RegisterVault(vault.Path, vault.Size, string.Empty);
            this.Save();
            return historyItem;
        }

        /// <summary>
        /// Registers a vault in the control list of vaults
        /// </summary>
        /// <param name="path">Full path to the vault location</param>
        /// <param name="size">Size of the vault in bytes</param>
        /// <param name="driveLetter">Drive letter the vault is mounted to or empty for a non-mount operation</param>
        public VaultHistory RegisterVault(string path, long size, string driveLetter)
        {
            // A null path throws; an empty path is not rejected here.
            ParameterCheck.NullParameterCheck(path, "path");

            // Figure out the vault name only
            string vaultName = Path.GetFileNameWithoutExtension(path);

            // Change the slashes to @ signs
            string keypath = path.Replace('\\', '@');

            // The date is kept as a short date string in the current culture, so its text depends
            // on the user's regional settings.
            VaultHistory vault = new VaultHistory(vaultName, path, size, driveLetter, DateTime.Now.ToShortDateString());
            // The indexer overwrites, so registering the same path again replaces the entry
            // instead of throwing on a duplicate key.
            this[keypath] = vault;
            
            // Notify of the change
            OnVaultAdded(vault);

            // Every key in the list is rewritten, not only the new one.
            WriteToRegistry();
            return vault;
        }
        /// <summary>
        /// Removes an item from the history
        /// </summary>
        /// <param name="remove">Item to removed</param>
        public void RemoveVaultHistory(VaultHistory remove)
        {
            ParameterCheck.NullParameterCheck(remove, "remove");

            string keypath = remove.Path.Replace('\\', '@');
            // The registry subkey goes with the in-memory entry, so the vault stays removed after
            // the next Load.
            this.Remove(keypath);
            OnVaultRemoved(remove);
            using (RegistryKey prog = Registry.CurrentUser.CreateSubKey(SHARED_APP_REG_USER + @"\" + SHARED_APP_REG_COMPANY + @"\" + SHARED_APP_REG_PROGRAM))
            {
                prog.DeleteSubKeyTree(keypath, false);
            }
        }

        /// <summary>
        /// Trims the Vault list of any vaults which are not valid any more
        /// </summary>
        public void TrimDeadVaults()
        {
            // The key chain is opened with CreateSubKey, so missing keys are created even when
            // nothing needs trimming.
            using (RegistryKey user = Registry.CurrentUser.CreateSubKey(SHARED_APP_REG_USER, RegistryKeyPermissionCheck.ReadWriteSubTree))
            using (RegistryKey comp = user.CreateSubKey(SHARED_APP_REG_COMPANY, RegistryKeyPermissionCheck.ReadWriteSubTree))
            using (RegistryKey prog = comp.CreateSubKey(SHARED_APP_REG_PROGRAM))
            {
                List<string> keys = new List<string>();
                // Cannot modify the collection while enumerating
                foreach (string key in this.Keys)
                {
                    // Keys are copied first because removing from a Dictionary while enumerating
                    // its Keys throws InvalidOperationException.
                    keys.Add(key);
                }

                foreach (string key in keys)
                {
                    // This re-check covers an entry removed by an event handler during an earlier
                    // pass of this loop.
                    if (this.ContainsKey(key))
                    {
                        VaultHistory item = this[key];
                        string itemPath = item.Path;
                        // A vault on a drive that is currently unavailable also counts as missing
                        // and is dropped for good.
                        if (!File.Exists(itemPath))
                        {
                            // We should delete this item
                            this.Remove(key);
                            // Raised before the registry subkey is deleted, so handlers still see
                            // it in the registry.
                            OnVaultRemoved(item);
                            try
                            {
                                // Failures are only traced: the entry stays gone from memory but
                                // may remain in the registry and come back on the next Load.
                                prog.DeleteSubKeyTree(key);
                            }
                            catch (ArgumentException ae)
                            {
                                Trace.WriteLine(ae.Message);
                            }
                            catch (SecurityException se)
                            {
                                Trace.WriteLine(se.Message);
                            }
                            catch (System.UnauthorizedAccessException ue)
                            {
                                Trace.WriteLine(ue.Message);
                            }
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Reads from the registry loading the vault list
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void ReadFromRegistry()
        {
            try
            {
                using RegistryKey user = Registry.CurrentUser.CreateSubKey(SHARED_APP_REG_USER, RegistryKeyPermissionCheck.ReadWriteSubTree);
                using RegistryKey comp = user.CreateSubKey(SHARED_APP_REG_COMPANY, RegistryKeyPermissionCheck.ReadWriteSubTree);
                using RegistryKey prog = comp.CreateSubKey(SHARED_APP_REG_PROGRAM);

                string[] subKeys = prog.GetSubKeyNames();
                foreach (string subKeyName in subKeys)
                {
                    VaultHistory item = VaultHistory.ReadFromRegistry(prog, subKeyName);
                    if (item != null)
                    {
                        // The stored subkey name is used as the key directly, since it already
                        // holds the escaped path.
                        this[subKeyName] = item;
                    }
                    if (item == null)
                    {
                        continue;
                    }

                    // Register a check for this file to be removed
                    string dirPath = Path.GetDirectoryName(item.Path);
                    // One watcher per directory serves every vault stored in it; watchers are only
                    // ever added and are kept for the life of the instance. A folder that is gone
                    // gets none, and TrimDeadVaults drops its vaults.
                    if (!_vaultWatchers.ContainsKey(dirPath) && Directory.Exists(dirPath))
                    {
                        // Setup the file watchers
                        FileSystemWatcher vaultWatcher = new FileSystemWatcher(dirPath);
                        // Only file name changes are watched, which covers deletes and renames but
                        // not writes to the vault content.
                        vaultWatcher.NotifyFilter = NotifyFilters.FileName;
                        vaultWatcher.Deleted += new FileSystemEventHandler(this.VaultDeleted);
                        vaultWatcher.Renamed += new RenamedEventHandler(this.VaultRenamed);
                        _vaultWatchers[dirPath] = vaultWatcher;
                        // Raising is turned on only after both handlers are attached and the
                        // watcher is stored, so no event is lost or handled twice.
                        vaultWatcher.EnableRaisingEvents = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failed to read from the registry
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Finds a VaultHistory object with a given path name
        /// </summary>
        /// <param name="fullPath">Path of the vault to find</param>
        /// <returns>Returns a VaultHistory object or null if one was not found</returns>
        private VaultHistory GetVault(string fullPath)
        {
            foreach (VaultHistory vault in this.Values)
            {
                // An exact ordinal compare of the stored path; a change in case or slash form
                // misses the vault.
                if (vault.Path == fullPath)
                {
                    return vault;
                }
            }
            return null;
        }

        /// <summary>
        /// Event listener for a vault rename
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VaultRenamed(object sender, RenamedEventArgs e)
        {
            // FileSystemWatcher raises this on a thread-pool thread, so listeners of the list
            // events run off the UI thread.
            VaultHistory oldVault = GetVault(e.OldFullPath);
            if(oldVault == null)
            {
                return;
            }
            // The new entry is added first and then the old one trimmed, with events held so
            // listeners get one VaultListChanged for the whole rename.
            this.SuspendEvents = true;
            this.RegisterVault(e.FullPath, oldVault.Size, oldVault.DriveLetter);
            this.TrimDeadVaults();
            // No try/finally here: if RegisterVault or TrimDeadVaults throws, events stay
            // suspended.
            this.SuspendEvents = false;

        }
        /// <summary>
        /// Event listener for a vault delete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VaultDeleted(object sender, FileSystemEventArgs e)
        {
            VaultHistory vault = GetVault(e.FullPath);
            if (vault == null)
            {
                return;
            }
            this.SuspendEvents = true;
            try
            {
                // The whole list is trimmed, so any other vault that has gone missing is dropped
                // too.
                this.TrimDeadVaults();
            }
            finally
            {
                this.SuspendEvents = false;
            }
        }
        /// <summary>
        /// Saves the instance to a permanent storage media
        /// </summary>
        private void WriteToRegistry()
        {
            try
            {
                using RegistryKey user = Registry.CurrentUser.CreateSubKey(SHARED_APP_REG_USER, RegistryKeyPermissionCheck.ReadWriteSubTree);
                using RegistryKey comp = user.CreateSubKey(SHARED_APP_REG_COMPANY, RegistryKeyPermissionCheck.ReadWriteSubTree);
                using RegistryKey prog = comp.CreateSubKey(SHARED_APP_REG_PROGRAM);
                foreach (string key in this.Keys)
                {
                    VaultHistory item = this[key];
                    // Stale subkeys are not removed here; that is left to TrimDeadVaults.
                    item.CreateRegKey(prog, key ).Close();
                }
            }
            catch (Exception ex)
            {
                // A failure partway leaves the registry with only some entries written.
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Called whenever a vault is added
        /// </summary>
        /// <param name="vault">Vault added</param>
        private void OnVaultAdded(VaultHistory vault)
        {
            if(_suspendEvents)
            {
                // Only a flag is set, so the vault itself is not passed on once events resume.
                _queuedChanges = true;
                return;
            }

            if (VaultAdded != null)
            {
                VaultAdded(this, new VaultListChangedEventArgs(vault)); 
            }
            if (VaultListChanged != null)
            {
                VaultListChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called whenever a vault is removed
        /// </summary>
        /// <param name="vault">Vault removed</param>
        private void OnVaultRemoved(VaultHistory vault)
        {
            if (_suspendEvents)
            {
                _queuedChanges = true;
                return;
            }

            if (VaultRemoved != null)
            {
                VaultRemoved(this, new VaultListChangedEventArgs(vault));
            }
            if (VaultListChanged != null)
            {
                VaultListChanged(this, EventArgs.Empty);
            }
        }
    }
}
