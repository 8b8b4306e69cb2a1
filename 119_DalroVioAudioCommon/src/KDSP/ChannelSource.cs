using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// Combo box options for channel sources.
    /// </summary>
    public enum ChannelSource : short
    {
        /// <summary>
        /// Values 0 to 3 match the ChannelSource common parameter.
        /// </summary>
        [Description("Stereo")]
        Stereo = 0,
        [Description("Channel 1")]
        Channel1 = 1,
        [Description("Channel 2")]
        Channel2 = 2,
        [Description("Mono Mix")]
        MonoMix = 3,
    }
}
