using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get the channel CrossOver Frenquecny.
    /// </summary>
    public class GetCrossOverFrequencyCommand : GetDSPParamCrossoverFilterCommand
    {
        /// <summary>
        /// Index and channel select which crossover filter's frequency is read from the device.
        /// </summary>
        public GetCrossOverFrequencyCommand(byte index, IPALParameters.FilterChannels channel)

            : base(index, channel, IPALParameters.CrossOverFilter.Frequency)
        {
        }
    }
}
