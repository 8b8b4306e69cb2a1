/*
 * Addresses the 4-byte field at offset 12 of the LitemodSoa block, between the fields at 8 and 16.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ClipThLitemodSoaAddresses : LitemodSoaAreaAddresses
    {
        private const int OFFSET = 12;

        public ClipThLitemodSoaAddresses()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 4;
        }
    }
}
