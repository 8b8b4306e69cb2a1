using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel hold time of noise gate.
    /// </summary>
    public class GetChannelGateHoldTimeCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads how long the noise gate stays held.
        /// </summary>
        public GetChannelGateHoldTimeCommand()
            : base(IPALParameters.Channel.GateHoldTime)
        {
        }
    }
}
