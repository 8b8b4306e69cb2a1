/*
 * Size 4 entry at offset 0x0C of the input channel struct, the same offset as AuxDelayAddresses.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputAuxDelay : InputChannelStruct
    {
        private const int OFFSET = 0x0C;

        public InputAuxDelay() : base()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 0x4;
        }


    }
}
