using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Internal Gain.
    /// </summary>
    public class GetChannelInternalGainCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads the internal gain parameter of a channel.
        /// </summary>
        public GetChannelInternalGainCommand()
            : base(IPALParameters.Channel.InternalGain)
        {
        }
    }
}
