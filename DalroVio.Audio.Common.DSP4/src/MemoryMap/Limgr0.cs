/*
 * Meter at offset 0x64 of the meters area with Size 4, first of the Limgr meters, after Pwgr3.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Limgr0 : MetersArea
    {
        private const int LIM_GR0_OFFSET = 0x64;

        public Limgr0() : base()
        {
            CalculateStart();
            AddressOffset = LIM_GR0_OFFSET;
            Size = 4;
        }


    }

}
