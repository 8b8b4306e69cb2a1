using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel CrossOver Align.
    /// </summary>
    public class GetCrossOverAlignCommand : GetDSPParamCrossoverFilterCommand
    {
        /// <summary>
        /// Index and channel select which crossover filter's Align parameter is read.
        /// </summary>
        public GetCrossOverAlignCommand(byte index, IPALParameters.FilterChannels channel)
            : base(index, channel, IPALParameters.CrossOverFilter.Align)
        {
        }
    }
}
