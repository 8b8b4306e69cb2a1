/*
 * Addresses the 4-byte field at offset 16 of the LitemodSoa block, between the fields at 12 and
 * 20.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class CurrentLimitThLitemodSoaAddresses : LitemodSoaAreaAddresses
    {
        private const int OFFSET = 16;
        public CurrentLimitThLitemodSoaAddresses()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 4;
        }
    }
}
