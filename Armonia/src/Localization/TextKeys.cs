namespace Armonia.Localization
{
    /// <summary>
    /// Keys of the program's own localization table (<see cref="Helper.LocalizationSource" />), by the names the code uses.
    /// </summary>
    public static class TextKeys
    {
        public static string EmptyText => "TEXT_Empty";

        public static string LoadingElement => "STATUSBAR_Loading_Element";

        public static string SavingElement => "STATUSBAR_Saving_Element";

        public static string ZipData => "STATUSBAR_ZipData";

        public static string UnzipData => "STATUSBAR_UnzipData";

        public static string StatusReady => "STATUSBAR_Message_Ready";

        public static string LoadingFileFormat => "MAIN_LoadingFile__1";

        public static string LoadedFileFormat => "MAIN_LoadedFile__1";

        public static string LoadFileFailedFormat => "MAIN_LoadFileFailed__1";

        public static string SavingFileFormat => "MAIN_SavingFile__1";

        public static string SavedFileFormat => "MAIN_SavedFile__1";

        public static string SaveFileFailedFormat => "MAIN_SaveFileFailed__1";

        public static string ConfirmOpenFileFormat => "MAIN_ConfirmOpenFile__1";

        public static string OpenFileQuestion => "MAIN_OpenFileQuestion";

        public static string ConfirmNewSystem => "MAIN_ConfirmNewSystem";

        public static string CreateNewSystemQuestion => "MAIN_CreateNewSystemQuestion";

        public static string CrashDumpFileExistsMessage => "MAIN_CrashDumpFileExistsMessage";

        public static string UnhandledDispatcherExceptionFormat => "MAIN_UnhandledDispatcherException__1";

        public static string UnhandledAppDomainExceptionFormat => "MAIN_UnhandledAppDomainException__1";

        public static string UnhandledDragDropExceptionFormat => "MAIN_UnhandledDragDropException__1";

        public static string UnhandledOperationExceptionFormat => "MAIN_UnhandledOperationException__1";

        public static string LoadSystemStatusFailsTitle => "TITLE_LoadSystemStatusFails";

        public static string LoadSystemStatusFailsFormat => "FORMAT_LoadSystemStatusFails";

        public static string CannotLoadFileFormat => "WINDOWMAIN_CannotLoadFile__1";

        public static string CannotSaveFileFormat => "WINDOWMAIN_CannotSaveFile__1";

        public static string CannotImportFileFormat => "WINDOWMAIN_CannotImportFile__1";

        public static string CannotExportFileFormat => "WINDOWMAIN_CannotExportFile__1";

        public static string LoadFailedExclamation => "WINDOWMAIN_LoadFailedExclamation";

        public static string SaveFailedExclamation => "WINDOWMAIN_SaveFailedExclamation";

        public static string ImportFailedExclamation => "WINDOWMAIN_ImportFailedExclamation";

        public static string ExportFailedExclamation => "WINDOWMAIN_ExportFailedExclamation";

        public static string ChangeAudioSystemQuestion => "WINDOWMAIN_ChangeAudioSystemQuestion";

        public static string ConfirmCurrentAudioSystemSaveBeforeChange => "WINDOWMAIN_ConfirmCurrentAudioSystemSaveBeforeChange";

        public static string ConfirmOverrideSettings => "WINDOWMAIN_ConfirmOverrideSettings";

        public static string OverrideSettingsQuestion => "WINDOWMAIN_OverrideSettingsQuestion";

        public static string HybridFIRMissing => "WINDOWMAIN_HybridFIRMissing__1";

        public static string SystemBusyErrorTitle => "WINDOWMAIN_SystemBusyErrorTitle";

        public static string WindowMainView => "RIBBONTAB_View";

        public static string WindowMainPlugins => "RIBBONTAB_Plugins";

        public static string WindowMainShowHide => "RIBBONGROUP_ShowHide";

        public static string WindowOptionsGeneralTabTitle => "OPTIONS_Tab_General";

        public static string WindowOptionsCommunicationTabTitle => "OPTIONS_Tab_Network";

        public static string WindowOptionsAccessManagerTabTitle => "OPTIONS_Tab_AccessManager";

        public static string WindowOptionsSerialPort => "OPTIONS_SerialPort";

        public static string WindowOptionsUserManagement => "OPTIONS_UserManagement";

        public static string TableWindowOptionsAudioConverter => "OPTIONS_AudioConverter";
    }
}
