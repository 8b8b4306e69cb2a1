/*
 * Addresses a 4-byte value in one equalizer record at 12 + sloveId × 12, passed through
 * CalculateStart; sloveId 1 gives 24.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class GainShelving : InputEqualizerStruct
    {
        private const int SLOVE_OFFSET = 12;
        public GainShelving(uint sloveId, uint eqId)
            : base(eqId)
        {
            uint metricId = SLOVE_OFFSET + sloveId * 12;
            CalculateStart(metricId);
            AddressOffset = 0x0;
            Size = 4;
        }
    }
}
