/*
 * Meter at offset 0x9C of the meters area with Size 4, between HeadRoom1 and HeadRoom3.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class HeadRoom2 : MetersArea
    {
        private const int HeadRoom2_OFFSET = 0x9C;

        public HeadRoom2() : base()
        {
            CalculateStart();
            AddressOffset = HeadRoom2_OFFSET;
            Size = 4;
        }


    }

}
