/*
 * Addresses the 4-byte field at offset 4 of one equalizer record, after the 2-byte enabled and
 * type fields.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class FilterLayerFieldAddresses : InputEqualizerStruct
    {
        private const int LAYER_OFFSET = 4;
        public FilterLayerFieldAddresses(uint id)
            : base(id)
        {
            CalculateStart();
            AddressOffset = LAYER_OFFSET;
            Size = 4;
        }
    }
}
