/*
 * Defines the application's localization text keys as static properties, each naming one resource
 * entry and resolving it through the private getKey helper against a single localization source.
 * Keys inherited from AudioCommonTextKeys stay reachable through this type name. The class holds
 * no state: every property calls getKey again on each read, so the string literal is the only link
 * between a property and its resource entry.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;

namespace Armonia.Common.Localization
{
    /// <summary>
    /// Being abstract, the class cannot be created directly; callers reach the keys through the
    /// type name, and a derived key class sees these keys along with the AudioCommonTextKeys ones.
    /// </summary>
    public abstract class TextKeysArmoniaCommon : AudioCommonTextKeys
    {
        /// <summary>
        /// The literal passed to getKey must match the resource entry exactly, prefix included;
        /// editing the string points the property at a different entry.
        /// </summary>
        public static TextKey SpeakerMateStandbyWarning { get { return getKey("TEXT_SpeakerMateStandbyWarning"); } }

        public static TextKey ConfirmPreset { get { return getKey("TEXT_ConfirmPreset"); } }

        public static TextKey SpeakerMateLine { get { return getKey("TEXT_SpeakerMateLine"); } }

        public static TextKey IndividualSpeakers { get { return getKey("TEXT_IndividualSpeakers"); } }

        public static TextKey ANewFirmwareIsAvailable { get { return getKey("TEXT_ANewFirmwareIsAvailable"); } }

        /// <summary>
        /// Property and key names need not match: this one reads "TEXT_CommunityPreset" without the
        /// Description ending, and the Manufacturer, Powersoft and User preset descriptions below
        /// follow the same pattern.
        /// </summary>
        public static TextKey CommunityPresetDescription { get { return getKey("TEXT_CommunityPreset"); } }

        /// <summary>
        /// The HEADER_ prefix is part of the literal and is looked up as written, like every other
        /// prefix here.
        /// </summary>
        public static TextKey Devices { get { return getKey("HEADER_Devices"); } }

        public static TextKey OpenDetails { get { return getKey("TEXT_OpenDetails"); } }

        public static TextKey ShowInWorkspace { get { return getKey("TEXT_ShowInWorkspace"); } }

        public static TextKey ManufacturerPresetDescription { get { return getKey("TEXT_ManufacturerPreset"); } }

        public static TextKey PowersoftPresetDescription { get { return getKey("TEXT_PowersoftPreset"); } }

        public static TextKey UserPresetDescription { get { return getKey("TEXT_UserPreset"); } }

        public static TextKey SynchronizationMustBeEnabled { get { return getKey("TEXT_SynchronizationMustBeEnabled"); } }

        public static TextKey SynchronizationShouldBeEnabled { get { return getKey("TEXT_SynchronizationShouldBeEnabled"); } }

        public static TextKey TurnOn { get { return getKey("TEXT_TurnOn"); } }

        public static TextKey WorkOffline { get { return getKey("TEXT_WorkOffline"); } }

        public static TextKey SystemWillBeConverted { get { return getKey("TEXT_SystemWillBeConverted"); } }

        public static TextKey UpdateSupportedFromFirmware { get { return getKey("TEXT_UpdateSupportedFromFirmware"); } }

        public static TextKey SendToPowersoft { get { return getKey("MESSAGEBOX_SendToPowersoft"); } }

        /// <summary>
        /// An expression-bodied alias that returns whatever SendToPowersoft returns, so both names
        /// resolve the "MESSAGEBOX_SendToPowersoft" entry and changing that literal changes both.
        /// </summary>
        public static TextKey SendToGarsalin => SendToPowersoft;

        public static TextKey MoveToAnotherRoom { get { return getKey("CONTEXTMENU_MoveToAnotherRoom"); } }

        public static TextKey PresetLockedAndCantBeStored { get { return getKey("MSG_PresetLockedAndCantBeStored"); } }

        public static TextKey ConfirmOverrideSettingsLockWillStore { get { return getKey("MSG_ConfirmOverrideSettingsLockWillStore"); } }

        public static TextKey OverrideSettingsLockWilStoreQuestion { get { return getKey("TITLE_OverrideSettingsLockWilStoreQuestion"); } }

        /// <summary>
        /// This key ends in a single "_1", unlike the "__1" endings used further down; the ending
        /// is part of the literal and must be kept exactly as the resource table has it.
        /// </summary>
        public static TextKey ForcedChangeDanteMsgFormat { get { return getKey("MSG_ForcedChangeDanteMsgFormat_1"); } }

        /// <summary>
        /// The SystemDeployError keys are ERROR_ followed by the property name; on the two ManyGPI
        /// keys the trailing Format is replaced by "__1".
        /// </summary>
        public static TextKey SystemDeployErrorZonesNotAssigned { get { return getKey("ERROR_SystemDeployErrorZonesNotAssigned"); } }

        public static TextKey SystemDeployErrorZoneAssignedToManyGPIFormat { get { return getKey("ERROR_SystemDeployErrorZoneAssignedToManyGPI__1"); } }

        public static TextKey SystemDeployErrorSubZoneAssignedToManyGPIFormat { get { return getKey("ERROR_SystemDeployErrorSubZoneAssignedToManyGPI__1"); } }

        public static TextKey SystemDeployErrorSubZonesNotAssigned { get { return getKey("ERROR_SystemDeployErrorSubZonesNotAssigned"); } }

        public static TextKey SystemDeployErrorWMTouchNotConfigured { get { return getKey("ERROR_SystemDeployErrorWMTouchNotConfigured"); } }

        public static TextKey SystemDeployErrorControlsNotAssigned { get { return getKey("ERROR_SystemDeployErrorControlsNotAssigned"); } }

        public static TextKey SystemDeployErrorNoZones { get { return getKey("ERROR_SystemDeployErrorNoZones"); } }

        public static TextKey SystemDeployErrorNoEntities { get { return getKey("ERROR_SystemDeployErrorNoEntities"); } }

        public static TextKey SystemDeployErrorEntitiesNotLinked { get { return getKey("ERROR_SystemDeployErrorEntitiesNotLinked"); } }

        public static TextKey SystemDeployErrorEntitiesOffline { get { return getKey("ERROR_SystemDeployErrorEntitiesOffline"); } }

        public static TextKey SystemDeployErrorEntitiesNotSameSubNetOrInterface { get { return getKey("ERROR_SystemDeployErrorEntitiesNotSameSubNetOrInterface"); } }

        public static TextKey SystemDeployErrorSpeakerNotLinked { get { return getKey("ERROR_SystemDeployErrorSpeakerNotLinked"); } }

        public static TextKey SystemDeployErrorSourceNotConfigured { get { return getKey("ERROR_SystemDeployErrorSourceNotConfigured"); } }

        public static TextKey SystemDeployedReadWriteQuestion { get { return getKey("MESSAGE_SystemDeployedReadWriteQuestion"); } }

        public static TextKey SystemDeployedSendDescription { get { return getKey("MESSAGE_SystemDeployedSendDescription"); } }

        public static TextKey SystemDeployedReceiveDescription { get { return getKey("MESSAGE_SystemDeployedReceiveDescription"); } }

        public static TextKey SystemDeployedWriteQuestion { get { return getKey("MESSAGE_SystemDeployedWriteQuestion"); } }

        /// <summary>
        /// Unlike its neighbours, this key has no prefix: the literal is exactly the property name.
        /// </summary>
        public static TextKey SystemDeployedForceEmulationQuestion { get { return getKey("SystemDeployedForceEmulationQuestion"); } }

        /// <summary>
        /// Here the property name itself carries the TEXT_ prefix and equals the key literal.
        /// </summary>
        public static TextKey TEXT_CheckConnection { get { return getKey("TEXT_CheckConnection"); } }

        /// <summary>
        /// The EasySwap formats sit under FORMAT_ and end in "__3" and "__2", while their title
        /// uses TITLE_.
        /// </summary>
        public static TextKey EasySwapSuccessFormat { get { return getKey("FORMAT_EasySwapSuccess__3"); } }

        public static TextKey EasySwapFailedFormat { get { return getKey("FORMAT_EasySwapFailed__2"); } }

        public static TextKey EasySwap { get { return getKey("TITLE_EasySwap"); } }

        /// <summary>
        /// The OPTIONS_ entries drop the "TableWindow" and "Window" parts of the property names,
        /// and the communication tab title reads "OPTIONS_Tab_Network", so a key cannot be derived
        /// from its property name.
        /// </summary>
        public static TextKey TableWindowOptionsAudioConverter { get { return getKey("OPTIONS_AudioConverter"); } }

        public static TextKey TableWindowOptionsPowersoftArmoniaPlusServer { get { return getKey("OPTIONS_PowersoftArmoniaPlusServer"); } }

        public static TextKey TableWindowOptionsVpn { get { return getKey("OPTIONS_Vpn"); } }

        public static TextKey WindowOptionsUserManagement { get { return getKey("OPTIONS_UserManagement"); } }

        public static TextKey WindowOptionsCommunicationTabTitle { get { return getKey("OPTIONS_Tab_Network"); } }

        public static TextKey WindowOptionsAccessManagerTabTitle { get { return getKey("OPTIONS_Tab_AccessManager"); } }

        public static TextKey WindowSplashPluginsLoading { get { return getKey("SPLASH_Plugins_Loading"); } }

        public static TextKey WindowSplashPluginsLoaded { get { return getKey("SPLASH_Plugins_Loaded"); } }

        /// <summary>
        /// Some main menu keys put the bare words after MAINMENU_, as in "MAINMENU_SaveAs", while
        /// others keep the word Menu inside the key, as in "MAINMENU_MenuTemplate".
        /// </summary>
        public static TextKey MenuNewOpen { get { return getKey("MAINMENU_NewOpen"); } }

        public static TextKey MenuTemplate { get { return getKey("MAINMENU_MenuTemplate"); } }

        public static TextKey MenuSaveAs { get { return getKey("MAINMENU_SaveAs"); } }

        public static TextKey MenuBrowseAutoSaves { get { return getKey("MAINMENU_BrowseAutoSaves"); } }

        public static TextKey MenuVersions { get { return getKey("MAINMENU_Versions"); } }

        public static TextKey MenuBrowseVersions { get { return getKey("MAINMENU_MenuBrowseVersions"); } }

        public static TextKey MenuNewProject { get { return getKey("MAINMENU_MenuNewProject"); } }

        public static TextKey MenuNewVersion { get { return getKey("MAINMENU_MenuNewVersion"); } }

        public static TextKey MenuExit { get { return getKey("MAINMENU_MenuExit"); } }

        /// <summary>
        /// Despite the Menu prefix on the property, this key belongs to the PRINTMENU_ group.
        /// </summary>
        public static TextKey MenuPreviewSystenDetails { get { return getKey("PRINTMENU_PreviewSystemDetails"); } }

        /// <summary>
        /// The three desynchronization actions share the "STATUSBAR_DESYNCH_ACTION_" stem and
        /// differ only in the last word.
        /// </summary>
        public static TextKey DesynchActionAskUser { get { return getKey("STATUSBAR_DESYNCH_ACTION_AskUser"); } }

        public static TextKey DesynchActionForcefully { get { return getKey("STATUSBAR_DESYNCH_ACTION_Forcefully"); } }

        public static TextKey DesynchActionForcefullyRead { get { return getKey("STATUSBAR_DESYNCH_ACTION_ForcefullyRead"); } }

        /// <summary>
        /// Each status bar key is STATUSBAR_ plus the words of the property name joined by
        /// underscores, so DownloadingFile reads "STATUSBAR_Downloading_File"; ZipData and
        /// UnzipData keep a single word.
        /// </summary>
        public static TextKey DownloadingFile { get { return getKey("STATUSBAR_Downloading_File"); } }

        public static TextKey LoadingElement { get { return getKey("STATUSBAR_Loading_Element"); } }

        public static TextKey SavingElement { get { return getKey("STATUSBAR_Saving_Element"); } }

        public static TextKey ClearingSystem { get { return getKey("STATUSBAR_Clearing_System"); } }

        public static TextKey ZipData { get { return getKey("STATUSBAR_ZipData"); } }

        public static TextKey UnzipData { get { return getKey("STATUSBAR_UnzipData"); } }

        /// <summary>
        /// EmptyText maps to "TEXT_Empty", with the word order of the property reversed.
        /// </summary>
        public static TextKey EmptyText { get { return getKey("TEXT_Empty"); } }

        /// <summary>
        /// Among the AUTOUPDATE_ keys, AutoUpdateStarting and AutoUpdateAborting end in
        /// "StartingInfo" and "AbortingInfo" rather than in their property names.
        /// </summary>
        public static TextKey DownloadFailed { get { return getKey("AUTOUPDATE_DownloadFailed"); } }

        public static TextKey DownloadCompleted { get { return getKey("AUTOUPDATE_DownloadCompleted"); } }

        public static TextKey DownloadFailedTitle { get { return getKey("AUTOUPDATE_DownloadFailedTitle"); } }

        public static TextKey AutoUpdateStarting { get { return getKey("AUTOUPDATE_StartingInfo"); } }

        public static TextKey AutoUpdateAborting { get { return getKey("AUTOUPDATE_AbortingInfo"); } }

        public static TextKey ExitQuestion { get { return getKey("WINDOWMAIN_ExitQuestion"); } }

        /// <summary>
        /// This key reads "WINDOWMAIN_ConfirmApplicationSaveBeforeExit", so searching the resource
        /// table by the property name alone will not find it.
        /// </summary>
        public static TextKey ConfirmApplicationExit { get { return getKey("WINDOWMAIN_ConfirmApplicationSaveBeforeExit"); } }

        /// <summary>
        /// Format keys carry a double underscore and a number in the literal: "__1" for the
        /// single-entity removal message, "__2" for the multiple-entities one.
        /// </summary>
        public static TextKey ConfirmRemoveSingleEntityFormat { get { return getKey("WINDOWMAIN_ConfirmRemoveSingleEntity__1"); } }

        public static TextKey RemoveSingleEntityQuestion { get { return getKey("WINDOWMAIN_RemoveSingleEntityQuestion"); } }

        public static TextKey ConfirmRemoveMultipleEntitiesFormat { get { return getKey("WINDOWMAIN_ConfirmRemoveMultipleEntities__2"); } }

        public static TextKey RemoveMultipleEntitiesQuestion { get { return getKey("WINDOWMAIN_RemoveMultipleEntitiesQuestion"); } }

        public static TextKey CannotImportFileFormat { get { return getKey("WINDOWMAIN_CannotImportFile__1"); } }

        /// <summary>
        /// Ends in "__1" although the property name has no Format ending.
        /// </summary>
        public static TextKey HybridFIRMissing { get { return getKey("WINDOWMAIN_HybridFIRMissing__1"); } }

        public static TextKey CannotExportFileFormat { get { return getKey("WINDOWMAIN_CannotExportFile__1"); } }

        public static TextKey CannotLoadFileFormat { get { return getKey("WINDOWMAIN_CannotLoadFile__1"); } }

        public static TextKey CannotLoadFileNoConnectionFormat { get { return getKey("WINDOWMAIN_CannotLoadFileNoConnection__1"); } }

        public static TextKey CannotLoadFileNotFoundFormat { get { return getKey("WINDOWMAIN_CannotLoadFileNotFound__1"); } }

        public static TextKey WarningOldFile { get { return getKey("WINDOWMAIN_WarningOldFile"); } }

        public static TextKey CannotSaveFileFormat { get { return getKey("WINDOWMAIN_CannotSaveFile__1"); } }

        public static TextKey SystemBusyErrorTitle { get { return getKey("WINDOWMAIN_SystemBusyErrorTitle"); } }

        public static TextKey LoadFailedExclamation { get { return getKey("WINDOWMAIN_LoadFailedExclamation"); } }

        public static TextKey YouAreOffline { get { return getKey("WINDOWMAIN_YouAreOffline"); } }

        public static TextKey SaveFailedExclamation { get { return getKey("WINDOWMAIN_SaveFailedExclamation"); } }

        /// <summary>
        /// Ends in "__2", while the file-related WINDOWMAIN_ format keys above end in "__1";
        /// CopiedNameFormat below also ends in "__2".
        /// </summary>
        public static TextKey CannotOverrideSettingsFormat { get { return getKey("WINDOWMAIN_CannotOverrideSettings__2"); } }

        public static TextKey CannotOverrideAssignedToGroupSettings { get { return getKey("WINDOWMAIN_CannotOverrideAssignedToGroupSettings"); } }

        public static TextKey CannotOvverrideFromToACustomModel { get { return getKey("WINDOWMAIN_CannotOvverrideFromToACustomModel"); } }

        public static TextKey CannotOverrideSettingsExclamation { get { return getKey("WINDOWMAIN_CannotOverrideSettingsExclamation"); } }

        public static TextKey CopiedNameFormat { get { return getKey("WINDOWMAIN_CopiedName__2"); } }

        /// <summary>
        /// The four Unhandled...ExceptionFormat keys below each end in "__1", while this key and
        /// ApplicationCreationError have no ending.
        /// </summary>
        public static TextKey UnhandledApplicationException { get { return getKey("MAIN_UnhandledApplicationException"); } }

        public static TextKey ApplicationCreationError { get { return getKey("MAIN_ApplicationCreationError"); } }

        public static TextKey UnhandledDispatcherExceptionFormat { get { return getKey("MAIN_UnhandledDispatcherException__1"); } }

        public static TextKey UnhandledOperationExceptionFormat { get { return getKey("MAIN_UnhandledOperationException__1"); } }

        public static TextKey UnhandledAppDomainExceptionFormat { get { return getKey("MAIN_UnhandledAppDomainException__1"); } }

        public static TextKey UnhandledDragDropExceptionFormat { get { return getKey("MAIN_UnhandledDragDropException__1"); } }

        /// <summary>
        /// ConfirmOpenFileFormat and ConfirmInstallPackageFormat end in "__1"; the matching
        /// Question keys below carry no ending.
        /// </summary>
        public static TextKey ConfirmOpenFileFormat { get { return getKey("MAIN_ConfirmOpenFile__1"); } }

        public static TextKey ConfirmInstallPackageFormat { get { return getKey("MAIN_ConfirmInstallPackage__1"); } }

        public static TextKey OpenFileQuestion { get { return getKey("MAIN_OpenFileQuestion"); } }

        public static TextKey InstallPackageQuestion { get { return getKey("MAIN_InstallPackageQuestion"); } }

        public static TextKey PackageInstallationFailedTitle { get { return getKey("MAIN_PackageInstallationFailedTitle"); } }

        public static TextKey PackageInstallationSuccededTitle { get { return getKey("MAIN_PackageInstallationSuccededTitle"); } }

        public static TextKey PackageInstallationSuccededMessage { get { return getKey("MAIN_PackageInstallationSuccededMessage"); } }

        public static TextKey PackageInstallationSuccededRestart { get { return getKey("MAIN_PackageInstallationSuccededRestart"); } }

        public static TextKey PackageInstallationFailedMessage { get { return getKey("MAIN_PackageInstallationFailedMessage"); } }

        public static TextKey RealignFailedExclamation { get { return getKey("MAIN_RealignFailedExclamation"); } }

        /// <summary>
        /// Ends in "__1" even though its name ends in Question rather than Format.
        /// </summary>
        public static TextKey RealignFailedRetryQuestion { get { return getKey("MAIN_RealignFailedRetryQuestion__1"); } }

        public static TextKey RealignCurrentStateUsingExpectedQuestion { get { return getKey("MAIN_RealignCurrentStateUsingExpectedQuestion"); } }

        public static TextKey CreateNewSystemQuestion { get { return getKey("MAIN_CreateNewSystemQuestion"); } }

        public static TextKey ConfirmNewSystem { get { return getKey("MAIN_ConfirmNewSystem"); } }

        public static TextKey CrashDumpFileExistsMessage { get { return getKey("MAIN_CrashDumpFileExistsMessage"); } }

        /// <summary>
        /// The load and save progress keys are MAIN_ plus the property name with Format replaced by
        /// "__1", so LoadingFileFormat reads "MAIN_LoadingFile__1".
        /// </summary>
        public static TextKey LoadingFileFormat { get { return getKey("MAIN_LoadingFile__1"); } }

        public static TextKey LoadedFileFormat { get { return getKey("MAIN_LoadedFile__1"); } }

        public static TextKey LoadFileFailedFormat { get { return getKey("MAIN_LoadFileFailed__1"); } }

        public static TextKey LoadFileFailedNoConnectionFormat { get { return getKey("MAIN_LoadFileFailedNoConnection__1"); } }

        public static TextKey LoadFileFailedNotFoundFormat { get { return getKey("MAIN_LoadFileFailedNotFound__1"); } }

        public static TextKey SavingFileFormat { get { return getKey("MAIN_SavingFile__1"); } }

        public static TextKey SavedFileFormat { get { return getKey("MAIN_SavedFile__1"); } }

        public static TextKey SaveFileFailedFormat { get { return getKey("MAIN_SaveFileFailed__1"); } }

        /// <summary>
        /// The splash plugin formats end in "__2", unlike SPLASH_Plugins_Loading and
        /// SPLASH_Plugins_Loaded near the top.
        /// </summary>
        public static TextKey PluginFoundFormat { get { return getKey("SPLASH_PluginFound__2"); } }

        public static TextKey PluginActivatedFormat { get { return getKey("SPLASH_PluginActivated__2"); } }

        public static TextKey NetworkAddressNotReachable { get { return getKey("REMOTEENTITIES_NetworkAddressNotReachable"); } }

        public static TextKey NetworkAddressDetails { get { return getKey("REMOTEENTITIES_NetworkAddressDetails"); } }

        /// <summary>
        /// Both audio-system change keys use the WINDOWMAIN_ prefix, even though they sit among the
        /// REMOTEENTITIES_ and template keys.
        /// </summary>
        public static TextKey ConfirmCurrentAudioSystemSaveBeforeChange { get { return getKey("WINDOWMAIN_ConfirmCurrentAudioSystemSaveBeforeChange"); } }

        public static TextKey ChangeAudioSystemQuestion { get { return getKey("WINDOWMAIN_ChangeAudioSystemQuestion"); } }

        /// <summary>
        /// The template keys use a mixed-case "RecentTemplate_" prefix; the literal is looked up as
        /// written.
        /// </summary>
        public static TextKey TypeTemplateName { get { return getKey("RecentTemplate_TypeTemplateName"); } }

        public static TextKey TypedTemplateNameAlreadyExists { get { return getKey("RecentTemplate_TypedTemplateNameAlreadyExists"); } }

        /// <summary>
        /// The Format in this property's name has no "__N" counterpart in its literal,
        /// "FORMAT_LoadSystemStatusFails".
        /// </summary>
        public static TextKey LoadSystemStatusFailsFormat { get { return getKey("FORMAT_LoadSystemStatusFails"); } }

        public static TextKey LoadSystemStatusFailsTitle { get { return getKey("TITLE_LoadSystemStatusFails"); } }

        public static TextKey NoTitle { get { return getKey("TITLE_NoTitle"); } }

        /// <summary>
        /// These four cloud and local save keys have no prefix; each literal is exactly its
        /// property name.
        /// </summary>
        public static TextKey ProjectSavedInCloud { get { return getKey("ProjectSavedInCloud"); } }
        public static TextKey ProjectHasBeenSavedInCloud { get { return getKey("ProjectHasBeenSavedInCloud"); } }
        public static TextKey ProjectHasBeenSavedInLocal { get { return getKey("ProjectHasBeenSavedInLocal"); } }
        public static TextKey ProjectHasntBeenSavedInCloud { get { return getKey("ProjectHasntBeenSavedInCloud"); } }

        #region [ Lower level ]

        /// <summary>
        /// Every key in the class goes through here, so all of them resolve against the same
        /// Helper.LocalizationSource; changing this call or that source affects every property
        /// above at once.
        /// </summary>
        private static TextKey getKey(string keyName)
        {
            return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
        }

        #endregion
    }
}
