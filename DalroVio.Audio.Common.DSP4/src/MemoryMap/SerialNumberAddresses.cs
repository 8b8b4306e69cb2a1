/*
 * Serial number entry at offset 0x100 of the main base area with Size 0x10, after the discovery
 * string at offset 0.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;


namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class SerialNumberAddresses : MainBaseArea
    {
        private const uint SERIAL_NUMBER_OFFSET = 0x00000100;

        public SerialNumberAddresses() : base()
        {
            CalculateStart();
            AddressOffset = SERIAL_NUMBER_OFFSET;
            Size = 0x0010;
        }
    }
}
