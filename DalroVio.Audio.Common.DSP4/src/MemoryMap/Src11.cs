/*
 * Meter at offset 0x40 of the meters area with Size 4; Pkgr0 follows at 0x44.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Src11 : MetersArea
    {
        private const int SRC11_OFFSET = 0x40;

        public Src11() : base()
        {
            CalculateStart();
            AddressOffset = SRC11_OFFSET;
            Size = 4;
        }


    }

}
