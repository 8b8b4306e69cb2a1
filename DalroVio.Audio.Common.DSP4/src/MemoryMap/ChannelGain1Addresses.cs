/*
 * First gain word of an output channel, at offset 0x400 with Size 4; ChannelGainAreaAddresses
 * covers it together with ChannelGain2Addresses.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelGain1Addresses : OutputChannelStruct
    {
        private const int OUTPUT_GAIN_OFFSET = 0x0400;

        public ChannelGain1Addresses(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = OUTPUT_GAIN_OFFSET;
            Size = 4;
        }

    }
}
