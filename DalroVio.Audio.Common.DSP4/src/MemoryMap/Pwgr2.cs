/*
 * Meter at offset 0x5C of the meters area with Size 4, between Pwgr1 and Pwgr3.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pwgr2 : MetersArea
    {
        private const int PW_GR2_OFFSET = 0x5C;

        public Pwgr2() : base()
        {
            CalculateStart();
            AddressOffset = PW_GR2_OFFSET;
            Size = 4;
        }


    }

}
