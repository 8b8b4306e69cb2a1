
/*
 * Frequency array at offset 0x010 of the output impedance area; the parameterless form leaves Size
 * as the base constructors set it.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class LiveImpedanceFrequencyArrayAddresses : OutputImpedanceArea
    {
        private const uint FREQUENCY_OFFSET = 0x010;

        public LiveImpedanceFrequencyArrayAddresses() : base()
        {
            CalculateStart();
            AddressOffset = FREQUENCY_OFFSET;
        }

        public LiveImpedanceFrequencyArrayAddresses(byte channel, uint samples) : base()
        {
            CalculateStart();
            // Channels are 0x2000 apart: channel 1 with 256 samples gives offset 0x2010 and Size
            // 0x400, reaching that channel's module array at 0x2410.
            AddressOffset = FREQUENCY_OFFSET + (uint)(channel * 0x2000);
            Size = (ushort)(0x4 * samples);
        }
    }
}
