/*
 * Packs an audio system status and the current layout into a zip archive, and loads a status back
 * from an extracted folder while reordering its entities. Export writes both pieces to a unique
 * temp folder and hands layout serialization to the UI thread. It blocks on a shared event until
 * that write finishes, then adds both files to the archive and removes the temp folder. Import
 * loads the binary status, clears the management service's info, and moves entities that belong to
 * rack models to the front.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Xml;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Controls.Layout;
using DalroVio.Diagnostics.Logging;
using DalroVio.IO;
using DalroVio.Serialization;
using DalroVio.Windows;
using DalroVio.Audio.Projects.Interfaces;
using Path = System.IO.Path;
using Directory = System.IO.Directory;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace Armonia.Model;

public static class AudioSystemV1Manager
{
    /// <summary>
    /// Shared by every export call; the UI-thread layout write sets it, and auto-reset means each
    /// Set releases exactly one waiting WaitOne.
    /// </summary>
    private static readonly AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);
    #region Export
    public static bool ExportAudioSystemStatus(string path, AudioSystemStatus data)
    {
        // A null status returns false before any temp folder or archive is touched.
        if (data == null)
            return false;

        string tempFolder = TempManager.GetUniqueTempFolder();

        // audio system
        string audioSystemPath = Path.Combine(tempFolder, "System.bin");
        Serializer<AudioSystemStatus>.SaveBinary(data, audioSystemPath, VersionAgnosticSerializationBinder.Default);

        // layout
        string layoutFileName = Path.Combine(tempFolder, "Layout.xml");
        var settings = new XmlWriterSettings {Indent = true};

        // The caller blocks below until this delegate sets the event, so Layout.xml is complete
        // before it is added to the zip.
        Execute.OnUIThread(() =>
                   {
                       using (var xmlWriter = XmlWriter.Create(layoutFileName, settings))
                           LayoutManager.Serialize(xmlWriter, true);
                       m_autoResetEvent.Set();
                   });
        m_autoResetEvent.WaitOne();

        ZipPackageHelper.AddFileToZip(path, audioSystemPath);
        ZipPackageHelper.AddFileToZip(path, layoutFileName);

        // A failed temp-folder delete is only logged; the export still reports success.
        try
        {
            // clean up
            Directory.Delete(tempFolder, true);
        }
        catch (Exception ex)
        {
            LogManager.Write(LogMessageType.Error, "Could not delete temporary directory (" + tempFolder + ")" + Environment.NewLine + ex);
        }

        return true;
    }
    #endregion

    #region Import
    public static bool ImportAudioSystemStatus(string tempFolder, out AudioSystemStatus data)
    {
        data = null;

        string audioSystemPath = Path.Combine(tempFolder, "System.bin");

        data = Serializer<AudioSystemStatus>.LoadBinary(audioSystemPath);

        // Racks are models whose UniqueId contains "Rack"; the Where query is lazy and is re-run
        // on each loop over it.
        var racks = IoC.Get<IAudioSystemManagementService>().AudioSystem.Models.Where(model => model.UniqueId.Contains("Rack"));

        var manager = IoC.Get<IAudioSystemManagementService>();
        manager.ClearInfo();

        if (data != null)
        {
            var statuses = new List<AudioSystemStatusEntity>();
            foreach (AudioSystemStatusEntity status in data.Entities)
            {
                foreach (var rack in racks)
                {
                    if (rack.UniqueId == status.ModelId)
                    {
                        statuses.Add(status);
                        break;
                    }
                }
            }

            // Rack entities come first, then the rest keep their order, e.g. entities [A, R1, B]
            // with R1 a rack become [R1, A, B]. With no rack match the list is left unchanged.
            if (statuses.Count > 0)
            {
                foreach (AudioSystemStatusEntity status in data.Entities)
                {
                    bool exist = false;

                    foreach (var rack in racks)
                    {
                        if (rack.UniqueId == status.ModelId)
                        {
                            exist = true;
                            break;
                        }
                    }

                    if (!exist)
                        statuses.Add(status);
                }

                data.Entities.Clear();
                data.Entities.AddRange(statuses);
            }
        }

        // Returns true even when loading gives null, so callers must check data itself.
        return true;
    }
    #endregion
}
