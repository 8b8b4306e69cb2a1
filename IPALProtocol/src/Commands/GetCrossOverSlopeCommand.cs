using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel CrossOver Slope.
    /// </summary>
    public class GetCrossOverSlopeCommand : GetDSPParamCrossoverFilterCommand
    {
        /// <summary>
        /// Index and channel select which crossover filter's Slope parameter is read.
        /// </summary>
        public GetCrossOverSlopeCommand(byte index, IPALParameters.FilterChannels channel)
            : base(index, channel, IPALParameters.CrossOverFilter.Slope)
        {
        }
    }
}
