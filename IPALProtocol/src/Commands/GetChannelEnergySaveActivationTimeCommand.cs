using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Energy Save Activation Time.
    /// </summary>
    public class GetChannelEnergySaveActivationTimeCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads how long it takes for energy saving to switch on.
        /// </summary>
        public GetChannelEnergySaveActivationTimeCommand()
            : base(IPALParameters.Channel.EnergySaveActivationTime)
        {
        }
    }
}
