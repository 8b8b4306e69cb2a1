using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel CrossOver Enabled.
    /// </summary>
    public class GetCrossOverEnabledCommand : GetDSPParamCrossoverFilterCommand
    {
        /// <summary>
        /// Index and channel select which crossover filter's Enabled flag is read.
        /// </summary>
        public GetCrossOverEnabledCommand(byte index, IPALParameters.FilterChannels channel)
            : base(index, channel, IPALParameters.CrossOverFilter.Enabled)
        {
        }
    }
}
