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

        // Another version's names of the four sources above, as DalroVio.Audio.Models.KSeries.UI's
        // ChannelSourceToVisibilityMultiConverter reads them.
        AES3_Channel1 = Channel1,
        AES3_Channel2 = Channel2,
        AES3_StreamChannel = Stereo,
        AES3_MonoMix = MonoMix,
    }
}
