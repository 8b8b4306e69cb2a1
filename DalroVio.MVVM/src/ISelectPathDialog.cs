using Caliburn.Micro;
using DalroVio.MVVM.SelectPathDialog;

namespace DalroVio.MVVM
{
    /// <summary>
    /// The view model of a dialog that chooses one or more files, a file to save or a folder: the window manager shows
    /// the system dialog for <see cref="Mode"/> (titled by the display name, filtered by <see cref="Filter"/>) and hands
    /// the chosen paths back through <see cref="SetResult"/>.
    /// </summary>
    public interface ISelectPathDialog : IHaveDisplayName
    {
        /// <summary>
        /// Null until the dialog was shown; then true when at least one path was chosen.
        /// </summary>
        bool? Result { get; }

        SelectPathDialogMode Mode { get; }

        string[] SelectedPaths { get; set; }

        string SelectedPath { get; set; }

        string Filter { get; set; }

        int FilterIndex { get; set; }

        void SetResult(params string[] paths);
    }

    /// <summary>
    /// Makes the select-path dialog view model for a mode, a title (null: the mode's default) and a filter.
    /// </summary>
    public delegate ISelectPathDialog CreateSelectPathDialog(SelectPathDialogMode mode, string title, string filter);
}
