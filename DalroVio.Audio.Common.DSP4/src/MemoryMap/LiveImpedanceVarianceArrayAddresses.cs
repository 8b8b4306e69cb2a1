
/*
 * Variance array at offset 0xC10, the last of four arrays spaced 0x400 apart; the channel form
 * adds 0x2000 per channel and sets Size to 4 times samples, so 256 samples give 0x400.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class LiveImpedanceVarianceArrayAddresses : OutputImpedanceArea
    {
        private const uint VARIANCE_IMPEDANCE_OFFSET = 0xC10;

        public LiveImpedanceVarianceArrayAddresses() : base()
        {
            CalculateStart();
            AddressOffset = VARIANCE_IMPEDANCE_OFFSET;
        }

        public LiveImpedanceVarianceArrayAddresses(byte channel, uint samples) : base()
        {
            CalculateStart();
            AddressOffset = VARIANCE_IMPEDANCE_OFFSET + (uint)(channel * 0x2000);
            Size = (ushort)(0x4 * samples);
        }
    }
}
