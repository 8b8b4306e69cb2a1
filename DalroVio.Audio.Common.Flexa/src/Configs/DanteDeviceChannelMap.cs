using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Configs
{
    /// <summary>
    /// A device's network-audio channels: the label of each device channel.
    /// </summary>
    public class DanteDeviceChannelMap
    {
        public Dictionary<int, string> Labels { get; } = new Dictionary<int, string>();
    }
}
