/*
 * Enable entry at offset 0x00 of the input channel struct with Size 4, ahead of the pink noise
 * level at 0x04.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputPinkNoiseEnable : InputChannelStruct
    {
        private const int OFFSET = 0x00;

        public InputPinkNoiseEnable() : base()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 0x4;
        }


    }
}
