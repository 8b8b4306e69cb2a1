
/*
 * Preset-level FIR struct at offset 0xB000 of the preset area with Size 8; PresetFirLen and
 * PresetTapsVectorAddresses derive from it.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class FirStruct : PresetArea
    {
        private const uint FIR_STRUCT_OFFSET = 0xB000;

        public FirStruct(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = FIR_STRUCT_OFFSET;
            Size = 0x08;
        }
    }
}
