/*
 * Imports an audio system archive and provides the shared helpers its loaders use.
 * ImportGenericAudioSystem extracts the file into a temporary folder and upgrades and restores the
 * layout on the UI thread. It then picks the folder-based V2 loader or the V1 importer depending
 * on which entries the archive contains, and finally deletes the folder. During the layout step,
 * the calling thread blocks on the static m_autoResetEvent until the UI-thread work signals it.
 * The SaveStatus helpers drive the progress message through an IoC service, SetPluginStatus hands
 * a saved status to its matching plugin, and TryGetArmoniaLayoutData serializes the current layout
 * to a string.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using Armonia.Common;
using Armonia.UI;
using Armonia.UI.Shell;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Audio.Projects.Status;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Xml.Serialization;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Controls.Layout;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.Plugins;
using DalroVio.Serialization;
using DalroVio.Windows;
using System.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Interfaces;
using Armonia.Localization;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Audio.Projects.Interfaces;
using Path = System.IO.Path;
using File = System.IO.File;
using Directory = System.IO.Directory;

namespace Armonia.Model;

public static class AudioSystemImportExportCommon
{
    /// <summary>
    /// Names of the entries inside an extracted audio system folder. The presence of Entities,
    /// RemoteEntities, Features or SystemName.bin is what selects the V2 loader during import.
    /// </summary>
    public const string DANTE_DEVICES_FILE = "DanteDevices.bin";
    public const string ENTITIES_SUBFOLDER = "Entities";
    public const string FEATURES_SUBFOLDER = "Features";
    public const string INSTALL_SYS_FOLDER = "4221 settings";
    public const string LAYOUT_FILE = "Layout.xml";
    public const string PLUGINS_SUBFOLDER = "Plugins";
    public const string PREVIEW_FILE = "preview.png";
    public const string REMOTE_ENTITIES_SUBFOLDER = "RemoteEntities";
    public const string ROOMS_FILE = "Rooms.bin";
    public const string SYSTEM_FILE = "System.bin";
    public const string SYSTEM_ID_FILE = "SystemId.bin";
    public const string SYSTEM_INFOS_FILE = "SystemInfos.bin";
    public const string SYSTEM_NAME_FILE = "SystemName.bin";
    /// <summary>
    /// Starts unsignaled and resets itself after releasing one waiter, so each import's WaitOne
    /// blocks until its own UI-thread layout lambda calls Set. It is static and shared by every
    /// call.
    /// </summary>
    private static readonly AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);
    /// <summary>
    /// Searches the extracted Plugins folder for the saved status of an active audio plugin that
    /// can load templates and manage rooms. Each file is read as a binary BaseStatus and matched by
    /// comparing its Id with the plugin type's PluginInformation Guid string. The first match is
    /// prepared with an empty id map and returned. An exception skips to the next file, a
    /// zero-length file ends the scan, and a missing folder or no match gives null.
    /// </summary>
    private static BaseStatus? loadRoomsStatus(string pluginFolder)
    {
        BaseStatus? roomsStatus = null;
        var pluginsFolder = Path.Combine(pluginFolder, PLUGINS_SUBFOLDER);
        if (Directory.Exists(pluginsFolder))
        {
            var filesToImport = Directory.GetFiles(pluginsFolder);
            // Computed once before the loop from the live system, and passed to PrepareStatus as
            // its third argument.
            var systemIsEmpty = !IoC.Get<IAudioSystemManagementService>().AudioSystem.Entities.Any();
            foreach (var pluginFile in filesToImport)
            {
#pragma warning disable IDISP004 // Don't ignore created IDisposable
                using var pluginFileStream = File.OpenRead(pluginFile);
#pragma warning restore IDISP004 // Don't ignore created IDisposable
                try
                {
                    if(pluginFileStream.Length <= 0)
                    {
                        // Reaching this line means no match has been found yet, because a match
                        // breaks out of the loop, so this always returns null.
                        return roomsStatus;
                    }
                    var pluginStatus = Serializer<BaseStatus>.LoadBinary(pluginFileStream);
                    if (pluginStatus is not null)
                    {
                        if (PluginManager.ActivePlugins.OfType<AudioSuitePlugin>().OfType<IStatusAware>().FirstOrDefault(target => target.GetType().GetAttributeValue((PluginInformationAttribute attribute) => attribute.Guid).ToString().Equals(pluginStatus.Id)) is IStatusAware statusAware
                            && statusAware is ICanLoadTemplate templateLoader
                            && statusAware is IManageRooms room)
                        {
                            templateLoader.PrepareStatus(new Dictionary<string, string>(), pluginStatus, systemIsEmpty);
                            roomsStatus = pluginStatus;
                            break;
                        }
                    }
                }
                catch (InvalidCastException)
                {
                    continue;
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }
        return roomsStatus;
    }
    private static void upgradeLayoutInfos(string originFile, out string upgradedFile)
    {
        var serializer = XmlSerializerCache.Default.GetSerializer(typeof(LayoutInfo));
        var info = default(LayoutInfo);
        using (var xr = XmlReader.Create(originFile))
            info = (LayoutInfo)serializer.Deserialize(xr);
        foreach (var setting in info.LayoutSettings)
        {
            if (setting.Version < 1)
            {
                if (setting.Type == "DalroVio.Controls.Designer.ImageControl" || setting.Type == "DalroVio.Controls.Designer.NoteControl")
                {
                    setting.LayoutSetting = null;
                    setting.AutoGenerates = true;
                    setting.PersistentLife = true;
                    setting.Type = "System.Windows.Controls.Grid";
                }
            }
        }
        upgradedFile = TempManager.GetUniqueTempFileName(".tmp");
        using (var xw = XmlWriter.Create(upgradedFile))
            serializer.Serialize(xw, info);
    }
    /// <summary>
    /// Returns the loader's result, or false on any failure during extraction, layout restore or
    /// status loading. data is set only in the status step. On the V2 path it holds just the
    /// version flag, and on the V1 path it holds the imported status.
    /// </summary>
    public static bool ImportGenericAudioSystem(string path, out AudioSystemStatus? data, bool loadAsTemplate = false)
    {
        data = null;
        SaveStatus(TextKeysArmonia.UnzipData, -1);
        var tempFolder = TempManager.GetUniqueTempFolder();
        var f = true;
        var isFileLastVersion = true;
        try
        {
            // When the file is not recognized by the V3 helper, path itself is treated as the
            // archive. isFileLastVersion is whatever the helper reports through its out parameter.
            if (!AudioSystemV3Helper.ExtractAudioSystemStatus(path, out var extractedPath, out isFileLastVersion, out _))
            {
                extractedPath = path;
            }
            // 7-Zip extraction is tried first, and ZIP extraction through SharpZipLib is the
            // fallback when it returns false.
            if (!DalroVio.Compressing.SevenZip.SevenZipHelper.Extract(extractedPath, tempFolder))
            {
                LogManager.WriteWarning("Can't extract 7-zip file trying with the old method (aka real zip file)");
                SharpZipLibHelper.Extract(extractedPath, tempFolder);
            }
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Exception while extracting audio system file " + path));
            return false;
        }
        finally
        {
            SaveStatusEmpty();
        }

        SaveStatusLoading("Layout Data");
        var layoutFileName = Path.Combine(tempFolder, AudioSystemImportExportCommon.LAYOUT_FILE);
        Dictionary<string, string>? newGuids = null;
        try
        {
            if (File.Exists(layoutFileName))
            {
                // From this point, layoutFileName names the upgraded temp copy, so both the reads
                // and the error message below refer to that path.
                upgradeLayoutInfos(layoutFileName, out layoutFileName);
                // Layout work touches WPF controls, so it runs on the UI thread while this thread
                // waits on m_autoResetEvent for the Set at the end of the lambda.
                Execute.OnUIThread(() =>
                {
                    using (var xr = XmlReader.Create(layoutFileName))
                    {
                        if (loadAsTemplate)
                        {
                            // For templates, the existing content of each designer is measured per
                            // tag. These widths are passed with the XML to
                            // DeserializeChangingLayoutIds, which returns the id map that is later
                            // given to the V2 loader.
                            var pluginStatus = loadRoomsStatus(tempFolder);
                            var workspace = IoC.Get<IWorkspace>();
                            workspace.Show();
                            var originDesigners = VisualTreeHelper.FindChildren<DesignerBox>(workspace.GetView(null) as DependencyObject, null, -1);
                            var designerTags = new Dictionary<string, double>();
                            foreach (var designer in originDesigners)
                            {
                                var designerTag = designer.Tag.ToString()!;
                                // Add throws if two designers share a tag, so tags must be
                                // distinct.
                                designerTags.Add(designerTag, 0);
                                var minX = 0d;

                                // If the saved plugin status holds more than one amplifier room,
                                // the break leaves the outer loop, so this designer and all later
                                // ones keep their initial 0. The speaker check below works the
                                // same way.
                                if (designerTag.Equals("amplifier") && pluginStatus is not null && pluginStatus.Registry.TryGetValue<string, object, BaseStatus>("AmpliRooms", out var ampliRoomStatus) &&
                                    ampliRoomStatus.Registry.TryGetValue<string, object, int>("roomsCount", out var actualCount) && actualCount > 1)
                                {
                                    break;
                                }
                                if (designerTag.Equals("speaker") && pluginStatus is not null && pluginStatus.Registry.TryGetValue<string, object, BaseStatus>("SpeakerRooms", out var speakerRoomStatus) &&
                                    speakerRoomStatus.Registry.TryGetValue<string, object, int>("roomsCount", out actualCount) && actualCount > 1)
                                {
                                    break;
                                }
                                foreach (var item in designer.Items)
                                {

                                    if (item is System.Windows.Controls.Control control)
                                    {
                                        var originX = 0d;
#pragma warning disable IDISP007 //Don't dispose injected
                                        try
                                        {
                                            // Gets the position relative to the designer. A
                                            // failure is logged and treated as 0, so one bad
                                            // element does not stop the measurement.
                                            originX = designer.GetElementPosition(control, new Point(0, 0), true, true).X;
                                        }
                                        catch (Exception ex)
                                        {
                                            LogManager.WriteError(ex.GetLogMessage("Error on template position get: "));
                                            originX = 0;
                                        }
#pragma warning restore IDISP007
                                        minX = Math.Min(minX, originX);
                                        // Keeps the largest right edge plus a margin of 10. A
                                        // control at X 120 with width 80 gives 210, which replaces
                                        // a stored 150 but not a stored 300.
                                        designerTags[designerTag] = Math.Max(designerTags[designerTag], control.ActualWidth + originX + 10);
                                    }
                                }
                            }
                            newGuids = LayoutManager.DeserializeChangingLayoutIds(xr, designerTags);
                        }
                        else
                        {
                            LayoutManager.Deserialize(xr);
                        }
                    }
                    m_autoResetEvent.Set();
                });
                m_autoResetEvent.WaitOne();
            }
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Exception while importing audio system layout file " + layoutFileName + " for file " + path));
            return false;
        }
        finally
        {
            SaveStatusEmpty();
        }

        // Any of these entries marks a V2 folder layout; without any of them, the folder is
        // imported as a first-version file.
        if (Directory.Exists(Path.Combine(tempFolder, ENTITIES_SUBFOLDER))
            || Directory.Exists(Path.Combine(tempFolder, REMOTE_ENTITIES_SUBFOLDER))
            || File.Exists(Path.Combine(tempFolder, SYSTEM_NAME_FILE))
            || Directory.Exists(Path.Combine(tempFolder, FEATURES_SUBFOLDER)))
        {
            data = new AudioSystemStatus { WasFileLastVersion = isFileLastVersion };
            try
            {
                // newGuids is null unless the template layout branch ran, so non-template imports
                // reach the loader without an id map.
                f = AudioSystemV2Manager.LoadSystemStatusFromFolder(path, tempFolder, newGuids);
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("Exception while loading audio system file " + path + " from folder " + tempFolder));
                return false;
            }
            finally
            {
                SaveStatusEmpty();
            }
        }
        else
        {
            LogManager.WriteTrace("Pawx folders are missing, importing the system as a paw (1st version)");
            try
            {   
                SaveStatusLoading("Audio system");
                f = AudioSystemV1Manager.ImportAudioSystemStatus(tempFolder, out data);
                // Templates are applied with ClearingApplyNoDependencies, and normal imports with
                // Clearing.
                IoC.Get<IAudioSystemManagementService>().AudioSystem.SetStatus(data!, loadAsTemplate ? StatusOperation.ClearingApplyNoDependencies : StatusOperation.Clearing);
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("Exception while importing audio system file " + path));
                return false;
            }
            finally
            {
                SaveStatusEmpty();
            }
        }

        try
        {
            // A failure to delete the temp folder is only logged and does not change the returned
            // result.
            Directory.Delete(tempFolder, true);
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Could not delete temporary directory (" + tempFolder + ")"));
        }
        return f;
    }
    /// <summary>
    /// A negative percentage means unknown progress. For example, -1 becomes an indeterminate bar
    /// at 0, while 40 shows a determinate bar at 40. args are passed along with the localization
    /// source and key of message.
    /// </summary>
    public static void SaveStatus(TextKey message, int percentage = -1, params object[] args)
    {
        var indeterminate = false;
        if (percentage < 0)
        {
            indeterminate = true;
            percentage = 0;
        }
        IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(true, indeterminate, percentage, message.LocalizationSource, message.Key, args);
    }
    /// <summary>
    /// Hides the status message by passing false, a full 100 percent and the empty text key.
    /// </summary>
    public static void SaveStatusEmpty() => IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(false, false, 100, TextKeysArmonia.EmptyText.LocalizationSource, TextKeysArmonia.EmptyText.Key);
    public static void SaveStatusLoading(string element, int percentage = -1) => SaveStatus(TextKeysArmonia.LoadingElement, percentage, element);
    public static void SaveStatusSaving(string element, int percentage = -1) => SaveStatus(TextKeysArmonia.SavingElement, percentage, element);
    /// <summary>
    /// Finds the active plugin whose PluginInformation Guid matches pluginStatus.Id and applies the
    /// status to it. If no plugin matches, or a template is given to a plugin that is not
    /// ICanLoadTemplate, nothing is applied and the result is still true. False comes only from an
    /// exception, which is logged. For templates, PrepareStatus runs first with the id map and
    /// resetActualSystem, and SetStatus then uses ClearingApplyNoDependencies instead of Clearing.
    /// </summary>
    public static bool SetPluginStatus(BaseStatus pluginStatus, bool isTemplate, Dictionary<string, string> newGuidsMap, bool resetActualSystem = true)
    {
        try
        {
            if (PluginManager.ActivePlugins.OfType<AudioSuitePlugin>().OfType<IStatusAware>().FirstOrDefault(target => target.GetType().GetAttributeValue((PluginInformationAttribute attribute) => attribute.Guid).ToString().Equals(pluginStatus.Id)) is IStatusAware pluginAsStatusAware)
            {
                if (!isTemplate || pluginAsStatusAware is ICanLoadTemplate)
                {
                    if (pluginAsStatusAware is ICanLoadTemplate templateCreator && isTemplate)
                    {
                        templateCreator.PrepareStatus(newGuidsMap, pluginStatus, resetActualSystem);
                    }
                    pluginAsStatusAware.SetStatus(pluginStatus, isTemplate ? StatusOperation.ClearingApplyNoDependencies : StatusOperation.Clearing);
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            ex.LogAsError("Error on set plugin status "+ pluginStatus.Id);
        }
        return false;
    }
    /// <summary>
    /// Serializes the current layout to an indented UTF-8 XML string on the UI thread. The flag and
    /// the string are captured by the lambda and read once Execute.OnUIThread returns. Returns
    /// false with null if serialization throws.
    /// </summary>
    public static bool TryGetArmoniaLayoutData([MaybeNullWhen(false)] out string layoutData)
    {
        var settings = new XmlWriterSettings()
        {
            Indent = true,
            Encoding = Encoding.UTF8
        };
        var layoutExportOk = false;
        string? result = null;
        Execute.OnUIThread(() =>
        {
            try
            {
                using (var stream = new MemoryStream())
                {
                    // The writer is disposed before the stream is read, which flushes its buffered
                    // output into the stream; reading inside this using block could miss the end
                    // of the XML.
                    using(var writer = XmlWriter.Create(stream, settings))
                    {
                        LayoutManager.Serialize(writer, true);
                    }
                    result = Encoding.UTF8.GetString(stream.ToArray());
                }
                layoutExportOk = true;
            }
            catch (Exception ex)
            {
                layoutExportOk = false;
                ex.LogAsError("Error on export layout settings");
            }
        });
        if (!layoutExportOk)
        {
            layoutData = null;
            return false;
        }
        layoutData = result;
        return result is not null;
    }
}
