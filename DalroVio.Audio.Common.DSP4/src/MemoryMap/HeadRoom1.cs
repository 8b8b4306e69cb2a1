/*
 * Meter at offset 0x98 of the meters area with Size 4, between HeadRoom0 and HeadRoom2.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class HeadRoom1 : MetersArea
    {
        private const int HeadRoom1_OFFSET = 0x98;

        public HeadRoom1() : base()
        {
            CalculateStart();
            AddressOffset = HeadRoom1_OFFSET;
            Size = 4;
        }


    }

}
