/*
 * Meter at offset 0x84 of the meters area with Size 4, after Avgpw3 at 0x80.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pkpw0 : MetersArea
    {
        private const int PK_PW0_OFFSET = 0x84;

        public Pkpw0() : base()
        {
            CalculateStart();
            AddressOffset = PK_PW0_OFFSET;
            Size = 4;
        }


    }

}
