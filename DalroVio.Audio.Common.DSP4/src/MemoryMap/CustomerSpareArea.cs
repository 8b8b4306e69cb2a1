/*
 * Addresses a block at offset 0x3F9C whose length is read from the static Area_Size at
 * construction, so changing it only affects later instances.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class CustomerSpareArea : UserSpareArea
    {
        private const int CUSTOMER_AREA_OFFSET = 0x3F9C;

        public static ushort Area_Size = 100;

        public CustomerSpareArea() : base()
        {
            CalculateStart();
            AddressOffset = CUSTOMER_AREA_OFFSET;
            Size = Area_Size;
        }
    }
}
