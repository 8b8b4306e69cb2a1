/*
 * Delay entry at offset 0x08 of a preset's input processing parameters with Size 4, between gain
 * (0x04) and mute/polarity (0x0C).
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputDelayAddresses : InputProcessingParametersAddresses
    {
        private const int INPUT_DELAY = 0x08;

        public InputDelayAddresses(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = INPUT_DELAY;
            Size = 0x4;
        }

    }
}
