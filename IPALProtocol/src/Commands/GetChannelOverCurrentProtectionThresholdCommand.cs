using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Over Current Protection Threshold.
    /// </summary>
    public class GetChannelOverCurrentProtectionThresholdCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads the current level at which over-current protection trips.
        /// </summary>
        public GetChannelOverCurrentProtectionThresholdCommand()
            : base(IPALParameters.Channel.OverCurrentProtectionThreshold)
        {
        }
    }
}
