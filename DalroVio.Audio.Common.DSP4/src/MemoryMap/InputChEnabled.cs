/*
 * Addresses the 2-byte field at offset 0 of one equalizer record, followed by the 2-byte type
 * field at offset 2.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputChEnabled : InputEqualizerStruct
    {
        private const int INPUT_ENABLED_OFFSET = 0;
        public InputChEnabled(uint id)
            : base(id)
        {
            CalculateStart();
            AddressOffset = INPUT_ENABLED_OFFSET;
            Size = 2;
        }
    }
}
