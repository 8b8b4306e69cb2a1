namespace Armonia.Localization {
    /// <summary>
    ///   Classe di risorse fortemente tipizzate per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizationTable {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationTable() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Armonia.Localization.LocalizationTable", typeof(LocalizationTable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AUTOUPDATE_AbortingInfo {
            get {
                return ResourceManager.GetString("AUTOUPDATE_AbortingInfo", resourceCulture);
            }
        }
        
        internal static string AUTOUPDATE_DownloadCompleted {
            get {
                return ResourceManager.GetString("AUTOUPDATE_DownloadCompleted", resourceCulture);
            }
        }
        
        internal static string AUTOUPDATE_DownloadFailed {
            get {
                return ResourceManager.GetString("AUTOUPDATE_DownloadFailed", resourceCulture);
            }
        }
        
        internal static string AUTOUPDATE_DownloadFailedTitle {
            get {
                return ResourceManager.GetString("AUTOUPDATE_DownloadFailedTitle", resourceCulture);
            }
        }
        
        internal static string AUTOUPDATE_DownloadStillInProgress {
            get {
                return ResourceManager.GetString("AUTOUPDATE_DownloadStillInProgress", resourceCulture);
            }
        }
        
        internal static string AUTOUPDATE_StartingInfo {
            get {
                return ResourceManager.GetString("AUTOUPDATE_StartingInfo", resourceCulture);
            }
        }
        
        internal static string AutoUpdateStartingTitle {
            get {
                return ResourceManager.GetString("AutoUpdateStartingTitle", resourceCulture);
            }
        }
        
        internal static string CHECKLICENSE_licensedone {
            get {
                return ResourceManager.GetString("CHECKLICENSE_licensedone", resourceCulture);
            }
        }
        
        internal static string CHECKLICENSE_Title {
            get {
                return ResourceManager.GetString("CHECKLICENSE_Title", resourceCulture);
            }
        }
        
        internal static string CopyAndPaste_SourceAndDestinationDiffer {
            get {
                return ResourceManager.GetString("CopyAndPaste_SourceAndDestinationDiffer", resourceCulture);
            }
        }
        
        internal static string FORMAT_LoadSystemStatusFails {
            get {
                return ResourceManager.GetString("FORMAT_LoadSystemStatusFails", resourceCulture);
            }
        }
        
        internal static string IMPEDANCE_Unknown {
            get {
                return ResourceManager.GetString("IMPEDANCE_Unknown", resourceCulture);
            }
        }
        
        internal static string MAIN_ApplicationCreationError {
            get {
                return ResourceManager.GetString("MAIN_ApplicationCreationError", resourceCulture);
            }
        }
        
        internal static string MAIN_ConfirmNewSystem {
            get {
                return ResourceManager.GetString("MAIN_ConfirmNewSystem", resourceCulture);
            }
        }
        
        internal static string MAIN_ConfirmOpenFile__1 {
            get {
                return ResourceManager.GetString("MAIN_ConfirmOpenFile__1", resourceCulture);
            }
        }
        
        internal static string MAIN_CrashDumpFileExistsMessage {
            get {
                return ResourceManager.GetString("MAIN_CrashDumpFileExistsMessage", resourceCulture);
            }
        }
        
        internal static string MAIN_CreateNewSystemQuestion {
            get {
                return ResourceManager.GetString("MAIN_CreateNewSystemQuestion", resourceCulture);
            }
        }
        
        internal static string MAIN_DoesntExistsAnymore__1 {
            get {
                return ResourceManager.GetString("MAIN_DoesntExistsAnymore__1", resourceCulture);
            }
        }
        
        internal static string MAIN_Exclamation__1 {
            get {
                return ResourceManager.GetString("MAIN_Exclamation__1", resourceCulture);
            }
        }
        
        internal static string MAIN_LoadedFile__1 {
            get {
                return ResourceManager.GetString("MAIN_LoadedFile__1", resourceCulture);
            }
        }
        
        internal static string MAIN_LoadFileFailed__1 {
            get {
                return ResourceManager.GetString("MAIN_LoadFileFailed__1", resourceCulture);
            }
        }
        
        internal static string MAIN_LoadingFile__1 {
            get {
                return ResourceManager.GetString("MAIN_LoadingFile__1", resourceCulture);
            }
        }
        
        internal static string MAIN_OpenDocumentError {
            get {
                return ResourceManager.GetString("MAIN_OpenDocumentError", resourceCulture);
            }
        }
        
        internal static string MAIN_OpenFileQuestion {
            get {
                return ResourceManager.GetString("MAIN_OpenFileQuestion", resourceCulture);
            }
        }
        
        internal static string MAIN_RealignCurrentStateUsingExpectedQuestion {
            get {
                return ResourceManager.GetString("MAIN_RealignCurrentStateUsingExpectedQuestion", resourceCulture);
            }
        }
        
        internal static string MAIN_RealignFailedExclamation {
            get {
                return ResourceManager.GetString("MAIN_RealignFailedExclamation", resourceCulture);
            }
        }
        
        internal static string MAIN_RealignFailedRetryQuestion__1 {
            get {
                return ResourceManager.GetString("MAIN_RealignFailedRetryQuestion__1", resourceCulture);
            }
        }
        
        internal static string MAIN_ReportExceptionFormat__2 {
            get {
                return ResourceManager.GetString("MAIN_ReportExceptionFormat__2", resourceCulture);
            }
        }
        
        internal static string MAIN_RequestActionAfterDesynchronization__3 {
            get {
                return ResourceManager.GetString("MAIN_RequestActionAfterDesynchronization__3", resourceCulture);
            }
        }
        
        internal static string MAIN_SavedFile__1 {
            get {
                return ResourceManager.GetString("MAIN_SavedFile__1", resourceCulture);
            }
        }
        
        internal static string MAIN_SaveFileFailed__1 {
            get {
                return ResourceManager.GetString("MAIN_SaveFileFailed__1", resourceCulture);
            }
        }
        
        internal static string MAIN_SavingFile__1 {
            get {
                return ResourceManager.GetString("MAIN_SavingFile__1", resourceCulture);
            }
        }
        
        internal static string MAIN_UnhandledAppDomainException__1 {
            get {
                return ResourceManager.GetString("MAIN_UnhandledAppDomainException__1", resourceCulture);
            }
        }
        
        internal static string MAIN_UnhandledApplicationException {
            get {
                return ResourceManager.GetString("MAIN_UnhandledApplicationException", resourceCulture);
            }
        }
        
        internal static string MAIN_UnhandledDispatcherException__1 {
            get {
                return ResourceManager.GetString("MAIN_UnhandledDispatcherException__1", resourceCulture);
            }
        }
        
        internal static string MAIN_UnhandledDragDropException__1 {
            get {
                return ResourceManager.GetString("MAIN_UnhandledDragDropException__1", resourceCulture);
            }
        }
        
        internal static string MAIN_UnhandledOperationException__1 {
            get {
                return ResourceManager.GetString("MAIN_UnhandledOperationException__1", resourceCulture);
            }
        }
        
        internal static string MAINMENU_About {
            get {
                return ResourceManager.GetString("MAINMENU_About", resourceCulture);
            }
        }
        
        internal static string MAINMENU_Export {
            get {
                return ResourceManager.GetString("MAINMENU_Export", resourceCulture);
            }
        }
        
        internal static string MAINMENU_Import {
            get {
                return ResourceManager.GetString("MAINMENU_Import", resourceCulture);
            }
        }
        
        internal static string MAINMENU_New {
            get {
                return ResourceManager.GetString("MAINMENU_New", resourceCulture);
            }
        }
        
        internal static string MAINMENU_Open {
            get {
                return ResourceManager.GetString("MAINMENU_Open", resourceCulture);
            }
        }
        
        internal static string MAINMENU_Print {
            get {
                return ResourceManager.GetString("MAINMENU_Print", resourceCulture);
            }
        }
        
        internal static string MAINMENU_Save {
            get {
                return ResourceManager.GetString("MAINMENU_Save", resourceCulture);
            }
        }
        
        internal static string MAINMENU_SaveAs {
            get {
                return ResourceManager.GetString("MAINMENU_SaveAs", resourceCulture);
            }
        }
        
        internal static string MODELS_Title {
            get {
                return ResourceManager.GetString("MODELS_Title", resourceCulture);
            }
        }
        
        internal static string OperationFailed {
            get {
                return ResourceManager.GetString("OperationFailed", resourceCulture);
            }
        }
        
        internal static string OPTIONS_AudioConverter {
            get {
                return ResourceManager.GetString("OPTIONS_AudioConverter", resourceCulture);
            }
        }
        
        internal static string OPTIONS_AutoSave_Delay {
            get {
                return ResourceManager.GetString("OPTIONS_AutoSave_Delay", resourceCulture);
            }
        }
        
        internal static string OPTIONS_AutoSave_FileLimit {
            get {
                return ResourceManager.GetString("OPTIONS_AutoSave_FileLimit", resourceCulture);
            }
        }
        
        internal static string OPTIONS_AutoSave_Folder {
            get {
                return ResourceManager.GetString("OPTIONS_AutoSave_Folder", resourceCulture);
            }
        }
        
        internal static string OPTIONS_BackgroundImage {
            get {
                return ResourceManager.GetString("OPTIONS_BackgroundImage", resourceCulture);
            }
        }
        
        internal static string OPTIONS_DataMiner {
            get {
                return ResourceManager.GetString("OPTIONS_DataMiner", resourceCulture);
            }
        }
        
        internal static string OPTIONS_Language {
            get {
                return ResourceManager.GetString("OPTIONS_Language", resourceCulture);
            }
        }
        
        internal static string OPTIONS_Log_File {
            get {
                return ResourceManager.GetString("OPTIONS_Log_File", resourceCulture);
            }
        }
        
        internal static string OPTIONS_Log_Filter {
            get {
                return ResourceManager.GetString("OPTIONS_Log_Filter", resourceCulture);
            }
        }
        
        internal static string OPTIONS_Log_Folder {
            get {
                return ResourceManager.GetString("OPTIONS_Log_Folder", resourceCulture);
            }
        }
        
        internal static string OPTIONS_Network_Interfaces {
            get {
                return ResourceManager.GetString("OPTIONS_Network_Interfaces", resourceCulture);
            }
        }
        
        internal static string OPTIONS_SerialPort {
            get {
                return ResourceManager.GetString("OPTIONS_SerialPort", resourceCulture);
            }
        }
        
        internal static string OPTIONS_Tab_AccessManager {
            get {
                return ResourceManager.GetString("OPTIONS_Tab_AccessManager", resourceCulture);
            }
        }
        
        internal static string OPTIONS_Tab_Appearance {
            get {
                return ResourceManager.GetString("OPTIONS_Tab_Appearance", resourceCulture);
            }
        }
        
        internal static string OPTIONS_Tab_General {
            get {
                return ResourceManager.GetString("OPTIONS_Tab_General", resourceCulture);
            }
        }
        
        internal static string OPTIONS_Tab_Network {
            get {
                return ResourceManager.GetString("OPTIONS_Tab_Network", resourceCulture);
            }
        }
        
        internal static string OPTIONS_UserManagement {
            get {
                return ResourceManager.GetString("OPTIONS_UserManagement", resourceCulture);
            }
        }
        
        internal static string PRINTMENU_PreviewSystemDetails {
            get {
                return ResourceManager.GetString("PRINTMENU_PreviewSystemDetails", resourceCulture);
            }
        }
        
        internal static string PRINTMENU_PreviewWorkspace {
            get {
                return ResourceManager.GetString("PRINTMENU_PreviewWorkspace", resourceCulture);
            }
        }
        
        internal static string PRINTMENU_PrintSystemDetails {
            get {
                return ResourceManager.GetString("PRINTMENU_PrintSystemDetails", resourceCulture);
            }
        }
        
        internal static string PRINTMENU_PrintWorkspace {
            get {
                return ResourceManager.GetString("PRINTMENU_PrintWorkspace", resourceCulture);
            }
        }
        
        internal static string PRINTMENU_Title {
            get {
                return ResourceManager.GetString("PRINTMENU_Title", resourceCulture);
            }
        }
        
        internal static string REMOTEENTITIES_NetworkAddressDetails {
            get {
                return ResourceManager.GetString("REMOTEENTITIES_NetworkAddressDetails", resourceCulture);
            }
        }
        
        internal static string REMOTEENTITIES_NetworkAddressNotReachable {
            get {
                return ResourceManager.GetString("REMOTEENTITIES_NetworkAddressNotReachable", resourceCulture);
            }
        }
        
        internal static string REMOTEENTITIES_Title {
            get {
                return ResourceManager.GetString("REMOTEENTITIES_Title", resourceCulture);
            }
        }
        
        internal static string RIBBON_AddToQuickAccessToolBar {
            get {
                return ResourceManager.GetString("RIBBON_AddToQuickAccessToolBar", resourceCulture);
            }
        }
        
        internal static string RIBBON_CloseToolTip {
            get {
                return ResourceManager.GetString("RIBBON_CloseToolTip", resourceCulture);
            }
        }
        
        internal static string RIBBON_CustomizeQuickAccessToolBar {
            get {
                return ResourceManager.GetString("RIBBON_CustomizeQuickAccessToolBar", resourceCulture);
            }
        }
        
        internal static string RIBBON_MaximizeToolTip {
            get {
                return ResourceManager.GetString("RIBBON_MaximizeToolTip", resourceCulture);
            }
        }
        
        internal static string RIBBON_MinimizeTheRibbon {
            get {
                return ResourceManager.GetString("RIBBON_MinimizeTheRibbon", resourceCulture);
            }
        }
        
        internal static string RIBBON_MinimizeToolTip {
            get {
                return ResourceManager.GetString("RIBBON_MinimizeToolTip", resourceCulture);
            }
        }
        
        internal static string RIBBON_MoreCommands {
            get {
                return ResourceManager.GetString("RIBBON_MoreCommands", resourceCulture);
            }
        }
        
        internal static string RIBBON_RemoveFromQuickAccessToolBar {
            get {
                return ResourceManager.GetString("RIBBON_RemoveFromQuickAccessToolBar", resourceCulture);
            }
        }
        
        internal static string RIBBON_RestoreToolTip {
            get {
                return ResourceManager.GetString("RIBBON_RestoreToolTip", resourceCulture);
            }
        }
        
        internal static string RIBBON_ShowAboveTheRibbon {
            get {
                return ResourceManager.GetString("RIBBON_ShowAboveTheRibbon", resourceCulture);
            }
        }
        
        internal static string RIBBON_ShowBelowTheRibbon {
            get {
                return ResourceManager.GetString("RIBBON_ShowBelowTheRibbon", resourceCulture);
            }
        }
        
        internal static string RIBBON_ShowQuickAccessToolBarAboveTheRibbon {
            get {
                return ResourceManager.GetString("RIBBON_ShowQuickAccessToolBarAboveTheRibbon", resourceCulture);
            }
        }
        
        internal static string RIBBON_ShowQuickAccessToolBarBelowTheRibbon {
            get {
                return ResourceManager.GetString("RIBBON_ShowQuickAccessToolBarBelowTheRibbon", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Clipboard_Clone {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Clipboard_Clone", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Clipboard_Copy {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Clipboard_Copy", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Clipboard_Cut {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Clipboard_Cut", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Clipboard_Paste {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Clipboard_Paste", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Details_HideAll {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Details_HideAll", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Details_ShowAll {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Details_ShowAll", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_ShowHide_Models {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_ShowHide_Models", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_ShowHide_RemoteEntities {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_ShowHide_RemoteEntities", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_View_CloseWindows_Tooltip {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_View_CloseWindows_Tooltip", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Window_CloseDocuments {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Window_CloseDocuments", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Window_PinWindows {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Window_PinWindows", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Window_PinWindows_Tooltip {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Window_PinWindows_Tooltip", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Window_SwitchWindows {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Window_SwitchWindows", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Window_UnpinWindows {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Window_UnpinWindows", resourceCulture);
            }
        }
        
        internal static string RIBBONBUTTON_Window_UnpinWindows_Tooltip {
            get {
                return ResourceManager.GetString("RIBBONBUTTON_Window_UnpinWindows_Tooltip", resourceCulture);
            }
        }
        
        internal static string RIBBONGROUP_Clipboard {
            get {
                return ResourceManager.GetString("RIBBONGROUP_Clipboard", resourceCulture);
            }
        }
        
        internal static string RIBBONGROUP_Decorators {
            get {
                return ResourceManager.GetString("RIBBONGROUP_Decorators", resourceCulture);
            }
        }
        
        internal static string RIBBONGROUP_Details {
            get {
                return ResourceManager.GetString("RIBBONGROUP_Details", resourceCulture);
            }
        }
        
        internal static string RIBBONGROUP_Layout {
            get {
                return ResourceManager.GetString("RIBBONGROUP_Layout", resourceCulture);
            }
        }
        
        internal static string RIBBONGROUP_ShowHide {
            get {
                return ResourceManager.GetString("RIBBONGROUP_ShowHide", resourceCulture);
            }
        }
        
        internal static string RIBBONGROUP_Tools {
            get {
                return ResourceManager.GetString("RIBBONGROUP_Tools", resourceCulture);
            }
        }
        
        internal static string RIBBONGROUP_Window {
            get {
                return ResourceManager.GetString("RIBBONGROUP_Window", resourceCulture);
            }
        }
        
        internal static string RIBBONGROUP_Workspace {
            get {
                return ResourceManager.GetString("RIBBONGROUP_Workspace", resourceCulture);
            }
        }
        
        internal static string RIBBONPOPUP_Window_ActiveWindows_Title {
            get {
                return ResourceManager.GetString("RIBBONPOPUP_Window_ActiveWindows_Title", resourceCulture);
            }
        }
        
        internal static string RIBBONTAB_Home {
            get {
                return ResourceManager.GetString("RIBBONTAB_Home", resourceCulture);
            }
        }
        
        internal static string RIBBONTAB_Plugins {
            get {
                return ResourceManager.GetString("RIBBONTAB_Plugins", resourceCulture);
            }
        }
        
        internal static string RIBBONTAB_View {
            get {
                return ResourceManager.GetString("RIBBONTAB_View", resourceCulture);
            }
        }
        
        internal static string SPLASH_ApplicationInitialized {
            get {
                return ResourceManager.GetString("SPLASH_ApplicationInitialized", resourceCulture);
            }
        }
        
        internal static string SPLASH_ApplicationInitializing {
            get {
                return ResourceManager.GetString("SPLASH_ApplicationInitializing", resourceCulture);
            }
        }
        
        internal static string SPLASH_Copyright__3 {
            get {
                return ResourceManager.GetString("SPLASH_Copyright__3", resourceCulture);
            }
        }
        
        internal static string SPLASH_Copyright__3_SAMEDATE {
            get {
                return ResourceManager.GetString("SPLASH_Copyright__3_SAMEDATE", resourceCulture);
            }
        }
        
        internal static string SPLASH_Description {
            get {
                return ResourceManager.GetString("SPLASH_Description", resourceCulture);
            }
        }
        
        internal static string SPLASH_Extensions_Loaded__1 {
            get {
                return ResourceManager.GetString("SPLASH_Extensions_Loaded__1", resourceCulture);
            }
        }
        
        internal static string SPLASH_Extensions_Loading {
            get {
                return ResourceManager.GetString("SPLASH_Extensions_Loading", resourceCulture);
            }
        }
        
        internal static string SPLASH_Features_Loaded__1 {
            get {
                return ResourceManager.GetString("SPLASH_Features_Loaded__1", resourceCulture);
            }
        }
        
        internal static string SPLASH_Features_Loading {
            get {
                return ResourceManager.GetString("SPLASH_Features_Loading", resourceCulture);
            }
        }
        
        internal static string SPLASH_Models_Loaded__1 {
            get {
                return ResourceManager.GetString("SPLASH_Models_Loaded__1", resourceCulture);
            }
        }
        
        internal static string SPLASH_Models_Loading {
            get {
                return ResourceManager.GetString("SPLASH_Models_Loading", resourceCulture);
            }
        }
        
        internal static string SPLASH_PluginActivated__2 {
            get {
                return ResourceManager.GetString("SPLASH_PluginActivated__2", resourceCulture);
            }
        }
        
        internal static string SPLASH_PluginFound__2 {
            get {
                return ResourceManager.GetString("SPLASH_PluginFound__2", resourceCulture);
            }
        }
        
        internal static string SPLASH_Plugins_Loaded {
            get {
                return ResourceManager.GetString("SPLASH_Plugins_Loaded", resourceCulture);
            }
        }
        
        internal static string SPLASH_Plugins_Loading {
            get {
                return ResourceManager.GetString("SPLASH_Plugins_Loading", resourceCulture);
            }
        }
        
        internal static string SPLASH_ProAudioSuite {
            get {
                return ResourceManager.GetString("SPLASH_ProAudioSuite", resourceCulture);
            }
        }
        
        internal static string SPLASH_Protocols_Extensions_Loaded__1 {
            get {
                return ResourceManager.GetString("SPLASH_Protocols_Extensions_Loaded__1", resourceCulture);
            }
        }
        
        internal static string SPLASH_Protocols_Extensions_Loading {
            get {
                return ResourceManager.GetString("SPLASH_Protocols_Extensions_Loading", resourceCulture);
            }
        }
        
        internal static string SPLASH_Protocols_Loaded__1 {
            get {
                return ResourceManager.GetString("SPLASH_Protocols_Loaded__1", resourceCulture);
            }
        }
        
        internal static string SPLASH_Protocols_Loading {
            get {
                return ResourceManager.GetString("SPLASH_Protocols_Loading", resourceCulture);
            }
        }
        
        internal static string SPLASH_Revision__1 {
            get {
                return ResourceManager.GetString("SPLASH_Revision__1", resourceCulture);
            }
        }
        
        internal static string SPLASH_Skins_Loaded__1 {
            get {
                return ResourceManager.GetString("SPLASH_Skins_Loaded__1", resourceCulture);
            }
        }
        
        internal static string SPLASH_Skins_Loading {
            get {
                return ResourceManager.GetString("SPLASH_Skins_Loading", resourceCulture);
            }
        }
        
        internal static string SPLASH_TM {
            get {
                return ResourceManager.GetString("SPLASH_TM", resourceCulture);
            }
        }
        
        internal static string SPLASH_Version__1 {
            get {
                return ResourceManager.GetString("SPLASH_Version__1", resourceCulture);
            }
        }
        
        internal static string STATUSBAR_DESYNCH_ACTION_AskUser {
            get {
                return ResourceManager.GetString("STATUSBAR_DESYNCH_ACTION_AskUser", resourceCulture);
            }
        }
        
        internal static string STATUSBAR_DESYNCH_ACTION_Forcefully {
            get {
                return ResourceManager.GetString("STATUSBAR_DESYNCH_ACTION_Forcefully", resourceCulture);
            }
        }
        
        internal static string STATUSBAR_Downloading_File {
            get {
                return ResourceManager.GetString("STATUSBAR_Downloading_File", resourceCulture);
            }
        }
        
        internal static string STATUSBAR_Loading_Element {
            get {
                return ResourceManager.GetString("STATUSBAR_Loading_Element", resourceCulture);
            }
        }
        
        internal static string STATUSBAR_Message_Ready {
            get {
                return ResourceManager.GetString("STATUSBAR_Message_Ready", resourceCulture);
            }
        }
        
        internal static string STATUSBAR_Saving_Element {
            get {
                return ResourceManager.GetString("STATUSBAR_Saving_Element", resourceCulture);
            }
        }
        
        internal static string STATUSBAR_UnzipData {
            get {
                return ResourceManager.GetString("STATUSBAR_UnzipData", resourceCulture);
            }
        }
        
        internal static string STATUSBAR_ZipData {
            get {
                return ResourceManager.GetString("STATUSBAR_ZipData", resourceCulture);
            }
        }
        
        internal static string TASKBARICON_ExitLabel {
            get {
                return ResourceManager.GetString("TASKBARICON_ExitLabel", resourceCulture);
            }
        }
        
        internal static string TEXT_Empty {
            get {
                return ResourceManager.GetString("TEXT_Empty", resourceCulture);
            }
        }
        
        internal static string TITLE_LoadSystemStatusFails {
            get {
                return ResourceManager.GetString("TITLE_LoadSystemStatusFails", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CannotExportFile__1 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CannotExportFile__1", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CannotImportFile__1 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CannotImportFile__1", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CannotLoadFile__1 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CannotLoadFile__1", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CannotOverrideAssignedToGroupSettings {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CannotOverrideAssignedToGroupSettings", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CannotOverrideSettings__2 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CannotOverrideSettings__2", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CannotOverrideSettingsExclamation {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CannotOverrideSettingsExclamation", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CannotOvverrideFromToACustomModel {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CannotOvverrideFromToACustomModel", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CannotSaveFile__1 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CannotSaveFile__1", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ChangeAudioSystemQuestion {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ChangeAudioSystemQuestion", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ConfirmApplicationExit {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ConfirmApplicationExit", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ConfirmApplicationExitAdauReminder {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ConfirmApplicationExitAdauReminder", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ConfirmApplicationSaveBeforeExit {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ConfirmApplicationSaveBeforeExit", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ConfirmCurrentAudioSystemSaveBeforeChange {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ConfirmCurrentAudioSystemSaveBeforeChange", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ConfirmOverrideSettings {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ConfirmOverrideSettings", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ConfirmOverrideSettingsFromDifferentModelQuestion__2 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ConfirmOverrideSettingsFromDifferentModelQuestion__2", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ConfirmRemoveMultipleEntities__2 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ConfirmRemoveMultipleEntities__2", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ConfirmRemoveSingleEntity__1 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ConfirmRemoveSingleEntity__1", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CopiedName__2 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CopiedName__2", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_CultureCode {
            get {
                return ResourceManager.GetString("WINDOWMAIN_CultureCode", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ExitQuestion {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ExitQuestion", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ExportFailedExclamation {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ExportFailedExclamation", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_HelpGuideNotFound {
            get {
                return ResourceManager.GetString("WINDOWMAIN_HelpGuideNotFound", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_HelpGuideNotFoundExclamation {
            get {
                return ResourceManager.GetString("WINDOWMAIN_HelpGuideNotFoundExclamation", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_HybridFIRMissing__1 {
            get {
                return ResourceManager.GetString("WINDOWMAIN_HybridFIRMissing__1", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_ImportFailedExclamation {
            get {
                return ResourceManager.GetString("WINDOWMAIN_ImportFailedExclamation", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_Language {
            get {
                return ResourceManager.GetString("WINDOWMAIN_Language", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_LoadFailedExclamation {
            get {
                return ResourceManager.GetString("WINDOWMAIN_LoadFailedExclamation", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_NewSystem {
            get {
                return ResourceManager.GetString("WINDOWMAIN_NewSystem", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_OverrideSettingsQuestion {
            get {
                return ResourceManager.GetString("WINDOWMAIN_OverrideSettingsQuestion", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_RemoveMultipleEntitiesQuestion {
            get {
                return ResourceManager.GetString("WINDOWMAIN_RemoveMultipleEntitiesQuestion", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_RemoveSingleEntityQuestion {
            get {
                return ResourceManager.GetString("WINDOWMAIN_RemoveSingleEntityQuestion", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_SaveFailedExclamation {
            get {
                return ResourceManager.GetString("WINDOWMAIN_SaveFailedExclamation", resourceCulture);
            }
        }
        
        internal static string WINDOWMAIN_SystemBusyErrorTitle {
            get {
                return ResourceManager.GetString("WINDOWMAIN_SystemBusyErrorTitle", resourceCulture);
            }
        }
        
        internal static string WORKSPACE_Title {
            get {
                return ResourceManager.GetString("WORKSPACE_Title", resourceCulture);
            }
        }
    }
}
