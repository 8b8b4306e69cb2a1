/*
 * Addresses the 4-byte field at offset 8 of the LitemodSoa block, between the fields at 4 and 12.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class TmaxLitemodSoaAddresses : LitemodSoaAreaAddresses
    {
        private const int OFFSET = 8;
        public TmaxLitemodSoaAddresses()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 4;
        }
    }
}
