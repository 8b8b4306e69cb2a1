/*
 * Backs a dialog that lists a project's saved versions and either restores one or saves the
 * current state as a new named version. UpdateActiveProject is the central rebuild: it resolves
 * the current project from the project-info provider, merges its cloud versions with local
 * autosave files, applies the user and autosave filters, wraps each version and wires the
 * wrappers' events back into hint-text and named-count updates. Rebuilds are triggered by
 * project-id changes, cloud synchronization (only while the screen is active), filter changes,
 * wrapper deletions and SetStart. While active, a timer also requests a cloud structure refresh
 * every 61 seconds.
 */
using Armonia.UI.Notifications;
using Armonia.UI.VersionsBox;
using DalroVio.ComponentModel;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Entities.Enums;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM.Windows;
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.OAuth.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using Path = System.IO.Path;

using Caliburn.Micro;
using Armonia.UI.ViewModels.Localization;

namespace Armonia.UI.ViewModels.ProjectVersions
{
    [Export(typeof(IProjectVersionsBox))]
    public class ProjectVersionsViewModel : LocalizableScreen, IProjectVersionsBox
    {
        #region Constants

        /// <summary>
        /// Limit on named versions; it only switches the hint text shown in new-version mode, it
        /// does not block SaveNew.
        /// </summary>
        public const int NAMED_MAX = 20;

        #endregion Constants

        #region Fields

        private readonly IAudioSystemManagementService m_audioSystemManagementService;
        private readonly IProvideProjectInfos m_provideProjectInfos;
        /// <summary>
        /// Starts stopped; OnActivate fires it immediately and then every 61000 ms, and
        /// OnDeactivate stops it. Its callback runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private readonly Timer m_refreshTrigger;
        private Project m_activeProject;
        /// <summary>
        /// Replaced as a whole list on each rebuild rather than edited in place, so the setter's
        /// reference check always raises a change notification.
        /// </summary>
        private List<ProjectVersionWrapper> m_availableVersions;
        private string m_hintText;
        private bool m_isFilterOpened;
        private bool m_isShowAllUsers = true;
        private bool m_isShowAutosaves = true;
        /// <summary>
        /// Counts named versions; the hint text compares it against NAMED_MAX.
        /// </summary>
        private int m_namedCount;
        private string m_newVersionName;
        private ProjectVersionWrapper m_selectedVersion;

        #endregion Fields

        #region Properties

        public ProjectVersionsBoxReturn Result { get; }

        public Project ActiveProject
        {
            get
            {
                return m_activeProject;
            }
            set
            {
                if (m_activeProject == value)
                    return;

                m_activeProject = value;
                NotifyOfPropertyChange(nameof(ActiveProject));
            }
        }

        public List<ProjectVersionWrapper> AvailableVersions
        {
            get
            {
                return m_availableVersions;
            }
            private set
            {
                if (m_availableVersions == value)
                    return;

                m_availableVersions = value;
                NotifyOfPropertyChange(nameof(AvailableVersions));
            }
        }

        public string HintText
        {
            get
            {
                return m_hintText;
            }
            set
            {
                if (m_hintText == value)
                    return;

                m_hintText = value;
                NotifyOfPropertyChange(nameof(HintText));
            }
        }

        public bool IsFilterOpened
        {
            get
            {
                return m_isFilterOpened;
            }
            set
            {
                if (m_isFilterOpened == value)
                    return;

                m_isFilterOpened = value;
                NotifyOfPropertyChange(nameof(IsFilterOpened));
            }
        }

        /// <summary>
        /// Chosen by SetStart; selects between the save-new and restore modes for hint text and
        /// selection.
        /// </summary>
        public bool IsNewVersion { get; private set; }

        public bool IsShowAllUsers
        {
            get
            {
                return m_isShowAllUsers;
            }
            private set
            {
                if (m_isShowAllUsers == value)
                    return;

                m_isShowAllUsers = value;
                NotifyOfPropertyChange(nameof(IsShowAllUsers));
            }
        }

        public bool IsShowAutosaves
        {
            get
            {
                return m_isShowAutosaves;
            }
            private set
            {
                if (m_isShowAutosaves == value)
                    return;

                m_isShowAutosaves = value;
                NotifyOfPropertyChange(nameof(IsShowAutosaves));
            }
        }

        public int NamedCount
        {
            get
            {
                return m_namedCount;
            }
            set
            {
                if (m_namedCount == value)
                    return;

                m_namedCount = value;
                NotifyOfPropertyChange(nameof(NamedCount));
            }
        }

        public string NewVersionName
        {
            get { return m_newVersionName; }
            set
            {
                if (m_newVersionName == value)
                    return;

                m_newVersionName = value;
                NotifyOfPropertyChange(nameof(NewVersionName));
            }
        }

        public ProjectVersionWrapper SelectedVersion
        {
            get
            {
                return m_selectedVersion;
            }
            set
            {
                if (m_selectedVersion == value)
                    return;

                m_selectedVersion = value;
                NotifyOfPropertyChange(nameof(SelectedVersion));
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Provider events are subscribed for the object's whole lifetime, while the cloud
        /// Synchronized event is subscribed only between activation and deactivation. The
        /// Timer(callback) constructor leaves the timer disabled until Change is called.
        /// </summary>
        [ImportingConstructor]
        public ProjectVersionsViewModel(IProvideProjectInfos provideProjectInfos, IAudioSystemManagementService audioSystemManagementService)
        {
            Result = new ProjectVersionsBoxReturn();

            m_audioSystemManagementService = audioSystemManagementService;
            m_provideProjectInfos = provideProjectInfos;
            m_provideProjectInfos.ProjectVersionIdChanged += InfoProvider_ProjectVersionIdChanged;
            m_provideProjectInfos.ProjectIdChanged += InfoProvider_ProjectIdChanged;

            m_refreshTrigger = new Timer(_ => CloudProjectsManager.Istance.LazyRefreshStructure());
        }

        # endregion Constructors

        # region Event Handlers

        private void CloudProjectsManager_Synchronized(object sender, EventArgs e)
        {
            UpdateActiveProject();
        }

        private void InfoProvider_ProjectIdChanged(object sender, ValueChangedEventArgs<Guid> e)
        {
            UpdateActiveProject();
        }

        /// <summary>
        /// A version-id change keeps the same Project reference, so reassigning ActiveProject would
        /// be skipped by its equality check; the notification is raised directly so bindings
        /// re-read it.
        /// </summary>
        private void InfoProvider_ProjectVersionIdChanged(object sender, ValueChangedEventArgs<Guid> e)
        {
            NotifyOfPropertyChange(nameof(ActiveProject));
        }

        /// <summary>
        /// A deleted version invalidates the list, so the whole set of wrappers is rebuilt.
        /// </summary>
        private void ProjectVersionWrapper_FullyDeleted(object sender, EventArgs e)
        {
            UpdateActiveProject();
        }

        /// <summary>
        /// Only renaming and naming changes matter here; a rename toggles the hint text, while a
        /// name change alters the named count, which in turn refreshes the hint.
        /// </summary>
        private void ProjectVersionWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ProjectVersionWrapper.IsRenaming):
                    UpdateHintText();
                    break;
                case nameof(ProjectVersionWrapper.IsNamed):
                    UpdateNamedCount();
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Exported to MEF as a CreateProjectVersionsBox delegate, so importers can request a box
        /// on demand; resolution goes through Caliburn's IoC container.
        /// </summary>
        [Export(typeof(CreateProjectVersionsBox))]
        private static IProjectVersionsBox createProjectVersionsBox()
        {
            return IoC.Get<IProjectVersionsBox>();
        }

        /// <summary>
        /// Lazy iterator, so the directory check and file scan run only when UpdateActiveProject
        /// enumerates the merged sequence. The folder is AutoSavesDirectory joined with the project
        /// GUID in "N" form (32 hex digits, no hyphens).
        /// </summary>
        private IEnumerable<ProjectVersion> getAutosaves(Guid projectGuid)
        {
            // Are there auto saved versions? (check if the folder exists)
            string projectAutoSaveFolder = Path.Combine(m_audioSystemManagementService.AutoSavesDirectory, projectGuid.ToString("N"));
            if (!System.IO.Directory.Exists(projectAutoSaveFolder))
                yield break;

            // Only top-level .paw4 files are scanned; a file whose status info cannot be extracted
            // is skipped silently.
            foreach (FileInfo autoSaveInfo in DalroVio.IO.Directory.GetFileInfos(projectAutoSaveFolder, "*.paw4", SearchOption.TopDirectoryOnly))
            {
                // The file's creation time serves as both dates, the name is always "Autosave",
                // and the version id falls back to Guid.Empty when the stored id does not parse.
                if (AudioSystemV4Helper.ExtractAudioSystemInfoStatus(autoSaveInfo.FullName, out var audioSystemInfo))
                {
                    yield return new ProjectVersion
                    {
                        Creation = autoSaveInfo.CreationTime,
                        LastModifiedDateTime = autoSaveInfo.CreationTime,
                        FilePath = autoSaveInfo.FullName,
                        FileFormat = ProjectVersionFileFormat.LocalProject,
                        ID = Guid.TryParse(audioSystemInfo.ProjectVersionId, out var projectVersionId) ? projectVersionId : Guid.Empty,
                        IsAutoSave = true,
                        Name = "Autosave"
                    };
                }
            }
        }
        #endregion Event Handlers

        #region Methods

        protected override void OnActivate()
        {
            base.OnActivate();

            CloudProjectsManager.Istance.Synchronized += CloudProjectsManager_Synchronized;
            // Due time 0 triggers an immediate refresh on activation, then repeats with a
            // 61-second period.
            m_refreshTrigger.Change(0, 61000);
        }

        protected override void OnDeactivate(bool close)
        {
            CloudProjectsManager.Istance.Synchronized -= CloudProjectsManager_Synchronized;
            // A due time and period of -1 (Timeout.Infinite) disable the timer without disposing
            // it, so a later activation can restart it.
            m_refreshTrigger.Change(-1, -1);

            base.OnDeactivate(close);
        }

        public void OpenSelected()
        {
            // Both values are copied into locals here, and the load callbacks capture those
            // locals, so they stay valid even if the properties change or the dialog closes before
            // loading finishes.
            if (SelectedVersion is not ProjectVersionWrapper selectedVersion || ActiveProject is not Project activeProject)
                return;

            if (selectedVersion.Version.IsAutoSave)
            {
                // Autosaves load from the local file while keeping the current system path. After
                // a successful load, the active cloud project's metadata and contact fields are
                // written back onto the service, overriding whatever the autosave file carried.
                m_audioSystemManagementService.LoadAudioSystemStatus(selectedVersion.Version.FilePath, new LoadAudioSystemOptions { KeepActualSystemPath = true, OnLoadCompleted = (result =>
                {
                    if (!result)
                        return;
                    m_audioSystemManagementService.ProjectCompany = activeProject.Company;
                    m_audioSystemManagementService.ProjectLocation = activeProject.Location;
                    m_audioSystemManagementService.ProjectLatLon = activeProject.LatLon;
                    m_audioSystemManagementService.ProjectName = activeProject.Name;
                    m_audioSystemManagementService.ProjectNotes = activeProject.Notes;
                    m_audioSystemManagementService.ContactCompany = activeProject.ContactCompany;
                    m_audioSystemManagementService.ContactEmail = activeProject.ContactEmail;
                    m_audioSystemManagementService.ContactName = activeProject.ContactName;
                    m_audioSystemManagementService.ContactPhone = activeProject.ContactPhone;
                    var title = LocalizationManager.GetResource<string>(TextKeysArmoniaVm.VersionRestored);
                    // The name is always included for autosaves, giving e.g. "Autosave - "
                    // followed by the general date/time format.
                    var message = $"{selectedVersion.Version.Name} - {selectedVersion.Version.LastModifiedDateTime:g}";
                    IoC.Get<INotificationCenter>().ShowNotification(title, message, NotificationType.Positive);
                })
                });
            }
            else
            {
                // Cloud versions load by project id and version id. Here the notification shows
                // the name only when the wrapper reports it as named; otherwise only the date is
                // shown.
                m_audioSystemManagementService.LoadAudioSystemFromCloud(activeProject.ID, selectedVersion.Version.ID, new LoadAudioSystemOptions { OnLoadCompleted = (result =>
                {
                    if (!result)
                        return;
                    var title = LocalizationManager.GetResource<string>(TextKeysArmoniaVm.VersionRestored);
                    var message = $"{(selectedVersion.IsNamed ? selectedVersion.Version.Name + " - " : "")}{selectedVersion.Version.LastModifiedDateTime:g}";
                    IoC.Get<INotificationCenter>().ShowNotification(title, message, NotificationType.Positive);
                })
                });
            }


            // Closes right away without waiting for either load; success is reported only through
            // the completion callback, and a failed load shows nothing.
            base.TryClose();
        }

        public void SaveNew()
        {
            // Null, empty and whitespace-only names are ignored, and the dialog stays open.
            if (string.IsNullOrWhiteSpace(NewVersionName))
                return;

            // The asynchronous save is not awaited, so the dialog closes before the save
            // completes. The options force a cloud save under a new version id.
            m_audioSystemManagementService.SaveAudioSystemStatusAsync(null, new SaveAudioSystemOptions { ChangeVersionId = true, ForceLocation = SaveAudioSystemOptions.Location.Cloud, NewVersionName = NewVersionName });

            base.TryClose();
        }

        /// <summary>
        /// In new-version mode the list is display-only and clicks do not change the selection.
        /// </summary>
        public void Select(ProjectVersionWrapper version)
        {
            if (IsNewVersion)
                return;

            SelectedVersion = version;
        }

        /// <summary>
        /// Each filter change closes the filter popup and rebuilds the list from scratch.
        /// </summary>
        public void ShowAllUsers(bool val)
        {
            IsShowAllUsers = val;
            IsFilterOpened = false;
            UpdateActiveProject();
        }

        public void ShowAutosaves()
        {
            IsShowAutosaves = !IsShowAutosaves;
            IsFilterOpened = false;
            UpdateActiveProject();
        }

        /// <summary>
        /// Runs as a full rebuild: resolve the project, detach the old wrappers, build new filtered
        /// wrappers, recount named versions, keep or clear the selection, and refresh the hint
        /// text.
        /// </summary>
        public void UpdateActiveProject()
        {
            Guid projectGuid = m_provideProjectInfos.ProjectId;
            // An empty project id, or an id not found in the cloud tree, leaves ActiveProject
            // null.
            ActiveProject = (projectGuid == Guid.Empty ? null : CloudProjectsManager.Istance.RootFolder.Find<Project>(projectGuid));

            // UnSubscribe both events
            if (AvailableVersions != null)
            {
                // Old wrappers are detached before new ones are created, so discarded wrappers no
                // longer raise handlers on this view model.
                foreach (ProjectVersionWrapper version in AvailableVersions)
                {
                    version.PropertyChanged -= ProjectVersionWrapper_PropertyChanged;
                    version.FullyDeleted -= ProjectVersionWrapper_FullyDeleted;
                }
            }

            // A list is built for any non-cloud project, even without a cloud Project (then only
            // autosaves appear). A cloud project that cannot be resolved gets a null list instead.
            if (ActiveProject != null || !m_provideProjectInfos.IsCloudProject)
            {
                IEnumerable<ProjectVersion> versionsToAdd = ActiveProject?.Versions ?? Enumerable.Empty<ProjectVersion>();

                if (!IsShowAllUsers)
                {
                    // If no user is logged in or the id does not parse as a GUID, the filter is
                    // skipped and all users' versions remain.
                    if (Guid.TryParse(IoC.Get<ILoginManager>().LoggedUserInfo?.Id, out var myUserId))
                        versionsToAdd = versionsToAdd.Where(x => x.LastModifiedUserId == myUserId);
                }

                // Also add autosave versions
                if (IsShowAutosaves || !m_provideProjectInfos.IsCloudProject)
                    versionsToAdd = versionsToAdd.Merge(getAutosaves(projectGuid));

                // New wrappers are created on every rebuild, so per-wrapper UI state such as
                // renaming is not carried over.
                var versionsWrapList = new List<ProjectVersionWrapper>();
                foreach (var version in versionsToAdd)
                {
                    var versionWrap = new ProjectVersionWrapper(version);
                    versionsWrapList.Add(versionWrap);

                    // Subscribe rename and delete events
                    versionWrap.PropertyChanged += ProjectVersionWrapper_PropertyChanged;
                    versionWrap.FullyDeleted += ProjectVersionWrapper_FullyDeleted;
                }

                AvailableVersions = versionsWrapList;

                // This counts over the project's unfiltered cloud versions via CheckIsNamed.
                // UpdateNamedCount instead counts the IsNamed flag across the filtered wrappers,
                // so the two can differ when a filter is active.
                NamedCount = ActiveProject?.Versions.Count(ProjectVersionWrapper.CheckIsNamed) ?? 0;

                // Reset version selection

                if (SelectedVersion != null && AvailableVersions.All(x => x.Version.ID != SelectedVersion.Version.ID))
                {
                    // The selection is matched by version id rather than by wrapper reference,
                    // because every rebuild creates new wrappers. It is cleared only when no
                    // listed version shares its id.
                    SelectedVersion = null;
                }
            }
            else
            {
                AvailableVersions = null;
            }

            // The named count has changed, update the hint text
            UpdateHintText();
        }

        /// <summary>
        /// Four outcomes: in new-version mode, either a max-reached or a give-name hint depending
        /// on NamedCount versus NAMED_MAX (20 named gives max-reached, 19 gives give-name);
        /// otherwise a renaming hint while any wrapper is renaming, or else a select-to-restore
        /// hint.
        /// </summary>
        public void UpdateHintText()
        {
            string text;

            if (IsNewVersion)
            {
                if (NamedCount >= NAMED_MAX)
                    text = LocalizationManager.GetResource<string>(TextKeysArmoniaVm.MaxNamedVersionReached);
                else
                    text = LocalizationManager.GetResource<string>(TextKeysArmoniaVm.GiveNameToNewVersion);
            }
            else
            {
                // A null list counts as no renaming, since the comparison with true treats null as
                // false.
                if (AvailableVersions?.Any(x => x.IsRenaming) == true)
                    text = LocalizationManager.GetResource<string>(TextKeysArmoniaVm.RenamingVersion);
                else
                    text = LocalizationManager.GetResource<string>(TextKeysArmoniaVm.SelectVersionToRestore);
            }
            HintText = text;
        }

        public void UpdateNamedCount()
        {
            // Reads the list once into a local so the null check and the count use the same list.
            var versionsList = AvailableVersions;

            // Count the number of named files
            NamedCount = versionsList?.Count(x => x.IsNamed) ?? 0;

            UpdateHintText();
        }

        /// <summary>
        /// IsNewVersion is set before UpdateActiveProject so that the rebuild's final hint-text
        /// update picks the correct mode; the name and selection are cleared so each opening starts
        /// empty.
        /// </summary>
        public void SetStart(bool newVersion = false)
        {
            IsNewVersion = newVersion;
            NewVersionName = string.Empty;
            SelectedVersion = null;
            UpdateActiveProject();
        }

        #endregion Methods
    }
}
