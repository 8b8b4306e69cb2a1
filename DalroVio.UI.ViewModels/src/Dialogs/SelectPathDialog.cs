/*
 * Holds the state of a file or directory chooser: a mode, a title, a filter and the chosen paths,
 * with a change notification for each. A MEF-exported factory builds instances. Whatever shows the
 * dialog reports back through the explicit SetResult, which stores the paths and sets Result from
 * whether any were given. SelectedPaths and SelectedPath read the same array, so setting either
 * notifies both.
 */
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows;
using Caliburn.Micro;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DalroVio.UI.ViewModels.Dialogs
{
    /// <summary>
    /// Defines a basic implementation of a dialog box to choose a file or directory.
    /// </summary>
    public class SelectPathDialog : LocalizableChild, ISelectPathDialog
    {
        #region - MEF -

        /// <summary>
        /// Exported as a CreateSelectPathDialog delegate so composed code can ask for a dialog with
        /// a given mode, title and filter without naming this class.
        /// </summary>
        [System.ComponentModel.Composition.Export(typeof(CreateSelectPathDialog))]
        public static ISelectPathDialog CreateSelectPathDialog(SelectPathDialogMode mode, String title, String filter)
        {
            return new SelectPathDialog(mode) { DisplayName = title, Filter = filter };
        }

        #endregion

        #region - Fields -

        private String m_Filter = default(String);
        private Int32 m_FilterIndex = default(Int32);
        private String[] m_SelectedPaths = new String[] { };

        #endregion

        #region - ISelectPathDialog -

        public Nullable<Boolean> Result { get; private set; }

        public SelectPathDialogMode Mode { get; private set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public String[] SelectedPaths
        {
            // Returns a clone so callers cannot change the stored paths through the returned
            // array.
            get { return (String[])m_SelectedPaths.Clone(); }
            set { SetSelectedPaths(value); }
        }
        public String SelectedPath
        {
            // The first stored path, or null when none is stored.
            get { return m_SelectedPaths.FirstOrDefault(); }
            set { SetSelectedPath(value); }
        }

        #endregion

        #region - ILocalized -

        public System.Globalization.CultureInfo Culture
        {
            get { return GetCurrentCulture(); }
        }

        #endregion

        #region - Constructor -

        public SelectPathDialog(SelectPathDialogMode mode) : base()
        {
            this.Mode = mode;
            this.Filter = String.Empty;
            this.m_SelectedPaths = new Object[] {}.OfType<String>().ToArray();
        }

        #endregion

        #region - Methods -

        void ISelectPathDialog.SetResult(params String[] paths)
        {
            SetSelectedPaths(paths);
            // True when at least one path was given and false for none or null, e.g. SetResult()
            // gives false and SetResult("a") gives true, so Result is never null after this call.
            Result = m_SelectedPaths.Any();
            NotifyOfPropertyChange(() => Result);
        }
        private void SetSelectedPaths(String[] values)
        {
            // Null is stored as an empty array so the getters never work on null.
            m_SelectedPaths = values ?? new String[] { };
            NotifyOfPropertyChange(() => SelectedPaths);
            NotifyOfPropertyChange(() => SelectedPath);
        }
        private void SetSelectedPath(String value)
        {
            // A null or empty string clears the selection; otherwise the value becomes the only
            // path.
            SetSelectedPaths(String.IsNullOrEmpty(value) ? new String[] { } : new String[] { value });
        }

        protected override void OnCultureChanged(
            System.Globalization.CultureInfo oldCulture,
            System.Globalization.CultureInfo newCulture)
        {
            base.OnCultureChanged(oldCulture, newCulture);
            // Culture is computed on each read, so it has to be announced whenever the culture
            // changes.
            NotifyOfPropertyChange(() => Culture);
        }

        #endregion

        #region - Filter -

        public String Filter
        {
            get { return m_Filter; }
            set { SetFilter(value); }
        }
        public Int32 FilterIndex
        {
            get { return m_FilterIndex; }
            set { SetFilterIndex(value); }
        }

        private void SetFilter(String value)
        {
            // Notifies only on a real change; String.Equals compares by value and accepts null on
            // either side.
            if (String.Equals(m_Filter, value) == false)
            {
                m_Filter = value;
                NotifyOfPropertyChange(() => Filter);
            }
        }
        private void SetFilterIndex(Int32 value)
        {
            if (m_FilterIndex != value)
            {
                m_FilterIndex = value;
                NotifyOfPropertyChange(() => FilterIndex);
            }
        }

        #endregion
    }
}
