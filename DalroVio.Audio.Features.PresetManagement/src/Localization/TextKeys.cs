/*
 * Maps preset-management text identifiers to fixed key strings, one read-only static property per
 * key. Each getter returns a string literal, so there is no shared state and call order does not
 * matter. The returned value is only a key, not displayed text.
 */
namespace DalroVio.Audio.Features.PresetManagement.Localization
{
    /// <summary>
    /// Getters are used rather than const fields, so callers compile a property call and a changed
    /// literal here reaches them without recompiling those callers.
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// What callers receive is the string, not the property name. The part before the first
        /// underscore groups keys as INFO, TAB, TOOLTIP, WARNING, MESSAGE or BUTTON.
        /// </summary>
        public static string WaitForSelectedPreset { get { return "INFO_WaitForSelectedPreset"; } }
        /// <summary>
        /// The property name and key differ here in case and plurality, so renaming a property
        /// never changes the key it returns.
        /// </summary>
        public static string EepromPreset { get { return "TAB_EEPROMPresets"; } }
        /// <summary>
        /// The property name says Loads while the key says Load; the key text is what matters.
        /// </summary>
        public static string LoadsPresetList { get { return "TOOLTIP_LoadPresetList"; } }
        public static string PresetList { get { return "TOOLTIP_PresetList"; } }
        public static string SmartCardPresets { get { return "TAB_SmartCardPresets"; } }
        public static string PresetManagementNotAvailable { get { return "WARNING_PresetManagementNotAvailable"; } }
        public static string RetrievingPresetList { get { return "INFO_RetrievingPresetList"; } }
        public static string PresetLoaded { get { return "INFO_PresetLoaded"; } }
        public static string PresetSaved { get { return "INFO_PresetSaved"; } }
        public static string PresetDeleted { get { return "INFO_PresetDeleted"; } }
        public static string CouldNotLoadPreset { get { return "WARNING_CouldNotLoadPreset"; } }
        public static string CouldNotSavePreset { get { return "WARNING_CouldNotSavePreset"; } }
        public static string CouldNotDeletePreset { get { return "WARNING_CouldNotDeletePreset"; } }
        /// <summary>
        /// Both this key and the next are separate keys beside CouldNotLoadPreset, each with its
        /// own string.
        /// </summary>
        public static string CouldNotLoadPresetWrongFamily { get { return "WARNING_CouldNotLoadPresetWrongFamily"; } }
        public static string CouldNotLoadPresetFileCorrupted { get { return "WARNING_CouldNotLoadPresetFileCorrupted"; } }   
        public static string LoadingPreset { get { return "INFO_LoadingPreset"; } }
        public static string SavingPreset { get { return "INFO_SavingPreset"; } }
        public static string DeletingPreset { get { return "INFO_DeletingPreset"; } }
        /// <summary>
        /// The Confirm and Question keys for the same action are distinct MESSAGE strings.
        /// </summary>
        public static string ConfirmDeletePreset { get { return "MESSAGE_ConfirmDeletePreset"; } }
        public static string ConfirmLoadPreset { get { return "MESSAGE_ConfirmLoadPreset"; } }
        public static string ConfirmSavePreset { get { return "MESSAGE_ConfirmSavePreset"; } }
        public static string DeletePresetQuestion { get { return "MESSAGE_DeletePresetQuestion"; } }
        public static string LoadPresetQuestion { get { return "MESSAGE_LoadPresetQuestion"; } }
        public static string SavePresetQuestion { get { return "MESSAGE_SavePresetQuestion"; } }
        /// <summary>
        /// The key MESSAGE_Default does not repeat the word Message from the property name.
        /// </summary>
        public static string DefaultMessage { get { return "MESSAGE_Default"; } }
        public static string DeletePresetButtonText { get { return "BUTTON_DeletePreset"; } }
        public static string LoadPresetButtonText { get { return "BUTTON_LoadPreset"; } }
        public static string SavePresetButtonText { get { return "BUTTON_SavePreset"; } }
        public static string ImportPresetButtonText { get { return "BUTTON_ImportPreset"; } }
        public static string ExportPresetButtonText { get { return "BUTTON_ExportPreset"; } }
    }
}
