using System.Windows;

namespace DalroVio.Windows.Dialogs
{
    /// <summary>
    /// Picks a folder: the settings are handed to the system folder picker when it is shown, and
    /// the chosen folder is read back into <see cref="SelectedPath"/> when the user confirms.
    /// </summary>
    public class FolderBrowserDialog
    {
        private string m_selectedPath = string.Empty;

        /// <summary>
        /// The text telling the user what to pick; shown as the title when
        /// <see cref="UseDescriptionForTitle"/> is set (the system picker has no other place for it).
        /// </summary>
        public string Description { get; set; } = string.Empty;

        public bool UseDescriptionForTitle { get; set; }

        /// <summary>
        /// The folder the picker starts on; after a confirmed dialog, the folder chosen.
        /// </summary>
        public string SelectedPath
        {
            get => m_selectedPath;
            set => m_selectedPath = value ?? string.Empty;
        }

        public string InitialDirectory { get; set; } = string.Empty;

        public bool? ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// Shows the picker modal to <paramref name="owner"/> (or to the active window when null):
        /// true when the user confirmed a folder.
        /// </summary>
        public bool? ShowDialog(Window owner)
        {
            var dialog = new Microsoft.Win32.OpenFolderDialog
            {
                FolderName = SelectedPath,
                InitialDirectory = InitialDirectory
            };
            if (UseDescriptionForTitle)
                dialog.Title = Description;

            bool? result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
            if (result == true)
                m_selectedPath = dialog.FolderName;

            return result;
        }
    }
}
