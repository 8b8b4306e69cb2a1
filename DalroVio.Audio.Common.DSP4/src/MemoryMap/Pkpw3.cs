/*
 * Meter at offset 0x90 of the meters area with Size 4; HeadRoom0 follows at 0x94.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pkpw3 : MetersArea
    {
        private const int PK_PW3_OFFSET = 0x90;

        public Pkpw3() : base()
        {
            CalculateStart();
            AddressOffset = PK_PW3_OFFSET;
            Size = 4;
        }


    }

}
