/*
 * Packs the audio system, single racks and entity trees into zip packages and restores them,
 * always by way of a fresh temporary folder named by a new GUID that is removed afterwards. The
 * full-system export writes one binary file per plugin, feature, entity and remote entity into
 * fixed subfolders, plus a layout XML and the system name, and zips the folder. The import either
 * rebuilds the live system from that folder layout or falls back to a single System.bin. Layout
 * reading and writing is handed to the UI thread and the calling thread blocks on the shared
 * m_autoResetEvent until the UI action signals it. Progress goes through
 * ShowLocalizedDownloadStatusMessage: within a stage, calls with true as the first argument update
 * it, and a call with false, 100 and EmptyText closes it.
 */
namespace Armonia.Model
{
    using Armonia.Common;
    using Armonia.Common.Services;
    using Armonia.Localization;
    using Caliburn.Micro;
    using DalroVio;
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Windows;
    using DalroVio.Controls.Layout;
    using DalroVio.Diagnostics.Logging;
    using DalroVio.Entities;
    using DalroVio.Entities.Grouping;
    using DalroVio.Audio.Entities.Features;
    using DalroVio.Audio.Entities.Status;
    using DalroVio.MVVM.Windows.MessageBoxes;
    using DalroVio.MVVM.Windows;
    using DalroVio.Extensions;
    using DalroVio.MVVM;
    using DalroVio.Plugins;
    using DalroVio.Serialization;
    using DalroVio.Windows;
    using DalroVio.Windows.Extensions;
    using DalroVio.Windows.Globalization;
    using DalroVio.Windows.Grouping;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Windows;
    using System.Xml;
    using DalroVio.Audio.Projects.Interfaces;
    using Path = System.IO.Path;
    using File = System.IO.File;
    using Directory = System.IO.Directory;
    using LogManager = DalroVio.Diagnostics.Logging.LogManager;
    using Armonia.UI;

    /// <summary>
    /// Import callbacks share the shape (path, dataType, validFamily, out data) and export
    /// callbacks the shape (path, data); each returns a bool telling whether the operation
    /// succeeded.
    /// </summary>
    public static class FileTypeManagerCallbacks
    {
        #region Fields

        /// <summary>
        /// Fixed instant that setZeroDateTimeToFile and setZeroDateTimeToFolder write as creation,
        /// last-access and last-write time on every file and folder that ExportAudioSystem creates.
        /// </summary>
        private static readonly DateTime m_UTC0 = new DateTime(1970, 1, 1);
        /// <summary>
        /// Name of the layout XML at the root of every package written or read here; it is public
        /// so other code can refer to the same entry name.
        /// </summary>
        public const string LAYOUT_FILE = "Layout.xml";

        /// <summary>
        /// If any of these three subfolders or SystemName.bin is present after extraction,
        /// ImportAudioSystem treats the package as the folder format; otherwise it reads
        /// System.bin.
        /// </summary>
        private const string ENTITIES_SUBFOLDER = "Entities";
        private const string REMOTE_ENTITIES_SUBFOLDER = "RemoteEntities";
        private const string FEATURES_SUBFOLDER = "Features";
        private const string PLUGINS_SUBFOLDER = "Plugins";

        /// <summary>
        /// Holds only the serialized system name string; loadSystemStatusFromFolder opens it
        /// unconditionally, so a folder-format package must contain it.
        /// </summary>
        private const string SYSTEM_NAME_FILE = "SystemName.bin";
        /// <summary>
        /// Written inside the Features subfolder. On import it gets no special handling and is
        /// loaded as a BaseStatus and passed to SetFeatureStatus like every other features file.
        /// </summary>
        private const string WCF_FILE = "WCF.bin";
        /// <summary>
        /// Single-file status used by ExportAudioSystemStatusInOldFormat and read back by
        /// ImportAudioSystemStatus.
        /// </summary>
        public const string SYSTEM_FILE = "System.bin";
        /// <summary>
        /// Single-entity file used by the rack import and export methods, serialized as an
        /// AudioSystemStatusEntity.
        /// </summary>
        private const string RACK_FILE = "Rack.bin";

        #endregion Fields

        #region Methods

        /// <summary>
        /// Loads System.bin from the extracted folder and reorders its entities so that those whose
        /// ModelId equals the UniqueId of a model whose UniqueId contains "Rack" come first,
        /// followed by the others in their original order. Example: entities A (model R1,
        /// matching), B (model X), C (model R2, matching) become A, C, B. Returns true unless
        /// loading throws.
        /// </summary>
        public static bool ImportAudioSystemStatus(string tempFolder, Type dataType, int? validFamily, out object data)
        {
            data = null;
            var systemFile = Path.Combine(tempFolder, SYSTEM_FILE);
            data = Serializer<AudioSystemStatus>.LoadBinary(systemFile);

            // This is a deferred query: every foreach over it below enumerates the current Models
            // list again.
            var connectedRacks = IoC.Get<IAudioSystemManagementService>().AudioSystem.Models.Where(model => model.UniqueId.Contains("Rack"));

            // If the file held something other than an AudioSystemStatus, data keeps what was
            // loaded and the list is not reordered.
            var audioStatus = data as AudioSystemStatus;
            if (audioStatus != null)
            {
                // First pass: gather the matching entities, keeping the order they have in the
                // file.
                List<AudioSystemStatusEntity> sortedEntities = new List<AudioSystemStatusEntity>();
                foreach (var entity in audioStatus.Entities)
                {
                    foreach (var connectedRack in connectedRacks)
                    {
                        if (connectedRack.UniqueId == entity.ModelId)
                        {
                            sortedEntities.Add(entity);
                            // Stops at the first matching model, so an entity is added once even
                            // when several models share that UniqueId.
                            break;
                        }
                    }
                }

                // If nothing matched, the original list stays untouched. Otherwise the second pass
                // appends every non-matching entity, so the two passes split the list with no
                // entity lost or repeated.
                if (sortedEntities.Count > 0)
                {
                    //add remainings
                    foreach (var entity in audioStatus.Entities)
                    {
                        bool exists = false;
                        foreach (var connectedRack in connectedRacks)
                        {
                            if (connectedRack.UniqueId == entity.ModelId)
                            {
                                exists = true;
                                break;
                            }
                        }
                        if (!exists)
                        {
                            sortedEntities.Add(entity);
                        }
                    }

                    // The contents of the existing Entities list are replaced in place, so the
                    // AudioSystemStatus in data is the one that gets reordered.
                    audioStatus.Entities.Clear();
                    audioStatus.Entities.AddRange(sortedEntities);
                }                              
            }

            return true;
        }

        /// <summary>
        /// Extracts the package at path, restores the UI layout, and then loads the status in the
        /// folder format or the System.bin format. Returns importedStatus, which stays false if the
        /// System.bin branch throws before its assignment. Any layout failure returns false before
        /// the status is loaded.
        /// </summary>
        public static bool ImportAudioSystem(string path, Type dataType, int? validFamily, out object data)
        {
            data = null;
            bool importedStatus = false;
            IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, true, 0, Helper.LocalizationSource, TextKeys.UnzipData);
            // The folder is named by a fresh GUID. The existence check only guards against a
            // leftover folder with the same name.
            var statusFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            if (Directory.Exists(statusFolder))
                Directory.Delete(statusFolder, true);

            Directory.CreateDirectory(statusFolder);

            // This extractor pairs with SharpZipLibHelper.CompressFolder in ExportAudioSystem. The
            // rack methods use ZipPackageHelper instead.
            SharpZipLibHelper.Extract(path, statusFolder);
            IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);

            IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, true, 0, Helper.LocalizationSource, TextKeys.LoadingElement, "Layout Data");
            var layoutFileName = Path.Combine(statusFolder, LAYOUT_FILE);
            try
            {
                if (File.Exists(layoutFileName))
                {
                    Action a = () =>
                    {
                        using (var reader = XmlReader.Create(layoutFileName))
                        {
                            // Null id lists mean the layout is restored with the identifiers it
                            // was saved with. Compare ImportRackStatusTree, which remaps them.
                            LayoutManager.Deserialize(reader, null, null);
                        }
                        // Signalling from inside the UI action is what releases the WaitOne below.
                        // The caller would block until this runs.
                        m_autoResetEvent.Set();
                    };
                    Caliburn.Micro.Execute.OnUIThread(a);
                    m_autoResetEvent.WaitOne();
                }
            }
            catch
            {
                return false;
            }
            IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);

            // Folder-format detection: the presence of any one of these four items is enough.
            if (Directory.Exists(Path.Combine(statusFolder, ENTITIES_SUBFOLDER)) ||
                Directory.Exists(Path.Combine(statusFolder, REMOTE_ENTITIES_SUBFOLDER)) ||
                File.Exists(Path.Combine(statusFolder, SYSTEM_NAME_FILE)) ||
                Directory.Exists(Path.Combine(statusFolder, FEATURES_SUBFOLDER)))
            {
                // data only receives an empty placeholder here. loadSystemStatusFromFolder writes
                // the restored content straight into the live audio system.
                data = new DalroVio.Audio.Windows.AudioSystemStatus();
                try
                {
                    importedStatus = loadSystemStatusFromFolder(statusFolder);
                }
                catch (Exception)
                {
                    // Closes the open progress stage before rethrowing, so the exception leaves
                    // this method and the temporary folder is not deleted.
                    IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);
                    throw;
                }
            }
            else
            {
                try
                {
                    IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, true, 0, Helper.LocalizationSource, TextKeys.LoadingElement, "Audio system");
                    // If this call throws, importedStatus stays false. If only SetStatus throws,
                    // the assignment has already made it true. In both cases the exception is
                    // swallowed.
                    importedStatus = ImportAudioSystemStatus(statusFolder, dataType, validFamily, out data);
                    // Pushes the loaded status into the live audio system with the DeepAwareWCF
                    // operation.
                    IoC.Get<IAudioSystemManagementService>().AudioSystem.SetStatus(data as DalroVio.Audio.Windows.AudioSystemStatus, StatusOperation.DeepAwareWCF);
                }
                catch (Exception)
                {

                }
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);
            }

            try
            {
                // A failure here is only logged and does not change the returned result.
                Directory.Delete(statusFolder, true);
            }
            catch (Exception ex)
            {
                IoC.Get<ILogService>().Write(LogMessageType.Error, "Could not delete temporary directory (" + statusFolder + ")" + Environment.NewLine + ex);
            }

            return importedStatus;
        }

        /// <summary>
        /// Rebuilds the live audio system from the extracted folder in a fixed order: discovery,
        /// name, features, entities, then remote entities. Groups are restored only once all
        /// entities exist, followed by group relinking and remote links, and finally plugin
        /// statuses. Entities that AddEntity rejects are reported together in one message box.
        /// SystemName.bin and the Features folder must exist, because File.OpenRead and
        /// Directory.GetFiles throw when they are missing. Returns true when it completes.
        /// </summary>
        private static bool loadSystemStatusFromFolder(string statusFolder)
        {
            var audioSystem = IoC.Get<IAudioSystemManagementService>().AudioSystem;
            // Runs discovery before any entity or remote entity is added to the system.
            audioSystem.CommunicationManager.Discovery();

            var systemNameFile = Path.Combine(statusFolder, SYSTEM_NAME_FILE);
            using (var fsoutput = File.OpenRead(systemNameFile))
            {
                audioSystem.Name = Serializer<string>.LoadBinary(fsoutput);
                fsoutput.Close();
            }

            var featuresFolder = Path.Combine(statusFolder, FEATURES_SUBFOLDER);
            var featurefiles = Directory.GetFiles(featuresFolder);
            IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, Helper.LocalizationSource, TextKeys.LoadingElement, FEATURES_SUBFOLDER);
            for (int i = 0; i < featurefiles.Length; i++)
            {
                var feature = featurefiles[i];
                // Integer percentage of files handled so far. With 3 files it reports 33, 66 and
                // 100. The loop only runs when Length is at least 1, so the division never divides
                // by zero.
                var progress = (i + 1) * 100 / featurefiles.Length;

                using (var fsoutput = File.OpenRead(feature))
                {
                    try
                    {
                        // Zero-length files are skipped, and so is their progress update. The
                        // continue still leaves through the using block, so the stream is
                        // disposed.
                        if (fsoutput.Length <= 0)
                            continue;

                        // Only InvalidCastException is caught, so a file that deserializes to some
                        // other type is ignored. Any other exception leaves the method.
                        var status = Serializer<BaseStatus>.LoadBinary(fsoutput);
                        if (status != null)
                        {
                            audioSystem.SetFeatureStatus(status, false);
                        }
                    }
                    catch (InvalidCastException)
                    {
                        // it's not the status we want to deal with
                    }

                    IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, progress, Helper.LocalizationSource, TextKeys.LoadingElement, FEATURES_SUBFOLDER);
                }
            }
            IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);


            // Collects the names of entities that AddEntity rejected, separated by commas, for
            // example "Amp1, Amp2". It stays empty when every entity was accepted.
            string fail = string.Empty;

            // Maps each loaded entity's Id to the group membership saved with it. The group
            // restore below uses it after all entities exist. Ids must be unique across the entity
            // files, because Dictionary.Add throws on a duplicate key and that exception is not
            // caught.
            Dictionary<string, List<Pair<string, string>>> savedGroupsRelationship = new Dictionary<string, List<Pair<string, string>>>();
            var entitiesFolder = Path.Combine(statusFolder, ENTITIES_SUBFOLDER);
            if (Directory.Exists(entitiesFolder))
            {
                var entitiesfiles = Directory.GetFiles(entitiesFolder);
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, Helper.LocalizationSource, TextKeys.LoadingElement, ENTITIES_SUBFOLDER);
                for (int i = 0; i < entitiesfiles.Length; i++)
                {
                    var entity = entitiesfiles[i];
                    var progress = (i + 1) * 100 / entitiesfiles.Length;

                    AudioSystemStatusEntity ent = null;
                    using (var fsoutput = File.OpenRead(entity))
                    {
                        try
                        {
                            if (fsoutput.Length <= 0)
                                continue;

                            ent = Serializer<AudioSystemStatusEntity>.LoadBinary(fsoutput);
                            if (ent == null)
                            {
                                continue;
                            }
                            // Recorded before AddEntity, so an entity that is rejected still has
                            // an entry.
                            savedGroupsRelationship.Add(ent.Id, ent.Groups);
                            // A false result does not stop the loop. The entity is only named in
                            // the final failure message.
                            if (!audioSystem.AddEntity(ent, StatusOperation.DeepAwareWCF))
                            {
                                if (fail.Length > 0)
                                    fail += ", ";

                                fail += ent.Name;
                            }
                        }
                        catch (InvalidCastException)
                        {
                            // it's not the status we want to deal with
                        }
                        IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, progress, Helper.LocalizationSource, TextKeys.LoadingElement, ENTITIES_SUBFOLDER);
                    }
                }
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);
            }

            // Pairs of (EntityGuid, UniqueId). They are applied only after the remote entities
            // have been registered and the groups restored.
            List<Pair<string, string>> savedRemoteEntityLinks = new List<Pair<string, string>>();
            var remoteEntitiesFolder = Path.Combine(statusFolder, REMOTE_ENTITIES_SUBFOLDER);
            if (Directory.Exists(remoteEntitiesFolder))
            {
                var remoteEntitiesfiles = Directory.GetFiles(remoteEntitiesFolder);
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, Helper.LocalizationSource, TextKeys.LoadingElement, "Remote Entities");
                for (int i = 0; i < remoteEntitiesfiles.Length; i++)
                {
                    var remoteEntity = remoteEntitiesfiles[i];
                    var progress = (i + 1) * 100 / remoteEntitiesfiles.Length;

                    using (var fsoutput = File.OpenRead(remoteEntity))
                    {
                        try
                        {
                            if (fsoutput.Length <= 0)
                                continue;

                            var reId = Serializer<AudioSystemStatusRemoteEntity>.LoadBinary(fsoutput);
                            // A remote entity with an empty LinkId is skipped completely, so it is
                            // neither registered nor linked.
                            if (reId.LinkId.Length <= 0)
                                continue;
                            if (!string.IsNullOrEmpty(reId.EntityGuid))
                            {
                                // The link is kept only when the remote entity names an
                                // EntityGuid. Registration below happens either way.
                                savedRemoteEntityLinks.Add(new DalroVio.Pair<string, string>(reId.EntityGuid, reId.UniqueId));
                            }

                            // Registers the remote entity with the communication manager, using
                            // role information derived from its UniqueId and the serial it
                            // carries, if any.
                            audioSystem.CommunicationManager.TryAddRemoteEntity(reId.CommunicationId, reId.UniqueId, reId.ProtocolId, reId.ModelId, Utilities.GetRoleInfo(reId.UniqueId), reId.TryGetSerial());
                        }
                        catch (InvalidCastException)
                        {
                            // it's not the status we want to deal with
                        }
                        IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, progress, Helper.LocalizationSource, TextKeys.LoadingElement, "Remote Entities");
                    }
                }
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);
            }

            IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, Helper.LocalizationSource, TextKeys.LoadingElement, "Groups");
            // Each IGroup entity in the system is looked up by its Id string. Every group needs an
            // entry from the entity files loaded above, otherwise the indexer throws
            // KeyNotFoundException.
            foreach (var entity in audioSystem.Entities.OfType<IGroup>())
            {
                var group = entity;
                audioSystem.RestoreGroup(group, savedGroupsRelationship[((IEntity)group).Id.ToString()]);
            }
            // Relinking runs after every group has its saved membership back.
            foreach (var entity in audioSystem.Entities.OfType<INeedRelinkGroup>())
            {
                var group = entity;
                group.RelinkGroups();
            }
            // First is the saved EntityGuid and Second is the remote entity's UniqueId, in the
            // order the pair was built above.
            foreach (var pair in savedRemoteEntityLinks)
            {
                audioSystem.RestoreRemoteEntityLinks(pair.First, pair.Second);
            }
            IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);

            var pluginsFolder = Path.Combine(statusFolder, PLUGINS_SUBFOLDER);
            if (Directory.Exists(pluginsFolder))
            {
                var pluginFilesPath = Directory.GetFiles(pluginsFolder);
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, Helper.LocalizationSource, TextKeys.LoadingElement, PLUGINS_SUBFOLDER);
                for (var i = 0; i < pluginFilesPath.Length; i++)
                {
                    var pluginFile = pluginFilesPath[i];
                    var progress = (i + 1) * 100 / pluginFilesPath.Length;

                    using (var fsoutput = File.OpenRead(pluginFile))
                    {
                        try
                        {
                            if (fsoutput.Length <= 0)
                                continue;

                            // Unlike features and entities, plugin files swallow every exception,
                            // so one bad plugin status does not abort the import.
                            var status = Serializer<BaseStatus>.LoadBinary(fsoutput);
                            if (status != null)
                            {
                                setPluginStatus(status);
                            }
                        }
                        catch (InvalidCastException)
                        {
                            // it's not the status we want to deal with
                        }
                        catch (Exception)
                        {

                        }

                        IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, progress, Helper.LocalizationSource, TextKeys.LoadingElement, PLUGINS_SUBFOLDER);
                    }
                }
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);
            }

            // The failure message is shown only after everything else has loaded, and the method
            // still returns true.
            if (fail != string.Empty)
                IoC.Get<ShowAdvancedMessageBox>().Invoke(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.LoadSystemStatusFailsFormat), fail), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.LoadSystemStatusFailsTitle), AdvancedMessageBoxButton.Ok, MessageBoxImage.Hand, AdvancedMessageBoxResult.Ok);

            return true;
        }

        /// <summary>
        /// Finds the active AudioSuitePlugin implementing IStatusAware whose
        /// PluginInformationAttribute Guid, as a string, equals the status Id, and applies the
        /// status to it with DeepAwareWCF. First throws when no plugin matches, and that exception
        /// becomes a false result.
        /// </summary>
        private static bool setPluginStatus(BaseStatus pluginStatus)
        {
            try
            {
                var targetPlugin = PluginManager.ActivePlugins.OfType<AudioSuitePlugin>().OfType<IStatusAware>().First(target => target.GetType().GetAttributeValue((PluginInformationAttribute attribute) => attribute.Guid).ToString().Equals(pluginStatus.Id));
                if (targetPlugin != null)
                {
                    targetPlugin.SetStatus(pluginStatus, StatusOperation.DeepAwareWCF);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Stamps all three file timestamps with m_UTC0. The time is applied after the file has
        /// been written and closed.
        /// </summary>
        static void setZeroDateTimeToFile(string filePath)
        {
            File.SetCreationTimeUtc(filePath, m_UTC0);
            File.SetLastAccessTimeUtc(filePath, m_UTC0);
            File.SetLastWriteTimeUtc(filePath, m_UTC0);
        }

        /// <summary>
        /// Same as setZeroDateTimeToFile, but for a directory.
        /// </summary>
        static void setZeroDateTimeToFolder(string path)
        {
            Directory.SetCreationTimeUtc(path, m_UTC0);
            Directory.SetLastAccessTimeUtc(path, m_UTC0);
            Directory.SetLastWriteTimeUtc(path, m_UTC0);
        }

        /// <summary>
        /// Builds the folder-format package: layout XML, system name, then one file per plugin,
        /// feature, entity and remote entity, plus WCF.bin, each with its timestamps set to m_UTC0.
        /// The folder is then compressed to path and deleted. Returns false for a non-AudioSystem
        /// argument, a layout timeout or any exception, which is logged.
        /// </summary>
        public static bool ExportAudioSystem(string path, object data)
        {
            var audioSystem = data as AudioSystem;
            if (audioSystem == null)
                return false;

            try
            {
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, true, 0, Helper.LocalizationSource, TextKeys.SavingElement, "Layout data");
                var statusFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                if (Directory.Exists(statusFolder))
                {
                    Directory.Delete(statusFolder, true);
                }
                Directory.CreateDirectory(statusFolder);

                // Each subfolder is recreated empty and stamped right after creation, before any
                // file is written into it.
                string entitiesFolder = Path.Combine(statusFolder, ENTITIES_SUBFOLDER);
                if (Directory.Exists(entitiesFolder))
                {
                    Directory.Delete(entitiesFolder, true);
                }
                Directory.CreateDirectory(entitiesFolder);
                setZeroDateTimeToFolder(entitiesFolder);

                string remoteEntitiesFolder = Path.Combine(statusFolder, REMOTE_ENTITIES_SUBFOLDER);
                if (Directory.Exists(remoteEntitiesFolder))
                {
                    Directory.Delete(remoteEntitiesFolder, true);
                }
                Directory.CreateDirectory(remoteEntitiesFolder);
                setZeroDateTimeToFolder(remoteEntitiesFolder);

                string featuresFolder = Path.Combine(statusFolder, FEATURES_SUBFOLDER);
                if (Directory.Exists(featuresFolder))
                {
                    Directory.Delete(featuresFolder, true);
                }
                Directory.CreateDirectory(featuresFolder);
                setZeroDateTimeToFolder(featuresFolder);

                string pluginsFolder = Path.Combine(statusFolder, PLUGINS_SUBFOLDER);
                if (Directory.Exists(pluginsFolder))
                {
                    Directory.Delete(pluginsFolder, true);
                }
                Directory.CreateDirectory(pluginsFolder);
                setZeroDateTimeToFolder(pluginsFolder);

                var layoutFileName = Path.Combine(statusFolder, LAYOUT_FILE);
                // Indent only affects the XML formatting. The reader in ImportAudioSystem uses
                // default XmlReader settings.
                var settings = new XmlWriterSettings() { Indent = true };
                Action a = () =>
                {
                    using (var writer = XmlWriter.Create(layoutFileName, settings))
                    {
                        LayoutManager.Serialize(writer, true);
                    }

                    m_autoResetEvent.Set();
                };
                
                Caliburn.Micro.Execute.OnUIThread(a);
                // Unlike the other callers, this one waits at most five seconds for the UI-thread
                // layout write and returns false if it is not signalled in time.
                if (!m_autoResetEvent.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    return false;
                }
                setZeroDateTimeToFile(layoutFileName);

                var systemNameFile = Path.Combine(statusFolder, SYSTEM_NAME_FILE);
                using (var fsoutput = File.Create(systemNameFile))
                {
                    // A null name is stored as an empty string, so loadSystemStatusFromFolder
                    // always finds a string to read.
                    Serializer<string>.SaveBinary(audioSystem.Name ?? "", fsoutput);
                    fsoutput.Flush();
                    fsoutput.Close();
                }
                setZeroDateTimeToFile(systemNameFile);

                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);

                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, Helper.LocalizationSource, TextKeys.SavingElement, PLUGINS_SUBFOLDER);
                var plugins = PluginManager.ActivePlugins.OfType<AudioSuitePlugin>().OfType<IStatusAware>().ToList();
                for (int i = 0; i < plugins.Count; i++)
                {
                    var plugin = plugins[i];
                    var progress = (i + 1) * 100 / plugins.Count;

                    // One file per plugin, named by its token Guid. On import the file name is
                    // ignored and the plugin is matched by the status Id instead.
                    var statusFile = Path.Combine(pluginsFolder, ((Plugin)plugin).Token.Guid.ToString());
                    using (var fsoutput = File.Create(statusFile))
                    {
                        var ps = plugin.GetStatus(StatusOperation.Normal);
                        // When a plugin returns no status, an empty file is still created. The
                        // import skips zero-length files.
                        if (ps != null)
                        {
                            Serializer<BaseStatus>.SaveBinary(ps, fsoutput);
                        }
                        fsoutput.Flush();
                        fsoutput.Close();
                    }
                    setZeroDateTimeToFile(statusFile);
                    IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, progress, Helper.LocalizationSource, TextKeys.SavingElement, PLUGINS_SUBFOLDER);
                }
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);

                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, Helper.LocalizationSource, TextKeys.SavingElement, FEATURES_SUBFOLDER);
                var features = audioSystem.Features.OfType<IStatusAware>().ToList();
                for (int i = 0; i < features.Count; i++)
                {
                    var progress = (i + 1) * 100 / features.Count;
                    // The cast assumes every IStatusAware feature is a Feature. If it is not,
                    // feature is null and the Id access throws into the outer catch.
                    var feature = features[i] as Feature;

                    var statusFile = Path.Combine(featuresFolder, feature.Id.ToString());
                    using (var fsoutput = File.Create(statusFile))
                    {
                        // Features and entities are saved with the Shallow operation, while
                        // plugins use Normal.
                        var fs = AudioSystem.GetFeatureRepresentation(feature, StatusOperation.Shallow);
                        if (fs != null)
                        {
                            Serializer<BaseStatus>.SaveBinary(fs, fsoutput);
                        }
                        fsoutput.Flush();
                        fsoutput.Close();
                    }
                    setZeroDateTimeToFile(statusFile);
                    IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, progress, Helper.LocalizationSource, TextKeys.SavingElement, FEATURES_SUBFOLDER);
                }
                
                // WCF.bin is placed among the feature files, so the import feeds it to
                // SetFeatureStatus together with the real features.
                var wcfFile = Path.Combine(featuresFolder, WCF_FILE);
                using (var fsoutput = File.Create(wcfFile))
                {
                    var fs = audioSystem.GetWCFRepresentation();
                    if (fs != null)
                    {
                        Serializer<BaseStatus>.SaveBinary(fs, fsoutput);
                    }
                    fsoutput.Flush();
                    fsoutput.Close();
                }
                setZeroDateTimeToFile(wcfFile);
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);

                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, Helper.LocalizationSource, TextKeys.SavingElement, ENTITIES_SUBFOLDER);
                var entities = audioSystem.Entities.ToList();
                for (int i = 0; i < entities.Count; i++)
                {
                    var progress = (i + 1) * 100 / entities.Count;
                    var entity = entities[i];

                    // Named by entity Id. The import reads the Id back from the content, not from
                    // the file name.
                    var statusFile = Path.Combine(entitiesFolder, entity.Id.ToString());
                    using (var fsoutput = File.Create(statusFile))
                    {
                        var es = AudioSystem.GetEntityRepresentation(entity, StatusOperation.Shallow);
                        if (es != null)
                        {
                            // The extra flag is true only when the entity's model implements
                            // INeedNewGenTypeConversion.
                            Serializer<AudioSystemStatusEntity>.SaveBinary(es, fsoutput, entity.Model is INeedNewGenTypeConversion);
                        }
                        fsoutput.Flush();
                        fsoutput.Close();
                    }
                    setZeroDateTimeToFile(statusFile);
                    IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, progress, Helper.LocalizationSource, TextKeys.SavingElement, ENTITIES_SUBFOLDER);
                }
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);

                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, Helper.LocalizationSource, TextKeys.SavingElement, "Remote Entities");
                var remoteEntities = audioSystem.RemoteEntities.ToList();
                for (int i = 0; i < remoteEntities.Count; i++)
                {
                    var progress = (i + 1) * 100 / remoteEntities.Count;
                    var remoteEntitiesWrapper = remoteEntities[i];

                    // One wrapper can yield several representations. Each gets a file named by its
                    // EntityGuid, and File.Create truncates an existing file, so a repeated
                    // EntityGuid keeps only the last one written.
                    var reps = AudioSystem.GetRemoteEntitiesRepresentation(remoteEntitiesWrapper, StatusOperation.Shallow);
                    foreach (var re in reps)
                    {
                        var statusFile = Path.Combine(remoteEntitiesFolder, re.EntityGuid);
                        using (var fsoutput = File.Create(statusFile))
                        {
                            Serializer<AudioSystemStatusRemoteEntity>.SaveBinary(re, fsoutput);
                            fsoutput.Flush();
                            fsoutput.Close();
                        }
                        setZeroDateTimeToFile(statusFile);
                    }
                    IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, progress, Helper.LocalizationSource, TextKeys.SavingElement, "Remote Entities");
                }
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);

                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, true, 0, Helper.LocalizationSource, TextKeys.ZipData);
                // Compression is the last step, so path only receives an archive once every
                // section has been written.
                SharpZipLibHelper.CompressFolder(statusFolder, path);
                Directory.Delete(statusFolder, true);

                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);
                return true;
            }
            catch (Exception ex)
            {
                IoC.Get<ILogService>().Write(LogMessageType.Error, "Error exporting AudioSystem." + Environment.NewLine + ex);
                IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(false, false, 100, Helper.LocalizationSource, TextKeys.EmptyText);
                return false;
            }
        }

        /// <summary>
        /// Writes the single-file format: System.bin and Layout.xml, created in a temporary folder
        /// and then added to the zip at path with ZipPackageHelper. System.bin at the root is what
        /// ImportAudioSystemStatus reads. Returns false only when data is not an AudioSystemStatus.
        /// </summary>
        public static bool ExportAudioSystemStatusInOldFormat(string path, object data)
        {
            var audioSystemStatus = data as AudioSystemStatus;
            if (audioSystemStatus == null)
                return false;

            var statusFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            if (Directory.Exists(statusFolder))
                Directory.Delete(statusFolder, true);

            Directory.CreateDirectory(statusFolder);

            var systemFile = Path.Combine(statusFolder, SYSTEM_FILE);
            Serializer<AudioSystemStatus>.SaveBinary(audioSystemStatus, systemFile);

            var layoutFileName = Path.Combine(statusFolder, LAYOUT_FILE);
            var settings = new XmlWriterSettings() { Indent = true };
            Action a = () =>
            {
                using (var writer = XmlWriter.Create(layoutFileName, settings))
                {
                    LayoutManager.Serialize(writer, true);
                }

                m_autoResetEvent.Set();
            };
            Caliburn.Micro.Execute.OnUIThread(a);
            // Waits with no timeout for the UI thread to finish writing the layout.
            m_autoResetEvent.WaitOne();

            ZipPackageHelper.AddFileToZip(path, systemFile);
            ZipPackageHelper.AddFileToZip(path, layoutFileName);
            

            try
            {
                Directory.Delete(statusFolder, true);
            }
            catch (Exception ex)
            {
                IoC.Get<ILogService>().Write(LogMessageType.Error, "Could not delete temporary directory (" + statusFolder + ")" + Environment.NewLine + ex);
            }

            return true;
        }

        /// <summary>
        /// Imports a rack as a new copy. It gives the rack and each AudioSystemStatusEntity in its
        /// registry a fresh GUID Id and records old and new Ids at matching positions. It then
        /// restores the layout with those lists so that layout references follow the new Ids.
        /// Example: rack r with children a and b gives oldIds [r, a, b] and newIds [g1, g2, g3].
        /// </summary>
        public static bool ImportRackStatusTree(string path, Type dataType, int? validFamily, out object data)
        {
            data = null;
            var statusFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            if (Directory.Exists(statusFolder))
                Directory.Delete(statusFolder, true);

            Directory.CreateDirectory(statusFolder);

            ZipPackageHelper.Unzip(path, statusFolder);

            var rackFile = Path.Combine(statusFolder, RACK_FILE);

            var rackStatus = Serializer<AudioSystemStatusEntity>.LoadBinary(rackFile);
            List<string> oldIds = new List<string>();
            List<string> newIds = new List<string>();
 
            // The rack's own Id goes first, so index 0 of both lists always refers to the rack.
            oldIds.Add(rackStatus.Id);
            rackStatus.Id = Guid.NewGuid().ToString();
            newIds.Add(rackStatus.Id);

            var baseRackStatus = rackStatus.Status;
            // Only direct registry values of type AudioSystemStatusEntity are renamed. Other
            // values keep their contents.
            foreach (var entity in baseRackStatus.Registry.Values.OfType<AudioSystemStatusEntity>())
            {
                oldIds.Add(entity.Id);
                entity.Id = Guid.NewGuid().ToString();
                newIds.Add(entity.Id);
            }

            var layoutFileName = Path.Combine(statusFolder, LAYOUT_FILE);
            try
            {
                if (File.Exists(layoutFileName))
                {
                    Action a = () =>
                    {
                        using (var reader = XmlReader.Create(layoutFileName))
                        {
                            LayoutManager.Deserialize(reader, oldIds, newIds);
                        }
                        m_autoResetEvent.Set();
                    };
                    Caliburn.Micro.Execute.OnUIThread(a);
                    m_autoResetEvent.WaitOne();
                }
            }
            catch
            {
                return false;
            }

            // The result is a one-element sequence, which matches the list-shaped data the callers
            // of this callback receive.
            List<AudioSystemStatusEntity> entities = new List<AudioSystemStatusEntity>();
            entities.Add(rackStatus);
            data = entities.AsEnumerable();
          
            try
            {
                Directory.Delete(statusFolder, true);
            }
            catch (Exception ex)
            {
                IoC.Get<ILogService>().Write(LogMessageType.Error, "Could not delete temporary directory (" + statusFolder + ")" + Environment.NewLine + ex);
            }
            
            return true;
        }

        /// <summary>
        /// Loads Rack.bin as it is. Ids are kept and no layout is read, unlike
        /// ImportRackStatusTree.
        /// </summary>
        public static bool ImportRackStatus(string path, Type dataType, int? validFamily, out object data)
        {
            data = null;

            var statusFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            if (Directory.Exists(statusFolder))
                Directory.Delete(statusFolder, true);

            Directory.CreateDirectory(statusFolder);

            ZipPackageHelper.Unzip(path, statusFolder);

            var rackFile = Path.Combine(statusFolder, RACK_FILE);

            data = Serializer<AudioSystemStatusEntity>.LoadBinary(rackFile);
            
            try
            {
                Directory.Delete(statusFolder, true);
            }
            catch (Exception ex)
            {
                IoC.Get<ILogService>().Write(LogMessageType.Error, "Could not delete temporary directory (" + statusFolder + ")" + Environment.NewLine + ex);
            }
            return true;
        }

        /// <summary>
        /// Writes Rack.bin and a layout serialized for the rack Id and its registry children's Ids.
        /// These are the same Ids that ImportRackStatusTree later replaces. Returns false only when
        /// data is not an AudioSystemStatusEntity.
        /// </summary>
        public static bool ExportRackStatusTree(string path, object data)
        {
            var rack = data as AudioSystemStatusEntity;
            if (rack == null)
                return false;

            var statusFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            
            if (Directory.Exists(statusFolder))
                Directory.Delete(statusFolder, true);

            Directory.CreateDirectory(statusFolder);

            var rackFile = Path.Combine(statusFolder, RACK_FILE);
            Serializer<AudioSystemStatusEntity>.SaveBinary(rack, rackFile);

            List<string> ids = new List<string>() { rack.Id };

            // Builds the Id list in the same order the import uses: rack first, then registry
            // values.
            foreach (var entity in rack.Status.Registry.Values.OfType<AudioSystemStatusEntity>())
            {
                ids.Add(entity.Id);
            }

            var layoutFileName = Path.Combine(statusFolder, LAYOUT_FILE);
            var settings = new XmlWriterSettings() { Indent = true };
            Action a = () =>
            {
                using (var writer = XmlWriter.Create(layoutFileName, settings))
                {
                    LayoutManager.Serialize(writer, ids);
                }

                m_autoResetEvent.Set();
            };
            Caliburn.Micro.Execute.OnUIThread(a);
            m_autoResetEvent.WaitOne();

            ZipPackageHelper.AddFileToZip(path, rackFile);
            ZipPackageHelper.AddFileToZip(path, layoutFileName);

            try
            {
                Directory.Delete(statusFolder, true);
            }
            catch (Exception ex)
            {
                IoC.Get<ILogService>().Write(LogMessageType.Error, "Could not delete temporary directory (" + statusFolder + ")" + Environment.NewLine + ex);
            }

            return true;
        }

        /// <summary>
        /// Accepts only a dataType exactly equal to AudioSystemStatusEntity, so a derived type is
        /// rejected by the == comparison. Success means Import produced a non-null entity.
        /// </summary>
        public static bool ImportEntityStatusTree(string path, Type dataType, int? validFamily, out object data)
        {
            if (typeof(AudioSystemStatusEntity) == dataType)
            {
                AudioSystemStatusEntity result;
                AudioSystemStatusEntity.Import(path, validFamily, out result);
                data = result;
                return result != null;
            }
            else
            {
                data = null;
                return false;
            }
        }

        /// <summary>
        /// Delegates to AudioSystemStatusEntity.Export and reports false for any other kind of
        /// data.
        /// </summary>
        public static bool ExportEntityStatusTree(string path, object data)
        {
            if (data is AudioSystemStatusEntity)
            {
                AudioSystemStatusEntity.Export((AudioSystemStatusEntity)data, path);
                return true;
            }
            return false;
        }

        /// <summary>
        /// List variant: it requires dataType to be exactly
        /// IEnumerable&lt;AudioSystemStatusEntity&gt; and succeeds only when at least one entity
        /// was imported.
        /// </summary>
        public static bool ImportEntityListStatusTree(string path, Type dataType, int? validFamily, out object data)
        {
            if (typeof(IEnumerable<AudioSystemStatusEntity>) == dataType)
            {
                IEnumerable<AudioSystemStatusEntity> result;
                AudioSystemStatusEntity.Import(path, validFamily, out result);
                var resultAsList = result.AsList();
                data = resultAsList;
                return resultAsList.Count > 0;
            }
            else
            {
                data = null;
                return false;
            }
        }

        /// <summary>
        /// Like ImportEntityStatusTree, but without the dataType check, so it always attempts a
        /// single-entity import.
        /// </summary>
        public static bool ImportStatusTree(string path, Type dataType, int? validFamily, out object data)
        {
            AudioSystemStatusEntity result;
            AudioSystemStatusEntity.Import(path, validFamily, out result);
            data = result;
            return result != null;
        }

        /// <summary>
        /// Same behaviour as ExportEntityStatusTree, written with an as cast instead of is plus a
        /// cast.
        /// </summary>
        public static bool ExportStatusTree(string path, object data)
        {
            var entity = data as AudioSystemStatusEntity;
            if (entity != null)
            {
                AudioSystemStatusEntity.Export(entity, path);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Succeeds whenever the reader returns a dictionary, even an empty one.
        /// </summary>
        public static bool ImportSpeakerV2(string path, Type dataType, int? validFamily, out object data)
        {
            Dictionary<string, string> entries = null;
            entries = SpeakerV2Reader.ReadEntries(path);
            data = entries;
            return entries != null;
        }

        /// <summary>
        /// Writes the key/value entries and closes the writer. Anything other than a string
        /// dictionary returns false.
        /// </summary>
        public static bool ExportSpeakerV2(string path, object data)
        {
            Dictionary<string, string> entries = data as Dictionary<string, string>;
            if (entries != null)
            {
                SpeakerV2Writer writer = new SpeakerV2Writer(path);
                writer.WriteEntries(entries);
                writer.Close();
                return true;
            }
            return false;
        }

        #endregion Methods

        /// <summary>
        /// Shared by every method that hands layout work to the UI thread. It starts unsignalled,
        /// and each Set releases exactly one WaitOne before resetting itself, so the hand-off
        /// assumes only one layout operation runs at a time.
        /// </summary>
        private static AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);
    }
}
