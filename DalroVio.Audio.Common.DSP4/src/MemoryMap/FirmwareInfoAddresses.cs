/*
 * Firmware info block at offset 0x300 of the main base area with Size 0xA0, so it ends at 0x3A0.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class FirmwareInfoAddresses : MainBaseArea
    {
        private const uint FIRMWARE_INFO_OFFSET = 0x00000300;

        public FirmwareInfoAddresses() : base()
        {
            CalculateStart();
            AddressOffset = FIRMWARE_INFO_OFFSET;
            Size = 0xA0;
        }

    }
}
