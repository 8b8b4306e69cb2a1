namespace DalroVio.Windows.Dialogs
{
    /// <summary>
    /// Picks the file to save to.
    /// </summary>
    public class SaveFileDialog : FileDialog
    {
        /// <summary>
        /// True to ask the user before an existing file is chosen.
        /// </summary>
        public bool OverwritePrompt { get; set; } = true;

        protected override Microsoft.Win32.FileDialog CreateDialog()
        {
            return new Microsoft.Win32.SaveFileDialog { OverwritePrompt = OverwritePrompt };
        }
    }
}
