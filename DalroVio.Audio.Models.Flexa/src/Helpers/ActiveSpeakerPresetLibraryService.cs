using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Diagnostics;

namespace DalroVio.Audio.Models.Flexa.Helpers
{
    /// <summary>
    /// The library of powered speaker presets (.pspk files in the library folder), one row a file:
    /// its path (the key), preset name, application, revision and number of ways. The Flexa
    /// plug-in starts it and hands it to the composition container.
    /// </summary>
    public sealed class ActiveSpeakerPresetLibraryService : BasePhysicalStatusLibraryProvider<RoutingConfiguration>, IProvideActiveSpeakerPresetLibrary
    {
        public const string FILE_EXTENSION = ".pspk";

        public const string PATH_COLUMN = "Path";
        public const string NAME_COLUMN = "Name";
        public const string APPLICATION_COLUMN = "Application";
        public const string REVISION_COLUMN = "Revision";
        public const string WAYS_COLUMN = "Ways";
        public const string IS_USER_COLUMN = "IsUser";

        public static ActiveSpeakerPresetLibraryService Instance { get; } = new ActiveSpeakerPresetLibraryService();

        /// <summary>
        /// The folder of the user's presets (the library that new presets are saved to).
        /// </summary>
        public string LibraryFolder { get; set; } =
            Path.Combine(EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Garsalin", "Powered Speaker Presets");

        private ActiveSpeakerPresetLibraryService()
        {
        }

        protected override void CreateSpeakersLibrary(DataTable table)
        {
            var pathColumn = table.Columns.Add(PATH_COLUMN, typeof(string));
            table.Columns.Add(NAME_COLUMN, typeof(string));
            table.Columns.Add(APPLICATION_COLUMN, typeof(string));
            table.Columns.Add(REVISION_COLUMN, typeof(string));
            table.Columns.Add(WAYS_COLUMN, typeof(int));
            table.Columns.Add(IS_USER_COLUMN, typeof(bool));
            table.PrimaryKey = new[] { pathColumn };
        }

        protected override void InnerInit()
        {
            Directory.CreateDirectory(LibraryFolder);
            AddLibrary(LibraryFolder, true, true, true);
        }

        protected override List<string> InnerLoadLibraryFiles(string path, bool isUser, bool recursive)
        {
            return Directory.GetFiles(path, "*" + FILE_EXTENSION, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).ToList();
        }

        protected override bool InnerLoadFileData(string filePath, out RoutingConfiguration data)
        {
            data = null;
            if (!AspkHelper.Import(filePath, typeof(RoutingConfiguration), out var imported))
                return false;

            data = imported as RoutingConfiguration;
            return data != null;
        }

        protected override bool AddNewRow(RoutingConfiguration data, string filePath, bool isUserLibrary)
        {
            DataRow row;
            lock (StatusLibraryLock)
            {
                row = StatusLibrary.NewRow();
            }

            row[PATH_COLUMN] = filePath;
            row[NAME_COLUMN] = data.PresetName ?? Path.GetFileNameWithoutExtension(filePath);
            row[APPLICATION_COLUMN] = data.Application ?? string.Empty;
            row[REVISION_COLUMN] = data.Revision ?? string.Empty;
            row[WAYS_COLUMN] = data.Ways.Count();
            row[IS_USER_COLUMN] = isUserLibrary;
            return SafeRowAdd(row);
        }

        public override bool AddStatus(RoutingConfiguration status, bool overwrite, out string filePath)
        {
            filePath = null;
            if (status == null || string.IsNullOrWhiteSpace(status.PresetName))
                return false;

            var name = string.Concat(status.PresetName.Split(Path.GetInvalidFileNameChars()));
            filePath = Path.Combine(LibraryFolder, name + FILE_EXTENSION);
            if (File.Exists(filePath) && !overwrite)
                return false;

            Directory.CreateDirectory(LibraryFolder);
            if (!AspkHelper.Export(filePath, status))
                return false;

            return TryLoadFile(filePath, true);
        }

        public override void RemoveStatus(RoutingConfiguration status)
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

        public override bool CanRemoveStatus(RoutingConfiguration status)
        {
            var key = findPath(status);
            return key != null && CanRemoveStatus(key);
        }

        /// <summary>
        /// The first preset of the library with the given number of ways.
        /// </summary>
        public override bool GetDefaultStatus(int ways, out RoutingConfiguration status)
        {
            status = null;
            string path;
            lock (StatusLibraryLock)
            {
                path = StatusLibrary.Rows.Cast<DataRow>()
                    .Where(x => (int)x[WAYS_COLUMN] == ways)
                    .OrderBy(x => (bool)x[IS_USER_COLUMN])
                    .ThenBy(x => (string)x[PATH_COLUMN], StringComparer.OrdinalIgnoreCase)
                    .Select(x => (string)x[PATH_COLUMN])
                    .FirstOrDefault();
            }

            return path != null && InnerLoadFileData(path, out status);
        }

        /// <summary>
        /// The file of the library row holding the preset of that name.
        /// </summary>
        private string findPath(RoutingConfiguration status)
        {
            if (status?.PresetName == null)
                return null;

            lock (StatusLibraryLock)
            {
                return StatusLibrary.Rows.Cast<DataRow>()
                    .Where(x => string.Equals((string)x[NAME_COLUMN], status.PresetName, StringComparison.OrdinalIgnoreCase))
                    .Select(x => (string)x[PATH_COLUMN])
                    .FirstOrDefault();
            }
        }
    }
}
