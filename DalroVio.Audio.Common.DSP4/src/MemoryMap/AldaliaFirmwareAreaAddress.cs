/*
 * Marks a Size 1 address at offset 0x780000 of the main base area; the constructor runs
 * CalculateStart first, then overwrites the offset and Size.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class AldaliaFirmwareAreaAddress : MainBaseArea
    {
        private const uint ALDALIA_FIRMWARE_OFFSET = 0x00780000;

        public AldaliaFirmwareAreaAddress() : base()
        {
            CalculateStart();
            AddressOffset = ALDALIA_FIRMWARE_OFFSET;
            Size = 0x0001;
        }

    }
}
