
/*
 * Input EQ struct at offset 0x10 of the input channel struct with Size 0x20, covering 0x10 up to
 * 0x30.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputEqStructAddresses : InputChannelStruct
    {
        private const int INPUT_EQ_STRUCT_OFFSET = 0x10;

        public InputEqStructAddresses() : base()
        {
            CalculateStart();
            AddressOffset = INPUT_EQ_STRUCT_OFFSET;
            Size = 0x20;

        }

    }

}
