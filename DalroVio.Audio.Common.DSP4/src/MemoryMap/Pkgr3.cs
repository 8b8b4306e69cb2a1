/*
 * Meter at offset 0x50 of the meters area with Size 4; Pwgr0 follows at 0x54.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pkgr3 : MetersArea
    {
        private const int PK_GR3_OFFSET = 0x50;

        public Pkgr3() : base()
        {
            CalculateStart();
            AddressOffset = PK_GR3_OFFSET;
            Size = 4;
        }


    }

}
