using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel Delay.
    /// </summary>
    public class GetChannelDelayCommand : GetDSPParamChannelCommand  
    {
        /// <summary>
        /// Reads the channel delay parameter.
        /// </summary>
        public GetChannelDelayCommand() :
            base(IPALParameters.Channel.Delay)
        {
        }
    }
}
