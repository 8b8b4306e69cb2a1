/*
 * Saves and loads an audio system status as a compressed package. Export builds the status from
 * the live audio system and writes each plugin, feature, entity and remote entity as one protobuf
 * file per dictionary key, in matching subfolders of a temp folder. It adds optional side data and
 * a preview image, compresses the folder with 7-Zip, and hands the archive to the V4 helper to
 * wrap with system and software info. Import reverses this: it unwraps and extracts the package,
 * deserializes the four subfolders with the private reader tasks, and passes the rebuilt status to
 * the loader. Both methods report progress through the shared import/export status, and clear it
 * and remove the temp folder in a finally block.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Timers;
using Armonia.Localization;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels;
using Armonia.UI.Views;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Status.Proto;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Windows;
using DalroVio.Compressing.SevenZip;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM.Interfaces;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio.Network;
using DalroVio.Utilities;
using DalroVio.Versioning;
using Timer = System.Timers.Timer;
using Path = System.IO.Path;
using File = System.IO.File;
using Directory = System.IO.Directory;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Audio.Projects.Interfaces;
 
namespace Armonia.Model;

public static class AudioSystemV4Manager
{
    /// <summary>
    /// Reads one feature or plugin file on a thread-pool task and returns its key with the
    /// converted status. The key is the file name without extension, or the protobuf Id when that
    /// name is blank: 'Plugins/eq1' gives 'eq1', while a file named '.bin' gives an empty name and
    /// so takes the Id. Any open, deserialize or convert failure is logged and yields a null value
    /// instead of throwing, and the importer treats that null as a failed import.
    /// </summary>
    private static Task<(String Key, BaseStatus? Value)> getBlockStatusAsync(String path)
    {
        return Task.Run(() =>
        {
            BaseStatus? res;
            var key = Path.GetFileNameWithoutExtension(path);
            try
            {
                pbBlockStatus statusProtobuf;
                using (var fs = File.OpenRead(path))
                {
                    statusProtobuf = ProtoBuf.Serializer.Deserialize<pbBlockStatus>(fs);
                }

                if (String.IsNullOrWhiteSpace(key))
                {
                    key = statusProtobuf.Id;
                }

                res = StatusProtobufConverter.ToArmonia(statusProtobuf);
            }
            catch (Exception ex)
            {
                ex.LogAsError("Exception while deserializing plugin " + path + " status");
                res = null;
            }
            return (key, res);
        });
    }

    /// <summary>
    /// Follows the same pattern as the block reader, but for entity files: it keys by file name or,
    /// when that is blank, by the stored Id. It never throws and returns a null value on any
    /// failure.
    /// </summary>
    private static Task<(String Key, AudioSystemStatusEntity? Value)> getEntityStatusAsync(String path)
    {
        return Task.Run(() =>
        {
            AudioSystemStatusEntity? res;
            var key = Path.GetFileNameWithoutExtension(path);
            try
            {
                pbAudioEntityStatus statusProtobuf;
                using (var fs = File.OpenRead(path))
                {
                    statusProtobuf = ProtoBuf.Serializer.Deserialize<pbAudioEntityStatus>(fs);
                }

                if (String.IsNullOrWhiteSpace(key))
                {
                    key = statusProtobuf.Id;
                }

                res = StatusProtobufConverter.ToArmonia(statusProtobuf);
            }
            catch (Exception ex)
            {
                ex.LogAsError("Exception while deserializing entity " + path + " status");
                res = null;
            }
            return (key, res);
        });
    }

    /// <summary>
    /// Follows the same pattern for remote entity files, with a null value standing for any read or
    /// conversion failure.
    /// </summary>
    private static Task<(String Key, AudioSystemStatusRemoteEntity? Value)> getRemoteEntityStatusAsync(String path)
    {
        return Task.Run(() =>
        {
            AudioSystemStatusRemoteEntity? res;
            var key = Path.GetFileNameWithoutExtension(path);
            try
            {
                pbAudioRemoteEntityStatus statusProtobuf;
                using (var fs = File.OpenRead(path))
                {
                    statusProtobuf = ProtoBuf.Serializer.Deserialize<pbAudioRemoteEntityStatus>(fs);
                }

                if (String.IsNullOrWhiteSpace(key))
                {
                    key = statusProtobuf.Id;
                }

                res = StatusProtobufConverter.ToArmonia(statusProtobuf);
            }
            catch (Exception ex)
            {
                ex.LogAsError("Exception while deserializing remote entity " + path + " status");
                res = null;
            }
            return (key, res);
        });
    }

    /// <summary>
    /// Returns false without writing anything when there is no audio system. Otherwise it returns
    /// true only if every stage succeeds, and any exception is logged and turned into false. The
    /// layout written here (the four subfolders, DanteDevices.bin, the settings folder and
    /// preview.png) is what ImportAudioSystem looks for.
    /// </summary>
    public static Boolean ExportAudioSystem(String path, AudioSystemV2Manager.ExportAudioSystemParams? data, Boolean isTemplate)
    {
        if (data?.AudioSystem == null)
            return false;

        String? tempPath = null;
        try
        {
            // Shows the progress message while the status is built; SaveStatusEmpty in the finally
            // block clears it on every exit path.
            AudioSystemImportExportCommon.SaveStatusSaving("Armonia status", -1);

            // .Result blocks this thread until the status is built. A null status aborts before
            // tempPath is assigned, so the finally block has no folder to delete.
            var armoniaStatus = ArmoniaStatusHelper.CreateArmoniaStatus(data.AudioSystem, isTemplate, data.ForceLocal).Result;
            if (armoniaStatus == null)
            {
                return false;
            }

            tempPath = TempManager.GetUniqueTempFolder();

            // Each subfolder is emptied or created so it holds only the files written below,
            // because the importer reads every file in these four folders.
            var entitiesPath = Path.Combine(tempPath, "Entities");
            if (Directory.Exists(entitiesPath))
            {
                Directory.Delete(entitiesPath, true);
            }

            Directory.CreateDirectory(entitiesPath);

            var remoteEntitiesPath = Path.Combine(tempPath, "RemoteEntities");
            if (Directory.Exists(remoteEntitiesPath))
            {
                Directory.Delete(remoteEntitiesPath, true);
            }

            Directory.CreateDirectory(remoteEntitiesPath);

            var featuresPath = Path.Combine(tempPath, "Features");
            if (Directory.Exists(featuresPath))
            {
                Directory.Delete(featuresPath, true);
            }

            Directory.CreateDirectory(featuresPath);

            var pluginsPath = Path.Combine(tempPath, "Plugins");
            if (Directory.Exists(pluginsPath))
            {
                Directory.Delete(pluginsPath, true);
            }

            Directory.CreateDirectory(pluginsPath);

            // This file is written only when there is data, and the importer sets DanteManagerData
            // only if it finds the file.
            if (!String.IsNullOrEmpty(armoniaStatus.DanteManagerData))
                File.WriteAllText(Path.Combine(tempPath, "DanteDevices.bin"), armoniaStatus.DanteManagerData);

            // Copy data from 4221 settings directory
            var instSysDataPath = armoniaStatus.InstSysDataPath;
            // The whole settings directory is copied into the package; a failed copy aborts the
            // export.
            if (!String.IsNullOrEmpty(instSysDataPath))
            {
                var instSysDataDestPath = Path.Combine(tempPath, "4221 settings");
                DalroVio.IO.Directory.Ensure(instSysDataDestPath);
                if (!DalroVio.IO.Directory.TryCopy(instSysDataPath, instSysDataDestPath))
                    return false;
            }

            // Save plugins data
            foreach (var (key, value) in armoniaStatus.Plugins)
            {
                // The dictionary key becomes the file name with no extension, and the importer
                // recovers it with GetFileNameWithoutExtension. The using declaration disposes
                // each stream at the end of its iteration.
                var proto = StatusProtobufConverter.ToProtobuf(value);

                using FileStream fs = File.Create(Path.Combine(pluginsPath, key));
                ProtoBuf.Serializer.Serialize(fs, proto);
            }

            // Save features data
            foreach (var (key, value) in armoniaStatus.Features)
            {
                // Features and plugins share the block protobuf format, so the importer reads both
                // folders back with getBlockStatusAsync.
                var proto = StatusProtobufConverter.ToProtobuf(value);

                using FileStream fs = File.Create(Path.Combine(featuresPath, key));
                ProtoBuf.Serializer.Serialize(fs, proto);
            }

            // Save entities data
            foreach (var (key, value) in armoniaStatus.Entities)
            {
                // Entities use their own protobuf type, which getEntityStatusAsync reads back.
                var proto = StatusProtobufConverter.ToProtobuf(value);

                using FileStream fs = File.Create(Path.Combine(entitiesPath, key));
                ProtoBuf.Serializer.Serialize(fs, proto);
            }

            // Save remote entities data
            foreach (var (key, value) in armoniaStatus.RemoteEntities)
            {
                // Remote entities use a separate protobuf type, which getRemoteEntityStatusAsync
                // reads back.
                var proto = StatusProtobufConverter.ToProtobuf(value);

                using FileStream fs = File.Create(Path.Combine(remoteEntitiesPath, key));
                ProtoBuf.Serializer.Serialize(fs, proto);
            }

            // Get preview
            var mw = IoC.Get<IShell>();
            var previewPath = Path.Combine(tempPath, "preview.png");
            // A fresh screenshot is taken only when the selected pane supports previews and
            // reports that it can capture a valid one; otherwise the shell's last saved preview is
            // copied, overwriting any existing file.
            if (mw.SelectedPane is ISupportPreview preview && preview.CanTakeAValidScreenshot())
            {
                AudioSystemV2Manager.TakeApplicationScreenshot(previewPath);
            }
            else
            {
                DalroVio.IO.File.TryCopy(mw.LastPreviewPath, previewPath, true);
            }

            AudioSystemImportExportCommon.SaveStatus(TextKeysArmonia.ZipData, -1);

            // The archive gets a unique .tmp name inside the temp folder, so it is removed with
            // that folder once the helper has used it.
            var outFile = DalroVio.IO.Path.GetUniqueFileName(tempPath, ".tmp");
            if (!SevenZipHelper.CompressFolder(tempPath, outFile, false))
                return false;

            var hostApp = IoC.Get<IHostApplication>();
            // Records the host application name, version and version type, which ImportAudioSystem
            // compares against the running application to decide which warning to log.
            var softwareInfo = new SoftwareInfoStatus(hostApp.Info.Name, VersionHandler.GlobalVersion, VersionHandler.Type);
            return AudioSystemV4Helper.CreateAudioSystemStatus(outFile, path, armoniaStatus.SystemInfo, softwareInfo);
        }
        catch (Exception ex)
        {
            ex.LogAsError("Exception exporting audio system to '" + path + "'");
            return false;
        }
        finally
        {
            AudioSystemImportExportCommon.SaveStatusEmpty();
            // The temp folder is deleted only if one was assigned, which happens after the status
            // was built.
            if (!String.IsNullOrWhiteSpace(tempPath))
                System.IO.Directory.Delete(tempPath, true);
        }
    }

    /// <summary>
    /// On success, data holds only WasFileLastVersion, while the rebuilt status itself is passed to
    /// ArmoniaStatusHelper.LoadArmoniaStatus. data is null whenever false is returned, whether from
    /// a failed stage, a null entry in any status folder, or a caught exception.
    /// </summary>
    public static Boolean ImportAudioSystem(String path, [MaybeNullWhen(false)] out AudioSystemStatus data, Boolean loadAsTemplate)
    {
        String? tempPath = null;
        try
        {
            AudioSystemImportExportCommon.SaveStatus(TextKeysArmonia.UnzipData, -1);

            // The helper unwraps the outer package into tmpPath, a 7-Zip archive extracted below.
            // It also reports whether the file was in the latest format, along with the stored
            // system and software info.
            if (!AudioSystemV4Helper.ExtractAudioSystemStatus(path, out var tmpPath,
                out var wasLastVersion, out var systemInfo, out var softwareInfo))
            {
                data = null;
                return false;
            }

            // At most one warning is logged, and the import continues either way. A different host
            // name takes precedence over the version checks. For example, the same name with a
            // higher version warns about unknown fields, while an older or equal Release version
            // logs nothing.
            if (softwareInfo.Name != IoC.Get<IHostApplication>().Info.Name)
            {
                LogManager.WriteWarning($"The system file {path} was created with a different software named '{softwareInfo.Name}' ver {softwareInfo.Version} {softwareInfo.VersionType.ToSuffix()}");
            }
            else if (softwareInfo.Version > VersionHandler.GlobalVersion)
            {
                LogManager.WriteWarning($"The system file {path} was created with a newer version of '{softwareInfo.Name}' ({softwareInfo.Version} {softwareInfo.VersionType.ToSuffix()}), some unknown fields could no be loaded");
            }
            else if (softwareInfo.VersionType != VersionType.Release)
            {
                LogManager.WriteWarning($"The system file {path} was created with an {softwareInfo.VersionType.ToString()} version of '{softwareInfo.Name}' (ver {softwareInfo.Version}), it is dangerous to use unofficial versions.");
            }

            tempPath = TempManager.GetUniqueTempFolder();

            if (!SevenZipHelper.Extract(tmpPath, tempPath))
            {
                data = null;
                return false;
            }

            // The status is seeded with the system info read from the package header; the
            // extracted files fill in the rest.
            var armoniaStatus = new ArmoniaStatus(systemInfo);

            // Load layout data
            var layoutDataFile = Path.Combine(tempPath, "Layout.xml");
            // Layout and Dante files are optional, and their properties stay unset when a file is
            // absent.
            if (File.Exists(layoutDataFile))
            {
                armoniaStatus.LayoutData = File.ReadAllText(layoutDataFile);
            }

            // Load dante devices data
            var danteDevicesFile = Path.Combine(tempPath, "DanteDevices.bin");
            if (File.Exists(danteDevicesFile))
            {
                armoniaStatus.DanteManagerData = File.ReadAllText(danteDevicesFile);
            }

            // Load InstSys data
            var instSysDataPath = Path.Combine(tempPath, "4221 settings");
            // InstSysDataPath points inside the temp folder, which stays in place until the
            // finally block runs after LoadArmoniaStatus.
            if (Directory.Exists(instSysDataPath))
            {
                armoniaStatus.InstSysDataPath = instSysDataPath;
            }

            // Load entities data
            var entityDataRes = Directory.GetFiles(Path.Combine(tempPath, "Entities")).SelectAsync(getEntityStatusAsync);

            // Load remote entities data
            var remoteEntityDataRes = Directory.GetFiles(Path.Combine(tempPath, "RemoteEntities")).SelectAsync(getRemoteEntityStatusAsync);

            // Load features data
            var featureDataRes = Directory.GetFiles(Path.Combine(tempPath, "Features")).SelectAsync(getBlockStatusAsync);

            // Load plugins data
            var pluginDataRes = Directory.GetFiles(Path.Combine(tempPath, "Plugins")).SelectAsync(getBlockStatusAsync);

            // The readers run on thread-pool tasks, and .Result waits for each batch. One null
            // value, meaning one unreadable file, aborts the whole import before anything is
            // loaded. Directory.GetFiles throws if a subfolder is missing, and the catch turns
            // that into false.
            foreach (var (key, value) in entityDataRes.Result)
            {
                if (value == null)
                {
                    data = null;
                    return false;
                }
                armoniaStatus.Entities.Add(key, value);
            }

            foreach (var (key, value) in remoteEntityDataRes.Result)
            {
                if (value == null)
                {
                    data = null;
                    return false;
                }
                armoniaStatus.RemoteEntities.Add(key, value);
            }

            // Features and plugins come from the same reader but go into separate collections.
            foreach (var (key, value) in featureDataRes.Result)
            {
                if (value == null)
                {
                    data = null;
                    return false;
                }
                armoniaStatus.Features.Add(key, value);
            }

            foreach (var (key, value) in pluginDataRes.Result)
            {
                if (value == null)
                {
                    data = null;
                    return false;
                }
                armoniaStatus.Plugins.Add(key, value);
            }

            // For a local project the system is renamed after the file, so 'C:\Systems\Hall.ext'
            // gives 'Hall'; cloud projects keep their stored name.
            if (!armoniaStatus.SystemInfo.IsCloudProject)
                armoniaStatus.SystemInfo.SystemName = Path.GetFileNameWithoutExtension(path);
            // Blocks until the loader applies the status; a false result fails the import.
            var armoniaStatusLoaded = ArmoniaStatusHelper.LoadArmoniaStatus(armoniaStatus, loadAsTemplate).Result;
            if (!armoniaStatusLoaded)
            {
                data = null;
                return false;
            }

            data = new AudioSystemStatus()
            {
                WasFileLastVersion = wasLastVersion
            };
            return true;
        }
        catch (Exception ex)
        {
            ex.LogAsError("Exception while importing audio system file");
            data = null;
            return false;
        }
        finally
        {
            // Directory.Exists returns false for a null path, so an early failure before the temp
            // folder was chosen skips deletion.
            if (Directory.Exists(tempPath))
                DalroVio.IO.Directory.TryDelete(tempPath, true);

            AudioSystemImportExportCommon.SaveStatusEmpty();
        }
    }
}
