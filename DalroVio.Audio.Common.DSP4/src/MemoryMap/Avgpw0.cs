/*
 * Meter at offset 0x74 of the meters area with Size 4; Avgpw1 to Avgpw3 follow in steps of 4.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Avgpw0 : MetersArea
    {
        private const int AVG_PW0_OFFSET = 0x74;

        public Avgpw0() : base()
        {
            CalculateStart();
            AddressOffset = AVG_PW0_OFFSET;
            Size = 4;
        }


    }

}
