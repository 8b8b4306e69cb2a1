using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Mode.
    /// </summary>
    public class GetChannelModeCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads the current operating mode of a channel.
        /// </summary>
        public GetChannelModeCommand()
            : base(IPALParameters.Channel.Mode)
        {
        }
    }
}
