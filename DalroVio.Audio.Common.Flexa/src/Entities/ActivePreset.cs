using DalroVio.Audio.Common.Flexa.Entities.Enums;

namespace DalroVio.Audio.Common.Flexa.Entities
{
    /// <summary>
    /// The preset active on a hub output path: its description and origin, the hub channels it
    /// plays (Audio), the redundancy and master values, the slots, the output path and the
    /// system and filter modes.
    /// </summary>
    public class ActivePreset
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string HubId { get; set; }
        public string SdkAppId { get; set; }
        public string SdkAppDescription { get; set; }
        public string HardwareConfiguration { get; set; }
        public string FirmwarePackageSha { get; set; }
        public string FirmwarePackageId { get; set; }
        public EntityCollection<ResponseExtendedChannel> Audio { get; }
        public int RedundancyGain { get; set; }
        public int RedundancyEqualizer { get; set; }
        public double MasterGain { get; set; }
        public bool MasterMute { get; set; }
        public Level ReferenceLevel { get; set; }
        public AudioOutputPathId OutputPathConfig { get; set; }
        public int OutputPath { get; set; }
        public SystemMode DspSystemMode { get; set; }
        public int SlotNumber { get; set; }
        public int ActiveSlotNumber { get; set; }
        public FilterModebyId FilterModeId { get; set; }

        public ActivePreset(EntityCollection<ResponseExtendedChannel> audio)
        {
            Audio = audio;
        }
    }
}
