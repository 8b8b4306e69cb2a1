using System;
using Armonia.UI.ViewModels.Localization;
using DalroVio.Globalization;

namespace Armonia.UI.Views.Localization {
	/// <summary>
	/// Abstract and holding only static members, so it is never instantiated; it groups the
	/// view-level keys on top of those it inherits. Every key here is resolved against the same
	/// localization source through getKey at the bottom of the file.
	/// </summary>
	public abstract class TextKeysArmoniaViews : TextKeysArmoniaVm {
		#region MainWindow
		/// <summary>
		/// Each property is expression-bodied, so getKey runs again on every read and nothing is
		/// cached here. Callers that read a key in a loop pay for the lookup each time.
		/// </summary>
		public static TextKey NextRefreshInMin => getKey("LABEL_NextRefreshInMin");
		/// <summary>
		/// The property name and the key string are independent. Renaming the property leaves the
		/// key unchanged, but editing the string breaks the link to the existing translation entry.
		/// </summary>
		public static TextKey RefreshEvery => getKey("LABEL_RefreshEvery");
		#endregion
		#region TroubleshootingModal
		/// <summary>
		/// The key string ends in "_1" and the name ends in Format, so callers treat the resolved
		/// text as a format string. The argument count passed at the call site must match the
		/// placeholders in every translation.
		/// </summary>
		public static TextKey CarrierVoltageLowFormat => getKey("FORMAT_CarrierVoltageLow_1");
		/// <summary>
		/// The key is matched literally, including case and the LABEL_ prefix, so it must equal the
		/// entry name in the translation resources.
		/// </summary>
		public static TextKey MeasuredVoltage => getKey("LABEL_MeasuredVoltage");
		/// <summary>
		/// Properties in this region share the LABEL_ prefix; the prefix is part of the key itself,
		/// not something added by getKey.
		/// </summary>
		public static TextKey SpeakerSerial => getKey("LABEL_SpeakerSerial");
		#endregion

		#region PresetsModal
		/// <summary>
		/// Each read produces a fresh lookup through getKey, so the text follows whatever the
		/// localization source returns at that moment.
		/// </summary>
		public static TextKey SetAllToAuto => getKey("LABEL_SetAllToAuto");
		#endregion
		#region VersionsModal
		/// <summary>
		/// Key strings are passed to getKey unchanged; the region name plays no part in the key.
		/// </summary>
		public static TextKey VersionsHistory => getKey("LABEL_VersionsHistory");
		/// <summary>
		/// The key is the bare word "Named". Any change to this string must be mirrored in every
		/// translation file that defines it.
		/// </summary>
		public static TextKey Named => getKey("LABEL_Named");
		#endregion
		#region NewVersionModal
		/// <summary>
		/// Resolved the same way as the other LABEL_ keys; only the string passed to getKey
		/// identifies the entry.
		/// </summary>
		public static TextKey GiveAName => getKey("LABEL_GiveAName");
		#endregion
		#region RenameVersion
		/// <summary>
		/// The key string must stay unique across the whole localization source. Two properties
		/// with the same string resolve to the same text.
		/// </summary>
		public static TextKey RenameThisVersion => getKey("LABEL_RenameThisVersion");
		#endregion
		#region OperationCompletedModal
		/// <summary>
		/// The keys in this region mix the LABEL_, FORMAT_, TEXT_ and MSG_ prefixes. The prefix
		/// belongs to the key string and must be kept exactly when it is edited.
		/// </summary>
		public static TextKey ReplacementInProgress => getKey("LABEL_ReplacementInProgress");
		/// <summary>
		/// This is a separate key from ReplacementInProgress, so the main text and the sub text are
		/// translated independently.
		/// </summary>
		public static TextKey ReplacementInProgressSubText => getKey("LABEL_ReplacementInProgressSubText");
		/// <summary>
		/// Resolved independently of ReplacementFailed; each outcome has its own entry in the
		/// translations.
		/// </summary>
		public static TextKey ReplacementSucceeded => getKey("LABEL_ReplacementSucceeded");
		/// <summary>
		/// A separate key from ReplacementSucceeded, so the two outcomes can be translated and
		/// changed independently.
		/// </summary>
		public static TextKey ReplacementFailed => getKey("LABEL_ReplacementFailed");
		/// <summary>
		/// Resolved like every other LABEL_ key; the property name and the key string happen to
		/// match here but are not linked.
		/// </summary>
		public static TextKey CantAddToALiveSystem => getKey("LABEL_CantAddToALiveSystem");
		/// <summary>
		/// The Applied and Failed keys for audio settings are separate entries, not one text with a
		/// variable part.
		/// </summary>
		public static TextKey AudioSettingsApplied => getKey("LABEL_AudioSettingsApplied");
		/// <summary>
		/// Declared before its Applied counterpart on line 43; declaration order has no effect,
		/// because every property resolves on its own.
		/// </summary>
		public static TextKey DanteAndNetworkFailed => getKey("LABEL_DanteAndNetworkFailed");
		/// <summary>
		/// Separate from AudioSettingsApplied; each status message has its own translation entry.
		/// </summary>
		public static TextKey AudioSettingsFailed => getKey("LABEL_AudioSettingsFailed");
		/// <summary>
		/// Pairs with DanteAndNetworkFailed on line 41. Both are looked up independently on each
		/// read.
		/// </summary>
		public static TextKey DanteAndNetworkApplied => getKey("LABEL_DanteAndNetworkApplied");
		/// <summary>
		/// The short label for this option; its longer explanation uses the separate key on line
		/// 49.
		/// </summary>
		public static TextKey KeepBoth => getKey("LABEL_KeepBoth");
		/// <summary>
		/// The short label for this option; its longer explanation uses the separate key on line
		/// 50.
		/// </summary>
		public static TextKey Discard => getKey("LABEL_Discard");
		/// <summary>
		/// Resolved on each read like the other LABEL_ keys in this region.
		/// </summary>
		public static TextKey DeviceRequireFwUpdate => getKey("LABEL_DeviceRequireFwUpdate");
		/// <summary>
		/// The name lacks the Format suffix, but the key carries the FORMAT_ prefix and the "_1"
		/// suffix. Callers treat it as a format string, so the argument count must match the
		/// placeholders in the translations.
		/// </summary>
		public static TextKey CompatibleDevicesFound => getKey("FORMAT_CompatibleDevicesFound_1");
		/// <summary>
		/// TEXT_ keys sit beside LABEL_ keys in the same source. The prefix is only part of the
		/// entry name and is not interpreted by getKey.
		/// </summary>
		public static TextKey OverwriteDetails => getKey("TEXT_OverwriteDetails");
		/// <summary>
		/// The detail text for the KeepBoth label on line 44, kept under its own key.
		/// </summary>
		public static TextKey KeepBothDetails => getKey("TEXT_KeepBothDetails");
		/// <summary>
		/// The detail text for the Discard label on line 45, kept under its own key.
		/// </summary>
		public static TextKey DiscardDetails => getKey("TEXT_DiscardDetails");
		/// <summary>
		/// The key string "MSG_CloudDesync" drops the Message suffix used in the property name; the
		/// string, not the name, selects the entry.
		/// </summary>
		public static TextKey CloudDesyncMessage => getKey("MSG_CloudDesync");
		#endregion
		#region ConflictOnVersionModal
		/// <summary>
		/// The Format suffix is part of the key string itself ("TEXT_ConflictOnVersionFormat").
		/// Callers treat the text as a format string, so argument counts must match its
		/// placeholders.
		/// </summary>
		public static TextKey ConflictOnVersionFormat => getKey("TEXT_ConflictOnVersionFormat");
		#endregion

		/// <summary>
		/// These keys sit outside any region and have no connection to a particular window; they
		/// are grouped only by their shared prefix.
		/// </summary>
		public static TextKey ControlsAndUi => getKey("LABEL_ControlsAndUi");
		/// <summary>
		/// The Active and Deactivated messages are separate keys, so each state is translated on
		/// its own.
		/// </summary>
		public static TextKey ControlsAndUiActiveMessage => getKey("MSG_ControlsAndUi_Active");
		/// <summary>
		/// The property name and its key spell the variant differently; only the key string matters
		/// for the lookup.
		/// </summary>
		public static TextKey ControlsAndUiActiveMessageServeless => getKey("MSG_ControlsAndUi_Active_Serverless");
		/// <summary>
		/// The property says Inactive while the key says Deactivated. Searching the translation
		/// files needs the key string, not the property name.
		/// </summary>
		public static TextKey ControlsAndUiInactiveMessage => getKey("MSG_ControlsAndUi_Deactivated");
		/// <summary>
		/// Separate from SynchronizationInactiveMessage; each state has its own entry.
		/// </summary>
		public static TextKey SynchronizationActiveMessage => getKey("MSG_Synchronization_Active");
		/// <summary>
		/// The key ends in Deactivated, as on line 60, while the property name ends in Inactive.
		/// </summary>
		public static TextKey SynchronizationInactiveMessage => getKey("MSG_Synchronization_Deactivated");


		#region RunSystemModal
		/// <summary>
		/// Keys in this region have no prefix at all. The bare word is the full entry name, so it
		/// collides with any other entry using the same word.
		/// </summary>
		public static TextKey SystemRunning => getKey("SystemRunning");
		/// <summary>
		/// Like the others in this region, the key string is the same as the property name, but the
		/// two are still maintained separately.
		/// </summary>
		public static TextKey YourSystemIsReady => getKey("YourSystemIsReady");
		/// <summary>
		/// Looked up on each read; the key is the bare property name.
		/// </summary>
		public static TextKey WeAreGettingThere => getKey("WeAreGettingThere");
		/// <summary>
		/// Looked up independently of the success keys above it in this region.
		/// </summary>
		public static TextKey YourSystemCouldNotBeRun => getKey("YourSystemCouldNotBeRun");
		/// <summary>
		/// Resolved separately from TechnicalSupport on line 71. If the view shows them together,
		/// each part is still translated on its own.
		/// </summary>
		public static TextKey IfProblemPersist => getKey("IfProblemPersist");
		/// <summary>
		/// A separate entry from IfProblemPersist, so word order between the two cannot be adjusted
		/// per language inside one string.
		/// </summary>
		public static TextKey TechnicalSupport => getKey("TechnicalSupport");
		/// <summary>
		/// Unprefixed key, looked up in the same source as every other key in this file.
		/// </summary>
		public static TextKey DeployErrorFound => getKey("DeployErrorFound");
		/// <summary>
		/// Unprefixed key, resolved on each read.
		/// </summary>
		public static TextKey AudioIsDistributed => getKey("AudioIsDistributed");
		/// <summary>
		/// Separate from ControlsRunningOn on line 76 and from ControlsAndUiRunningOn further down;
		/// all three are distinct entries.
		/// </summary>
		public static TextKey ControlsAndViewsRunningOn => getKey("ControlsAndViewsRunningOn");
		/// <summary>
		/// Unprefixed key; the string must match the translation entry exactly.
		/// </summary>
		public static TextKey CanNowBeClosed => getKey("CanNowBeClosed");
		/// <summary>
		/// A distinct key from ControlsAndViewsRunningOn even though the names are close.
		/// </summary>
		public static TextKey ControlsRunningOn => getKey("ControlsRunningOn");
		/// <summary>
		/// A generic word used as the whole key, so any other entry named "LearnMore" in the same
		/// source resolves to the same text.
		/// </summary>
		public static TextKey LearnMore => getKey("LearnMore");
		/// <summary>
		/// The Format suffix is part of the key, so callers treat the text as a format string and
		/// must supply arguments matching its placeholders.
		/// </summary>
		public static TextKey XDevicesFormat => getKey("XDevicesFormat");
		/// <summary>
		/// The warning is split into the text before and after a device list (line 80). Each half
		/// is translated separately and their order is fixed by the caller.
		/// </summary>
		public static TextKey DanteWarningMessageBeforeDevices => getKey("DanteWarningMessageBeforeDevices");
		/// <summary>
		/// The second half of the split warning begun on line 79; both must be kept consistent in
		/// every language.
		/// </summary>
		public static TextKey DanteWarningMessageAfterDevices => getKey("DanteWarningMessageAfterDevices");
		/// <summary>
		/// Unprefixed key resolved on each read.
		/// </summary>
		public static TextKey WaitForBusyDevices => getKey("WaitForBusyDevices");

		#endregion

		#region AudioProject detail window
		/// <summary>
		/// Separate from DeleteWithSharedConfirmMessage; each confirmation has its own translation
		/// entry.
		/// </summary>
		public static TextKey RemoveMeFromShareConfirmMessage => getKey("RemoveMeFromShareConfirmMessage");
		/// <summary>
		/// Unprefixed key in the same source as the prefixed ones; only the exact string identifies
		/// it.
		/// </summary>
		public static TextKey DeleteWithSharedConfirmMessage => getKey("DeleteWithSharedConfirmMessage");
		#endregion
		/// <summary>An attribute that describes a class's author.</summary>
		/// <value>The author.</value>
		public static TextKey Author => getKey("__Author");

		/// <summary>The text check for updates</summary>
		/// <value>The text check for updates.</value>
		public static TextKey TEXT_CheckForUpdates => getKey("TEXT_CheckForUpdates");

		/// <summary>An attribute that describes a transformer.</summary>
		/// <value>The transformer.</value>
		public static TextKey Transformer => getKey("TEXT_Transformer");

		/// <summary>An attribute that describes a ControlsAndUi's Running On.</summary>
		/// <value>The text for the ControlsAndUi running on.</value>
		public static TextKey ControlsAndUiRunningOn => getKey("TEXT_ControlsAndUiRunningOn");



		/// <summary>The text for the ControlsAndUi to Access WebViews.</summary>
		/// <value>The text for the ControlsAndUi to Access WebViews.</value>
		public static TextKey ControlsAndUiToAccessWebViews => getKey("TEXT_ControlsAndUiToAccessWebViews");

		/// <summary>The text for when the ControlsAndUiis offline.</summary>
		/// <value>The text when the ControlsAndUiis offline.</value>
		public static TextKey ControlsAndUiHostOffline => getKey("TEXT_ControlsAndUiHostOffline");

		/// <summary>The text for When the ControlsAndUiis not found.</summary>
		/// <value>The text when the ControlsAndUiis not found.</value>
		public static TextKey ControlsAndUiHostNotFound => getKey("TEXT_ControlsAndUiHostNotFound");
		/// <summary>The text for When the Select Role.</summary>
		/// <value>The text Select Role.</value>
		public static TextKey SelectRole => getKey("TEXT_SelectRole");

		/// <summary>The text for HiZ mode.</summary>
		/// <value>The text for HiZ mode.</value>
		public static TextKey HizMode => getKey("TEXT_HizMode");


		/// <summary>An attribute that describes a version.</summary>
		/// <value>The version.</value>
		public static TextKey Version => getKey("__Version");

		/// <summary>An attribute that describes the clearing of the Zone Assignment.</summary>
		/// <value>The text to clear the Zone Assignment.</value>
		public static TextKey ClearZoneAssignment => getKey("TEXT_ClearZoneAssignment");

		/// <summary>Message Box Yes Option</summary>
		/// <value>Yes Option.</value>
		public static TextKey MessageBoxYes => getKey("MESSAGEBOX_Yes");

		/// <summary>Message Box No Option</summary>
		/// <value>No Option.</value>
		public static TextKey MessageBoxNo => getKey("MESSAGEBOX_No");

		/// <summary>Message Box Skip This Version Option</summary>
		/// <value>Skip This Version Option.</value>
		public static TextKey MessageBoxSkipThisVersion => getKey("MESSAGEBOX_SkipThisVersion");

		/// <summary>Message Box Ask Me Next Time Option</summary>
		/// <value>Ask Me Next Time Option.</value>
		public static TextKey MessageBoxAskMeNextTime => getKey("MESSAGEBOX_AskMeNextTime");

		/// <summary>Message Box Install Update Option</summary>
		/// <value>Install Update Option.</value>
		public static TextKey MessageBoxInstallUpdate => getKey("MESSAGEBOX_InstallUpdate");

		/// <summary>Message Box Ok Option</summary>
		/// <value>Ok Option.</value>
		public static TextKey MessageBoxOk => getKey("MESSAGEBOX_Ok");

		/// <summary>Message Box OpsException option</summary>
		/// <value>Message Box OpsException option</value>
		public static TextKey OpsException => getKey("MESSAGEBOX_OpsException");

		/// <summary>Message Box Add Your Email To Be Updated Option</summary>
		/// <value>Message Box Add Your Email To Be Updated Option.</value>
		public static TextKey AddYourEmailToBeUpdated => getKey("MESSAGEBOX_AddYourEmailToBeUpdated");

		/// <summary>Message Box Cancel Option.</summary>
		/// <value>Message Box Cancel Option.</value>
		public static TextKey MessageBoxCancel => getKey("MESSAGEBOX_Cancel");

		/// <summary>Message Box Yes To All Option.</summary>
		/// <value>Message Box Yes To All Option.</value>
		public static TextKey MessageBoxYesToAll => getKey("MESSAGEBOX_YesToAll");

		/// <summary>Message Box No To All Option.</summary>
		/// <value>Message Box No To All Option.</value>
		public static TextKey MessageBoxNoToAll => getKey("MESSAGEBOX_NoToAll");

		/// <summary>Message Box Ok To All Option.</summary>
		/// <value>Message Box Ok To All Option.</value>
		public static TextKey MessageBoxOkToAll => getKey("MESSAGEBOX_OkToAll");

		/// <summary>Message Box Never Ask Again Option.</summary>
		/// <value>Message Box Never Ask Again Option.</value>
		public static TextKey NeverAskAgain => getKey("MESSAGEBOX_NeverAskAgain");

		/// <summary>Message Box Cancel To All Option.</summary>
		/// <value>Message Box Cancel To All Option.</value>
		public static TextKey MessageBoxCancelToAll => getKey("MESSAGEBOX_CancelToAll");

		#region ExceptionBoxViewModel
		/// <summary>An attribute that describes a text for the send And Close button label.</summary>
		/// <value>The text for the send And Close button label.</value>
		public static TextKey SendExceptionToPowersoft => getKey("TEXT_SendExceptionToPowersoft");
		#endregion

		#region DESYNCHBOX
		/// <summary>Desynchronized DSP box message (for example devices do not match with current project) - Read From Device option</summary>
		/// <value>The desynchronized DSP box message</value>
		public static TextKey DesynchBoxReadFromDevice => getKey("DESYNCHBOX_ReadFromDevice");

		/// <summary>Desynchronized DSP box message (example: the DSP of devices are different from DSP in project)</summary>
		/// <value>The desynchronized DSP.</value>
		public static TextKey DesynchBoxDescription => getKey("DESYNCHBOX_Description");

		/// <summary>Desynchronized DSP box message Devices</summary>
		/// <value>The desynchronized DSP.</value>
		public static TextKey DesynchDevices => getKey("DESYNCHBOX_Devices");
		#endregion

		#region Options Window
		/// <summary>
		/// The key ends in a double underscore followed by 1, unlike the "_1" used elsewhere. The
		/// string must be copied exactly, and callers treat the text as a format string with a
		/// placeholder.
		/// </summary>
		public static TextKey AutoSaveMaxFilesFormat => getKey("OPTIONS_AutoSave_MaxFiles__1");
		/// <summary>
		/// The same double-underscore suffix as on line 212; the key is matched literally.
		/// </summary>
		public static TextKey AutoSaveDelayFormat => getKey("OPTIONS_AutoSave_Delay__1");
		/// <summary>
		/// The property names in this group mix an underscore into the identifier, but the key
		/// strings use the OPTIONS_Log_ prefix. The two naming schemes are independent.
		/// </summary>
		public static TextKey WindowOptions_InformationMessages => getKey("OPTIONS_Log_InformationMessages");
		/// <summary>
		/// One key per log level; each level's label is translated separately.
		/// </summary>
		public static TextKey WindowOptions_WarningMessages => getKey("OPTIONS_Log_WarningMessages");
		/// <summary>
		/// Resolved on each read, like the other log-level labels.
		/// </summary>
		public static TextKey WindowOptions_ErrorMessages => getKey("OPTIONS_Log_ErrorMessages");
		/// <summary>
		/// Separate from NetworkTraceMessages on line 218; the two trace levels have distinct
		/// entries.
		/// </summary>
		public static TextKey WindowOptions_TraceMessages => getKey("OPTIONS_Log_TraceMessages");
		/// <summary>
		/// The last of the log-level labels; its key follows the same OPTIONS_Log_ pattern.
		/// </summary>
		public static TextKey WindowOptions_NetworkTraceMessages => getKey("OPTIONS_Log_NetworkTraceMessages");

		#endregion

		#region Culture - Language manager
		/// <summary>Mainmenu: Information about the language of the selected culture</summary>
		/// <value>The language author</value>
		public static TextKey CultureLanguageAuthor => getKey("WINDOWMAIN_LanguageAuthor");
		#endregion

		#region Network Windows
		/// <summary>
		/// The key carries the NETWORK_TABLE_ prefix, which is part of the entry name.
		/// </summary>
		public static TextKey NetworkInterfaces => getKey("NETWORK_TABLE_NetworkInterfaces");
		/// <summary>
		/// Property and key names differ (TableNetworkAddress versus NETWORK_TABLE_Address); the
		/// lookup uses only the key.
		/// </summary>
		public static TextKey TableNetworkAddress => getKey("NETWORK_TABLE_Address");

		#endregion

		/// <summary>An attribute that describes a text for the Company.</summary>
		/// <value>The text for the Company.</value>
		public static TextKey TEXT_Company => getKey("TEXT_Company");

		#region Create Project

		/// <summary>An attribute that describes a text for the project type.</summary>
		/// <value>The text for the project type.</value>
		public static TextKey ProjectType => getKey("LABEL_ProjectType");
		#endregion

		#region Login

		/// <summary>An attribute that describes the login button label.</summary>
		/// <value>The login button label.</value>
		public static TextKey LoginLoginButtonLabel => getKey("LOGIN_loginButtonLabel");

		/// <summary>An attribute that describes the login window title.</summary>
		/// <value>The login window title.</value>
		public static TextKey LoginWindowTitle => getKey("LOGIN_windowTitle");

		/// <summary>An attribute that describes the AccessManager deprecated Main Message.</summary>
		/// <value>The AccessManager deprecated Main Message.</value>
		public static TextKey AccessManagerDeprecatedMainMessage => getKey("TEXT_AccessManagerDeprecatedMainMessage");

		/// <summary>An attribute that describes the AccessManager deprecated Sub Message.</summary>
		/// <value>The AccessManager deprecated Sub Message.</value>
		public static TextKey AccessManagerDeprecatedSubMessage => getKey("TEXT_AccessManagerDeprecatedSubMessage");

		/// <summary>Keep Enabled Option.</summary>
		/// <value>Preserve Enabled.</value>
		public static TextKey KeepEnabled => getKey("LABEL_KeepEnabled");

		/// <summary>Disable option.</summary>
		/// <value>Disable.</value>
		public static TextKey Disable => getKey("LABEL_Disable");

		/// <summary>A string representing Login Failed Message.</summary>
		/// <value>The login failed message.</value>
		public static TextKey LoginFailedMessage => getKey("LOGIN_loginFailedMessage");
		#endregion
		#region License

		/// <summary>An attribute that describes the license missing file text.</summary>
		/// <value>The license missing file text.</value>
		public static TextKey LicenseMissingFileText => getKey("LICENSE_missingFileText");

		/// <summary>An attribute that describes a license disclaimer.</summary>
		/// <value>The license disclaimer.</value>
		public static TextKey LicenseDisclaimer => getKey("LICENSE_disclaimer");

		/// <summary>An attribute that describes a license unlock label.</summary>
		/// <value>The license unlock label.</value>
		public static TextKey LicenseUnlockLabel => getKey("LICENSE_unlockLabel");

		/// <summary>An attribute that describes a license unlock error.</summary>
		/// <value>The license unlock error.</value>
		public static TextKey LicenseUnlockError => getKey("LICENSE_unlockError");
		#endregion
		#region Admin Account
		/// <summary>An attribute that describes a text for the Access Control Enable Label.</summary>
		/// <value>The text for the Access Control Enable Label.</value>
		public static TextKey AccessControlEnable => getKey("AccessControlEnable");


		/// <summary>An attribute that describes a text for the No Access informations.</summary>
		/// <value>The text for the No Access Informations.</value>
		public static TextKey AccessControlNoAccess => getKey("TEXT_AccessControlNoAccess");

		/// <summary>An attribute that describes a text for the Configure Admin Account.</summary>
		/// <value>The text for the Configure Admin Account.</value>
		public static TextKey ConfigureAdminAccount => getKey("TEXT_ConfigureAdminAccount");

		/// <summary>An attribute that describes a text for the Configure Vpn Addreses Title.</summary>
		/// <value>The text for the Configure Vpn Addreses Title.</value>
		public static TextKey ConfigureVpnAddresesTitle => getKey("TEXT_ConfigureVpnAddresesTitle");

		/// <summary>An attribute that describes a text for the Confirm Password Label.</summary>
		/// <value>The text for the Confirm Password Label.</value>
		public static TextKey ConfirmPassword => getKey("ConfirmPassword");

		/// <summary>An attribute that describes a text for the Vpn Add Ip Description.</summary>
		/// <value>The text for the Vpn Add Ip Description.</value>
		public static TextKey VpnAddIpDescription => getKey("TEXT_VpnAddIpDescription");
		#endregion
		#region Options
		/// <summary>Title for the Enable Data logger option</summary>
		/// <value>The enable data logger text key</value>
		public static TextKey EnableDataMiner => getKey("LABEL_EnableDataMiner");

		/// <summary>Section Header  for Autosave</summary>
		/// <value>The header autosave</value>
		public static TextKey Autosave => getKey("HEADER_Autosave");

		/// <summary>Section Header  for System</summary>
		/// <value>The header system</value>
		public static TextKey System => getKey("HEADER_System");

		/// <summary>Title  for Log file</summary>
		/// <value>The log file</value>
		public static TextKey LogFile => getKey("LABEL_LogFile");

		/// <summary>Title  for Open Log file</summary>
		/// <value>The open log file</value>
		public static TextKey OpenLogFile => getKey("OPTIONS_OpenLogFile");

		/// <summary>Title  for Open Log Folder</summary>
		/// <value>The open log folder</value>
		public static TextKey OpenLogFolder => getKey("OPTIONS_OpenLogFolder");

		/// <summary>Title  for Autosave Delay</summary>
		/// <value>The autosave delay</value>
		public static TextKey AutosaveDelay => getKey("LABEL_AutosaveDelay");

		/// <summary>Title for Autosave Folder</summary>
		/// <value>The autosave folder</value>
		public static TextKey AutosaveFolder => getKey("OPTIONS_AutosaveFolder");

		/// <summary>Title for Autosave file limit</summary>
		/// <value>The autosave file limit</value>
		public static TextKey AutosaveFileLimit => getKey("LABEL_AutosaveFileLimit");

		/// <summary>Language option</summary>
		/// <value>The language option</value>
		public static TextKey Language => getKey("LABEL_Language");

		/// <summary>Title for Measure system</summary>
		/// <value>The title of Measure system</value>
		public static TextKey MeasureSystem => getKey("LABEL_MeasureSystem");
		#endregion

		#region AboutViewModel
		#region MenuTitle
		/// <summary>An attribute that describes a text for the about box view source.</summary>
		/// <value>The text for the about box view source.</value>
		public static TextKey AboutBox_ViewSource => getKey("ABOUTBOX_ViewSource");

		/// <summary>An attribute that describes a text for the about box about application.</summary>
		/// <value>The text for the about box about application.</value>
		public static TextKey AboutBox_AboutArmonia => getKey("ABOUTBOX_AboutArmonia");
		#endregion
		/// <summary>An attribute that describes a text for the Click on the Text Login.</summary>
		/// <value>The text for the Click on the Text Login.</value>
		public static TextKey TEXT_ClickToLogin => getKey("TEXT_ClickToLogin");

		/// <summary>An attribute that describes a text when Trying Logging In.</summary>
		/// <value>The text when Trying Logging In.</value>
		public static TextKey TEXT_TryingLoggingIn => getKey("TEXT_TryingLoggingIn");

		#region Dependencies
		/// <summary>An attribute that describes a text for the about box external binaries.</summary>
		/// <value>The text for the about box external binaries.</value>
		public static TextKey AboutBox_ExternalBinaries => getKey("ABOUTBOX_ExternalBinaries");

		/// <summary>An attribute that describes a text for the about box external libraries.</summary>
		/// <value>The text for the about box external libraries.</value>
		public static TextKey AboutBox_ExternalLibraries => getKey("ABOUTBOX_ExternalLibraries");

		#region FFMpeg
		/// <summary>An attribute that describes a text for the Option Title.</summary>
		/// <value>The text for the Option Title.</value>
		public static TextKey TableAudioConverterOptionTitle => getKey("TABLE_AudioConverter_OptionTitle");

		/// <summary>An attribute that describes a text for the FFMpeg path.</summary>
		/// <value>The text for the FFMpeg path.</value>
		public static TextKey TABLEAudioConverterFFMpegPath => getKey("TABLE_AudioConverter_FFMpegPath");

		/// <summary>An attribute that describes a text for the amplifier support.</summary>
		/// <value>The text for the amplifier support.</value>
		public static TextKey TABLE_AudioConverter_AmplifierSupport => getKey("TABLE_AudioConverter_AmplifierSupport");

		/// <summary>An attribute that describes a text for the Patent Issues.</summary>
		/// <value>The text for the Patent Issues.</value>
		public static TextKey TABLE_AudioConverter_PatentIssues => getKey("TABLE_AudioConverter_PatentIssues");

		/// <summary>An attribute that describes FFMpeg request 1.</summary>
		/// <value>FFMpeg request 1.</value>
		public static TextKey TABLE_AudioConverter_FFMpegRequest_1 => getKey("TABLE_AudioConverter_FFMpegRequest_1");

		/// <summary>An attribute that describes FFMpeg request 2.</summary>
		/// <value>FFMpeg request 2.</value>
		public static TextKey TABLE_AudioConverter_FFMpegRequest_2 => getKey("TABLE_AudioConverter_FFMpegRequest_2");

		/// <summary>An attribute that describes FFMpeg request URL.</summary>
		/// <value>FFMpeg request URL.</value>
		public static TextKey TABLE_AudioConverter_FFMpegRequest_URL => getKey("TABLE_AudioConverter_FFMpegRequest_URL");

		/// <summary>An attribute that describes FFMpeg request No Relation.</summary>
		/// <value>FFMpeg request No Relation.</value>
		public static TextKey TABLE_AudioConverter_FFMpegRequest_NoRelation => getKey("TABLE_AudioConverter_FFMpegRequest_NoRelation");

		#endregion
		#endregion
		#endregion


		#region AutoUpdate
		/// <summary>An attribute that describes a text for the aVersion Of Armonia Is Available.</summary>
		/// <value>The text for the aVersion Of Armonia Is Available.</value>
		public static TextKey ANewVersionOfArmoniaIsAvailable => getKey("AUTOUPDATE_A_Version_Of_Armonia_Is_Available");

		/// <summary>An attribute that describes a text for the Changes Referred ToYour Version.</summary>
		/// <value>The text for the Changes Referred ToYour Version.</value>
		public static TextKey ChangesReferredToYourVersion => getKey("AUTOUPDATE_ChangesReferredToYourVersion");

		/// <summary>An attribute that describes a text for the Proceed With The Update Plus Note.</summary>
		/// <value>The text for the Proceed With The Update Plus Note.</value>
		public static TextKey ProceedWithTheUpdatePlusNote => getKey("AUTOUPDATE_Proceed_With_The_Update_PlusNote");

		/// <summary>An attribute that describes a text for the Speaker Presets Available In This Version Can BeChecked.</summary>
		/// <value>The text for the Speaker Presets Available In This Version Can BeChecked.</value>
		public static TextKey TheSpeakerPresetsAvailableInThisVersionCanBeChecked => getKey("AUTOUPDATE_TheSpeakerPresetsAvailableInThisVersionCanBeChecked");
		#endregion

		#region OfflineObjectFinder
		/// <summary>Key for Offline Object Finder add are closing description text</summary>
		public static TextKey AddClose => getKey("OFFLINEOBJECTFINDER_AddClose");

		/// <summary>Key for Offline Object finder details description text</summary>
		public static TextKey Details => getKey("OFFLINEOBJECTFINDER_Details");

		/// <summary>Key for Offline object finder quantity description text</summary>
		public static TextKey Quantity => getKey("OFFLINEOBJECTFINDER_Quantity");

		/// <summary>Key for Offline object Finder addeare racked description text</summary>
		public static TextKey Racked => getKey("OFFLINEOBJECTFINDER_Racked");

		/// <summary>Key for Offline object Finder rack size description text</summary>
		public static TextKey RackSize => getKey("OFFLINEOBJECTFINDER_RackSize");

		/// <summary>Key for Offline object finder Mirror L R description text</summary>
		public static TextKey MirrorLR => getKey("OFFLINEOBJECTFINDER_MirrorLR");

		/// <summary>Key for Offline object finder Model Details</summary>
		public static TextKey ModelDetails => getKey("OFFLINEOBJECTFINDER_ModelDetails");

		/// <summary>Key for Offline Object finder application notes description text</summary>
		public static TextKey ApplicationNotes => getKey("OFFLINEOBJECTFINDER_ApplicationNotes");

		/// <summary>Key for Offline Object finder Family description text</summary>
		public static TextKey Family => getKey("OFFLINEOBJECTFINDER_Family");

		/// <summary>Key for Offline object finder Parallel Mode description text</summary>
		public static TextKey ParallelMode => getKey("OFFLINEOBJECTFINDER_ParallelMode");

		/// <summary>Key for Offline Object Finder Application description text</summary>
		public static TextKey Application => getKey("OFFLINEOBJECTFINDER_Application");

		/// <summary>Key for Offline Object Finder Make A Selection description text</summary>
		public static TextKey MakeASelection => getKey("OFFLINEOBJECTFINDER_MakeASelection");

		/// <summary>Key for Offline Object Finder Brand description text</summary>
		public static TextKey Brand => getKey("OFFLINEOBJECTFINDER_Brand");

		/// <summary>Key for Offline Object Finder Model description text</summary>
		public static TextKey Model => getKey("OFFLINEOBJECTFINDER_Model");

		/// <summary>Key for Offline Object Finder Search Descriptio text</summary>
		public static TextKey Search => getKey("OFFLINEOBJECTFINDER_Search");

		/// <summary>Key for Offline Object Finder Type description text</summary>
		public static TextKey Type => getKey("OFFLINEOBJECTFINDER_Type");
		#endregion

		#region Network
		/// <summary>
		/// An attribute that describes a serial port.
		/// </summary>
		/// <value>The serial port.</value>
		public static TextKey SerialPort => getKey("SerialPort");

		/// <summary>
		/// Generic text that describes, for example, All views.
		/// </summary>
		/// <value>All.</value>
		public static TextKey All => getKey("All");

		/// <summary>
		/// Generic text that describes a Dante protocol.
		/// </summary>
		/// <value>Dante.</value>
		public static TextKey Dante => getKey("Dante");
		#endregion

		#region Plus
		#region Options Plus
		/// <summary>Title for Armonia Plus server status</summary>
		public static TextKey OPTIONS_PowersoftArmoniaPlus_ServerStatus => getKey("OPTIONS_PowersoftArmoniaPlus_ServerStatus");

		/// <summary>
		/// Message when the Armonia plus server is not running.
		/// </summary>
		/// <value>The server not running.</value>
		public static TextKey OPTION_PowersoftArmoniaPlusServer_NotRunning => getKey("OPTION_PowersoftArmoniaPlusServer_Not_Running");
		#endregion
		#region Export Views Modal
		/// <summary>
		/// Common text to indicate that something has been done.
		/// </summary>
		/// <value>The done.</value>
		public static TextKey Done => getKey("TEXT_Done");
		#endregion

		#region Open Project
		/// <summary>
		/// Common text to indicate that you want to go back to the previous section.
		/// </summary>
		/// <value>The go back.</value>
		public static TextKey GoBack => getKey("TEXT_GoBack");

		/// <summary>
		///Common text for a command to try again 
		/// </summary>
		/// <value>The try again.</value>
		public static TextKey TryAgain => getKey("TEXT_TryAgain");

		/// <summary>
		/// An attribute that describes a text for the No ViewsHost Required informations.
		/// </summary>
		/// <value>The text for the No ViewsHost Required informations.</value>
		public static TextKey ViewsHostRequiredMainMessage => getKey("TEXT_ViewsHostRequiredMainMessage");

		/// <summary>
		/// An attribute that describes a text for the No ViewsHost Required informations.
		/// </summary>
		/// <value>The text for the No ViewsHost Required informations.</value>
		public static TextKey ViewsHostRequiredSubMessage => getKey("TEXT_ViewsHostRequiredSubMessage");

		/// <summary>
		/// Common text for a button to perform a specific action.
		/// </summary>
		/// <value>The yes use computer.</value>
		public static TextKey YesUseComputer => getKey("TEXT_YesUseComputer");

		/// <summary>
		/// Common text referring to a phone number.
		/// </summary>
		/// <value>The phone number.</value>
		public static TextKey PhoneNumber => getKey("TEXT_PhoneNumber");

		/// <summary>
		/// Common text while asking for an email address.
		/// </summary>
		/// <value>The email address.</value>
		public static TextKey EmailAddress => getKey("TEXT_EmailAddress");

		/// <summary>
		/// Common text while asking for a rename.
		/// </summary>
		/// <value>The rename.</value>
		public static TextKey Rename => getKey("TEXT_Rename");

		/// <summary>
		/// Common text while creating a sub folder.
		/// </summary>
		/// <value>The new sub folder.</value>
		public static TextKey NewSubFolder => getKey("TEXT_NewSubFolder");

		/// <summary>
		/// Common text referring to offering tech support.
		/// </summary>
		/// <value>The support.</value>
		public static TextKey Support => getKey("TEXT_Support");

		/// <summary>
		/// Common text for a command to delete a user.
		/// </summary>
		/// <value>The delete user.</value>
		public static TextKey DeleteUser => getKey("TEXT_DeleteUser");

		/// <summary>
		/// Common text for a command to edit a user.
		/// </summary>
		/// <value>The edit user.</value>
		public static TextKey EditUser => getKey("TEXT_EditUser");

		/// <summary>
		/// Common text for a command to create a user.
		/// </summary>
		/// <value>The create user.</value>
		public static TextKey CreateUser => getKey("TEXT_CreateUser");

		/// <summary>
		/// Common text; is like asking the end user to provide info to the designer about how they can get assistance (if needed).
		/// </summary>
		/// <value>The contact info shown to end users.</value>
		public static TextKey ContactInfoShownToEndUsers => getKey("TEXT_ContactInfoShownToEndUsers");

		/// <summary>
		/// aCommon text; is like asking the end user info regarding their role (i.e. designer, user, etc.)
		/// </summary>
		/// <value>The user definition.</value>
		public static TextKey UserDefinition => getKey("TEXT_UserDefinition");

		/// <summary>
		/// Common text for a command that opens a web browser focused on a location returned by the internet search service.
		/// </summary>
		/// <value>The view on browser map.</value>
		public static TextKey ViewOnBrowserMap => getKey("TEXT_ViewOnBrowserMap");

		/// <summary>
		/// Common text; indicates that the information in the tow text boxes ought to be shown whole, not truncated.
		/// </summary>
		/// <value>The full address.</value>
		public static TextKey FullAddress => getKey("TEXT_FullAddress");

		/// <summary>
		/// Common text; is like asking the end user where the project is going to be installed.
		/// </summary>
		/// <value>The deploy location.</value>
		public static TextKey DeployLocation => getKey("TEXT_DeployLocation");

		/// <summary>
		/// Common text to denote private information gathered from a source.
		/// </summary>
		/// <value>The notes.</value>
		public static TextKey Notes => getKey("TEXT_Notes");

		/// <summary>
		/// Common text to denote a heading.
		/// </summary>
		/// <value>The title.</value>
		public static TextKey Title => getKey("TEXT_Title");

		/// <summary>
		/// Common text referring to preview image information.
		/// </summary>
		/// <value>The thumbnaile infos.</value>
		public static TextKey ThumbnaileInfos => getKey("TEXT_ThumbnaileInfos");

		/// <summary>
		/// Common text referring to audio project information.
		/// </summary>
		/// <value>The project details.</value>
		public static TextKey ProjectDetails => getKey("TEXT_ProjectDetails");

		/// <summary>
		/// Common text for a placeholder, which is used for an icon to edit stored system information.
		/// </summary>
		/// <value>The link will be shown here.</value>
		public static TextKey LinkWillBeShownHere => getKey("LinkWillBeShownHere");

		/// <summary>
		/// Common text for a command that will add your selected device path to the list of commonly used locations
		/// </summary>
		/// <value>The add favorite folder.</value>
		public static TextKey AddFavoriteFolder => getKey("AddFavoriteFolder");

		/// <summary>
		/// A generic text that describes an audio project name.
		/// </summary>
		/// <value>The name of the project.</value>
		public static TextKey ProjectName => getKey("ProjectName");

		/// <summary>
		/// Common text indicating the last time an audio project was saved.
		/// </summary>
		/// <value>The last modified.</value>
		public static TextKey LastModified => getKey("LastModified");

		/// <summary>
		/// Common text for a command while selecting a file.
		/// </summary>
		/// <value>The browse.</value>
		public static TextKey Browse => getKey("Browse");

		/// <summary>
		/// Common text for an action to start creating a new audio project, for an Armonia installation.
		/// </summary>
		/// <value>The new project install.</value>
		public static TextKey NewProjectInstall => getKey("NewProjectInstall");

		/// <summary>
		/// Common text for an action to start creating a new audio project, for an Armonia live installation.
		/// </summary>
		/// <value>The new project live.</value>
		public static TextKey NewProjectLive => getKey("NewProjectLive");

		/// <summary>
		/// Common text referring to a user's arrival.
		/// </summary>
		/// <value>The welcome back.</value>
		public static TextKey WelcomeBack => getKey("WelcomeBack");

		/// <summary>
		/// Common text for a reply when double checking about a deletion request.
		/// </summary>
		/// <value>The are you sure to delete.</value>
		public static TextKey AreYouSureToDelete => getKey("AreYouSureToDelete");

		/// <summary>
		/// Common text for a reply meaning yes when double checking about a deletion request.
		/// </summary>
		/// <value>The yes delete.</value>
		public static TextKey YesDelete => getKey("YesDelete");

		/// <summary>
		/// Common text for a reply meaning yes when double checking about a removal request.
		/// </summary>
		/// <value>The yes remove.</value>
		public static TextKey YesRemove => getKey("YesRemove");

		/// <summary>
		/// Common text prompting for a new version name.
		/// </summary>
		/// <value>The enter new name.</value>
		public static TextKey EnterNewVersionName => getKey("TEXT_EnterNewVersionName");
		#endregion
		#region AudioProjectSelect
		#region AudioProjectSelect-methods
		/// <summary>
		/// Common text for a question to check about proceeding with removal.
		/// </summary>
		/// <value>The delete confirm message.</value>
		public static TextKey DeleteConfirmMessage => getKey("DeleteConfirmMessage");

		/// <summary>
		/// Common text for a question to check about proceeding with removing all items from the trash.
		/// </summary>
		/// <value>The empty bin confirm message.</value>
		public static TextKey EmptyBinConfirmMessage => getKey("EmptyBinConfirmMessage");

		/// <summary>
		/// Common text; is like asking the end user how many items would be removed from the trash.
		/// </summary>
		/// <value>The empty bin.</value>
		public static TextKey EmptyBinFormat => getKey("EmptyBinFormat");

		/// <summary>
		/// Common text for a command that keeps a user logged in and going.
		/// </summary>
		/// <value>The no keep it.</value>
		public static TextKey NoKeepIt => getKey("NoKeepIt");

		/// <summary>
		/// Common text referring to the act of wishing to continue when exiting the application.
		/// </summary>
		/// <value>The no keep me.</value>
		public static TextKey NoKeepMe => getKey("NoKeepMe");

		/// <summary>
		/// Common text indicating that no projects were found.
		/// </summary>
		/// <value>The no projects found.</value>
		public static TextKey NoProjectsFound => getKey("NoProjectsFound");
		#endregion
		#region AudioProjectSelectViewModel
		/// <summary>
		/// Common text for referring to an Armonia installation application running in an installer computer.
		/// </summary>
		/// <value>The install system.</value>
		public static TextKey InstallSystem => getKey("InstallSystem");

		/// <summary>
		/// Common text indicating availability of communication between different installations via a cloud.
		/// </summary>
		/// <value>The project shared.</value>
		public static TextKey ProjectShared => getKey("ProjectShared");


		/// <summary>
		/// Common text for referring to an Armonia installation application running from an audio processor-based computer.
		/// </summary>
		/// <value>The live system.</value>
		public static TextKey LiveSystem => getKey("LiveSystem");

		/// <summary>
		/// Common text referring to the time passed since last use of a the application.
		/// </summary>
		/// <value>The last opened.</value>
		public static TextKey LastOpened => getKey("LastOpened");

		/// <summary>
		/// Common text related to information about recent updates via a cloud.
		/// </summary>
		/// <value>The latest news.</value>
		public static TextKey LatestNews => getKey("LatestNews");

		/// <summary>
		/// Common text for a command to swallow a notification.
		/// </summary>
		/// <value>The dismiss.</value>
		public static TextKey Dismiss => getKey("Dismiss");

		/// <summary>
		/// Common text for a view to see more items.
		/// </summary>
		/// <value>The view all.</value>
		public static TextKey ViewAll => getKey("ViewAll");

		/// <summary>
		/// Common text for a notification describing the lack of internet connection.
		/// </summary>
		/// <value>The you are offline.</value>
		public static TextKey YouAreOffline => getKey("YouAreOffline");

		/// <summary>
		/// Common text for informing that cloud data isn't accessible at the moment.
		/// </summary>
		/// <value>The you are offline description.</value>
		public static TextKey YouAreOfflineDescription => getKey("YouAreOfflineDescription");
		#endregion
		#region AudioProjectSelectConnectionStatus
		/// <summary>
		/// Common text for a command to be carried out again.
		/// </summary>
		/// <value>The retry.</value>
		public static TextKey Retry => getKey("Retry");

		/// <summary>
		/// Common text referring to a network connection.
		/// </summary>
		/// <value>The trying to connect.</value>
		public static TextKey TryingToConnect => getKey("TryingToConnect");

		/// <summary>
		/// Common text for informing that a network connection has been regained.
		/// </summary>
		/// <value>The connection restored.</value>
		public static TextKey ConnectionRestored => getKey("ConnectionRestored");
		#endregion

		#region Dante Control
		/// <summary>
		/// Common text; is like asking the user to choose which computer will be used as ViewsHost in the project.
		/// </summary>
		/// <value>The views host.</value>
		public static TextKey ViewsHost => getKey("ViewsHost");
		#endregion

		#region AudioProjectSelectUserInvitation
		/// <summary>
		/// Common text for a option while adding multiples users with same role by importing .csv file
		/// </summary>
		/// <value>Bulk Edit</value>
		public static TextKey BulkEditViaCSV => getKey("BulkEditViaCSV");
		#endregion
		#endregion

		#region AudioProjectView
		/// <summary>
		/// Generic text that describes a Preffered access method.
		/// </summary>
		/// <value>Preferred.</value>
		public static TextKey Preferred => getKey("Preferred");
		#endregion

		/// <summary>
		/// A generic text that describes the carried-out operations of the operation completed modal.
		/// </summary>
		/// <value>Name Status.</value>
		public static TextKey NameAndStatus => getKey("NameAndStatus");

		#region ControlWebView
		/// <summary>
		/// A generic text that describes Location description - related with the devices.
		/// </summary>
		/// <value>The text to Device location.</value>
		public static TextKey Location => getKey("Location");

		/// <summary>
		/// A generic text that describes an avaiable device.
		/// </summary>
		/// <value>Available.</value>
		public static TextKey Available => getKey("Available");

		/// <summary>
		/// An attribute that describes a text for the command 'Run This System' from the Modal.
		/// </summary>
		/// <value>The text for the label 'Run This System' from the Modal.</value>
		public static TextKey RunningOtherSystem => getKey("RunningOtherSystem");

		/// <summary>
		/// An attribute that describes a text for the command 'Run This System' from the Modal.
		/// </summary>
		/// <value>The text for the label 'Run This System' from the Modal.</value>
		public static TextKey RunningThisSystem => getKey("RunningThisSystem");

		/// <summary>
		/// An attribute that describes a text Locating On Workspace.
		/// </summary>
		/// <value>The text Locating On Workspace.</value>
		public static TextKey LocatingOnWorkspace => getKey("LocatingOnWorkspace");

		/// <summary>
		/// An attribute that describes a text for the command 'Exclude From ViewsHost Choice' from the Modal.
		/// </summary>
		/// <value>The text for the label 'Devices will be excluded from ViewsHost Choice' from the Modal.</value>
		public static TextKey ExcludeFromViewsHostChoice => getKey("ExcludeFromViewsHostChoice");

		/// <summary>
		/// An attribute that describes a text for the command 'Include From ViewsHost Choice' from the Modal.
		/// </summary>
		/// <value>The text for the label 'Devices will be included from ViewsHost Choice' from the Modal.</value>
		public static TextKey IncludeFromViewsHostChoice => getKey("IncludeFromViewsHostChoice");

		/// <summary>
		/// An attribute that describes a text for the command 'Clear Running System' from the Modal.
		/// </summary>
		/// <value>The text for the label 'Clear Running System' from the Modal.</value>
		public static TextKey ClearRunningSystem => getKey("ClearRunningSystem");

		/// <summary>
		/// An attribute that describes a text for the command 'System Stopped' from the Modal.
		/// </summary>
		/// <value>The text for the label 'System Stopped' from the Modal.</value>
		public static TextKey SystemStopped => getKey("SystemStopped");
		#endregion

		#region DenyListedDevicesModalContent
		/// <summary>Key for Deny Listed Devices action tile text</summary>
		/// <value>The normal text</value>
		public static TextKey PC => getKey("PC");

		/// <summary>Key for Deny Listed Devices action tile Device</summary>
		/// <value>The normal text</value>
		public static TextKey Device => getKey("Device");

		/// <summary>Key for Deny Listed Devices action tile IP</summary>
		/// <value>The normal text</value>
		public static TextKey IP => getKey("IP");

		/// <summary>
		/// An attribute that describes a text for the Custom Device Firmware Warning on Publish.
		/// </summary>
		/// <value>The text for the Custom Device Firmware Warning on Publish.</value>
		public static TextKey DenyListedDevicesWarning => getKey("FORMAT_DenyListedDevicesWarning");


		#endregion

		#region VersionsModal
		/// <summary>
		/// Common text explaining the process of saving audio project
		/// </summary>
		/// <value>Saving audio project</value>
		public static TextKey SavingProject => getKey("TEXT_SavingProject");

		/// <summary>
		/// Common text to indicate a cloud based feature.
		/// </summary>
		/// <value>Cloud.</value>
		public static TextKey Cloud => getKey("TEXT_Cloud");

		/// <summary>
		/// Common text to indicate a local feature.
		/// </summary>
		/// <value>Local.</value>
		public static TextKey Local => getKey("TEXT_Local");

		/// <summary>
		/// Common text to indicate an audio project previous version(s).
		/// </summary>
		/// <value>Project Versions.</value>
		public static TextKey ProjectVersions => getKey("TEXT_ProjectVersions");

		#endregion
		#region user Manager

		/// <summary>
		/// Common text for a command to Share project with others.
		/// </summary>
		/// <value>ShareProject</value>
		public static TextKey ShareProject => getKey("TEXT_ShareProject");
		#endregion

		#region AudioProjectSelect
		#region AudioProjectView
		#region LocalFileItemContextMenu
		/// <summary>
		/// Common text for a command to upload content to a cloud.
		/// </summary>
		/// <value>The move to cloud.</value>
		public static TextKey MoveToCloud => getKey("TEXT_MoveToCloud");
		#endregion
		#endregion
		#endregion

		#region MainWindowAudioProjectConvert
		/// <summary>A string representing the choose cloud or local storage.</summary>
		/// <value>The choose cloud or local storage.</value>
		public static TextKey ChooseStorageLocation => getKey("ChooseStorageLocation");

		/// <summary>A string representing the select cloud or local.</summary>
		/// <value>The select cloud or local.</value>
		public static TextKey SelectCloudOrLocal => getKey("SelectCloudOrLocal");

		/// <summary>A string representing Project Already Exists.</summary>
		/// <value>The project already exists.</value>
		public static TextKey ProjectAlreadyExists => getKey("ProjectAlreadyExists");
		#endregion

		/// <summary>A string representing All Users.</summary>
		/// <value>All users.</value>
		public static TextKey AllUsers => getKey("AllUsers");

		/// <summary>A string representing Only Yours.</summary>
		/// <value>Only yours.</value>
		public static TextKey OnlyYours => getKey("OnlyYours");

		/// <summary>A string representing Show Autosaves.</summary>
		/// <value>Show autosaves.</value>
		public static TextKey ShowAutosaves => getKey("ShowAutosaves");

		/// <summary>A string representing No Title.</summary>
		/// <value>No title.</value>
		public static TextKey NoTitle => getKey("NoTitle");

		/// <summary>A string representing Project Title.</summary>
		/// <value>The project title.</value>
		public static TextKey ProjectTitle => getKey("ProjectTitle");

		#region AudioProjectView
		#region LocalFileItemContextMenu
		/// <summary>
		///Common text for a command that moves a project from a cloud for use with Armonia
		/// </summary>
		/// <value>The keep offline.</value>
		public static TextKey KeepOffline => getKey("KeepOffline");
		#endregion
		#endregion
		#region MainWindowAudioProjectInfo
		/// <summary>
		/// Common text for a command to see information about an audio file.
		/// </summary>
		/// <value>The project info.</value>
		public static TextKey ProjectInfo => getKey("ProjectInfo");
		#endregion
		#region MainWindowAudioProjectUserManager
		/// <summary>
		/// Common text to indicate the Invite users window.
		/// </summary>
		/// <value>Invite users.</value>
		public static TextKey InviteUsers => getKey("InviteUsers");

		/// <summary>
		/// Common text for a command to invite users by a link.
		/// </summary>
		/// <value>Invite users with Link.</value>
		public static TextKey InviteWithLink => getKey("InviteWithLink");

		/// <summary>
		/// Common text to indicate that the is no users found.
		/// </summary>
		/// <value>There are no additional users in this project.</value>
		public static TextKey ThereAreNoAdditionalUsersInThisProject => getKey("ThereAreNoAdditionalUsersInThisProject");

		/// <summary>
		/// Common text to indicate the total number of owners.
		/// </summary>
		/// <value>Total Owners</value>
		public static TextKey TotalOwners => getKey("TotalOwners");

		/// <summary>
		/// Common text to indicate the total number of editors.
		/// </summary>
		/// <value>Total Editors</value>
		public static TextKey TotalEditors => getKey("TotalEditors");

		/// <summary>
		/// Common text to indicate the total number of technicians.
		/// </summary>
		/// <value>Total Technicians</value>
		public static TextKey TotalTechnicians => getKey("TotalTechnicians");

		/// <summary>
		/// Common text for a command to invite users count.
		/// </summary>
		/// <value>Invite users.</value>
		public static TextKey InviteUsersCount => getKey("InviteUsersCount");

		/// <summary>
		/// Common text to tell the user was deleted.
		/// </summary>
		/// <value>User deleted.</value>
		public static TextKey UserDeleted => getKey("UserDeleted");

		/// <summary>
		/// Common text referring to write the user name or email address.
		/// </summary>
		/// <value>Name or email address</value>
		public static TextKey NameOrEmailAddress => getKey("NameOrEmailAddress");

		/// <summary>
		/// Common text to tell the users count to be added.
		/// </summary>
		/// <value>Adding users count</value>
		public static TextKey AddingUsersCount => getKey("AddingUsersCount");

		/// <summary>
		/// Common text prompting to select a role for an audio project.
		/// </summary>
		/// <value>The select a role.</value>
		public static TextKey SelectARole => getKey("SelectARole");

		/// <summary>
		/// Common text to to add a user
		/// </summary>
		public static TextKey AddUser => getKey("AddUser");

		/// <summary>
		/// Common text to tell the amount of users to whom will be re-sended the invitations links
		/// </summary>
		public static TextKey ResendInvitationLinks_Part1 => getKey("ResendInvitationLinks_Part1");

		/// <summary>
		/// Common text to indicate the end of the sentence
		/// </summary>
		public static TextKey ResendInvitationLinks_Part2 => getKey("ResendInvitationLinks_Part2");

		/// <summary>
		/// Common text to tell the invitation has been sent
		/// </summary>
		public static TextKey InvitationSent => getKey("InvitationSent");

		/// <summary>
		/// Common text for instruction to generate links
		/// </summary>
		public static TextKey GenerateOneOrMoreLinks => getKey("GenerateOneOrMoreLinks");

		/// <summary>
		/// Common text to create link
		/// </summary>
		public static TextKey CreateLink => getKey("CreateLink");

		/// <summary>
		/// Common text for a button to generate new link
		/// </summary>
		public static TextKey NewLink => getKey("NewLink");

		/// <summary>
		/// Common text for a button to copy the link
		/// </summary>
		public static TextKey CopyLink => getKey("CopyLink");

		/// <summary>
		/// Common text for a instruction to what role the link will use
		/// </summary>
		public static TextKey UsersWithThisLinkWillJoinAs => getKey("UsersWithThisLinkWillJoinAs");

		/// <summary>
		/// Common text to inform that a link has been deleted
		/// </summary>
		public static TextKey LinkDeleted => getKey("LinkDeleted");

		/// <summary>
		/// Common text to inform that a link has been copied
		/// </summary>
		public static TextKey Copied => getKey("Copied");

		/// <summary>
		/// Common text for a command to be posponed this action (update for example)
		/// </summary>
		/// <value>The ask me later key</value>
		public static TextKey AskMeLater => getKey("AskMeLater");
        #endregion

        #region Dante Control
		/// <summary>
		/// A text for selected dante devices
		/// </summary>
		/// <value>Devices selected: 1</value>
		public static TextKey DevicesSelected => getKey("TEXT_DevicesSelected");

		/// <summary>
		/// A text for all parameters
		/// </summary>
		/// <value>All parameters</value>
		public static TextKey AllParameters => getKey("TEXT_AllParameters");

		/// <summary>
		/// A text for 'General'
		/// </summary>
		/// <value>General</value>
		public static TextKey General => getKey("TEXT_General");

		/// <summary>
		/// A text for 'Device Name'
		/// </summary>
		/// <value>Device Name</value>
		public static TextKey DeviceName => getKey("TEXT_DeviceName");


		/// <summary>
		/// A text for 'All' Audio processing
		/// </summary>
		/// <value>All Audio Processing</value>
		public static TextKey AllAudioProcessing => getKey("TEXT_AllAudioProcessing");

		/// <summary>
		/// A text for 'All audio processing' Sub Message
		/// </summary>
		/// <value>All Audio Processing</value>
		public static TextKey AllAudioProcessingSubMessage => getKey("TEXT_AllAudioProcessingSubMessage");

		/// <summary>
		/// A text for 'Except Network' Sub Message
		/// </summary>
		/// <value>Except Network</value>
		public static TextKey ExceptNetworkSubMessage => getKey("TEXT_ExceptNetworkSubMessage");

		/// <summary>
		/// A text for 'Network'
		/// </summary>
		/// <value>Network</value>
		public static TextKey Network => getKey("TEXT_Network");

		/// <summary>
		/// A text for 'IpAddressing'
		/// </summary>
		/// <value>IpAddressing</value>
		public static TextKey IpAddressing => getKey("TEXT_IPAddressing");

		/// <summary>
		/// A text for 'Mode'
		/// </summary>
		/// <value>Mode</value>
		public static TextKey Mode => getKey("TEXT_Mode");

		/// <summary>
		/// A text for 'Dante'
		/// </summary>
		/// <value>Dante</value>
		public static TextKey DanteWithoutTmBadge => getKey("TEXT_Dante");

		/// <summary>
		/// A text for 'Dante Name'
		/// </summary>
		/// <value>Dante Name</value>
		public static TextKey DanteName => getKey("TEXT_DanteName");


		/// <summary>
		/// A text for 'Other Dante Settings'
		/// </summary>
		/// <value>Other Dante Settings</value>
		public static TextKey OtherDanteSettings => getKey("TEXT_OtherDanteSettings");

		/// <summary>
		/// A text for 'Other Dante' Setting to SubMessage
		/// </summary>
		/// <value>Other Dante Settings</value>
		public static TextKey OtherDanteSettingsSubMessage => getKey("TEXT_OtherDanteSettingsSubMessage");

		/// <summary>
		/// A text for 'Aes67 Name'
		/// </summary>
		/// <value>Aes67 Name </value>
		public static TextKey Aes67Name => getKey("TEXT_Aes67Name");

		/// <summary>
		/// A text for 'Other Aes67 Settings'
		/// </summary>
		/// <value>Other Aes67 Settings</value>
		public static TextKey OtherAes67Settings => getKey("TEXT_OtherAes67Settings");

		/// <summary>
		/// A text for 'Do Not Change' for RESET COMBO BOX
		/// </summary>
		/// <value>Do Not Change</value>
		public static TextKey RESETCOMBOBOXOPTION_DoNotChange => getKey("RESETCOMBOBOXOPTION_DoNotChange");

		/// <summary>
		/// A text for 'Reset' for RESET COMBO BOX
		/// </summary>
		/// <value>Reset</value>
		public static TextKey RESETCOMBOBOXOPTION_Reset => getKey("RESETCOMBOBOXOPTION_Reset");

		/// <summary>
		/// A text for 'Reset To Dhcp' for RESET COMBO BOX
		/// </summary>
		/// <value>Reset To Dhcp</value>
		public static TextKey ResetToDhcp => getKey("TEXT_ResetToDhcp");

		/// <summary>
		/// A text for 'Reset To Model Serial' for RESET COMBO BOX
		/// </summary>
		/// <value>Reset To Model Serial</value>
		public static TextKey ResetToModelSerial => getKey("TEXT_ResetToModelSerial");
		#endregion
		#endregion

		/// <summary>
		/// The single funnel for every key in this class. It always passes
		/// Helper.LocalizationSource, so all properties here resolve from that one source. Being
		/// private, it is not visible to the base or to derived classes, so keys from another
		/// source need their own lookup.
		/// </summary>
		private static TextKey getKey(string keyName) => BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
	}
}
