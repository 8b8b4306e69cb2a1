/*
 * Meter at offset 0x88 of the meters area with Size 4, between Pkpw0 and Pkpw2.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pkpw1 : MetersArea
    {
        private const int PK_PW1_OFFSET = 0x88;

        public Pkpw1() : base()
        {
            CalculateStart();
            AddressOffset = PK_PW1_OFFSET;
            Size = 4;
        }


    }

}
