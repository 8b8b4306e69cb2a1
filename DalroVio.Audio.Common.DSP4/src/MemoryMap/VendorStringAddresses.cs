/*
 * Vendor string at offset 0x200 of the main base area with Size 0x28, covering the 0x1E range of
 * VendorModelAddresses.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class VendorStringAddresses : MainBaseArea
    {
        private const uint OFFSET = 0x00000200;

        public VendorStringAddresses() : base()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 0x28;
            
        }

        

    }
}
