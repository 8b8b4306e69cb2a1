#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

#endregion

namespace DalroVio.Audio.Extensions.EQCurves.Model
{
    /// <summary>
    /// A folder of the curve library with the items it contains and its saved UI state.
    /// </summary>
    public class FolderListItem : BaseListItem
    {
        #region private members

        private const string FULL_NAME_KEY = "FullName";
        private const string INHERIT_NAME_KEY = "InheritName";
        private const string IS_FOLDER_OPENED_KEY = "IsFolderOpened";

        private bool m_inheritName;
        private bool m_isFolderOpened;

        #endregion

        #region BaseListItem members

        /// <summary>
        /// The folder name; setting it renames the folder on disk.
        /// </summary>
        public override string Name
        {
            get { return FolderInfo.Name; }

            set
            {
                if (value == FolderInfo.Name) return;

                FolderInfo.MoveTo(Path.Combine(FolderInfo.Parent.FullName, value));
                OnPropertyChanged("Name");
            }
        }

        #endregion

        /// <summary>
        /// The folder on disk.
        /// </summary>
        public DirectoryInfo FolderInfo { get; private set; }

        /// <summary>
        /// The folders and curves inside this folder.
        /// </summary>
        public ObservableCollection<BaseListItem> SubItems { get; private set; }

        public bool InheritName
        {
            get { return m_inheritName; }

            set
            {
                if (m_inheritName == value) return;

                m_inheritName = value;
                OnPropertyChanged("InheritName");
            }
        }

        /// <summary>
        /// Whether the folder is expanded in the list.
        /// </summary>
        public bool IsFolderOpened
        {
            get { return m_isFolderOpened; }

            set
            {
                if (m_isFolderOpened == value) return;

                m_isFolderOpened = value;
                OnPropertyChanged("IsFolderOpened");
            }
        }

        /// <summary>
        /// Restores a folder from the values saved by <see cref="ToDictionary"/>; a missing or
        /// unreadable flag reads as false.
        /// </summary>
        public FolderListItem(IDictionary<string, string> values)
        {
            SubItems = new ObservableCollection<BaseListItem>();
            FolderInfo = new DirectoryInfo(values[FULL_NAME_KEY]);
            m_inheritName = values.TryGetValue(INHERIT_NAME_KEY, out string inheritName) && bool.TryParse(inheritName, out bool inherit) && inherit;
            m_isFolderOpened = values.TryGetValue(IS_FOLDER_OPENED_KEY, out string opened) && bool.TryParse(opened, out bool isOpened) && isOpened;
        }

        /// <summary>
        /// The values saved in the plugin configuration for this folder.
        /// </summary>
        public Dictionary<string, string> ToDictionary()
        {
            return new Dictionary<string, string>
            {
                { FULL_NAME_KEY, FolderInfo.FullName },
                { INHERIT_NAME_KEY, InheritName.ToString() },
                { IS_FOLDER_OPENED_KEY, IsFolderOpened.ToString() }
            };
        }

        #region Disposable Members

        protected override void DisposeManagedResources()
        {
            foreach (BaseListItem item in SubItems)
            {
                item.Dispose();
            }
            SubItems.Clear();
            base.DisposeManagedResources();
        }

        #endregion
    }
}
