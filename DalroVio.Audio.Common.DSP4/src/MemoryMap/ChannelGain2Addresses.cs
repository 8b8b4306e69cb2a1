/*
 * Second gain word of an output channel, at offset 0x404 with Size 4, the upper half of the Size 8
 * gain area at 0x400.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelGain2Addresses : OutputChannelStruct
    {
        private const int OUTPUT_GAIN_OFFSET = 0x0404;
        public ChannelGain2Addresses(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = OUTPUT_GAIN_OFFSET;
            Size = 4;
        }
    }
}
