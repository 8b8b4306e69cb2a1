
/*
 * Count entry at offset 0x00 of each channel's 0x2000-wide block in the output impedance area with
 * Size 4; channel 1 gives offset 0x2000, and channel 3 gives 0x6000.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class LiveImpedanceNmbOfSamplesAddresses : OutputImpedanceArea
    {
        private const uint NMB_OF_SAMPLES_OFFSET = 0x00;

        public LiveImpedanceNmbOfSamplesAddresses() : base()
        {
            CalculateStart();
            AddressOffset = NMB_OF_SAMPLES_OFFSET;
            Size = 0x4;
        }

        public LiveImpedanceNmbOfSamplesAddresses(byte channel) : base()
        {
            CalculateStart();
            AddressOffset = NMB_OF_SAMPLES_OFFSET + (uint)(channel * 0x2000);
            Size = 0x4;
        }
    }
}
