/*
 * Status block at offset 0x500 of the main base area with Size 0x64; InputSelectionAddresses
 * derives from it.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class StatusAddresses : MainBaseArea
    {
        private const uint STATUS_OFFSET = 0x00000500;

        public StatusAddresses() : base()
        {
            CalculateStart();
            AddressOffset = STATUS_OFFSET;
            Size = 0x64;
        }

    }
}
