/*
 * Meter at offset 0x44 of the meters area with Size 4, after Src11 at 0x40.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pkgr0 : MetersArea
    {
        private const int PK_GR0_OFFSET = 0x44;

        public Pkgr0() : base()
        {
            CalculateStart();
            AddressOffset = PK_GR0_OFFSET;
            Size = 4;
        }


    }

}
