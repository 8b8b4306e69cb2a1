using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Events.Enums;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// The preset-management members of the Adau entity (IPresetManageable) that work on the preset
    /// slots: listing, locking, importing and the replies of the preset commands.
    /// </summary>
    public partial class AdauBased
    {
        #region IProvideEventSourceType

        /// <summary>
        /// Events raised by an Adau entity come from the device.
        /// </summary>
        public EventType EventType => EventType.Device;

        #endregion

        #region Current preset

        /// <summary>
        /// The definition table of the preset a module runs sets that module's architecture and blocks.
        /// </summary>
        private bool UpdateCurrentPresetAvailabilityTableOperationHandler(Operation operation)
        {
            var updOp = (UpdateCurrentPresetAvailabilityTableOperation)operation;
            if (updOp == null || updOp.ModuleId >= Modules.Length)
            {
                return false;
            }

            Modules[updOp.ModuleId].UpdateAvailabilityTable(updOp.RawDefinitionTableData);
            return true;
        }

        #endregion

        #region IPresetManageable

        /// <summary>
        /// The slot list is read from the device, so it can be listed only while the link is active.
        /// </summary>
        public bool CanPresetList()
        {
            return IsLinkActive;
        }

        /// <summary>
        /// The Adau device keeps a preset in each slot and has no delete (CanPresetDelete is false).
        /// </summary>
        public void PresetDelete(int presetNumber)
        {
            throw new NotSupportedException("Adau devices cannot delete a preset slot.");
        }

        /// <summary>
        /// The sources give no rule for the password of a locked preset slot, so no password unlocks
        /// one: every password is refused and a locked slot stays locked.
        /// </summary>
        public bool CheckSlotLockingPassword(string password, PresetEntry entry)
        {
            return false;
        }

        /// <summary>
        /// Builds the slot list from the reply of <see cref="GetPresetList"/>: one name for each slot
        /// of each module, in the order the list command asked for them.
        /// </summary>
        public SimpleObservableCollection<PresetEntry> PresetListResponseHandle(Operation operation)
        {
            var presets = new SimpleObservableCollection<PresetEntry>();
            var operations = operation is BaseAggregatedOperation aggregated
                                 ? aggregated.Operations
                                 : new[] { operation };

            foreach (var nameOperation in operations.OfType<UpdateCurrentPresetNameOperation>())
            {
                if (nameOperation.Command is not GetCurrentPresetNameCommand nameCommand || nameCommand.ModuleId >= Modules.Length)
                {
                    continue;
                }

                var module = Modules[nameCommand.ModuleId];
                var entry = new PresetEntry(MemoryTypeEnum.EEPROM, nameCommand.PresetNo, nameOperation.PresetName?.Trim('\0', ' '))
                {
                    ModuleId = nameCommand.ModuleId,
                    DeviceFamilyId = Model.DeviceFamily.ID,
                    IsEmpty = string.IsNullOrEmpty(nameOperation.PresetName?.Trim('\0', ' ')),
                    IsActive = module.ActivePreset.RemoteState == nameCommand.PresetNo
                };
                entry.SetIsEditable(!SlotIsLocked((int)nameCommand.ModuleId, nameCommand.PresetNo));
                presets.Add(entry);
            }

            return presets;
        }

        /// <summary>
        /// A loaded preset changes every parameter of the device: the entity reads it again.
        /// </summary>
        public void PresetLoadResponseHandle()
        {
            IsLoadingPreset = false;
            ForceInitialization(0);
        }

        /// <summary>
        /// A saved preset changes the slot names: the list is read again.
        /// </summary>
        public void PresetSaveResponseHandle()
        {
            PresetList(MemoryTypeEnum.EEPROM);
        }

        /// <summary>
        /// Kept for the interface: the slot list is read again, as after a save.
        /// </summary>
        public void PresetDeleteResponseHandle()
        {
            PresetList(MemoryTypeEnum.EEPROM);
        }

        /// <summary>
        /// Writes the preset into its slot and reads the slot list back (as PresetImport does).
        /// </summary>
        public BaseAggregatedCommand GetPresetImportCommand(PresetEntry entry)
        {
            return new AggregatedCommand(new SetPresetLoadCommand(entry.ModuleId, entry.Id, entry.Data, false, true, false, true),
                                         new GetPresetList(new uint[] { entry.ModuleId }));
        }

        /// <summary>
        /// Locks the entry's slot with the password: the slot's bit (module * 4 + slot, as SlotIsLocked
        /// reads it) is added to the slots already locked, then the locking state is read back.
        /// </summary>
        public BaseAggregatedCommand GetPresetLockCommand(string password, PresetEntry entry)
        {
            ushort lockingData = 0;
            for (var i = 0; i < m_SlotLockingInfo.Length; i++)
            {
                if (m_SlotLockingInfo[i])
                {
                    lockingData |= (ushort)(1 << i);
                }
            }

            lockingData |= (ushort)(1 << ((int)entry.ModuleId * 4 + entry.Id));

            return new AggregatedCommand(new SetSlotLockingCommand(password, lockingData), new GetSlotLockingCommand());
        }

        /// <summary>
        /// Reads the names of every module's slots.
        /// </summary>
        public BaseAggregatedCommand GetPresetListLoadCommand(MemoryTypeEnum memoryType)
        {
            return new GetPresetList(Enumerable.Range(0, Modules.Length).Select(i => (uint)i).ToArray());
        }

        #endregion
    }
}
