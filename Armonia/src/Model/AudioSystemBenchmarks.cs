/*
 * Times how long each save format takes to write and then read back the same data, and logs the
 * durations and file sizes. ExportImportEntityStatus compares the entity status formats: .pam,
 * .pam2, and JSON that is LZO-compressed and then encrypted. ExportImportPaw compares the PAW 3
 * and PAW 4 audio system formats. Each measurement wraps one call between Start and Stop of a
 * single Stopwatch, which is Reset before the next measurement. Every import reads back a file
 * written earlier in the same method, so the exports must run first. ExportEntityStatus and
 * ExportPaw are thin entry points that take an untyped data object.
 */
using System.Diagnostics;
using System.Text;
using Armonia.Common;
using Armonia.Localization;
using Armonia.UI.Shell;
using Caliburn.Micro;
using Newtonsoft.Json;
using DalroVio.Controls.Layout;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Controls.Designer;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM.Interfaces;
using DalroVio.PrivateSecurity;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio.Serialization;
using DalroVio.Versioning;
using DalroVio.Windows;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Audio.Projects.Interfaces;
using Path = System.IO.Path;
using File = System.IO.File;
using Directory = System.IO.Directory;

namespace Armonia.Model;

/// <summary>
/// Measures the export and import times of the audio system files
/// in the different supported formats.
/// </summary>
public static class AudioSystemBenchmarks
{
    #region Constants and Fields
    public const string PAM_BENCHMARK_EXT = ".pambench";
    public const string PAW_BENCHMARK_EXT = ".pawbench";
    #endregion
    /// <summary>
    /// Formats a file's length by dividing it by 1024 while it stays above 1024, moving up one unit
    /// per division. For example, 1,572,864 bytes becomes 1536 and then 1.5, giving "1.5 MB". A
    /// length of exactly 1024 is not divided and prints as "1024 " with no unit. Past TB, the unit
    /// is built from the step count instead, such as "5B".
    /// </summary>
    private static string getPrettySize(string path)
    {
        double len = new FileInfo(path).Length;
        var sizeOrder = 0;
        while (len > 1024.0)
        {
            len /= 1024;
            sizeOrder++;
        }
        var sizeUnit = sizeOrder switch
        {
            0 => "",
            1 => "KB",
            2 => "MB",
            3 => "GB",
            4 => "TB",
            _ => $"{sizeOrder}B"
        };
        return $"{len:0.###} {sizeUnit}";
    }
    /// <summary>
    /// Returns false and does nothing when data is not an AudioSystemStatusEntity. Otherwise it
    /// runs the full benchmark and returns true, and any exception from the benchmark propagates to
    /// the caller.
    /// </summary>
    public static bool ExportEntityStatus(string path, object data)
    {
        if(data is AudioSystemStatusEntity entity)
        {
            ExportImportEntityStatus(entity, path);
            return true;
        }
        return false;
    }
    public static void ExportImportEntityStatus(AudioSystemStatusEntity entity, string path)
    {
        // All output files share the directory and base name of path, and path's own extension is
        // dropped, so out/sys.pambench yields sys.pam, sys.pam2 and sys.json in the same folder.
        var dir = Path.GetDirectoryName(path) ?? string.Empty;
        var filename = Path.GetFileNameWithoutExtension(path);
        var timer = new Stopwatch();
        var pamFile = Path.Combine(dir, filename + ".pam");
        timer.Start();
        EntityStatusFile.Export(entity, pamFile);
        timer.Stop();
        var pamOldElapsed = timer.Elapsed;
        timer.Reset();

        // Built before the timer starts, so gathering the host name and version is not counted in
        // the .pam2 export time.
        var softwareInfo = new SoftwareInfoStatus(IoC.Get<IHostApplication>().Info.Name, VersionHandler.GlobalVersion, VersionHandler.Type);
        var pamFileV2 = Path.Combine(dir, filename + ".pam2");
        timer.Start();
        EntityStatusFileV2.Export(pamFileV2, entity, softwareInfo);
        timer.Stop();
        var pamElapsed = timer.Elapsed;
        timer.Reset();

        // TypeNameHandling.Objects writes each object's type name into the JSON so that derived
        // types can be rebuilt. The same settings are reused for the import below so those type
        // names are read back.
        var serializerSettings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.Objects,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple
        };

        var jsonFile = Path.Combine(dir, filename + ".json");
        timer.Start();
        var jsonData = JsonConvert.SerializeObject(entity, serializerSettings);
        // The JSON timing covers serialization, UTF-8 encoding, MiniLZO compression, and
        // Cypher.Encrypt writing the file. A false result from Encrypt aborts the benchmark with
        // an exception.
        if (!Cypher.Encrypt(MiniLZO.Compress(Encoding.UTF8.GetBytes(jsonData)), jsonFile))
        {
            throw new Exception("Can't encrypt json");
        }
        timer.Stop();
        var jsonElapsed = timer.Elapsed;
        timer.Reset();

        LogManager.WriteInformation($"Pam export benchmark:\n" +
            $".pam -> {pamOldElapsed.TotalSeconds:0.###}s {getPrettySize(pamFile)}\n" +
            $".pam2 -> {pamElapsed.TotalSeconds:0.###}s {getPrettySize(pamFileV2)}\n" +
            $".json -> {jsonElapsed.TotalSeconds:0.###}s {getPrettySize(jsonFile)}\n");
        timer.Start();
        // The imported results are discarded; only the time taken to read each file back is kept.
        EntityStatusFile.Import(pamFile, null, out _);
        timer.Stop();
        var pamOldImportElapsed = timer.Elapsed;
        timer.Reset();

        timer.Start();
        EntityStatusFileV2.Import(pamFileV2, out _, out _, out _);
        timer.Stop();
        var pamImportElapsed = timer.Elapsed;
        timer.Reset();

        timer.Start();
        // Reverses the export chain in the opposite order: decrypt, decompress, decode the UTF-8,
        // then deserialize.
        if (!Cypher.Decrypt(jsonFile, out var decryptedJsonData))
        {
            throw new Exception("Can't decrypt json");
        }
        jsonData = Encoding.UTF8.GetString(MiniLZO.Decompress(decryptedJsonData));
        _ = JsonConvert.DeserializeObject<AudioSystemStatusEntity>(jsonData, serializerSettings);
        timer.Stop();
        var jsonImportElapsed = timer.Elapsed;
        timer.Reset();

        LogManager.WriteInformation($"Pam import benchmark:\n" +
            $".pam -> {pamOldImportElapsed.TotalSeconds:0.###}s\n" +
            $".pam2 -> {pamImportElapsed.TotalSeconds:0.###}s\n" +
            $".json -> {jsonImportElapsed.TotalSeconds:0.###}s\n");
    }
    /// <summary>
    /// Both exports receive data cast with as to ExportAudioSystemParams, so any other kind of
    /// object reaches them as null.
    /// </summary>
    public static void ExportImportPaw(string path, object data, bool isTemplate)
    {
        var dir = Path.GetDirectoryName(path) ?? string.Empty;
        var filename = Path.GetFileNameWithoutExtension(path);
        var paw3File = Path.Combine(dir, filename + ".paw3");
        var timer = new Stopwatch();
        timer.Start();
        AudioSystemV3Manager.ExportAudioSystem(paw3File, data as AudioSystemV2Manager.ExportAudioSystemParams, isTemplate);
        timer.Stop();
        var exportPaw3OldElapsed = timer.Elapsed;
        timer.Reset();

        var paw4File = Path.Combine(dir, filename + ".paw4");
        timer.Start();
        AudioSystemV4Manager.ExportAudioSystem(paw4File, data as AudioSystemV2Manager.ExportAudioSystemParams, isTemplate);
        timer.Stop();
        var exportPaw4Elapsed = timer.Elapsed;
        timer.Reset();
        LogManager.WriteInformation($"PAW export benchmark:\n" +
            $"PAW 3 -> {exportPaw3OldElapsed.TotalSeconds:0.###}s {getPrettySize(paw3File)}\n" +
            $"PAW 4 -> {exportPaw4Elapsed.TotalSeconds:0.###}s {getPrettySize(paw4File)}\n");

        // Before each timed import, the current system, its info and every layout are cleared. The
        // thread then sleeps ten seconds outside the timer, so neither the clearing nor the pause
        // is counted.
        var audioSystemDataManager = IoC.Get<IAudioSystemManagementService>();
        AudioSystemImportExportCommon.SaveStatus(TextKeysArmonia.ClearingSystem, -1);
        audioSystemDataManager.ClearInfo();
        audioSystemDataManager.AudioSystem.Reset();
        LayoutManager.ClearAll();
        Thread.Sleep(10000);

        timer.Start();
        // PAW 4 is imported first. PAW 3 is imported afterwards through ImportGenericAudioSystem,
        // which extracts and loads the file, so the PAW 3 system is the one left loaded when this
        // method ends.
        _ = AudioSystemV4Manager.ImportAudioSystem(paw4File, out var _, isTemplate);
        timer.Stop();
        var importPaw4Elapsed = timer.Elapsed;
        timer.Reset();

        AudioSystemImportExportCommon.SaveStatus(TextKeysArmonia.ClearingSystem, -1);
        audioSystemDataManager.ClearInfo();
        audioSystemDataManager.AudioSystem.Reset();
        LayoutManager.ClearAll();
        Thread.Sleep(10000);

        timer.Start();
        _ = AudioSystemImportExportCommon.ImportGenericAudioSystem(paw3File, out var _, isTemplate);
        timer.Stop();
        var importPaw3Elapsed = timer.Elapsed;
        timer.Reset();
        LogManager.WriteInformation($"PAW import benchmark:\n" +
            $"PAW 3 -> {importPaw3Elapsed.TotalSeconds:0.###}s\n" +
            $"PAW 4 -> {importPaw4Elapsed.TotalSeconds:0.###}s\n");
    }
    /// <summary>
    /// Always runs a non-template benchmark and returns true; exceptions from the benchmark
    /// propagate to the caller.
    /// </summary>
    public static bool ExportPaw(string path, object data)
    {
        ExportImportPaw(path, data, false);
        return true;
    }
}
