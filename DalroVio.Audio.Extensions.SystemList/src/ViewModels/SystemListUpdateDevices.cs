/*
 * Screen that starts firmware or preset-list updates for the listed devices. The constructor
 * counts candidates once, and Update dispatches on a command string and then closes the screen.
 * Firmware work takes two background paths: speaker mates are grouped by amplifier and each group
 * gets one shared decrypted image, while the other devices go to FirmwareUpdater, minus amplifiers
 * that host an updatable mate. In alpha or beta builds, holding Control first lets the user
 * replace the local firmware file for each firmware ID.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Extensions.SystemList.FWUpdaterModel;
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;
using DalroVio.FirmwareUpdate;
using DalroVio.Globalization.Extensions;
using DalroVio.IO;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Versioning;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using static DalroVio.Audio.Common.Localization.AudioCommonTextKeys;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using Task = System.Threading.Tasks.Task;

namespace DalroVio.Audio.Extensions.SystemList.ViewModels
{
    public class SystemListUpdateDevices : LocalizableScreen
    {
        public int CountUpdateFirmware { get; private set; }
        public int CountUpdatePresetList { get; private set; }
        public IList<SystemListBaseWrapper> Devices { get; }

        public SystemListUpdateDevices(IList<SystemListBaseWrapper> devices)
        {
            Devices = devices;
            evaluateCountUpdateable();
        }

        #region Update metods
        /// <summary>
        /// A device can appear in both counts: preset lists count only SystemListWrapper items,
        /// while firmware counts any wrapper with CanBeUpdated.
        /// </summary>
        private void evaluateCountUpdateable()
        {
            CountUpdatePresetList = 0;
            CountUpdateFirmware = 0;

            Devices.ForEach(x =>
            {
                if (x is SystemListWrapper y && y.CanUpdatePresetsList) CountUpdatePresetList++;
                if (x.CanBeUpdated) CountUpdateFirmware++;
            });
        }
        private void firmwareUpdate()
        {
            var speakerMates = Devices.OfType<SystemListSpeakerMateWrapper>().Where(x => x.CanBeUpdated).Select(x => x.GetMate()).ToList();
            // Amplifiers of updatable mates are collected so the generic path below leaves them
            // out.
            var ampliToSkip = speakerMates.Select(x => x.Amplifier).Distinct().ToList();

            // With amplifier A hosting an updatable mate, A's RemoteableEntity is in ampliToSkip,
            // so A is not in selectedDevices even if it can be updated.
            var selectedDevices = Devices
                 .Where(w => w.RemoteWrap != null && w.CanBeUpdated && !ampliToSkip.Contains(w.RemoteableEntity))
                 .Select(s => s.RemoteWrap).ToList();

            //FWID Override
            if (VersionHandler.IsAny(VersionType.Alpha, VersionType.Beta) && Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Keyboard modifiers are read when this runs, so Control must be held as the
                // command fires. IDs from both paths are combined and deduplicated, giving one
                // file prompt per firmware ID.
                var selectedDevicesFirmwareIds = selectedDevices
                        .Select(x => ((IProvideFirmwareModelId)x.Model).FirmwareModelIdentifier)
                        .Merge(speakerMates.Select(x => ((IProvideFirmwareModelId)x.Model).FirmwareModelIdentifier));

                foreach (var fwid in selectedDevicesFirmwareIds.Distinct())
                {
                    var selectFilesResult = IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(
                            null,
                            new SelectPathDialogOptions(SelectPathDialogMode.Files)
                            {
                                Title = $"Select update file for FW ID \"{fwid}\"",
                                Filter = "Firmware Files|*.upd;*.bin;*.zip;*.update;*.swu|All Files|*.*",
                            });

                    // A canceled dialog skips only this ID; the remaining IDs are still offered.
                    if (selectFilesResult.WasCanceled) continue;

                    var filepath = selectFilesResult.Paths.FirstOrDefault();

                    if (filepath != null)
                    {
                        var info = FirmwareDownloadManager.Istance.GetFirmwareInfo(fwid);

                        if (info != null)
                        {
                            // Clearing the decrypted path makes the speaker-mate path call
                            // DecryptFirmware again instead of reusing an earlier decrypted file.
                            // It is cleared even if the copy below fails.
                            info.DecryptedFilePathLocal = null;

                            try
                            {
                                // Overwrites the local firmware file for this ID. A failed copy
                                // shows a message, and the update still goes ahead with whatever
                                // file is already there.
                                System.IO.File.Copy(filepath, info.FilePathLocal, true);
                            }
                            catch
                            {
                                MessageBox.Show("Error on file copy");
                            }
                        }
                    }
                }
            }

            // Both calls start background tasks and return at once, so Update closes the screen
            // while the updates run.
            updateFirmwareOfSelectedSpeakerMates(speakerMates);
            updateFirmwareOfSelectedDevices(selectedDevices);
        }

        /// <summary>
        /// Where is deferred, so each alert appears only when UpdateFirmwares enumerates the
        /// sequence. Models without IHaveFwUpdateAlert pass straight through; other entities are
        /// kept only on an OK result, and when SkipIfUserNotConfirms is false only an OK button is
        /// offered.
        /// </summary>
        private static void updateFirmwareOfSelectedDevices(IEnumerable<FirmwareUpdatableEntity> entities)
        {
            Task.Factory.StartNew(() =>
            {
                FirmwareUpdater.Istance.UpdateFirmwares(entities
                    .Where(x =>
                    {
                        if (!(x.Model is IHaveFwUpdateAlert updatable)) return true;
                        var alert = updatable.GetSelectionAlert(x.Entity);

                        var buttons = alert.SkipIfUserNotConfirms ? MessageBoxButton.OKCancel : MessageBoxButton.OK;
                        return IoC.Get<IWindowManagerEx>().ShowMessageBox(
                            null,
                            alert.Message,
                            AudioCommonTextKeys.WarningExclamation.GetString(),
                            buttons,
                            MessageBoxImage.Warning,
                            MessageBoxResult.OK,
                            (object)null
                        ) == MessageBoxResult.OK;
                    }));
            });
        }
        /// <summary>
        /// Within each amplifier group, every mate must share one firmware ID. The first mismatch
        /// logs a warning and drops the whole group. Example: amplifier A with mates X, X is
        /// queued, while amplifier B with mates X, Y is not. Images are loaded once per ID and
        /// reused across groups.
        /// </summary>
        private static void updateFirmwareOfSelectedSpeakerMates(IEnumerable<ISpeakerMate> speakerMates)
        {
            Task.Factory.StartNew(() =>
            {
                var firmwaresBytes = new Dictionary<string, byte[]>();

                var speakersToUpdate = new Dictionary<ICanSupportSpeakerMate, List<ISpeakerMate>>();

                //for each group of speakerMates controlled by the same amplifier
                foreach (var ampliGroup in speakerMates.GroupBy(x => x.Amplifier))
                {
                    var mates = new List<ISpeakerMate>();

                    string firmwareModelIdentifier = null;

                    //for each speakerMate in group 
                    foreach (var mate in ampliGroup)
                    {
                        //if the speaker mates does not share the same fw find another ampli
                        if (firmwareModelIdentifier == null)
                        {
                            firmwareModelIdentifier = ((IProvideFirmwareModelId)mate.Model).FirmwareModelIdentifier;
                        }
                        else if (firmwareModelIdentifier != ((IProvideFirmwareModelId)mate.Model).FirmwareModelIdentifier)
                        {
                            LogManager.WriteWarning("All speaker mates must have the same firmware id to be updated found {0} - expected {1} on {2}",
                                ((IProvideFirmwareModelId)mate.Model).FirmwareModelIdentifier, firmwareModelIdentifier, mate.GetLogInfos());
                            // An empty list makes the Count check below skip this amplifier even
                            // though firmwareModelIdentifier is set.
                            mates.Clear();
                            break;
                        }

                        mates.Add(mate);
                    }

                    if (firmwareModelIdentifier != null && mates.Count > 0)
                    {
                        // Each failure here (no info, failed decryption, empty image) continues
                        // before the group reaches speakersToUpdate. This keeps the final
                        // firmwaresBytes lookup from missing.
                        if (!firmwaresBytes.ContainsKey(firmwareModelIdentifier))
                        {
                            var firmwareInfo = FirmwareDownloadManager.Istance.GetFirmwareInfo(firmwareModelIdentifier);
                            if (firmwareInfo == null)
                            {
                                LogManager.WriteWarning("No firmware found for {0}", firmwareModelIdentifier);
                                continue;
                            }

                            if (string.IsNullOrEmpty(firmwareInfo.DecryptedFilePathLocal) || !System.IO.File.Exists(firmwareInfo.DecryptedFilePathLocal))
                            {
                                var decryptedFilepath = FirmwareDownloadManager.Istance.DecryptFirmware(firmwareModelIdentifier, FirmwareUpdateType.Standard, false);
                                if (string.IsNullOrEmpty(decryptedFilepath))
                                {
                                    LogManager.WriteWarning("Firmware decryption failed for {0}", firmwareModelIdentifier);
                                    continue;
                                }

                                firmwareInfo.DecryptedFilePathLocal = decryptedFilepath;
                            }

                            var firmwareBytes = System.IO.File.ReadAllBytes(firmwareInfo.DecryptedFilePathLocal);

                            // The decrypted file is deleted right after reading. The path is
                            // cleared only when the delete succeeds, so an undeleted file is found
                            // again by the exists check above.
                            if (DalroVio.IO.File.TryDelete(firmwareInfo.DecryptedFilePathLocal))
                                firmwareInfo.DecryptedFilePathLocal = null;

                            if (firmwareBytes.Length == 0)
                            {
                                LogManager.WriteWarning("Empty firmware for {0}", firmwareModelIdentifier);
                                continue;
                            }

                            firmwaresBytes[firmwareModelIdentifier] = firmwareBytes;
                        }

                        speakersToUpdate[ampliGroup.Key] = mates;
                    }
                }

                // Amplifier groups update in parallel. The first mate's ID selects the bytes,
                // which holds for the whole group because every mate matched it.
                return System.Threading.Tasks.Parallel.ForEachAsync(speakersToUpdate, async (matesGroup, _) =>
                {
                    await matesGroup.Key.UpdateSpeakerMates(matesGroup.Value, firmwaresBytes[((IProvideFirmwareModelId)matesGroup.Value[0].Model).FirmwareModelIdentifier]);
                });
            });
        }

        /// <summary>
        /// Passes the RemoteableEntity of every wrapper in Devices, on a background task.
        /// </summary>
        private void updatePresetLists()
        {
            Task.Factory.StartNew(() =>
            {
                IoC.Get<IFpspkUpdater>().TryUpdateLibrary(Devices.Select(y => y.RemoteableEntity));
            });
        }

        #endregion
        public void Close()
        {
            if (!IsActive) return;
            try { TryClose(); }
            catch (Exception ex) { LogManager.WriteError(ex.GetLogMessage("Can't close offline object finder")); }
        }
        /// <summary>
        /// Only "Firmware" and "PresetList" start work and close the screen; any other value
        /// returns and leaves the screen open.
        /// </summary>
        public void Update(string value)
        {
            switch (value)
            {
                case "Firmware": firmwareUpdate(); break;
                case "PresetList": updatePresetLists(); break;
                default: return;
            }
            Close();
        }
    }
}
