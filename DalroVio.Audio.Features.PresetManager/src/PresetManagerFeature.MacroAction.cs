/*
 * Turns the feature's selection state into macro actions and runs them on devices. Play picks one
 * builder per device. KAmplifier devices share a cached list built by CreateActions, and the
 * download direction of IPresetManageable devices reuses that cache. All other lists are built on
 * each call from PresetsList, SpeakersLibrary and the password properties. The transfer direction
 * follows from the memory types: a SnapshotStorage source uploads the preset list to the device, a
 * SnapshotStorage destination downloads to DownloadPath, and anything else copies between device
 * memories. Each list is loaded into the device's PresetManagerProxyFeature macro; Retry, Pause
 * and Stop act on those same macros, and wrong passwords or bad library rows are reported through
 * the two event delegates.
 */
namespace DalroVio.Audio.Features.PresetManager
{
    using global::DalroVio.Audio.Features.PresetManager;
    using global::DalroVio.Audio.Features.PresetManager.Actions;
    using global::DalroVio.Audio.Common.Adau.Commands;
    using global::DalroVio.Audio.Windows;
    using global::DalroVio.Audio.Entities.Features;
    using global::DalroVio.Audio.Entities.Presets;
    using global::DalroVio.Collections;
    using global::DalroVio.Entities;
    using global::DalroVio.Extensions;
    using global::DalroVio.Macroing;
    using global::DalroVio.Windows.Extensions;
    using global::DalroVio.Windows.Globalization;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using System.Windows;
    using System.Linq;

    using CommonUtilities = global::DalroVio.Audio.Common.Utilities;


    public partial class PresetManagerFeature : Feature, INotifyPropertyChanged
    { 
        

        /// <summary>
        /// Rebuilds the cache under the write lock only when it is flagged stale. The flag is
        /// checked again after the lock is acquired, so concurrent callers build it once. Because
        /// CreateActions is lazy, the ToArray call here is where all property values are read.
        /// </summary>
        private void EnsureMacroActions()
        {
            using (WriteLockToken token = m_IsActionsCacheInvalid.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (m_IsActionsCacheInvalid.Value == false)
                    return;
                m_ActionsCache = CreateActions(m_Source[SelectedFamily.ID], m_Destination[SelectedFamily.ID]).ToArray();
                m_IsActionsCacheInvalid.Value = false;
            }
        }

        /// <summary>
        /// Chooses the direction from the memory types. The source is tested first, so a
        /// SnapshotStorage source means export whatever the destination is.
        /// </summary>
        private IEnumerable<MacroAction> CreateActions(SourceOrDestination source, SourceOrDestination destination)
        {
            if (source.MemorySlot.MemoryType == MemoryTypeEnum.SnapshotStorage)
            {
                return CreateExportActions(m_PresetsList[SelectedFamily.ID].ToArray(), destination.MemorySlot.MemoryType, destination.Offset);
            }
            else if (destination.MemorySlot.MemoryType == MemoryTypeEnum.SnapshotStorage)
            {
                return CreateImportActions(source.MemorySlot.MemoryType, source.Offset, m_DownloadPath);
            }
            else
            {
                return CreateMoveActions(source.MemorySlot.MemoryType, source.Offset, destination.MemorySlot.MemoryType, destination.Offset);
            }
        }

        /// <summary>
        /// Entry i is written to slot destinationSlot + i, so inactive entries are skipped without
        /// shifting the rest. For example, with a window offset of 50, the active entry at index 3
        /// goes to slot 53. Empty entries erase their slot; the others are uploaded with their name
        /// and status.
        /// </summary>
        private IEnumerable<MacroAction> CreateExportActions(PresetEntry[] entries, MemoryTypeEnum destination, int destinationSlot)
        {
            yield return new GetAvailablePresetsActionMacro(new Audio.Common.Commands.KFRONT.GetAvailablePresets(destination), destination, _Helper.IsKAmplifier);

            // A LockedViewerAccess destination has its lock status read and is set with Password
            // before any write, then handled again after the writes according to Action.
            if (destination == MemoryTypeEnum.LockedViewerAccess)
            {
                yield return new GetLockStatusMacroAction();

                yield return new SetLockStatusMacroAction(0, 0, (int)Password);
            }

            for (int i = 0; i < entries.Length; i++)
            {
                var entry = entries[i];
                if (!entry.IsActive)
                    continue;

                if (entry.IsEmpty)
                {
                    foreach (var action in CreateEraseActions(destination, destinationSlot + i))
                        yield return action;
                }
                else
                {
                    foreach (var action in CreateUploadActions(entry, destination, destinationSlot + i))
                        yield return action;
                }
            }

            if (destination == MemoryTypeEnum.LockedViewerAccess)
            {
                switch (Action)
                {
                    // None sets the lock status again with Password. LockPresets changes the
                    // password to NewPassword, then sets the lock with LockPresetsNumber cast to
                    // byte and the new password. Any other action adds nothing.
                    case PresetsActions.None:
                        yield return new SetLockStatusMacroAction((int)Password);
                        break;

                    case PresetsActions.LockPresets:
                        yield return new ChangePasswordPresetMacroAction((int)Password, (int)NewPassword);
                        yield return new SetLockStatusMacroAction(1, (byte)LockPresetsNumber, (int)NewPassword);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Queries the preset list only for KModelFamily or DSP4-based families, then downloads
        /// each preset counted by the selected source's memory slot, starting at sourceOffset. It
        /// ends with one action that writes the presets list file into folderPath.
        /// </summary>
        private IEnumerable<MacroAction> CreateImportActions(MemoryTypeEnum source, int sourceOffset, string folderPath)
        {
            if (SelectedFamily is Audio.Models.KSeries.KModelFamily)
                yield return new GetAvailablePresetsActionMacro(new Audio.Common.Commands.KFRONT.GetAvailablePresets(source), source, _Helper.IsKAmplifier);
            else if (global::DeviceFamilyHelper.IsDsp4BasedDeviceFamily(SelectedFamily))
                yield return new GetAvailablePresetsActionMacro(new Audio.Common.DSP4.Commands.GetPresetList(), source, _Helper.IsDsp4);

            // The count is the memory slot's NumberOfPresets, added on top of sourceOffset.
            for (int i = 0; i < m_Source[SelectedFamily.ID].MemorySlot.NumberOfPresets; i++)
                foreach (var action in CreateDownloadActions(source, sourceOffset + i))
                    yield return action;

            foreach (var actions in CreatePresetsFileActions(folderPath))
                yield return actions;
        }

        /// <summary>
        /// Copies a fixed 50 slots, the width of one source window, from sourceOffset to
        /// destinationOffset, with the same lock handling before and after as export.
        /// </summary>
        private IEnumerable<MacroAction> CreateMoveActions(MemoryTypeEnum source, int sourceOffset, MemoryTypeEnum destination, int destinationOffset)
        {
            if (SelectedFamily is Audio.Models.KSeries.KModelFamily)
                yield return new GetAvailablePresetsActionMacro(new Audio.Common.Commands.KFRONT.GetAvailablePresets(source), source, _Helper.IsKAmplifier);
            else if (global::DeviceFamilyHelper.IsDsp4BasedDeviceFamily(SelectedFamily))
                yield return new GetAvailablePresetsActionMacro(new Audio.Common.DSP4.Commands.GetPresetList(), source, _Helper.IsDsp4);

            if (destination == MemoryTypeEnum.LockedViewerAccess)
            {
                yield return new GetLockStatusMacroAction();

                yield return new SetLockStatusMacroAction(0, 0, (int)Password);
            }

            for (int i = 0; i < 50; i++)
                foreach (var action in CreateCopyActions(source, sourceOffset + i, destination, destinationOffset + i))
                    yield return action;

            if (destination == MemoryTypeEnum.LockedViewerAccess)
            {
                switch (Action)
                {
                    case PresetsActions.None:
                        yield return new SetLockStatusMacroAction((int)Password);
                        break;

                    case PresetsActions.LockPresets:
                        yield return new ChangePasswordPresetMacroAction((int)Password, (int)NewPassword);
                        yield return new SetLockStatusMacroAction(1, (byte)LockPresetsNumber, (int)NewPassword);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The local predicates capture sourceSlot, so each action's availability check refers to
        /// the slot being copied. The sequence is: read the name, load, validate, then store into
        /// the destination slot.
        /// </summary>
        private IEnumerable<MacroAction> CreateCopyActions(MemoryTypeEnum source, int sourceSlot, MemoryTypeEnum destination, int destinationSlot)
        {
            bool CanExecuteIfPresetIsAvailable(MacroActionArgs actionArgs, out bool skip)
            {
                return _Helper.CanExecuteIfPresetIsAvailable(actionArgs, (byte)sourceSlot, out skip);
            }
            bool CanExecuteIfPresetIsAvailableAndNotLastUndefined(MacroActionArgs actionArgs, out bool skip)
            {
                return _Helper.CanExecuteIfPresetIsAvailableAndNotLastUndefined(actionArgs, (byte)sourceSlot, out skip);
            }

            yield return new GetPresetNameMacroAction(new Audio.Common.Commands.KFRONT.GetPresetName(source,
                (byte)sourceSlot), source, (byte)sourceSlot, _Helper.IsKAmplifier, CanExecuteIfPresetIsAvailable);

            yield return new LoadPresetMacroAction(new Audio.Common.Commands.KFRONT.LoadPreset(source,
                (byte)sourceSlot), source, (byte)sourceSlot, _Helper.IsKAmplifier, CanExecuteIfPresetIsAvailableAndNotLastUndefined, true);

            yield return new ValidatePresetMacroAction(false);

            yield return new StorePresetMacroAction(destination, (byte)destinationSlot);
        }

        /// <summary>
        /// Sets the device status from the entry, validates it, and stores it under the entry's
        /// name.
        /// </summary>
        private IEnumerable<MacroAction> CreateUploadActions(PresetEntry entry, MemoryTypeEnum destination, int destinationSlot)
        {
            yield return new SetStatusMacroAction(entry.Name, entry.Status, _Helper.IsKAmplifier);

            yield return new ValidatePresetMacroAction(true);

            yield return new StorePresetMacroAction(destination, (byte)destinationSlot, entry.Name);
        }

        /// <summary>
        /// KModelFamily reads the name, loads the preset and reads base values. DSP4-based families
        /// load with the slot number plus 2 and a predicate that always runs. Every family ends
        /// with ExportPresetMacroAction, which is the only action for other families.
        /// </summary>
        private IEnumerable<MacroAction> CreateDownloadActions(MemoryTypeEnum source, int sourceSlot)
        {
            bool __CanExecuteIfPresetIsAvailable(MacroActionArgs actionArgs, out bool skip)
            {
                return _Helper.CanExecuteIfPresetIsAvailable(actionArgs, (byte)sourceSlot, out skip);
            }
            bool __CanExecuteIfPresetIsAvailableAndNotLastUndefined(MacroActionArgs actionArgs, out bool skip)
            {
                return _Helper.CanExecuteIfPresetIsAvailableAndNotLastUndefined(actionArgs, (byte)sourceSlot, out skip);
            }
            if (SelectedFamily is Audio.Models.KSeries.KModelFamily)
            {
                yield return new GetPresetNameMacroAction(new Audio.Common.Commands.KFRONT.GetPresetName(source,
                    (byte)sourceSlot), source, (byte)sourceSlot, _Helper.IsKAmplifier, __CanExecuteIfPresetIsAvailable);

                yield return new LoadPresetMacroAction(new Audio.Common.Commands.KFRONT.LoadPreset(source,
                    (byte)sourceSlot), source, (byte)sourceSlot, _Helper.IsKAmplifier, __CanExecuteIfPresetIsAvailableAndNotLastUndefined, true);

                yield return new GetBaseValuesMacroAction(new Audio.Common.Commands.KFRONT.GetBaseValues(), _Helper.IsKAmplifier, _Helper.CanExecuteIfLastResultNotUndefined);
            }
            else if (global::DeviceFamilyHelper.IsDsp4BasedDeviceFamily(SelectedFamily))
            {
                yield return new LoadPresetMacroAction(new Audio.Common.DSP4.Commands.LoadPresetAndReadValues((byte)(sourceSlot + 2), 0), source, (byte)sourceSlot,  _Helper.IsDsp4,
                    (MacroActionArgs actionArgs, out bool skip) => { skip = false; return true; }, true);
            }

            yield return new ExportPresetMacroAction();
        }

        private static IEnumerable<MacroAction> CreateEraseActions(MemoryTypeEnum storage, int slot)
        {
            yield return new ErasePresetMacroAction(storage, (byte)slot);
        }

        private static IEnumerable<MacroAction> CreatePresetsFileActions(string folderPath)
        {
            yield return new CreatePresetsListFileMacroAction(folderPath, true);
        }

        /// <summary>
        /// Null or empty arguments mean every featureable of the selected family. Only those
        /// carrying a PresetManagerProxyFeature from this factory are retried; the others are
        /// passed over silently.
        /// </summary>
        public void Retry(params IFeatureable[] featurables)
        {
            if (featurables == null || featurables.Length == 0)
                featurables = m_Featureables[SelectedFamily.ID].ToArray();

            foreach (var featurable in featurables)
            {
                var proxyFeature = featurable.Features.FirstOrDefault(f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) as PresetManagerProxyFeature;
                if (proxyFeature != null)
                    proxyFeature.Macro.Retry();
            }
        }

        /// <summary>
        /// Builds ADAU actions directly rather than through the cache. The two blocks are
        /// independent: a LockedViewerAccess source adds downloads, and a LockedViewerAccess
        /// destination adds uploads. When neither side is LockedViewerAccess, the list is empty.
        /// </summary>
        private List<MacroAction> GetAdauMacroActions(bool[] adauSlotsLockingState, Audio.Models.Adau.Base.AdauBased adau)
        {
            var actions = new System.Collections.Generic.List<MacroAction>();


            if (m_Source[adau.Model.DeviceFamily.ID].MemorySlot.MemoryType == MemoryTypeEnum.LockedViewerAccess)
            {
                const int maxNumberOfBytesPerCommand = 1484;

                // The slot count comes from the first module's first memory slot and is applied to
                // every module.
                for (var presetSlot = 0; presetSlot < adau.Modules[0].MemorySlots[0].NumberOfPresets; presetSlot++)
                {
                    foreach (Audio.Models.Adau.Base.AdauBasedModule module in adau.Modules)
                    { 
                        actions.Add(new GetPresetNameMacroAction(new Audio.Common.Adau.Commands.GetCurrentPresetNameCommand((uint)module.Index, (byte)presetSlot), MemoryTypeEnum.LockedViewerAccess, (byte)presetSlot, _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined));
                            
                        // Each preset is read in chunks of at most 1484 bytes. 11872 / 1484 is
                        // exactly 8, so the loop emits steps 1/8 to 8/8 at offsets 0, 1484, …,
                        // 10388, after which totalSize reaches 0.
                        var totalSteps = Math.Max(1, 11872 / maxNumberOfBytesPerCommand);
                        var totalSize = 11872;
                        var totalOffset = 0;
                        var currentStep = 0;
                        while (totalSize > 0)
                        {
                            currentStep++;
                            var size = Math.Min(totalSize, maxNumberOfBytesPerCommand);
                            actions.Add(new GenericMacroAction(
                                new GetPresetDataCommand((uint)module.Index, (byte)presetSlot, totalOffset, size),
                                "Preset download (step " + currentStep + "/" + totalSteps + ")",
                                "Download preset data from " + ((IComponentContainer)module).ContainerName + " slot " + (presetSlot + 1),
                                _Helper.IsAdaubased,
                                _Helper.CanExecuteIfLastResultNotUndefined,
                                _Helper.HasSucceededIfNotRejected,
                                true,
                                true));

                            totalSize -= maxNumberOfBytesPerCommand;
                            totalOffset += size;
                        }

                        actions.Add(new ExportPresetMacroAction());
                    }
                }

                actions.Add(new CreatePresetsListFileMacroAction(m_DownloadPath, true));
            }

            if (m_Destination[adau.Model.DeviceFamily.ID].MemorySlot.MemoryType == MemoryTypeEnum.LockedViewerAccess)
            {
                // Builds the current lock state as a bit mask from SlotLockingInfo, with bit i for
                // slot i. Example: [true, false, true] gives 1 + 4 = 5. Any set bit means the
                // device counts as locked.
                var adauSlotsLocked = new ushort();
                for (var i = 0; i < adau.SlotLockingInfo.Length; i++)
                    adauSlotsLocked += (ushort)(adau.SlotLockingInfo[i] ? Math.Pow(2, i) : 0);
                var isLocked = adauSlotsLocked != 0;

                var presetUpdates = new List<uint>();
                foreach (var entry in PresetsList)
                {
                    // The index in the full list is the slot number, so inactive entries do not
                    // shift the others.
                    var i = PresetsList.IndexOf(entry);
                    if (!entry.IsActive)
                        continue;

                    var currentSlot = i;
                    foreach (var module in adau.Modules)
                    {
                        if (entry.IsEmpty)
                            continue;

                        var moduleIndex = module.Index;
                        // The module is queued for a list refresh before the password check, so a
                        // module skipped below is still refreshed.
                        presetUpdates.Add((uint)moduleIndex);

                        // A locked slot with a wrong Password skips only this module. The
                        // wrong-password event is raised at most once, at the end, when the
                        // device-wide check fails.
                        if (isLocked && adau.SlotIsLocked(module.Index, i))
                        {
                            if (!adau.CheckLockingPassword(Password.ToString()))
                                continue;
                        }

                        // The binary data is looked up in this order: status registry
                        // "Module_<index>"; the child status "Module<IndexforUser>Components" key
                        // "ActivePresetData"; the first child's "Module1_Activepresetbinarydata";
                        // then the status "rawData". If none exists, the whole build throws.
                        object binaryData;
                        if (!entry.Status.Status.Registry.TryGetValue($"Module_{moduleIndex}", out binaryData))
                        {
                            var moduleStatusPath = "Module" + module.IndexforUser + "Components";
                            var hasValue = false;
                            foreach (var childStatus in entry.Status.ChildrenStatus)
                            {
                                if (childStatus.Id == moduleStatusPath)
                                {
                                    hasValue = childStatus.Registry.TryGetValue("ActivePresetData", out binaryData);
                                    break;
                                }
                            }

                            if (!hasValue && !entry.Status.ChildrenStatus[0].Registry.TryGetValue("Module1_Activepresetbinarydata", out binaryData)
                                && !entry.Status.Status.Registry.TryGetValue("rawData", out binaryData))

                                throw new Exception("Binary data not present in pam file");
                        }
                        // The entry name, padded with spaces to 30 characters, is written into the
                        // bytes returned by GetCopy, and those bytes are sent by the upload
                        // command.
                        var binaryDataCopy = ((byte[])binaryData).GetCopy();
                        adau.Modules[moduleIndex].UpdatePresetNameInBinary(binaryDataCopy, entry.Name.PadRight(30, ' '));

                        actions.Add(
                            new GenericMacroAction(
                                new SetPresetLoadCommand((uint)moduleIndex, (byte)currentSlot, binaryDataCopy, true, false, true, false),"Preset upload to AUX", "Importing preset \"" + entry.Name + "\" to " + ((IComponentContainer)module).ContainerName + " slot AUX", _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfCrcHasGoneWell, true, true));

                        // True when the module's active preset is the target slot;
                        // SetPresetLoadCommand2 receives this value and its negation as its two
                        // flags.
                        bool valueChanged = (module).ActivePreset.RemoteState == currentSlot;

                        actions.Add(
                            new GenericMacroAction(
                                new SetPresetLoadCommand2((uint)moduleIndex, (byte)currentSlot,!valueChanged,valueChanged),
                                "Preset store from AUX to slot", "Storing preset \"" + entry.Name + "\" from " + ((IComponentContainer)module).ContainerName + " AUX to slot " + (currentSlot + 1), _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, true, true));
                    }

                    // With a lock action, each bit j where j % 4 == i follows
                    // adauSlotsLockingState for this slot. Example: i = 1 sets or clears bits 1,
                    // 5, 9 and 13; for i of 4 or more, no bit matches.
                    if (Action != PresetsActions.None)
                    {
                        for (var j = 0; j < 16; j++)
                        {
                            if (j % 4 == i)
                                if (adauSlotsLockingState[currentSlot])
                                    adauSlotsLocked |= (ushort)(1 << (ushort)j);
                                else
                                    adauSlotsLocked &= (ushort)~(1 << (ushort)j);
                        }
                    }
                }
                // The new mask is sent with NewPassword only for a lock action, and only when the
                // device is unlocked or Password checks. Otherwise the wrong-password event is
                // raised and no locking command is added.
                if (!isLocked || adau.CheckLockingPassword(Password.ToString()))
                {
                    if (Action != PresetsActions.None)
                    {
                        actions.Add(
                        new GenericMacroAction(
                            new SetSlotLockingCommand(NewPassword.ToString(), adauSlotsLocked),
                            "Slot Locking", "Setting slot locking", _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, true, true));
                    }            
                }
                else
                {
                    RaiseOnWrongUnlockingPasswordEvent(adau);
                }

                // One refresh covers every queued module index, with duplicates passed as
                // collected.
                if (presetUpdates.Count > 0)
                {
                    actions.Add(
                        new GenericMacroAction(
                            new GetPresetList(presetUpdates.ToArray()),
                            "Refresh presets list",
                            "Refreshing presets list", _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, true, true));
                }
            }
         return actions;
        }

        /// <summary>
        /// Every KAmplifier device receives a copy of the same cached list.
        /// </summary>
        private List<MacroAction> GetKseriesMacroActions()
        {
            EnsureMacroActions();
            return m_ActionsCache.ToList();
        }

        /// <summary>
        /// Returns an empty list for devices that are not IPresetManageable or whose CanPresetList
        /// is false. Only the two directions between SnapshotStorage and LockedViewerAccess produce
        /// actions.
        /// </summary>
        private List<MacroAction> GetPresetManageableMacroActions(IFeatureable featurable)
        {
            List<MacroAction> actions = new List<MacroAction>();
            var presetManageableDevice = featurable as IPresetManageable;
            if (presetManageableDevice == null)
                return actions;        // no commands

            if (!presetManageableDevice.CanPresetList())
                return actions;        // no command


            
            var source = m_Source[SelectedFamily.ID];
            var destination = m_Destination[SelectedFamily.ID];

            if (source.MemorySlot.MemoryType == MemoryTypeEnum.SnapshotStorage && destination.MemorySlot.MemoryType == MemoryTypeEnum.LockedViewerAccess)
            {
                foreach (var entry in PresetsList.Where(entry => entry.IsActive))
                {
                    // Id is the entry's position in PresetsList, cast to byte.
                    entry.Id = (byte)PresetsList.IndexOf(entry);
                    // Password is raised to MinPassword when it is lower. Example: Password 0 and
                    // MinPassword 1 give "1". A non-default LockingMode replaces this with the
                    // entry's own unlocking password.
                    var pwd = Password >= MinPassword ? Password.ToString() : MinPassword.ToString();

                    if (this.LockingMode != default(PresetSlotLockingMode))
                    {
                        pwd = entry.SlotUnLockingPassword;
                        entry.Password = CommonUtilities.ExtractCodeFromPassword(entry.SlotUnLockingPassword);
                    }
                    else
                    {
                        entry.Password = CommonUtilities.ExtractCodeFromPassword(pwd);
                    }

                    // The preset list is requested again for every active entry before its lock
                    // state is checked.
                    presetManageableDevice.PresetList(MemoryTypeEnum.LockedViewerAccess);
                    var isLocked = presetManageableDevice.PresetIsLocked(0, entry.Id);
                    // A slot that is unlocked, or locked with a password that checks, gets an
                    // optional AUX status action, an import and, for any action other than None, a
                    // lock command. Otherwise the wrong-password event names the 1-based slot.
                    if (!isLocked || presetManageableDevice.CheckSlotLockingPassword(pwd, entry))
                    {
                        // The AUX action needs a device supporting ISupportAuxPresetCommand and an
                        // entry that has a status or is not empty.
                        if (entry.Status != null || !entry.IsEmpty)
                        {
                            var presetManageable2 = presetManageableDevice as ISupportAuxPresetCommand;
                            if (presetManageable2 != null)
                            {
                                var setAuxMacroAction = new SetAuxMacroAction(entry.Name, entry.Status, _Helper.IsIPresetManageable);
                                actions.Add(setAuxMacroAction);
                            }
                        }

                        if (Action != PresetsActions.LockPresets)
                            entry.IsEditable = isLocked;

                        var importCommand = presetManageableDevice.GetPresetImportCommand(entry);

                        var importAction = new GenericMacroAction(importCommand,
                            "Preset upload",
                            string.Format("Importing preset {0} on slot n. {1}", entry.Name, entry.Id + 1),
                            _Helper.IsIPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, importCommand));
                        actions.Add(importAction);

                        if (Action != PresetsActions.None)
                        {
                            // The new lock password gets the same MinPassword floor; a non-default
                            // LockingMode uses the entry's SlotLockingPassword instead.
                            var pwd2 = (NewPassword >= MinPassword) ? NewPassword.ToString() : MinPassword.ToString();


                            if (this.LockingMode != default(PresetSlotLockingMode))
                            {
                                pwd2 = entry.SlotLockingPassword;
                            }
                            else if (!entry.IsEditable)
                            {
                                entry.SlotUnLockingPassword = pwd;
                            }

                            var lockCommand = presetManageableDevice.GetPresetLockCommand(pwd2, entry);
                            var lockAction = new GenericMacroAction(lockCommand, "Slot Locking", "Setting slot locking", _Helper.IsIPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, lockCommand));
                            actions.Add(lockAction);
                        }
                    }
                    else
                    {
                       RaiseOnWrongUnlockingPasswordEvent(featurable, (entry.Id+1).ToString());
                    }
                }
                // A final list reload is added even when every entry was skipped.
                var presetListLoadCommand = presetManageableDevice.GetPresetListLoadCommand(MemoryTypeEnum.LockedViewerAccess);
                var reloadPresetsAction = new GenericMacroAction(presetListLoadCommand, "Reloading preset list", 
                    string.Format("Reloding preset list"),
                    _Helper.IsIPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, presetListLoadCommand));
                actions.Add(reloadPresetsAction);
            }
            else if (source.MemorySlot.MemoryType == MemoryTypeEnum.LockedViewerAccess && destination.MemorySlot.MemoryType == MemoryTypeEnum.SnapshotStorage)
            {
                // The download direction reuses the shared cache built by CreateActions.
                EnsureMacroActions();
                actions = new List<MacroAction>(m_ActionsCache);
            }
            return actions;
        }

        /// <summary>
        /// Builds speaker preset actions for the upload direction: an optional delete-all, then for
        /// each flagged library row an optional delete, an import and an optional lock, and finally
        /// a list reload. Each lock check uses SpUnlockPassword, and locking uses SpPassword.
        /// </summary>
        private List<MacroAction> GetSpeakerPresetMangeableMacroActions(IFeatureable featurable)
        {
            List<MacroAction> actions = new List<MacroAction>();
            var speakerPresetManageable = featurable as Audio.Common.Interfaces.ISpeakerPresetManageable;

            if (speakerPresetManageable == null)
                return actions;                // no commands


            var source = m_Source[SelectedFamily.ID];
            var destination = m_Destination[SelectedFamily.ID];

            if (source.MemorySlot.MemoryType == MemoryTypeEnum.SnapshotStorage && destination.MemorySlot.MemoryType == MemoryTypeEnum.LockedViewerAccess)
            {
                string currPswd = SpUnlockPassword.ToString();
                var onBoardSpeakers = speakerPresetManageable.GetOnBoardSpeakerPresets();

                // SpDeleteAll deletes each on-board speaker preset that is unlocked or unlocks
                // with SpUnlockPassword; each of the others raises the wrong-password event with
                // its IndexName.
                if (SpDeleteAll)
                {
                    foreach (var speaker in onBoardSpeakers)
                    {
                        var isLocked = speakerPresetManageable.SpeakerPresetIsLocked(speaker);
                        if (!isLocked || speakerPresetManageable.CheckSpeakerPresetLockingPassword(currPswd, speaker))
                        {
                            var deleteCommand = speakerPresetManageable.GetSpeakerPresetDeleteCommand(DalroVio.Entities.SpMemoryTypeEnum.OnBoard, speaker);
                            var deleteAction = new GenericMacroAction(deleteCommand, "Speaker preset delete", string.Format("Deleting speaker preset {0} {1} {2}", speaker.IndexName, speaker.Family, speaker.Model), _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, deleteCommand));
                            actions.Add(deleteAction);
                        }
                        else
                        {
                            RaiseOnWrongUnlockingPasswordEvent(featurable, speaker.IndexName);
                        }
                    }
                }

                foreach (System.Data.DataRow item in SpeakersLibrary.Rows)
                {
                    // Rows with none of the three flags set are ignored.
                    if ((bool)item["Upload"] || (bool)item["Override"] || (bool)item["Lock"])
                    {
                        // A row whose Data is not a string dictionary raises the error event with
                        // a Brand-Family-Model id and is skipped; the remaining rows are still
                        // processed.
                        var properties = item["Data"] as Dictionary<string, string>;
                        if (properties == null) 
                        {
                            var id = string.Format("{0}-{1}-{2}", item["Brand"], item["Family"], item["Model"]);
                            RaiseOnErrorOccurredEvent(string.Format(LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, Localization.TextKeys.ErrorInvalidPreset), id),featurable);
                            continue;
                        }
                        var speaker = new DalroVio.Audio.Common.SpeakerPresetManageable(
                                                                                                (bool)item["Upload"],
                                                                                                (bool)item["Override"],
                                                                                                (bool)item["Lock"],
                                                                                                (bool)item["IsSnappable"],
                                                                                                (int)item["PresetType"],
                                                                                                (string)item["Brand"],
                                                                                                (string)item["Family"],
                                                                                                (string)item["Model"],
                                                                                                (int)item["WaysNum"],
                                                                                                (string)item["Description"],
                                                                                                properties,
                                                                                                (string)item["Path"],
                                                                                                (string)item["WaysType"]);


                        
                        var isLocked = speakerPresetManageable.SpeakerPresetIsLocked(speaker);
                        if (!isLocked || speakerPresetManageable.CheckSpeakerPresetLockingPassword(currPswd, speaker))
                        {
                            // Override deletes the existing preset before the import, unless
                            // delete-all has already run.
                            if (speaker.Override && SpDeleteAll == false)
                            {
                                var deleteCommand = speakerPresetManageable.GetSpeakerPresetDeleteCommand(DalroVio.Entities.SpMemoryTypeEnum.OnBoard, speaker);
                                var deleteAction = new GenericMacroAction(deleteCommand, "Speaker preset delete", string.Format("Deleting speaker preset {0} {1} {2}", System.IO.Path.GetFileNameWithoutExtension((speaker).Path), speaker.Family, speaker.Model), _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, deleteCommand));
                                actions.Add(deleteAction);
                            }

                            var importCommand = speakerPresetManageable.GetSpeakerPresetImportCommand(speaker);
                            var importAction = new GenericMacroAction(importCommand, "Speaker preset upload", string.Format("Importing speaker preset {0} {1} {2}", speaker.Brand, speaker.Family, speaker.Model), _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, importCommand));
                            actions.Add(importAction);

                            if (speaker.Lock)
                            {
                                var pwd = SpPassword.ToString();
                                var lockCommand = speakerPresetManageable.GetSpeakerPresetLockCommand(pwd, speaker);
                                var lockAction = new GenericMacroAction(lockCommand, "Speaker Preset Locking", "Setting speaker preset locking", _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, lockCommand));
                                actions.Add(lockAction);
                            }

                        }
                        else
                        {
                            RaiseOnWrongUnlockingPasswordEvent(featurable, System.IO.Path.GetFileNameWithoutExtension((speaker).Path));
                        }
                    }
                }

                var presetListLoadCommand = speakerPresetManageable.GetSpeakerPresetListCommand(DalroVio.Entities.SpMemoryTypeEnum.OnBoard);
                var reloadPresetsAction = new GenericMacroAction(presetListLoadCommand, "Get speaker preset list command", "Reloading speaker preset list", _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, presetListLoadCommand));
                actions.Add(reloadPresetsAction);
            }
            else if (source.MemorySlot.MemoryType == MemoryTypeEnum.LockedViewerAccess && destination.MemorySlot.MemoryType == MemoryTypeEnum.SnapshotStorage)
            {
                // The download direction only refreshes the shared cache; no speaker actions are
                // returned.
                EnsureMacroActions();
                actions = new List<MacroAction>();
            }
            return actions;
        }

        /// <summary>
        /// Returns -1 when the device does not provide a retry count per command.
        /// </summary>
        private static int getMaxRetries(IFeatureable device, Command command) 
        {
            int maxRetries = -1;
            if (device is Audio.Common.Interfaces.IProvideCommandRetries)
                maxRetries = ((Audio.Common.Interfaces.IProvideCommandRetries)device).GetCommandRetries(command);

            return maxRetries;
        }

        /// <summary>
        /// Only devices that are not busy and have an active link are handled; if there are none,
        /// nothing happens, not even the skipped-devices warning.
        /// </summary>
        public void Play(bool[] adauSlotsLockingState, params IFeatureable[] featurables)
        {
            var oneOrMoreSkipped = false;
            var devices = featurables.Where(x => !((RemoteableEntity)x).IsBusy && ((RemoteableEntity)x).IsLinkActive).ToList();
            if (!devices.Any())
                return;

            foreach (var pDevice in devices)
            {
                var actions = new List<MacroAction>();
                var featurable = pDevice as DalroVio.Entities.IStatusAware;
                // KAmplifier and AdauBased are checked before IPresetManageable, so a device
                // matching several gets only the first builder. An IPresetManageable device that
                // cannot play is skipped entirely, including its speaker actions, and sets the
                // warning flag.
                if (pDevice is Audio.Models.KSeries.KAmplifier)
                    actions = GetKseriesMacroActions();
                else if (pDevice is Audio.Models.Adau.Base.AdauBased)
                    actions = GetAdauMacroActions(adauSlotsLockingState, pDevice as Audio.Models.Adau.Base.AdauBased);
                else if (pDevice is IPresetManageable)
                {
                    if (((IPresetManageable)pDevice).CanPlayPresetManager)
                        actions = GetPresetManageableMacroActions(pDevice);
                    else
                    {
                        oneOrMoreSkipped = true;
                        continue;
                    }
                }

                // Speaker actions are appended after whatever the builder above produced.
                if (pDevice is Audio.Common.Interfaces.ISpeakerPresetManageable) 
                {
                    actions.AddRange(GetSpeakerPresetMangeableMacroActions(pDevice));
                }

                var feature = pDevice.Features.FirstOrDefault(f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) as PresetManagerProxyFeature;
                // The macro is replaced only for IStatusAware devices whose macro is neither
                // executing nor paused. Play is still called whenever a proxy exists, so a paused
                // macro resumes with its previous actions.
                if (featurable != null && feature != null && feature.Macro.OverallState != MacroState.Executing && feature.Macro.OverallState != MacroState.Paused)
                {
                    feature.Macro.Clear();
                    feature.Macro.Import(actions.ToArray());
                }

                if (feature != null)
                    feature.Macro.Play();
            }

            // One warning is shown after all devices, however many were skipped.
            if (oneOrMoreSkipped)
            {
                MessageBox.Show(LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, Localization.TextKeys.SomeDevicesSkipped), LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, Localization.TextKeys.SomeDevicesSkippedTitle), MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Armonia.Common.Localization.Helper.GetMessageBoxOptions());
            }
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so the same instance is both
        /// checked and invoked.
        /// </summary>
        private void RaiseOnWrongUnlockingPasswordEvent(IFeatureable device)
        {
            OnWrongUnlockingPasswordEventDelegate handler = m_OnWrongUnlockingPasswordEvent;
            if (handler != null)
                handler(device);
        }
        private void RaiseOnWrongUnlockingPasswordEvent(IFeatureable device, string id)
        {
            OnWrongUnlockingPasswordEventDelegate handler = m_OnWrongUnlockingPasswordEvent;
            if (handler != null)
                handler(device, id);
        }
        private void RaiseOnErrorOccurredEvent(string message, IFeatureable device)
        {
            OnErrorOccurredEventDelegate handler = m_OnErrorOccurredEvent;
            if (handler != null)
                handler(message, device);
        }

        /// <summary>
        /// Pauses each proxy macro, and clears IsBusy on every RemoteableEntity even when it has no
        /// proxy.
        /// </summary>
        public void Pause(params IFeatureable[] featurables)
        {
            if (featurables == null || featurables.Length == 0)
                featurables = m_Featureables[SelectedFamily.ID].ToArray();

            foreach (var featurable in featurables)
            {
                var proxyFeature = featurable.Features.FirstOrDefault(f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) as PresetManagerProxyFeature;
                if (proxyFeature != null)
                    proxyFeature.Macro.Pause();
                if (featurable is RemoteableEntity)
                    ((RemoteableEntity)featurable).IsBusy = false;
            }
        }

        /// <summary>
        /// Unlike Pause, IsBusy is cleared only when a proxy feature was found and stopped.
        /// </summary>
        public void Stop(params IFeatureable[] featurables)
        {
            if (featurables == null || featurables.Length == 0)
                featurables = m_Featureables[SelectedFamily.ID].ToArray();

            foreach (var featurable in featurables)
            {
                var proxyFeature = featurable.Features.FirstOrDefault(f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) as PresetManagerProxyFeature;
                if (proxyFeature != null)
                {
                    proxyFeature.Macro.Stop();
                    if (featurable is RemoteableEntity)
                        ((RemoteableEntity)featurable).IsBusy = false;
                }
            }
        }
    }
}
