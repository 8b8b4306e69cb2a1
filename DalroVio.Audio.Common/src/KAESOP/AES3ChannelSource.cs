using System.ComponentModel;

namespace DalroVio.Audio.Common.KAESOP
{
    public enum AES3ChannelSource
    {
        /// <summary>
        /// Values are implicit from 0, so the member order fixes the stored values.
        /// </summary>
        [Description("Channel 1 (left)")]
        Left = 0,
        [Description("Channel 2 (right)")]
        Right,
        [Description("Stereo")]
        Stereo,

        // Another version's names of the three sources above, as DalroVio.Audio.Models.KSeries.UI's
        // ChannelSourceToVisibilityMultiConverter reads them.
        Channel1 = Left,
        Channel2 = Right,
        StreamChannel = Stereo
    }
}
