

/*
 * One portion of a preset's FIR taps: the offset is 0x28 plus portionNumber times 0x200, so
 * portion 1 gives 0x228, and Size is tapsCount times 4.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class PresetTapsVectorAddresses : FirStruct
    {
        private const int tapSize = 4;
        private const uint FIR_DEFINITION_OFFSET = 0x28;

        public PresetTapsVectorAddresses(PresetNumberEnum presetAreaId, uint portionNumber, int tapsCount) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = FIR_DEFINITION_OFFSET + portionNumber * 0x200;
            Size = (ushort)(tapsCount * tapSize);
        }
        /// <summary>
        /// Without tapsCount no Size is set, so the value left by the base constructors stands.
        /// </summary>
        public PresetTapsVectorAddresses(PresetNumberEnum presetAreaId, uint portionNumber) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = FIR_DEFINITION_OFFSET + portionNumber * 0x200;
        }
    }
}
