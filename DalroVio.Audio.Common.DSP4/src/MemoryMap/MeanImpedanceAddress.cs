
/*
 * Size 4 entry at offset 0x04 of the output impedance area, between the sample count at 0x00 and
 * the frequency array at 0x010; the channel form adds 0x2000, so channel 1 gives 0x2004.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class MeanImpedanceAddress : OutputImpedanceArea
    {
        private const uint MEAN_IMPEDANCE_OFFSET = 0x04;

        public MeanImpedanceAddress() : base()
        {
            CalculateStart();
            AddressOffset = MEAN_IMPEDANCE_OFFSET;
            Size = 0x4;
        }

        public MeanImpedanceAddress(byte channel) : base()
        {
            CalculateStart();
            AddressOffset = MEAN_IMPEDANCE_OFFSET + (uint)(channel * 0x2000);
            Size = 0x4;
        }
    }
}
