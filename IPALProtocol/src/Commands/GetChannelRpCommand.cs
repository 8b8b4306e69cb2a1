using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Rp Resistance.
    /// </summary>
    public class GetChannelRpCommand : GetDSPParamChannelCommand 
    {
        /// <summary>
        /// Reads the Rp resistance parameter of a channel.
        /// </summary>
        public GetChannelRpCommand()
            : base(IPALParameters.Channel.Rp)
        {
        }
    }
}
