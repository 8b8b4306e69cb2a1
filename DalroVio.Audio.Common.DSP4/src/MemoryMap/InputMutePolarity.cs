/*
 * Mute and polarity entry at offset 0x2018 of the input channel struct with Size 4, after
 * InputDelay at 0x2014.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputMutePolarity : InputChannelStruct
    {
        private const int INPUT_MUTE_POLARITY_OFFSET = 0x2018;

        public InputMutePolarity() : base()
        {
            CalculateStart();
            AddressOffset = INPUT_MUTE_POLARITY_OFFSET;
            Size = 0x4;
        }


    }
}
