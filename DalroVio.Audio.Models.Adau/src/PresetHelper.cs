using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Plugins;
using DalroVio.Utilities;
using Path = System.IO.Path;

namespace DalroVio.Audio.Models.Adau
{
	public class PresetHelper
	{
        #region Public methods to load presets

        /// <summary>
        /// Load the default presets from the preset files found in the family sub folder of the presets directories.
        /// </summary>
        /// <param name="filterByName">Optional text the preset file name must contain</param>
        public static PresetEntry[] LoadDefaultPresets(string familySubFolderName, string filterByName = "")
        {
            var list = new List<PresetEntry>();

            var presetDesc = PIoC.Get<IProvidePresetsDirectory>();

            var allPresetFiles = new List<String>();

            foreach (var path in presetDesc.PresetsDirectories)
            {
                var familyFolder = Path.Combine(path, familySubFolderName);
                // Missing family folders are skipped. Files from every presets directory are
                // merged in directory order.
                if (System.IO.Directory.Exists(familyFolder))
                {
                    allPresetFiles.AddRange(System.IO.Directory.GetFiles(familyFolder, "*.preset"));
                }
            }

            // Throws only when no .preset file is found anywhere. If files exist but filterByName
            // matches none, the result is an empty array.
            if (allPresetFiles.Count == 0)
            {
                throw new SystemException($"No available preset file in the specified path [{string.Join(" | ", presetDesc.PresetsDirectories)}]");
            }

            // The index counts only files that pass the filter. The (byte) cast wraps after 255,
            // so a 257th matching file would get index 0 again.
            uint i = 0;

            foreach (var filePath in allPresetFiles)
            {
                var name = Path.GetFileNameWithoutExtension(filePath);

                // The match is case-sensitive and uses the file name without its extension.
                if (string.IsNullOrEmpty(filterByName) || name.Contains(filterByName))
                {
                    using (var fstream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        var presetEntry = new PresetEntry(DalroVio.Entities.MemoryTypeEnum.PresetMemory, (byte)i, "")
                        {
                            Name = name,
                            Data = fstream.ToArray()
                        };

                        list.Add(presetEntry);
                    }

                    i++;
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Load the default presest from .pam files.
        /// These used to be both system presets and user presets, 
        /// now they're used just as system presets (in the UI we show them in the 'default preset' section).
        /// Anyway these .pam files are not required anymore (the presets embedded in DLL are used instead).
        /// </summary>
        public static PresetEntry[] GetDefaultPresetFromPamFiles(string modelUniqueID)
        {            
            // Look for pre-configured factory presets
            var presetDesc = PIoC.Get<IProvidePresetsDirectory>();
            // Returns an empty array when no import extensions are registered for Entity.
            if (!PIoC.Get<IFileTypeManager>().TryGetDialogExtensions("Entity", FileDialogType.Import,
                    out var supportedFileExtensions))
                return Array.Empty<PresetEntry>();

            var entityWildCardExtensions = supportedFileExtensions.Select(x => $"*{x}").ToArray();

            // Each TryImport call writes this same variable, so the registry read below reflects
            // the most recent import.
            AudioSystemStatusEntity originalStatus = default;

            foreach (var path in presetDesc.PresetsDirectories)
            {
                var defaultPresetPath = Path.Combine(path, modelUniqueID);
                if (!System.IO.Directory.Exists(defaultPresetPath))
                    continue;

                // Only the first presets directory that has the model folder and at least one
                // matching file is used; later directories are ignored.
                var allFactoryPresets = DalroVio.IO.Directory.EnumerateFiles(defaultPresetPath, entityWildCardExtensions).ToArray();

                if (allFactoryPresets.Length > 0)
                {
                    var list = new List<PresetEntry>();

                    foreach (var presetFile in allFactoryPresets)
                    {
                        // The index restarts at 0 for each file and counts its modules.
                        uint i = 0;
                        PIoC.Get<IFileTypeManager>()
                            .TryImport("Entity", presetFile, out originalStatus);

                        for (var m = 0; m < 4; m++)
                        {
                            // Reading stops at the first missing Module_m key, so modules must be
                            // numbered without gaps from 0.
                            if (!originalStatus.Status.Registry.ContainsKey($"Module_{m}"))
                                break;

                            if (originalStatus.Status.Registry.TryGetValue($"Module_{m}", out var data))
                            {
                                var byteValue = (byte[])data;
                                var presetEntry = new PresetEntry(DalroVio.Entities.MemoryTypeEnum.PresetMemory, (byte)i, "");
                                presetEntry.Name = Path.GetFileNameWithoutExtension(presetFile);
                                presetEntry.Data = new byte[byteValue.Length];
                                byteValue.CopyTo(presetEntry.Data, 0);

                                // Load the default preset from the pam file into presetEntry and add it to the list
                                list.Add(presetEntry);
                            }

                            i++;
                        }
                    }
                    return list.ToArray();
                }
            }
            return Array.Empty<PresetEntry>();
        }
        #endregion
    }
}
