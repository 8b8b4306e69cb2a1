using DalroVio.Audio.Models.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Extensions.PresetManager.Localization
{
    /// <summary>
    /// Offers quick links to all localization keys defined in this base TextKeys implementation
    /// </summary>
    public abstract class TextKeysPresetManger : TextKeysAudioModels
    {
        /// <summary>
        /// Import Failed: The preset cannot be loaded because it is invalid or corrupted
        /// </summary>
        public static TextKey ImportFailedFormat { get { return getKey("MESSAGE_ImportFailed__1"); } }

        /// <summary>
        /// Invalid File for this device family. Version {0}
        /// </summary>
        public static TextKey InvalidFileDeviceFamily { get { return getKey($"MESSAGE_{nameof(InvalidFileDeviceFamily)}"); } }

        /// <summary>
        /// If you continue some changes to the requested settings may produce audible sounds
        /// </summary>
        public static TextKey LongOperationWarningFormat { get { return getKey("TEXT_LongOperationWarning__1"); } }

        /// <summary>
        /// None
        /// </summary>
        public static TextKey None { get { return getKey($"TEXT_{nameof(None)}"); } }

        /// <summary>
        /// Last Import Source: {0}
        /// </summary>
        public static TextKey LastImportSourceFormat { get { return getKey("TEXT_LastImportSource__1"); } }

        /// <summary>
        /// Export Failed: The presets cannot be exported to the specified folder
        /// </summary>
        public static TextKey ExportFailedFormat { get { return getKey("MESSAGE_ExportFailed__1"); } }

        /// <summary>
        /// Could not open preset in path '{0}'
        /// </summary>
        public static TextKey CouldNotOpenPathFormat { get { return getKey("TEXT_CouldNotOpenPath__1"); } }

        /// <summary>
        /// Some device will be skipped because they were not compatible
        /// </summary>
        public static TextKey SomeDevicesSkipped { get { return getKey($"TEXT_{nameof(SomeDevicesSkipped)}"); } }

        /// <summary>
        /// Some skipped
        /// </summary>
        public static TextKey SomeDevicesSkippedTitle { get { return getKey($"TEXT_{nameof(SomeDevicesSkippedTitle)}"); } }

        /// <summary>
        /// Could not open preset in path '{0}'
        /// </summary>
        public static TextKey CouldNotOpenPathExclamation { get { return getKey($"TEXT_{nameof(CouldNotOpenPathExclamation)}"); } }

        /// <summary>
        /// Index
        /// </summary>
        public static TextKey Index { get { return getKey($"TEXT_{nameof(Index)}"); } }

        /// <summary>
        /// Lock
        /// </summary>
        public static TextKey Lock { get { return getKey($"TEXT_{nameof(Lock)}"); } }

        /// <summary>
        /// Upload
        /// </summary>
        public static TextKey Upload { get { return getKey($"TEXT_{nameof(Upload)}"); } }

        /// <summary>
        /// Override
        /// </summary>
        public static TextKey Override { get { return getKey($"TEXT_{nameof(Override)}"); } }

        /// <summary>
        /// Delete all presets in this device
        /// </summary>
        public static TextKey DeleteAll { get { return getKey($"TEXT_{nameof(DeleteAll)}"); } }

        /// <summary>
        /// Selected device presets slot
        /// </summary>
        public static TextKey SelectedPresetNumber { get { return getKey($"TEXT_{nameof(SelectedPresetNumber)}"); } }

        /// <summary>
        /// Only players to the previous version are exportable and snappable: playback commands or snapshot will be activated
        /// </summary>
        public static TextKey OnlySnappableInfo { get { return getKey($"TEXT_{nameof(OnlySnappableInfo)}"); } }

        /// <summary>
        /// Commands
        /// </summary>
        public static TextKey Commands { get { return getKey($"TEXT_{nameof(Commands)}"); } }

        /// <summary>
        /// From
        /// </summary>
        public static TextKey HeaderFrom { get { return getKey("HEADER_From"); } }

        /// <summary>
        /// To
        /// </summary>
        public static TextKey HeaderTo { get { return getKey("HEADER_To"); } }

        /// <summary>
        /// Import Preset
        /// </summary>
        public static TextKey ImportPreset { get { return getKey($"TEXT_{nameof(ImportPreset)}"); } }

        /// <summary>
        /// Import preset list
        /// </summary>
        public static TextKey ImportPresetToolTip { get { return getKey($"TOOLTIP_{nameof(ImportPreset)}"); } }
            
        /// <summary>
        /// Export Preset
        /// </summary>
        public static TextKey ExportPreset { get { return getKey($"TEXT_{nameof(ExportPreset)}"); } }

        /// <summary>
        /// Export preset list
        /// </summary>
        public static TextKey ExportPresetToolTip { get { return getKey($"TOOLTIP_{nameof(ExportPreset)}"); } }
            
        /// <summary>
        /// Import list
        /// </summary>
        public static TextKey ImportList { get { return getKey($"TEXT_{nameof(ImportList)}"); } }

        /// <summary>
        /// Import preset list
        /// </summary>
        public static TextKey ImportListToolTip { get { return getKey($"TOOLTIP_{nameof(ImportList)}"); } }
            
        /// <summary>
        /// Export list
        /// </summary>
        public static TextKey ExportList { get { return getKey($"TEXT_{nameof(ExportList)}"); } }

        /// <summary>
        /// Export preset list
        /// </summary>
        public static TextKey ExportListToolTip { get { return getKey($"TOOLTIP_{nameof(ExportList)}"); } }
            
        /// <summary>
        /// Reset list
        /// </summary>
        public static TextKey ResetList { get { return getKey($"TEXT_{nameof(ResetList)}"); } }

        /// <summary>
        /// Reset preset list
        /// </summary>
        public static TextKey ResetListToolTip { get { return getKey($"TOOLTIP_{nameof(ResetList)}"); } }
            
        /// <summary>
        /// Snap all
        /// </summary>
        public static TextKey ActivateAll { get { return getKey($"TEXT_{nameof(ActivateAll)}"); } }

        /// <summary>
        /// Snap all presets actions (into Cells)
        /// </summary>
        public static TextKey ActivateAllToolTip { get { return getKey($"TOOLTIP_{nameof(ActivateAll)}"); } }
            
        /// <summary>
        /// Store all
        /// </summary>
        public static TextKey DeactivateAll { get { return getKey($"TEXT_{nameof(DeactivateAll)}"); } }

        /// <summary>
        /// Store all presets actions (into Cells)
        /// </summary>
        public static TextKey DeactivateAllToolTip { get { return getKey($"TOOLTIP_{nameof(DeactivateAll)}"); } }
            
        /// <summary>
        /// Snap selected
        /// </summary>
        public static TextKey ActivateSelected { get { return getKey($"TEXT_{nameof(ActivateSelected)}"); } }

        /// <summary>
        /// Snap selected presets actions (into Cells)
        /// </summary>
        public static TextKey ActivateSelectedToolTip { get { return getKey($"TOOLTIP_{nameof(ActivateSelected)}"); } }
            
        /// <summary>
        /// Store selected
        /// </summary>
        public static TextKey DeactivateSelected { get { return getKey($"TEXT_{nameof(DeactivateSelected)}"); } }

        /// <summary>
        /// Store selected presets actions (into Cells)
        /// </summary>
        public static TextKey DeactivateSelectedToolTip { get { return getKey($"TOOLTIP_{nameof(DeactivateSelected)}"); } }
            
        /// <summary>
        /// Play all
        /// </summary>
        public static TextKey PlayAll { get { return getKey($"TEXT_{nameof(PlayAll)}"); } }

        /// <summary>
        /// Play all presets actions
        /// </summary>
        public static TextKey PlayAllToolTip { get { return getKey($"TOOLTIP_{nameof(PlayAll)}"); } }
            
        /// <summary>
        /// Pause all
        /// </summary>
        public static TextKey PauseAll { get { return getKey($"TEXT_{nameof(PauseAll)}"); } }

        /// <summary>
        /// Stop all
        /// </summary>
        public static TextKey StopAll { get { return getKey($"TEXT_{nameof(StopAll)}"); } }

        /// <summary>
        /// Stop all presets actions
        /// </summary>
        public static TextKey StopAllToolTip { get { return getKey($"TOOLTIP_{nameof(StopAll)}"); } }
            
        /// <summary>
        /// Play selected
        /// </summary>
        public static TextKey PlaySelected { get { return getKey($"TEXT_{nameof(PlaySelected)}"); } }

        /// <summary>
        /// Play selected presets actions
        /// </summary>
        public static TextKey PlaySelectedToolTip { get { return getKey($"TOOLTIP_{nameof(PlaySelected)}"); } }
            
        /// <summary>
        /// Pause selected
        /// </summary>
        public static TextKey PauseSelected { get { return getKey($"TEXT_{nameof(PauseSelected)}"); } }

        /// <summary>
        /// Stop selected
        /// </summary>
        public static TextKey StopSelected { get { return getKey($"TEXT_{nameof(StopSelected)}"); } }

        /// <summary>
        /// Stop selected presets actions
        /// </summary>
        public static TextKey StopSelectedToolTip { get { return getKey($"TOOLTIP_{nameof(StopSelected)}"); } }
            
        /// <summary>
        /// Progress
        /// </summary>
        public static TextKey Progress { get { return getKey($"TEXT_{nameof(Progress)}"); } }

        /// <summary>
        /// Model
        /// </summary>
        public static TextKey Model { get { return getKey($"TEXT_{nameof(Model)}"); } }

        /// <summary>
        /// Current Action
        /// </summary>
        public static TextKey CurrentAction { get { return getKey($"TEXT_{nameof(CurrentAction)}"); } }

        /// <summary>
        /// Action
        /// </summary>
        public static TextKey Action { get { return getKey($"TEXT_{nameof(Action)}"); } }

        /// <summary>
        /// State
        /// </summary>
        public static TextKey State { get { return getKey($"TEXT_{nameof(State)}"); } }

        /// <summary>
        /// Last End
        /// </summary>
        public static TextKey LastEnd { get { return getKey($"TEXT_{nameof(LastEnd)}"); } }

        /// <summary>
        /// Last Start
        /// </summary>
        public static TextKey LastStart { get { return getKey($"TEXT_{nameof(LastStart)}"); } }

        /// <summary>
        /// Pause time
        /// </summary>
        public static TextKey PauseTime { get { return getKey($"TEXT_{nameof(PauseTime)}"); } }

        /// <summary>
        /// Current state
        /// </summary>
        public static TextKey CurrentState { get { return getKey($"TEXT_{nameof(CurrentState)}"); } }

        /// <summary>
        /// Presets list
        /// </summary>
        public static TextKey PresetsList { get { return getKey($"TEXT_{nameof(PresetsList)}"); } }

        /// <summary>
        /// Download folder or file path
        /// </summary>
        public static TextKey DownloadFolder { get { return getKey($"TEXT_{nameof(DownloadFolder)}"); } }

        /// <summary>
        /// Open Download Folder
        /// </summary>
        public static TextKey OpenDownloadFolder { get { return getKey($"TEXT_{nameof(OpenDownloadFolder)}"); } }

        /// <summary>
        /// Try to open the folder or file where the device presets are currently exported
        /// </summary>
        public static TextKey OpenDownloadFolderToolTip { get { return getKey($"TOOLTIP_{nameof(OpenDownloadFolder)}"); } }

        /// <summary>
        /// Select download folder
        /// </summary>
        public static TextKey SelectDownloadFolder { get { return getKey($"TEXT_{nameof(SelectDownloadFolder)}"); } }

        /// <summary>
        /// Select a download folder where export the device presets or specify a file in an existent folder to import them: the file should exist
        /// </summary>
        public static TextKey SelectDownloadFolderToolTip { get { return getKey($"TOOLTIP_{nameof(SelectDownloadFolder)}"); } }

        /// <summary>
        /// Reset
        /// </summary>
        public static TextKey Reset { get { return getKey($"TEXT_{nameof(Reset)}"); } }

        /// <summary>
        /// Available Devices
        /// </summary>
        public static TextKey AvailableDevices { get { return getKey($"TEXT_{nameof(AvailableDevices)}"); } }


        /// <summary>
        /// Reset the preset slots info
        /// </summary>
        public static TextKey ResetToolTip { get { return getKey($"TOOLTIP_{nameof(Reset)}"); } }

        /// <summary>
        /// Retry to read presets from the device. Other presets on the physical device will be removed in the list
        /// </summary>
        public static TextKey RetryToolTip { get { return getKey("TOOLTIP_Retry"); } }

        /// <summary>
        /// Empty
        /// </summary>
        public static TextKey Empty { get { return getKey($"PRESETSLOT_{nameof(Empty)}"); } }

        /// <summary>
        /// Saved Password:
        /// </summary>
        public static TextKey SavedPassword { get { return getKey($"TEXT_{nameof(SavedPassword)}"); } }

        /// <summary>
        /// New Password:
        /// </summary>
        public static TextKey NewPassword { get { return getKey($"TEXT_{nameof(NewPassword)}"); } }

        /// <summary>
        /// Lock presets from {0}:
        /// </summary>
        public static TextKey LockPresetsNumber { get { return getKey($"TEXT_{nameof(LockPresetsNumber)}"); } }

        /// <summary>
        /// Lock icon graphical id
        /// </summary>
        public static TextKey LockIcon { get { return getKey($"TEXT_{nameof(LockIcon)}"); } }

        /// <summary>
        /// Saved password is wrong. Try with the correct old password
        /// </summary>
        public static TextKey WrongUnlockPassword { get { return getKey($"TEXT_{nameof(WrongUnlockPassword)}"); } }

        /// <summary>
        /// An error has occurred: please retry
        /// </summary>
        public static TextKey ErrorOccurred { get { return getKey($"TEXT_{nameof(ErrorOccurred)}"); } }

        /// <summary>
        /// Preset is invalid: impossible to store them
        /// </summary>
        public static TextKey ErrorInvalidPreset { get { return getKey($"TEXT_{nameof(ErrorInvalidPreset)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Lock
        /// </summary>
        public static TextKey SlotLockPassword { get { return getKey($"TEXT_{nameof(SlotLockPassword)}"); } }

        /// <summary>
        /// Unlock
        /// </summary>
        public static TextKey SlotUnLockPassword { get { return getKey($"TEXT_{nameof(SlotUnLockPassword)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Clear Filters
        /// </summary>
        public static TextKey ClearFilters { get { return getKey($"INTERNALROUTING_{nameof(ClearFilters)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Brand
        /// </summary>
        public static TextKey SpeakerBrand { get { return getKey($"INTERNALROUTING_{nameof(SpeakerBrand)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Model
        /// </summary>
        public static TextKey SpeakerModel { get { return getKey($"INTERNALROUTING_{nameof(SpeakerModel)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Application
        /// </summary>
        public static TextKey SpeakerApplication { get { return getKey($"INTERNALROUTING_{nameof(SpeakerApplication)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Description
        /// </summary>
        public static TextKey SpeakerDescription { get { return getKey($"INTERNALROUTING_{nameof(SpeakerDescription)}"); } }

        /// <summary>
        /// Note: If you are going to import some presets from a new firmware release disable the voicing or speaker filter. Moreover, default cells are marked and you may need to clear some filters, otherwise you could not find the relative routing speaker
        /// </summary>
        public static TextKey SpeakerNote { get { return getKey($"SPEAKER_{nameof(SpeakerNote)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Family
        /// </summary>
        public static TextKey SpeakerFamily { get { return getKey($"INTERNALROUTING_{nameof(SpeakerFamily)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Ways
        /// </summary>
        public static TextKey SpeakerWays { get { return getKey($"INTERNALROUTING_{nameof(SpeakerWays)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Specification
        /// </summary>
        public static TextKey SpeakerWaysType { get { return getKey($"INTERNALROUTING_{nameof(SpeakerWaysType)}"); } }

        /// <summary>
        /// The device must be unlocked to use the presets: Filters To Show
        /// </summary>
        public static TextKey SpeakerLibraryFiltersHeader { get { return getKey($"INTERNALROUTING_{nameof(SpeakerLibraryFiltersHeader)}"); } }

        /// <summary>
        /// Every key above is resolved through this helper, so all of them are looked up against
        /// the same localization source. The key strings are built from a prefix plus either a
        /// literal or nameof the property. Renaming a property that uses nameof silently changes
        /// the key it asks for, while the literal ones (for example "MESSAGE_ImportFailed__1" or
        /// "TOOLTIP_Retry") stay fixed. Several tooltip keys reuse the nameof of their sibling text
        /// property rather than their own name, so ImportPresetToolTip asks for
        /// "TOOLTIP_ImportPreset". The "__1" suffix on the Format keys is part of the key string
        /// itself and must match the resource entry exactly.
        /// </summary>
        static TextKey getKey(string keyName) { return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource); }
    }
}
