/*
 * Keeps a local mirror of the user's cloud project tree and reconciles it with the cloud service
 * through CloudProjectsClient. One lazily created instance is initialized once, subscribes to
 * login and logout, and on each login rebuilds RootFolder, BinFolder, the shared-with-me folder
 * and the collaborator map in two passes. The first pass uses a snapshot file on disk. The second
 * uses the server tree, after Synch has uploaded locally modified offline versions and downloaded
 * newer server versions. Saving, moving, deleting, restoring and sharing call the service, then
 * either patch the tree and rewrite the snapshot or start a full refresh. Conflicts between local
 * and cloud versions go out through Desynchronized, and the result stored on each conflict entry
 * is read and applied once the event returns. SetLocalCloudPath must run before Init, because the
 * snapshot path and every cache path built here start from the static local folder path.
 */
using DalroVio.Audio.Entities.InstallSys.Interfaces;
using DalroVio.Audio.Entities.InstallSys.Models;
using DalroVio.Audio.Projects.Cloud.Common;
using DalroVio.Audio.Projects.Cloud.EventsArgs;
using DalroVio.Audio.Projects.Cloud.Extensions;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.Audio.Projects.Cloud.Models.Serializable;
using DalroVio.Audio.Projects.Enums;
using DalroVio.Audio.Projects.Extensions;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Enums;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM.Interfaces;
using DalroVio.PrivateSecurity;
using DalroVio.Utilities;
using DalroVio.WebSDK.CloudProjects;
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.CloudProjects.Models;
using DalroVio.WebSDK.CloudProjects.Models.Requests;
using DalroVio.WebSDK.CloudProjects.Models.Responses;
using DalroVio.WebSDK.OAuth.Interfaces;
using DalroVio.WebSDK.OAuth.Responses;
using File = System.IO.File;
using Path = System.IO.Path;
using Directory = DalroVio.IO.Directory;
using Folder = DalroVio.Audio.Projects.Cloud.Models.Folder;
using Project = DalroVio.Audio.Projects.Cloud.Models.Project;
using ProjectVersion = DalroVio.Audio.Projects.Cloud.Models.ProjectVersion;
using UserInfo = DalroVio.WebSDK.OAuth.Responses.UserInfo;

namespace DalroVio.Audio.Projects.Cloud
{
    public class CloudProjectsManager : PropertyChangedBase, IOnlineOfflineProvider, IProvideProjectCollaborators
    {
        #region Constants

        public const string CLOUD_FILE_EXTENSION_V1 = ".paw3";
        /// <summary>
        /// Synch's KeepBoth branch compares against this extension: a file ending in it gets its
        /// embedded version id rewritten by the V4 helper, and any other file by the V3 helper.
        /// </summary>
        public const string CLOUD_FILE_EXTENSION_V2 = ".paw4";
        /// <summary>
        /// Subfolder of the host's app data directory, set by SetLocalCloudPath. Each offline
        /// project gets a subfolder named by its id, holding one file per version named by the
        /// version id.
        /// </summary>
        public const string LOCAL_CLOUD_FOLDER_NAME = "CloudProjects";
        /// <summary>
        /// Holds the snapshot of RootFolder as UTF-8 JSON passed through Cypher, written by
        /// updateLocalCloudFolder and read back by loadLocalCloudFolder.
        /// </summary>
        public const string LOCAL_CLOUD_SYNC_FILE = "data.bin";
        /// <summary>
        /// GetProjectTypes returns these two values when the service gives back a null or empty
        /// list of verticals.
        /// </summary>
        public const string PROJECT_TYPE_INSTALLATION = "Installation";
        public const string PROJECT_TYPE_LIVE_SOUND = "Live Sound";

        #endregion

        #region Fields

        /// <summary>
        /// Lets Init run only once, so the login handlers are never subscribed twice.
        /// </summary>
        private static bool m_initialized;
        /// <summary>
        /// Backing field for Istance, created on first access.
        /// </summary>
        private static CloudProjectsManager m_istance;
        /// <summary>
        /// Static so that SetLocalCloudPath can set it before the instance exists; once it holds a
        /// non-blank value, a second set throws.
        /// </summary>
        private static string m_localCloudFolderPath;

        /// <summary>
        /// Set while Synch runs. A second Synch call during that time returns false, and the
        /// refresh that called it stops before applying the server tree.
        /// </summary>
        private static bool m_synching;

        /// <summary>
        /// Keyed by user id, holding the first share entry seen for each user. It is filled from
        /// the snapshot and then again from the server tree during a refresh.
        /// </summary>
        private readonly ThreadSafeDictionary<Guid, Collaborator> m_allCollaborators;
        /// <summary>
        /// With reference loops ignored, a back-reference met while serializing the tree is skipped
        /// instead of raising an error.
        /// </summary>
        private readonly Newtonsoft.Json.JsonSerializerSettings m_jsonSerializerSettings;
        /// <summary>
        /// Set on login and cleared on logout. GetCollaborators and GetMyRole check it to decide
        /// whether to ask the service or answer from the cache.
        /// </summary>
        private UserInfo m_currentUserInfo;
        private bool m_isOnline;
        /// <summary>
        /// Stamped in the refresh's finally block, so failed and offline refreshes count too.
        /// LazyRefreshStructure measures its 60 seconds from here.
        /// </summary>
        private DateTime m_lastRefresh;
        /// <summary>
        /// Built by Init from the local folder path, and null until Init runs.
        /// </summary>
        private string m_localCloudFolderSyncFilePath;
        /// <summary>
        /// Devices grouped by their site id. UpdateUniversoDevices replaces the whole map in one
        /// assignment.
        /// </summary>
        private IReadOnlyDictionary<Guid, IReadOnlyList<GetDeviceResponse>> m_universoDevices;

        #endregion

        #region Constructor

        /// <summary>
        /// Private, so instances come only from Istance. Starts with an empty device map, empty
        /// root and bin folders, and an empty collaborator map that is exposed read-only through
        /// AllCollaborators.
        /// </summary>
        private CloudProjectsManager()
        {
            UniversoDevices = new Dictionary<Guid, IReadOnlyList<GetDeviceResponse>>().AsReadOnly();
            RootFolder = new RootFolder();
            RootFolder.SetName("MyGarsalin Cloud", false);
            BinFolder = new BinFolder(null);
            m_allCollaborators = new ThreadSafeDictionary<Guid, Collaborator>();
            AllCollaborators = m_allCollaborators.AsReadOnly();
            m_jsonSerializerSettings = new Newtonsoft.Json.JsonSerializerSettings
            {
                ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Notifies only when the value really changes. Init sets it to true, and it is then
        /// updated by each tree fetch in a refresh, by CanOpenProject and by GetProjectFile.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return m_isOnline;
            }
            private set
            {
                if (m_isOnline == value)
                {
                    return;
                }

                m_isOnline = value;
                OnPropertyChanged(nameof(IsOnline));
            }
        }

        public IThreadSafeReadOnlyDictionary<Guid, Collaborator> AllCollaborators { get; }

        public BinFolder BinFolder { get; }

        /// <summary>
        /// True while refreshCloudTreeStructure runs. A refresh requested in that time returns at
        /// once and does not wait for the running one.
        /// </summary>
        public bool IsRefreshing { get; private set; }

        /// <summary>
        /// Single instance, created lazily on first access.
        /// </summary>
        public static CloudProjectsManager Istance => m_istance ?? (m_istance = new CloudProjectsManager());

        public RootFolder RootFolder { get; }

        /// <summary>
        /// Assigning the same reference does not notify. UpdateUniversoDevices always assigns a new
        /// dictionary, so each successful fetch notifies.
        /// </summary>
        public IReadOnlyDictionary<Guid, IReadOnlyList<GetDeviceResponse>> UniversoDevices
        {
            get => m_universoDevices;
            private set
            {
                if (m_universoDevices == value) return;
                m_universoDevices = value;
                OnPropertyChanged(nameof(UniversoDevices));
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Carries conflicts between a local and a cloud version. Synch and SaveVersion read each
        /// entry's Result right after invoking it, so handlers must decide synchronously.
        /// </summary>
        public event EventHandler<RefreshCloudDesyncEventArgs> Desynchronized;

        /// <summary>
        /// SaveVersion raises this on online success, on offline success and on most failures. The
        /// Discard and ignore outcomes of a save conflict return without raising it.
        /// </summary>
        public event EventHandler<ProjectVersionSaveResult> ProjectSaved;

        /// <summary>
        /// Raised once after the snapshot is shown and again after the server tree is applied. Only
        /// the first is raised when the server is unreachable, Synch returns false or no user id is
        /// available.
        /// </summary>
        public event EventHandler Synchronized;

        #endregion

        #region Methods

        /// <summary>
        /// Stores the user and starts a full refresh on a worker task without waiting for it to
        /// finish.
        /// </summary>
        private void CloudProjectsManager_LoginSucceded(object sender, UserInfo e)
        {
            m_currentUserInfo = e;
            Task.Factory.StartNew(RefreshCloudTreeStructure);
        }

        /// <summary>
        /// Forgets the user and empties the root and bin folders. The collaborator map and the
        /// snapshot file stay as they are.
        /// </summary>
        private void CloudProjectsManager_LogoutSucceded(object sender, EventArgs e)
        {
            m_currentUserInfo = null;
            RootFolder.ClearAll();
            BinFolder.ClearAll();
        }

        /// <summary>
        /// Uploads a version and changes nothing locally. Returns the service's version object, or
        /// null, which every caller checks.
        /// </summary>
        private async Task<DalroVio.WebSDK.CloudProjects.Models.ProjectVersion> forceUploadVersion(SaveVersionRequest request)
        {
            return await CloudProjectsClient.Istance.SaveVersions(request);
        }

        /// <summary>
        /// Uploads, then mirrors the result locally. It copies the file to destFilePath when that
        /// path differs from filePath, replaces any entry in projectState with the same version id
        /// by the returned version pointing at destFilePath, and copies the project metadata from
        /// the server response. When the upload returns null, no file or state is touched.
        /// </summary>
        private async Task<DalroVio.WebSDK.CloudProjects.Models.ProjectVersion> forceUploadVersion(SaveVersionRequest request, Project projectState,
            string filePath, string destFilePath)
        {
            DalroVio.WebSDK.CloudProjects.Models.ProjectVersion newVersion = await forceUploadVersion(request);
            if (newVersion == null)
            {
                return null;
            }

            // SaveVersion passes the user's working file and the cache path, so the cache gets a
            // copy. Synch passes the same path twice, so no copy is made.
            if (filePath != destFilePath)
            {
                Directory.Ensure(Path.GetDirectoryName(destFilePath));
                File.Copy(filePath, destFilePath, true);
            }

            if (projectState != null)
            {
                // Removing before adding keeps exactly one entry per version id, whether the
                // upload updated an existing version or created a new one.
                projectState.Versions.RemoveAll(v => v.ID == newVersion.Id);
                projectState.Versions.Add(new ProjectVersion(newVersion) { FilePath = destFilePath });

                projectState.LastModifiedDateTime = newVersion.Project.LastModifiedTime;
                projectState.Company = newVersion.Project.Company;
                projectState.ContactCompany = newVersion.Project.ContactCompany;
                projectState.ContactEmail = newVersion.Project.ContactEmail;
                projectState.ContactName = newVersion.Project.ContactName;
                projectState.ContactPhone = newVersion.Project.ContactPhone;
                projectState.IsInstallationMode = newVersion.Project.IsInstallationMode;
                projectState.Location = newVersion.Project.Location;
                projectState.LatLon = newVersion.Project.LatLon;
                projectState.Notes = newVersion.Project.Notes;
                projectState.VerticalMarket = newVersion.Project.VerticalMarket;
                projectState.Name = newVersion.Project.Name;
            }


            return newVersion;
        }

        /// <summary>
        /// Asks the service for the vertical market names, and falls back to the two built-in
        /// project types when it gets none.
        /// </summary>
        public async Task<List<string>> GetProjectTypes()
        {
            List<string> projTypes = await CloudProjectsClient.Istance.GetVerticals();

            if (projTypes?.Count > 0)
                return projTypes;

            return new List<string> { PROJECT_TYPE_INSTALLATION, PROJECT_TYPE_LIVE_SOUND };
        }

        /// <summary>
        /// Downloads a server version and returns a temp copy whose extension matches the version's
        /// file format.
        /// </summary>
        private static async Task<string> GetProjectVersionFile(DalroVio.WebSDK.CloudProjects.Models.ProjectVersion projectVersion)
        {
            return await getProjectVersionFileById(projectVersion.Id, projectVersion.VersionFileFormat);
        }

        /// <summary>
        /// Returns null when the download yields no path or when copying to the temp file fails. A
        /// unique temp name gives two downloads of the same version separate files; callers then
        /// either move the file into the cache or hand it out as is.
        /// </summary>
        private static async Task<string> getProjectVersionFileById(Guid projectVersionId, ProjectVersionFileFormat fileFormat)
        {
            string file = await CloudProjectsClient.Istance.DownloadVersion(projectVersionId);
            if (string.IsNullOrWhiteSpace(file))
            {
                return null;
            }

            string tempFile = TempManager.GetUniqueTempFileName(fileFormat.ToFileExtension());
            if (!DalroVio.IO.File.TryCopy(file, tempFile, true))
            {
                return null;
            }

            return tempFile;
        }

        /// <summary>
        /// Rebuilds the last written tree: it reads the snapshot through Cypher.Decrypt, parses the
        /// bytes as UTF-8 JSON and loads the result into a folder with no parent. A missing file, a
        /// failed decrypt or a null parse result each yield an empty folder, and a refresh then
        /// starts from nothing.
        /// </summary>
        private Folder loadLocalCloudFolder()
        {
            var toRet = new Folder(null);
            if (File.Exists(m_localCloudFolderSyncFilePath) && Cypher.Decrypt(m_localCloudFolderSyncFilePath, out byte[] data))
            {
                try
                {
                    FolderJson jsonFolder = Newtonsoft.Json.JsonConvert.DeserializeObject<FolderJson>(System.Text.Encoding.UTF8.GetString(data));
                    if (jsonFolder != null)
                    {
                        toRet.Load(jsonFolder, toRet);
                    }
                    return toRet;
                }
                catch (Exception)
                {
                    return toRet;
                }
            }

            return toRet;
        }

        /// <summary>
        /// Full rebuild in two phases. First the snapshot is shown at once: root and bin are
        /// cleared, the snapshot's top-level items go under RootFolder, collaborators are collected
        /// and Synchronized fires. Then the server tree is fetched while the device list loads,
        /// Synch reconciles offline copies, and fillStructure rebuilds root, bin and shared-with-me
        /// from the server tree. Expansion state, offline flags and cached file paths are carried
        /// over before the snapshot is rewritten. ignoreProjectId keeps one project out of Synch.
        /// </summary>
        private async Task refreshCloudTreeStructure(Guid? ignoreProjectId)
        {
            // A refresh already running takes precedence, and later callers return without waiting
            // for it.
            if (IsRefreshing)
            {
                return;
            }

            try
            {
                IsRefreshing = true;
                // Loaded from disk rather than taken from RootFolder, so offline flags and cached
                // file paths come from the last written snapshot.
                var oldFolder = loadLocalCloudFolder();
                var oldProjects = new Dictionary<Guid, Project>();
                foreach (Project x in oldFolder.GetAll<Project>())
                {
                    oldProjects[x.ID] = x;
                }

                // Ids of the folders expanded in the UI right now, collected before the clear so
                // that rebuilt folders can keep their expansion.
                var expandedFolders = RootFolder.GetAll<Folder>()
                .Merge(BinFolder.GetAll<Folder>())
                .Where(x => x.IsVisualExpanded)
                .Select(x => x.ID)
                .ToList();

                RootFolder.ClearAll();
                BinFolder.ClearAll();
                m_allCollaborators.Clear();
                // Expansion is also applied to the snapshot folders, because they stay on screen
                // until the server tree arrives.
                foreach (Folder x in oldFolder.GetAll<Folder>())
                {
                    if (expandedFolders.Contains(x.ID))
                    {
                        x.IsVisualExpanded = true;
                    }
                }

                // Only top-level items are added here; their children come along inside them.
                foreach (BaseItem x in oldFolder.Items)
                {
                    RootFolder.AddItem(x);
                }

                // Each user id is added once, using the collaborator entry from the first project
                // that lists that user.
                foreach (Project p in oldFolder.GetAll<Project>())
                {
                    foreach (Collaborator shareInfo in p.Collaborators.Where(shareInfo =>
                        !m_allCollaborators.ContainsKey(shareInfo.UserId)))
                    {
                        m_allCollaborators.Add(shareInfo.UserId, shareInfo);
                    }
                }

                Synchronized?.Invoke(this, EventArgs.Empty);

                // Started without waiting, so the device fetch overlaps the tree fetch. It is
                // awaited only once the tree has arrived.
                Task universoTask = UpdateUniversoDevices();
                FolderTree newFolder = await CloudProjectsClient.Istance.GetFoldersTree();
                // A null tree is the only offline signal here. The snapshot view stays on screen,
                // and m_lastRefresh is still stamped in finally.
                IsOnline = newFolder != null;
                if (!IsOnline)
                {
                    //cloud is unavailable
                    return;
                }

                await universoTask;
                // On false, the snapshot view stays in place and the snapshot file is not
                // rewritten.
                if (!await Synch(oldFolder, newFolder, ignoreProjectId))
                {
                    //synch failed (closed or unlogged) or there has been problems, not refreshing the structure
                    return;
                }

                // Without a parseable, non-empty user id, no project's share role can be found, so
                // the server tree is not applied.
                if (!Guid.TryParse(Utilities.PIoC.Get<ILoginManager>().LoggedUserInfo?.Id, out Guid myUserId) || myUserId == Guid.Empty)
                {
                    LogManager.WriteWarning("Cloud projects: no logged user id available, skipping the cloud tree refresh");
                    return;
                }

                // Cleared again because fillStructure refills it from the server's share entries,
                // which drops users known only from the snapshot.
                m_allCollaborators.Clear();
                // Copies one server folder level into destination, with its notifications paused
                // meanwhile. A folder that is deleted under a parent that is not goes to the bin.
                // A shared-tree folder under a parent outside any shared tree goes to
                // shared-with-me. Any other folder stays under its parent. The recursive call then
                // fills the folder wherever it was placed. Projects follow the same deleted rule,
                // and a project whose role is not Admin goes to shared-with-me.
                void fillStructure(FolderTree source, Folder destination)
                {
                    destination.PauseItemsNotification();
                    destination.ClearAll();
                    foreach (FolderTree folderTree in source.Folders)
                    {
                        var folder = new Folder(destination, folderTree.ActualFolder);
                        if (expandedFolders.Contains(folder.ID))
                        {
                            folder.IsVisualExpanded = true;
                        }

                        // Only the topmost deleted folder moves to the bin. Deleted folders below
                        // it see a deleted parent and stay inside it, so the whole subtree ends up
                        // in the bin together.
                        if (folder.IsDeleted && !destination.IsDeleted)
                        {
                            BinFolder.AddItem(folder);
                        }
                        else
                        {
                            if (folder.IsSharedTree && !destination.IsSharedTree)
                            {
                                RootFolder.SharedWithMe.AddItem(folder);
                            }
                            else
                            {
                                destination.AddItem(folder);
                            }
                        }

                        fillStructure(folderTree, folder);
                    }

                    foreach (ProjectTree projectTree in source.Projects)
                    {
                        // Inside a shared tree the role stays null. Such projects need no share
                        // entry for the current user and stay where the tree puts them.
                        SharedRole? role = null;
                        if (!destination.IsSharedTree)
                        {
                            // Example: if a project lists shares for users A and B and B is logged
                            // in, B's entry gives the role. If no entry matches, the project is
                            // left out of the rebuilt tree and a warning is logged.
                            ShareInfo shareInfo = projectTree.ShareInfos?.FirstOrDefault(x => hasProj(x, myUserId));

                            if (shareInfo == null)
                            {
                                LogManager.WriteWarning(
                                    $"Cloud projects: no share info for the logged user on project '{projectTree.ActualProject?.Id}', the project is skipped");
                                continue;
                            }
 
                            role = shareInfo.Role;
                        }

                        var project = new Project(destination, projectTree.ActualProject);
                        List<ProjectVersion> oldVersions = null;
                        // The offline flag and cached file paths survive only through the
                        // snapshot: the project is matched by id, then each version by id.
                        if (oldProjects.TryGetValue(project.ID, out Project oldProject))
                        {
                            oldVersions = oldProject.Versions;
                            project.IsOffline = oldProject.IsOffline;
                        }

                        foreach (DalroVio.WebSDK.CloudProjects.Models.ProjectVersion projectVersion in projectTree.Versions)
                        {
                            var version = new ProjectVersion(projectVersion);
                            ProjectVersion oldVersion = oldVersions?.FirstOrDefault(x => x.ID == projectVersion.Id);
                            if (oldVersion != null)
                            {
                                version.FilePath = oldVersion.FilePath;
                            }

                            project.Versions.Add(version);
                        }

                        // Every non-null share entry becomes a collaborator of this project. The
                        // global map gets its own separate instance, and only for users not seen
                        // yet.
                        foreach (ShareInfo shareInfo in projectTree.ShareInfos)
                        {
                            if (shareInfo != null)
                            {
                                var collaborator = new Collaborator(shareInfo);
                                project.Collaborators.Add(collaborator);
                                if (!m_allCollaborators.ContainsKey(shareInfo.UserId))
                                {
                                    m_allCollaborators.Add(shareInfo.UserId, new Collaborator(shareInfo));
                                }
                            }
                        }

                        // Same rule as for folders: a deleted project under a parent that is not
                        // deleted goes to the bin.
                        if (project.IsDeleted && !destination.IsDeleted)
                        {
                            BinFolder.AddItem(project);
                        }
                        else
                        {
                            // Example: outside shared trees, a Reader role puts the project in
                            // shared-with-me and Admin keeps it in its folder. A null role, inside
                            // a shared tree, keeps it where the tree puts it.
                            if (role.HasValue && role != SharedRole.Admin)
                            {
                                RootFolder.SharedWithMe.AddItem(project);
                            }
                            else
                            {
                                destination.AddItem(project);
                            }
                        }
                    }

                    destination.ResumeItemsNotification();
                }

                // Bin and shared-with-me receive items from every level of the recursion, so their
                // notifications are paused around the whole walk rather than once per level.
                BinFolder.PauseItemsNotification();
                RootFolder.SharedWithMe.PauseItemsNotification();
                // Cleared here because fillStructure clears only the folders it walks, and the bin
                // is not one of them.
                BinFolder.ClearAll();
                fillStructure(newFolder, RootFolder);
                RootFolder.SharedWithMe.ResumeItemsNotification();
                BinFolder.ResumeItemsNotification();

                Synchronized?.Invoke(this, EventArgs.Empty);
                // The snapshot is rewritten only after the server tree has been applied in full.
                updateLocalCloudFolder();
            }
            catch (Exception e)
            {
                // The error is written to the console and rethrown, and finally still clears
                // IsRefreshing.
                Console.WriteLine(e);
                throw;
            }
            finally
            {
                IsRefreshing = false;
                m_lastRefresh = DateTime.Now;
            }
            // Matches a share entry to the logged user; a null entry never matches.
            bool hasProj(ShareInfo x, Guid myUserId)
            {
                return x?.UserId == myUserId;
            }
        }

        /// <summary>
        /// Reconciles the snapshot's offline projects with the server tree in three steps. First,
        /// each modified local version is uploaded when the server copy is absent or unchanged, or
        /// recorded as a conflict when it has changed. Second, server versions newer than
        /// unmodified local copies are downloaded into the cache. Third, conflicts are raised
        /// through Desynchronized and each result is applied. Cache changes are made on the
        /// caller's snapshot objects, which fillStructure later reads through its old-project
        /// lookup. Returns false only for null input or while another Synch is running.
        /// </summary>
        private async Task<bool> Synch(Folder local, FolderTree remote, Guid? ignoreProjectId)
        {
            if (local == null || remote == null)
            {
                return false;
            }

            // m_synching is static and is reset in the finally below, so an exception thrown
            // inside this method does not block later synchs.
            if (m_synching)
            {
                // only one synch can be made at a time
                return false;
            }

            m_synching = true;
            try
            {
            //conflicts that needs the user interaction to be solved
            var eventArgs = new RefreshCloudDesyncEventArgs(false);

            List<Project> localProjects = local.GetAll<Project>().ToList();
            // Only projects marked offline take part, minus the one named by ignoreProjectId.
            List<Project> offlineProjectsDic = 
                (from p in localProjects
                 where p.IsOffline && (!ignoreProjectId.HasValue || p.ID != ignoreProjectId.Value)
                select p).ToList();
            // Version ids must be unique across all offline projects, or ToDictionary throws.
            Dictionary<Guid, ProjectVersion> offlineVersionsDic = offlineProjectsDic.SelectMany(p => p.Versions).ToDictionary(version => version.ID);
            Dictionary<Guid, ProjectVersion> offlineModifiedVersionsDic = offlineProjectsDic.SelectMany(p => p.Versions).Where(i => i.IsModified).ToDictionary(version => version.ID);

            List<ProjectTree> remoteProjects = remote.GetAllProjects().ToList();
            // The same uniqueness rule applies to version ids across the server tree.
            Dictionary<Guid, DalroVio.WebSDK.CloudProjects.Models.ProjectVersion> remoteVersionsDic = remoteProjects.SelectMany(p => p.Versions).ToDictionary(version => version.Id);

            //1) save modified off-line projects
            foreach (KeyValuePair<Guid, ProjectVersion> versionId_version in offlineModifiedVersionsDic)
            {
                (Guid id, ProjectVersion version) = versionId_version;
                Project projectInfo = offlineProjectsDic.First(p => p.Versions.Contains(version));

                // Uploads when the server lacks the version or still has the timestamp the local
                // copy was based on. Example: a local edit based on 10:00 with the server at 10:00
                // is uploaded; with the server at 10:05, someone else saved in between, so it
                // becomes a conflict.
                if (!remoteVersionsDic.TryGetValue(id, out DalroVio.WebSDK.CloudProjects.Models.ProjectVersion cloudVersion) ||
                    cloudVersion.LastModifiedTime == version.LastModifiedDateTime)
                {
                    var request = new SaveVersionRequest
                    {
                        ProjectName = projectInfo.Name,
                        FilePath = version.FilePath,
                        VersionName = version.Name,
                        ProjectId = projectInfo.ID,
                        VersionId = version.ID,
                        IsInstallationMode = projectInfo.IsInstallationMode,
                        ParentFolderId = projectInfo.Parent.ID,
                        ContactCompany = projectInfo.ContactCompany,
                        ContactEmail = projectInfo.ContactEmail,
                        ContactName = projectInfo.ContactName,
                        ContactPhone = projectInfo.ContactPhone,
                        ProjectCompany = projectInfo.Company,
                        ProjectLocation = projectInfo.Location,
                        ProjectLatLon = projectInfo.LatLon,
                        ProjectNotes = projectInfo.Notes,
                        VerticalMarket = projectInfo.VerticalMarket,
                        VersionFileFormat = version.FileFormat,
                        SoftwareName = PIoC.Get<IApplicationInfo>().Name,
                        SoftwareVersion = DalroVio.Versioning.VersionHandler.GlobalVersion.ToString()
                    };

                    // The short overload changes only the server here; the local file and project
                    // entry are left alone.
                    cloudVersion = await forceUploadVersion(request);
                    if (cloudVersion != null)
                    {
                        // The server tree and offlineVersionsDic are brought up to the uploaded
                        // state, so step 2 finds matching timestamps and does not download the
                        // version back.
                        ProjectTree onlineProject = remoteProjects.First(p => p.ActualProject.Id == projectInfo.ID);
                        onlineProject.ActualProject.LastModifiedTime = cloudVersion.LastModifiedTime;
                        onlineProject.Versions.RemoveAll(v => v.Id == cloudVersion.Id);
                        onlineProject.Versions.Add(cloudVersion);
                        offlineVersionsDic[cloudVersion.Id] = new ProjectVersion(cloudVersion);
                    }
                }
                else
                if (cloudVersion.LastModifiedTime != version.LastModifiedDateTime)
                {
                    ShareInfo shareInfo = remote.FindShareInfo(cloudVersion.LastModifiedUser);
                    if (shareInfo != null)
                    {
                        var collaborator = new Collaborator(shareInfo);
                        var cloudProject = new ProjectVersion(cloudVersion);
                        eventArgs.CloudProjects.Add(
                            new CloudProjectDesyncEventArgs(collaborator, projectInfo, version, cloudProject, version.Name));
                    }
                }
            }

            //2) save all other projects using the server version
            foreach (ProjectTree remoteProject in remoteProjects)
            {
                // Only server projects that are kept offline locally have their cached files
                // refreshed.
                Project offlineMirror = offlineProjectsDic.FirstOrDefault(p => p.ID == remoteProject.ActualProject.Id);
                if (offlineMirror == null)
                {
                    continue;
                }

                foreach (DalroVio.WebSDK.CloudProjects.Models.ProjectVersion version in remoteProject.Versions)
                {
                    // Skipped when the cached copy has the server's timestamp or holds unsaved
                    // local edits. Versions that are missing locally, or older than the server's,
                    // are downloaded.
                    if (offlineVersionsDic.TryGetValue(version.Id, out ProjectVersion offlineVersion))
                    {
                        if (offlineVersion.LastModifiedDateTime == version.LastModifiedTime ||
                            offlineVersion.IsModified)
                        {
                            continue;
                        }
                    }

                    var toAdd = new ProjectVersion(version)
                    {
                        FilePath = await GetProjectVersionFile(version)
                    };

                    // A failed download leaves the old entry and its file untouched.
                    if (toAdd.FilePath != null)
                    {
                        // The cache path is the local folder, then the project id, then the
                        // version id plus the extension of the downloaded temp file.
                        string localCloudFile = Path.Combine(m_localCloudFolderPath, remoteProject.ActualProject.Id.ToString(), $"{toAdd.ID}{Path.GetExtension(toAdd.FilePath)}");
                        File.Copy(toAdd.FilePath, localCloudFile, true);
                        toAdd.FilePath = localCloudFile;

                        // The mirror belongs to the snapshot folder, so the refreshed path reaches
                        // the rebuilt tree through fillStructure's lookup of old versions.
                        offlineMirror.Versions.RemoveAll(v => v.ID == version.Id);
                        offlineMirror.Versions.Add(toAdd);
                    }
                }
            }

            // Handlers run synchronously and set a Result on each entry. Every conflict is then
            // resolved in list order.
            if (eventArgs.CloudProjects.Count > 0)
            {
				Desynchronized?.Invoke(this, eventArgs);
                foreach (CloudProjectDesyncEventArgs desynchProject in eventArgs.CloudProjects)
                {
                    //1. find the local version local to desynch (this will provide the information on project name, vertical market...
                    Project localVersionedProject = localProjects.First(p => p.ID == desynchProject.Project.ID);
                    Guid versionId = desynchProject.OldProjectVersion.ID;
                    ProjectVersion localVersion = localVersionedProject.Versions.First(v => v.ID == versionId);

                    //2. prepare the request
                    var request = new SaveVersionRequest
                    {
                        ProjectName = localVersionedProject.Name,
                        FilePath = localVersion.FilePath,
                        VersionName = localVersion.Name,
                        ProjectId = localVersionedProject.ID,
                        VersionId = localVersion.ID,
                        IsInstallationMode = localVersionedProject.IsInstallationMode,
                        ParentFolderId = localVersionedProject.Parent.ID,
                        ContactCompany = localVersionedProject.ContactCompany,
                        ContactEmail = localVersionedProject.ContactEmail,
                        ContactName = localVersionedProject.ContactName,
                        ContactPhone = localVersionedProject.ContactPhone,
                        ProjectCompany = localVersionedProject.Company,
                        ProjectLocation = localVersionedProject.Location,
                        ProjectLatLon = localVersionedProject.LatLon,
                        ProjectNotes = localVersionedProject.Notes,
                        VerticalMarket = localVersionedProject.VerticalMarket,
                        VersionFileFormat = localVersion.FileFormat,
                        SoftwareName = PIoC.Get<IApplicationInfo>().Name,
                        SoftwareVersion = DalroVio.Versioning.VersionHandler.GlobalVersion.ToString()
                    };

                    CloudProjectDesynchResult result = desynchProject.Result;
                    // KeepBoth first moves the local file under a new GUID and writes that GUID
                    // into the file itself, so the local edit survives as a separate version. The
                    // upload below sends the request with that new version ID and file path.
                    if (result == CloudProjectDesynchResult.KeepBoth)
                    {
                        Guid newVersionId = Guid.NewGuid();
                        string oldLocalPath = offlineVersionsDic[versionId].FilePath;
                        string extension = Path.GetExtension(oldLocalPath);
                        string newLocalPath = Path.Combine(m_localCloudFolderPath, desynchProject.Project.ID.ToString(), $"{newVersionId}{extension}");
                        File.Move(oldLocalPath, newLocalPath, true);
                        offlineVersionsDic[versionId].FilePath = newLocalPath;
                        request.FilePath = newLocalPath;
                        request.VersionId = newVersionId;

                        if (extension == CLOUD_FILE_EXTENSION_V2)
                            AudioSystemV4Helper.UpdatePawVersionId(newLocalPath, newVersionId);
                        else
                            AudioSystemV3Helper.UpdatePawVersionId(newLocalPath, newVersionId);
                    }

                    // Source and destination paths are the same, so no copy is made, and the
                    // project's entry is replaced by the server's answer. After KeepBoth this path
                    // is already the moved file, because offlineVersionsDic holds the same version
                    // object as localVersion.
                    if (result == CloudProjectDesynchResult.KeepBoth || result == CloudProjectDesynchResult.Overwrite)
                    {
                        //keep_both => the version local version with oldProjectName replaces the cloud version with all the new datas
                        //Overwrite => the cloud version will be replaced with the local version
                        await forceUploadVersion(request, desynchProject.Project, localVersion.FilePath, localVersion.FilePath);
                    }
                    else if (result == CloudProjectDesynchResult.Discard)
                    {
                        //cloud version is newer than local version but we want to discard local version
                        //we download the version from the cloud and replace the local version
                        string newFilePath = await getProjectVersionFileById(versionId, desynchProject.NewProjectVersion.FileFormat);
                        // The server copy is moved into the cache under the original version id
                        // and replaces the local entry, which drops the local edits. A failed
                        // download leaves everything as it was.
                        if (newFilePath != null)
                        {
                            desynchProject.NewProjectVersion.FilePath = Path.Combine(m_localCloudFolderPath, desynchProject.Project.ID.ToString(), $"{versionId}{Path.GetExtension(newFilePath)}");
                            File.Move(newFilePath, desynchProject.NewProjectVersion.FilePath, true);
                            localVersionedProject.Versions.RemoveAll(v => v.ID == versionId);
                            localVersionedProject.Versions.Add(desynchProject.NewProjectVersion);
                        }
                    }
                    else
                    {
                        //ignore => this version remains local but put into the structure so the user can try to manually desynch this version
                        remote.RemoveProjectVersion(versionId);
                        local.RemoveProjectVersion(versionId);
                    }
                }
            }

            return true;
            }
            finally
            {
                // The flag is cleared here, after all conflict handling has finished or on failure.
                m_synching = false;
            }
        }

        /// <summary>
        /// Serializes the whole RootFolder to JSON and writes it to the snapshot file through
        /// Cypher.Encrypt. A failed write is tried once more, and a second failure is only logged.
        /// </summary>
        private void updateLocalCloudFolder()
        {
            string dataStr = Newtonsoft.Json.JsonConvert.SerializeObject(RootFolder.ToSerializableObject(), m_jsonSerializerSettings);
            try
            {
                Cypher.Encrypt(System.Text.Encoding.UTF8.GetBytes(dataStr), m_localCloudFolderSyncFilePath);
            }
            catch
            {
                try
                {
                    Cypher.Encrypt(System.Text.Encoding.UTF8.GetBytes(dataStr), m_localCloudFolderSyncFilePath);
                }
                catch(Exception e)
                {
                    LogManager.WriteError(e.GetLogMessage("Can't encrypt local folder data file"));
                }
            }
        }

        /// <summary>
        /// Creates the folder on the server under parentFolder, or under the root when parentFolder
        /// is null. It is added locally only once the server has returned it, and the snapshot is
        /// not rewritten.
        /// </summary>
        public async Task<bool> AddFolder(Folder parentFolder, string folderName)
        {
            parentFolder = parentFolder ?? RootFolder;
            DalroVio.WebSDK.CloudProjects.Models.Folder newFolder = await CloudProjectsClient.Istance.NewFolder(folderName, parentFolder.ID);

            if (newFolder == null)
            {
                return false;
            }

            parentFolder.AddItem(new Folder(parentFolder, newFolder));
            return true;
        }

        /// <summary>
        /// A null share with no recorded last response is read as no connection: the manager goes
        /// offline and allows opening if the project is in the local tree. Online, opening needs an
        /// accepted share whose role compares at or below Reader.
        /// </summary>
        public async Task<bool> CanOpenProject(Guid projectId)
        {
            ShareInfo shareInfo = await CloudProjectsClient.Istance.GetMyProjectShareInfo(projectId);
            
            if (shareInfo == null && CloudProjectsClient.Istance.LastResponse == null)
            {
                IsOnline = false;
                return RootFolder.Find<Project>(projectId) != null;
            }

            return shareInfo != null && shareInfo.Accepted && shareInfo.Role <= SharedRole.Reader;
        }

        /// <summary>
        /// Deletes every cached version file and clears the offline flag, then rewrites the
        /// snapshot. The version entries themselves stay in the project.
        /// </summary>
        public async Task<bool> ClearKeepOffline(Guid projectId)
        {
            Project project = RootFolder.Find<Project>(projectId);
            if (project == null)
            {
                return false;
            }

            foreach (ProjectVersion version in project.Versions)
            {
                DalroVio.IO.File.TryDelete(version.FilePath);
            }

            project.IsOffline = false;
            updateLocalCloudFolder();
            return true;
        }

        /// <summary>
        /// Works on the currently opened project, whose id comes from IProvideProjectInfos, as do
        /// the other sharing calls here.
        /// </summary>
        public async Task<ShareLink> CreateShareLink(SharedRole role)
        {
            return await CloudProjectsClient.Istance.CreateShareLink(PIoC.Get<IProvideProjectInfos>().ProjectId, role);
        }

        /// <summary>
        /// Deletes on the server, then refreshes the whole tree. Passing the bin deletes each item
        /// inside it. A folder or project is sent together with its own IsDeleted flag.
        /// </summary>
        public async Task Delete(BaseItem item)
        {
            async Task<bool> deleteRecursively(BaseItem toDelete)
            {
                if (toDelete is BinFolder binFolder)
                {
                    // toDelete could be modified during the iteration
                    bool childrenDeleted = true;
                    var children = binFolder.Items.ToList();
                    foreach (BaseItem child in children)
                    {
                        // The &= keeps going after a failure and yields false if any child failed;
                        // Delete itself does not use the result.
                        childrenDeleted &= await deleteRecursively(child);
                    }
                    return childrenDeleted;
                }
                if (toDelete is Folder folder)
                {
                    return await CloudProjectsClient.Istance.DeleteFolder(folder.ID, folder.IsDeleted);
                }
                if (toDelete is Project p)
                {
                    return await CloudProjectsClient.Istance.DeleteProject(p.ID, p.IsDeleted);
                }

                // Anything other than the bin, a folder or a project is rejected.
                throw new ArgumentException("item is invalid", nameof(toDelete));
            }

            await deleteRecursively(item);
            await RefreshCloudTreeStructure();
        }

        public async Task<bool> DeleteSharedLink(SharedRole role)
        {
            return await CloudProjectsClient.Istance.RemoveShareLink(PIoC.Get<IProvideProjectInfos>().ProjectId, role);
        }

        /// <summary>
        /// The tree is refreshed even when the deletion failed, and the service's answer is
        /// returned after the refresh.
        /// </summary>
        public async Task<bool> DeleteVersion(ProjectVersion version)
        {
            bool res = await CloudProjectsClient.Istance.DeleteVersion(version.ID);
            await RefreshCloudTreeStructure();
            return res;
        }

        /// <summary>
        /// When logged in, the live share list from the service wins. When logged out, or when the
        /// call returns null, the cached collaborators of the local project are returned, or null
        /// if the project is not in the tree.
        /// </summary>
        public async Task<List<Collaborator>> GetCollaborators()
        {
            Guid projectId = PIoC.Get<IProvideProjectInfos>().ProjectId;
            if (m_currentUserInfo != null)
            {
                List<ShareInfo> shareInfo = await CloudProjectsClient.Istance.GetProjectShareInfos(projectId);
                if (shareInfo != null)
                {
                    return shareInfo.Select(si => new Collaborator(si)).ToList();
                }
            }

            return RootFolder
                .Find<Project>(projectId)
                ?.Collaborators;
        }

        /// <summary>
        /// Looks up the logged user among the cached collaborators of the current project. Returns
        /// null when logged out, when the project is not in the tree, or when the user is not
        /// listed. Guid.Parse throws if the stored user id is not a GUID.
        /// </summary>
        public SharedRole? GetMyRole()
        {
            if (m_currentUserInfo == null)
            {
                return null;
            }

            Project project = RootFolder.Find<Project>(PIoC.Get<IProvideProjectInfos>().ProjectId);
            if (project == null)
            {
                return null;
            }

            var myId = Guid.Parse(m_currentUserInfo.Id);
            return project.Collaborators.FirstOrDefault(c => c.UserId == myId)?.Role;
        }

        /// <summary>
        /// Online, downloads one version to a temp file: the requested one, or the latest by
        /// modified time. When the connection is down, an offline project in the local tree is
        /// served from its cache, with the requested version or all of them. Other outcomes are
        /// NotFound, NoConnection, NoVersions, or null when the share entry, the version list or
        /// the requested version is missing.
        /// </summary>
        public async Task<GetProjectFileData> GetProjectFile(Guid projectId, Guid? versionId = null)
        {
            DalroVio.WebSDK.CloudProjects.Models.Project project = await CloudProjectsClient.Istance.GetProject(projectId);
            // Only a connection failure counts as offline, so a null project over a working
            // connection gives NotFound.
            IsOnline = !CloudProjectsClient.Istance.HasLastRequestFailedDueToInternetConnection();

            if (project == null)
            {
                if (IsOnline)
                {
                    return new GetProjectFileData(GetProjectFileResult.NotFound);
                }

                Project offlineProject = RootFolder.Find<Project>(projectId);
                if (offlineProject != null && offlineProject.IsOffline)
                {
                    List<ProjectVersion> offlineVersions;
                    if (versionId.HasValue)
                    {
                        ProjectVersion offlineVersion = offlineProject.Versions.FirstOrDefault(x => x.ID == versionId.Value);
                        if (offlineVersion == null)
                        {
                            return new GetProjectFileData(GetProjectFileResult.NoConnection);
                        }

                        offlineVersions = new List<ProjectVersion> { offlineVersion };
                    }
                    else
                    {
                        offlineVersions = offlineProject.Versions;
                    }

                    // When all versions are passed, GetProjectFileData picks the newest one as
                    // current.
                    return new GetProjectFileData(GetProjectFileResult.File, offlineProject, offlineVersions, offlineProject.Parent.ID);
                }

                return new GetProjectFileData(GetProjectFileResult.NoConnection);
            }

            ShareInfo shareInfo = await CloudProjectsClient.Istance.GetMyProjectShareInfo(projectId);
            if (shareInfo == null)
            {
                return null;
            }

            List<DalroVio.WebSDK.CloudProjects.Models.ProjectVersion> versions = await CloudProjectsClient.Istance.GetVersions(projectId);
            if (versions == null)
            {
                return null;
            }

            if (versions.Count == 0)
            {
                return new GetProjectFileData(GetProjectFileResult.NoVersions, new Project(null, project), null, shareInfo.ParentFolder?.Id ?? Guid.Empty);
            }

            DalroVio.WebSDK.CloudProjects.Models.ProjectVersion versionToLoad;
            if (versionId.HasValue)
            {
                versionToLoad = versions.FirstOrDefault(x => x.Id == versionId.Value);
            }
            else
            {
                // An ascending sort by modified time puts the newest version last. The list from
                // the service is reordered in place.
                versions.Sort((x, y) => x.LastModifiedTime.CompareTo(y.LastModifiedTime));
                versionToLoad = versions.Last();
            }

            if (versionToLoad == null)
            {
                return null;
            }

            // localFile is null if the download fails, and the result still reports File.
            string localFile = await GetProjectVersionFile(versionToLoad);
            var version = new ProjectVersion(versionToLoad)
            {
                FilePath = localFile
            };

            return new GetProjectFileData(GetProjectFileResult.File, new Project(null, project), new List<ProjectVersion> { version }, shareInfo.ParentFolder?.Id ?? Guid.Empty);
        }

        /// <summary>
        /// Downloads every version of the project into its own temp file. A failed download leaves
        /// that version's FilePath null, which KeepOffline checks for.
        /// </summary>
        public async Task<GetProjectFileData> GetProjectVersions(Guid projectId)
        {
            DalroVio.WebSDK.CloudProjects.Models.Project project = await CloudProjectsClient.Istance.GetProject(projectId);
            if (project == null)
            {
                return null;
            }

            ShareInfo shareInfo = await CloudProjectsClient.Istance.GetMyProjectShareInfo(projectId);
            if (shareInfo == null)
            {
                return null;
            }

            List<DalroVio.WebSDK.CloudProjects.Models.ProjectVersion> versions = await CloudProjectsClient.Istance.GetVersions(projectId);
            if (versions == null)
            {
                return null;
            }

            var projInfo = new Project(null, project);
            ProjectVersion[] projVersions = await versions.SelectAsync(async v => new ProjectVersion(v) { FilePath = await GetProjectVersionFile(v) });

            return new GetProjectFileData(GetProjectFileResult.File, projInfo, projVersions.ToList(), shareInfo.ParentFolder?.Id ?? Guid.Empty);
        }

        public async Task<List<SharedLink>> GetSharedLinks()
        {
            return (await CloudProjectsClient.Istance.GetShareLinks(PIoC.Get<IProvideProjectInfos>().ProjectId))
                .Select(sl => new SharedLink(sl))
                .ToList();
        }

        /// <summary>
        /// Runs once. It marks the manager online, makes sure the local cloud folder exists, fixes
        /// the snapshot path and subscribes to login events. If a user is already logged in and no
        /// login is in progress, that user is handled like a fresh login.
        /// </summary>
        public void Init()
        {
            if (m_initialized)
            {
                return;
            }

            // The manager starts out as online; the first tree fetch corrects this if needed.
            IsOnline = true;

            m_initialized = true;

            string localCloudFolder = m_localCloudFolderPath;
            Directory.Ensure(localCloudFolder);
            m_localCloudFolderSyncFilePath = Path.Combine(localCloudFolder, LOCAL_CLOUD_SYNC_FILE);

            ILoginManager loginManager = Utilities.PIoC.Get<ILoginManager>();
            loginManager.LoginSucceeded += CloudProjectsManager_LoginSucceded;
            loginManager.LogoutSucceeded += CloudProjectsManager_LogoutSucceded;
            if (loginManager.LoggedUserInfo != null && !loginManager.IsLoggingIn)
            {
                CloudProjectsManager_LoginSucceded(loginManager, loginManager.LoggedUserInfo);
            }
        }

        /// <summary>
        /// Downloads all versions, then copies the server metadata onto the local project. Each
        /// temp file is moved into the project's cache folder under its version id, and the project
        /// is marked offline before the snapshot is rewritten. The project must already be in the
        /// local tree.
        /// </summary>
        public async Task<bool> KeepOffline(Guid projectId)
        {
            GetProjectFileData projInfo = await GetProjectVersions(projectId);
            // Example: three versions with one failed download leave one empty FilePath, so
            // nothing is moved and false is returned.
            if (projInfo?.Versions == null || projInfo.Versions.Count == 0 || projInfo.OperationResult == GetProjectFileResult.Error ||
                projInfo.OperationResult == GetProjectFileResult.NoVersions || projInfo.Versions.Any(x => string.IsNullOrEmpty(x.FilePath)))
            {
                return false;
            }

            Project localProject = RootFolder.Find<Project>(projectId);
            if (localProject == null)
            {
                return false;
            }

            localProject.Name = projInfo.ProjectInfo.Name;
            localProject.Creation = projInfo.ProjectInfo.Creation;
            localProject.LastModifiedDateTime = projInfo.ProjectInfo.LastModifiedDateTime;
            localProject.IsDeleted = projInfo.ProjectInfo.IsDeleted;
            localProject.IsInstallationMode = projInfo.ProjectInfo.IsInstallationMode;
            localProject.VerticalMarket = projInfo.ProjectInfo.VerticalMarket;
            localProject.Company = projInfo.ProjectInfo.Company;
            localProject.Location = projInfo.ProjectInfo.Location;
            localProject.LatLon = projInfo.ProjectInfo.LatLon;
            localProject.Notes = projInfo.ProjectInfo.Notes;
            localProject.ContactName = projInfo.ProjectInfo.ContactName;
            localProject.ContactEmail = projInfo.ProjectInfo.ContactEmail;
            localProject.ContactPhone = projInfo.ProjectInfo.ContactPhone;
            localProject.ContactCompany = projInfo.ProjectInfo.ContactCompany;
            localProject.Collaborators = projInfo.ProjectInfo.Collaborators;

            string localCloudProjFolder = Path.Combine(m_localCloudFolderPath, localProject.ID.ToString());
            Directory.Ensure(localCloudProjFolder);
            foreach (ProjectVersion version in projInfo.Versions)
            {
                string ext = version.FileFormat.ToFileExtension();
                string localFilePath = Path.Combine(localCloudProjFolder, $"{version.ID}{ext}");
                // The move overwrites any older cached file of the same version.
                File.Move(version.FilePath, localFilePath, true);
                version.FilePath = localFilePath;
            }

            // The cached version list is replaced as a whole with the server's versions.
            localProject.Versions = projInfo.Versions;
            localProject.IsOffline = true;
            updateLocalCloudFolder();
            return true;
        }

        /// <summary>
        /// Refreshes only when at least 60 seconds have passed since the last refresh ended. The
        /// method is async void, so callers cannot await it.
        /// </summary>
        public async void LazyRefreshStructure()
        {
            if ((DateTime.Now - m_lastRefresh).TotalSeconds >= 60)
            {
                await RefreshCloudTreeStructure();
            }
        }

        /// <summary>
        /// Moves the item locally first, so the UI updates at once, then tells the service. On
        /// failure the move is undone and an error notification is shown. Roots, the shared-with-me
        /// folder, items without a parent, items in the bin, and moves between the shared and
        /// non-shared trees are ignored.
        /// </summary>
        public async Task MoveItemInsideFolder(BaseItem source, Folder target)
        {
            if (source is RootFolder || source is SharedWithMeFolder ||
                target is SharedWithMeFolder || source?.Parent == null || target == null || 
                source.FindUp<BinFolder>() != null || source.FindUp<SharedWithMeFolder>() != target.FindUp<SharedWithMeFolder>())
            {
                return;
            }

            Folder oldParent = source.Parent;
            oldParent.RemoveItem(source);
            target.AddItem(source);
            bool ok;
            switch (source)
            {
                case Project project:
                    ok = await CloudProjectsClient.Istance.SetProjectParentFolder(source.ID, target.ID);
                    break;
                case Folder folder:
                    var resultFolder = await CloudProjectsClient.Istance.EditFolder(source.ID, source.Name, target.ID);
                    // A folder counts as moved only if the service returns it under the target; a
                    // missing parent is read as Guid.Empty.
                    ok = resultFolder != null && (resultFolder.ParentFolder?.Id ?? Guid.Empty) == target.ID;
                    break;
                default:
                    return;
            }

            if (!ok)
            {
                target.RemoveItem(source);
                oldParent.AddItem(source);
                string err = LocalizationManager.GetResource<string>(Audio.Common.Localization.AudioCommonTextKeys.Error);
                PIoC.Get<DalroVio.Entities.INotificationProvider>().ShowNotification(err, err, NotificationType.Error);
                return;
            }

            // Only a successful move rewrites the snapshot.
            updateLocalCloudFolder();
        }

        public async Task RefreshCloudTreeStructure()
        {
            await refreshCloudTreeStructure(null);
        }

        /// <summary>
        /// Marks the user as being removed and asks the service to drop them from the current
        /// project. On success they are also removed from the cached project's collaborators. By
        /// default the tree is refreshed afterwards, whatever the result.
        /// </summary>
        public async Task<bool> RemoveUserFromProject(Collaborator user, bool refreshLocalStructure = true)
        {
            user.IsDeleting = true;
            Guid currentProjectId = PIoC.Get<IProvideProjectInfos>().ProjectId;
            bool result = await CloudProjectsClient.Istance.RemoveUserFromProject(currentProjectId, user.UserId);

            if (result)
            {
                RootFolder.Find<Project>(currentProjectId).Collaborators.Remove(user);
            }

            if (refreshLocalStructure)
            {
                await RefreshCloudTreeStructure();
            }

            return result;
        }

        /// <summary>
        /// A null folder or an unchanged name counts as success without any call. Otherwise only
        /// the server copy is renamed, keeping its parent; the local name changes with a later
        /// refresh.
        /// </summary>
        public async Task<bool> RenameFolder(Folder folder, string newName)
        {
            if (folder == null || folder.Name == newName)
            {
                return true;
            }

            return await CloudProjectsClient.Istance.EditFolder(folder.ID, newName, folder.Parent.ID) != null;
        }

        /// <summary>
        /// InvitationSent is set after the call, whatever the service answered.
        /// </summary>
        public async Task ResendInvitationToProject(Collaborator user)
        {
            await CloudProjectsClient.Istance.ResendInvitationToProject(PIoC.Get<IProvideProjectInfos>().ProjectId, user.UserId);
            user.InvitationSent = true;
        }

        /// <summary>
        /// Restores the item on the server. If its local parent is itself deleted, the item is also
        /// moved to the top level (Guid.Empty) so it does not come back under a deleted folder. The
        /// whole tree is refreshed afterwards.
        /// </summary>
        public async Task Restore(BaseItem item)
        {
            bool ok;
            if (item is Folder folder)
            {
                ok = await CloudProjectsClient.Istance.RestoreFolder(folder.ID);
                if (ok && (item.Parent?.IsDeleted ?? false))
                {
                    await CloudProjectsClient.Istance.EditFolder(folder.ID, folder.Name, Guid.Empty);
                }
            }
            else if (item is Project project)
            {
                ok = await CloudProjectsClient.Istance.RestoreProject(project.ID);
                if (ok && (item.Parent?.IsDeleted ?? false))
                {
                    await CloudProjectsClient.Istance.SetProjectParentFolder(project.ID, Guid.Empty);
                }
            }
            else
            {
                throw new ArgumentException("item is invalid", nameof(item));
            }

            await RefreshCloudTreeStructure();
        }

        /// <summary>
        /// Saves a version of the currently opened project
        /// </summary>
        /// <param name="filePath">the file to save</param>
        /// <param name="versionName">the version name to save. The name of the project is taken from the loaded project information.</param>
        public async Task<SaveProjectVersionResult> SaveVersion(string filePath, string versionName, bool isAutoSave, ProjectVersionFileFormat fileFormat)
        {
            // The server tree decides the path. Without it the save goes offline into the cache,
            // which works only for projects kept offline. A cloud version whose timestamp differs
            // from the one recorded for the open project raises a cancellable conflict. Otherwise
            // the file is uploaded and copied into the cache.
            var projectInfo = PIoC.Get<IProvideProjectInfos>();

            // Offline save: copies the open project's info onto the cached project, copies the
            // file to the cache path v, and marks the version modified so the next Synch uploads
            // it. A new version gets MinValue timestamps; while it is absent from the server, the
            // next Synch uploads it.
            void setOfflineVersion(Project projectState, string v)
            {
                projectState.Name = projectInfo.ProjectName;
                projectState.ID = projectInfo.ProjectId;
                projectState.IsInstallationMode = Utilities.PIoC.Get<Audio.Entities.Interfaces.IProvideProjectMode>().ProjectMode == Audio.Entities.Enums.ProjectMode.Installation;
                // Parent is null when the project's folder is not in the local tree.
                projectState.Parent = RootFolder.Find<Folder>(projectInfo.ProjectFolderId);
                projectState.ContactCompany = projectInfo.ContactCompany;
                projectState.ContactEmail = projectInfo.ContactEmail;
                projectState.ContactName = projectInfo.ContactName;
                projectState.ContactPhone = projectInfo.ContactPhone;
                projectState.Company = projectInfo.ProjectCompany;
                projectState.Location = projectInfo.ProjectLocation;
                projectState.LatLon = projectInfo.ProjectLatLon;
                projectState.Notes = projectInfo.ProjectNotes;
                projectState.VerticalMarket = projectInfo.ProjectType;
                File.Copy(filePath, v, true);
                ProjectVersion version = projectState.Versions.FirstOrDefault(x => x.ID == projectInfo.ProjectVersionId);
                if (version != null)
                {
                    version.FilePath = v;
                    version.FileFormat = fileFormat;
                    version.IsModified = true;
                }
                else
                {
                    version = new ProjectVersion
                    {
                        Name = versionName,
                        Creation = DateTime.MinValue,
                        LastModifiedDateTime = DateTime.MinValue,
                        ID = projectInfo.ProjectVersionId,
                        IsModified = true,
                        IsAutoSave = isAutoSave,
                        FilePath = v,
                        FileFormat = fileFormat
                    };
                    projectState.Versions.Add(version);
                }

                updateLocalCloudFolder();
                // The event carries a version built from the local entry and is marked
                // SucceededOffline.
                ProjectSaved?.Invoke(this, new ProjectVersionSaveResult(new DalroVio.WebSDK.CloudProjects.Models.ProjectVersion
                {
                    Id = version.ID,
                    Name = version.Name,
                    LastModifiedTime = version.LastModifiedDateTime,
                    Creation = DateTime.Now,
                    VersionFileFormat = version.FileFormat
                }, SaveProjectVersionResultState.SucceededOffline));
            }

            Project onlineProject = RootFolder.Find<Project>(projectInfo.ProjectId);
            FolderTree remote = await CloudProjectsClient.Istance.GetFoldersTree();
            string ext = fileFormat.ToFileExtension();
            // Cache path of the version being saved: the local folder, then the project id, then
            // the version id with the format's extension.
            string localCloudFile = Path.Combine(m_localCloudFolderPath, projectInfo.ProjectId.ToString(), $"{projectInfo.ProjectVersionId}{ext}");
            if (remote == null)
            {
                // Example: a project never marked offline cannot be saved without a connection, so
                // the save fails and the event reports Failed.
                if (onlineProject == null || !onlineProject.IsOffline || onlineProject.Versions == null)
                {
                    var failedResult = new SaveProjectVersionResult
                    {
                        Result = SaveProjectVersionResultState.Failed
                    };
                    ProjectSaved?.Invoke(this, new ProjectVersionSaveResult(null, SaveProjectVersionResultState.Failed));
                    return failedResult;
                }

                setOfflineVersion(onlineProject, localCloudFile);
                return new SaveProjectVersionResult
                {
                    Result = SaveProjectVersionResultState.SucceededOffline
                };
            }

            //sometimes the project only exists in the local folder
            ProjectTree onlineProjectVersion = remote.GetAllProjects().FirstOrDefault(p => p.ActualProject.Id == projectInfo.ProjectId);
            ProjectVersion localVersion = onlineProject?.Versions?.FirstOrDefault(v => v.ID == projectInfo.ProjectVersionId);
            DalroVio.WebSDK.CloudProjects.Models.ProjectVersion cloudVersion = onlineProjectVersion?.Versions.FirstOrDefault(v => v.Id == projectInfo.ProjectVersionId);
            string localProjectName;
            // The name comes from the open project info, then from the server project, then from
            // the cached project. With none of these, the save fails.
            if (string.IsNullOrEmpty(projectInfo.ProjectName))
            {
                localProjectName = onlineProjectVersion?.ActualProject?.Name;
                if (string.IsNullOrEmpty(localProjectName))
                {
                    localProjectName = onlineProject?.Name;
                    if (string.IsNullOrEmpty(localProjectName))
                    {
                        ProjectSaved?.Invoke(
                            this,
                            new ProjectVersionSaveResult(null,
                                SaveProjectVersionResultState.Failed));
                        return new SaveProjectVersionResult
                                   {
                                       Result = SaveProjectVersionResultState.Failed
                                   };
                    }
                }
            }
            else
            {
                localProjectName = projectInfo.ProjectName;
            }

            // A null versionName takes the name the server already has for this version id.
            var request = new SaveVersionRequest
            {
                ProjectName = localProjectName,
                IsAutoSave = isAutoSave,
                FilePath = filePath,
                VersionName = versionName ?? cloudVersion?.Name,
                ProjectId = projectInfo.ProjectId,
                VersionId = projectInfo.ProjectVersionId,
                IsInstallationMode = Utilities.PIoC.Get<Audio.Entities.Interfaces.IProvideProjectMode>().ProjectMode == Audio.Entities.Enums.ProjectMode.Installation,
                ParentFolderId = projectInfo.ProjectFolderId,
                ContactCompany = projectInfo.ContactCompany,
                ContactEmail = projectInfo.ContactEmail,
                ContactName = projectInfo.ContactName,
                ContactPhone = projectInfo.ContactPhone,
                ProjectCompany = projectInfo.ProjectCompany,
                ProjectLocation = projectInfo.ProjectLocation,
                ProjectLatLon = projectInfo.ProjectLatLon,
                ProjectNotes = projectInfo.ProjectNotes,
                VerticalMarket = projectInfo.ProjectType,
                VersionFileFormat = fileFormat,
                SoftwareName = PIoC.Get<IApplicationInfo>().Name,
                SoftwareVersion = DalroVio.Versioning.VersionHandler.GlobalVersion.ToString()
            };

            // A conflict needs the version on both sides and a server time that differs from the
            // one recorded for the open project. Each successful save below updates that recorded
            // time.
            if (cloudVersion != null && localVersion != null && cloudVersion.LastModifiedTime != projectInfo.LastModifiedDateTime)
            {
                //the cloud has versions out of sync
                var syncEventArgs = new RefreshCloudDesyncEventArgs(true);
                ProjectVersion projectVersion = onlineProject.Versions.First(v => v.ID == projectInfo.ProjectVersionId);
                // The default pair is returned when the last editor is not in AllCollaborators,
                // which gives a null collaborator.
                KeyValuePair<Guid, Collaborator> kvp = AllCollaborators.FirstOrDefault(p => p.Value.UserId == cloudVersion.LastModifiedUser);
                Collaborator otherUser = kvp.Value;
                syncEventArgs.CloudProjects.Add(new CloudProjectDesyncEventArgs(
                    otherUser, onlineProject, projectVersion, new ProjectVersion(cloudVersion), projectVersion.Name));
                Desynchronized?.Invoke(this, syncEventArgs);
                // Handlers have set the result by now, and this single entry is the only one.
                CloudProjectDesyncEventArgs desynchProject = syncEventArgs.CloudProjects.First();
                CloudProjectDesynchResult result = desynchProject.Result;
                // KeepBoth turns the save into a new version. It gets a new id and name, the
                // working file moves into the cache under the new id with that id written into it,
                // and the audio system switches to the new id.
                if (result == CloudProjectDesynchResult.KeepBoth)
                {
                    request.VersionId = Guid.NewGuid();
                    request.VersionName = desynchProject.NewVersionName;
                    var newLocalFile = Path.Combine(m_localCloudFolderPath, desynchProject.Project.ID.ToString(), $"{request.VersionId}{ext}");
                    File.Move(filePath, newLocalFile, true);
                    filePath = newLocalFile;
                    request.FilePath = newLocalFile;
                    localCloudFile = newLocalFile;
                    if (fileFormat == ProjectVersionFileFormat.Paw4)
                        AudioSystemV4Helper.UpdatePawVersionId(filePath, request.VersionId);
                    else
                        AudioSystemV3Helper.UpdatePawVersionId(filePath, request.VersionId);
                    PIoC.Get<IAudioSystemManagementService>().SetProjectVersionId(request.VersionId);
                }

                // After KeepBoth, filePath and localCloudFile are the same path, so
                // forceUploadVersion makes no copy.
                if (result == CloudProjectDesynchResult.KeepBoth || result == CloudProjectDesynchResult.Overwrite)
                {
                    //keep_both => the version local version with oldProjectName replaces the cloud version with all the new datas
                    //Overwrite => the cloud version will be replaced with the local version
                    DalroVio.WebSDK.CloudProjects.Models.ProjectVersion cloudVersionAfterUpload = await forceUploadVersion(request, onlineProject, filePath, localCloudFile);
                    if (cloudVersionAfterUpload == null)
                    {
                        ProjectSaved?.Invoke(this, new ProjectVersionSaveResult(null, SaveProjectVersionResultState.Failed));
                        return new SaveProjectVersionResult
                        {
                            Result = SaveProjectVersionResultState.Failed
                        };
                    }

                    updateLocalCloudFolder();
                    ProjectSaved?.Invoke(
                        this,
                        new ProjectVersionSaveResult(cloudVersionAfterUpload,
                            SaveProjectVersionResultState.Succeeded));
                    // Recording the server time lets the next save detect changes made by others
                    // since this one.
                    projectInfo.LastModifiedDateTime = cloudVersionAfterUpload.LastModifiedTime;
                    // The refresh runs in the background; the result is returned without waiting
                    // for it.
                    Task.Factory.StartNew(RefreshCloudTreeStructure);
                    var succeedResult = new SaveProjectVersionResult
                    {
                        Version = cloudVersionAfterUpload
                    };

                    return succeedResult;
                }

                if (result == CloudProjectDesynchResult.Discard)
                {
                    //cloud version is newer than local version but we want to discard local version
                    //we download the version from the cloud and replace the local version
                    PIoC.Get<IAudioSystemManagementService>().LoadAudioSystemFromCloud(onlineProject.ID, cloudVersion.Id);
                    Task.Factory.StartNew(RefreshCloudTreeStructure);
                    var discardResult = new SaveProjectVersionResult
                                         {
                                             Result = SaveProjectVersionResultState.Failed
                                         };
                    return discardResult;
                }

                //ignore => nothing is uploaded
                var failedResult = new SaveProjectVersionResult
                                        {
                                            Result = SaveProjectVersionResultState.Failed
                                        };
                return failedResult;
            }

            // No conflict: uploads and copies the working file to the cache path. When
            // onlineProject is null, only the file is copied.
            DalroVio.WebSDK.CloudProjects.Models.ProjectVersion cloudVersionToSave = await forceUploadVersion(request, onlineProject, filePath, localCloudFile);
            if (cloudVersionToSave == null)
            {
                ProjectSaved?.Invoke(this, new ProjectVersionSaveResult(null, SaveProjectVersionResultState.Failed));
                var failedResult = new SaveProjectVersionResult
                {
                    Result = SaveProjectVersionResultState.Failed
                };

                return failedResult;
            }

            updateLocalCloudFolder();
            ProjectSaved?.Invoke(
                this,
                new ProjectVersionSaveResult(cloudVersionToSave,
                    SaveProjectVersionResultState.Succeeded));
            projectInfo.LastModifiedDateTime = cloudVersionToSave.LastModifiedTime;
            Task.Factory.StartNew(RefreshCloudTreeStructure);
            var res = new SaveProjectVersionResult
            {
                Version = cloudVersionToSave
            };

            return res;
        }

        /// <summary>
        /// Must be called once before Init, and a second call throws. Returns the path for the host
        /// to use.
        /// </summary>
        public static string SetLocalCloudPath(IHostApplication host)
        {
            if (!string.IsNullOrWhiteSpace(m_localCloudFolderPath))
            {
                throw new InvalidOperationException("Local Cloud Folder can't be set twice");
            }

            m_localCloudFolderPath = Path.Combine(host.Info.AppDataDirectory, LOCAL_CLOUD_FOLDER_NAME);

            return m_localCloudFolderPath;
        }

        /// <summary>
        /// Shares the current project with the given users, each with its role, then refreshes the
        /// tree.
        /// </summary>
        public async Task ShareProjectWithUsers(Dictionary<string, SharedRole> shareInfo)
        {
            await CloudProjectsClient.Istance.ShareProjectWithUsers(PIoC.Get<IProvideProjectInfos>().ProjectId, shareInfo);
            await RefreshCloudTreeStructure();
        }

        /// <summary>
        /// Raises Desynchronized with two built-in conflicts on a new project under RootFolder. It
        /// touches no files and no service, and ignores whatever results the handlers set.
        /// </summary>
        public void TestDesync(bool canCancel)
        {
            ProjectVersion v1 = new ProjectVersion
            {
                Name = "sdfninrdv"
            };

            ProjectVersion v4 = new ProjectVersion
            {
                Name = "sdfninrdv"
            };

            ProjectVersion v2 = new ProjectVersion
            {
                Name = "2"
            };

            ProjectVersion v3 = new ProjectVersion
            {
                Name = "Second"
            };

            Collaborator shareInfo = new Collaborator
            {
                Accepted = true,
                Name = "Mario",
                Surname = "Super",
                Creation = DateTime.Now,
                Email = "test.collaborator@mail.example",
                Role = SharedRole.Admin
            };

            Project p = new Project(RootFolder);
            var args = new RefreshCloudDesyncEventArgs(canCancel)
                       {
                           CloudProjects =
                               {
                                   new CloudProjectDesyncEventArgs(shareInfo, p, v1, v4,
                                                                                          v1.Name),
                                   new CloudProjectDesyncEventArgs(shareInfo, p, v2, v3,
                                                                                          v2.Name)
                               }
                       };

            Desynchronized?.Invoke(this, args);
        }

        /// <summary>
        /// Groups devices by SiteId into read-only lists. A null answer keeps the previous map.
        /// </summary>
        public async Task UpdateUniversoDevices() 
        {
            List<GetDeviceResponse> devices = await CloudPlatformClient.Instance.GetDevices();
            if (devices == null) return;

            var dic = devices
                .GroupBy(x => x.SiteId)
                .ToDictionary(x => x.Key, x => (IReadOnlyList<GetDeviceResponse>)x.ToList().AsReadOnly());

            UniversoDevices = dic.AsReadOnly();
        }

        /// <summary>
        /// Returns the updated share entry. The local tree is not refreshed.
        /// </summary>
        public async Task<ShareInfo> UpdateUserRole(Guid userId, SharedRole newRole)
        {
            return await CloudProjectsClient.Istance.UpdateUserRoleInShare(PIoC.Get<IProvideProjectInfos>().ProjectId, userId, newRole);
        }

        /// <summary>
        /// Maps collaborators to user infos, with the email as user name. A null result from
        /// GetCollaborators becomes an empty list.
        /// </summary>
        async Task<List<Audio.Entities.InstallSys.Models.UserInfo>> IProvideProjectCollaborators.GetCollaborators()
        {
            return (await GetCollaborators())?.Select(collaborator => new Audio.Entities.InstallSys.Models.UserInfo
            { 
                UserName = collaborator.Email, 
                Name = collaborator.Name, 
                Surname = collaborator.Surname, 
                Role = collaborator.Role 
            }).ToList() ?? 
            new List<Audio.Entities.InstallSys.Models.UserInfo>();
        }

        /// <summary>
        /// Result of GetProjectFile and GetProjectVersions. CurrentVersion is the newest non-null
        /// version by modified time, and FilePath is that version's file.
        /// </summary>
        public class GetProjectFileData
        {
            /// <summary>
            /// Carries only a status, with no project, no versions and an empty parent id.
            /// </summary>
            public GetProjectFileData(GetProjectFileResult operationResult) : this(operationResult, null, null, Guid.Empty)
            {
            }

            public GetProjectFileData(GetProjectFileResult operationResult, Project projectInfo,
                List<ProjectVersion> versions, Guid parentFolderId)
            {
                Versions = versions;
                // Example: versions modified at 09:00 and 11:00 make the 11:00 one current. A null
                // or empty list gives null.
                CurrentVersion =
                    versions?.Where(x => x != null)
                        .OrderByDescending(v => v.LastModifiedDateTime)
                        .FirstOrDefault();
                OperationResult = operationResult;
                ProjectInfo = projectInfo;
                ParentFolderId = parentFolderId;
                FilePath = CurrentVersion?.FilePath;
            }

            public ProjectVersion CurrentVersion { get; }

            public string FilePath { get; }

            public GetProjectFileResult OperationResult { get; }

            public Guid ParentFolderId { get; }

            public Project ProjectInfo { get; }

            public List<ProjectVersion> Versions { get; }
        }

        /// <summary>
        /// NoConnection covers both a missing offline project and a requested version that is not
        /// cached while offline.
        /// </summary>
        public enum GetProjectFileResult
        {
            Error,
            File,
            NoVersions,
            NotFound,
            NoConnection
        }

        #endregion
    }
}
