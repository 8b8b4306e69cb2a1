using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Energy Save Threshold.
    /// </summary>
    public class GetChannelEnergySaveThresholdCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads the signal threshold used for energy saving.
        /// </summary>
        public GetChannelEnergySaveThresholdCommand()
            : base(IPALParameters.Channel.EnergySaveThreshold)
        {
        }
    }
}
