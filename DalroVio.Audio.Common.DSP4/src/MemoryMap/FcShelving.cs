/*
 * Addresses a 4-byte value in one equalizer record at 8 + sloveId × 12, passed through
 * CalculateStart; sloveId 2 gives 32.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class FcShelving : InputEqualizerStruct
    {
        private const int SLOVE_OFFSET = 8;
        public FcShelving(uint sloveId, uint eqId)
            : base(eqId)
        {
            uint metricId = SLOVE_OFFSET + sloveId * 12;
            CalculateStart(metricId);
            AddressOffset = 0x0;
            Size = 4;
        }
    }
}
