/*
 * Attenuation entry at offset 0xE000 of a preset area with Size 4, below the system parameters at
 * 0xE010.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class OutputAttenuation : PresetArea
    {
        private const uint OUTPUT_ATTENUATION_OFFSET = 0xE000;


        public OutputAttenuation(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = OUTPUT_ATTENUATION_OFFSET;
            Size = 0x04;
        }
    }
}
