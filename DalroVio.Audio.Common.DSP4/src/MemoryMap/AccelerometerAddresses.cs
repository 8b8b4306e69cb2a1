/*
 * Places the accelerometer block at offset 0x20200 of the main base area with Size 0x14; the
 * constructor calls CalculateStart before setting both values.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class AccelerometerAddresses : MainBaseArea
    {
        private const uint ACCELEROMETER_OFFSET = 0x00020200;

        public AccelerometerAddresses() : base()
        {
            CalculateStart();
            AddressOffset = ACCELEROMETER_OFFSET;
            Size = 0x14;
        }
        
    }
}
