/*
 * Meter at offset 0x94 of the meters area with Size 4, directly after Pkpw3 at 0x90.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class HeadRoom0 : MetersArea
    {
        private const int HeadRoom0_OFFSET = 0x94;

        public HeadRoom0() : base()
        {
            CalculateStart();
            AddressOffset = HeadRoom0_OFFSET;
            Size = 4;
        }


    }

}
