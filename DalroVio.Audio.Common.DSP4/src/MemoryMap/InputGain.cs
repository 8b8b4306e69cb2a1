/*
 * Gain entry at offset 0x2010 of the input channel struct with Size 4, followed by InputDelay at
 * 0x2014.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputGain : InputChannelStruct
    {
        private const int INPUT_GAIN_OFFSET = 0x2010;

        public InputGain() : base()
        {
            CalculateStart();
            AddressOffset = INPUT_GAIN_OFFSET;
            Size = 0x4;
        }



    }
}
