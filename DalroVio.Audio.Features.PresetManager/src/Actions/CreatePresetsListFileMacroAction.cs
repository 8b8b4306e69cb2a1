/*
 * Builds a presets list file from results gathered by earlier steps of a macro, reading them in a
 * layout that depends on the target type. For KAmplifier, DSP4 and AdauBased targets, preset names
 * and exported preset files are taken from fixed positions in the results array. For other targets
 * that report a device family, every string result is a preset file. Each file is imported into an
 * AudioSystemStatusEntity and wrapped in a PresetEntry, and the entries are exported together to a
 * timestamped .plst file, after which the preset files can be deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public partial class CreatePresetsListFileMacroAction : FunctionMacroAction
    {
        private partial class CreatePresetsListFileMacroFunction: MacroFunction
        {
        }

        public CreatePresetsListFileMacroAction(string path, bool deletePresetFiles) : base(new CreatePresetsListFileMacroFunction(path, deletePresetFiles), null, null, null)
        {
        }
        
        /// <summary>
        /// Returns true only when the target matches a supported type and the list was written; any
        /// exception, including one from a malformed results layout, is swallowed and gives false.
        /// Branches are tried in the order KAmplifier, DSP4, AdauBased, IProvideDeviceFamilyID, so
        /// a target matching several takes the first.
        /// </summary>
        private static bool CreatePresetsListFile(MacroActionArgs actionArgs, string folderPath, bool deletePresetFiles, ref object result)
        {
            try
            {
                List<PresetEntry> presets = new List<PresetEntry>();
                List<string> presetFiles = new List<string>();
                var kseries = actionArgs.Target as KAmplifier;
                var adauBased = actionArgs.Target as AdauBased;
                var dsp4 = actionArgs.Target as DSP4;
                var device = actionArgs.Target as IProvideDeviceFamilyID;
                if (kseries != null || adauBased != null || dsp4 != null || device != null)
                {
                    var fileName = CreateFileName(actionArgs.Target as IEntity);
                    if (kseries != null)
                    {
                        // Result 0 is skipped and the rest must come in groups of four, with the
                        // name at offset 0 and the preset file path at offset 3. For example, 9
                        // results give count 8 and groups at indexes 1 and 5, whose files are read
                        // from indexes 4 and 8.
                        var count = actionArgs.Results.Length - 1;
                        if (count % 4 == 0)
                        {
                            for (int i = 1; i < actionArgs.Results.Length - 1; i += 4)
                            {
                                // A group without an UpdatePresetName still yields a placeholder
                                // entry carrying only the device family, so entries stay aligned
                                // with groups; its file is neither imported nor queued for
                                // deletion.
                                if (actionArgs.Results[i] is UpdatePresetName name)
                                {
                                    var presetName = name.Name;
                                    string presetFile = actionArgs.Results[i + 3] as string;
                                    presetFiles.Add(presetFile);
                                    AudioSystemStatusEntity.Import(presetFile, kseries.Model.DeviceFamily.ID, out AudioSystemStatusEntity status);
                                    var presetEntry = new PresetEntry();
                                    presetEntry.Load(presetName, status);
                                    presetEntry.DeviceFamilyId = kseries.Model.DeviceFamily.ID;    
                                    presets.Add(presetEntry);
                                }
                                else
                                {
                                    var presetEntry = new PresetEntry();                                
                                    presetEntry.DeviceFamilyId = kseries.Model.DeviceFamily.ID;    
                                    presets.Add(presetEntry);
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("the number of available results is wrong for kseries");
                        }
                    }
                    else if (dsp4 != null)
                    {
                        // Result 0 must be an UpdatePresetList holding the names; otherwise no
                        // DSP4 entries are added, but an empty list file is still written.
                        var presetList = actionArgs.Results[0] as UpdatePresetList;
                        if (presetList != null)
                        {
                            // Results after index 0 come in pairs with the file path second; idx
                            // counts the pairs and selects the name record.
                            for (int i = 1, idx = 0; i < actionArgs.Results.Length - 1; i += 2, idx++)
                            {
                                // Each name is 30 ASCII bytes at a stride of 43 starting one byte
                                // in, so idx 2 reads bytes 87 to 116; null padding is trimmed from
                                // both ends and an empty name becomes "-".
                                var presetName = System.Text.Encoding.ASCII.GetString(presetList.UserMemoryArea, 1 + 43 * idx, 30).Trim(new char[] {'\0'});
                                if (string.IsNullOrEmpty(presetName))
                                {
                                    presetName = "-";
                                }
                                string presetFile = actionArgs.Results[i + 1] as string;
                                presetFiles.Add(presetFile);
                                AudioSystemStatusEntity.Import(presetFile, dsp4.Model.DeviceFamily.ID, out AudioSystemStatusEntity status);
                                var presetEntry = new PresetEntry();
                                presetEntry.Load(presetName, status);
                                presetEntry.DeviceFamilyId = dsp4.Model.DeviceFamily.ID;
                                presets.Add(presetEntry);
                            }
                        }
                    }
                    else if (adauBased != null)
                    {
                        // This evaluates to 8, so each module uses a block of 10 results: the
                        // current preset name operation, 8 preset data operations, then the preset
                        // file path.
                        var numberOfChannels = Math.Max(1, 8);
                        if (actionArgs.Results.Length % (2 + numberOfChannels) == 0)
                        {
                            for (int i = 0; i < actionArgs.Results.Length; )
                            {
                                var moduleIndex = 0;
                                var presetEntry = new PresetEntry();
                                var presetName = string.Empty;
                                int nums = 30;
                                // Each module's name is cut to nums characters so the slash-joined
                                // name stays within 30; with 3 modules nums is floor((30 - 3 - 1)
                                // / 3) = 8.
                                if (adauBased.Modules.Length > 1)
                                {
                                    nums = (int)Math.Floor((30 - adauBased.Modules.Length - 1) / (decimal)adauBased.Modules.Length);
                                }
                                // Each module consumes the next block for the same preset; a block
                                // not starting with a name operation is skipped but still advances
                                // moduleIndex and i.
                                foreach (var module in adauBased.Modules)
                                {
                                    if (actionArgs.Results[i] is UpdateCurrentPresetNameOperation name)
                                    {
                                        string oldName = name.PresetName;
                                        presetName += oldName.Substring(0, Math.Min(nums, oldName.Length)) + "/";

                                        var presetFile = actionArgs.Results[i + numberOfChannels + 1] as string;
                                        presetFiles.Add(presetFile);
                                        AudioSystemStatusEntity.Import(presetFile, adauBased.Model.DeviceFamily.ID, out AudioSystemStatusEntity newStatus);
                                        // Only the first named module's file supplies the entry's
                                        // status; later modules only add their data to its
                                        // registry.
                                        if (presetEntry.Status == null)
                                            presetEntry.Load(presetName, newStatus);
                                        var presetBytes = new List<Byte>();
                                        // The 8 data operations are concatenated in channel order
                                        // and stored under "Module_" plus the module index.
                                        for (var channel = 0; channel < numberOfChannels; channel++)
                                        {
                                            var op = actionArgs.Results[i + channel + 1] as UpdatePresetDataOperation;
                                            presetBytes.AddRange(op.PresetEntry);
                                        }
                                        presetEntry.Status.Status.Registry["Module_" + moduleIndex] = presetBytes.ToArray();
                                    }
                                    moduleIndex++;
                                    i += 2 + numberOfChannels;
                                }
                                // Together with the addition below this leaves i unchanged, so
                                // each preset advances i by one block per module.
                                i -= (2 + numberOfChannels);
                                if (presetName.EndsWith("/"))
                                    presetName = presetName.Substring(0, presetName.Length - 1);
                                presetEntry.Name = presetName;
                                presetEntry.DeviceFamilyId = adauBased.Model.DeviceFamily.ID;
                                presets.Add(presetEntry);
                                i += 2 + numberOfChannels;
                            }
                        }
                        else
                        {
                            throw new Exception("the number of available results is wrong for adaubased");
                        }
                    }
                    else if (device != null)
                    {
                        // Non-string results are ignored; every string is taken as a preset file
                        // path and every entry gets the fixed name "Preset".
                        foreach (var obj in actionArgs.Results)
                        {
                            string presetFile = obj as String;
                            if (presetFile == null)
                                continue;
                            presetFiles.Add(presetFile);
                            AudioSystemStatusEntity.Import(presetFile, device.GetDeviceFamilyId(), out AudioSystemStatusEntity status);
                            var presetEntry = new PresetEntry();
                            presetEntry.Load("Preset", status);
                            presetEntry.DeviceFamilyId = device.GetDeviceFamilyId();
                            presets.Add(presetEntry);
                        }
                    }

                    //save file
                    DalroVio.IO.Directory.Ensure(folderPath);
                    // The list file name is the timestamped name from CreateFileName plus the
                    // .plst extension.
                    PresetsListFileHelper.Export(presets.ToArray(), Path.Combine(folderPath, fileName + ".plst"));

                    // Files are deleted only after a successful export; a file that cannot be
                    // deleted is left and does not change the result.
                    if (deletePresetFiles)
                    {
                        foreach (var file in presetFiles)
                        {
                            try
                            {
                                File.Delete(file);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Uses the editable remoteable name for a RemoteableEntity, else the entity name, falling
        /// back to the model unique id when empty, or to a fixed default for a null entity; the
        /// current time is prefixed and the result made a valid file name.
        /// </summary>
        private static string CreateFileName(IEntity entity)
        {
            string fileName;
            if (entity != null)
            {
                fileName = entity is RemoteableEntity
                    ? ((RemoteableEntity) entity).RemoteableName.EditableState
                    : entity.Name;
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = entity.Model.UniqueId;
                }
            }
            else
            {
                fileName = "ExportedPresets";
            }
            
            return IO.Path.EnsureValidFileName(DateTime.Now.ToANSIString() + "_" + fileName);
        }
    }
}
