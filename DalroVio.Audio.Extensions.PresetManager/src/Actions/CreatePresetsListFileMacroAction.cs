/*
 * Builds a presets list file (.plst) from the results of earlier macro actions. It walks
 * actionArgs.Results using a layout chosen by the target type, imports each referenced preset file
 * as an audio status entity, validates it against the target's device family and wraps it in a
 * PresetEntry. The entries are then exported into the given folder under a timestamped name from
 * CreateFileName, and the imported files can be deleted afterwards. The nested MacroFunction
 * captures the folder and the delete flag, so the macro engine can call the static worker with
 * only its arguments.
 */
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Macroing;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class CreatePresetsListFileMacroAction : FunctionMacroAction
    {
        //inner machinery
        private static bool CreatePresetsListFile(MacroActionArgs actionArgs, string folderPath, bool deletePresetFiles, ref object result)
        {
            // Any exception, including a wrong cast or an index past the end of Results, is
            // swallowed and the method returns false; result is never assigned.
            try
            {
                // presets gets one entry per preset, in Results order; presetFiles remembers every
                // imported path so those files can be deleted after the export.
                List<PresetEntry> presets = new List<PresetEntry>();
                List<string> presetFiles = new List<string>();
                IFileTypeManager ftm = PIoC.Get<IFileTypeManager>();
                KAmplifier target_kamp = actionArgs.Target as KAmplifier;
                AdauBased target_adaubased = actionArgs.Target as AdauBased;
                DSP4 target_dsp4 = actionArgs.Target as DSP4;
                IProvideDeviceFamilyID target_deviceFamilyId = actionArgs.Target as IProvideDeviceFamilyID;
                // The branches below are tried in this order, so a target that is both a
                // KAmplifier and an IProvideDeviceFamilyID takes the KAmplifier layout. A target
                // that matches none of the four returns false without writing a file.
                if (target_kamp != null || target_adaubased != null || target_dsp4 != null || target_deviceFamilyId != null)
                {
                    //read target name and try to import data from temp files
                    string filename = CreateFileName(actionArgs.Target as IEntity);
                    // KAmplifier layout: Results[0] and the last result are not read. Between
                    // them, each preset takes four results: a name operation first and the preset
                    // file path fourth.
                    if (target_kamp != null)
                    {
                        // Example: 9 results give (9 - 1) % 4 == 0, so two presets are read, at i
                        // = 1 and i = 5, with paths at Results[4] and Results[8]. With 8 results
                        // this throws, and the outer catch turns that into false.
                        if ((actionArgs.Results.Length - 1) % 4 == 0)
                        {
                            DalroVio.Audio.Entities.Status.AudioSystemStatusEntity currentStatus = null;
                            for (int i = 1; i < (actionArgs.Results.Length - 1); i = i + 4)  //jumping every 4 results and skipping the first result and the last one
                            {
                                PresetEntry current = null;
                                UpdatePresetName preset = actionArgs.Results[i] as UpdatePresetName;
                                if (preset != null)
                                {
                                    String presetName = preset.Name;
                                    string presetFilePath = (string)actionArgs.Results[i + 3];
                                    presetFiles.Add(presetFilePath);
                                    // currentStatus is reused across iterations and passed out,
                                    // so each import overwrites the previous status.
                                    ftm.TryImport("Entity", presetFilePath, out currentStatus);
                                    currentStatus.ValidateWithFamily(target_kamp.Model.DeviceFamily.ID);
                                    current = new PresetEntry();
                                    current.Load(presetName, currentStatus);
                                }
                                else
                                {
                                    // A group whose first result is not a name still gets an empty
                                    // entry, so the list keeps one entry per four-result group.
                                    current = new PresetEntry();
                                }
                                current.DeviceFamilyId = target_kamp.Model.DeviceFamily.ID;
                                presets.Add(current);
                            }
                        }
                        else
                        {
                            throw new Exception("the number of available results is wrong for kseries");
                        }
                    }
                    else if (target_dsp4 != null)
                    {
                        // DSP4 layout: Results[0] holds the preset list that carries every name.
                        // After it, each preset takes two results, and the second of the two is
                        // its file path.
                        UpdatePresetList preset = actionArgs.Results[0] as UpdatePresetList;
                        // If Results[0] is not a preset list, no entries are added, but an empty
                        // list file is still exported and the method returns true.
                        if (preset != null)
                        {
                            DalroVio.Audio.Entities.Status.AudioSystemStatusEntity currentStatus = null;
                            // k counts presets while i steps by two. With 7 results, i = 1, 3, 5
                            // pairs with k = 0, 1, 2 and with paths Results[2], Results[4] and
                            // Results[6].
                            for (int i = 1, k = 0; i < actionArgs.Results.Length - 1; i = i + 2, k++)
                            {
                                // Each name is 30 ASCII bytes starting at 1 + k * 43 (k = 2 reads
                                // bytes 87 to 116), with NUL padding trimmed off.
                                String presetName = Encoding.ASCII.GetString(preset.UserMemoryArea, 1 + k * 43, 30).Trim('\0');
                                if (String.IsNullOrEmpty(presetName))
                                {
                                    presetName = "-";
                                }
                                string presetFilePath = (string)actionArgs.Results[i + 1];
                                presetFiles.Add(presetFilePath);
                                ftm.TryImport("Entity", presetFilePath, out currentStatus);
                                currentStatus.ValidateWithFamily(target_dsp4.Model.DeviceFamily.ID);
                                var current = new PresetEntry();
                                current.Load(presetName, currentStatus);
                                current.DeviceFamilyId = target_dsp4.Model.DeviceFamily.ID;
                                presets.Add(current);
                            }
                        }
                    }
                    else if (target_adaubased != null)
                    {
                        // Each module contributes a block of 2 + 8 = 10 results: one name
                        // operation, eight preset data operations and the preset file path.
                        int presetsInAmplifierPreset = Math.Max(1, 8);
                        // Example: 20 results pass because 20 % 10 == 0, and with a two-module
                        // target they form a single preset. Any other count throws, and the method
                        // returns false.
                        if ((actionArgs.Results.Length % (2 + presetsInAmplifierPreset)) == 0)
                        {
                            DalroVio.Audio.Entities.Status.AudioSystemStatusEntity currentStatus = null;
                            for (int i = 0; i < actionArgs.Results.Length;)
                            {
                                int k = 0;
                                PresetEntry current = new PresetEntry();
                                String presetName = string.Empty;
                                // Each module's part of the name is shortened so that all parts
                                // plus their slash separators fit in 30 characters.
                                int presetLength = 30;
                                if (target_adaubased.Modules.Length > 1)
                                {
                                    // Example: two modules give floor((30 - 2 - 1) / 2) = 13, so
                                    // two 13-character names joined by '/' take 27 characters.
                                    presetLength = (Int32)Math.Floor((decimal)(30 - target_adaubased.Modules.Length - 1) / target_adaubased.Modules.Length);
                                }
                                foreach (var module in target_adaubased.Modules)
                                {
                                    // i points at the start of this module's block: Results[i] is
                                    // the name, Results[i + 1] to Results[i + 8] are the data, and
                                    // Results[i + 9] is the file path.
                                    var preset = actionArgs.Results[i] as UpdateCurrentPresetNameOperation;
                                    if (preset != null)
                                    {
                                        string name = preset.PresetName;
                                        // Names are joined as "A/B/", and the trailing slash is
                                        // removed after the last module.
                                        presetName += name.Substring(0, Math.Min(presetLength, name.Length)) + "/";
                                        string presetFilePath = (string)actionArgs.Results[i + presetsInAmplifierPreset + 1];
                                        presetFiles.Add(presetFilePath);
                                        ftm.TryImport("Entity", presetFilePath, out currentStatus);
                                        currentStatus.ValidateWithFamily(target_adaubased.Model.DeviceFamily.ID);
                                        // Only the first module's imported status is loaded into
                                        // the entry. Later modules' imported statuses are
                                        // validated and then dropped; what they add is the
                                        // registry entry written below.
                                        if (current.Status == null)
                                        {
                                            current.Load(presetName, currentStatus);
                                        }
                                        List<byte> module_bytes = new List<byte>();
                                        for (int v = 0; v < presetsInAmplifierPreset; v++)
                                        {
                                            UpdatePresetDataOperation present_data = actionArgs.Results[i + v + 1] as UpdatePresetDataOperation;
                                            module_bytes.AddRange(present_data.PresetEntry);
                                        }
                                        // Keys Module_0, Module_1 and so on each hold that
                                        // module's eight data payloads, concatenated in order.
                                        current.Status.Status.Registry["Module_" + k.ToString()] = module_bytes.ToArray();
                                    }
                                    k++;
                                    // Moves to the next module's block. With two modules, the
                                    // first preset reads blocks at i = 0 and i = 10 and leaves i
                                    // at 20.
                                    i = i + 2 + presetsInAmplifierPreset;
                                }
                                // This step and the one after the entry is added cancel out, so i
                                // stays where the module loop left it, at the next preset's first
                                // block.
                                i = i - 2 - presetsInAmplifierPreset;
                                if (presetName.EndsWith("/"))
                                {
                                    presetName = presetName.Substring(0, presetName.Length - 1);
                                }
                                current.Name = presetName;
                                current.DeviceFamilyId = target_adaubased.Model.DeviceFamily.ID;
                                presets.Add(current);
                                i = i + 2 + presetsInAmplifierPreset;
                            }
                        }
                        else
                        {
                            throw new Exception("the number of available results is wrong for adaubased");
                        }
                    }
                    else if (target_deviceFamilyId != null)
                    {
                        DalroVio.Audio.Entities.Status.AudioSystemStatusEntity currentStatus = null;
                        // Generic layout: every string in Results is taken as a preset file path,
                        // any other result is ignored, and every entry is named "Preset".
                        foreach (object o in actionArgs.Results)
                        {
                            string presetFilePath = o as string;
                            if (presetFilePath != null)
                            {
                                presetFiles.Add(presetFilePath);
                                ftm.TryImport("Entity", presetFilePath, out currentStatus);
                                currentStatus.ValidateWithFamily(target_deviceFamilyId.GetDeviceFamilyId());
                                PresetEntry current = new PresetEntry();
                                current.Load("Preset", currentStatus);
                                current.DeviceFamilyId = target_deviceFamilyId.GetDeviceFamilyId();
                                presets.Add(current);
                            }
                        }
                    }

                    //create folder
                    DalroVio.IO.Directory.Ensure(folderPath);

                    //create file in folder (manage the delete of temp files)
                    PresetsListFileHelper.Export(presets.ToArray(), System.IO.Path.Combine(folderPath, filename + ".plst"));
                    // Files are deleted only after the list file has been written. Each delete
                    // failure is ignored, so the remaining files are still tried and the method
                    // still returns true.
                    if (deletePresetFiles)
                    {
                        foreach (string file in presetFiles)
                        {
                            try
                            {
                                System.IO.File.Delete(file);
                            }
                            catch (Exception e)
                            {
                                //eat the exception
                            }
                        }
                    }

                    //returns true if it worked
                    return true;
                }
            }
            catch (Exception e)
            {
                //eat the exceotion
            }
            // Reached when the target matched no branch or when an exception was caught.
            return false;
        }

        /// <summary>
        /// Builds "&lt;timestamp&gt;_&lt;name&gt;" and makes it valid as a file name; the caller
        /// appends .plst.
        /// </summary>
        private static string CreateFileName(IEntity entity)
        {
            string filename;
            if (entity != null)
            {
                // A RemoteableEntity uses its remoteable name's editable state, and any other
                // entity uses its Name. An empty result falls back to the model's UniqueId.
                filename = entity is RemoteableEntity ? ((RemoteableEntity)entity).RemoteableName.EditableState : entity.Name;
                if (string.IsNullOrEmpty(filename))
                {
                    filename = entity.Model.UniqueId;
                }
            }
            else
            {
                // A null entity, such as a target that is not an IEntity, gets the fixed name
                // "ExportedPresets".
                filename = "ExportedPresets";
            }
            return DalroVio.IO.Path.EnsureValidFileName(DateTime.Now.ToANSIString() + "_" + filename);
        }

        //constructors
        public CreatePresetsListFileMacroAction(string path, bool deletePresetFiles) : base(new CreatePresetsListFileMacroFunction(path, deletePresetFiles)) { }

        //help class for function passsing
        private class CreatePresetsListFileMacroFunction : MacroFunction
        {
            /// <summary>
            /// The lambda captures path and deletePresetFiles, so each action instance writes to
            /// its own folder and uses its own delete choice.
            /// </summary>
            public CreatePresetsListFileMacroFunction(string path, bool deletePresetFiles) : base("Create presets list file", "", (MacroActionArgs args, ref object result) => CreatePresetsListFileMacroAction.CreatePresetsListFile(args, path, deletePresetFiles, ref result)) { }
        }
    }
}
