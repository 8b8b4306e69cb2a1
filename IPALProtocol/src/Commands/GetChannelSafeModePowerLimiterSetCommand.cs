using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Safe Mode Power Limiter Set.
    /// </summary>
    public class GetChannelSafeModePowerLimiterSetCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads which power limiter set safe mode uses.
        /// </summary>
        public GetChannelSafeModePowerLimiterSetCommand()
            : base(IPALParameters.Channel.SafeModePowerLimiterSet)
        {
        }
    }
}
