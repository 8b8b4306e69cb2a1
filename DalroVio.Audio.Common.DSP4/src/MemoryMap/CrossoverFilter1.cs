/*
 * Crossover filter block at offset 0x220 of the output channel struct with Size 12, placed 0x20
 * after CrossoverFilter2 at 0x200.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class CrossoverFilter1 : OutputChannelStruct
    {
        private const int CROSSOVER_STRUCT_OFFSET = 0x0220;

        public CrossoverFilter1(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = CROSSOVER_STRUCT_OFFSET;
            Size = 12;
        }


    }
}
