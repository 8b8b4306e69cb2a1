/*
 * Meter at offset 0x68 of the meters area with Size 4, between Limgr0 and Limgr2.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Limgr1 : MetersArea
    {
        private const int LIM_GR1_OFFSET = 0x68;

        public Limgr1() : base()
        {
            CalculateStart();
            AddressOffset = LIM_GR1_OFFSET;
            Size = 4;
        }


    }

}
