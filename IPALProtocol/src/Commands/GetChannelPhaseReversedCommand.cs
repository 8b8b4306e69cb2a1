using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Phase Reverse.
    /// </summary>
    public class GetChannelPhaseReversedCommand : GetDSPParamChannelCommand
    {
        /// <summary>
        /// Reads whether the channel's phase is reversed.
        /// </summary>
        public GetChannelPhaseReversedCommand()
            : base(IPALParameters.Channel.PhaseReversed)
        {
        }
    }
}
