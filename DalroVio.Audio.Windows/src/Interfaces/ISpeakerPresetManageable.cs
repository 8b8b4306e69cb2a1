using System.Collections.Generic;
using DalroVio.Audio.Presets;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes a multiple manufacturer speaker preset manageable removable device
    /// </summary>
    public interface ISpeakerPresetManageable
    {
        /// <summary>
        /// Gets the speaker preset import command from the json library
        /// </summary>
        /// <param name="speakerPreset">The speaker preset object</param>
        /// <returns>The speaker preset import command.</returns>
        BaseAggregatedCommand GetSpeakerPresetImportCommand(SpeakerPresetLibraryItem speakerPreset);
        /// <summary>
        /// Gets the speaker preset delete command for the speaker presets stored on memory device
        /// </summary>
        /// <param name="memoryType">The device memory type</param>
        /// <param name="speakerPreset">The speaker preset object</param>
        /// <returns>The deleter preset command.</returns>
        BaseAggregatedCommand GetSpeakerPresetDeleteCommand(SpMemoryTypeEnum memoryType,SpeakerPreset speakerPreset);
        /// <summary>
        /// Gets the speaker preset lock/unlock command for the speaker presets stored on memory device
        /// </summary>
        /// <param name="speakerPreset">The speaker preset object</param>
        /// <param name="password">The password to be set. Use null to lock speaker preset</param>
        /// <returns>The lock/unlock speaker preset command</returns>
        BaseAggregatedCommand GetSpeakerPresetLockCommand(string password, SpeakerPresetLibraryItem speakerPreset);

		/// <summary>
		/// Gets the speaker preset list command.
		/// </summary>
		/// <param name="memoryType">Type of the memory.</param>
		/// <returns> The get speaker preset list command.</returns>
		BaseAggregatedCommand GetSpeakerPresetListCommand(SpMemoryTypeEnum memoryType);

        /// <summary>
        /// Checks if a speaker preset is locked with a password
        /// </summary>
        /// <param name="speakerPreset">The speaker preset to be checked</param>
        /// <returns>True if speaker preset is locked.False is speaker preset is unlocked.</returns>
        bool SpeakerPresetIsLocked(SpeakerPreset speakerPreset);
        /// <summary>
        /// Checks if the provided password is correct for locked speaker presets(to unlock)
        /// </summary>
        /// <param name="password">The password for speaker preset</param>
        /// <param name="speakerPreset">The speaker preset to unlock</param>
        /// <returns>True if password is correct.False if password is wrong</returns>
        bool CheckSpeakerPresetLockingPassword(string password, SpeakerPreset speakerPreset);

        /// <summary>
        /// Gets the speaker preset object
        /// </summary>
        /// <returns></returns>
        List<SpeakerPresetResponseItem> GetOnBoardSpeakerPresets();
    }
}
