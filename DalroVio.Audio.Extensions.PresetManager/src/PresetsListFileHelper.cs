/*
 * Saves a list of preset entries as a zip package, and rebuilds entries from such a package. The
 * package holds an XML index named presets.xml plus one .pam2 file for each non-empty entry.
 * Export writes the index and the preset files as temporary files, exports each status through
 * IFileTypeManager, then adds them to the zip at the target path. Import unzips into a temporary
 * folder and reads the index element by element, building a PresetEntry for each Preset element.
 * Preset data is loaded only from files that resolve inside that folder. Files not named .pam2 go
 * through a status upgrade first.
 */
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.Audio.Extensions.PresetManager
{
    public static class PresetsListFileHelper
    {
        /// <summary>
        /// Written as the Version attribute on the root element and on every non-empty Preset
        /// element.
        /// </summary>
        public static readonly int CurrentVersion = 1;

        private const string DEFAULT_PRESETS_INDEX_FILE_NAME = "presets.xml";

        public static void Export(IEnumerable<PresetEntry> entries, string path)
        {
            // The index is written to a temporary file first, because ZipPackageHelper adds files
            // from disk.
            string listTempFile = TempManager.GetUniqueTempFileName(".tmp");
            List<string> presetFilesList = new List<string>();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            IFileTypeManager fileTypeManager = IoC.Get<IFileTypeManager>();
            using (XmlWriter writer = XmlWriter.Create(listTempFile, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("PresetFiles");
                writer.WriteAttributeString("Version", CurrentVersion.ToString());
                foreach (var entry in entries)
                {
                    writer.WriteStartElement("Preset");
                    // Active is written for every entry, empty ones included, so import can
                    // restore the flag for slots with no preset.
                    writer.WriteAttributeString("Active", entry.IsActive.ToString());


                    if (!entry.IsEmpty)
                    {
                        writer.WriteAttributeString("Name", entry.Name);
                        var pamFile = TempManager.GetUniqueTempFileName(".pam2");
                        presetFilesList.Add(pamFile);
                        // Only the bare file name is stored, which matches the name the file gets
                        // inside the zip below.
                        writer.WriteAttributeString("File", Path.GetFileName(pamFile));
                        writer.WriteAttributeString("Editable", entry.IsEditable.ToString());
                        writer.WriteAttributeString("Version", CurrentVersion.ToString());

                        // The entry's status is exported as the "Entity" file type into the
                        // temporary .pam2 file.
                        fileTypeManager.TryExport<AudioSystemStatusEntity>("Entity", pamFile, entry.Status);
                    }
                    else
                        presetFilesList.Add(null);
                    writer.WriteEndElement();
                }



                writer.WriteEndElement();
                writer.WriteEndDocument();
            }

            // Any existing file at the target path is removed before the index is added.
            if (File.Exists(path))
                File.Delete(path);

            DalroVio.Windows.ZipPackageHelper.AddFileToZip(path, listTempFile, DEFAULT_PRESETS_INDEX_FILE_NAME);

            foreach (string file in presetFilesList)
                if (!string.IsNullOrEmpty(file))
                {
                    // Each preset file enters the zip under its bare name, the same name the index
                    // refers to.
                    DalroVio.Windows.ZipPackageHelper.AddFileToZip(path, file, Path.GetFileName(file));
                    // A failed delete is ignored and leaves the temporary file behind; the package
                    // is already written.
                    try
                    {
                        File.Delete(file);
                    }
                    catch { }
                }

            try
            {
                File.Delete(listTempFile);
            }
            catch { }
        }

        public static IEnumerable<PresetEntry> Import(string path)
        {
            var packageFolder = TempManager.GetUniqueTempFolder();
            DalroVio.Windows.ZipPackageHelper.Unzip(path, packageFolder);

            List<PresetEntry> entries = new List<PresetEntry>();
            // Filled from the root element's Version attribute, or left at zero if it is missing
            // or not a number.
            int version = 0;


            IFileTypeManager fileTypeManager = IoC.Get<IFileTypeManager>();
            using (XmlTextReader reader = new XmlTextReader(Path.Combine(packageFolder, DEFAULT_PRESETS_INDEX_FILE_NAME)))
            {
                // With no resolver, the reader does not fetch external resources that the index
                // refers to.
                reader.XmlResolver = null;

                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;

                    // Element names are matched case-insensitively.
                    if (reader.Name.Equals("PresetFiles", StringComparison.InvariantCultureIgnoreCase))
                        int.TryParse(reader["Version"], out version);


                    if (reader.Name.Equals("Preset", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var entry = new PresetEntry();
                        bool isActive;
                        // A missing or unparsable Active attribute gives false.
                        bool.TryParse(reader["Active"], out isActive);
                        entry.IsActive = isActive;

                        var entryFile = reader["File"];
                        // Entries with no File attribute, as written for empty entries, stay empty
                        // and only get their flags set.
                        if (!string.IsNullOrEmpty(entryFile))
                        {
                            var entryName = reader["Name"];

                            AudioSystemStatusEntity entity = null;
                            // GetFullPath resolves segments such as "..". A File value of
                            // "..\x.pam2" therefore lands outside the package folder and is not
                            // imported, leaving the entity null.
                            var entryPath = Path.GetFullPath(Path.Combine(packageFolder, entryFile));
                            if (IsInsideFolder(packageFolder, entryPath))
                                fileTypeManager.TryImport<AudioSystemStatusEntity>("Entity", entryPath, out entity);
                            // Any file not ending in .pam2 is passed through
                            // EntityStatusUpgradeHelper against the host's audio system. If the
                            // upgrade fails, the entry loads with no status.
                            if (!entryFile.EndsWith(".pam2", System.StringComparison.OrdinalIgnoreCase))
                            {
                                AudioSystemStatusEntity upgradedEntity;
                                if (EntityStatusUpgradeHelper.TryUpgrade(IoC.Get<IAudioPluginHost>().AudioSystem, entity, out upgradedEntity))
                                    entity = upgradedEntity;
                                else
                                    entity = null;
                            }

                            // With no Name attribute, the file name without its extension is used,
                            // so "Hall.pam" gives "Hall".
                            entry.Load(string.IsNullOrEmpty(entryName) ? Path.GetFileNameWithoutExtension(entryFile) : entryName, entity);
                        }

                        // Set again after Load, so the value from the index is the final one
                        // whatever Load does.
                        entry.IsActive = isActive;

                        bool editable;
                        bool.TryParse(reader["Editable"], out editable);
                        // A missing Editable attribute means editable. A present one is parsed,
                        // and an unparsable value gives false.
                        entry.SetIsEditable(reader["Editable"] == null | editable);

                        entries.Add(entry);
                    }
                }
            }

            // The unzipped folder is removed once all entries are built.
            DalroVio.IO.Directory.TryDelete(packageFolder, true);

            // The entries are returned as an array, so callers get a finished list rather than a
            // lazy query.
            return entries.ToArray();
        }

        private static bool IsInsideFolder(string folder, string fullPath)
        {
            var baseFull = Path.GetFullPath(folder);
            // The trailing separator stops a sibling such as "C:\tmp\abcd\f" from matching the
            // folder "C:\tmp\abc".
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
    }
}
