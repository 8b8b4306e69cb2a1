/*
 * Vendor model entry at offset 0x200 of the main base area with Size 0x1E; VendorStringAddresses
 * starts at the same offset.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;



namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class VendorModelAddresses : MainBaseArea
    {
        private const uint VEDOR_MODEL_OFFSET = 0x00000200;

        public VendorModelAddresses() : base()
        {
            CalculateStart();
            AddressOffset = VEDOR_MODEL_OFFSET;
            Size = 0x001E;
        }
    }
}
