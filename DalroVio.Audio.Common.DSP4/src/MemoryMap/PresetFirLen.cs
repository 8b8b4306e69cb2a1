/*
 * FIR length entry at offset 0x04 of a preset's FIR struct, which sits at 0xB000, with Size 4.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class PresetFirLen : FirStruct
    {
        private const uint FIR_LEN_OFFSET = 0x04;

        public PresetFirLen(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = FIR_LEN_OFFSET;
            Size = 0x04;
        }
    }
}
