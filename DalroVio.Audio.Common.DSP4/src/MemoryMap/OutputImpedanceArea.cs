
/*
 * Output impedance base at 0x04803000; the channel constructor moves the start by 0x2000 per
 * channel, so channel 2 starts at 0x04807000 and Size is 4.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class OutputImpedanceArea : MemoryArea
    {
        private const uint OUTPUT_IMPEDANCE_START = 0x04803000;

        public OutputImpedanceArea() : base (0, 0, 0)
        {
            StartAddress = OUTPUT_IMPEDANCE_START;
            AddressOffset = 0;
        }

        public OutputImpedanceArea(uint channel):base(0, 0, 0)
        {
            StartAddress = OUTPUT_IMPEDANCE_START + (0x2000 * channel);
            AddressOffset = 0;
            Size = 0x4;
        }
    }
}
