/*
 * Meter at offset 0x4C of the meters area with Size 4, between Pkgr1 and Pkgr3.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pkgr2 : MetersArea
    {
        private const int PK_GR2_OFFSET = 0x4C;

        public Pkgr2() : base()
        {
            CalculateStart();
            AddressOffset = PK_GR2_OFFSET;
            Size = 4;
        }


    }

}
