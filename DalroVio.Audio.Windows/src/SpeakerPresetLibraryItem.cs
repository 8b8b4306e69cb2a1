/*
 * Extends a speaker preset with a speaker configuration, a path and a ways-type string, so one
 * object carries the preset's descriptive fields and its data.
 */
using DalroVio.Audio.Presets;
using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Windows
{
    public class SpeakerPresetLibraryItem : SpeakerPreset
    {
        public SpeakerConfiguration Data { get; set; }
        public string Path { get; set; }
        public string WaysType { get; set; }
        /// <summary>
        /// Passes the first eight arguments unchanged to the base constructor, then stores the last
        /// three.
        /// </summary>
        public SpeakerPresetLibraryItem(bool isSnappable, int presetType, string brand, string family, string model, string application, int waysNum, string description, SpeakerConfiguration data, string path, string waysType) : base(isSnappable, presetType, brand, family, model, application, waysNum, description)
        {
            Data = data;
            Path = path;
            WaysType = waysType;
        }
    }
}
