
/*
 * Filter area base at the absolute address 0x0480B010, which equals the input channel start plus
 * the 0x10 EQ struct offset.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputEqFilterArea : MemoryArea
    {
        private const uint FILTER_AREA = 0x0480B010;
        public InputEqFilterArea() : base(0, 0, 0)
        {
            StartAddress = FILTER_AREA;
            AddressOffset = 0;
        }


    }
}
