/*
 * Addresses the 4-byte field at offset 4 of the LitemodSoa block, directly after the enable field.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class TlimitLitemodSoaAddresses : LitemodSoaAreaAddresses
    {
        private const int OFFSET = 4;
        public TlimitLitemodSoaAddresses()
        {
            CalculateStart();
            AddressOffset = OFFSET;
            Size = 4;
        }
    }
}
