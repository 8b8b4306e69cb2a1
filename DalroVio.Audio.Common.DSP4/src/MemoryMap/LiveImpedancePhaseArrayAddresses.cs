
/*
 * Phase array at offset 0x810 of the output impedance area; the channel form adds 0x2000 per
 * channel, so channel 1 gives 0x2810, and sets Size to 4 times samples.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class LiveImpedancePhaseArrayAddresses : OutputImpedanceArea
    {
        private const uint PHASE_IMPEDANCE_OFFSET = 0x810;

        public LiveImpedancePhaseArrayAddresses() : base()
        {
            CalculateStart();
            AddressOffset = PHASE_IMPEDANCE_OFFSET;
        }

        public LiveImpedancePhaseArrayAddresses(byte channel, uint samples) : base()
        {
            CalculateStart();
            AddressOffset = PHASE_IMPEDANCE_OFFSET + (uint)(channel * 0x2000);
            Size = (ushort)(0x4 * samples);
        }
    }
}
