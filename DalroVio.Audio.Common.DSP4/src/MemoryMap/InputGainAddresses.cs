/*
 * Gain entry at offset 0x04 of a preset's input processing parameters with Size 4, after the
 * enable flag at 0x00.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputGainAddresses : InputProcessingParametersAddresses
    {
        private const int INPUT_GAIN_OFFSET = 0x04;

        public InputGainAddresses(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = INPUT_GAIN_OFFSET;
            Size = 4;
        }
    }
}
