namespace DalroVio.Windows.Dialogs
{
    /// <summary>
    /// Picks one or more existing files to open.
    /// </summary>
    public class OpenFileDialog : FileDialog
    {
        public bool Multiselect { get; set; }

        protected override Microsoft.Win32.FileDialog CreateDialog()
        {
            return new Microsoft.Win32.OpenFileDialog { Multiselect = Multiselect };
        }
    }
}
