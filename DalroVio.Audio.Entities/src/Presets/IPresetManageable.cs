/*
 * Gathers the preset load, save, lock, import and management contracts and adds listing, deletion,
 * export, password checks, response handlers and command builders. Most actions come with a Can
 * query. Deletion mirrors load and save, with Deleting and Deleted hooks that take either a
 * PresetEntry or a number. The command getters return BaseAggregatedCommand objects.
 */
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Presets.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Presets
{
  public interface IPresetManageable : ISupportPresetLoad, ISupportPresetSave, ISupportPresetLock, ISupportPresetImport, ISupportPresetManagement
  {
    void PresetList(MemoryTypeEnum memoryType);
    bool CanPresetList();

    void PresetDelete(int presetNumber);
    bool CanPresetDelete();
    void OnPresetDeleting(PresetEntry preset);
    void OnPresetDeleting(int presetNumber);
    void OnPresetDeleted(PresetEntry preset, bool result);

    void PresetExport(PresetEntry preset);
    bool CanPresetExport();

    bool CheckLockingPassword(string password);
    bool CheckSlotLockingPassword(string password, PresetEntry entry);

    #region Preset list

    /// <summary>
    /// Unlike the other response handlers, the list handler takes an Operation and returns the
    /// collection of PresetEntry items.
    /// </summary>
    SimpleObservableCollection<PresetEntry> PresetListResponseHandle(Operation operation);

    #endregion

    #region Preset load

    void PresetLoadResponseHandle();

    #endregion

    #region Preset save

    void PresetSaveResponseHandle();

    #endregion

    #region Preset delete

    void PresetDeleteResponseHandle();

    #endregion

    #region Preset import

    BaseAggregatedCommand GetPresetImportCommand(PresetEntry entry);

    #endregion

    #region Preset lock

    BaseAggregatedCommand GetPresetLockCommand(string password, PresetEntry entry);

    #endregion

    #region Preset list

    BaseAggregatedCommand GetPresetListLoadCommand(MemoryTypeEnum memoryType);

    #endregion

    bool CanPlayPresetManager { get; }
  }

  public delegate void ActivePresetChanged(IPresetInfo currentPreset);
}
