/*
 * Maps symbolic member names to the string keys that UI code and data bindings use to look up
 * localized text. Each member only returns a fixed key string: the translated text lives elsewhere
 * and is found by that key. Most keys start with an upper-case area prefix such as OPTIONS_,
 * SPLASH_ or WINDOWMAIN_. Keys for text with placeholders usually end in a double underscore and a
 * number, such as __1 or __3. The class holds no state, so members can be read in any order from
 * any thread.
 */
using System.Windows;

using DalroVio.MVVM;

namespace ArmoniaProManager.Localization
{
    /// <summary>
    /// A class containing string data-binding keys used to pick localized strings
    /// for data-bound UI elements.
    /// </summary>
    public static class TextKeys
    {
		#region Static - Common

        /// <summary>
        /// These few keys are const fields, while the rest are static read-only properties. C#
        /// copies a const value into every compiled caller, so callers in other assemblies keep the
        /// old string until they are rebuilt. A const can also appear in attribute arguments and
        /// switch case labels, which a property cannot. Changing a key here means changing the
        /// matching resource entry too, because nothing links the two but the exact string.
        /// </summary>
        public const string ErrorCaption = "COMMON_Error_Caption";
        /// <summary>
        /// These licence error keys share the LICENCE_ prefix with the licence dialog keys further
        /// down, so all licence text sits under one prefix in the resources.
        /// </summary>
        public const string ErrorLicenceCannotVerify = "LICENCE_Error_CannotVerifyLicence";
        /// <summary>
        /// The member name does not say licence, but its key still uses the LICENCE_ prefix. A
        /// search of the resources must use the key string, not the member name.
        /// </summary>
        public const string ErrorCannotSaveFileMessage = "LICENCE_Error_CannotSaveFileMessage";
        public const string ErrorLicenceInvalidVendorCode = "LICENCE_Error_InvalidVendorCode";
        public const string ErrorLicenceNoNetworkConnection = "LICENCE_Error_NoNetworkConnection";
        public const string ErrorLicenceNotActiveVendor = "LICENCE_Error_NotActiveVendor";

        /// <summary>
        /// Unlike the keys above, these two keys have no area prefix and begin directly with
        /// Error_. A lookup must match them exactly as written.
        /// </summary>
        public const string ErrorArmoniaNotInstalled = "Error_ArmoniaNotInstalled";
        public const string ErrorArmoniaMinVersionFailure = "Error_ArmoniaMinVersionFailure";

        #endregion
        
        #region AutoSave Window

        /// <summary>
        /// Each getter returns the same string literal on every call, so it behaves like a constant
        /// to callers. Unlike a const, the value is read at run time and is not copied into other
        /// assemblies. The __1 ending is part of the key itself, so the resource entry must carry
        /// the same ending.
        /// </summary>
        public static string AutoSaveMaxFilesFormat { get { return "OPTIONS_AutoSave_MaxFiles__1"; } }

        #endregion

        #region Licence Dialog/Window       

        /// <summary>
        /// The COMMON_ prefix marks keys that are not tied to one window, even though these sit in
        /// the licence region. Other dialogs can reuse the same OK and Cancel text.
        /// </summary>
        public static string ButtonOk { get { return "COMMON_Ok"; } }

        public static string ButtonCancel { get { return "COMMON_Cancel"; } }

        public static string ButtonImport { get { return "LICENCE_Dialog_Import"; } }

        /// <summary>
        /// The name ends in Format, but the key has no numeric ending. A lookup must use the string
        /// exactly as written, without adding a suffix.
        /// </summary>
        public static string WelcomeMessageFormat { get { return "LICENCE_Dialog_Welcome"; } }

        public static string WelcomeMessageTitleFormat { get { return "LICENCE_Dialog_WelcomeTitle"; } }

        /// <summary>
        /// The member name spells License, and the key mixes the LICENCE_ prefix with License in
        /// its last part. Any lookup or rename must keep the key's spelling as it stands.
        /// </summary>
        public static string InvalidLicenseFileError { get { return "LICENCE_Dialog_InvalidLicenseFile"; } }

        public static string LicenceDialogMessage { get { return "LICENCE_Dialog_Message"; } }

        public static string LicenceDialogUsername { get { return "LICENCE_Dialog_Username"; } }

        public static string LicenceDialogPassword { get { return "LICENCE_Dialog_Password"; } }

        #endregion

        #region Options Window

        /// <summary>
        /// This key and the one below differ only by the __1 ending, so they are two separate
        /// resource entries. Removing the ending from one would make it resolve to the other's
        /// text.
        /// </summary>
        public static string AutoSaveDelayFormat { get { return "OPTIONS_AutoSave_Delay__1"; } }
        
        public static string WindowOptionsAutoSaveDelay { get { return "OPTIONS_AutoSave_Delay"; } }

        public static string WindowOptionsAutoSaveFileLimit { get { return "OPTIONS_AutoSave_FileLimit"; } }

        public static string WindowOptionsAutoSaveFolder { get { return "OPTIONS_AutoSave_Folder"; } }

        public static string WindowOptionsGeneralLogFile { get { return "OPTIONS_Log_File"; } }

        public static string WindowOptionsLogFilter { get { return "OPTIONS_Log_Filter"; } }

        public static string WindowOptionsLogFolder { get { return "OPTIONS_Log_Folder"; } }

        public static string WindowOptionsSerialPort { get { return "OPTIONS_SerialPort"; } }

        public static string WindowOptionsBackgroundImage { get { return "OPTIONS_BackgroundImage"; } }

        public static string WindowOptionsShowBackgroundImage { get { return "OPTIONS_BackgroundImage_Show"; } }

        public static string WindowOptionsBackgroundImagePath { get { return "OPTIONS_Background_Path"; } }

        public static string WindowOptionsBackgroundImageOpacity { get { return "OPTIONS_Background_Opacity"; } }

        public static string WindowOptionsBackgroundImagePreview { get { return "OPTIONS_Background_Preview"; } }

        /// <summary>
        /// These member names use an underscore after WindowOptions, while their neighbours do not.
        /// Callers must use the names exactly as declared.
        /// </summary>
        public static string WindowOptions_InformationMessages { get { return "OPTIONS_Log_InformationMessages"; } }

        public static string WindowOptions_WarningMessages { get { return "OPTIONS_Log_WarningMessages"; } }

        public static string WindowOptions_ErrorMessages { get { return "OPTIONS_Log_ErrorMessages"; } }

        public static string WindowOptions_TraceMessages { get { return "OPTIONS_Log_TraceMessages"; } }

        public static string WindowOptionsTitle { get { return "OPTIONS_Title"; } }

        public static string WindowOptionsGeneralTabTitle { get { return "OPTIONS_Tab_General"; } }

        public static string WindowOptionsAppearanceTabTitle { get { return "OPTIONS_Tab_Appearance"; } }

        public static string WindowOptionsSelectLogFilter { get { return "OPTIONS_Log_SelectFilter"; } }

        public static string OptionsLanguage { get { return "OPTIONS_Language"; } }

        public static string SerialOff { get { return "OPTIONS_Serial_Off"; } }

        #endregion

        #region Window Splash

        /// <summary>
        /// The __3 ending on this splash key marks it as part of the numbered-suffix group, like
        /// the __1 keys below it.
        /// </summary>
        public static string WindowSplashCopyrightFormat { get { return "SPLASH_Copyright__3"; } }

        public static string WindowSplashDescription { get { return "SPLASH_Description"; } }

        public static string WindowSplash_SubTitle { get { return "SPLASH_SubTitle"; } }

        public static string WindowSplash_TM { get { return "SPLASH_TM"; } }

        public static string WindowSplashRevisionFormat { get { return "SPLASH_Revision__1"; } }

        public static string WindowSplashVersionFormat { get { return "SPLASH_Version__1"; } }

        public static string WindowSplashApplicationInitializing { get { return "SPLASH_ApplicationInitializing"; } }

        public static string WindowSplashApplicationInitialized { get { return "SPLASH_ApplicationInitialized"; } }

        /// <summary>
        /// Splash progress keys come in pairs. The Loading key has no suffix, while its matching
        /// Loaded key ends in __1. Keep the two halves of a pair in step when adding a new loading
        /// stage.
        /// </summary>
        public static string WindowSplashProtocolsLoading { get { return "SPLASH_Protocols_Loading"; } }

        public static string WindowSplashProtocolsLoaded { get { return "SPLASH_Protocols_Loaded__1"; } }

        public static string WindowSplashModelsLoading { get { return "SPLASH_Models_Loading"; } }

        public static string WindowSplashModelsLoaded { get { return "SPLASH_Models_Loaded__1"; } }

        public static string WindowSplashFeaturesLoading { get { return "SPLASH_Features_Loading"; } }

        public static string WindowSplashFeaturesLoaded { get { return "SPLASH_Features_Loaded__1"; } }

        public static string WindowSplashSkinsLoading { get { return "SPLASH_Skins_Loading"; } }

        public static string WindowSplashSkinsLoaded { get { return "SPLASH_Skins_Loaded__1"; } }

        public static string WindowSplashExtensionsLoading { get { return "SPLASH_Extensions_Loading"; } }

        public static string WindowSplashExtensionsLoaded { get { return "SPLASH_Extensions_Loaded__1"; } }

        #endregion

        #region Menu

        public static string MenuNew { get { return "MAINMENU_New"; } }

        public static string MenuOpen { get { return "MAINMENU_Open"; } }

        public static string MenuSave { get { return "MAINMENU_Save"; } }

        public static string MenuSaveAs { get { return "MAINMENU_SaveAs"; } }

        public static string MenuPrint { get { return "MAINMENU_Print"; } }

        public static string MenuImport { get { return "MAINMENU_Import"; } }

        public static string MenuExport { get { return "MAINMENU_Export"; } }

        /// <summary>
        /// These keys live in the Menu region but use the PRINTMENU_ prefix, so the region a member
        /// sits in does not tell you its key prefix.
        /// </summary>
        public static string WindowMain_PreviewAndPrintTheDocument { get { return "PRINTMENU_Title"; } }

        public static string WindowMain_PrintSystemDetails { get { return "PRINTMENU_PrintSystemDetails"; } }

        #endregion

        #region Ribbon

        /// <summary>
        /// The print and preview workspace keys also use PRINTMENU_, even though they sit in the
        /// ribbon region.
        /// </summary>
        public static string WindowMainPrintWorkspace { get { return "PRINTMENU_PrintWorkspace"; } }

        public static string WindowMainPreviewWorkspace { get { return "PRINTMENU_PreviewWorkspace"; } }

        #region Tabs

        /// <summary>
        /// The RIBBONTAB_, RIBBONGROUP_ and RIBBONBUTTON_ prefixes divide ribbon text by the kind
        /// of element, not by the region nesting used in this class.
        /// </summary>
        public static string WindowMainHome { get { return "RIBBONTAB_Home"; } }
        
        public static string WindowMainPlugins { get { return "RIBBONTAB_Plugins"; } }

        public static string WindowMainView { get { return "RIBBONTAB_View"; } }

        #endregion

        #region Groups

        public static string WindowMainClipboard { get { return "RIBBONGROUP_Clipboard"; } }
        
        public static string WindowMainDecorators { get { return "RIBBONGROUP_Decorators"; } }
        
        public static string WindowMainTools { get { return "RIBBONGROUP_Tools"; } }

        public static string WindowMainLayout { get { return "RIBBONGROUP_Layout"; } }

        public static string WindowMainWorkspace { get { return "RIBBONGROUP_Workspace"; } }

        public static string WindowMainDetails { get { return "RIBBONGROUP_Details"; } }

        public static string WindowMainShowHide { get { return "RIBBONGROUP_ShowHide"; } }

        public static string WindowMainWindow { get { return "RIBBONGROUP_Window"; } }

        #endregion

        #region Buttons

        #region ShowHide

        /// <summary>
        /// The remote entities button key uses RemoteEntities, the same wording as the
        /// REMOTEENTITIES_ panel title key below.
        /// </summary>
        public static string ShowHideModels { get { return "RIBBONBUTTON_ShowHide_Models"; } }
        public static string ShowHideRemoteEntities { get { return "RIBBONBUTTON_ShowHide_RemoteEntities"; } }
        #endregion

        #region Window

        public static string WindowMainPinWindows { get { return "RIBBONBUTTON_Window_PinWindows"; } }
        public static string WindowMainUnpinWindows { get { return "RIBBONBUTTON_Window_UnpinWindows"; } }
        /// <summary>
        /// These two keys are the same as the button keys just above, with _Tooltip added. They are
        /// separate resource entries, so a button's label and its tooltip can be translated on
        /// their own.
        /// </summary>
        public static string PinWindows { get { return "RIBBONBUTTON_Window_PinWindows_Tooltip"; } }
        public static string UnpinWindows { get { return "RIBBONBUTTON_Window_UnpinWindows_Tooltip"; } }

        public static string WindowMainCloseDocuments { get { return "RIBBONBUTTON_Window_CloseDocuments"; } }
        /// <summary>
        /// This tooltip sits among the Window buttons, but its key uses the View section name
        /// instead of Window. Searches by section name must allow for that.
        /// </summary>
        public static string CloseWindows { get { return "RIBBONBUTTON_View_CloseWindows_Tooltip"; } }

		public static string WindowMainSwitchWindows { get { return "RIBBONBUTTON_Window_SwitchWindows"; } }
        /// <summary>
        /// This key uses the RIBBONPOPUP_ prefix rather than RIBBONBUTTON_, even though it is
        /// grouped with the window buttons.
        /// </summary>
        public static string WindowMainActiveWindows { get { return "RIBBONPOPUP_Window_ActiveWindows_Title"; } }

        #endregion

        #region Details

        public static string WindowMainShowAll { get { return "RIBBONBUTTON_Details_ShowAll"; } }
        public static string WindowMainHideAll { get { return "RIBBONBUTTON_Details_HideAll"; } }

        #endregion
        #region Clipboard

        public static string Copy { get { return "RIBBONBUTTON_Clipboard_Copy"; } }

        public static string Cut { get { return "RIBBONBUTTON_Clipboard_Cut"; } }
        
        public static string Paste { get { return "RIBBONBUTTON_Clipboard_Paste"; } }
        
        public static string Clone { get { return "RIBBONBUTTON_Clipboard_Clone"; } }

        #endregion

        #endregion

        #region ToolTips

        /// <summary>
        /// These keys use the plain RIBBON_ prefix and cover the ribbon's own controls, such as the
        /// quick access toolbar and the window buttons, rather than commands of this application.
        /// </summary>
        public static string AddToQuickAccessToolBar { get { return "RIBBON_AddToQuickAccessToolBar"; } }
        public static string CloseToolTip { get { return "RIBBON_CloseToolTip"; } }
        public static string CustomizeQuickAccessToolBar { get { return "RIBBON_CustomizeQuickAccessToolBar"; } }
        public static string MaximizeToolTip { get { return "RIBBON_MaximizeToolTip"; } }
        public static string MinimizeTheRibbon { get { return "RIBBON_MinimizeTheRibbon"; } }
        public static string MinimizeToolTip { get { return "RIBBON_MinimizeToolTip"; } }
        public static string MoreCommands { get { return "RIBBON_MoreCommands"; } }
        public static string RemoveFromQuickAccessToolBar { get { return "RIBBON_RemoveFromQuickAccessToolBar"; } }
        public static string RestoreToolTip { get { return "RIBBON_RestoreToolTip"; } }
        public static string ShowAboveTheRibbon { get { return "RIBBON_ShowAboveTheRibbon"; } }
        public static string ShowBelowTheRibbon { get { return "RIBBON_ShowBelowTheRibbon"; } }
        public static string ShowQuickAccessToolBarAboveTheRibbon { get { return "RIBBON_ShowQuickAccessToolBarAboveTheRibbon"; } }
        public static string ShowQuickAccessToolBarBelowTheRibbon { get { return "RIBBON_ShowQuickAccessToolBarBelowTheRibbon"; } }

        #endregion

        #endregion

        #region Window Main

        public static string WindowMainModelsPanelTitle { get { return "MODELS_Title"; } }

        /// <summary>
        /// The member name says OnlineEntities, but the key uses REMOTEENTITIES_. The resource
        /// entry must follow the key string.
        /// </summary>
        public static string WindowMainOnlineEntitiesPanelTitle { get { return "REMOTEENTITIES_Title"; } }

        public static string WindowMainWorkspacePanelTitle { get { return "WORKSPACE_Title"; } }

        public static string StatusReady { get { return "STATUSBAR_Message_Ready"; } }

		public static string CultureLanguage { get { return "WINDOWMAIN_Language"; } }

		public static string CultureCode { get { return "WINDOWMAIN_CultureCode"; } }

		public static string CultureLanguageVersion { get { return "WINDOWMAIN_LanguageVersion"; } }

		public static string CultureLanguageAuthor { get { return "WINDOWMAIN_LanguageAuthor"; } }

		public static string ExitQuestion { get { return "WINDOWMAIN_ExitQuestion"; } }

        public static string ConfirmApplicationExit { get { return "WINDOWMAIN_ConfirmApplicationExit"; } }

        /// <summary>
        /// The single removal key ends in __1 and the multiple removal key below ends in __2. The
        /// two messages therefore use separate resource entries.
        /// </summary>
        public static string ConfirmRemoveSingleEntityFormat { get { return "WINDOWMAIN_ConfirmRemoveSingleEntity__1"; } }

        public static string RemoveSingleEntityQuestion { get { return "WINDOWMAIN_RemoveSingleEntityQuestion"; } }

        public static string ConfirmRemoveMultipleEntitiesFormat { get { return "WINDOWMAIN_ConfirmRemoveMultipleEntities__2"; } }

        public static string RemoveMultipleEntitiesQuestion { get { return "WINDOWMAIN_RemoveMultipleEntitiesQuestion"; } }

        public static string HelpGuideNotFound { get { return "WINDOWMAIN_HelpGuideNotFound"; } }

        public static string HelpGuideNotFoundExclamation { get { return "WINDOWMAIN_HelpGuideNotFoundExclamation"; } }

        public static string ConfirmOverrideSettings { get { return "WINDOWMAIN_ConfirmOverrideSettings"; } }

        public static string OverrideSettingsQuestion { get { return "WINDOWMAIN_OverrideSettingsQuestion"; } }

        public static string CannotImportFileFormat { get { return "WINDOWMAIN_CannotImportFile__1"; } }

        public static string CannotExportFileFormat { get { return "WINDOWMAIN_CannotExportFile__1"; } }

        public static string CannotLoadFileFormat { get { return "WINDOWMAIN_CannotLoadFile__1"; } }

        public static string CannotSaveFileFormat { get { return "WINDOWMAIN_CannotSaveFile__1"; } }
        
        /// <summary>
        /// This long key keeps the __2 ending after the full question name. The resource entry must
        /// reproduce the whole string, ending included.
        /// </summary>
        public static string ConfirmOverrideSettingsFromDifferentModelQuestionFormat { get { return "WINDOWMAIN_ConfirmOverrideSettingsFromDifferentModelQuestion__2"; } }

        public static string ImportFailedExclamation { get { return "WINDOWMAIN_ImportFailedExclamation"; } }

        public static string ExportFailedExclamation { get { return "WINDOWMAIN_ExportFailedExclamation"; } }

        public static string LoadFailedExclamation { get { return "WINDOWMAIN_LoadFailedExclamation"; } }

        public static string SaveFailedExclamation { get { return "WINDOWMAIN_SaveFailedExclamation"; } }

        public static string CannotOverrideSettingsFormat { get { return "WINDOWMAIN_CannotOverrideSettings__2"; } }

        public static string CannotOverrideSettingsExclamation { get { return "WINDOWMAIN_CannotOverrideSettingsExclamation"; } }

        /// <summary>
        /// The copied-name key is also marked __2 and sits with the other numbered WINDOWMAIN_
        /// keys.
        /// </summary>
        public static string CopiedNameFormat { get { return "WINDOWMAIN_CopiedName__2"; } }

        public static string NewSystem { get { return "WINDOWMAIN_NewSystem"; } }

        #endregion

        #region Mediators

        /// <summary>
        /// Keys in the Mediators region use the MAIN_ prefix rather than WINDOWMAIN_. Most of the
        /// exception message keys end in __1, and the report key ends in __2.
        /// </summary>
        public static string ApplicationCreationError { get { return "MAIN_ApplicationCreationError"; } }

        public static string UnhandledApplicationException { get { return "MAIN_UnhandledApplicationException"; } }
        public static string ReportExceptionFormat { get { return "MAIN_ReportExceptionFormat__2"; } }
        public static string ExclamationFormat { get { return "MAIN_Exclamation__1"; } }
        public static string UnhandledDispatcherExceptionFormat { get { return "MAIN_UnhandledDispatcherException__1"; } }
        public static string UnhandledOperationExceptionFormat { get { return "MAIN_UnhandledOperationException__1"; } }
        public static string UnhandledAppDomainExceptionFormat { get { return "MAIN_UnhandledAppDomainException__1"; } }
        public static string UnhandledDragDropExceptionFormat { get { return "MAIN_UnhandledDragDropException__1"; } }

        public static string ConfirmOpenFileFormat { get { return "MAIN_ConfirmOpenFile__1"; } }
        public static string OpenFileQuestion { get { return "MAIN_OpenFileQuestion"; } }

        public static string RealignFailedExclamation { get { return "MAIN_RealignFailedExclamation"; } }
        public static string RealignFailedRetryQuestion { get { return "MAIN_RealignFailedRetryQuestion"; } }

        /// <summary>
        /// This desynchronization request key ends in __3. It is paired with the realign question
        /// key that follows.
        /// </summary>
        public static string RequestActionAfterDesynchronizationFormat { get { return "MAIN_RequestActionAfterDesynchronization__3"; } }
        public static string RealignCurrentStateUsingExpectedQuestion { get { return "MAIN_RealignCurrentStateUsingExpectedQuestion"; } }

        public static string CreateNewSystemQuestion { get { return "MAIN_CreateNewSystemQuestion"; } }
        public static string ConfirmNewSystem { get { return "MAIN_ConfirmNewSystem"; } }

        /// <summary>
        /// Loading and saving messages each come as a group of three keys: in progress, done, and
        /// failed. All six end in __1, so a new stage of the same kind can follow the same pattern.
        /// </summary>
        public static string LoadingFileFormat { get { return "MAIN_LoadingFile__1"; } }
        public static string LoadedFileFormat { get { return "MAIN_LoadedFile__1"; } }
        public static string LoadFileFailedFormat { get { return "MAIN_LoadFileFailed__1"; } }

        public static string SavingFileFormat { get { return "MAIN_SavingFile__1"; } }
        public static string SavedFileFormat { get { return "MAIN_SavedFile__1"; } }
        public static string SaveFileFailedFormat { get { return "MAIN_SaveFileFailed__1"; } }

        #endregion

        #region Mediators - Auto-Update

        /// <summary>
        /// Although this sits in the auto-update region, its key uses the STATUSBAR_ prefix. All
        /// the other keys in this region use AUTOUPDATE_.
        /// </summary>
        public static string DownloadingFile { get { return "STATUSBAR_Downloading_File"; } }
        public static string DownloadFailed { get { return "AUTOUPDATE_DownloadFailed"; } }
        public static string DownloadCompleted { get { return "AUTOUPDATE_DownloadCompleted"; } }
        public static string DownloadFailedTitle { get { return "AUTOUPDATE_DownloadFailedTitle"; } }

        /// <summary>
        /// As with the welcome message, this Format member's key has no numeric ending. Its
        /// resource entry is looked up by the plain name.
        /// </summary>
        public static string NewVersionAvailableDetailsFormat { get { return "AUTOUPDATE_NewVersionAvailableDetails"; } }
        public static string NewVersionAvailableTitle { get { return "AUTOUPDATE_NewVersionAvailableTitle"; } }

        /// <summary>
        /// The extra spaces before the getter do not affect the key. The key reads
        /// DownloadStillInProgress, which is longer than the member name, so searches must use the
        /// string.
        /// </summary>
        public static string DownloadInProgress         { get { return "AUTOUPDATE_DownloadStillInProgress"; } }
        public static string AutoUpdateStarting { get { return "AUTOUPDATE_StartingInfo"; } }
        public static string AutoUpdateAborting { get { return "AUTOUPDATE_AbortingInfo"; } }
        public static string AutoUpdateStartingTitle { get { return "AUTOUPDATE_StartingTitle"; } }

        #endregion
    }
}
