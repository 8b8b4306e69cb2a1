/*
 * Maps readable property names to the fixed key strings for text fields, so callers write a name
 * such as LoginWindowTitle instead of repeating the literal. Each member is a static get-only
 * property whose getter returns one string literal. There is no state, no lookup and no required
 * call order, and a static class cannot be instantiated. Keys are grouped by an upper-case prefix
 * such as MESSAGEBOX_, DESYNCHBOX_, LOGIN_, LICENSE_ or AUTOUPDATE_, followed by the part that
 * names the entry.
 */
namespace Armonia.UI.Views.Localization
{
    /// <summary>
    /// Costanti associate ai campi di testo
    /// </summary>
    public static class TextKeys
    {
        #region Proprietà

        /// <summary>
        /// These two keys start with a double underscore instead of a group prefix. They are
        /// distinct from CultureLanguageVersion and CultureLanguageAuthor further down, which
        /// return WINDOWMAIN_ keys.
        /// </summary>
        public static string Author { get { return "__Author"; } }
        public static string Version { get { return "__Version"; } }
        /// <summary>
        /// Values come back exactly as written, so changing one letter or its case changes the key
        /// every caller passes on. Because these are properties and not const fields, the literal
        /// is read at run time and is not copied into calling assemblies when they compile. For the
        /// same reason, these values cannot appear in switch case labels or attribute arguments.
        /// </summary>
        public static string MessageBoxYes { get { return "MESSAGEBOX_Yes"; } }
        public static string MessageBoxNo { get { return "MESSAGEBOX_No"; } }
        public static string MessageBoxSkipThisVersion { get { return "MESSAGEBOX_SkipThisVersion"; } }
        public static string MessageBoxAskMeNextTime { get { return "MESSAGEBOX_AskMeNextTime"; } }
        public static string MessageBoxInstallUpdate { get { return "MESSAGEBOX_InstallUpdate"; } }
        public static string MessageBoxOk { get { return "MESSAGEBOX_Ok"; } }
        /// <summary>
        /// Grouping follows the key, not the property name: OpsException and NeverAskAgain below
        /// return MESSAGEBOX_ keys although their names lack that prefix.
        /// </summary>
        public static string OpsException { get { return "MESSAGEBOX_OpsException"; } }
        public static string MessageBoxCancel { get { return "MESSAGEBOX_Cancel"; } }
        public static string MessageBoxYesToAll { get { return "MESSAGEBOX_YesToAll"; } }
        public static string MessageBoxNoToAll { get { return "MESSAGEBOX_NoToAll"; } }
        public static string MessageBoxOkToAll { get { return "MESSAGEBOX_OkToAll"; } }
        public static string NeverAskAgain { get { return "MESSAGEBOX_NeverAskAgain"; } }
        public static string MessageBoxCancelToAll { get { return "MESSAGEBOX_CancelToAll"; } }
        /// <summary>
        /// The DESYNCHBOX_ block repeats the Yes, No, YesToAll and NoToAll entries of the
        /// MESSAGEBOX_ block under its own prefix, so the two sets are separate keys and can carry
        /// different text.
        /// </summary>
        public static string DesynchBoxYesToAll { get { return "DESYNCHBOX_YesToAll"; } }
        public static string DesynchBoxNoToAll { get { return "DESYNCHBOX_NoToAll"; } }
        public static string DesynchBoxYes { get { return "DESYNCHBOX_Yes"; } }
        public static string DesynchBoxNo { get { return "DESYNCHBOX_No"; } }
        public static string DesynchBoxClear { get { return "DESYNCHBOX_Clear"; } }
        public static string DesynchBoxApply { get { return "DESYNCHBOX_Apply"; } }
        public static string DesynchBoxSendToDevice { get { return "DESYNCHBOX_SendToDevice"; } }
        /// <summary>
        /// This is the only TEXT_ key in the class, even though it is declared among DESYNCHBOX_
        /// entries.
        /// </summary>
        public static string SendExceptionToGarsalin { get { return "TEXT_SendExceptionToGarsalin"; } }
        public static string DesynchBoxReadFromDevice { get { return "DESYNCHBOX_ReadFromDevice"; } }
        public static string DesynchBoxDescription { get { return "DESYNCHBOX_Description"; } }
        public static string DesynchBoxReadAll { get { return "DESYNCHBOX_ReadAll"; } }
        public static string DesynchBoxSendAll { get { return "DESYNCHBOX_SendAll"; } }
        /// <summary>
        /// The property name drops the Box part used by its neighbours, but it still returns a
        /// DESYNCHBOX_ key.
        /// </summary>
        public static string DesynchDevices { get { return "DESYNCHBOX_Devices"; } }
        public static string DesynchBoxRead { get { return "DESYNCHBOX_Read"; } }
        public static string DesynchBoxSend { get { return "DESYNCHBOX_Send"; } }
        public static string DesynchBoxName { get { return "DESYNCHBOX_Name"; } }
        public static string DesynchBoxModel { get { return "DESYNCHBOX_Model"; } }
        public static string DesynchBoxSerial { get { return "DESYNCHBOX_Serial"; } }
        /// <summary>
        /// These two keys end in __1, unlike every other key here, and their property names end in
        /// Format. The class only returns the key and does nothing with that suffix.
        /// </summary>
        public static string AutoSaveMaxFilesFormat { get { return "OPTIONS_AutoSave_MaxFiles__1"; } }
        public static string AutoSaveDelayFormat { get { return "OPTIONS_AutoSave_Delay__1"; } }
        /// <summary>
        /// All five log-filter keys share the OPTIONS_Log_ prefix. The first property is named
        /// without an underscore after WindowOptions, while the four message-level properties use
        /// one.
        /// </summary>
        public static string WindowOptionsSelectLogFilter { get { return "OPTIONS_Log_SelectFilter"; } }
        public static string WindowOptions_InformationMessages { get { return "OPTIONS_Log_InformationMessages"; } }
        public static string WindowOptions_WarningMessages { get { return "OPTIONS_Log_WarningMessages"; } }
        public static string WindowOptions_ErrorMessages { get { return "OPTIONS_Log_ErrorMessages"; } }
        public static string WindowOptions_TraceMessages { get { return "OPTIONS_Log_TraceMessages"; } }
        /// <summary>
        /// These are the only WINDOWMAIN_ keys in the class.
        /// </summary>
        public static string CultureLanguageVersion { get { return "WINDOWMAIN_LanguageVersion"; } }
        public static string CultureLanguageAuthor { get { return "WINDOWMAIN_LanguageAuthor"; } }

        public static string WindowOptionsTitle { get { return "OPTIONS_Title"; } }
        public static string MenuExit { get { return "MENU_Exit"; } }
        public static string MenuRecentDocuments { get { return "MENU_RecentDocuments"; } }

        public static string TableNetworkName { get { return "NETWORK_TABLE_Network_Name"; } }

        public static string NetworkInterfaces { get { return "NETWORK_TABLE_NetworkInterfaces"; } }

        public static string TableNetworkStatus { get { return "NETWORK_TABLE_Network_Status"; } }

        public static string TableNetworkIp { get { return "NETWORK_TABLE_Network_Ip"; } }

        public static string TableNetworkAddress { get { return "NETWORK_TABLE_Address"; } }

        /// <summary>
        /// Most LOGIN_ keys start with a lower-case letter after the prefix, such as usernameLabel.
        /// The RegisterLabel entries further down are capitalised, and in every case the casing is
        /// part of the returned value.
        /// </summary>
        public static string LoginUserNameLabel { get { return "LOGIN_usernameLabel"; } }

        public static string LoginPasswordLabel { get { return "LOGIN_passwordLabel"; } }

        public static string LoginLoginButtonLabel { get { return "LOGIN_loginButtonLabel"; } }

        public static string ActivateLoginButtonLabel { get { return "LOGIN_activateButtonLabel"; } }

        public static string LoginCancelButtonLabel { get { return "LOGIN_cancelButtonLabel"; } }

        public static string LoginWindowTitle { get { return "LOGIN_windowTitle"; } }

        public static string LoginFailedMessage { get { return "LOGIN_loginFailedMessage"; } }

        public static string DeviceLoginMessage { get { return "LOGIN_deviceLoginMessage"; } }

        /// <summary>
        /// LICENSE_ keys follow the same lower-case naming after the prefix as the LOGIN_ keys.
        /// </summary>
        public static string LicenseWindowTitle { get { return "LICENSE_windowTitle"; } }

        public static string LicenseCancelButtonLabel { get { return "LICENSE_cancelButtonLabel"; } }

        public static string LicenseMissingFileText { get { return "LICENSE_missingFileText"; } }

        public static string LicenseConfirmButtonLabel { get { return "LICENSE_confirmButtonLabel"; } }

        public static string LicenseDisclaimer { get { return "LICENSE_disclaimer"; } }

        public static string LicenseNotAllowed { get { return "LICENSE_notAllowed"; } }

        public static string LicenseUnlockLabel { get { return "LICENSE_unlockLabel"; } }

        public static string LicenseUnlockError { get { return "LICENSE_unlockError"; } }

        /// <summary>
        /// These properties say UserManagement, but the keys they return say UserManager.
        /// </summary>
        public static string TableUserManagementName { get { return "TABLE_UserManager_Name"; } }

        public static string TableUserManagementPassword { get { return "TABLE_UserManager_Password"; } }

        public static string TableUserManagementGroup { get { return "TABLE_UserManager_Group"; } }


        /// <summary>
        /// Unlike the user-manager and audio-converter keys, this one has no sub-group between
        /// TABLE_ and its name.
        /// </summary>
        public static string Manage { get { return "TABLE_Manage"; } }

        /// <summary>
        /// AccessControlEnable and ConfirmPassword are the only keys with no underscore at all, so
        /// each returns a bare name with no group prefix.
        /// </summary>
        public static string AccessControlEnable { get { return "AccessControlEnable"; } }

        public static string ConfirmPassword { get { return "ConfirmPassword"; } }

        public static string EnableDataMiner { get { return "LABEL_EnableDataMiner"; } }

        /// <summary>
        /// The HEADER_ keys sit alongside LABEL_ and OPTIONS_ keys for related settings. The prefix
        /// is fixed in each literal, not derived from the property.
        /// </summary>
        public static string Autosave { get { return "HEADER_Autosave"; } }

        public static string Log { get { return "HEADER_Log"; } }

        public static string System { get { return "HEADER_System"; } }

        public static string LogFile { get { return "LABEL_LogFile"; } }

        public static string LogFilter { get { return "LABEL_LogFilter"; } }

        public static string LogFolder { get { return "LABEL_LogFolder"; } }

        public static string OpenLogFile { get { return "OPTIONS_OpenLogFile"; } }

        public static string OpenLogFolder { get { return "OPTIONS_OpenLogFolder"; } }

        public static string AutosaveDelay { get { return "LABEL_AutosaveDelay"; } }

        /// <summary>
        /// AutosaveDelay and AutosaveFileLimit use LABEL_, but this key uses OPTIONS_.
        /// </summary>
        public static string AutosaveFolder { get { return "OPTIONS_AutosaveFolder"; } }

        public static string AutosaveFileLimit { get { return "LABEL_AutosaveFileLimit"; } }

        public static string Language { get { return "LABEL_Language"; } }

        public static string MeasureSystem { get { return "LABEL_MeasureSystem"; } }

        /// <summary>
        /// WillContinueMessage and CanContinueMessage are named Message, yet the keys they return
        /// end in Label.
        /// </summary>
        public static string WillContinueMessage { get { return "LOGIN_willContinueLabel"; } }

        public static string CanContinueMessage { get { return "LOGIN_canContinueLabel"; } }

        /// <summary>
        /// The register text is split into separate keys: part1, part1_2, part2, part3 and part4.
        /// The key part1_2 is a single key, not a range, and the class never joins the parts.
        /// </summary>
        public static string RegisterMessage1 { get { return "LOGIN_RegisterLabel_part1"; } }

        public static string RegisterMessage1_2 { get { return "LOGIN_RegisterLabel_part1_2"; } }

        public static string RegisterMessage2 { get { return "LOGIN_RegisterLabel_part2"; } }

        public static string RegisterMessage3 { get { return "LOGIN_RegisterLabel_part3"; } }

        public static string RegisterMessage4 { get { return "LOGIN_RegisterLabel_part4"; } }

        /// <summary>
        /// The spelling tipsandtriks appears in both the property name and the key, so renaming the
        /// property leaves the key unchanged.
        /// </summary>
        public static string RegisterLabel_tipsandtriks { get { return "LOGIN_RegisterLabel_tipsandtriks"; } }

        public static string RegisterLabel_tutorials { get { return "LOGIN_RegisterLabel_tutorials"; } }

        public static string RegisterLabel_firmwareupgrades { get { return "LOGIN_RegisterLabel_firmwareupgrades"; } }

        /// <summary>
        /// ABOUTBOX_ keys use PascalCase after the prefix.
        /// </summary>
        public static string AboutBox_ViewSource { get { return "ABOUTBOX_ViewSource"; } }

        public static string AboutBox_AboutArmonia { get { return "ABOUTBOX_AboutArmonia"; } }

        public static string AboutBox_ExternalBinaries { get { return "ABOUTBOX_ExternalBinaries"; } }

        public static string AboutBox_ExternalLibraries { get { return "ABOUTBOX_ExternalLibraries"; } }

        /// <summary>
        /// This key belongs to the RegisterLabel_ set even though it is declared after the
        /// ABOUTBOX_ block; declaration order has no effect on any value.
        /// </summary>
        public static string RegisterLabel_armoniatraining { get { return "LOGIN_RegisterLabel_armoniatraining"; } }

        public static string RegisterWelcomeMessage { get { return "LOGIN_RegisterWelcomeLabel"; } }

        /// <summary>
        /// Like the two Continue properties, this property is named Message while its key,
        /// LOGIN_seconds, is not.
        /// </summary>
        public static string SecondsMessage { get { return "LOGIN_seconds"; } }

        public static string LoginEmailLabel { get { return "LOGIN_emailLabel"; } }

        public static string LoginContinueButtonLabel { get { return "LOGIN_continueButtonLabel"; } }

        public static string LoginRegisterButtonLabel { get { return "LOGIN_registerButtonLabel"; } }

        public static string LoginEnterButtonLabel { get { return "LOGIN_enterButtonLabel"; } }

        public static string LoginResetPwdButtonLabel { get { return "LOGIN_resetPwdButtonLabel"; } }

        public static string TableAudioConverterOptionTitle { get { return "TABLE_AudioConverter_OptionTitle"; } }

        /// <summary>
        /// The property names in this block mix styles: TableAudioConverterOptionTitle,
        /// TABLEAudioConverterFFMpegPath and TABLE_AudioConverter_ with underscores. Every key,
        /// however, starts with TABLE_AudioConverter_.
        /// </summary>
        public static string TABLEAudioConverterFFMpegPath { get { return "TABLE_AudioConverter_FFMpegPath"; } }

        public static string TABLE_AudioConverter_AmplifierSupport{ get { return "TABLE_AudioConverter_AmplifierSupport"; } }

        public static string TABLE_AudioConverter_PatentIssues { get { return "TABLE_AudioConverter_PatentIssues"; } }

        public static string TABLE_AudioConverter_FFMpegRequest_1 { get { return "TABLE_AudioConverter_FFMpegRequest_1"; } }

        public static string TABLE_AudioConverter_FFMpegRequest_2 { get { return "TABLE_AudioConverter_FFMpegRequest_2"; } }

        /// <summary>
        /// Despite the _URL suffix, the property returns only the key string, not a link.
        /// </summary>
        public static string TABLE_AudioConverter_FFMpegRequest_URL { get { return "TABLE_AudioConverter_FFMpegRequest_URL"; } }

        public static string TABLE_AudioConverter_FFMpegRequest_NoRelation { get { return "TABLE_AudioConverter_FFMpegRequest_NoRelation"; } }

        /// <summary>
        /// AUTOUPDATE_ keys mix underscore-separated words, as in Go_To_Last_Presets_Details, with
        /// run-together PascalCase, as in ChangesReferredToYourVersion.
        /// </summary>
        public static string GoToLastPresetsDetails { get { return "AUTOUPDATE_Go_To_Last_Presets_Details"; } }

        /// <summary>
        /// The key reads A_Version_Of_Armonia while the property name says ANewVersion; callers
        /// receive the key exactly as written.
        /// </summary>
        public static string ANewVersionOfArmoniaIsAvailable { get { return "AUTOUPDATE_A_Version_Of_Armonia_Is_Available"; } }

        public static string ChangesReferredToYourVersion { get { return "AUTOUPDATE_ChangesReferredToYourVersion"; } }

        public static string ProceedWithTheUpdatePlusNote { get { return "AUTOUPDATE_Proceed_With_The_Update_PlusNote"; } }

        public static string TheSpeakerPresetsAvailableInThisVersionCanBeChecked { get { return "AUTOUPDATE_TheSpeakerPresetsAvailableInThisVersionCanBeChecked"; } }

        /// <summary>
        /// This is the shortest AUTOUPDATE_ key. Like every other member, it is a fixed literal
        /// with no formatting or lookup applied here.
        /// </summary>
        public static string Here { get { return "AUTOUPDATE_Here"; } }

        #endregion Proprietà
    }
}
