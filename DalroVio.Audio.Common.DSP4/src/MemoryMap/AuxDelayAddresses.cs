
/*
 * Size 4 entry at offset 0x0C of the input channel struct; InputAuxDelay maps the same offset and
 * Size.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class AuxDelayAddresses : InputChannelStruct
    {
        private const int AUX_DELAY_OFFSET = 0x0C;

        public AuxDelayAddresses() : base()
        {
            CalculateStart();
            AddressOffset = AUX_DELAY_OFFSET;
            Size = 0x4;
        }
    }
}
