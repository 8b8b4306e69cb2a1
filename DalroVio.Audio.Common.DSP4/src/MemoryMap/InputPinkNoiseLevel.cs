/*
 * Level entry at offset 0x04 of the input channel struct with Size 4, after the pink noise enable.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputPinkNoiseLevel : InputChannelStruct
    {
        private const int OFFSET = 0x04;

        public InputPinkNoiseLevel() : base()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 0x4;
        }


    }
}
