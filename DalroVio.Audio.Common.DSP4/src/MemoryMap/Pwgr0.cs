/*
 * Meter at offset 0x54 of the meters area with Size 4, after Pkgr3 at 0x50.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pwgr0 : MetersArea
    {
        private const int PW_GR0_OFFSET = 0x54;

        public Pwgr0() : base()
        {
            CalculateStart();
            AddressOffset = PW_GR0_OFFSET;
            Size = 4;
        }


    }

}
