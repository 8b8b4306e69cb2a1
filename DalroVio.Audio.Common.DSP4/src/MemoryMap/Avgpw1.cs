/*
 * Meter at offset 0x78 of the meters area with Size 4, between Avgpw0 and Avgpw2.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Avgpw1 : MetersArea
    {
        private const int AVG_PW1_OFFSET = 0x78;

        public Avgpw1() : base()
        {
            CalculateStart();
            AddressOffset = AVG_PW1_OFFSET;
            Size = 4;
        }


    }

}
