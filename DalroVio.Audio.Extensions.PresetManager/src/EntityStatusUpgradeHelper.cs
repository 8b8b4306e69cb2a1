using System.Linq;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.PresetManager
{
    /// <summary>
    /// Brings a status read from an older preset file (one not ending in ".pam2") to the audio
    /// system it is loaded into. The sources give no conversion between the file versions: a status
    /// is taken as it is when it names no model, or when the audio system holds the model it was
    /// saved from or one compatible with it; a status of a model the audio system does not know is
    /// refused.
    /// </summary>
    public static class EntityStatusUpgradeHelper
    {
        public static bool TryUpgrade(AudioSystem audioSystem, AudioSystemStatusEntity status, out AudioSystemStatusEntity upgraded)
        {
            upgraded = null;
            if (audioSystem == null || status == null)
                return false;

            if (!string.IsNullOrEmpty(status.ModelId)
                && !audioSystem.ModelManager.ContainsModel(status.ModelId)
                && !audioSystem.ModelManager.GetModels().Any(model => model.IsCompatibleWith(status.ModelId)))
                return false;

            upgraded = status;
            return true;
        }
    }
}
