/*
 * Keeps track of packages installed under one or more working directories, each holding an
 * InstalledPackages folder of .apkg files, and installs or uninstalls them by running the install
 * actions in their manifests. One shared instance is wired to the host through Configure. At host
 * startup it retries uninstall actions that failed earlier, and at host exit it writes the ones
 * still pending to a JSON file per working directory. When plugin automations are ready, it
 * reloads every working directory on a background task and then raises Ready. Installing resolves
 * dependencies, replaces any older copy and puts that copy back if the new one fails, while ghost
 * packages are kept apart and removed with the last package needing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using DalroVio.PackageManager.Helpers;
using DalroVio.PackageManager.Package;
using DalroVio.PackageManager.Package.InstallActions;
using DalroVio.Plugins;
using DalroVio.Versioning;
using DalroVio.WebSDK.PackageManager.Enums;

namespace DalroVio.PackageManager;

public class PackageManager
{
    #region CONSTANTS

    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    public const string CONTEXT_TAG = "PackageManagement";

    /// <summary>
    /// Subfolder of the directory GetInstallationData returns for a package; bundled dependency
    /// .apkg files are looked up there when a dependency is neither installed nor downloadable.
    /// </summary>
    public const string DEPENDENCIES_SPECIAL_FOLDER_NAME = "dependencies";

    public const string DIRECTORY_NAME = "PackageManager";

    /// <summary>
    /// Used both as the search pattern when scanning the installed folder and as the suffix of the
    /// copied file name, so an installed package is always stored as "&lt;id&gt;.apkg".
    /// </summary>
    public const string FILE_EXTENSION = ".apkg";

    public const string INSTALLED_DIRECTORY_NAME = "InstalledPackages";

    /// <summary>
    /// Written inside each working directory; holds the exported actions in m_uninstallOnStrtup for
    /// that directory.
    /// </summary>
    public const string TOUNINSTALL_FILE_NAME = "UninstallOnStartup.json";

    #endregion

    #region STATIC PROPERTIES

    private static PackageManager m_instance;
    
    /// <summary>
    /// Created on first access; the constructor is private, so every caller shares this one
    /// instance and its dictionaries.
    /// </summary>
    public static PackageManager Instance => m_instance ?? (m_instance = new PackageManager());
    #endregion

    #region INSTANCE FIELDS

    /// <summary>
    /// Ghost manifests by id. They are kept out of m_installedPackages, so they never appear in
    /// InstalledPackages, but FindPackage can still return them when includeGhosts is set.
    /// </summary>
    private readonly Dictionary<string, PackageManifest> m_installedGhostPackages;

    /// <summary>
    /// Its Values collection is exposed as InstalledPackages. Its Lock also guards
    /// m_installedGhostPackages and whole install and uninstall runs, because both dictionaries are
    /// only changed while an upgradeable read token on this lock is held.
    /// </summary>
    private readonly ThreadSafeObservableDictionary<string, PackageManifest> m_installedPackages;

    /// <summary>
    /// Keyed by working directory path; holds actions whose Uninstall failed. They are retried at
    /// host startup and exported to disk at host exit.
    /// </summary>
    private readonly Dictionary<string, List<BaseInstallAction>> m_uninstallOnStrtup;

    /// <summary>
    /// Makes Configure a one-time call, so host events are not subscribed twice.
    /// </summary>
    private bool m_configured;

    #endregion

    #region PRIVATE EVENTS

    #endregion
    
    /// <summary>
    /// Raised from a thread-pool task after all working directories have been reloaded, not on the
    /// thread that called Configure.
    /// </summary>
    public event EventHandler<EventArgs> Ready;

    #region INSTANCE PROPERTIES

    public IReadOnlyObservableCollection<PackageManifest> InstalledPackages { get; private set; }

    public bool IsReady { get; private set; }

    // ReSharper disable once InconsistentNaming
    public List<string> WorkingDirectories { get; }

    #endregion

    #region CONSTRUCTORS

    /// <summary>
    /// Action types are registered before any working directory is added, which happens before any
    /// manifest or uninstall list is read through BaseInstallAction.Import.
    /// </summary>
    private PackageManager()
    {
        m_installedPackages = new ThreadSafeObservableDictionary<string, PackageManifest>();
        m_installedGhostPackages = new Dictionary<string, PackageManifest>();
        InstalledPackages = m_installedPackages.Values;
        init_InstallActionManager();

        WorkingDirectories = new List<string>();
        m_uninstallOnStrtup = new Dictionary<string, List<BaseInstallAction>>();
    }

    #endregion

    #region EVENT HANDLERS

    /// <summary>
    /// Unsubscribes itself so a second Exit does not export twice, then saves the pending uninstall
    /// actions for the next start.
    /// </summary>
    private void hostApp_Exit(object sender, ShutdownEventArgs e)
    {
        if (sender is IHostApplication hostApp)
        {
            hostApp.Exit -= hostApp_Exit;
        }

        exportUninstallOnStartupList();
    }

    /// <summary>
    /// Runs once. Each action that now uninstalls successfully is dropped from its list. An action
    /// that fails again stays in the list and is exported again at exit.
    /// </summary>
    private void hostApp_Startup(object sender, StartupEventArgs e)
    {
        if (sender is IHostApplication hostApp)
        {
            hostApp.Startup -= hostApp_Startup;
        }

        // Uninstall on start...
        foreach (KeyValuePair<string, List<BaseInstallAction>> uninstallPair in m_uninstallOnStrtup)
        {
            string workingDir = uninstallPair.Key;
            // Keys are working directories, so the first Uninstall argument is the directory above
            // one, matching what UninstallPackage and InstallPackage pass.
            string parentDir = Directory.GetParent(workingDir)?.FullName ?? string.Empty;
            // Iterates a copy because successful actions are removed from the list during the
            // loop.
            foreach (BaseInstallAction action in uninstallPair.Value.ToList())
            {
                if (!action.Uninstall(parentDir, workingDir).Result)
                {
                    continue;
                }

                uninstallPair.Value.Remove(action);
            }
        }
    }

    private void pluginAutomations_OnPluginsAutomationsReady(object sender, PluginHostPluginsAutomationsReadyEventArgs e)
    {
        if (sender is IPluginHostSupportPluginsAutomations pluginAutomations)
        {
            pluginAutomations.OnPluginsAutomationsReady -= pluginAutomations_OnPluginsAutomationsReady;
        }

        // The reload runs off the raising thread. IsReady is set before Ready fires, so a handler
        // that reads it sees true.
        Task.Factory.StartNew(() =>
        {
            ReloadInstalledPackages();
            IsReady = true;
            Ready?.Invoke(this, EventArgs.Empty);
        });
    }

    #endregion

    #region INSTANCE METHODS
    
    /// <summary>
    /// Writes a file for every key, an empty list as well. That overwrites an earlier file whose
    /// actions have since succeeded at startup. A failure for one directory is logged and the
    /// remaining directories are still written.
    /// </summary>
    private void exportUninstallOnStartupList()
    {
        foreach (KeyValuePair<string, List<BaseInstallAction>> pair in m_uninstallOnStrtup)
        {
            try
            {
                string filePath = Path.Combine(pair.Key, TOUNINSTALL_FILE_NAME);
                string json = JsonConvert.SerializeObject(
                    pair.Value.Select(BaseInstallAction.Export).ToList());
                File.WriteAllText(filePath, json);
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage());
            }
        }
    }

    /// <summary>
    /// Appends to any list already held for the directory. AddWorkingDirectory calls this only for
    /// a directory it has not seen, so the same file is not imported twice. A missing file is
    /// skipped silently, while a null deserialization result is thrown, caught and logged.
    /// </summary>
    private void importUninstallOnStartupList(string workingDirectory)
    {
        try
        {
            string filePath = Path.Combine(workingDirectory, TOUNINSTALL_FILE_NAME);
            if (!File.Exists(filePath))
            {
                return;
            }

            List<object> actions;
            using (var reader = new StreamReader(filePath))
            {
                actions = JsonConvert.DeserializeObject<List<object>>(reader.ReadToEnd()) ??
                          throw new Exception("Cannot deserialize response json");
            }

            if (!m_uninstallOnStrtup.ContainsKey(workingDirectory))
            {
                m_uninstallOnStrtup.Add(workingDirectory, new List<BaseInstallAction>());
            }

            m_uninstallOnStrtup[workingDirectory].AddRange(
                actions.Select(BaseInstallAction.Import).WhereNotNull());
        }
        catch (Exception e)
        {
            LogManager.WriteError(e.GetLogMessage());
        }
    }

    /// <summary>
    /// True only when fileName resolves to a file directly inside directory. For example, with
    /// "/w/InstalledPackages" and "a.apkg" the parent is equal, while "../a.apkg" resolves to
    /// "/w/a.apkg" and "sub/a.apkg" has a deeper parent, so both give false. Trimming the trailing
    /// separator keeps "/w/InstalledPackages/" comparable to what GetDirectoryName returns.
    /// </summary>
    private static bool isDirectChildFile(string directory, string fileName)
    {
        string baseDir = Path.TrimEndingDirectorySeparator(Path.GetFullPath(directory));
        string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
        return string.Equals(Path.GetDirectoryName(fullPath), baseDir, StringComparison.Ordinal);
    }

    private static void init_InstallActionManager()
    {
        InstallActionManager.Instance.RegisterAction<CopyAction>();
        InstallActionManager.Instance.RegisterAction<InstallPackageAction>();
    }

    /// <summary>
    /// Rebuilds the entries belonging to one working directory. Manifests whose file lies under its
    /// installed folder are removed from both dictionaries, then every .apkg there is read again.
    /// Files without a readable manifest are skipped. A duplicate id makes Add throw, which is
    /// logged as a warning and rethrown after the lock token is released.
    /// </summary>
    protected void ReloadInstalledPackages(string workingDir)
    {
        string installedFolder = Path.Combine(workingDir, INSTALLED_DIRECTORY_NAME);
        DalroVio.IO.Directory.Ensure(installedFolder);

        UpgradeableReadLockToken ulockTkn = m_installedPackages.Lock.CreateUpgradeableReadToken();
        ulockTkn.Acquire();

        try
        {
            List<KeyValuePair<string, PackageManifest>> packagesToRemove = m_installedPackages.Where(
                (x =>
                {
                    return x.Value.SourceFilePath?.StartsWith(installedFolder) ?? false;
                })).ToList();
            List<KeyValuePair<string, PackageManifest>> ghostsToRemove = m_installedGhostPackages.Where(
                (x =>
                {
                    return x.Value.SourceFilePath?.StartsWith(installedFolder) ?? false;
                })).ToList();
            if (packagesToRemove.Count > 0)
            {
                m_installedPackages.RemoveRange(packagesToRemove);
            }

            foreach (KeyValuePair<string, PackageManifest> ghost in ghostsToRemove)
            {
                m_installedGhostPackages.Remove(ghost.Key);
            }

            foreach (string packageFile in Directory.EnumerateFiles(installedFolder, $"*{FILE_EXTENSION}"))
            {
                PackageManifest? manifest = PackageHelper.ExtractManifest(packageFile);
                if (manifest == null)
                {
                    continue;
                }

                if (manifest.IsGhost)
                {
                    m_installedGhostPackages.Add(manifest.Id, manifest);
                    continue;
                }

                m_installedPackages.Add(manifest.Id, manifest);
            }
        }
        catch (Exception e)
        {
            LogManager.WriteWarning(e.GetLogMessage());
            throw;
        }
        finally
        {
            ulockTkn.Dispose();
        }
    }

    /// <summary>
    /// isUpdating is the incoming manifest during an update, or null for a plain uninstall. An id
    /// found in neither dictionary counts as success, which lets InstallPackage call this for
    /// packages never installed.
    /// </summary>
    protected InstallationResult UninstallPackage(string id, PackageManifest? isUpdating)
    {
        UpgradeableReadLockToken ulockTkn = m_installedPackages.Lock.CreateUpgradeableReadToken();
        ulockTkn.Acquire();
        InstallationResult result = InstallationResult.Success;
        try
        {
            if (!m_installedPackages.TryGetValue(id, out PackageManifest manifest))
            {
                if (!m_installedGhostPackages.TryGetValue(id, out manifest))
                {
                    return result;
                }
            }

            // Only non-ghost packages count as dependants. The query is lazy and is evaluated
            // against the dictionaries at the moment All or Any runs.
            IEnumerable<PackageDependency> usageList = m_installedPackages.Values.SelectMany(x => x.Dependencies)
                .Where(x => x.Id == id);
            // When updating, the old copy may only be removed if every installed dependant accepts
            // the incoming version. With no update, any dependant at all blocks removal.
            if (isUpdating != null)
            {
                if (!usageList.All(x =>
                    {
                        if (manifest.Type == PackageType.Package)
                        {
                            return isUpdating.Version >= x.MinVersion;
                        }

                        var minNextVersion = new Version(x.MinVersion.Major, x.MinVersion.Minor, 999, 999999);
                        return isUpdating.Version >= x.MinVersion && isUpdating.Version <= minNextVersion;
                    }))
                {
                    return result.Fail();
                }
            }
            else if (usageList.Any())
            {
                return result.Fail();
            }

            if (manifest.SourceFilePath == null)
            {
                LogManager.WriteError($"Can't find installed path for file '{manifest.SourceFilePath}'");
                return result.Fail();
            }
            
            // The package file sits in InstalledPackages, so the parent of that folder is the
            // working directory and its parent is the level above. These are the two paths handed
            // to the uninstall actions.
            string? filePath = Path.GetDirectoryName(manifest.SourceFilePath);
            if (filePath == null)
            {
                LogManager.WriteError($"Can't find installed directory path for file '{manifest.SourceFilePath}'");
                return result.Fail();
            }

            DirectoryInfo? packageDir = Directory.GetParent(filePath);
            if (packageDir == null)
            {
                LogManager.WriteError($"Can't find dir parent path for path '{filePath}'");
                return result.Fail();
            }

            DirectoryInfo? workingDir = packageDir.Parent;
            if (workingDir == null)
            {
                LogManager.WriteError(
                    $"Can't find working dir parent path for path '{packageDir.FullName}'");
                return result.Fail();
            }

            string parentDir = packageDir.FullName;
            string workingDirPath = workingDir.FullName;
            List<BaseInstallAction>? revertActions = manifest.InstallActions;
            // Actions are undone in the reverse of their install order.
            revertActions.Reverse();
            foreach (BaseInstallAction action in revertActions)
            {
                // A failed action does not stop the loop. It is queued under the working directory
                // for retry at the next startup and forces RestartRequired, while the package
                // itself is still removed.
                InstallationResult uniRes = action.Uninstall(workingDirPath, parentDir);
                if (uniRes.Result)
                {
                    result.RestartRequired |= uniRes.RestartRequired;
                    continue;
                }

                result.RestartRequired = true;
                LogManager.WriteWarning("Uninstall action {0} FAILED! Retry on startup", action);
                if (!m_uninstallOnStrtup.ContainsKey(parentDir))
                {
                    m_uninstallOnStrtup.Add(parentDir, new List<BaseInstallAction>());
                }

                m_uninstallOnStrtup[parentDir].Add(action);
            }

            File.Delete(manifest.SourceFilePath);
            // Tries the normal dictionary first and only then the ghost one, so an id is removed
            // from whichever holds it.
            if (!m_installedPackages.Remove(id) && !m_installedGhostPackages.Remove(id))
            {
                return result.Fail();
            }

            if (result.Result)
            {
                // Ghost dependencies go through the plain uninstall, which refuses while any
                // installed package still depends on them. A shared ghost therefore stays, and the
                // results of these calls are not used.
                foreach (string pid in manifest.Dependencies.Select(pd => pd.Id)
                    .Where(pid => m_installedGhostPackages.ContainsKey(pid)))
                {
                    UninstallPackage(pid);
                }
            }
        }
        catch (Exception e)
        {
            LogManager.WriteError(e.GetLogMessage());
            result = result.Fail();
        }
        finally
        {
            ulockTkn.Dispose();
        }

        return result;
    }

    #endregion

    #region PUBLIC METHODS

    /// <summary>
    /// The stored entry is path plus "PackageManager", created on disk even when already known.
    /// InstallPackage compares against these exact strings. loadInstalled is false when Configure
    /// adds the app data directory, since the automations-ready handler reloads everything later.
    /// </summary>
    public void AddWorkingDirectory(string path, bool loadInstalled)
    {
        string workingDirectory = Path.Combine(path, DIRECTORY_NAME);
        DalroVio.IO.Directory.Ensure(workingDirectory);
        if (WorkingDirectories.Contains(workingDirectory))
        {
            return;
        }

        WorkingDirectories.Add(workingDirectory);

        importUninstallOnStartupList(workingDirectory);

        if (loadInstalled)
        {
            ReloadInstalledPackages(workingDirectory);
        }
    }

    /// <summary>
    /// Only the first call has any effect. It must run before the host raises Startup for queued
    /// uninstalls to be retried, and the app data working directory it adds is imported
    /// immediately.
    /// </summary>
    public void Configure(IHostApplication hostApp)
    {
        if (m_configured)
        {
            return;
        }

        m_configured = true;
        hostApp.Exit += hostApp_Exit;
        hostApp.Startup += hostApp_Startup;


        if (hostApp is IPluginHostSupportPluginsAutomations pluginAutomations)
        {
            pluginAutomations.OnPluginsAutomationsReady += pluginAutomations_OnPluginsAutomationsReady;
        }

        AddWorkingDirectory(hostApp.Info.AppDataDirectory, false);
    }

    /// <summary>
    /// Ghosts are checked only after the normal dictionary misses and only when includeGhosts is
    /// true.
    /// </summary>
    public PackageManifest? FindPackage(string id, bool includeGhosts)
    {
        if (m_installedPackages.TryGetValue(id, out PackageManifest manifest))
        {
            return manifest;
        }

        if (includeGhosts && m_installedGhostPackages.TryGetValue(id, out manifest))
        {
            return manifest;
        }

        return null;
    }

    /// <summary>
    ///     Installs a package in the PackageManager directory
    /// </summary>
    /// <param name="path">Path to the apkg file</param>
    /// <returns>The result of the installation</returns>
    public InstallationResult InstallPackage(string path)
    {
        // Uses the first working directory added. With none added, null makes the overload return
        // Failure.
        return InstallPackage(path, WorkingDirectories.FirstOrDefault());
    }

    /// <summary>
    ///     Installs a package in the PackageManager directory
    /// </summary>
    /// <param name="path">Path to the apkg file</param>
    /// <param name="workingDir">Working directory to install the package in</param>
    /// <returns>The result of the installation</returns>
    public InstallationResult InstallPackage(string path, string? workingDir)
    {
        // workingDir must be one of the registered working directory strings, not just an existing
        // folder.
        if (string.IsNullOrWhiteSpace(workingDir) || !Directory.Exists(workingDir) ||
            !WorkingDirectories.Contains(workingDir))
        {
            return InstallationResult.Failure;
        }

        if (!PackageHelper.GetInstallationData(path, out string destDir, out PackageManifest manifest))
        {
            return InstallationResult.Failure;
        }

        Version gVersion = VersionHandler.GlobalVersion;
        // MaxClientVersion only limits the range when IsMaxClientVersionValid reports it as set.
        if (manifest.MinClientVersion > gVersion ||
            manifest.IsMaxClientVersionValid() && manifest.MaxClientVersion < gVersion)
        {
            return InstallationResult.Failure;
        }

        // Automation packs are never copied into the installed folder, so only other types need an
        // id that yields a file directly inside it.
        if (manifest.Type != PackageType.AutomationsPack &&
            !isDirectChildFile(Path.Combine(workingDir, INSTALLED_DIRECTORY_NAME), manifest.Id + FILE_EXTENSION))
        {
            LogManager.WriteError($"Invalid package id '{manifest.Id}'");
            return InstallationResult.Failure;
        }

        UpgradeableReadLockToken ulockTkn = m_installedPackages.Lock.CreateUpgradeableReadToken();
        ulockTkn.Acquire();
        InstallationResult result = InstallationResult.Success;
        PackageManifest? oldManifest = FindPackage(manifest.Id, true);
        // A backup is taken only when an earlier copy exists on disk and the new package will be
        // stored. File.Exists returns false for a null path, which covers a first install.
        string? oldCopy = manifest.Type != PackageType.AutomationsPack && File.Exists(oldManifest?.SourceFilePath)
            ? Path.GetTempFileName()
            : null;
        try
        {
            // Any installed copy with the same id is removed first, kept aside so that a failed
            // update can put it back. Passing the new manifest selects the version check against
            // dependants instead of refusing outright whenever something depends on it.
            if (oldCopy != null)
            {
                File.Copy(oldManifest!.SourceFilePath!, oldCopy, true);
            }

            result += UninstallPackage(manifest.Id, manifest);
            if (!result.Result)
            {
                return result;
            }

            string parentDirectory;
            if (manifest.Dependencies.Count > 0)
            {
                List<PackageManifest>? dependencies = null;

                foreach (PackageDependency dependency in manifest.Dependencies)
                {
                    string dependencyId = dependency.Id;
                    Version minDependencyVersion = dependency.MinVersion;
                    // A dependency is satisfied by an installed or ghost package of at least
                    // MinVersion. Otherwise the package server is tried, and then the package's
                    // own dependencies folder.
                    if (m_installedPackages.ContainsKey(dependencyId) &&
                        m_installedPackages[dependencyId].Version >= minDependencyVersion)
                    {
                    }
                    else if (m_installedGhostPackages.ContainsKey(dependencyId) &&
                             m_installedGhostPackages[dependencyId].Version >= minDependencyVersion)
                    {
                    }
                    else if (PackageManagerServer.DownloadPackage(dependencyId, minDependencyVersion, out string file))
                    {
                        // Dependencies are installed recursively into the same working directory,
                        // so their own dependencies are resolved the same way.
                        result += InstallPackage(file, workingDir);
                        if (result.Result)
                        {
                            continue;
                        }

                        LogManager.WriteError($"Dependency {dependencyId}_{minDependencyVersion} can't be installed");
                        return result;
                    }
                    else
                    {
                        // The bundled folder is scanned once, on the first dependency that needs
                        // it, and the manifest list is reused for later ones.
                        if (dependencies == null)
                        {
                            string depFilePath = Path.Combine(destDir, DEPENDENCIES_SPECIAL_FOLDER_NAME);
                            if (!Directory.Exists(depFilePath))
                            {
                                LogManager.WriteError($"Dependency {dependencyId}_{minDependencyVersion} can't be found");
                                return result.Fail();
                            }

                            dependencies = Directory.EnumerateFiles(depFilePath, "*.apkg").Select(PackageHelper.ExtractManifest)
                                .WhereNotNull().ToList();
                        }

                        // The first manifest with a matching id and a high enough version is
                        // taken, not necessarily the newest.
                        PackageManifest? diskDependency = dependencies.FirstOrDefault(x =>
                            x.Id == dependencyId && x.Version >= minDependencyVersion);
                        if (diskDependency == null)
                        {
                            LogManager.WriteError($"Dependency {dependencyId}_{minDependencyVersion} can't be found");
                            return result.Fail();
                        }
                        
                        if (diskDependency.SourceFilePath == null)
                        {
                            LogManager.WriteError($"Dependency {dependencyId}_{minDependencyVersion} can't be found on disk");
                            return result.Fail();
                        }
                        
                        result += InstallPackage(diskDependency.SourceFilePath, workingDir);
                        if (result.Result)
                        {
                            continue;
                        }

                        LogManager.WriteError($"Dependency {dependencyId}_{minDependencyVersion} can't be installed");
                        return result;
                    }
                }
            }

            // Same first argument that uninstall actions later receive: the directory above the
            // working directory.
            parentDirectory = Directory.GetParent(workingDir)?.FullName ?? throw new Exception($"Can't find working dir parent '{workingDir}'");
            for (var i = 0; i < manifest.InstallActions.Count; i++)
            {
                BaseInstallAction action = manifest.InstallActions[i];
                result += action.Install(parentDirectory, destDir, workingDir);
                if (result.Result)
                {
                    continue;
                }

                LogManager.WriteError("Install action {0} FAILED!", action);
                // Only the actions that already succeeded are reverted, newest first. With actions
                // A, B and C and C failing, B is undone and then A.
                for (int j = i - 1; j >= 0; j--)
                {
                    action = manifest.InstallActions[j];
                    InstallationResult revertResult = action.Uninstall(parentDirectory, workingDir);
                    if (!revertResult.Result)
                    {
                        LogManager.WriteWarning("Revert action {0} FAILED!", action);
                    }

                    result += revertResult;
                }

                return result;
            }

            if (manifest.Type != PackageType.AutomationsPack)
            {
                string installDir = Path.Combine(workingDir, INSTALLED_DIRECTORY_NAME);
                DalroVio.IO.Directory.Ensure(installDir);

                string copyPath = Path.Combine(installDir, manifest.Id + FILE_EXTENSION);
                // The package file is copied rather than moved, so the caller's file stays in
                // place. A reload finds the copy as "<id>.apkg" under this working directory.
                File.Copy(path, copyPath, true);

                manifest.SourceFilePath = copyPath;

                if (manifest.IsGhost)
                {
                    m_installedGhostPackages.Add(manifest.Id, manifest);
                }
                else
                {
                    m_installedPackages.Add(manifest.Id, manifest);
                }
            }
        }
        catch (Exception e)
        {
            LogManager.WriteError(e.GetLogMessage());
            result = result.Fail();
        }
        finally
        {
            // An update that failed after the old copy was removed installs the old copy again.
            if (oldCopy != null && FindPackage(manifest.Id, true) == null)
            {
                InstallPackage(oldCopy, Path.GetDirectoryName(Path.GetDirectoryName(oldManifest!.SourceFilePath)));
            }

            if (oldCopy != null)
            {
                DalroVio.IO.File.TryDelete(oldCopy);
            }

            ulockTkn.Dispose();
        }

        // Removes the directory that GetInstallationData produced for this package.
        DalroVio.IO.Directory.TryDelete(destDir, true);
        return result;
    }

    public bool IsGhostPackage(string packageUniqueId)
    {
        return m_installedGhostPackages.ContainsKey(packageUniqueId);
    }

    /// <summary>
    /// Reloads working directories in the order they were added. An exception from one directory
    /// stops the remaining ones.
    /// </summary>
    public void ReloadInstalledPackages()
    {
        foreach (string workingDir in WorkingDirectories)
        {
            ReloadInstalledPackages(workingDir);
        }
    }

    /// <summary>
    /// A plain uninstall, refused whenever any installed package lists this id as a dependency.
    /// </summary>
    public InstallationResult UninstallPackage(string id)
    {
        return UninstallPackage(id, null);
    }

    #endregion
}
