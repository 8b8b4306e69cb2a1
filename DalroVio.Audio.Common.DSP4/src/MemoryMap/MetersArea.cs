/*
 * Meters base at the absolute address 0x04802000; Size 0xA4 ends just after the last meter,
 * HeadRoom3 at 0xA0.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class MetersArea : MemoryArea
    {
        private const uint METERS_START = 0x04802000;
        public MetersArea() : base(0, 0, 0)
        {
            StartAddress = METERS_START;
            AddressOffset = 0;
            Size = 0xA4;
        }


    }
}
