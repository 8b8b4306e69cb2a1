
/*
 * Enable flag at offset 0x00 of a preset's input processing parameters with Size 4; gain, delay
 * and mute/polarity follow in steps of 4.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class EnableInputProcessing : InputProcessingParametersAddresses
    {
        private const uint ENABLE_INPUT_OFFSET = 0x00;

        public EnableInputProcessing(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = ENABLE_INPUT_OFFSET;
            Size = 0x04;
        }

                
    }

}
