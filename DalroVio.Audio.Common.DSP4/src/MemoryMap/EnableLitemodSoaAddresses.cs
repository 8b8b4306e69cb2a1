/*
 * Addresses the first 4-byte field, at offset 0, of the LitemodSoa block, directly before the
 * field at offset 4.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class EnableLitemodSoaAddresses : LitemodSoaAreaAddresses
    {
        private const int ENABLE_OFFSET = 0;

        public EnableLitemodSoaAddresses()
        {
            CalculateStart();
            AddressOffset = ENABLE_OFFSET;
            Size = 4;
        }
    }
}
