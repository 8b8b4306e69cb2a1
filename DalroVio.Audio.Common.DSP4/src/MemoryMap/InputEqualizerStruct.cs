
/*
 * Equalizer struct of Size 0x20 chosen by eqId: eqId times 0x20 is passed to CalculateStart and
 * the offset is reset to 0, so eqId 3 passes 0x60.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputEqualizerStruct : InputEqStructAddresses
    {
        private const int INPUT_EQ_OFFSET = 0x0;
        private const int INPUT_EQ_SIZE = 0x20;

        public InputEqualizerStruct(uint eqId) : base()
        {
            var channelId = eqId * INPUT_EQ_SIZE;

            CalculateStart(channelId);
            AddressOffset = 0x0;
            Size = INPUT_EQ_SIZE;
        }

    }
}
