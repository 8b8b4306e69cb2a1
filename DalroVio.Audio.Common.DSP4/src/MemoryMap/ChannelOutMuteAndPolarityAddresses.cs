/*
 * Mute and polarity entry at offset 0x40C of the output channel struct with Size 4, between the
 * delay (0x408) and the apparent impedance (0x410).
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelOutMuteAndPolarityAddresses : OutputChannelStruct
    {
        private const int INPUT_MUTE_POLARITY_OFFSET = 0x040C;

        public ChannelOutMuteAndPolarityAddresses(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = INPUT_MUTE_POLARITY_OFFSET;
            Size = 0x04;
        }
    }
}
