/*
 * Delay entry at offset 0x2014 of the input channel struct with Size 4, between InputGain and
 * InputMutePolarity.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputDelay : InputChannelStruct
    {
        private const int INPUT_DELAY_OFFSET = 0x2014;

        public InputDelay() : base()
        {
            CalculateStart();
            AddressOffset = INPUT_DELAY_OFFSET;
            Size = 0x4;
        }


    }
}
