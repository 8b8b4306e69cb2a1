/*
 * Packs the current audio system into a compressed archive and loads such an archive's unpacked
 * folder back into the live system. Export writes layout, system infos, Dante devices,
 * installation settings and one binary file per plugin, feature, entity and remote entity into a
 * fresh temp folder, stamps every item with a fixed timestamp, adds a preview image and compresses
 * the folder. Load reads the same layout in a fixed order: infos, features, Dante devices,
 * entities (in parallel tasks), remote entities, relationship mappings, installation settings and
 * plugins last. A non-null GUID map switches loading into template mode, which remaps ids and
 * skips project identity, features, remote entities and installation data. Progress is reported
 * through ForWithProgress and the shared entity-progress field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Armonia.Common;
using Armonia.Localization;
using Armonia.UI;
using Armonia.UI.Shell;
using DalroVio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Extensions;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.Status;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Windows;
using DalroVio.Collections.Threading;
using DalroVio.Compressing.SevenZip;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM.Windows;
using DalroVio.Network;
using DalroVio.Plugins;
using DalroVio.Serialization;
using DalroVio.Wrapper.Audinate;
using Caliburn.Micro;
using File = System.IO.File;
using Directory = System.IO.Directory;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Audio.Projects.Interfaces;
using Path = System.IO.Path;
using IProvideProjectMode = DalroVio.Audio.Entities.Interfaces.IProvideProjectMode;
using ProjectMode = DalroVio.Audio.Entities.Enums.ProjectMode;

namespace Armonia.Model
{
    /// <summary>
    /// Stateless apart from the two static fields below, so only one load should use the
    /// entity-progress counter at a time.
    /// </summary>
    public static class AudioSystemV2Manager
    {
        /// <summary>
        /// Bundles the system to export with the flag that is forwarded to
        /// ArmoniaStatusHelper.GetAudioSystemInfos.
        /// </summary>
        public class ExportAudioSystemParams
        {
            public AudioSystem AudioSystem { get; }

            /// <summary>
            /// Passed unchanged as the second argument when the system infos are built during
            /// export.
            /// </summary>
            public bool ForceLocal { get; }

            public ExportAudioSystemParams(AudioSystem system, bool forceLocal)
            {
                AudioSystem = system;
                ForceLocal = forceLocal;
            }
        }

        private static readonly AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Running percentage for entity loading, reset to 0 before the entity tasks start and
        /// raised by each task's finally block by its share (100 divided by the number of entity
        /// files). With four files it reaches 25, 50, 75, then 100.
        /// </summary>
        private static double m_addEntityProgressPercentual;

        /// <summary>
        /// Reads one entity file on a background task and adds it to the system; the returned task
        /// comes from a TaskCompletionSource, so it completes with the added status, or with null
        /// when the file is empty, unreadable, has no model id or was rejected by AddEntity.
        /// Rejected and model-less statuses go into failedEntities for the caller's error message.
        /// A non-null newGuid overwrites the stored id before adding, and isTemplate selects
        /// MergeMinimal instead of ReadFromFile.
        /// </summary>
        static Task<AudioSystemStatusEntity> addEntityAsync(AudioSystem audioSystem, string file, double singleStepIncrement, string newGuid, ICollection<AudioSystemStatusEntity> failedEntities, bool isTemplate)
        {
            var tcs = new TaskCompletionSource<AudioSystemStatusEntity>();
            Task.Factory.StartNew(() =>
            {              
                // Falls back to the full path for log text when no file name can be extracted.
                string fileName = Path.GetFileName(file) ?? file;
                AudioSystemStatusEntity status = null;
                LogManager.WriteTrace($"Adding entity from file {fileName}");
                try
                {
                using (var fs = File.OpenRead(file))
                {
                    try
                    {
                        // The early returns here and below still pass through the finally block,
                        // so every outcome completes the task and advances progress.
                        if (fs.Length <= 0)
                        { 
                            status = null;
                            LogManager.WriteWarning($"Empty entity file {fileName}");
                            return;
                        }

                        status = Serializer<AudioSystemStatusEntity>.LoadBinary(fs);

                        if (status == null)
                        {
                            LogManager.WriteWarning($"Can't deserialize entity file {fileName}");
                            return;
                        }

                        // Counts as a failure so the status appears in the user-facing failure
                        // list, but the task result is null so no mappings are built for it.
                        if (status.ModelId == null)
                        {
                            failedEntities.Add(status);
                            status = null;

                            LogManager.WriteWarning($"Invalid model id in entity file {fileName}");
                            return;
                        }

                        if (newGuid != null)
                            status.Id = newGuid;

                        // Only a successful add leaves status non-null, which is what later marks
                        // this entity for relationship restoration.
                        if (audioSystem.AddEntity(status, isTemplate ? StatusOperation.MergeMinimal : StatusOperation.ReadFromFile))
                        {                           
                            LogManager.WriteTrace($"Added entity from file {fileName}");
                            return;
                        }

                        LogManager.WriteWarning($"Failed to add entity from file {fileName}");
                        failedEntities.Add(status);
                        status = null;
                    }
                    catch (InvalidCastException e)
                    {
                        LogManager.WriteWarning(e.GetLogMessage($"Failed to add entity from file {fileName}"));
                    }
                    catch (Exception e)
                    {
                        LogManager.WriteWarning(e.GetLogMessage($"Exception on add entity from file {fileName}"));
                        // Rethrown after finally has already set the result, so the awaiting
                        // caller still sees a completed task.
                        throw;
                    }
                    finally
                    {
                        // Completing the task here means Task.WaitAll in the loader never blocks
                        // on a file whatever happened inside the inner try.
                        tcs.SetResult(status);
                        m_addEntityProgressPercentual += singleStepIncrement;
                        // The accumulated percentage is truncated to an int before display.
                        IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(true, false, (int)m_addEntityProgressPercentual, TextKeysArmonia.LoadingElement.LocalizationSource, TextKeysArmonia.LoadingElement.Key, new object[] { "Entities" });
                    }
                }
                }
                catch (Exception e) when (!tcs.Task.IsCompleted)
                {
                    LogManager.WriteWarning(e.GetLogMessage($"Exception on add entity from file {fileName}"));
                    tcs.SetResult(null);
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Stamps creation, access and write times with AudioSystemV3Helper.UTC0 so exported files
        /// carry the same timestamps no matter when the export ran.
        /// </summary>
        private static void setZeroDateTimeToFile(string filePath)
        {
            File.SetCreationTimeUtc(filePath, AudioSystemV3Helper.UTC0);
            File.SetLastAccessTimeUtc(filePath, AudioSystemV3Helper.UTC0);
            File.SetLastWriteTimeUtc(filePath, AudioSystemV3Helper.UTC0);
        }

        /// <summary>
        /// Folder counterpart of setZeroDateTimeToFile, applied to each exported directory.
        /// </summary>
        private static void setZeroDateTimeToFolder(string path)
        {
            Directory.SetCreationTimeUtc(path, AudioSystemV3Helper.UTC0);
            Directory.SetLastAccessTimeUtc(path, AudioSystemV3Helper.UTC0);
            Directory.SetLastWriteTimeUtc(path, AudioSystemV3Helper.UTC0);
        }

        /// <summary>
        /// Returns true only after the archive has been written to path and the temp folder
        /// deleted. Returns false when data or its system is null, layout data is unavailable,
        /// Dante export or installation export fails, or anything throws. infoStatus stays null
        /// unless the run reaches the infos step and may be set even when the result is false.
        /// </summary>
        public static bool ExportAudioSystem(string path, ExportAudioSystemParams data, out AudioSystemInfoStatus infoStatus, bool isTemplate)
        {
            infoStatus = null;
            if (data?.AudioSystem == null)
                return false;

            try
            {
                AudioSystemImportExportCommon.SaveStatusSaving("Layout data", -1);
                var currentTempFolder = TempManager.GetUniqueTempFolder();
                var entitiesFolder = Path.Combine(currentTempFolder, "Entities");
                // Each subfolder is emptied and recreated so the archive holds only files from
                // this run, then timestamped immediately.
                if (Directory.Exists(entitiesFolder))
                    Directory.Delete(entitiesFolder, true);
                Directory.CreateDirectory(entitiesFolder);
                setZeroDateTimeToFolder(entitiesFolder);
                var remoteEntitiesFolder = Path.Combine(currentTempFolder, "RemoteEntities");
                if (Directory.Exists(remoteEntitiesFolder))
                    Directory.Delete(remoteEntitiesFolder, true);
                Directory.CreateDirectory(remoteEntitiesFolder);
                setZeroDateTimeToFolder(remoteEntitiesFolder);
                var featuresFolder = Path.Combine(currentTempFolder, "Features");
                if (Directory.Exists(featuresFolder))
                    Directory.Delete(featuresFolder, true);
                Directory.CreateDirectory(featuresFolder);
                setZeroDateTimeToFolder(featuresFolder);
                var pluginsFolder = Path.Combine(currentTempFolder, "Plugins");
                if (Directory.Exists(pluginsFolder))
                    Directory.Delete(pluginsFolder, true);
                Directory.CreateDirectory(pluginsFolder);
                setZeroDateTimeToFolder(pluginsFolder);

                var layoutFile = Path.Combine(currentTempFolder, "Layout.xml");
                if (!AudioSystemImportExportCommon.TryGetArmoniaLayoutData(out string layoutData))
                    return false;

                File.WriteAllText(layoutFile, layoutData);
                setZeroDateTimeToFile(layoutFile);

                // Written as a zero-length file so the archive contains a Rooms.bin entry.
                var roomsFile = Path.Combine(currentTempFolder, "Rooms.bin");
                using (var archiveFs = File.Create(roomsFile))
                {
                    archiveFs.Flush();
                    archiveFs.Close();
                }
                setZeroDateTimeToFile(roomsFile);

                // The same object is returned through infoStatus and serialized below; the loader
                // later reads name, project id, version id, installation mode and cloud flag from
                // it.
                infoStatus = ArmoniaStatusHelper.GetAudioSystemInfos(isTemplate, data.ForceLocal);

                var systemInfosFile = Path.Combine(currentTempFolder, "SystemInfos.bin");
                using (var systemInfosFs = File.Create(systemInfosFile))
                {
                    Serializer<AudioSystemInfoStatus>.SaveBinary(infoStatus, systemInfosFs, VersionAgnosticSerializationBinder.Default);
                    systemInfosFs.Flush();
                    systemInfosFs.Close();
                }
                setZeroDateTimeToFile(systemInfosFile);


                var danteDevicesFile = Path.Combine(currentTempFolder, "DanteDevices.bin");
                // A Dante export failure aborts the whole export.
                if (!DanteApiManager.Instance.ExportUserCreatedToFile(danteDevicesFile))
                {
                    LogManager.WriteError("Error while exporting user created dante devices");
                    return false;
                }

                setZeroDateTimeToFile(danteDevicesFile);

                // Snapshot taken once so installation export and per-entity files see the same
                // entity set.
                var entities = data.AudioSystem.Entities.ToList();

                var totalConf = InstallationSystemManager.Instance.GetTotalConfiguration();
                // Without a total configuration no "4221 settings" folder is written at all.
                if (totalConf != null)
                {
                    AudioSystemImportExportCommon.SaveStatusSaving("Installation Sys.", -1);
                    ////////////////////////////////////////////////
                    // Save 4221 settings
                    //////////////////////////////////////////////// 
                    var configurationRelativeFolder = "4221 settings";
                    var configurationFolder = Path.Combine(currentTempFolder, configurationRelativeFolder);
                    DalroVio.IO.Directory.Ensure(configurationFolder);

                    // The helper writes an arbitrary tree, so the loops below stamp every nested
                    // folder and file it created.
                    if (!InstallationSystemHelper.ExportToFolder(configurationFolder, totalConf, entities))
                        return false;

                    setZeroDateTimeToFolder(configurationFolder);
                    foreach (var d in System.IO.Directory.EnumerateDirectories(configurationFolder, "*", SearchOption.AllDirectories))
                        setZeroDateTimeToFolder(d);
                    foreach (var f in System.IO.Directory.EnumerateFiles(configurationFolder, "*", SearchOption.AllDirectories))
                        setZeroDateTimeToFile(f);
                }

                // Only active plugins that are both AudioSuitePlugin and IStatusAware are saved,
                // one file per plugin named by its token GUID. A null status leaves an empty file,
                // which LoadPlugin skips because of its length check.
                ForWithProgress(PluginManager.ActivePlugins.OfType<Armonia.Common.AudioSuitePlugin>().OfType<IStatusAware>().ToList(), TextKeysArmonia.SavingElement, "Plugins", plugin =>
                {
                    ////////////////////////////////////////////////
                    // Save Plugins Status
                    //////////////////////////////////////////////// 
                    var pluginFile = Path.Combine(pluginsFolder, ((Plugin)plugin).Token.Guid.ToString());
                    using (var pluginFs = File.Create(pluginFile))
                    {
                        BaseStatus status = plugin.GetStatus(StatusOperation.None);
                        if (status != null)
                            Serializer<BaseStatus>.SaveBinary(status, pluginFs, VersionAgnosticSerializationBinder.Default);
                        pluginFs.Flush();
                        pluginFs.Close();
                    }
                    setZeroDateTimeToFile(pluginFile);

                });

                // One file per status-aware feature, named by feature id; a null representation
                // leaves an empty file that LoadFeature ignores.
                ForWithProgress(data.AudioSystem.Features.OfType<IStatusAware>().OfType<Feature>().ToList(), TextKeysArmonia.SavingElement, "Features", feature =>
                {
                    ////////////////////////////////////////////////
                    // Save Features
                    //////////////////////////////////////////////// 
                    var featuresFile = Path.Combine(featuresFolder, feature.Id.ToString());
                    using (var entityFs = File.Create(featuresFile))
                    {
                        var fStatus = AudioSystem.GetFeatureRepresentation(feature, StatusOperation.GetFastDownloadable);
                        if (fStatus != null)
                        {
                            Serializer<BaseStatus>.SaveBinary(fStatus, entityFs, VersionAgnosticSerializationBinder.Default);
                        }
                        entityFs.Flush();
                        entityFs.Close();
                    }
                    setZeroDateTimeToFile(featuresFile);

                });

                // Files are named by entity id because the loader uses the bare file name as the
                // entity id when not loading a template, and as the key into the GUID map when it
                // is.
                ForWithProgress(entities, TextKeysArmonia.SavingElement, "Entities", entity =>
                {
                    ////////////////////////////////////////////////
                    // Save Entities
                    //////////////////////////////////////////////// 
                    var entityFile = Path.Combine(entitiesFolder, entity.Id.ToString());
                    using (var entityFs = File.Create(entityFile))
                    {
                        var eStatus = AudioSystem.GetEntityRepresentation(entity, StatusOperation.GetFastDownloadable);
                        if (eStatus != null)
                        {
                            Serializer<AudioSystemStatusEntity>.SaveBinary(eStatus, entityFs, VersionAgnosticSerializationBinder.Default);
                        }
                        entityFs.Flush();
                        entityFs.Close();
                    }
                    setZeroDateTimeToFile(entityFile);

                });

                // One wrapper can yield several statuses; each gets its own file named by
                // EntityGuid, so two statuses with the same guid leave only the last one.
                ForWithProgress(data.AudioSystem.RemoteEntities.ToList(), TextKeysArmonia.SavingElement, "Remote Entities", wrapper =>
                {
                    ////////////////////////////////////////////////
                    // Save Remote Entities
                    //////////////////////////////////////////////// 
                    foreach (var remoteEntityStatus in AudioSystem.GetRemoteEntitiesRepresentation(wrapper, StatusOperation.GetFastDownloadable))
                    {
                        var remoteEntityFile = Path.Combine(remoteEntitiesFolder, remoteEntityStatus.EntityGuid);
                        using (var entityFs = File.Create(remoteEntityFile))
                        {
                            Serializer<AudioSystemStatusRemoteEntity>.SaveBinary(remoteEntityStatus, entityFs, VersionAgnosticSerializationBinder.Default);

                            entityFs.Flush();
                            entityFs.Close();
                        }
                        setZeroDateTimeToFile(remoteEntityFile);
                    }
                });
                //////////////////////////////////////////////// 
                // Zip data
                ////////////////////////////////////////////////
                AudioSystemImportExportCommon.SaveStatus(TextKeysArmonia.ZipData, -1);

                var ush = IoC.Get<IShell>();
                string previewFile = Path.Combine(currentTempFolder, "preview.png");
                // A live screenshot is used only when the selected pane supports previews and
                // reports it can take one; otherwise the last saved preview is copied, overwriting
                // any existing file.
                if (ush.SelectedPane is ISupportPreview selectedIShellPane && selectedIShellPane.CanTakeAValidScreenshot())
                {
                    // Caliburn's Execute.OnUIThread runs the capture synchronously, so the image
                    // exists, if it was taken at all, before the folder is compressed.
                    TakeApplicationScreenshot(previewFile);
                }
                else
                {
                    DalroVio.IO.File.TryCopy(ush.LastPreviewPath, previewFile, true);
                }
                // Compresses the whole temp folder, including the preview, into the target path;
                // the temp folder is removed only after this succeeds.
                SevenZipHelper.CompressFolder(currentTempFolder, path, false);

                Directory.Delete(currentTempFolder, true);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including from the per-item actions, turns into a logged error
                // and a false result.
                LogManager.Write(LogMessageType.Error, "Error exporting AudioSystem." + Environment.NewLine + ex);
                return false;
            }
            finally
            {
                // Runs on every exit path, including the early false returns, so the status bar is
                // always cleared.
                AudioSystemImportExportCommon.SaveStatusEmpty();
            }
        }

        /// <summary>
        /// Runs action on each item in order and reports progress after each one as integer
        /// percent. With three items the reports are 33, 66 and 100, followed by a final 100. An
        /// empty list reports nothing; an exception from action stops the loop and propagates.
        /// </summary>
        public static void ForWithProgress<T>(IList<T> list, TextKey formatKey, string actionName, Action<T> action)
        {
            if (list.Count == 0)
                return;
            AudioSystemImportExportCommon.SaveStatus(formatKey, 0, actionName);
            for (int i = 0; i < list.Count; i++)
            {
                var percentual = ((i + 1) * 100) / list.Count;
                action(list[i]);
                AudioSystemImportExportCommon.SaveStatus(formatKey, percentual, actionName);
            }
            AudioSystemImportExportCommon.SaveStatus(formatKey, 100, actionName);
        }

        /// <summary>
        /// Empty files and cast failures are skipped silently; other exceptions propagate to the
        /// caller. Within this class it is called only on the non-template path, so isTemplate
        /// arrives as false.
        /// </summary>
        public static void LoadFeature(string file, AudioSystem audioSystem, bool isTemplate)
        {
            using (var fs = File.OpenRead(file))
            {
                try
                {
                    if (fs.Length <= 0)
                        return;

                    BaseStatus status = Serializer<BaseStatus>.LoadBinary(fs);
                    if (status != null)
                        audioSystem.SetFeatureStatus(status, isTemplate);
                    return;
                }
                catch (InvalidCastException)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Every exception is swallowed, so one unreadable plugin file does not stop the rest from
        /// loading. resetActualSystem is passed through to SetPluginStatus unchanged.
        /// </summary>
        public static void LoadPlugin(string file, bool isTemplate, Dictionary<string, string> newGuidsMap, bool resetActualSystem = true)
        {
            using (var fs = File.OpenRead(file))
            {
                try
                {
                    if (fs.Length <= 0)
                        return;

                    BaseStatus status = Serializer<BaseStatus>.LoadBinary(fs);
                    if (status != null)
                        AudioSystemImportExportCommon.SetPluginStatus(status, isTemplate, newGuidsMap, resetActualSystem);
                    return;
                }
                catch (InvalidCastException)
                {
                    return;
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Statuses without a LinkId are skipped entirely. Those with an EntityGuid are recorded so
        /// their links can be restored after entities and installation data are loaded. The rest
        /// are registered with the communication manager using the role info derived from the
        /// unique id.
        /// </summary>
        public static void LoadRemoteEntity(string file, AudioSystem audioSystem, List<Pair<string, string>> remoteEntityGuidsAndUniqueIds)
        {
            using (var fs = File.OpenRead(file))
            {
                try
                {
                    if (fs.Length <= 0)
                        return;

                    var status = Serializer<AudioSystemStatusRemoteEntity>.LoadBinary(fs);

                    if (string.IsNullOrEmpty(status.LinkId))
                        return;

                    if (!string.IsNullOrEmpty(status.EntityGuid))
                        remoteEntityGuidsAndUniqueIds.Add(new Pair<string, string>(status.EntityGuid, status.UniqueId));

                    audioSystem.CommunicationManager.TryAddRemoteEntity(status.CommunicationId, status.UniqueId, status.ProtocolId, status.ModelId, Utilities.GetRoleInfo(status.UniqueId), status.TryGetSerial(), status.EasySwapId, Guid.Empty);
                    return;
                }
                catch (InvalidCastException)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Loads an unpacked archive folder into the live audio system; a non-null newGuidsMap
        /// means template mode, in which every exported id must have an entry in the map. Returns
        /// false only when installation import fails in installation mode; other failures either
        /// throw or are logged and skipped.
        /// </summary>
        public static bool LoadSystemStatusFromFolder(string filePath, string statusFolder, Dictionary<string, string> newGuidsMap = null)
        {
            AudioSystem audioSystem = IoC.Get<IAudioSystemManagementService>().AudioSystem;
            // True when the system had no entities before loading; later passed to plugins as
            // their reset flag.
            bool resettedAudioSystem = !audioSystem.Entities.Any();
            bool loadingTemplate = newGuidsMap != null;
            if (!loadingTemplate)
            {
                // Discovery runs only for full project loads, before any entity is added.
                audioSystem.CommunicationManager.Discovery();
            }

            ////////////////////////////////////////////////
            // Load system infos
            //////////////////////////////////////////////// 
            LogManager.WriteTrace("LoadSystemFromFolder: Loading system infos");
            AudioSystemInfoStatus infos = null;
            var infosFile = Path.Combine(statusFolder, "SystemInfos.bin");
            // SystemInfos.bin is preferred; without it SystemName.bin is read instead and must
            // exist, or opening it throws.
            if (File.Exists(infosFile))
            {
                using (var fs = File.OpenRead(infosFile))
                {
                    infos = Serializer<AudioSystemInfoStatus>.LoadBinary(fs);
                    audioSystem.Name = infos.SystemName;
                    fs.Close();
                }
            }
            else
            {
                using (var fs = File.OpenRead(Path.Combine(statusFolder, "SystemName.bin")))
                {
                    audioSystem.Name = Serializer<string>.LoadBinary(fs);
                    fs.Close();
                }
            }
            if (!loadingTemplate)
            {
                Guid id;
                Guid versionId;
                bool isCloudProject = false;
                if (infos != null)
                {
                    // ProjectId must parse as a GUID; a blank version id gets a fresh GUID rather
                    // than failing.
                    id = Guid.Parse(infos.ProjectId);
                    versionId = string.IsNullOrWhiteSpace(infos.ProjectVersionId) ? Guid.NewGuid() : Guid.Parse(infos.ProjectVersionId);
                    IoC.Get<IProvideProjectMode>().ProjectMode = infos.IsInstallationMode ? ProjectMode.Installation : ProjectMode.PA;
                    isCloudProject = infos.IsCloudProject;
                }
                else
                {
                    // Without system infos, the id comes from SystemId.bin when present or is
                    // newly generated, the version id is always new and the mode falls back to PA.
                    var idFile = Path.Combine(statusFolder, "SystemId.bin");
                    if (File.Exists(idFile))
                    {
                        using (var fs = File.OpenRead(idFile))
                        {
                            id = Guid.Parse(Serializer<string>.LoadBinary(fs));
                            fs.Close();
                        }
                    }
                    else
                        id = Guid.NewGuid();

                    versionId = Guid.NewGuid();
                    IoC.Get<IProvideProjectMode>().ProjectMode = ProjectMode.PA;
                }
                // Cloud projects keep their existing name; local ones take it from the archive
                // file name without extension.
                if (!isCloudProject)
                    IoC.Get<IAudioSystemManagementService>().ProjectName = Path.GetFileNameWithoutExtension(filePath);
                IoC.Get<IAudioSystemManagementService>().SetProjectId(id);
                IoC.Get<IAudioSystemManagementService>().SetProjectVersionId(versionId);
                IoC.Get<IAudioSystemManagementService>().SetIsCloudProject(isCloudProject);
                ////////////////////////////////////////////////
                // Load feature status
                //////////////////////////////////////////////// 
                ForWithProgress(Directory.GetFiles(Path.Combine(statusFolder, "Features")), TextKeysArmonia.LoadingElement,
                    "Features",
                    file => LoadFeature(file, audioSystem, loadingTemplate));
            }
            else
            {
                // Templates leave project identity untouched and only set the mode, using PA when
                // no infos were found.
                IoC.Get<IProvideProjectMode>().ProjectMode = infos?.IsInstallationMode == true ? ProjectMode.Installation : ProjectMode.PA;
            }

            LogManager.WriteTrace("LoadSystemFromFolder: System infos loaded");

            ////////////////////////////////////////////////
            // Load dante devices
            //////////////////////////////////////////////// 
            LogManager.WriteTrace("LoadSystemFromFolder: Loading dante devices");

            if (!loadingTemplate)
            {
                // Existing user-created Dante devices are cleared only for full loads, so a
                // template adds its devices to the current ones.
                DanteApiManager.Instance.ClearAllUserCreatedFlowsAndDevices();
            }

            var danteDevicesFile = Path.Combine(statusFolder, "DanteDevices.bin");
            if (File.Exists(danteDevicesFile))
            {
                if (!DanteApiManager.Instance.ImportUserCreatedFromFile(danteDevicesFile))
                {
                    LogManager.WriteTrace("LoadSystemFromFolder: Error while loading user created dante devices");
                }
            }

            LogManager.WriteTrace("LoadSystemFromFolder: Dante devices loaded");

            Dictionary<string, List<Pair<string, string>>> subZonesMapping = new Dictionary<string, List<Pair<string, string>>>();
            var tasks = new List<Task<AudioSystemStatusEntity>>();

            ////////////////////////////////////////////////
            // Load entities
            //////////////////////////////////////////////// 
            LogManager.WriteTrace("LoadSystemFromFolder: Loading entities");
            var entitiesFolder = Path.Combine(statusFolder, "Entities");
            var statusFailed = new ThreadSafeList<AudioSystemStatusEntity>();
            if (Directory.Exists(entitiesFolder))
            {
                // One task per entity file, all started before any is awaited; each adds 100
                // divided by the file count to the shared progress counter.
                var fileList = Directory.GetFiles(entitiesFolder);
                IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(true, false, 0, TextKeysArmonia.LoadingElement.LocalizationSource, TextKeysArmonia.LoadingElement.Key, new object[] { "Entities" });
                m_addEntityProgressPercentual = 0;
                for(int i = 0; i < fileList.Length; ++i)
                {
                    string bareFile = Path.GetFileName(fileList[i]);
                    string newGuid = bareFile;

                    // File names are exported entity ids; in template mode each must be a key of
                    // newGuidsMap or the lookup throws.
                    if (loadingTemplate)
                        newGuid = newGuidsMap[bareFile];

                    tasks.Add(addEntityAsync(audioSystem, fileList[i], 100d / fileList.Length, newGuid, statusFailed, loadingTemplate));
                }
            }

            var array = tasks.ToArray<Task>();
            // Blocks until every entity task completes; addEntityAsync always sets a result, so
            // this wait ends once all files are processed.
            Task.WaitAll(array);
            LogManager.WriteTrace("LoadSystemFromFolder: Entities loaded");

            var failed = statusFailed.ToList();
            // Failed entities are reported together in one error message box listing their names,
            // and loading continues without them.
            if (failed.Count > 0)
            {
                var failedNames = string.Join(", ", failed.Select(x => x.Name));
                var text = string.Format(LocalizationManager.GetResource<string>(TextKeysArmonia.LoadSystemStatusFailsFormat), failedNames);
                string caption = LocalizationManager.GetResource<string>(TextKeysArmonia.LoadSystemStatusFailsTitle);
                IoC.Get<ShowMessageBox>().Invoke(text, caption, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }

            IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(true, true, 0, TextKeysArmonia.LoadingElement.LocalizationSource, TextKeysArmonia.LoadingElement.Key, new object[] { "Entities" });

            ////////////////////////////////////////////////
            // Create Entities Mappings
            //////////////////////////////////////////////// 
            LogManager.WriteTrace("LoadSystemFromFolder: Generating entities mappings");
            var groupsMapping = new Dictionary<string, List<Pair<string, string>>>();
            var zonesMapping = new Dictionary<string, List<Pair<string, string>>>();
            var speakersMapping = new Dictionary<string, List<Pair<string, string>>>();

            // Only entities that were actually added take part in relationship restoration.
            foreach (var entityStatus in tasks.Where(t => t.Result != null).Select(t => t.Result))
            {
                var gList = entityStatus.Groups;
                var sList = entityStatus.Speakers;
                var zList = entityStatus.Zones;
                var szList = entityStatus.SubZones;

                // Template mode rewrites the stored references in place before they are used.
                // Groups and zones replace First directly; a speaker Second like "A_3" with A
                // mapped to B becomes "B_3"; a subzone First like "3_A" becomes "3_B".
                if (loadingTemplate)
                {
                    foreach (var pair in gList)
                        pair.First = newGuidsMap[pair.First];

                    foreach (var pair in sList)
                    {
                        var objStrings = pair.Second.Split('_');
                        pair.Second = newGuidsMap[objStrings[0]] + "_" + objStrings[1];
                    }
                    if (zList != null)
                    {
                        foreach (var pair in zList)
                            pair.First = newGuidsMap[pair.First];
                    }
                    if (szList != null)
                    {
                        foreach (var pair in szList)
                        {
                            var strings = pair.First.Split('_');
                            pair.First = strings[0] + "_" + newGuidsMap[strings[1]];
                        }
                    }

                    // Entities that need extra template handling receive their raw status and the
                    // map after their references are remapped.
                    IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IRequireTemplateAdjustments>().FirstOrDefault(e => e.Id.ToString() == entityStatus.Id)?.HandleTemplatePostOperation(entityStatus.Status, newGuidsMap);
                }

                if (zList != null)
                    zonesMapping.Add(entityStatus.Id, zList);

                if (szList != null)
                    subZonesMapping.Add(entityStatus.Id, szList);

                // Each entity id must appear only once, since Dictionary.Add throws on a repeated
                // key.
                groupsMapping.Add(entityStatus.Id, gList);
                speakersMapping.Add(entityStatus.Id, sList);
            }
            LogManager.WriteTrace("LoadSystemFromFolder: Entities Mappings generated");

            IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(false, false, 100, TextKeysArmonia.EmptyText.LocalizationSource, TextKeysArmonia.EmptyText.Key, Array.Empty<object>());

            ////////////////////////////////////////////////
            // Load RemoteEntities
            //////////////////////////////////////////////// 

            List<Pair<string, string>> remoteEntityGuidsAndUniqueIds = new List<Pair<string, string>>();

            if (!loadingTemplate)
            {
                LogManager.WriteTrace("LoadSystemFromFolder: Loading RemoteEntities");
                var remoteEntitiesFolder = Path.Combine(statusFolder, "RemoteEntities");

                if (Directory.Exists(remoteEntitiesFolder))
                    ForWithProgress(Directory.GetFiles(remoteEntitiesFolder), TextKeysArmonia.LoadingElement,
                        "Remote Entities",
                        file => LoadRemoteEntity(file, audioSystem, remoteEntityGuidsAndUniqueIds));

                LogManager.WriteTrace("LoadSystemFromFolder: RemoteEntities loaded");
            }

            ////////////////////////////////////////////////
            // Restore Entity Relationships
            //////////////////////////////////////////////// 
            ForWithProgress(audioSystem.Entities.OfType<ISpeaker>().ToList(), TextKeysArmonia.LoadingElement,
                "Speakers",
                speaker =>
                {
                    if (!speakersMapping.ContainsKey(speaker.Id.ToString()))
                        return;

                    audioSystem.RestoreSpeaker(speaker, speakersMapping[speaker.Id.ToString()]);
                });

            var groups = audioSystem.Entities.OfType<IGroup>().ToList();
            ForWithProgress(groups, TextKeysArmonia.LoadingElement,
                "Groups",
                group =>
                {
                    if (!groupsMapping.ContainsKey(group.Id.ToString()))
                        return;

                    audioSystem.RestoreGroup(group, groupsMapping[group.Id.ToString()]);
                });

            ForWithProgress(audioSystem.Entities.OfType<INeedRelinkGroup>().ToList(), TextKeysArmonia.LoadingElement,
                "Entity Groups",
                entity => entity.RelinkGroups());

            foreach (var group in groups)
                group.OnLinkRestored();

            // A zone may have a zone mapping, a subzone mapping, both or neither; each one found
            // is applied independently before zoneable entities relink.
            ForWithProgress(audioSystem.Entities.OfType<IZone>().ToList(), TextKeysArmonia.LoadingElement,
                "Zones",
                zone =>
                {
                    var id = zone.Id.ToString();

                    if (zonesMapping.TryGetValue(id, out var map))
                        audioSystem.RestoreZone(zone, map);

                    if (subZonesMapping.TryGetValue(id, out map))
                        audioSystem.RestoreSubZones(zone, map);
                });

            ForWithProgress(audioSystem.Entities.OfType<DalroVio.Audio.Common.Windows.Zones.IZoneableEntity>().ToList(), TextKeysArmonia.LoadingElement,
                "Entity Zones",
                entity => entity.RelinkZones());

            // Installation data and remote links are only restored for full project loads.
            if (!loadingTemplate)
            {
                ////////////////////////////////////////////////
                // Load installation sys
                //////////////////////////////////////////////// 
                var installSysFolder = Path.Combine(statusFolder, "4221 settings");
                // Project info is imported in every mode; the full installation import happens
                // only in installation mode, and its failure returns false before plugins are
                // loaded.
                InstallationSystemHelper.ImportProjectInfoFromFolder(installSysFolder);
                if (IoC.Get<IProvideProjectMode>().ProjectMode == ProjectMode.Installation)
                {
                    IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(true, true, 0, TextKeysArmonia.LoadingElement.LocalizationSource, TextKeysArmonia.LoadingElement.Key, new object[] { "Installation Sys." });
                    if (!InstallationSystemHelper.ImportFromFolder(installSysFolder))
                        return false;
                    IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(false, false, 100, TextKeysArmonia.EmptyText.LocalizationSource, TextKeysArmonia.EmptyText.Key, Array.Empty<object>());
                }

                // Remote links are restored last among the full-load steps, after entities and
                // installation settings exist.
                ForWithProgress(remoteEntityGuidsAndUniqueIds, TextKeysArmonia.LoadingElement,
                    "Remote Entities Links",
                    entityGuidAndUniqueId => audioSystem.RestoreRemoteEntityLinks(entityGuidAndUniqueId.First, entityGuidAndUniqueId.Second));
            }

            ////////////////////////////////////////////////
            // Load Plugins
            //////////////////////////////////////////////// 
            var pluginsFolder = Path.Combine(statusFolder, "Plugins");
            // Plugins load after all entity relationships, receiving the GUID map and whether the
            // system started empty.
            if (Directory.Exists(pluginsFolder))
                ForWithProgress(Directory.GetFiles(pluginsFolder), TextKeysArmonia.LoadingElement,
                    "Plugins",
                    x => LoadPlugin(x, loadingTemplate, newGuidsMap, resettedAudioSystem));

            IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(false, false, 100, TextKeysArmonia.EmptyText.LocalizationSource, TextKeysArmonia.EmptyText.Key, Array.Empty<object>());
            return true;
        }

        /// <summary>
        /// Captures the main window on the UI thread into outputPath; does nothing when there is no
        /// main window, and any capture exception is swallowed so a missing preview never fails the
        /// export.
        /// </summary>
        public static void TakeApplicationScreenshot(string outputPath)
        {
            Execute.OnUIThread(() =>
            {
                try
                {
                    Window mainWindow = Application.Current?.MainWindow;
                    if (mainWindow == null)
                        return;

                    ScreenshotManager.Take(mainWindow, outputPath, 0.25, 96);
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
