/*
 * Exposes the preset-management UI strings as TextKey properties. Every key is resolved against
 * this assembly's own localization source through getKey. Because the class derives from
 * TextKeysAudioModels, keys from the base class can also be reached through this type.
 */
namespace DalroVio.Audio.Features.PresetManagement
{
	using DalroVio.Audio.Features.PresetManagement.Localization;
	using DalroVio.Audio.Models.Localization;
	using DalroVio.Globalization;

	public abstract class TextKeysPresetManagement
		: TextKeysAudioModels
	{
		#region Properties

		/// <summary>
		/// Each property calls getKey again on every read; nothing is cached here.
		/// </summary>
		public static TextKey WaitForSelectedPreset => getKey("INFO_WaitForSelectedPreset");

		/// <summary>
		/// The string passed in, not the property name, is what gets looked up. Here EepromPreset
		/// maps to "TAB_EEPROMPresets", and LoadsPresetList below maps to "TOOLTIP_LoadPresetList".
		/// </summary>
		public static TextKey EepromPreset => getKey("TAB_EEPROMPresets");

		public static TextKey LoadsPresetList => getKey("TOOLTIP_LoadPresetList");

		public static TextKey PresetList => getKey("TOOLTIP_PresetList");

		public static TextKey SmartCardPresets => getKey("TAB_SmartCardPresets");

		public static TextKey PresetManagementNotAvailable => getKey("WARNING_PresetManagementNotAvailable");

		public static TextKey RetrievingPresetList => getKey("INFO_RetrievingPresetList");

		public static TextKey PresetLoaded => getKey("INFO_PresetLoaded");

		public static TextKey PresetSaved => getKey("INFO_PresetSaved");

		public static TextKey PresetDeleted => getKey("INFO_PresetDeleted");

		public static TextKey CouldNotLoadPreset => getKey("WARNING_CouldNotLoadPreset");

		public static TextKey CouldNotSavePreset => getKey("WARNING_CouldNotSavePreset");

		public static TextKey CouldNotDeletePreset => getKey("WARNING_CouldNotDeletePreset");

		public static TextKey CouldNotLoadPresetWrongFamily => getKey("WARNING_CouldNotLoadPresetWrongFamily");

		public static TextKey CouldNotLoadPresetFileCorrupted => getKey("WARNING_CouldNotLoadPresetFileCorrupted");

		public static TextKey LoadingPreset => getKey("INFO_LoadingPreset");

		public static TextKey SavingPreset => getKey("INFO_SavingPreset");

		public static TextKey DeletingPreset => getKey("INFO_DeletingPreset");

		public static TextKey ConfirmDeletePreset => getKey("MESSAGE_ConfirmDeletePreset");

		public static TextKey ConfirmLoadPreset => getKey("MESSAGE_ConfirmLoadPreset");

		public static TextKey ConfirmSavePreset => getKey("MESSAGE_ConfirmSavePreset");

		public static TextKey DeletePresetQuestion => getKey("MESSAGE_DeletePresetQuestion");

		public static TextKey LoadPresetQuestion => getKey("MESSAGE_LoadPresetQuestion");

		public static TextKey SavePresetQuestion => getKey("MESSAGE_SavePresetQuestion");

		public static TextKey DefaultMessage => getKey("MESSAGE_Default");

		/// <summary>
		/// The string prefixes group keys by use: INFO, WARNING, TAB, TOOLTIP, MESSAGE and BUTTON.
		/// </summary>
		public static TextKey LoadPresetButtonText => getKey("BUTTON_LoadPreset");

		public static TextKey ImportPresetButtonText => getKey("BUTTON_ImportPreset");

		public static TextKey ExportPresetButtonText => getKey("BUTTON_ExportPreset");

		#endregion

		#region Methods

		/// <summary>
		/// Passes the shared source from Localization.Helper, so these keys resolve in this
		/// assembly's table and not in the base class's source.
		/// </summary>
		private static TextKey getKey(string keyName)
		{
			return BaseTextKeys.GetKey(keyName, Localization.Helper.LocalizationSource);
		}

		#endregion
	}
}
