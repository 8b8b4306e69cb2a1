using DalroVio.Entities.Attributes;

namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// How many channels a source carries; each value states its channel limits.
    /// </summary>
    public enum SourceChannelsTypeEnum
    {
        [ChannelTypeConstraints(1, 1)]
        Mono,

        [ChannelTypeConstraints(2, 2)]
        Stereo,

        [ChannelTypeConstraints(1, 64)]
        MultiChannel,
        [ChannelTypeConstraints(1, 1)]
        Mono1Ch,
        [ChannelTypeConstraints(2, 2)]
        MonoL_MonoRSumL,
        [ChannelTypeConstraints(1, 64)]
        MultichannelMaxCh,
        [ChannelTypeConstraints(1, 64)]
        MultichannelProcessed,
        [ChannelTypeConstraints(1, 64)]
        MultichannelSpecify,
        [ChannelTypeConstraints(2, 2)]
        Stereo2Ch,

        // Kinds the installation-system configuration names (values and limits not given by the sources; limits of the
        // sibling kind: a matrix and an N-channel source as MultiChannel, MonoS as Mono).
        [ChannelTypeConstraints(1, 64)]
        Matrix,

        [ChannelTypeConstraints(1, 64)]
        NSource,

        [ChannelTypeConstraints(1, 1)]
        MonoS,
        // Kinds the workspace's source panel names (values not given by the sources; limits of MultiChannel).
        [ChannelTypeConstraints(1, 64)]
        MultichannelNetwork,
        [ChannelTypeConstraints(1, 64)]
        Custom,
        // The workspace's name for MultiChannel.
        MultiCh = MultiChannel,

        // DalroVio.Audio.Models.Windows.Converters's channel label converter: a stereo source (value not given by the sources; Stereo's limits).
        [ChannelTypeConstraints(2, 2)]
        StereoPhase
    }

}
