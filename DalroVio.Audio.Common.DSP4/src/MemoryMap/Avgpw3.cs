/*
 * Meter at offset 0x80 of the meters area with Size 4; Pkpw0 follows at 0x84.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Avgpw3 : MetersArea
    {
        private const int AVG_PW3_OFFSET = 0x80;

        public Avgpw3() : base()
        {
            CalculateStart();
            AddressOffset = AVG_PW3_OFFSET;
            Size = 4;
        }


    }

}
