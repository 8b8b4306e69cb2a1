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

        // The names 010's property editors give to OpenFile and SaveFile.
        Open = OpenFile,
        Save = SaveFile,

        // The names 001's window manager gives to OpenFile, OpenFiles and SelectFolder.
        SingleFile = OpenFile,
        MultipleFile = OpenFiles,
        FolderBrowse = SelectFolder,
        // The name 027's stored-curves folder option gives to SelectFolder.
        AllFoldersWithLook = SelectFolder,
        // 110's touch panel settings name for OpenFile.
        FileOpen = OpenFile,

        // The name 011's preset manager gives to SelectFolder.
        OpenFolder = SelectFolder,

        // The name 049's live-impedance view gives to OpenFile.
        SelectFile = OpenFile,
        // The name 105's update-devices dialog gives to OpenFiles.
        Files = OpenFiles,
        // The name 134's system-info page gives to OpenFile (one SpeakerMate firmware file).
        SelectSingle = OpenFile,
        // The names 086's manufacturer-EQ category control gives to OpenFiles and SelectFolder.
        MultiFile = OpenFiles,
        Folder = SelectFolder
    }

}
