/*
 * Meter at offset 0x58 of the meters area with Size 4, between Pwgr0 and Pwgr2.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pwgr1 : MetersArea
    {
        private const int PW_GR1_OFFSET = 0x58;

        public Pwgr1() : base()
        {
            CalculateStart();
            AddressOffset = PW_GR1_OFFSET;
            Size = 4;
        }


    }

}
