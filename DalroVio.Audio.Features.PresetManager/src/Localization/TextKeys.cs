/*
 * Gives fixed lookup key strings readable C# names, so other code can refer to each text entry by
 * a property name instead of repeating the literal. Each member is a static expression-bodied
 * property that returns a string literal. There is no shared state, no initialization and no order
 * of calls. Key prefixes group the entries by kind: mostly MESSAGE_, TEXT_, TOOLTIP_ and HEADER_,
 * plus a few PRESETSLOT_, INTERNALROUTING_ and SPEAKER_ keys.
 */
namespace DalroVio.Audio.Features.PresetManager.Localization
{
    /// <summary>
    /// The members are properties rather than const fields, so callers do not inline the key text
    /// at compile time. Because string literals are interned, every read of a property returns the
    /// same string instance.
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// Every property whose name ends in Format maps to a key ending in "__1". Three of them
        /// also have a matching Exclamation property further down, for example
        /// ImportFailedExclamation.
        /// </summary>
        public static string ImportFailedFormat => "MESSAGE_ImportFailed__1";

        public static string InvalidFileDeviceFamily => "MESSAGE_InvalidFileDeviceFamily";

        public static string LongOperationWarningFormat => "TEXT_LongOperationWarning__1";

        /// <summary>
        /// None returns the key "TEXT_None", not null or an empty string, so comparing against it
        /// compares key text.
        /// </summary>
        public static string None => "TEXT_None";

        public static string LastImportSourceFormat => "TEXT_LastImportSource__1";

        public static string ImportFailedExclamation => "MESSAGE_ImportFailedExclamation";

        public static string ExportFailedExclamation => "MESSAGE_ExportFailedExclamation";

        public static string ExportFailedFormat => "MESSAGE_ExportFailed__1";

        public static string CouldNotOpenPathFormat => "TEXT_CouldNotOpenPath__1";

        public static string SomeDevicesSkipped => "TEXT_SomeDevicesSkipped";

        public static string SomeDevicesSkippedTitle => "TEXT_SomeDevicesSkippedTitle";

        /// <summary>
        /// CouldNotOpenPathExclamation uses the TEXT_ prefix, while the import and export
        /// Exclamation keys use MESSAGE_, so the prefix alone does not mark which keys are
        /// messages.
        /// </summary>
        public static string CouldNotOpenPathExclamation => "TEXT_CouldNotOpenPathExclamation";

        public static string Index => "TEXT_Index";

        public static string Lock => "TEXT_Lock";

        public static string Upload => "TEXT_Upload";

        public static string Override => "TEXT_Override";

        public static string DeleteAll => "TEXT_DeleteAll";

        public static string SelectedPresetNumber => "TEXT_SelectedPresetNumber";

        public static string OnlySnappableInfo => "TEXT_OnlySnappableInfo";

        public static string Commands => "TEXT_Commands";

        public static string HeaderFrom => "HEADER_From";

        public static string HeaderTo => "HEADER_To";

        public static string ImportPreset => "TEXT_ImportPreset";

        /// <summary>
        /// From here the list mostly pairs a label with its tooltip, and the tooltip key swaps
        /// TEXT_ for TOOLTIP_ while keeping the rest of the key. Later, ResetToolTip is separated
        /// from Reset, and RetryToolTip has no matching label property.
        /// </summary>
        public static string ImportPresetToolTip => "TOOLTIP_ImportPreset";

        public static string ExportPreset => "TEXT_ExportPreset";

        public static string ExportPresetToolTip => "TOOLTIP_ExportPreset";

        public static string ImportList => "TEXT_ImportList";

        public static string ImportListToolTip => "TOOLTIP_ImportList";

        public static string ExportList => "TEXT_ExportList";

        public static string ExportListToolTip => "TOOLTIP_ExportList";

        public static string ResetList => "TEXT_ResetList";

        public static string ResetListToolTip => "TOOLTIP_ResetList";

        public static string ActivateAll => "TEXT_ActivateAll";

        public static string ActivateAllToolTip => "TOOLTIP_ActivateAll";

        public static string DeactivateAll => "TEXT_DeactivateAll";

        public static string DeactivateAllToolTip => "TOOLTIP_DeactivateAll";

        public static string ActivateSelected => "TEXT_ActivateSelected";

        public static string ActivateSelectedToolTip => "TOOLTIP_ActivateSelected";

        public static string DeactivateSelected => "TEXT_DeactivateSelected";

        public static string DeactivateSelectedToolTip => "TOOLTIP_DeactivateSelected";

        public static string PlayAll => "TEXT_PlayAll";

        public static string PlayAllToolTip => "TOOLTIP_PlayAll";

        public static string PauseAll => "TEXT_PauseAll";

        public static string PauseAllToolTip => "TOOLTIP_PauseAll";

        public static string StopAll => "TEXT_StopAll";

        public static string StopAllToolTip => "TOOLTIP_StopAll";

        public static string PlaySelected => "TEXT_PlaySelected";

        public static string PlaySelectedToolTip => "TOOLTIP_PlaySelected";

        public static string PauseSelected => "TEXT_PauseSelected";

        public static string PauseSelectedToolTip => "TOOLTIP_PauseSelected";

        public static string StopSelected => "TEXT_StopSelected";

        public static string StopSelectedToolTip => "TOOLTIP_StopSelected";

        public static string Name => "TEXT_Name";

        public static string Progress => "TEXT_Progress";

        public static string Model => "TEXT_Model";

        public static string Actions => "TEXT_Actions";

        public static string CurrentAction => "TEXT_CurrentAction";

        public static string Action => "TEXT_Action";

        public static string State => "TEXT_State";

        public static string LastEnd => "TEXT_LastEnd";

        public static string LastStart => "TEXT_LastStart";

        public static string PauseTime => "TEXT_PauseTime";

        public static string CurrentState => "TEXT_CurrentState";

        public static string PresetsList => "TEXT_PresetsList";

        public static string DownloadFolder => "TEXT_DownloadFolder";

        public static string OpenDownloadFolder => "TEXT_OpenDownloadFolder";

        public static string OpenDownloadFolderToolTip => "TOOLTIP_OpenDownloadFolder";

        public static string SelectDownloadFolder => "TEXT_SelectDownloadFolder";

        public static string SelectDownloadFolderToolTip => "TOOLTIP_SelectDownloadFolder";

        public static string Reset => "TEXT_Reset";

        public static string AvailableDevices => "TEXT_AvailableDevices";

        public static string ResetToolTip => "TOOLTIP_Reset";

        public static string RetryToolTip => "TOOLTIP_Retry";

        /// <summary>
        /// Empty returns the key "PRESETSLOT_Empty" and is unrelated to string.Empty. Its prefix
        /// also differs from the TEXT_ keys around it.
        /// </summary>
        public static string Empty => "PRESETSLOT_Empty";

        public static string SavedPassword => "TEXT_SavedPassword";

        public static string NewPassword => "TEXT_NewPassword";

        public static string LockPresetsNumber => "TEXT_LockPresetsNumber";

        public static string LockIcon => "TEXT_LockIcon";

        public static string WrongUnlockPassword => "TEXT_WrongUnlockPassword";

        public static string ErrorOccurred => "TEXT_ErrorOccurred";

        public static string ErrorInvalidPreset => "TEXT_ErrorInvalidPreset";

        public static string SlotLockPassword => "TEXT_SlotLockPassword";

        public static string SlotUnLockPassword => "TEXT_SlotUnLockPassword";

        /// <summary>
        /// These four properties end in Description, but their keys do not, and property names and
        /// keys differ elsewhere too. To trace where a key is used, search for the key string
        /// itself rather than deriving it from the property name.
        /// </summary>
        public static string CommunityPresetDescription => "TEXT_CommunityPreset";

        public static string ManufacturerPresetDescription => "TEXT_ManufacturerPreset";

        public static string GarsalinPresetDescription => "TEXT_GarsalinPreset";

        public static string UserPresetDescription => "TEXT_UserPreset";

        /// <summary>
        /// The speaker library keys from here to the end share the INTERNALROUTING_ prefix, with
        /// one exception below.
        /// </summary>
        public static string ClearFilters => "INTERNALROUTING_ClearFilters";

        public static string SpeakerLibrary => "INTERNALROUTING_SpeakerLibrary";

        public static string SpeakerBrand => "INTERNALROUTING_SpeakerBrand";

        public static string SpeakerModel => "INTERNALROUTING_SpeakerModel";

        public static string SpeakerDescription => "INTERNALROUTING_SpeakerDescription";

        /// <summary>
        /// SpeakerNote is the only speaker key under the SPEAKER_ prefix, so selecting keys by
        /// INTERNALROUTING_ leaves it out.
        /// </summary>
        public static string SpeakerNote => "SPEAKER_SpeakerNote";

        public static string SpeakerName => "INTERNALROUTING_SpeakerName";

        public static string SpeakerFamily => "INTERNALROUTING_SpeakerFamily";

        public static string SpeakerWays => "INTERNALROUTING_SpeakerWays";

        /// <summary>
        /// SpeakersModel and SpeakerModel are separate keys that differ only by the extra s, so
        /// editing one leaves the other unchanged.
        /// </summary>
        public static string SpeakersModel => "INTERNALROUTING_SpeakersModel";

        public static string SpeakerWaysType => "INTERNALROUTING_SpeakerWaysType";

        public static string SpeakerLibraryFiltersHeader => "INTERNALROUTING_SpeakerLibraryFiltersHeader";
    }
}
