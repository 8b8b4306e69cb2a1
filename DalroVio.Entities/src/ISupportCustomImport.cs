namespace DalroVio.Entities
{
    /// <summary>
    /// Implemented by the parts (equalizer blocks and layers) that read a file of their own kind beside the program's
    /// status files: the import offers <see cref="CustomImportDialogFilter"/> in its file dialog, tries
    /// <see cref="CustomImport"/> first, and falls back on the status import when the file was not of this kind.
    /// </summary>
    public interface ISupportCustomImport
    {
        /// <summary>
        /// The file-dialog filter ("description (*.ext)|*.ext") of the file kind the part reads.
        /// </summary>
        string CustomImportDialogFilter { get; }

        /// <summary>
        /// Reads <paramref name="path"/> into the part; true when it was applied. On false,
        /// <paramref name="validFormat"/> tells whether the file was of this kind (then the failure is final and
        /// <paramref name="errorMessage"/> may say why) or not (then the caller tries its other importers).
        /// </summary>
        bool CustomImport(string path, out bool validFormat, out string errorMessage);
    }
}
