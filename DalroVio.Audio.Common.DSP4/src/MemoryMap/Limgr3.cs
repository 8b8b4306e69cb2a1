/*
 * Meter at offset 0x70 of the meters area with Size 4; Avgpw0 follows at 0x74.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Limgr3 : MetersArea
    {
        private const int LIM_GR3_OFFSET = 0x70;

        public Limgr3() : base()
        {
            CalculateStart();
            AddressOffset = LIM_GR3_OFFSET;
            Size = 4;
        }


    }

}
