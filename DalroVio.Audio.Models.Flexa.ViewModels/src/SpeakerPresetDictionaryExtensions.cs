using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// Reads of a speaker preset held as its key/value dictionary (keys such as
    /// "speaker.0.PreOut.lines.0.eq.layers.0.filters.0.enable").
    /// </summary>
    public static class SpeakerPresetDictionaryExtensions
    {
        /// <summary>
        /// True when the preset holds <paramref name="key"/> with exactly <paramref name="value"/>;
        /// a missing key is false.
        /// </summary>
        public static bool IsValue(this Dictionary<string, string> preset, string key, string value) {
            return preset != null && preset.TryGetValue(key, out var current) && current == value;
        }
    }
}
