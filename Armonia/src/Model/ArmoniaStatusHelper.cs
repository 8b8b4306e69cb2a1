/*
 * Builds and restores a whole-project snapshot (ArmoniaStatus) of the audio system.
 * CreateArmoniaStatus collects project infos, user-created Dante data and an exported
 * installation-system folder. It then collects, on background tasks, the status of plugins,
 * features, entities and remote entities, and returns null if any part fails. LoadArmoniaStatus
 * replays a snapshot in a fixed order: layout on the UI thread, system infos, features, Dante,
 * entities, group/speaker/zone mappings, remote entities, installation system, remote links and
 * finally plugins. In template mode entity ids are replaced by new GUIDs through one old-to-new
 * map that later steps use to rewrite references. The progress helpers wrap each step, report
 * percentages through AudioSystemImportExportCommon and turn exceptions into a false result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Armonia.Common;
using Armonia.Localization;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Extensions;
using DalroVio.Audio.Common;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.Status;
using DalroVio.Audio.Projects.Status;
using DalroVio.Collections.Threading;
using DalroVio.Controls.Designer;
using DalroVio.Controls.Layout;
using DalroVio.DataMining;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM.Windows;
using DalroVio.PrivateSecurity;
using DalroVio.Plugins;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Globalization;
using DalroVio.Windows;
using DalroVio.Wrapper.Audinate;
using DalroVio.Audio.Projects.Interfaces;
using Path = System.IO.Path;
using File = System.IO.File;
using Directory = System.IO.Directory;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using IProvideProjectMode = DalroVio.Audio.Entities.Interfaces.IProvideProjectMode;
using ProjectMode = DalroVio.Audio.Entities.Enums.ProjectMode;

namespace Armonia.Model;

/// <summary>
/// Every member is static, so the class keeps no state between calls; the protected progress
/// helpers are meant for use here and in derived classes.
/// </summary>
class ArmoniaStatusHelper
{
    /// <summary>
    /// Adds one saved entity to the audio system and reports the outcome as a bool instead of
    /// throwing. A null ModelId is rejected before anything changes. When newGuid is non-null the
    /// status object's Id is overwritten in place, and the mapping pass in LoadArmoniaStatus later
    /// reads that changed Id. Template loads use StatusOperation.Template, normal loads
    /// StatusOperation.Restore.
    /// </summary>
    private static bool addEntity(AudioSystemStatusEntity status, string newGuid, bool loadAsTemplate, AudioSystem audioSystem)
    {
        var name = status.Name + " (" + status.Id + ")";

        LogManager.WriteTrace("Adding entity " + name);
        try
        {
            if (status.ModelId == null)
            {
                LogManager.WriteWarning("Invalid model id in entity " + name);
                return false;
            }

            // Only template loads pass a new id; for a restore newGuid is null and the saved id is
            // kept.
            if (newGuid != null)
            {
                status.Id = newGuid;
            }

            if (audioSystem.AddEntity(status, loadAsTemplate ? StatusOperation.Template : StatusOperation.Restore))
            {
                LogManager.WriteTrace("Added entity " + name);
                return true;
            }

            LogManager.WriteWarning("Failed to add entity " + name);
            return false;
        }
        catch (InvalidCastException e)
        {
            LogManager.WriteWarning(e.GetLogMessage("Failed to add entity " + name));
            return false;
        }
        catch (Exception e)
        {
            LogManager.WriteWarning(e.GetLogMessage("Exception on add entity " + name));
            return false;
        }
    }

    /// <summary>
    /// Captures one entity's fast-downloadable status inside Task.Run. An exception is logged and
    /// yields a null status paired with the entity id; CreateArmoniaStatus treats that null as
    /// failure of the whole snapshot.
    /// </summary>
    private static Task<(string id, AudioSystemStatusEntity? entity)> getEntityStatusAsync(IEntity entity)
    {
        return Task.Run(() =>
        {
            AudioSystemStatusEntity? status;
            try
            {
                status = AudioSystem.GetEntityRepresentation(entity, StatusOperation.GetFastDownloadable);
            }
            catch (Exception e)
            {
                e.LogAsError("Exception while getting entity " + entity.GetLogInfos() + " status");
                status = null;
            }
            return (entity.Id.ToString(), status);
        });
    }

    /// <summary>
    /// Same pattern as getEntityStatusAsync, for a feature keyed by its Id as text.
    /// </summary>
    private static Task<(string id, BaseStatus? status)> getFeatureStatusAsync(Feature feature)
    {
        return Task.Run(() =>
        {
            BaseStatus? status;
            try
            {
                status = AudioSystem.GetFeatureRepresentation(feature, StatusOperation.GetFastDownloadable);
            }
            catch (Exception e)
            {
                e.LogAsError("Exception while getting plugin " + feature.Name + " status");
                status = null;
            }
            return (feature.Id.ToString(), status);
        });
    }

    /// <summary>
    /// Reads the plugin's own GetStatus; a plugin that is not IStatusAware yields null, which the
    /// caller treats as failure. The result is keyed by the plugin token's Guid, the same key
    /// LoadArmoniaStatus uses to find the room provider's saved status.
    /// </summary>
    private static Task<(string id, BaseStatus? status)> getPluginStatusAsync(Plugin plugin)
    {
        return Task.Run(() =>
        {
            BaseStatus? status;
            try
            {
                status = (plugin as IStatusAware)?.GetStatus();
            }
            catch (Exception e)
            {
                e.LogAsError("Exception while getting plugin " + plugin.Token.Name + " status");
                status = null;
            }
            return (plugin.Token.Guid.ToString(), status);
        });
    }

    /// <summary>
    /// One remote entity wrapper can produce a list of statuses; the tuple is keyed by the
    /// wrapper's UniqueId, while the caller re-keys each list item by its EntityGuid.
    /// </summary>
    private static Task<(string uniqueId, List<AudioSystemStatusRemoteEntity>? status)> getRemoteEntityStatusAsync(RemoteEntityWrapper remoteEntity)
    {
        return Task.Run(() =>
        {
            List<AudioSystemStatusRemoteEntity>? status;
            try
            {
                status = AudioSystem.GetRemoteEntitiesRepresentation(remoteEntity, StatusOperation.GetFastDownloadable);
            }
            catch (Exception e)
            {
                e.LogAsError("Exception while getting remote entity " + remoteEntity.UniqueId + " status");
                status = null;
            }
            return (remoteEntity.UniqueId, status);
        });
    }

    /// <summary>
    /// Runs load over the elements one after another in list order, keeps going after a failure and
    /// returns true only if every call succeeded. Progress is saved as 0 before the first element,
    /// then as the completed share in integer percent after each element, and finally as 100.
    /// Example: with 3 elements the reported values are 0, 33, 66, 100, 100.
    /// </summary>
    protected static bool ForWithProgress<TElement>(IList<TElement> elements, TextKey formatKey, string elementName, Func<TElement, bool> load)
    {
        var count = elements.Count;
        // An empty list returns true without reporting any status, which also keeps count from
        // being a divisor of zero below.
        if (count == 0) return true;

        AudioSystemImportExportCommon.SaveStatus(formatKey, 0, elementName);

        var result = true;
        for (var i = 0; i < count; i++)
        {
            bool success;
            try
            {
                success = load(elements[i]);
            }
            catch (Exception ex)
            {
                ex.LogAsError($"Exception while loading element {i} for {elementName}");
                success = false;
            }

            if (!success) result = false;

            var progress = (i + 1) * 100 / count;
            AudioSystemImportExportCommon.SaveStatus(formatKey, progress, elementName);
        }

        AudioSystemImportExportCommon.SaveStatus(formatKey, 100, elementName);
        return result;
    }

    /// <summary>
    /// Variant of ForWithProgress in which every load call is wrapped in Task.Run, so callers keep
    /// shared data in thread-safe lists or under a lock. The awaited result array is combined with
    /// All, so the method returns true only when every element succeeded. Progress counts completed
    /// elements rather than positions: with 4 elements each completion reports 25, 50, 75 or 100
    /// depending on how many have finished, followed by a final 100.
    /// </summary>
    protected static async Task<bool> ForWithProgressAsync<TElement>(ICollection<TElement> elements, TextKey formatKey, string elementName, Func<TElement, bool> load)
    {
        var count = elements.Count;
        if (count == 0) return true;

        // Shared completion counter; its write lock serializes the increments coming from the
        // separate tasks.
        var progress = new ThreadSafe<int>(0);

        AudioSystemImportExportCommon.SaveStatus(formatKey, 0, elementName);

        var result = await elements.SelectAsync((x, i) =>
        {
            return Task.Run(() =>
            {
                bool success;
                try
                {
                    success = load(x);
                }
                catch (Exception ex)
                {
                    ex.LogAsError($"Exception while loading element {i} for {elementName}");
                    success = false;
                }

                using (var writeToken = progress.Lock.CreateWriteToken())
                {
                    writeToken.Acquire();
                    progress.Value += 1;
                }
                var currProgress = progress.Value * 100 / count;
                AudioSystemImportExportCommon.SaveStatus(formatKey, currProgress, elementName);
                return success;
            });
        });

        AudioSystemImportExportCommon.SaveStatus(formatKey, 100, elementName);
        return result.All(x => x);
    }

    /// <summary>
    /// Sequential wrapper preset to the LoadingElement text key; LoadArmoniaStatus uses it for the
    /// mapping steps and ignores its result, since those callbacks always return true.
    /// </summary>
    protected static bool LoadingWithProgress<TElement>(IList<TElement> elements, string elementName, Func<TElement, bool> load)
    {
        return ForWithProgress(elements, TextKeysArmonia.LoadingElement, elementName, load);
    }

    /// <summary>
    /// Task-based wrapper with the same LoadingElement key, used for the features, entities, remote
    /// entities, remote links and plugins steps.
    /// </summary>
    protected static async Task<bool> LoadingWithProgressAsync<TElement>(ICollection<TElement> elements, string elementName, Func<TElement, bool> load)
    {
        return await ForWithProgressAsync(elements, TextKeysArmonia.LoadingElement, elementName, load);
    }

    /// <summary>
    /// Builds a snapshot of the current system and returns null on the first failing part rather
    /// than a partial status. The Dante and installation-system exports run first. The four status
    /// collections are then started together and awaited one after another while their results are
    /// copied into the status dictionaries. isTemplate and isForceLocal only affect the
    /// IsCloudProject flag.
    /// </summary>
    public static async Task<ArmoniaStatus?> CreateArmoniaStatus(AudioSystem audioSystem, bool isTemplate, bool isForceLocal)
    {
        // Info
        var audioSystemStatus = GetAudioSystemInfos(isTemplate, isForceLocal);

        // Dante
        var userCreatedDanteOutput = new StringBuilder();
        if (!DanteApiManager.Instance.ExportUserCreatedToFile(userCreatedDanteOutput))
        {
            LogManager.WriteError("Error while exporting user created dante devices");
            return null;
        }

        // Inst Sys
        var entitiesList = audioSystem.Entities.ToList();

        var instSysDataPath = (string?)null;
        // Without an installation configuration InstSysDataPath stays null; Directory.Exists is
        // false for null, so LoadArmoniaStatus then skips the installation import.
        var configurationStatus = InstallationSystemManager.Instance.GetTotalConfiguration();
        if (configurationStatus != null)
        {
            // The configuration is written to a new unique temp folder, and only that folder's
            // path is stored in the snapshot.
            var tempPath = TempManager.GetUniqueTempFolder();
            if (!InstallationSystemHelper.ExportToFolder(tempPath, configurationStatus, entitiesList))
            {
                return null;
            }

            instSysDataPath = tempPath;
        }

        // Only active plugins that are both IStatusAware and AudioSuitePlugin are captured.
        var pluginsStatusTask = PluginManager.ActivePlugins.OfType<IStatusAware>().ToList().OfType<AudioSuitePlugin>().ToList().SelectAsync(getPluginStatusAsync);
        var featuresList = audioSystem.Features.OfType<IStatusAware>().ToList().OfType<Feature>().ToList();
        var featuresStatusTask = featuresList.SelectAsync(getFeatureStatusAsync); // Calculate features status in paralel
        var entitiesStatusTask = entitiesList.SelectAsync(getEntityStatusAsync); // Calculate entities status in paralel
        var remoteEntitiesList = audioSystem.RemoteEntities.ToList(); // Remote Entities
        var remoteEntitiesStatusTask = remoteEntitiesList.SelectAsync(getRemoteEntityStatusAsync); // Calculate remote entities status in paralel

        // Dante data is kept as the exported text; LoadArmoniaStatus splits it back into lines on
        // Environment.NewLine.
        var status = new ArmoniaStatus(audioSystemStatus)
        {
            DanteManagerData = userCreatedDanteOutput.ToString(),
            InstSysDataPath = instSysDataPath
        };

        // A null status means the helper caught an exception; the snapshot is abandoned rather
        // than saved without that plugin, and the same holds for features, entities and remote
        // entities below.
        foreach (var (pluginGuid, pluginStatus) in await pluginsStatusTask) // Wait calculate plugins status in paralel end
        {
            if (pluginStatus == null) return null;
            status.Plugins.Add(pluginGuid, pluginStatus);
        }

        foreach (var (featureId, featureStatus) in await featuresStatusTask) // Wait calculate features status in paralel end
        {
            if (featureStatus == null) return null;
            status.Features.Add(featureId, featureStatus);
        }

        foreach (var (entityId, entityStatus) in await entitiesStatusTask) // Wait calculate entities status in paralel end
        {
            if (entityStatus == null) return null;
            status.Entities.Add(entityId, entityStatus);
        }

        // Each wrapper's list is flattened into RemoteEntities keyed by EntityGuid, so several
        // wrappers contribute to one dictionary.
        var remoteEntitiesStatuses = await remoteEntitiesStatusTask;  // Wait calculate remote entities status in paralel end

        for (var i = 0; i < remoteEntitiesStatuses.Length; i++)
        {
            var remoteEntityStatus = remoteEntitiesStatuses[i];

            if (remoteEntityStatus.status == null) return null;
            foreach (var remoteEntity in remoteEntityStatus.status)
            {
                status.RemoteEntities.Add(remoteEntity.EntityGuid, remoteEntity);
            }
        }

        return status;
    }

    /// <summary>
    /// Reads project identity and mode from IoC services. Ids are formatted with "N", 32 hex digits
    /// without hyphens, which Guid.Parse accepts again on load. A snapshot is marked as a cloud
    /// project only when the project is one and the export is neither a template nor forced local.
    /// </summary>
    public static AudioSystemInfoStatus GetAudioSystemInfos(bool isTemplate, bool isForceLocal)
    {
        var projectInfoService = IoC.Get<IProvideProjectInfos>();
        var projectId = projectInfoService.ProjectId.ToString("N");
        var projectVersionId = projectInfoService.ProjectVersionId.ToString("N");

        return new AudioSystemInfoStatus
        {
            SystemName = projectInfoService.ProjectName,
            ProjectId = projectId,
            ProjectVersionId = projectVersionId,
            IsInstallationMode = IoC.Get<IProvideProjectMode>().ProjectMode == ProjectMode.Installation,
            IsCloudProject = projectInfoService.IsCloudProject && !isTemplate && !isForceLocal
        };
    }

    /// <summary>
    /// Replays a snapshot into the current audio system. It returns false only when the layout or
    /// installation-system import fails or an exception escapes; failures in features, Dante,
    /// entities, remote entities and plugins are logged, and entity failures are also shown to the
    /// user, but loading continues. Entities must exist before their mappings are restored, remote
    /// entities before their links, and plugins come last with the id map built earlier.
    /// </summary>
    public static async Task<bool> LoadArmoniaStatus(ArmoniaStatus armoniaStatus, bool loadAsTemplate)
    {
        try
        {
            var audioSystem = IoC.Get<IAudioSystemManagementService>().AudioSystem;

            // Restore audio system infos
            var resetAudioSystem = !audioSystem.Entities.Any();

            var audioSystemInfos = armoniaStatus.SystemInfo;

            // newGuidsMap maps saved entity ids to new ids in template mode; guidsAlreadyChanged
            // records that the layout step already produced it, so entity loading must reuse its
            // ids instead of generating new ones.
            Dictionary<string, string>? newGuidsMap = null;
            var guidsAlreadyChanged = false;
            // Apply layout data only once
            if (!string.IsNullOrWhiteSpace(armoniaStatus.LayoutData))
            {
                LogManager.WriteTrace("LoadArmoniaStatus: Loading layout data");
                AudioSystemImportExportCommon.SaveStatusLoading("Layout Data");
                var layoutLoaded = false;
                // Layout objects are UI elements, so the whole step runs on the UI thread and
                // hands its outcome back through layoutLoaded.
                Execute.OnUIThread(() =>
                {
                    try
                    {
                        using var input = new StringReader(armoniaStatus.LayoutData);
                        using var reader = XmlReader.Create(input);

                        if (loadAsTemplate)
                        {
                            // The room provider is the first active plugin that can both load
                            // templates and manage rooms; its saved status is looked up by token
                            // Guid and prepared with an empty id map before the layout is
                            // measured.
                            var roomProvider = PluginManager.ActivePlugins.OfType<AudioSuitePlugin>().FirstOrDefault(x => x is ICanLoadTemplate can && can is IManageRooms);
                            var rooms = armoniaStatus.Plugins.GetValueOrDefault(roomProvider?.Token.Guid.ToString() ?? string.Empty);
                            if (rooms != null)
                            {
                                (roomProvider as ICanLoadTemplate)?.PrepareStatus(new Dictionary<string, string>(0), rooms, resetAudioSystem);
                            }

                            // The workspace is shown so its DesignerBox controls exist and report
                            // positions and ActualWidth; a box without a Tag is keyed by an empty
                            // name.
                            var workspace = IoC.Get<IWorkspace>();
                            workspace.Show();
                            var designerBoxes = ((workspace.GetView() as DependencyObject)?.FindChildren<DesignerBox>()) ?? [];
                            // Per designer box, keyed by its Tag text, records the widest extent
                            // of its controls as ActualWidth plus X plus 10. Example: a control at
                            // X=120 with width 80 gives 210. The map is handed to
                            // DeserializeChangingLayoutIds.
                            var maximumWidths = new Dictionary<string, double>();
                            foreach (var designerBox in designerBoxes)
                            {
                                var listName = designerBox.Tag?.ToString() ?? string.Empty;
                                // Add throws on a second box with the same Tag; the catch below
                                // then marks the layout load as failed.
                                maximumWidths.Add(listName, 0);

                                var minimumX = 0d;

                                // Designerbox with more than one room - stop
                                if (rooms != null &&
                                    ((listName.Equals("amplifier") &&
                                      rooms.Registry.TryGetValue("AmpliRooms", out BaseStatus? ampliRooms) &&
                                      ampliRooms != null &&
                                      ampliRooms.Registry.TryGetValue("roomsCount", out int ampliRoomsCount) && ampliRoomsCount > 1) ||
                                      (listName.Equals("speaker") &&
                                       rooms.Registry.TryGetValue("SpeakerRooms", out BaseStatus? speakerRooms) &&
                                       speakerRooms != null &&
                                       speakerRooms.Registry.TryGetValue("roomsCount", out int speakerRoomsCount) &&
                                       speakerRoomsCount > 1)))
                                {
                                    // When the amplifier or speaker box belongs to a saved system
                                    // with more than one room, the break leaves the loop over
                                    // designer boxes, so this box keeps width 0 and later boxes
                                    // get no entry.
                                    break;
                                }

                                foreach (var item in designerBox.Items)
                                {
                                    if (item is not Control typedItem)
                                    {
                                        continue;
                                    }

                                    // A position that cannot be read is logged and treated as 0,
                                    // so one control cannot fail the whole layout.
                                    double x;
                                    try
                                    {
                                        x = designerBox.GetElementPosition(typedItem, new Point(0, 0)).X;
                                    }
                                    catch (Exception ex)
                                    {
                                        LogManager.WriteError(ex.GetLogMessage("Error on template position get: "));
                                        x = 0;
                                    }

                                    minimumX = Math.Min(minimumX, x);
                                    maximumWidths[listName] = Math.Max(maximumWidths[listName], typedItem.ActualWidth + x + 10);
                                }
                            }

                            // Deserializes the layout while assigning new ids and returns the
                            // old-to-new map that entity loading, the mapping rewrite and the
                            // plugin restore then reuse.
                            newGuidsMap = LayoutManager.DeserializeChangingLayoutIds(reader, maximumWidths);
                            guidsAlreadyChanged = true;
                        }
                        else
                        {
                            // A restore keeps the saved ids, so no map is created here.
                            LayoutManager.Deserialize(reader);
                        }


                        layoutLoaded = true;
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsError("Exception while importing audio system layout");
                        layoutLoaded = false;
                    }
                });

                // A layout failure aborts the load before any system info or entity is changed.
                if (!layoutLoaded)
                {
                    LogManager.WriteError("An error occured while applying the layout data");
                    return false;
                }
                LogManager.WriteTrace("LoadArmoniaStatus: Layout data loaded");
            }
            else
            {
                // Normal scenario on template loading
                LogManager.WriteWarning("LoadArmoniaStatus: no layout data to load");
            }

            // Discovery is started only for a real restore; template loads skip it.
            if (!loadAsTemplate)
            {
                audioSystem.CommunicationManager.Discovery();
            }

            LogManager.WriteTrace("LoadArmoniaStatus: Loading system infos");
            AudioSystemImportExportCommon.SaveStatusLoading("System infos");
            audioSystem.Name = armoniaStatus.SystemInfo.SystemName;
            if (!loadAsTemplate)
            {
                // Guid.Parse throws on a malformed saved id, which ends the load through the outer
                // catch; a blank version id is replaced by a new GUID instead.
                var projectId = Guid.Parse(audioSystemInfos.ProjectId);
                var projectVersionId = string.IsNullOrWhiteSpace(audioSystemInfos.ProjectVersionId) ? Guid.NewGuid() : Guid.Parse(audioSystemInfos.ProjectVersionId);

                IoC.Get<IProvideProjectMode>().ProjectMode = audioSystemInfos.IsInstallationMode ? ProjectMode.Installation : ProjectMode.Performance;

                var isCloudProject = audioSystemInfos.IsCloudProject;
                // A cloud project keeps its current project name; only local projects take the
                // name from the snapshot.
                if (!isCloudProject)
                {
                    IoC.Get<IAudioSystemManagementService>().ProjectName = armoniaStatus.SystemInfo.SystemName;
                }
                IoC.Get<IAudioSystemManagementService>().SetProjectId(projectId);
                IoC.Get<IAudioSystemManagementService>().SetProjectVersionId(projectVersionId);
                IoC.Get<IAudioSystemManagementService>().SetIsCloudProject(isCloudProject);
            }
            else
            {
                // Template loads only adopt the project mode and leave the current project ids
                // untouched.
                IoC.Get<IProvideProjectMode>().ProjectMode = audioSystemInfos.IsInstallationMode ? ProjectMode.Installation : ProjectMode.Performance;
            }

            LogManager.WriteTrace("LoadArmoniaStatus: System infos loaded");

            // Restore features
            if (!loadAsTemplate)
            {
                LogManager.WriteTrace("LoadArmoniaStatus: Loading features");
                // Features are restored only for a full restore; a failure is logged and loading
                // carries on.
                if (!await LoadingWithProgressAsync(armoniaStatus.Features, "Features", data =>
                {
                    return audioSystem.SetFeatureStatus(data.Value, loadAsTemplate);
                }))
                {
                    LogManager.WriteError("LoadArmoniaStatus: Features load failed");
                }
                else
                {
                    LogManager.WriteTrace("LoadArmoniaStatus: Features loaded");
                }
            }

            AudioSystemImportExportCommon.SaveStatusLoading("Aoip devices");

            // Dante

            LogManager.WriteTrace("LoadArmoniaStatus: Loading dante devices");
            // For a restore the existing user-created Dante flows and devices are cleared first; a
            // template adds its Dante data on top of the current ones.
            if (!loadAsTemplate)
            {
                DanteApiManager.Instance.ClearAllUserCreatedFlowsAndDevices();
            }
            if (!string.IsNullOrEmpty(armoniaStatus.DanteManagerData))
            {
                // Splits the text back into the lines written by ExportUserCreatedToFile in
                // CreateArmoniaStatus.
                var data = armoniaStatus.DanteManagerData.Split(Environment.NewLine);
                if (!DanteApiManager.Instance.ImportUserCreatedFromFile(data))
                {
                    LogManager.WriteError("LoadArmoniaStatus: Error while loading user created dante devices");
                }
            }

            LogManager.WriteTrace("LoadArmoniaStatus: Dante devices loaded");

            // Restore entities
            if (loadAsTemplate && !guidsAlreadyChanged)
            {
                // Template load without layout data: this empty map is filled with a new GUID per
                // entity during entity loading.
                newGuidsMap = new Dictionary<string, string>();
            }

            LogManager.WriteWarning("LoadArmoniaStatus: loading entities");
            // The result lists are thread-safe and newGuidsMap is touched only under newGuidsLock,
            // because the load callbacks run inside separate tasks.
            var failedEntities = new ThreadSafeList<AudioSystemStatusEntity>();
            var loadedEntities = new ThreadSafeList<AudioSystemStatusEntity>();
            var newGuidsLock = new object();
            if (!await LoadingWithProgressAsync(armoniaStatus.Entities, "Entities", data =>
            {
                var guid = data.Key;
                string? status;
                lock (newGuidsLock)
                {
                    // Choosing the id: a restore gives null so the saved id is kept; a template
                    // with a layout map reads the id the layout assigned, and an indexer miss
                    // throws and counts as that entity failing; a template without one records a
                    // new GUID. Example: saved key "27" becomes map["27"] = a new GUID, which the
                    // mapping step below looks up.
                    status = loadAsTemplate
                        ? newGuidsMap == null
                                      ? null
                                      : guidsAlreadyChanged
                                          ? newGuidsMap[guid]
                                          : newGuidsMap[guid] = Guid.NewGuid().ToString()
                        : null;
                }
                if (addEntity(data.Value, status, loadAsTemplate, audioSystem))
                {
                    loadedEntities.Add(data.Value);
                    return true;
                }
                failedEntities.Add(data.Value);

                return false;

            }))
            {
                // failedEntities holds only entities rejected by addEntity, so the message box
                // appears only when at least one name is listed.
                var failedEntitiesName = string.Join(", ", failedEntities.Select(x => x.Name));
                LogManager.WriteError("LoadArmoniaStatus: Error while loading entities: " + failedEntitiesName);
                if (!string.IsNullOrWhiteSpace(failedEntitiesName))
                {
                    var failedMessage = string.Format(TextKeysArmonia.LoadSystemStatusFailsFormat.GetString(), failedEntitiesName);
                    var failedTitle = TextKeysArmonia.LoadSystemStatusFailsTitle.GetString();
                    IoC.Get<ShowMessageBox>()(failedMessage, failedTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }
            }
            else
            {
                LogManager.WriteWarning("LoadArmoniaStatus: Entities loaded");
            }

            LogManager.WriteTrace("LoadSystemFromFolder: Generating entities mappings");
            AudioSystemImportExportCommon.SaveStatusLoading("Entities mapping");
            var groupsMapping = new Dictionary<string, List<Pair<string, string>>>();
            var zonesMapping = new Dictionary<string, List<Pair<string, string>>>();
            var speakersMapping = new Dictionary<string, List<Pair<string, string>>>();
            var subZonesMapping = new Dictionary<string, List<Pair<string, string>>>();
            // Only successfully loaded entities contribute mappings; in template mode their Ids
            // already hold the new GUIDs because addEntity overwrote them.
            foreach (var entityStatus in loadedEntities)
            {
                var groups = entityStatus.Groups;
                var speakers = entityStatus.Speakers;
                var zones = entityStatus.Zones;
                var subZones = entityStatus.SubZones;

                // In template mode every stored reference is rewritten through newGuidsMap before
                // restoration: groups and zones hold an entity id in First, speakers an id_suffix
                // in Second, and subzones a prefix_id in First. A reference missing from the map
                // throws and ends the load through the outer catch.
                if (loadAsTemplate && newGuidsMap != null)
                {
                    foreach (var pair in groups)
                    {
                        pair.First = newGuidsMap[pair.First];
                    }

                    foreach (var pair in speakers)
                    {
                        // 27_0 => 6f9619ff-8b86-d011-b42d-00c04fc964ff_0
                        var split = pair.Second.Split('_');
                        pair.Second = newGuidsMap[split[0]] + "_" + split[1];
                    }

                    if (zones != null)
                    {
                        foreach (var pair in zones)
                        {
                            pair.First = newGuidsMap[pair.First];
                        }
                    }

                    if (subZones != null)
                    {
                        foreach (var pair in subZones)
                        {
                            var split = pair.First.Split('_');
                            pair.First = split[0] + "_" + newGuidsMap[split[1]];
                        }
                    }

                    // A live entity that needs extra template fixes is found by the rewritten Id
                    // and called with its saved status and the full id map.
                    IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IRequireTemplateAdjustments>().FirstOrDefault(e => e.Id.ToString() == entityStatus.Id)?.HandleTemplatePostOperation(entityStatus.Status, newGuidsMap);
                }

                // Zones and subzones are optional per entity, while groups and speakers are always
                // recorded; all are keyed by the entity's current Id.
                if (zones != null)
                {
                    zonesMapping.Add(entityStatus.Id, zones);
                }

                if (subZones != null)
                {
                    subZonesMapping.Add(entityStatus.Id, subZones);
                }

                groupsMapping.Add(entityStatus.Id, groups);
                speakersMapping.Add(entityStatus.Id, speakers);
            }
            LogManager.WriteTrace("LoadSystemFromFolder: Entities Mappings generated");

            // Collects EntityGuid/UniqueId pairs while remote entities are added, so their links
            // can be restored after the installation-system import.
            var remoteEntityGuidsAndUniqueIds = new ThreadSafeList<Pair<string, string>>();
            if (!loadAsTemplate)
            {
                LogManager.WriteTrace("LoadSystemFromFolder: Loading RemoteEntities");
                if (!await LoadingWithProgressAsync(armoniaStatus.RemoteEntities, "Remote Entities", data =>
                {
                    var remoteEntity = data.Value;

                    // A remote entity without a LinkId counts as failed and is not added.
                    if (string.IsNullOrEmpty(remoteEntity.LinkId))
                    {
                        LogManager.WriteError("LoadSystemFromFolder: Missing link id for remote entity " + remoteEntity.UniqueId);
                        return false;
                    }

                    if (!string.IsNullOrEmpty(remoteEntity.EntityGuid))
                    {
                        remoteEntityGuidsAndUniqueIds.Add(new Pair<string, string>(remoteEntity.EntityGuid, remoteEntity.UniqueId));
                    }

                    // Registers the remote entity with the communication manager from its saved
                    // identity; the role info is derived from the UniqueId, and Guid.Empty is
                    // passed as the last argument.
                    audioSystem.CommunicationManager.TryAddRemoteEntity(
                        remoteEntity.CommunicationId,
                        remoteEntity.UniqueId,
                        remoteEntity.ProtocolId,
                        remoteEntity.ModelId,
                        DalroVio.Audio.Common.Utilities.GetRoleInfo(remoteEntity.UniqueId),
                        remoteEntity.TryGetSerial(),
                        remoteEntity.EasySwapId,
                        Guid.Empty);

                    return true;
                }))
                {
                    LogManager.WriteError("LoadArmoniaStatus: Error while loading remote entities");
                }
                else
                {
                    LogManager.WriteTrace("LoadSystemFromFolder: RemoteEntities loaded");
                }
            }

            LogManager.WriteTrace("LoadSystemFromFolder: restore mappings started");
            // Restore speakers audio path
            LoadingWithProgress(audioSystem.Entities.OfType<ISpeaker>().ToList(), "Speakers", speaker =>
            {
                // Speakers come from the live system; a speaker with no saved mapping is skipped,
                // and the callback always returns true, so this step never reports failure.
                if (speakersMapping.ContainsKey(speaker.Id.ToString()))
                {
                    audioSystem.RestoreSpeaker(speaker, speakersMapping[speaker.Id.ToString()]);
                }

                return true;
            });

            // Restore groups
            var groupEntities = audioSystem.Entities.OfType<IGroup>().ToList();
            // Groups get their mappings first, then entities that need it relink to groups, and
            // only after that is OnLinkRestored called on every group.
            LoadingWithProgress(groupEntities, "Groups", group =>
            {
                if (groupsMapping.ContainsKey(group.Id.ToString()))
                {
                    audioSystem.RestoreGroup(group, groupsMapping[group.Id.ToString()]);
                }
                return true;
            });

            LoadingWithProgress(audioSystem.Entities.OfType<INeedRelinkGroup>().ToList(), "Entity Groups", entity =>
            {
                entity.RelinkGroups();
                return true;
            });

            // Called on all groups, including those that had no saved mapping.
            foreach (var group in groupEntities)
            {
                group.OnLinkRestored();
            }

            LoadingWithProgress(audioSystem.Entities.OfType<IZone>().ToList(), "Zones", zone =>
            {
                // Zone and subzone mappings are looked up separately, so a zone can have either,
                // both or neither; the same out variable is reused for both lookups.
                if (zonesMapping.TryGetValue(zone.Id.ToString(), out var zones))
                {
                    audioSystem.RestoreZone(zone, zones);
                }

                if (subZonesMapping.TryGetValue(zone.Id.ToString(), out zones))
                {
                    audioSystem.RestoreSubZones(zone, zones);
                }

                return true;
            });

            // Zoneable entities relink only after every zone has its mappings restored.
            LoadingWithProgress(audioSystem.Entities.OfType<DalroVio.Audio.Common.Windows.Zones.IZoneableEntity>().ToList(), "Entity Zones", entity =>
            {
                entity.RelinkZones();
                return true;
            });

            LogManager.WriteTrace("LoadSystemFromFolder: restore mappings completed");

            // Project info is imported in either project mode; installation status is imported
            // only when the current mode is Installation, and a failure there fails the whole
            // load.
            if (!loadAsTemplate && Directory.Exists(armoniaStatus.InstSysDataPath))
            {
                InstallationSystemHelper.ImportProjectInfoFromFolder(armoniaStatus.InstSysDataPath);

                if (IoC.Get<IProvideProjectMode>().ProjectMode == ProjectMode.Installation)
                {
                    AudioSystemImportExportCommon.SaveStatusLoading("Installation Sys.");

                    // InstallationStatus exists only for installation mode
                    if (!InstallationSystemHelper.ImportFromFolder(armoniaStatus.InstSysDataPath))
                    {
                        return false;
                    }
                }
            }

            if (!loadAsTemplate)
            {
                LogManager.WriteTrace("LoadSystemFromFolder: Loading remote entities links");
                // Links are restored only after the remote entities and installation data are in
                // place; each pair holds EntityGuid first and UniqueId second.
                if (!await LoadingWithProgressAsync(remoteEntityGuidsAndUniqueIds, "Remote Entities Links", entityGuidAndUniqueId =>
                {
                    audioSystem.RestoreRemoteEntityLinks(entityGuidAndUniqueId.First, entityGuidAndUniqueId.Second);
                    return true;
                }))
                {
                    LogManager.WriteError("LoadArmoniaStatus: Error while loading remote entity links");
                }
                else
                {
                    LogManager.WriteTrace("LoadSystemFromFolder: Remote entities links loaded");
                }
            }

            LogManager.WriteTrace("LoadSystemFromFolder: Loading plugins");
            // Plugins are restored last, so they receive the final newGuidsMap and the reset flag
            // computed at the start; a failure is only logged.
            if (!await LoadingWithProgressAsync(armoniaStatus.Plugins, "Plugins", data =>
            {
                return AudioSystemImportExportCommon.SetPluginStatus(data.Value, loadAsTemplate, newGuidsMap, resetAudioSystem);
            }))
            {
                LogManager.WriteError("LoadArmoniaStatus: Error while loading plugins");
            }
            else
            {
                LogManager.WriteTrace("LoadSystemFromFolder: Plugins loaded");
            }

            return true;
        }
        catch (Exception ex)
        {
            ex.LogAsError("Exception while loading armonia status");
            return false;
        }
        finally
        {
            // Runs on every exit path, early returns included, so the loading status is always
            // cleared.
            AudioSystemImportExportCommon.SaveStatusEmpty();
        }
    }
}
