using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Audio.Projects.Cloud.Models;

namespace Armonia.UI.ViewModels.ProjectVersions
{
    /// <summary>
    /// One entry of the versions box: the project version, whether it carries a name the user gave it,
    /// and the renaming state that the box's hint follows.
    /// </summary>
    public class ProjectVersionWrapper : PropertyChangedBase
    {
        #region Fields

        private bool m_isRenaming;

        #endregion Fields

        #region Events

        /// <summary>
        /// Raised once the version is deleted from the cloud
        /// </summary>
        public event EventHandler FullyDeleted;

        #endregion Events

        #region Properties

        public ProjectVersion Version { get; }

        public bool IsNamed
        {
            get { return CheckIsNamed(Version); }
        }

        public bool IsRenaming
        {
            get
            {
                return m_isRenaming;
            }
            set
            {
                if (m_isRenaming == value)
                    return;

                m_isRenaming = value;
                NotifyOfPropertyChange(nameof(IsRenaming));
            }
        }

        #endregion Properties

        public ProjectVersionWrapper(ProjectVersion version)
        {
            Version = version;
        }

        #region Methods

        /// <summary>
        /// A version is named when the user gave it a name: auto-saves and versions saved without a name are not.
        /// </summary>
        public static bool CheckIsNamed(ProjectVersion version)
        {
            return !version.IsAutoSave && !string.IsNullOrWhiteSpace(version.Name);
        }

        /// <summary>
        /// Deletes the version from the cloud; <see cref="FullyDeleted"/> follows when the server removed it.
        /// </summary>
        public async Task Delete()
        {
            if (await CloudProjectsManager.Istance.DeleteVersion(Version))
                FullyDeleted?.Invoke(this, EventArgs.Empty);
        }

        #endregion Methods
    }
}
