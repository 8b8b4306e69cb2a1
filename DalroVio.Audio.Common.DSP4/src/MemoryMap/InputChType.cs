/*
 * Addresses the 2-byte field at offset 2 of one equalizer record, between the enabled flag and the
 * layer field.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputChType : InputEqualizerStruct
    {
        private const int INPUT_TYPE_OFFSET = 2;
        public InputChType(uint id)
            : base(id)
        {
            CalculateStart();
            AddressOffset = INPUT_TYPE_OFFSET;
            Size = 2;
        }

    }
}
