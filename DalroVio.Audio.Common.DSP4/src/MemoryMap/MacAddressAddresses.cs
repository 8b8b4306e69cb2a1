/*
 * MAC address entry at offset 0x1100 of the main base area with Size 6, after the network
 * parameters at 0x1000.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class MacAddressAddresses : MainBaseArea
    {
        private const uint MAC_ADDRESS_OFFSET = 0x00001100;

        public MacAddressAddresses() : base()
        {
            CalculateStart();
            AddressOffset = MAC_ADDRESS_OFFSET;
            Size = 0x06;
        }
    }
}
