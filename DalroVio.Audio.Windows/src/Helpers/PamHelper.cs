/*
 * Finds stored .pam presets for a device model by looking in a folder named after the model's
 * unique id under each presets directory resolved from the IoC container. One method returns the
 * first default preset that imports successfully, searching directories in the order the provider
 * lists them. The other collects every other .pam preset, keyed by file name without extension.
 * Both catch exceptions: the first returns null when nothing loads, the second returns a possibly
 * empty dictionary.
 */
using DalroVio.Audio.Entities.Status;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using System;
using System.Collections.Generic;
using System.IO;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Plugins;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace DalroVio.Audio.Windows.Helpers
{
    public static class PamHelper
    {
        private const string PRESET_NAME = "default.pam";

        public static AudioSystemStatusEntity LoadDefaultPamPreset(string modelUniqueId)
        {
            try
            {
                // The loop stops at the first import that succeeds, so a default.pam in an earlier
                // directory takes precedence over one in a later directory.
                foreach (var presetPath in IoC.Get<IProvidePresetsDirectory>().PresetsDirectories)
                {
                    string directoryPath = Path.Combine(presetPath, modelUniqueId);

                    // base directory exists
                    if (Directory.Exists(directoryPath))
                    {
                        // take .pam files
                        var files = Directory.GetFiles(directoryPath, PRESET_NAME);

                        // find .pam with default name
                        if (files.Length == 1)
                        {
                            AudioSystemStatusEntity status;

                            // If Import fails, the search moves on to the next presets directory
                            // rather than giving up.
                            if (AudioSystemStatusEntity.Import(files[0], null, out status))
                            {
                                return status;
                            }
                        }
                    }
                }
            }
            catch (Exception _e)
            {
                // Any exception, including one from resolving the provider, ends the whole search
                // here; later directories are not tried and null is returned.
                LogManager.WriteError(_e.GetLogMessage($"Can't load default pam for model {modelUniqueId}"));
            }

            return null;
        }

        public static Dictionary<string, AudioSystemStatusEntity> LoadAlternativeDefaultPamPresets(string modelUniqueId)
        {
            var loadAlternativeDefaultPamPresets = new Dictionary<string, AudioSystemStatusEntity>();

            try
            {
                foreach (var presetPath in IoC.Get<IProvidePresetsDirectory>().PresetsDirectories)
                {
                    // This inner try, together with the per-file one below, means a failure in one
                    // directory or one file skips only that directory or file.
                    try
                    {
                        var directory = Path.Combine(presetPath, modelUniqueId);

                        // base directory exists
                        if (!Directory.Exists(directory))
                            continue;

                        var files = Directory.GetFiles(directory, "*.pam");
                        var defaultFilePath = Path.Combine(directory, PRESET_NAME);
                        foreach (var file in files)
                        {
                            // The default preset is left out because LoadDefaultPamPreset loads it
                            // separately; the string comparison matches because GetFiles returns
                            // paths built from the same directory string.
                            if (file == defaultFilePath)
                                continue;

                            try
                            {
                                AudioSystemStatusEntity status;
                                if (AudioSystemStatusEntity.Import(file, null, out status))
                                {
                                    var presetName = Path.GetFileNameWithoutExtension(file);
                                    // Add throws on a duplicate name, and the per-file catch
                                    // absorbs it. So when two presets directories both hold, for
                                    // example, hall.pam, the one from the earlier directory is
                                    // kept.
                                    loadAlternativeDefaultPamPresets.Add(presetName, status);
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception)
            {

            }
            // Never null; empty when no directory or file yields a preset.
            return loadAlternativeDefaultPamPresets;
        }

    }
}
