/*
 * Meter at offset 0x60 of the meters area with Size 4; Limgr0 follows at 0x64.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pwgr3 : MetersArea
    {
        private const int PW_GR3_OFFSET = 0x60;

        public Pwgr3() : base()
        {
            CalculateStart();
            AddressOffset = PW_GR3_OFFSET;
            Size = 4;
        }


    }

}
