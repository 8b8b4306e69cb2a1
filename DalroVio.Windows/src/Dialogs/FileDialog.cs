using System;
using System.Windows;

namespace DalroVio.Windows.Dialogs
{
    /// <summary>
    /// A file picker the program sets up, shows and reads back: the settings are handed to the
    /// system dialog when it is shown, and the chosen file names (and filter) are read back from it
    /// when the user confirms.
    /// </summary>
    public abstract class FileDialog
    {
        private string[] m_fileNames = Array.Empty<string>();
        private string m_fileName = string.Empty;

        public bool AddExtension { get; set; } = true;

        public string DefaultExt { get; set; } = string.Empty;

        /// <summary>
        /// The file the dialog starts from; after a confirmed dialog, the first file chosen.
        /// </summary>
        public string FileName
        {
            get => m_fileName;
            set
            {
                m_fileName = value ?? string.Empty;
                m_fileNames = m_fileName.Length == 0 ? Array.Empty<string>() : new[] { m_fileName };
            }
        }

        /// <summary>
        /// Every file chosen in the last confirmed dialog.
        /// </summary>
        public string[] FileNames => (string[])m_fileNames.Clone();

        /// <summary>
        /// Pairs of description and pattern, all separated by '|' ("Text file|*.txt|XML file|*.xml").
        /// </summary>
        public string Filter { get; set; } = string.Empty;

        /// <summary>
        /// The 1-based index of the filter shown; after the dialog, the one the user left selected.
        /// </summary>
        public int FilterIndex { get; set; } = 1;

        public string InitialDirectory { get; set; } = string.Empty;

        public string Title { get; set; } = string.Empty;

        public bool? ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// Shows the dialog modal to <paramref name="owner"/> (or to the active window when null):
        /// true when the user confirmed a choice.
        /// </summary>
        public bool? ShowDialog(Window owner)
        {
            Microsoft.Win32.FileDialog dialog = CreateDialog();
            dialog.AddExtension = AddExtension;
            dialog.DefaultExt = DefaultExt;
            dialog.FileName = FileName;
            dialog.Filter = Filter;
            dialog.FilterIndex = FilterIndex;
            dialog.InitialDirectory = InitialDirectory;
            dialog.Title = Title;

            bool? result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();

            FilterIndex = dialog.FilterIndex;
            if (result == true)
            {
                m_fileName = dialog.FileName;
                m_fileNames = dialog.FileNames;
            }

            return result;
        }

        /// <summary>
        /// The system dialog of this kind, with the settings proper to the kind applied.
        /// </summary>
        protected abstract Microsoft.Win32.FileDialog CreateDialog();
    }
}
