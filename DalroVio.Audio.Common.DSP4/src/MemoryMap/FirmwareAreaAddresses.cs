using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class FirmwareAreaAddresses : MainBaseArea
    {
        /// <summary>
        /// Lies 0x80000 below the one-byte aldalia address at offset 0x780000.
        /// </summary>
        private const uint FIRMWARE_OFFSET = 0x00700000;

        /// <summary>
        /// Each access covers 0x400 bytes.
        /// </summary>
        public FirmwareAreaAddresses() : base()
        {
            CalculateStart();
            AddressOffset = FIRMWARE_OFFSET;
            Size = 0x0400;
        }

    }
}
