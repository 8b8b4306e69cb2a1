/*
 * Input processing parameters at offset 0xE030 of a preset area with Size 4; the enable, gain,
 * delay and mute/polarity classes derive from it at offsets 0x00 to 0x0C.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputProcessingParametersAddresses : PresetArea
    {
        private const int INPUT_PROCESSING_PARAMETERS_OFFSET = 0xE030;

        public InputProcessingParametersAddresses(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = INPUT_PROCESSING_PARAMETERS_OFFSET;
            Size = 4;
        }


    }
}
