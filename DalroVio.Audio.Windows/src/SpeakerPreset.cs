/*
 * Holds the descriptive fields of one speaker preset: snap flag, type number, brand, family,
 * model, application, number of ways and a description.
 */
namespace DalroVio.Audio.Windows
{
    public class SpeakerPreset
    {
        public bool IsSnappable { get; set; }
        public int PresetType { get; set; }
        public string Brand { get; set; }
        public string Family { get; set; }
        public string Model { get; set; }
        public string Application { get; set; }
        public int WaysNum { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Each argument is stored unchanged in the property of the same name, so null strings and
        /// any integer values pass through as given.
        /// </summary>
        public SpeakerPreset(bool isSnappable, int presetType, string brand, string family, string model, string application, int waysNum, string description)
        {
            IsSnappable = isSnappable;
            PresetType = presetType;
            Brand = brand;
            Family = family;
            Model = model;
            Application = application;
            WaysNum = waysNum;
            Description = description;
        }
    }
}
