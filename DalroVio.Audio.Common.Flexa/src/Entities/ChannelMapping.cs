namespace DalroVio.Audio.Common.Flexa.Entities
{
    /// <summary>
    /// Where one hub channel of an active preset comes from: the hub's slot (plug-in card) and
    /// port, and the device and device channel that feed it.
    /// </summary>
    public class ChannelMapping
    {
        public int Plugin { get; set; }
        public int Port { get; set; }
        public int HubChannelId { get; set; }
        public string DeviceId { get; set; }
        public string DeviceMacAddress { get; set; }
        public int DeviceChannelId { get; set; }
    }
}
