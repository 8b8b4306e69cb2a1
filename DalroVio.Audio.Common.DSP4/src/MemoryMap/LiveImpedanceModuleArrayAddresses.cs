
/*
 * Impedance module array at offset 0x410, which is 0x400 after the frequency array, so 256
 * four-wide samples fit between them.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class LiveImpedanceModuleArrayAddresses : OutputImpedanceArea
    {
        private const uint MODULE_IMPEDANCE_OFFSET = 0x410;

        public LiveImpedanceModuleArrayAddresses() : base()
        {
            CalculateStart();
            AddressOffset = MODULE_IMPEDANCE_OFFSET;
        }

        public LiveImpedanceModuleArrayAddresses(byte channel, uint samples) : base()
        {
            CalculateStart();
            // Channel 2 adds 0x4000, giving offset 0x4410; the ushort cast keeps only the low 16
            // bits of 4 times samples.
            AddressOffset = MODULE_IMPEDANCE_OFFSET + (uint)(channel * 0x2000);
            Size = (ushort)(0x4 * samples);
        }
    }
}
