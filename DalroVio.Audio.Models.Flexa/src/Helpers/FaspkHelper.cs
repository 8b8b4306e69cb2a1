using System;
using System.IO;
using System.IO.Compression;

namespace DalroVio.Audio.Models.Flexa.Helpers
{
    /// <summary>
    /// The active-speaker preset library packages of a Flexa (.fpspk library updates and the
    /// device packages sent the same way, such as the reboot package): their version and their
    /// upload over HTTP.
    /// </summary>
    public static class FaspkHelper
    {
        /// <summary>
        /// Where the device takes a package (route not given by the sources: named after the method).
        /// </summary>
        public const string LIBRARY_UPDATE_URL_PATH = "/fpspk/upload";

        /// <summary>
        /// The entry of a library update package that tells what it is for: lines "manufacturer=",
        /// "model=" and "version=".
        /// </summary>
        public const string LIBRARY_INFO_ENTRY = "library.info";

        /// <summary>
        /// The entry of an .fpspk that holds the entity's snapshot.
        /// </summary>
        public const string FPSPK_SNAPSHOT_ENTRY = "4221Status";

        /// <summary>
        /// Writes the entity's settings as an .fpspk at <paramref name="filePath"/>: a zip holding
        /// the entity's snapshot. False when the snapshot cannot be made.
        /// </summary>
        public static bool CreateFaspk(Flexa flexa, string filePath)
        {
            if (flexa == null || string.IsNullOrEmpty(filePath))
                return false;

            using (var snapshot = new MemoryStream())
            {
                if (!flexa.TryGenerateSnapshot(snapshot, FPSPK_SNAPSHOT_ENTRY, true))
                    return false;

                using (var archive = ZipFile.Open(filePath, ZipArchiveMode.Create))
                using (var entry = archive.CreateEntry(FPSPK_SNAPSHOT_ENTRY).Open())
                {
                    snapshot.Position = 0;
                    snapshot.CopyTo(entry);
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a library update package of <paramref name="version"/> for the entity's model:
        /// its .fpspk and library.info are written in <paramref name="contentFolder"/>, which is then
        /// zipped to <paramref name="zipPath"/> (replaced when it exists).
        /// </summary>
        public static bool CreateLotoLibraryUpdate(Flexa flexa, string contentFolder, int version, string zipPath)
        {
            if (flexa?.Model == null || string.IsNullOrEmpty(contentFolder) || string.IsNullOrEmpty(zipPath))
                return false;

            Directory.CreateDirectory(contentFolder);
            var modelId = flexa.Model is DalroVio.Entities.Interfaces.IProvideOriginalModelId original ? original.OriginalModelId : flexa.Model.UniqueId;
            if (!CreateFaspk(flexa, Path.Combine(contentFolder, modelId + ".fpspk")))
                return false;

            File.WriteAllLines(Path.Combine(contentFolder, LIBRARY_INFO_ENTRY), new[] {
                "manufacturer=" + flexa.Model.ManufacturerId,
                "model=" + modelId,
                "version=" + version
            });

            if (File.Exists(zipPath))
                File.Delete(zipPath);
            ZipFile.CreateFromDirectory(contentFolder, zipPath);
            return true;
        }

        /// <summary>
        /// Sends the package to the device, trying up to <paramref name="attempts"/> times.
        /// </summary>
        public static bool UploadFpspkLibraryUpdate(Flexa flexa, string filePath, int attempts = 1)
        {
            if (flexa == null || string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return false;

            for (int i = 0; i < Math.Max(1, attempts); i++)
            {
                if (flexa.HttpUploadFileByUrlPath(LIBRARY_UPDATE_URL_PATH, filePath, Path.GetFileName(filePath)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The version of the library update package at <paramref name="filePath"/>; false when
        /// the file is no package, or is for another manufacturer or model.
        /// </summary>
        public static bool TryGetLotoLibraryUpdateVersion(this string filePath, string manufacturerId, string modelId, out int version)
        {
            version = 0;
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return false;

            string manufacturer = null, model = null, versionText = null;
            try
            {
                using (var archive = ZipFile.OpenRead(filePath))
                {
                    var entry = archive.GetEntry(LIBRARY_INFO_ENTRY);
                    if (entry == null)
                        return false;

                    using (var reader = new StreamReader(entry.Open()))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            int separator = line.IndexOf('=');
                            if (separator <= 0)
                                continue;

                            var key = line.Substring(0, separator).Trim();
                            var value = line.Substring(separator + 1).Trim();
                            if (key.Equals("manufacturer", StringComparison.OrdinalIgnoreCase))
                                manufacturer = value;
                            else if (key.Equals("model", StringComparison.OrdinalIgnoreCase))
                                model = value;
                            else if (key.Equals("version", StringComparison.OrdinalIgnoreCase))
                                versionText = value;
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
            {
                return false;
            }

            return string.Equals(manufacturer, manufacturerId, StringComparison.OrdinalIgnoreCase)
                && string.Equals(model, modelId, StringComparison.OrdinalIgnoreCase)
                && int.TryParse(versionText, out version);
        }
    }
}
