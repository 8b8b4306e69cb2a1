/*
 * Declares getters that return aggregated commands to import, delete, lock and list presets. It
 * also declares two yes-or-no checks on a preset and a query that returns response items.
 */
namespace DalroVio.Audio.Common.Interfaces
{
	using System.Collections.Generic;

	using DalroVio.Entities;

	public interface ISpeakerPresetManageable
	{
		BaseAggregatedCommand GetSpeakerPresetImportCommand(SpeakerPresetLibraryItem speakerPreset);
		/// <summary>
		/// Delete and list pick a memory area through the memory type. Import and lock take a
		/// library item instead.
		/// </summary>
		BaseAggregatedCommand GetSpeakerPresetDeleteCommand(SpMemoryTypeEnum memoryType, SpeakerPreset speakerPreset);
		BaseAggregatedCommand GetSpeakerPresetLockCommand(string password, SpeakerPresetLibraryItem speakerPreset);
		BaseAggregatedCommand GetSpeakerPresetListCommand(SpMemoryTypeEnum memoryType);
		bool SpeakerPresetIsLocked(SpeakerPreset speakerPreset);
		bool CheckSpeakerPresetLockingPassword(string password, SpeakerPreset speakerPreset);
		List<SpeakerPresetResponseItem> GetOnBoardSpeakerPresets();
	}
}
