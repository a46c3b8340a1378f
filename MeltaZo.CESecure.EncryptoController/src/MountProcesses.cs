/*
 * Mounts an encrypted vault file or device on a chosen drive letter as background work, and
 * reports the MountResult to an optional completion handler. MountProcess validates and stores the
 * shared inputs, upper-casing the drive letter. Each subclass's Process calls the matching
 * Processor mount method with the letter's first character. On a successful, writable mount it
 * then finds the drive through DriveInfo.GetDrives and sets its volume label. The vault variant
 * first fills in a missing volume name from the vault's file name; the device variant relabels
 * only when a name was supplied.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using MeltaZo.CESecure.EncryptoData;
using MeltaZo.GarteTra;
using MeltaZo.EncryptoApi;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace MeltaZo.CESecure.EncryptoController
{
    internal abstract class MountProcess : ProcessWorker<MountResult>
    {
        protected Credential _credential;
        protected MountOptionsManaged _mountOptions;
        protected EventHandler<MountProgressCompleteEventArgs> _completeEvent;
        protected String _driveLetter;

        /// <summary>
        /// The completion handler may be null. The other three arguments are required, and an empty
        /// drive letter is treated as missing.
        /// </summary>
        protected MountProcess(String driveLetter, MountOptionsManaged mountOptions, Credential credential, EventHandler<MountProgressCompleteEventArgs> completeEvent)
        {
            if (credential == null)
            {
                throw new ArgumentNullException("credential");
            }
            if (mountOptions == null)
            {
                throw new ArgumentNullException("mountOptions");
            }
            if (String.IsNullOrEmpty(driveLetter))
            {
                throw new ArgumentNullException("driveLetter");
            }
            
            _credential = credential;
            _completeEvent = completeEvent;
            _mountOptions = mountOptions;
            // Upper-casing with the invariant culture lets the first character match
            // DriveInfo.Name. For example, "e:" becomes "E:", and only 'E' is used afterwards.
            _driveLetter = driveLetter.ToUpper(CultureInfo.InvariantCulture);
        }
    }

    internal class MountVaultProcess : MountProcess
    {
        Vault _vault;

        public MountVaultProcess(Vault vault, String driveLetter, MountOptionsManaged mountOptions, Credential credential, EventHandler<MountProgressCompleteEventArgs> completeEvent):
            base(driveLetter, mountOptions, credential, completeEvent)
        {
            if (vault == null)
            {
                throw new ArgumentNullException("vault");
            }
            
            _vault = vault; 
        }

        #region Implementation of ProcessWorker

        protected override MountResult Process()
        {
            // Derives a default name. For example, a vault at C:\data\work.ces gets the volume
            // name "work". This writes into the options object handed to the constructor, so the
            // caller sees the change.
            if(String.IsNullOrEmpty(_mountOptions.VolumeName))
            {
                _mountOptions.VolumeName = Path.GetFileNameWithoutExtension(_vault.Path);
            }

            // Only a successful mount is relabelled, so a drive that already holds the letter
            // keeps its label.
            MountResult result = Processor.MountVault(_driveLetter[0], _vault.Path, _credential, false, false, _mountOptions);
            // Read-only mounts are never relabelled.
            if(result == MountResult.Success && !_mountOptions.ReadOnly)
            {
                DriveInfo[] driveInfoArray = DriveInfo.GetDrives();
                foreach (DriveInfo driveInfo in driveInfoArray)
                {
                    // Empty names are skipped before indexing. The loop stops at the first drive
                    // whose name starts with the mounted letter, and does nothing if no drive
                    // matches.
                    if (!String.IsNullOrEmpty(driveInfo.Name) && driveInfo.Name[0] == _driveLetter[0])
                    {
                        driveInfo.VolumeLabel = _mountOptions.VolumeName;
                        break;
                    }
                }
            }
            return result;
        }

        public override void processWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If Process threw, reading e.Result rethrows the exception wrapped and the handler is
            // not called.
            MountResult resultStatus = (MountResult)e.Result;
            
            if (_completeEvent != null)
            {
               _completeEvent.InvokeEvent(this, new MountProgressCompleteEventArgs(resultStatus));
            }
        }
        #endregion
    }

    internal class MountDeviceProcess : MountProcess
    {
        AvailableDrive _device;

        public MountDeviceProcess(AvailableDrive device, String driveLetter, MountOptionsManaged mountOptions, Credential credential, EventHandler<MountProgressCompleteEventArgs> completeEvent) : 
            base(driveLetter, mountOptions, credential, completeEvent)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            _device = device;
        }

        #region Implementation of ProcessWorker

        protected override MountResult Process()
        {
            // The device object itself is passed to the Processor, not a path.
            MountResult result = Processor.MountDevice(_driveLetter[0], _device, _credential, false, false, _mountOptions);
            // Unlike the vault variant, no default name is derived here. An empty VolumeName
            // therefore leaves the label untouched by this code.
            if(result == MountResult.Success && !_mountOptions.ReadOnly && !String.IsNullOrEmpty(_mountOptions.VolumeName))
            {
                DriveInfo[] driveInfoArray = DriveInfo.GetDrives();
                foreach(DriveInfo driveInfo in driveInfoArray)
                {
                    if (!String.IsNullOrEmpty(driveInfo.Name) && driveInfo.Name[0] == _driveLetter[0])
                    {
                        driveInfo.VolumeLabel = _mountOptions.VolumeName;
                        break;
                    }
                }
            }
            return result;
        }

        public override void processWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If Process threw, reading e.Result rethrows the exception wrapped and the handler is
            // not called.
            MountResult resultStatus = (MountResult)e.Result;

            if (_completeEvent != null)
            {
                _completeEvent.InvokeEvent(this, new MountProgressCompleteEventArgs(resultStatus));
            }
        }
        #endregion
    }
}
