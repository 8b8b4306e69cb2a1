/*
 * Meter at offset 0x48 of the meters area with Size 4, between Pkgr0 and Pkgr2.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Pkgr1 : MetersArea
    {
        private const int PK_GR1_OFFSET = 0x48;

        public Pkgr1() : base()
        {
            CalculateStart();
            AddressOffset = PK_GR1_OFFSET;
            Size = 4;
        }


    }

}
