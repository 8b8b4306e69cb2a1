/*
 * Extends a speaker preset with naming, snap, lock and hash fields, so one object carries both the
 * base description and these extra fields.
 */
namespace DalroVio.Audio.Windows
{
    public class SpeakerPresetResponseItem : SpeakerPreset
    {
        public string IndexName { get; set; }
        public string Name { get; set; }
        public string SnapInfos { get; set; }
        public bool Locked { get; set; }
        public string Hash { get; set; }

        /// <summary>
        /// The first eight arguments go to the SpeakerPreset constructor, which runs first; the
        /// body then stores the last five unchanged.
        /// </summary>
        public SpeakerPresetResponseItem(bool isSnappable, int presetType, string brand, string family, string model, string application, int waysNum, string description, 
            string indexName, string name, string snapInfos, bool locked, string hash)
            : base(isSnappable, presetType, brand, family, model, application, waysNum, description)
        {            
            IndexName = indexName;
            Name = name;
            SnapInfos = snapInfos;
            Locked = locked;
            Hash = hash;
        }
    }
}
