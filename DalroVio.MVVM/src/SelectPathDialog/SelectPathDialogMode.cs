namespace DalroVio.MVVM.SelectPathDialog {
    /// <summary>
    /// What a select-path dialog asks for: one file to open, several files to open, a file to save
    /// to, or a folder.
    /// </summary>
    public enum SelectPathDialogMode {
        OpenFile,
        OpenFiles,
        SaveFile,
        SelectFolder,

        // The name other callers give to OpenFile (one existing file).
        File = OpenFile,

        // The names DalroVio.Audio.Extensions.InstallationViews's property editors give to OpenFile and SaveFile.
        Open = OpenFile,
        Save = SaveFile,

        // The names Armonia's window manager gives to OpenFile, OpenFiles and SelectFolder.
        SingleFile = OpenFile,
        MultipleFile = OpenFiles,
        FolderBrowse = SelectFolder,
        // The name DalroVio.Audio.Extensions.EQCurves's stored-curves folder option gives to SelectFolder.
        AllFoldersWithLook = SelectFolder,
        // Armonia.Workspace's touch panel settings name for OpenFile.
        FileOpen = OpenFile,

        // The name DalroVio.Audio.Extensions.PresetManager's preset manager gives to SelectFolder.
        OpenFolder = SelectFolder,

        // The name DalroVio.Audio.Models.DSP4.UI's live-impedance view gives to OpenFile.
        SelectFile = OpenFile,
        // The name DalroVio.Audio.Extensions.SystemList's update-devices dialog gives to OpenFiles.
        Files = OpenFiles,
        // The name DalroVio.Audio.Models.Flexa.ViewModels's system-info page gives to OpenFile (one SpeakerMate firmware file).
        SelectSingle = OpenFile,
        // The names DalroVio.Audio.Models.Flexa.Views's manufacturer-EQ category control gives to OpenFiles and SelectFolder.
        MultiFile = OpenFiles,
        Folder = SelectFolder
    }

}
