using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Status;
using DalroVio.Diagnostics;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// The library of speaker presets (.spk and .spk2 files in the library folders), one row a file:
    /// its path (the key), brand, family, model, application, description, preset type, ways, maker
    /// id, snap flag, grey box and the speaker configuration read from it. The speakers-library
    /// plug-in hands it its folders, starts it and hands it to the composition container.
    /// Encrypted files need the hidden string table, which is not in the sources: they do not read
    /// here, and saving (the writer always encrypts) fails the same way.
    /// </summary>
    public sealed class SpeakerPresetLibraryService : BasePhysicalStatusLibraryProvider<SpeakerConfiguration>, IProvideSpeakerPresetLibrary
    {
        public static SpeakerPresetLibraryService Instance { get; } = new SpeakerPresetLibraryService();

        /// <summary>
        /// The folder of the user's presets (the library that new presets are saved to and that is
        /// opened).
        /// </summary>
        public string LibraryFolder { get; set; } =
            Path.Combine(EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Garsalin", "SpeakersLibrary");

        /// <summary>
        /// Whether the presets in the subfolders of <see cref="LibraryFolder"/> are listed too.
        /// </summary>
        public bool RecursiveLibraryFolder { get; set; } = true;

        private SpeakerPresetLibraryService()
        {
        }

        protected override void CreateSpeakersLibrary(DataTable table)
        {
            var pathColumn = table.Columns.Add(SpeakerLibraryKeys.PATH, typeof(string));
            table.Columns.Add(SpeakerLibraryKeys.BRAND, typeof(string));
            table.Columns.Add(SpeakerLibraryKeys.FAMILY, typeof(string));
            table.Columns.Add(SpeakerLibraryKeys.MODEL, typeof(string));
            table.Columns.Add(SpeakerLibraryKeys.APPLICATION, typeof(string));
            table.Columns.Add(SpeakerLibraryKeys.DESCRIPTION, typeof(string));
            table.Columns.Add(SpeakerLibraryKeys.PRESET_TYPE, typeof(int));
            table.Columns.Add(SpeakerLibraryKeys.WAYS_NUM, typeof(int));
            table.Columns.Add(SpeakerLibraryKeys.WAYS_TYPE, typeof(string));
            table.Columns.Add(SpeakerLibraryKeys.MANUFACTURER_ID, typeof(string));
            table.Columns.Add(SpeakerLibraryKeys.IS_SNAPPABLE, typeof(bool));
            table.Columns.Add(SpeakerLibraryKeys.GREYBOX, typeof(object));
            table.Columns.Add(SpeakerLibraryKeys.DATA, typeof(SpeakerConfiguration));
            table.PrimaryKey = new[] { pathColumn };
        }

        protected override void InnerInit()
        {
            Directory.CreateDirectory(LibraryFolder);
            AddLibrary(LibraryFolder, true, true, RecursiveLibraryFolder);
        }

        protected override List<string> InnerLoadLibraryFiles(string path, bool isUser, bool recursive)
        {
            var option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            return Directory.GetFiles(path, "*" + SpeakerV2Common.FILE_EXTENSION, option)
                .Concat(Directory.GetFiles(path, "*" + SpeakerV2Common.FILE_EXTENSION_V2, option))
                .Distinct()
                .ToList();
        }

        protected override bool InnerLoadFileData(string filePath, out SpeakerConfiguration data)
        {
            data = null;
            // Plain files read as they are; the others go through the encrypted reader.
            var entries = SpeakerV2Reader.ReadEntriesFromUncompressed(filePath) ?? SpeakerV2Reader.ReadEntries(filePath);
            if (entries == null)
                return false;

            try
            {
                data = entries.DictionaryToSpeakerConfiguration();
            }
            catch (Exception ex)
            {
                TraceExecution(ex.GetLogMessage("Invalid speaker preset " + filePath), LogMessageType.Warning);
                return false;
            }

            return data != null;
        }

        protected override bool AddNewRow(SpeakerConfiguration data, string filePath, bool isUserLibrary)
        {
            DataRow row;
            lock (StatusLibraryLock)
            {
                row = StatusLibrary.NewRow();
            }

            row[SpeakerLibraryKeys.PATH] = filePath;
            row[SpeakerLibraryKeys.BRAND] = data.BrandName ?? string.Empty;
            row[SpeakerLibraryKeys.FAMILY] = data.FamilyName ?? string.Empty;
            row[SpeakerLibraryKeys.MODEL] = data.ModelName ?? string.Empty;
            row[SpeakerLibraryKeys.APPLICATION] = data.ApplicationName ?? string.Empty;
            row[SpeakerLibraryKeys.DESCRIPTION] = data.Description ?? string.Empty;
            row[SpeakerLibraryKeys.PRESET_TYPE] = int.TryParse(data.PresetType, out int presetType) ? presetType : 1;
            row[SpeakerLibraryKeys.WAYS_NUM] = data.Ways.Count;
            row[SpeakerLibraryKeys.WAYS_TYPE] = data.SpeakerPreset.TryGetNormalizedValue(SpeakerV2Common.WAYSNAMES_KEY, out string waysNames) ? waysNames : string.Empty;
            row[SpeakerLibraryKeys.MANUFACTURER_ID] = data.GetManufacturerId();
            row[SpeakerLibraryKeys.IS_SNAPPABLE] = data.SpeakerPreset.TryGetNormalizedValue(SpeakerV2Common.ISSNAPPABLE_KEY, out string snappable) && snappable == "1";
            row[SpeakerLibraryKeys.DATA] = data;
            return SafeRowAdd(row);
        }

        /// <summary>
        /// Saves the preset in the user's library folder, named after its brand, family, model and
        /// application, and lists it.
        /// </summary>
        public override bool AddStatus(SpeakerConfiguration status, bool overwrite, out string filePath)
        {
            filePath = null;
            if (status?.SpeakerPreset == null)
                return false;

            var name = string.Join("_", new[] { status.BrandName, status.FamilyName, status.ModelName, status.ApplicationName }.Where(x => !string.IsNullOrWhiteSpace(x)));
            name = string.Concat(name.Split(Path.GetInvalidFileNameChars()));
            if (name.Length == 0)
                return false;

            filePath = Path.Combine(LibraryFolder, name + SpeakerV2Common.FILE_EXTENSION_V2);
            if (File.Exists(filePath) && !overwrite)
                return false;

            Directory.CreateDirectory(LibraryFolder);
            try
            {
                using (var writer = new SpeakerV2Writer(filePath))
                {
                    writer.WriteEntries(status.SpeakerPreset);
                }
            }
            catch (Exception ex)
            {
                TraceExecution(ex.GetLogMessage("Save speaker preset " + filePath + " failed!"), LogMessageType.Error);
                File.Delete(filePath);
                return false;
            }

            return TryLoadFile(filePath, true);
        }

        public override void RemoveStatus(SpeakerConfiguration status)
        {
            var key = findPath(status);
            if (key != null)
                RemoveStatus(key);
        }

        protected override void RemoveStatus(string key)
        {
            if (!CanRemoveStatus(key))
                return;

            DataRow row;
            lock (StatusLibraryLock)
            {
                row = StatusLibrary.Rows.Find(key);
            }

            if (File.Exists(key))
                File.Delete(key);
            if (row != null)
                SafeRowRemove(row);
        }

        public override bool CanRemoveStatus(SpeakerConfiguration status)
        {
            var key = findPath(status);
            return key != null && CanRemoveStatus(key);
        }

        /// <summary>
        /// A copy of the first preset of the library with the given number of ways, the presets of
        /// the program's own libraries before the user's.
        /// </summary>
        public override bool GetDefaultStatus(int ways, out SpeakerConfiguration status)
        {
            status = null;
            SpeakerConfiguration found;
            lock (StatusLibraryLock)
            {
                found = StatusLibrary.Rows.Cast<DataRow>()
                    .Where(x => (int)x[SpeakerLibraryKeys.WAYS_NUM] == ways)
                    .OrderBy(x => CanRemoveStatus((string)x[SpeakerLibraryKeys.PATH]))
                    .ThenBy(x => (string)x[SpeakerLibraryKeys.PATH], StringComparer.OrdinalIgnoreCase)
                    .Select(x => (SpeakerConfiguration)x[SpeakerLibraryKeys.DATA])
                    .FirstOrDefault();
            }

            if (found == null)
                return false;

            status = found.Clone();
            return true;
        }

        /// <summary>
        /// The file of the library row holding that preset, or of the preset with its brand,
        /// family, model and application.
        /// </summary>
        private string findPath(SpeakerConfiguration status)
        {
            if (status == null)
                return null;

            lock (StatusLibraryLock)
            {
                var rows = StatusLibrary.Rows.Cast<DataRow>().ToList();
                var row = rows.FirstOrDefault(x => ReferenceEquals(x[SpeakerLibraryKeys.DATA], status))
                    ?? rows.FirstOrDefault(x => (string)x[SpeakerLibraryKeys.BRAND] == (status.BrandName ?? string.Empty)
                        && (string)x[SpeakerLibraryKeys.FAMILY] == (status.FamilyName ?? string.Empty)
                        && (string)x[SpeakerLibraryKeys.MODEL] == (status.ModelName ?? string.Empty)
                        && (string)x[SpeakerLibraryKeys.APPLICATION] == (status.ApplicationName ?? string.Empty));
                return (string)row?[SpeakerLibraryKeys.PATH];
            }
        }
    }
}
