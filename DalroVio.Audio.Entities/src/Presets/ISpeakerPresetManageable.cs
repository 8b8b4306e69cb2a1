/*
 * Builds aggregated commands for importing, deleting, locking and listing speaker presets, checks
 * locks and passwords, and returns the on-board presets.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Presets
{
  // 122 (reached through 090) holds a namespace DalroVio.SpeakerPreset, which would hide the type below
  using SpeakerPreset = DalroVio.Audio.Common.SpeakerPreset;

  public interface ISpeakerPresetManageable
  {
    BaseAggregatedCommand GetSpeakerPresetImportCommand(SpeakerPresetLibraryItem speakerPreset);

    /// <summary>
    /// Import and lock take a SpeakerPresetLibraryItem, while delete and the lock checks take the
    /// SpeakerPreset bound by the alias above; delete and list also select a SpMemoryTypeEnum.
    /// </summary>
    BaseAggregatedCommand GetSpeakerPresetDeleteCommand(SpMemoryTypeEnum memoryType, SpeakerPreset speakerPreset);

    BaseAggregatedCommand GetSpeakerPresetLockCommand(string password, SpeakerPresetLibraryItem speakerPreset);

    BaseAggregatedCommand GetSpeakerPresetListCommand(SpMemoryTypeEnum memoryType);

    bool SpeakerPresetIsLocked(SpeakerPreset speakerPreset);

    bool CheckSpeakerPresetLockingPassword(string password, SpeakerPreset speakerPreset);

    List<SpeakerPresetResponseItem> GetOnBoardSpeakerPresets();
  }
}
