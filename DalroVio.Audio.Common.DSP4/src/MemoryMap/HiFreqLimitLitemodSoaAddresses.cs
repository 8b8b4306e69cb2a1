/*
 * Addresses the 4-byte field at offset 20 of the LitemodSoa block, directly after the field at
 * offset 16.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class HiFreqLimitLitemodSoaAddresses : LitemodSoaAreaAddresses
    {
        private const int OFFSET = 20;
        public HiFreqLimitLitemodSoaAddresses()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 4;
        }
    }
}
