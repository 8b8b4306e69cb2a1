/*
 * Wraps a cloud project as a list entry and builds ProjectInfo from the project's metadata instead
 * of a file, so FilePath stays null and LoadData is not run. IsOffline switches the keep-offline
 * state in CloudProjectsManager on a background task. Progress shows through OperationInProgress,
 * and the previous value comes back when the manager returns false. Opening loads the project from
 * the cloud by its id.
 */
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Diagnostics.Logging;
using System;
using Caliburn.Micro;
using System.Threading.Tasks;

namespace Armonia.UI.ViewModels.TemplateRecent
{
    public class CloudProject : BasePaw
    {
        private readonly Guid m_id;
        private bool m_isOffline;
        private bool m_operationInProgress;

        #region Properties
        /// <summary>
        /// Is the cloud project shared with another user?
        /// </summary>
        public bool IsCloudShared { get; set; }
        public bool IsUniversoEnabled { get; set; }
        public bool OperationInProgress { get { return m_operationInProgress; } set { if (m_operationInProgress == value) return; m_operationInProgress = value; OnPropertyChanged(nameof(OperationInProgress)); } }
        /// <summary>
        /// The field changes and notifies at once, and the manager call follows in the background.
        /// If that call returns false, the field is set to the opposite of the requested value and
        /// the change is raised again.
        /// </summary>
        public bool IsOffline { get { return m_isOffline; } set { if (m_isOffline == value) return; m_isOffline = value; OnPropertyChanged(nameof(IsOffline)); Task.Factory.StartNew(async () => { OperationInProgress = true; bool result; if (value) result = await CloudProjectsManager.Istance.KeepOffline(m_id); else result = await CloudProjectsManager.Istance.ClearKeepOffline(m_id); OperationInProgress = false; if (!result) { m_isOffline = !value; OnPropertyChanged(nameof(IsOffline)); } }); } }
        /// <summary>
        /// The entry can be opened when it is kept offline or when the manager reports being
        /// online. RefreshCanBeOpened re-raises this property because neither input raises a change
        /// for it on this object.
        /// </summary>
        public override bool CanBeOpened => (m_isOffline || CloudProjectsManager.Istance.IsOnline);

        #endregion

        #region Constructors
        public CloudProject(Project project)
        {
            FileName = project.Name;
            DisplayTime = project.LastModifiedDateTime;
            ClearSystemByDefault = true;

            ProjectInfo = new AudioSystemInfoStatus
            {
                IsCloudProject = true,
                IsInstallationMode = project.IsInstallationMode,
                ProjectId = project.ID.ToString(),
                SystemName = project.Name
            };

            m_id = project.ID;
            m_isOffline = project.IsOffline;
            // An entry counts as shared when it has more than one collaborator: a count of 2 gives
            // true and a count of 1 gives false.
            IsCloudShared = (project.Collaborators.Count > 1);
            IsUniversoEnabled = project.IsUniversoEnabled;
        }
        #endregion

        #region Public Methods
        public override void Open(bool clearAudioSystemBeforeLoad)
        {
            Task.Factory.StartNew(() =>
            {
                var audioSystemManager = Caliburn.Micro.IoC.Get<IAudioSystemManagementService>();
                audioSystemManager.LoadAudioSystemFromCloud(m_id);
            });
        }
        public void RefreshCanBeOpened()
        {
            OnPropertyChanged(nameof(CanBeOpened));
        }
        #endregion
    }
}
