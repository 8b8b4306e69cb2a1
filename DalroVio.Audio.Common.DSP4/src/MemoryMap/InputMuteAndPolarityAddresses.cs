/*
 * Mute and polarity entry at offset 0x0C of a preset's input processing parameters with Size 4,
 * directly after the delay entry at 0x08.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputMuteAndPolarityAddresses : InputProcessingParametersAddresses
    {
        private const int INPUT_MUTE_POLARITY_OFFSET = 0x0C;

        public InputMuteAndPolarityAddresses(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = INPUT_MUTE_POLARITY_OFFSET;
            Size = 4;
        }


    }
}
