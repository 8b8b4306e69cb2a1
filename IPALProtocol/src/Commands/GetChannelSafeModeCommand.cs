using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Safe Mode.
    /// </summary>
    public class GetChannelSafeModeCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads whether safe mode is active on a channel.
        /// </summary>
        public GetChannelSafeModeCommand()
            : base(IPALParameters.Channel.SafeMode)
        {
        }
    }
}
