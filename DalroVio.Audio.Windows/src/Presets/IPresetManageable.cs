/*
 * Declares the full preset management contract: load, save, lock, import and management support,
 * plus listing, deleting and exporting presets, each paired with a Can* query. Deletion has start
 * and finish notifications, response handlers process list, load, save and delete results, and
 * factory methods build aggregated commands for import, lock and list loading. IPresetManageableEx
 * adds events for list updates and active-preset changes.
 */
using DalroVio.Audio.Presets.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Presets
{
    /// <summary>
    /// Handlers receive the preset that has become active.
    /// </summary>
    public delegate void ActivePresetChanged(IPresetInfo currentPreset);
    public interface IPresetManageable :
        ISupportPresetLoad,
        ISupportPresetSave,
        ISupportPresetLock,
        ISupportPresetImport,
        ISupportPresetManagement
    {
        #region commands
        void PresetList(MemoryTypeEnum memoryType);
        bool CanPresetList();
        void PresetDelete(int presetNumber);
        bool CanPresetDelete();

        /// <summary>
        /// The overloads accept the preset either as an entry or as a number.
        /// </summary>
        void OnPresetDeleting(PresetEntry preset);
        void OnPresetDeleting(int presetNumber);
        /// <summary>
        /// The result flag carries the outcome of the deletion.
        /// </summary>
        void OnPresetDeleted(PresetEntry preset, bool result);

        void PresetExport(PresetEntry preset);
        bool CanPresetExport();
        bool CheckLockingPassword(string password);
        bool CheckSlotLockingPassword(string password, PresetEntry entry);
        #endregion

        #region response handlers
        /// <summary>
        /// The only response handler that returns data: it takes the list request's Operation and
        /// gives back the presets as an observable collection.
        /// </summary>
        SimpleObservableCollection<PresetEntry> PresetListResponseHandle(Operation operation);
        void PresetLoadResponseHandle();
        void PresetSaveResponseHandle();
        void PresetDeleteResponseHandle();
        #endregion

        #region commands

        /// <summary>
        /// Gets the preset import command.
        /// </summary>
        BaseAggregatedCommand GetPresetImportCommand(PresetEntry entry);
        
        /// <summary>
        /// Gets preset lock command.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <param name="entry">The preset entry.</param>
        BaseAggregatedCommand GetPresetLockCommand(string password, PresetEntry entry);
        /// <summary>
        /// Gets the preset list load command.
        /// </summary>
        /// <param name="memoryType">The memory type.</param>
        BaseAggregatedCommand GetPresetListLoadCommand(MemoryTypeEnum memoryType);
        
        bool CanPlayPresetManager { get; }

        #endregion commands
    }

    /// <summary>
    /// Repeating the ISupport* bases already inherited through IPresetManageable adds no members,
    /// so this interface extends it only with its two events.
    /// </summary>
    public interface IPresetManageableEx :
        IPresetManageable,
        ISupportPresetLoad,
        ISupportPresetSave,
        ISupportPresetLock,
        ISupportPresetImport,
        ISupportPresetManagement
    {
        #region Events

        /// <summary>
        /// <para>Fires when the list of presets on the amplifier have been changed</para>
        /// </summary>
        event PresetsListUpdateEvent OnPresetListUpdated;

        event ActivePresetChanged OnActivePresetChanged;
        #endregion
    }
}
