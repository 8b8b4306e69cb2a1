/*
 * Network parameters at offset 0x1000 of the main base area with Size 0x10, ending at 0x1010,
 * ahead of the MAC address at 0x1100.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class NetworkParametersAddresses : MainBaseArea
    {
        private const uint NETWORK_PARAMETERS_OFFSET = 0x00001000;

        public NetworkParametersAddresses() : base()
        {
            CalculateStart();
            AddressOffset = NETWORK_PARAMETERS_OFFSET;
            Size = 0x0010;
        }
    }
}
