using DalroVio.Audio.Common.Flexa.Configs;

namespace DalroVio.Audio.Common.Flexa.Entities
{
    /// <summary>
    /// One hub channel of an active preset: its gain and mute and where it is mapped, read with
    /// the hub's channel mapper and the device's network-audio channel map.
    /// </summary>
    public class ResponseExtendedChannel
    {
        public HubChannelMapper ChannelMapper { get; }
        public DanteDeviceChannelMap DeviceChannelMap { get; }
        public int Gain { get; set; }
        public bool Mute { get; set; }
        public ChannelMapping Mapping { get; } = new ChannelMapping();

        public ResponseExtendedChannel(HubChannelMapper channelMapper, DanteDeviceChannelMap deviceChannelMap)
        {
            ChannelMapper = channelMapper;
            DeviceChannelMap = deviceChannelMap;
        }
    }
}
