/*
 * Meter at offset 0x7C of the meters area with Size 4, between Avgpw1 and Avgpw3.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Avgpw2 : MetersArea
    {
        private const int AVG_PW2_OFFSET = 0x7C;

        public Avgpw2() : base()
        {
            CalculateStart();
            AddressOffset = AVG_PW2_OFFSET;
            Size = 4;
        }


    }

}
