using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel threshold of noise gate.
    /// </summary>
    public class GetChannelGateThresholdCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads the level at which the noise gate opens.
        /// </summary>
        public GetChannelGateThresholdCommand()
            : base(IPALParameters.Channel.GateThreshold)
        {
        }
    }
}
