/*
 * Discovery string at offset 0 of the main base area with Size 0x28, below the serial number block
 * at 0x100.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class DiscoveryStringAddresses : MainBaseArea
    {
        private const uint DISCOVERY_STRING_OFFSET = 0x00000000;

        public DiscoveryStringAddresses() : base()
        {
            CalculateStart();
            AddressOffset = DISCOVERY_STRING_OFFSET;
            Size = 0x28;
        }
    }
}
