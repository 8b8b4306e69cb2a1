/*
 * Imports a model's default preset from the first presets directory whose model-named subfolder
 * contains exactly one default.pam file.
 */
using Caliburn.Micro;
using DalroVio.Plugins;
using System.IO;

using DalroVio.Audio.Entities.Status;

namespace DalroVio.Audio.Models.DSP4
{
    public class PresetHelper
    {
        public static AudioSystemStatusEntity LoadDefaultPamPreset(string modelUniqueID)
        {
            var provider = IoC.Get<IProvidePresetsDirectory>();
            // Directories are tried in the provider's order, so an earlier match wins.
            foreach (var dir in provider.PresetsDirectories)
            {
                var projectDir = Path.Combine(dir, modelUniqueID);
                if (Directory.Exists(projectDir))
                {
                    var files = Directory.GetFiles(projectDir, "default.pam");
                    // Zero matches fall through to the next directory.
                    if (files.Length == 1)
                    {
                        AudioSystemStatusEntity preset;
                        AudioSystemStatusEntity.Import(files[0], null, out preset);
                        return preset;
                    }
                }
            }
            // Reached only when no directory yields a preset.
            return null;
        }
    }
}
