/*
 * Meter at offset 0x6C of the meters area with Size 4, between Limgr1 and Limgr3.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Limgr2 : MetersArea
    {
        private const int LIM_GR2_OFFSET = 0x6C;

        public Limgr2() : base()
        {
            CalculateStart();
            AddressOffset = LIM_GR2_OFFSET;
            Size = 4;
        }


    }

}
