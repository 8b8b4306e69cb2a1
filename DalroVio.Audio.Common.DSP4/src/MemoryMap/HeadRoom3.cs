/*
 * Meter at offset 0xA0 of the meters area with Size 4, ending at 0xA4, which is the meters area
 * Size.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class HeadRoom3 : MetersArea
    {
        private const int HeadRoom3_OFFSET = 0xA0;

        public HeadRoom3() : base()
        {
            CalculateStart();
            AddressOffset = HeadRoom3_OFFSET;
            Size = 4;
        }
    }
}
