/*
 * Meter at offset 0x8C of the meters area with Size 4, between Pkpw1 and Pkpw3.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pkpw2 : MetersArea
    {
        private const int PK_PW2_OFFSET = 0x8C;

        public Pkpw2() : base()
        {
            CalculateStart();
            AddressOffset = PK_PW2_OFFSET;
            Size = 4;
        }


    }

}
